// Test helpers: start the game as the example host does, hand HaskellManager a reply in the compile
// service's JSON, and read what the level shows.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static Host Menu()
    {
        Engine.playerPrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        return new Host();
    }

    public static Host Level(int level)
    {
        var host = Menu();
        host.Do("click Play");
        host.Do("click Level " + level);
        return host;
    }

    // A printed command list, as the Haskell program's print gives it.
    public static void Reply(Host host, params string[] commands)
    {
        var output = "[" + string.Join(",", commands) + "]\n";
        HaskellManager.Instance.ParseResponse(JsonSerializer.Serialize(new { output, statusCode = 200, memory = "1024", cpuTime = "0.10" }));
        host.Do("wait 5");
    }

    public static string Command(string command, params string[] units)
    {
        return command + string.Concat(units.Select(u => $" (Unit {{name = \"{u}\", health = 100.0, position = (0,0), range = 1}})"));
    }

    public static Unit UnitNamed(string name) => UnitsManager.Instance.FindUnit(name);

    public static (int, int) At(string name) => (UnitNamed(name).OccupiedTile.x, UnitNamed(name).OccupiedTile.y);

    public static void Place(string name, int x, int y) => GridManager.Instance.GetTileAtPosition(new Vector2(x, y)).SetUnit(UnitNamed(name));

    public static bool Shown(string name) => GameObject.Find(name) != null;

    public static string Text(string name)
    {
        var shown = GameObject.Find(name);
        return shown.GetComponent<TMP_InputField>()?.text ?? shown.GetComponent<TextMeshProUGUI>().text;
    }
}
