/*
 * Shows "Level N" from GameManager.Instance.mapNo once at Start, so that instance must already be
 * assigned by then.
 */
using TMPro;
using UnityEngine;

public class LevelIndicator : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI levelText;

    void Start() {
        levelText.text = "Level " + GameManager.Instance.mapNo;
    }
}
