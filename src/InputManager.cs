/*
 * Collects the player's code, function name and extra definitions and wraps them, along with let
 * bindings describing every unit, into one Haskell program. The program is posted as JSON to the
 * online compiler's execute endpoint. The reply is read synchronously and passed to
 * HaskellManager.ParseResponse, which starts the command playback. Empty inputs and connection
 * failures only print a message to the result field.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using System.Collections.Generic;

public class InputManager : MonoBehaviour
{
    public static InputManager Instance;

    [SerializeField] private Button button;
    [SerializeField] private TMP_InputField inputCode;
    [SerializeField] private TMP_InputField inputFunction;
    [SerializeField] private TMP_InputField definitionsCode;
    [SerializeField] private string apiUrl = "https://api.jdoodle.com/v1/execute";

    private readonly object _locker = new object();
    private bool _isRequestInProgress = false;
    public uint requestCount = 0;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        button.onClick.AddListener(GetInputOnClickHandler);
    }

    public void GetInputOnClickHandler()
    {
        PrepareAndSendRequest();
    }

    // Main method that handles validation and makes HTTP POST request to the API
    public void PrepareAndSendRequest()
    {
        // The lock and flag keep a second call from entering while a request is being built and
        // sent.
        lock (_locker)
        {
            if (_isRequestInProgress == false)
            {
                // Empty code or an empty function name stops here with a message and no request;
                // the definitions field may be empty.
                if(inputCode.text == "")
                {
                    HaskellManager.Instance.displayResult("ERROR. Please enter your code.\n");
                    return;
                }

                if(inputFunction.text == "")
                {
                    HaskellManager.Instance.displayResult("ERROR. Please enter the function name.\n");
                    return;
                }

                _isRequestInProgress = true;

                Debug.Log("Log Function: " + inputFunction.text);

                Debug.Log("Log User: " + inputCode.text);

                button.enabled = false;

                // Runs to completion before the next line because the request and response are
                // handled synchronously; the command coroutine started inside it keeps running
                // after this method returns.
                try
                {
                    SendPostRequest(PrepareCode(inputCode.text, inputFunction.text, definitionsCode.text));
                }
                finally
                {
                    button.enabled = true;

                    _isRequestInProgress = false;
                }
                requestCount++;
            }
        }
    }

    /// <summary>
    /// Emits main = do, then a let block with one binding per unit followed by the user's code,
    /// then a print of the function expression, then the definitions text, unindented, after it.
    /// </summary>
    private string PrepareCode(string inputCode, string inputFunction, string definitionsCode)
    {
        string haskellCode = "main = do\n" +
                             "  let \n";

        // ToList makes a new list, so adding the dead units below doesn't alter UnitsManager's own
        // list.
        var units = UnitsManager.Instance.GetSpawnedUnits().Where(u => u.isAlive).ToList();

        var deadUnits = UnitsManager.Instance.GetDeadUnits();

        // Dead units come after living ones, so the program has a binding for every unit spawned,
        // including those that have died.
        units.AddRange(deadUnits);

        foreach (var unit in units)
        {
            // A unit with no weapon manager or no current weapon is described with damage and
            // range 0.
            var unitDamage = unit.weaponManager != null && unit.weaponManager.currentWeapon != null ? unit.weaponManager.currentWeapon.damage : 0;
            var unitRange = unit.weaponManager != null && unit.weaponManager.currentWeapon != null ? unit.weaponManager.currentWeapon.range : 0;

            // unitName is both the binding name and the name string, so it must be a valid Haskell
            // variable name starting lowercase; e.g. archer gives archer = Unit { name = "archer",
            // ... }.
            var unitValue = "      " + unit.unitName + " = Unit { name = \"" + unit.unitName + "\",\n" +
                          $"                          health = {unit.health},\n" +
                          $"                          maxHealth = {unit.maxHealth},\n" +
                          $"                          position = ({unit.OccupiedTile.x}, {unit.OccupiedTile.y}),\n" +
                          $"                           damage = {unitDamage},\n" +
                          $"                          range = {unitRange}\n" +
                          "                          }\n\n";

            haskellCode += unitValue;
        }

        haskellCode += InsertIndentation(inputCode);

        // print is indented two spaces, level with let, so it is the next statement of the do
        // block.
        haskellCode += "\n  print (" + inputFunction + ")   \n" +
                            definitionsCode;

        return haskellCode;
    }

    /// <summary>
    /// Six spaces match the indentation of the unit bindings, so each user line joins the same let
    /// block; the lines f = 1 and g = 2 each get six leading spaces.
    /// </summary>
    private string InsertIndentation(string inputCode)
    {
        // Preprocess user's Haskell code with indentation
        var preprocessedInput = string.Join("\n", inputCode
            .Split('\n') // Split into individual lines
            .Select(x => "      " + x)); // Add 6 spaces to each line

        return preprocessedInput;
    }

    /// <summary>
    /// Backslashes are escaped first so that the backslashes added for quotes and newlines aren't
    /// doubled, and carriage returns are dropped; a quote becomes backslash-quote and a newline
    /// becomes backslash-n.
    /// </summary>
    private void SendPostRequest(string userScript)
    {
        string clientId = "YOUR_CLIENT_ID"; // Replace with your clientId
        string clientSecret = "YOUR_CLIENT_SECRET"; // Replace with your clientSecret
        string language = "haskell";
        string versionIndex = "3";

        // Escape the userScript for JSON
        string script = userScript
            .Replace("\\", "\\\\")
            .Replace("\"", "\\\"")
            .Replace("\n", "\\n")
            .Replace("\r", "")
            .Replace("\t", "\\t");

        Debug.Log("Log user script with escapes -> " + script);

        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiUrl);
            request.Method = "POST";
            request.ContentType = "application/json";

            string data = "{\"clientId\": \"" + clientId +
            "\",\"clientSecret\":\"" + clientSecret +
                "\",\"script\":\"" +
                        script + "\",\"language\":\"" + language + "\",\"versionIndex\":\""
                        + versionIndex + "\"} ";

            // The secret is replaced with asterisks before the body is logged.
            Debug.Log(data.Replace(clientSecret, "***"));

            using (StreamWriter streamWriter = new StreamWriter(request.GetRequestStream()))
            {
                streamWriter.Write(data);
                streamWriter.Flush();
                streamWriter.Close();
            }

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            // GetResponse throws a WebException for 4xx and 5xx, so only other 2xx codes get here;
            // they throw a plain Exception, which the WebException handler below doesn't catch.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                if ((int)response.StatusCode >= 500 && (int)response.StatusCode < 600)
                {
                    // Handle internal server error
                    HaskellManager.Instance.displayResult("ERROR. Connected to the server, but an internal server error occurred. Please try again. \n");
                }
                else
                {
                    // Handle other errors
                    throw new Exception("Please check your inputs : HTTP error code : "
                      + response.StatusCode);
                }
            }

            using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
            {
                string result = streamReader.ReadToEnd();
                Debug.Log("Output from JDoodle .... \n");
                Debug.Log(result);
                HaskellManager.Instance.ParseResponse(result);
            }

            // Schedules ResetRequestFlag on this component two seconds later, after success and
            // after a connection failure alike.
            Invoke("ResetRequestFlag", 2f);
        }
        catch (WebException ex)
        {
            Debug.Log(ex.Message);
            if (ex.Response is HttpWebResponse errorResponse && (int)errorResponse.StatusCode >= 500 && (int)errorResponse.StatusCode < 600)
            {
                // Handle internal server error
                HaskellManager.Instance.displayResult("ERROR. Connected to the server, but an internal server error occurred. Please try again. \n");
            }
            else
            {
                HaskellManager.Instance.displayResult("ERROR. Could not connect to the server. Please check your internet connection.\n");
            }
            Invoke("ResetRequestFlag", 2f);
        }
    }

    /// <summary>
    /// Locks the code field, the function field and the button; the definitions field stays
    /// editable.
    /// </summary>
    public void DisableEditing()
    {
        inputCode.interactable = false;
        inputFunction.interactable = false;
        button.interactable = false;
    }

    private void ResetRequestFlag()
    {
        _isRequestInProgress = false;
    }
}
