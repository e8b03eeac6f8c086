/*
 * A confirmation dialog shown before restarting. OpenConfirmationPanel shows the panel, Yes hides
 * it and reloads the active scene, and No only hides it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RestartConfirmationPopUp : MonoBehaviour
{
    [SerializeField] private GameObject confirmationPanel;
    [SerializeField] private Button yesButton;
    [SerializeField] private Button noButton;

    void Start() {
        yesButton.onClick.AddListener(Yes);
        noButton.onClick.AddListener(No);
    }

    public void OpenConfirmationPanel() {
        confirmationPanel.SetActive(true);
    }

    void Yes() {
        confirmationPanel.SetActive(false);
        // Reloading by the current scene's name rebuilds the scene from scratch, which resets the
        // state of all its objects.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void No() {
        confirmationPanel.SetActive(false);
    }
}
