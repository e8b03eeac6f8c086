/*
 * Hover feedback for a level button's label: the text turns black on mouse enter and white on
 * exit, with both faceColor and color set.
 */
using UnityEngine;
using TMPro;

public class LevelSelectorButton : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;

    public void OnMouseEnter() {
        text.faceColor = Color.black;
        text.color = Color.black;
    }

    public void OnMouseExit() {
        text.faceColor = Color.white;
        text.color = Color.white;
    }
}
