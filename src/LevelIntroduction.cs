/*
 * At Start, passes the inspector's introduction lines to the Dialogue on TutorialBox, replacing
 * whatever that Dialogue began in Awake.
 */
using UnityEngine;

public class LevelIntroduction : MonoBehaviour
{
    public string[] introductionLines;
    public GameObject TutorialBox;

    void Start() {
        TutorialBox.GetComponent<Dialogue>().SetDialogue(introductionLines);
    }
}
