/*
 * Level select menu: button i loads the scene named "Level i+1", and the back button returns to
 * build index 0.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelector : MonoBehaviour
{
    [SerializeField] private Button[] buttons;
    [SerializeField] private Button backButton;

    void Start() {
        for (int i = 0; i < buttons.Length; i++) {
            // The number is copied per iteration so each closure keeps its own value; buttons[2]
            // loads "Level 3". A scene with exactly that name must be in the build.
            int level = i+1;
            buttons[i].onClick.AddListener(() => LoadLevel(level));
        }

        backButton.onClick.AddListener(() => LoadLevel(-1));
    }

    void LoadLevel(int level) {
        // Any negative level means the main menu; the back button passes -1.
        if (level < 0) {
            Debug.Log("Loading main menu");
            SceneManager.LoadScene(0);
            return;
        }
        Debug.Log("Loading level " + level);
        SceneManager.LoadScene("Level " + level);
    }
}
