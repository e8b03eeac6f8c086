/*
 * Plays end-of-game lines with a typewriter effect through a static Instance that other code
 * calls. StartDialogue activates the object, loads the lines and types the first one. Clicks or
 * Space then either finish the current line or advance to the next, and the object deactivates
 * after the last line. Input is ignored while the panel is inactive.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class EndGameDialogue : MonoBehaviour
{
    public static EndGameDialogue Instance;

    public GameObject panel;
    public TextMeshProUGUI textComponent;
    public string[] lines;
    public float textSpeed;
    int index;

    void Awake()
    {
        // Instance is assigned in Awake, so callers can use it from Start onward; a later instance
        // replaces it.
        Instance = this; 
        Debug.Log("EndGameDialogue Awake");
        Debug.Log(Instance);
    }
    
    void Update()
    {
        if (!panel.activeSelf)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            if (textComponent.text == lines[index])
            {
                NextLine();
            }
            else
            {
                StopAllCoroutines();
                textComponent.text = lines[index];
            }
        }
    }

    public void StartDialogue(string[] lines)
    {
        gameObject.SetActive(true);
        this.lines = lines;
        textComponent.text = string.Empty;
        index = 0;
        StartCoroutine(TypeLine());
    }

    /// <summary>
    /// There is no bounds check here: StartDialogue sets index to 0, and NextLine raises it only
    /// while it is below the last index.
    /// </summary>
    IEnumerator TypeLine()
    {
        foreach (char c in lines[index].ToCharArray())
        {
            textComponent.text += c;
            yield return new WaitForSeconds(textSpeed);
        }
    }

    public void NextLine()
    {
        if (index < lines.Length - 1)
        {
            index++;
            textComponent.text = string.Empty;
            StartCoroutine(TypeLine());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
