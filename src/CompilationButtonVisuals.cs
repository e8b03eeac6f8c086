/*
 * Switches a compile button between a busy state, which shows "Compiling..." and disables the
 * Button component so it ignores clicks, and an idle state that shows "Compile" and enables it
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CompilationButtonVisuals : MonoBehaviour
{
    [SerializeField] private Button button;
    [SerializeField] private TextMeshProUGUI buttonText;

    private void Start() {
        // The listener is registered once when the object starts; SetButtonState is called
        // separately and does not depend on it.
        button.onClick.AddListener(GetInputOnClickHandler);
    }

    public void GetInputOnClickHandler() {

    }

    /// <summary>
    /// Passing true means busy and false means idle.
    /// </summary>
    public void SetButtonState(bool state) {
        if (state) {
            buttonText.text = "Compiling...";
            button.enabled = false;
        } else {
            buttonText.text = "Compile";
            button.enabled = true;
        }
    }
}
