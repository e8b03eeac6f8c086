// Example host: the engine's input and screen. Each typed line is one action (a click, typed text,
// a hover or a key) followed by one frame; "wait" runs frames and "show" prints the screen.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    public const float FrameTime = 1f / 60f;

    GameObject hovered;

    public Host()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step(FrameTime);
    }

    public string Do(string line)
    {
        var scene = SceneManager.GetActiveScene().name;
        var parts = line.Trim().Split(' ', 2);
        var rest = parts.Length > 1 ? parts[1] : "";
        var reply = parts[0] switch
        {
            "click" => Click(rest),
            "type" => Type(rest),
            "hover" => Hover(rest),
            "key" when rest == "space" => Press(),
            "wait" when float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) => Wait(seconds),
            "show" => Show(),
            "" => "",
            _ => "Unknown line: " + line + "\n",
        };
        var now = SceneManager.GetActiveScene().name;
        return now == scene ? reply : reply + "== " + now + " ==\n";
    }

    string Click(string name)
    {
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) return "No button named " + name + " is shown.\n";
        if (!button.enabled || !button.interactable) return name + " can't be clicked now.\n";
        Engine.PressMouseButton(0);
        button.onClick.Invoke();
        return Wait(0);
    }

    // The field's name comes first, then the text; \n in the text starts a new line.
    string Type(string rest)
    {
        var field = UnityEngine.Object.FindObjectsOfType<TMP_InputField>().FirstOrDefault(f => rest == f.name || rest.StartsWith(f.name + " "));
        if (field == null) return "No field is shown whose name starts: " + rest + "\n";
        if (!field.interactable) return field.name + " is locked.\n";
        field.text = rest.Substring(Math.Min(rest.Length, field.name.Length + 1)).Replace("\\n", "\n");
        return Wait(0);
    }

    string Hover(string name)
    {
        var target = GameObject.Find(name);
        if (target == null) return "Nothing named " + name + " is shown.\n";
        if (hovered != null) hovered.SendMessage("OnMouseExit");
        hovered = target;
        target.SendMessage("OnMouseEnter");
        return Wait(0);
    }

    string Press()
    {
        Engine.PressKey(KeyCode.Space);
        return Wait(0);
    }

    // Runs at least one frame, as many as the game time needs.
    string Wait(float seconds)
    {
        var frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-3));
        for (int i = 0; i < frames && !Engine.quitRequested; i++) Engine.Step(FrameTime);
        return "";
    }

    // The grid (top row first; units by their first letter, ~ water, G goal), the units, the
    // buttons, then every shown text and field.
    public string Show()
    {
        var screen = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        if (GameManager.Instance != null)
        {
            var map = LevelManager.Instance.GetMapData(GameManager.Instance.mapNo);
            for (int y = map.height - 1; y >= 0; y--)
            {
                for (int x = 0; x < map.width; x++)
                {
                    var tile = GridManager.Instance.GetTileAtPosition(new Vector2(x, y));
                    screen.Append(tile.OccupiedUnit != null ? tile.OccupiedUnit.unitName[0] : tile is WaterTile ? '~' : tile is GoalTile ? 'G' : '.');
                }
                screen.Append('\n');
            }
            foreach (var unit in UnitsManager.Instance.GetSpawnedUnits())
            {
                screen.Append($"{unit.unitName} ({unit.unitType}) at {unit.OccupiedTile.x},{unit.OccupiedTile.y}, health {unit.health}/{unit.maxHealth}, {unit.weaponManager.currentWeapon?.weaponName}\n");
            }
        }
        screen.Append("Buttons:" + string.Concat(UnityEngine.Object.FindObjectsOfType<Button>().Select(b => " [" + b.name + "]")) + "\n");
        foreach (var text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>())
        {
            if (text.text != "" && text.transform.parent?.GetComponent<Button>() == null) screen.Append(Block(text.name, text.text));
        }
        foreach (var field in UnityEngine.Object.FindObjectsOfType<TMP_InputField>())
        {
            screen.Append(Block(field.name + (field.interactable ? "" : " (locked)"), field.text));
        }
        return screen.ToString();
    }

    static string Block(string name, string text)
    {
        var lines = text.TrimEnd('\n').Split('\n');
        return lines.Length == 1 ? name + ": " + lines[0] + "\n" : name + ":\n" + string.Concat(lines.Select(l => "  " + l + "\n"));
    }
}
