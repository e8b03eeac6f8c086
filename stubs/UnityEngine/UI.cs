// Stand-in for the Unity engine's UI and TextMeshPro packages: the components hold their state
// (text, colours, values) and the host reads it; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates Unity's events, UI controls and TextMeshPro fields as plain state that the host
    /// reads and sets.
    /// </summary>
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        // As in the engine, a listener's exception is logged and the others still run.
        public void Invoke()
        {
            foreach (var listener in listeners.ToList())
            {
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, selectedColor;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f)
        };
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TMP_InputField : UnityEngine.Behaviour
    {
        /// <summary>
        /// Writing text here raises no event, while TextMeshPro's input field raises
        /// onValueChanged.
        /// </summary>
        public string text = "";
        public bool interactable = true;
    }

    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
        public UnityEngine.Color faceColor = UnityEngine.Color.white;
    }
}

namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect { width = 1, height = 1 };
    }
}
