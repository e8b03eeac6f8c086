/*
 * Turns the online compiler's JSON reply into game actions. The printed output is split into lines
 * and each line into top-level commands. Any segment mentioning an error sends the whole list to
 * the error handler instead. Otherwise a coroutine plays the commands one by one, using a regex to
 * pull unit names and directions out of each, and hands the work to UnitsManager or the hero.
 * After the batch it decides whether the game ends or the enemies act, and every message is
 * appended to one result field.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class HaskellManager : MonoBehaviour
{
    public static HaskellManager Instance;

    [System.Serializable]
    private class ResponseData
    {
        public string output;
        public int statusCode;
        public string memory;
        public string cpuTime;
        public object compilationStatus;
    }

    [SerializeField] private int maxAttacksPerTurn = 100000;
    /// <summary>
    /// Caps the successful commands per turn; failed or unparsed commands don't count toward it.
    /// </summary>
    [SerializeField] private int maxMovesPerTurn;
    /// <summary>
    /// Once this many command batches have run, the game ending is decided instead of passing to
    /// the enemies.
    /// </summary>
    [SerializeField] private int maxTurns;
    [SerializeField] private TMP_InputField resultField; // Assign your InputField in the Inspector

    /// <summary>
    /// Incremented at the start of each command batch, so the first batch is turn 1.
    /// </summary>
    private int currentTurn = 0;

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    /// <summary>
    /// Splits one output line into commands at commas that sit outside parentheses, so commas
    /// inside a unit record stay with their command; e.g. [Heal (Unit {name = "a",health = 1}),Move
    /// (Unit {name = "a"}) North] gives two segments.
    /// </summary>
    private List<string> ParseCommands(string input)
    {
        List<string> result = new List<string>();
        int braceCount = 0;
        int start = 0;

        // Trim removes every leading and trailing bracket character, not just one pair; an empty
        // line yields an empty list.
        input = input.Trim('[', ']'); // Remove outer brackets

        for (int i = 0; i < input.Length; i++)
        {
            if (input[i] == '(') braceCount++;
            else if (input[i] == ')') braceCount--;
            else if (input[i] == ',' && braceCount == 0) // Split at commas only when outside braces
            {
                // Segments are not trimmed, so a space after a comma stays at the start of the
                // next segment, and the ^-anchored parsers below then won't match it.
                result.Add(input.Substring(start, i - start));
                start = i + 1;
            }
        }

        // Add the last segment
        if (start < input.Length)
        {
            result.Add(input.Substring(start));
        }

        return result;
    }

    /// <summary>
    /// Expects the reply's output field to hold the program's printed text, as a bracketed,
    /// comma-separated list on each line.
    /// </summary>
    public void ParseResponse(string responseJson)
    {
        // Parse the JSON into the ResponseData object
        ResponseData responseData = JsonUtility.FromJson<ResponseData>(responseJson);

        // Split output and store steps
        string[] outputLines = responseData.output.Split('\n');

        // Split the output into lines and store them in a list
        List<string> output = new List<string>();

        foreach (string line in outputLines)
        {
            output.AddRange(ParseCommands(line));
        }

        var error = false;

        // A single segment containing "error" in any letter case stops the whole batch: nothing is
        // executed and the full segment list goes to ErrorHandler.
        foreach (var line in output)
        {
            if (line.ToLower().Contains("error"))
            {
                ErrorHandler.Instance.HandleError(output);
                error = true;
                break;
            }
        }

        if (!error)
        {
            StartCoroutine(ExecuteHaskell(output));
        }
    }

    private IEnumerator ExecuteHaskell(List<string> preprocessedLines)
    {
        var moves = 0;
        currentTurn += 1;

        displayResult("Turn  " + currentTurn.ToString() + "\n");

        foreach (var line in preprocessedLines)
        {
            // Pauses 0.3 seconds before every segment, including ones that match no command.
            yield return new WaitForSeconds(0.3f);

            // Dispatch uses the first keyword found anywhere in the segment, checked in the order
            // Attack, Move, EquipSword, EquipBow, Heal; a segment with none of them is skipped but
            // still delayed.
            if (line.Contains("Attack"))
            {
                // Extract names from the Attack command
                if (TryParseAttack(line, out string attackerName, out string defenderName))
                {
                    Hero attacker = UnitsManager.Instance.FindUnit(attackerName) as Hero;
                    Enemy defender = UnitsManager.Instance.FindUnit(defenderName) as Enemy;

                    if (attacker == null)
                    {
                        displayResult("Hero not found\n");
                    }
                    else if (defender == null)
                    {
                        displayResult("Enemy not found\n");
                    }
                    else if (attacker.isAlive == false)
                    {
                        displayResult(attacker.name + " is dead\n");
                    }
                    else if (attacker != null && defender != null && attacker.isAlive)
                    {
                        attacker.Attack(defender, maxAttacksPerTurn);
                        // Counts as one move once Attack is called, whatever its outcome.
                        moves += 1;

                    }
                }
            }
            else if (line.Contains("Move"))
            {
                bool isValid = TryParseMove(line, out string heroName, out string direction);
                Debug.Log("Command valid: " + isValid.ToString());

                if (isValid)
                {
                    // TryMove prints its own failure messages; only a true result uses up a move.
                    var result = UnitsManager.Instance.TryMove(heroName, direction);
                    if (result)
                    {
                        moves += 1;
                    }
                }
            }
            else if (line.Contains("EquipSword"))
            {
                bool isValid = TryParseEquipSword(line, out string heroName);
                Debug.Log("Command valid: " + isValid.ToString());

                if (isValid)
                {
                    var result = UnitsManager.Instance.TryEquipSword(heroName);
                    if (result)
                    {
                        moves += 1;
                    }
                }
            }
            else if (line.Contains("EquipBow"))
            {
                bool isValid = TryParseEquipBow(line, out string heroName);
                Debug.Log("Command valid: " + isValid.ToString());

                if (isValid)
                {
                    var result = UnitsManager.Instance.TryEquipBow(heroName);
                    if (result)
                    {
                        moves += 1;
                    }
                }
            }
            else if (line.Contains("Heal"))
            {
                bool isValid = TryParseHeal(line, out string heroName);

                if (isValid)
                {
                    var result = UnitsManager.Instance.TryHeal(heroName);
                    if (result)
                    {
                        moves += 1;
                    }
                }
            }

            Debug.Log("moves=" + moves.ToString());
            Debug.Log(line);
            // Checked after each segment: with a cap of 3, a batch of success, failure, success,
            // success stops after the fourth segment and ignores the rest.
            if (moves >= maxMovesPerTurn)
            {
                break;
            }
        }

        // The turn limit is checked before win or loss, so on the last turn DecideGameEnding is
        // used even if all enemies have just died.
        if (currentTurn >= maxTurns)
        {
            Debug.Log("Game over");
            GameManager.Instance.DecideGameEnding();
        } else if (GameManager.Instance.gameType != GameManager.GameType.GoalTile)
        {
            if (UnitsManager.Instance.CheckIfAllEnemiesDead())
            {
                Debug.Log("Game won");
                GameManager.Instance.ChangeState(GameManager.GameState.GameWon);
            }
            else if (UnitsManager.Instance.CheckIfAllHeroesDead())
            {
                Debug.Log("Game lost");
                GameManager.Instance.ChangeState(GameManager.GameState.GameLost);
            }
            else
            {
                // Control passes to EnemiesTurn only while both sides still have living units.
                GameManager.Instance.ChangeState(GameManager.GameState.EnemiesTurn);
            }
        }
    }

    /// <summary>
    /// Matches Attack (Unit {name = "a", ...}) (Unit {name = "b", ...}) from the segment start,
    /// where each record ends at the first "})" after its name; group 1 is the attacker, group 2
    /// the defender.
    /// </summary>
    static bool TryParseAttack(string command, out string attackerName, out string defenderName)
    {
        attackerName = null;
        defenderName = null;

        // Regex to match the consistent structure of the command
        string pattern = @"^Attack\s*\(Unit\s*\{name\s*=\s*\""([^\""]+)\""" + // Match `name` for attacker
                         @".*?\}\)" +
                         @"\s*\(Unit\s*\{name\s*=\s*\""([^\""]+)\""" + // Match `name` for defender
                         @".*?\}\)";

        Match match = Regex.Match(command, pattern);

        if (match.Success)
        {
            attackerName = match.Groups[1].Value; // Capture the attacker's name
            defenderName = match.Groups[2].Value; // Capture the defender's name
            return true;
        }

        return false;
    }

    /// <summary>
    /// Not anchored: it takes the first name = "..." in the segment and the first whole word North,
    /// South, East or West after it, so Move (Unit {name = "a", ...}) East gives a and East.
    /// </summary>
    static bool TryParseMove(string command, out string heroName, out string direction)
    {
        heroName = null;
        direction = null;

        // Regex pattern to match the hero's name and movement direction
        string pattern = @"name\s*=\s*""([^""]*)"".*?\b(North|South|East|West)\b";

        // Match the command against the pattern
        Match match = Regex.Match(command, pattern);

        if (match.Success && match.Groups.Count > 2)
        {
            // Extract values from the captured groups
            heroName = match.Groups[1].Value;
            direction = match.Groups[2].Value;

            // Validate the direction
            if (new[] { "North", "West", "South", "East" }.Contains(direction))
            {
                return true;
            }
        }

        // Return false if the command doesn't match the expected format
        return false;
    }

    /// <summary>
    /// Same record shape as the attack parser, anchored at the segment start, with only one unit
    /// record.
    /// </summary>
    static bool TryParseHeal(string command, out string heroName)
    {
        heroName = null;

        // Regex to match the consistent structure of the command
        string pattern = @"^Heal\s*\(Unit\s*\{name\s*=\s*\""([^\""]+)\""" + // Match `name` for hero
                         @".*?\}\)";

        Match match = Regex.Match(command, pattern);

        if (match.Success)
        {
            heroName = match.Groups[1].Value; // Capture the hero's name
            return true;
        }

        return false;
    }

    /// <summary>
    /// Identical to the heal parser except for the leading keyword.
    /// </summary>
    static bool TryParseEquipSword(string command, out string heroName)
    {
        heroName = null;

        // Regex to match the consistent structure of the command
        string pattern = @"^EquipSword\s*\(Unit\s*\{name\s*=\s*\""([^\""]+)\""" + // Match `name` for hero
                         @".*?\}\)";

        Match match = Regex.Match(command, pattern);

        if (match.Success)
        {
            heroName = match.Groups[1].Value; // Capture the hero's name
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same as the sword parser, with EquipBow as the keyword.
    /// </summary>
    static bool TryParseEquipBow(string command, out string heroName)
    {
        heroName = null;

        // Regex to match the consistent structure of the command
        string pattern = @"^EquipBow\s*\(Unit\s*\{name\s*=\s*\""([^\""]+)\""" + // Match `name` for hero
                         @".*?\}\)";

        Match match = Regex.Match(command, pattern);

        if (match.Success)
        {
            heroName = match.Groups[1].Value; // Capture the hero's name
            return true;
        }

        return false;
    }

    /// <summary>
    /// Appends rather than replaces, so the field keeps every turn's messages; callers supply their
    /// own line breaks.
    /// </summary>
    public void displayResult(string result)
    {
        Debug.Log("Result: " + result);
        resultField.text += result;
    }
}
