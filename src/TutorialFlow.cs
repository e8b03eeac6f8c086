/*
 * Steps a linear tutorial, in which each UI button shows its dialogue only when the current state
 * expects that button, then advances the state. The order is: initial text at start, then the
 * Code, Types, Game and Code buttons, ending in Finished. Clicks out of order do nothing, and
 * every step reactivates the tutorial box before loading its lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialFlow : MonoBehaviour
{
    // Tutorial state
    public enum TutorialState
    {
        Initial,
        Code,
        Types,
        Game,
        Code2,
        Finished
    }

    /// <summary>
    /// Assigned in the Inspector; Start uses all four fields, so none may be left empty.
    /// </summary>
    [SerializeField]
    private Button TypesButton;
    [SerializeField]
    private Button CodeButton;
    [SerializeField]
    private Button GameButton;
    [SerializeField]
    private GameObject TutorialBox;

    public string[] initialTutorial;
    public string[] codeTutorial;
    public string[] typesTutorial;
    public string[] gameTutorial;
    public string[] codeTutorial2;

    public TutorialState tutorialState;

    // Start is called before the first frame update
    void Start()
    {
        TypesButton.onClick.AddListener(OnTypesButtonClicked);
        CodeButton.onClick.AddListener(OnCodeButtonClicked);
        GameButton.onClick.AddListener(OnGameButtonClicked);
        TutorialBox.GetComponent<Dialogue>().SetDialogue(initialTutorial);
        // Initial is skipped because its text is already showing, so the first click the tutorial
        // waits for is Code.
        tutorialState = TutorialState.Code;
    }

    public void OnGameButtonClicked()
    {
        if (tutorialState == TutorialState.Game)
        {
            TutorialBox.SetActive(true);
            TutorialBox.GetComponent<Dialogue>().SetDialogue(gameTutorial);
            tutorialState = TutorialState.Code2;
        }
    }

    public void OnTypesButtonClicked()
    {
        if (tutorialState == TutorialState.Types)
        {
            TutorialBox.SetActive(true);
            TutorialBox.GetComponent<Dialogue>().SetDialogue(typesTutorial);
            tutorialState = TutorialState.Game;
        }
    }

    public void OnCodeButtonClicked()
    {
        if (tutorialState == TutorialState.Code)
        {
            TutorialBox.SetActive(true);
            TutorialBox.GetComponent<Dialogue>().SetDialogue(codeTutorial);
            tutorialState = TutorialState.Types;
        }
        // This is a separate check, not an else branch. After the first block the state is Types,
        // so it cannot fire on the same click; Code2 is reached only through the Game button.
        if (tutorialState == TutorialState.Code2)
        {
            TutorialBox.SetActive(true);
            TutorialBox.GetComponent<Dialogue>().SetDialogue(codeTutorial2);
            tutorialState = TutorialState.Finished;
        }
    }
}
