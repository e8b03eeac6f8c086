/*
 * Runs a tabbed help screen. Each topic button opens its matching screen, hides every other screen
 * and recolors the buttons so the chosen one is blue with white text and the rest are white with
 * black text. Start pairs buttons with screens by position in two parallel lists, registers the
 * listeners and hides all screens, so no tab is open or highlighted at first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class HelpPanel : MonoBehaviour
{
    List<Button> buttons = new List<Button>();
    List<GameObject> screens = new List<GameObject>();
    [SerializeField] private Button variablesButton;
    [SerializeField] private Button listsButton;
    [SerializeField] private Button functionsButton;
    [SerializeField] private Button customTypesButton;
    [SerializeField] private Button patternButton;
    [SerializeField] private Button listComprehensionButton;
    [SerializeField] private Button guardsButton;
    [SerializeField] private Button recursionButton;
    [SerializeField] private GameObject variablesScreen;
    [SerializeField] private GameObject listsScreen;
    [SerializeField] private GameObject functionsScreen;
    [SerializeField] private GameObject customTypesScreen;
    [SerializeField] private GameObject patternScreen;
    [SerializeField] private GameObject listComprehensionScreen;
    [SerializeField] private GameObject guardsScreen;
    [SerializeField] private GameObject recursionScreen;

    void Start()
    {
        
        // Buttons and screens must be added in the same order, because OpenTab uses one index for
        // both lists. Here guards comes before pattern in each list.
        buttons.Add(variablesButton);
        buttons.Add(listsButton);
        buttons.Add(functionsButton);
        buttons.Add(customTypesButton);
        buttons.Add(guardsButton);
        buttons.Add(patternButton);
        buttons.Add(listComprehensionButton);
        buttons.Add(recursionButton);
        screens.Add(variablesScreen);
        screens.Add(listsScreen);
        screens.Add(functionsScreen);
        screens.Add(customTypesScreen);
        screens.Add(guardsScreen);
        screens.Add(patternScreen);
        screens.Add(listComprehensionScreen);
        screens.Add(recursionScreen);


        for (int i = 0; i < buttons.Count; i++)
        {
            // The loop variable is copied so each listener captures its own index. Capturing i
            // directly would give every lambda the final value, buttons.Count.
            var index = i;
            buttons[i].onClick.AddListener(() => OpenTab(index));
        }

        for (int i = 0; i < screens.Count; i++)
        {
            screens[i].SetActive(false);
        }
    }

    void OpenTab(int index)
    {
        foreach (var screen in screens)
        {
            screen.SetActive(false);
        }
        // Hiding every screen before showing one keeps exactly one screen active, even when the
        // same tab is clicked twice.
        screens[index].SetActive(true);
        ChangeColorOnClick(buttons[index], buttons);
    }

    private void ChangeColorOnClick(Button button, List<Button> others)
    {
        var colorblock = button.colors;
        colorblock.normalColor = UnityEngine.Color.blue;
        colorblock.selectedColor = UnityEngine.Color.blue;
        colorblock.highlightedColor = UnityEngine.Color.blue;
        colorblock.pressedColor = UnityEngine.Color.blue;
        button.colors = colorblock;
        // This assumes the label is the button's first child and has a TextMeshProUGUI component.
        button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = UnityEngine.Color.white;
        foreach (var other in others)
        {
            // Skipping the chosen button keeps its blue block from being overwritten in the same
            // pass.
            if (other != button)
            {
                colorblock = other.colors;
                colorblock.normalColor = UnityEngine.Color.white;
                colorblock.selectedColor = UnityEngine.Color.white;
                colorblock.highlightedColor = UnityEngine.Color.white;
                colorblock.pressedColor = UnityEngine.Color.white;
                other.colors = colorblock;
                other.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = UnityEngine.Color.black;
            }
        }
    }
}
