/*
 * A confirmation dialog shown before leaving for the main menu. OpenConfirmationPanel shows the
 * panel, Yes hides it and loads build index 0, and No only hides it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuConfirmationPopUp : MonoBehaviour
{
    [SerializeField] private GameObject confirmationPanel;
    [SerializeField] private Button yesButton;
    [SerializeField] private Button noButton;

    /// <summary>
    /// Yes and No are private and are reached only through these listeners.
    /// </summary>
    void Start() {
        yesButton.onClick.AddListener(Yes);
        noButton.onClick.AddListener(No);
    }

    public void OpenConfirmationPanel() {
        confirmationPanel.SetActive(true);
    }

    void Yes() {
        confirmationPanel.SetActive(false);
        SceneManager.LoadScene(0);
    }

    void No() {
        confirmationPanel.SetActive(false);
    }
}
