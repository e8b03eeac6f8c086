/*
 * Turns a list of compiler output lines into player feedback. A short classified explanation is
 * appended to the status field under an ERROR heading, and the full output is shown in the error
 * field. Classification scans the lines in order, lowercased, for a few known phrases and falls
 * back to a generic message.
 */
using TMPro;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ErrorHandler : MonoBehaviour
{
    public static ErrorHandler Instance;
    [SerializeField] private TMP_InputField statusField;
    [SerializeField] private TMP_InputField errorField;
    
    void Awake(){
        Instance = this;
    }

    public void HandleError(List<string> compilerOutput)
    {
        Debug.Log("Number of lines: " + compilerOutput.Count);
        string output = "ERROR\n";
        string errorType = DetermineErrorType(compilerOutput);

        output += errorType + "\n";
        // This appends rather than replaces, so the status field keeps earlier messages.
        statusField.text += output;
        // Joins the lines with newlines, so ["a", "b"] becomes "a", newline, "b". Aggregate throws
        // on an empty list, so at least one line must be passed.
        errorField.text = compilerOutput.Aggregate((a, b) => a + "\n" + b);
    }

    private static string DetermineErrorType(List<string> compilerOutput)
    {
        // The first line that matches any phrase decides the result. Within a line the checks run
        // in this order, so a line containing both "not in scope" and "parse error" reports the
        // scope message.
        foreach (string line in compilerOutput)
        {
            if (line.ToLower().Contains("not in scope"))
            {
                return "Syntax Error (Not in scope). The compiler encountered an undefined symbol. See the compiler output for more details.\n";
            }
            if (line.ToLower().Contains("couldn't match"))
            {
                return "Type Error (Couldn't match types). This means that an operation was expecting one type, but was given an incompatible one. See the compiler output for more details.\n";
            }
            if (line.ToLower().Contains("parse error"))
            {
                return "Parse error. This means that the compiler was unable to understand the code you wrote. See the compiler output for more details.\n";
            }
            if (line.ToLower().Contains("no instance"))
            {
                return "Type Error (No instance). This means you're trying to use a function with values of a type that the function is not defined for. See the compiler output for more details.\n";
            }
            if (line.ToLower().Contains("non-exhaustive"))
            {
                return "Runtime Error (Non-exhaustive patterns). This means that you're doing pattern matching and there is some input that doesn't match any of the patterns. See the compiler output for more details.\n";
            }
        }
        // This is reached when no line contains any of the phrases, including an empty list.
        return "An error was found. See the compiler output for precise details. \n";
    }
}
