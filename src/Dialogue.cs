/*
 * Types an array of lines into a text component one character at a time and advances on Space or a
 * left click. A click while a line is still typing stops the coroutine and shows the whole line,
 * and a click on a finished line moves to the next one. After the last line the object deactivates
 * itself. SetDialogue restarts the sequence with new lines, and Awake starts it with the lines set
 * in the inspector.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Dialogue : MonoBehaviour
{
    public TextMeshProUGUI textComponent;
    public string[] lines;
    public float textSpeed;
    int index;

    void Awake()
    {
        textComponent.text = string.Empty;
        StartDialogue();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0))
        {
            // A line counts as finished only when the displayed text equals it exactly, so this
            // comparison decides between skipping the typing and advancing.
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

    void StartDialogue()
    {
        index = 0;
        StartCoroutine(TypeLine());
    }

    IEnumerator TypeLine()
    {
        // An empty array types nothing.
        if (index < lines.Length)
        {
            foreach (char c in lines[index].ToCharArray())
            {
                textComponent.text += c;
                yield return new WaitForSeconds(textSpeed);
            }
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

    public void SetDialogue(string[] newLines)
    {
        // Stopping coroutines first keeps an older line from typing characters into the newly
        // cleared text.
        StopAllCoroutines();
        gameObject.SetActive(true);
        lines = newLines;
        index = 0;
        textComponent.text = string.Empty;
        StartDialogue();
    }
}
