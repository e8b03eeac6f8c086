/*
 * Drives a level's side menu. Each button recolors itself as selected, resets the others and shows
 * its own display while hiding the rest. The game button hides every display, leaving the game
 * view uncovered. Start wires the listeners, highlights the game button and then fills the buttons
 * list that each click handler filters to find the buttons to reset.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Linq;

public class LeftPanel : MonoBehaviour
{
    [SerializeField] private Button gameButton;
    [SerializeField] private Button codeButton;
    [SerializeField] private Button hintsButton;
    [SerializeField] private Button haskellButton;
    [SerializeField] private Button advancedButton;
    [SerializeField] private Button mainMenuButton;
    [SerializeField] private Button errorButton;
    List<Button> buttons = new List<Button> ();
    [SerializeField] private GameObject codeDisplay;
    [SerializeField] private GameObject hintsDisplay;
    [SerializeField] private GameObject haskellDisplay;
    [SerializeField] private GameObject advancedDisplay;
    [SerializeField] private GameObject errorDisplay;

    private void Start() {
        gameButton.onClick.AddListener(GameButtonClicked);
        codeButton.onClick.AddListener(CodeDisplayClicked);
        hintsButton.onClick.AddListener(HintsDisplayClicked);
        haskellButton.onClick.AddListener(HaskellDisplayClicked);
        advancedButton.onClick.AddListener(AdvancedDisplayClicked);
        mainMenuButton.onClick.AddListener(MainMenuButtonClicked);
        errorButton.onClick.AddListener(ErrorButtonClicked);

        // The buttons list is still empty at this point, so the other buttons are named directly,
        // and mainMenuButton is left out of this first reset.
        ChangeColorOnClick(gameButton, new List<Button>() {codeButton, hintsButton, haskellButton, advancedButton, errorButton});

        // Order here matters only for membership. Each handler removes its own button with Where
        // and resets all the others, including mainMenuButton.
        buttons.Add(gameButton);
        buttons.Add(codeButton);
        buttons.Add(hintsButton);
        buttons.Add(haskellButton);
        buttons.Add(advancedButton);
        buttons.Add(mainMenuButton);
        buttons.Add(errorButton);
    }

    private void ChangeColorOnClick(Button button, List<Button> others)
    {
        var colorblock = button.colors;
        colorblock.normalColor = UnityEngine.Color.blue;
        colorblock.selectedColor = UnityEngine.Color.blue;
        colorblock.highlightedColor = UnityEngine.Color.blue;
        colorblock.pressedColor = UnityEngine.Color.blue;
        button.colors = colorblock;
        button.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = UnityEngine.Color.white;
        foreach (var other in others)
        {
            // The other buttons get Unity's default color block rather than an explicit white one,
            // then black label text; the label is assumed to be the first child.
            other.colors = ColorBlock.defaultColorBlock;
            other.transform.GetChild(0).GetComponent<TextMeshProUGUI>().color = UnityEngine.Color.black;
        }
    }

    /// <summary>
    /// Every handler follows the same pattern: recolor, then set the five displays so at most one
    /// is active. Adding a display means adding SetActive(false) for it to every handler.
    /// </summary>
    public void GameButtonClicked() {
        var others = buttons.Where(b => b != gameButton).ToList();
        ChangeColorOnClick(gameButton, others);

        codeDisplay.SetActive(false);
        hintsDisplay.SetActive(false);
        haskellDisplay.SetActive(false);
        advancedDisplay.SetActive(false);
        errorDisplay.SetActive(false);
    }

    public void CodeDisplayClicked() {
        var others = buttons.Where(b => b != codeButton).ToList();
        ChangeColorOnClick(codeButton, others);

        codeDisplay.SetActive(true);
        hintsDisplay.SetActive(false);
        haskellDisplay.SetActive(false);
        advancedDisplay.SetActive(false);
        errorDisplay.SetActive(false);
    }
    public void HintsDisplayClicked() {
        var others = buttons.Where(b => b != hintsButton).ToList();
        ChangeColorOnClick(hintsButton, others);

        hintsDisplay.SetActive(true);
        codeDisplay.SetActive(false);
        haskellDisplay.SetActive(false);
        advancedDisplay.SetActive(false);
        errorDisplay.SetActive(false);
    }
    
    public void HaskellDisplayClicked() {
        var others = buttons.Where(b => b != haskellButton).ToList();
        ChangeColorOnClick(haskellButton, others);

        haskellDisplay.SetActive(true);
        codeDisplay.SetActive(false);
        hintsDisplay.SetActive(false);
        advancedDisplay.SetActive(false);
        errorDisplay.SetActive(false);
    }
    public void AdvancedDisplayClicked() {
        var others = buttons.Where(b => b != advancedButton).ToList();
        ChangeColorOnClick(advancedButton, others);

        advancedDisplay.SetActive(true);
        codeDisplay.SetActive(false);
        hintsDisplay.SetActive(false);
        haskellDisplay.SetActive(false);
        errorDisplay.SetActive(false);
    }

    public void MainMenuButtonClicked() {
    }

    public void ErrorButtonClicked() {
        var others = buttons.Where(b => b != errorButton).ToList();
        ChangeColorOnClick(errorButton, others);

        errorDisplay.SetActive(true);
        codeDisplay.SetActive(false);
        hintsDisplay.SetActive(false);
        haskellDisplay.SetActive(false);
        advancedDisplay.SetActive(false);
    }
}
