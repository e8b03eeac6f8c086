/*
 * Checks how a level ends. Each test places units, sends a reply of commands and asserts the
 * result log, the ending line and that further code input is locked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Xunit;
using static Play;

public class EndingTests
{
    /// <summary>
    /// Waits for the turn to finish, checks the ending text, then checks that Compile is disabled
    /// and the code field is read-only.
    /// </summary>
    static void AssertEnded(Host host, string line)
    {
        host.Do("wait 2");
        Assert.Equal(line, Text("End Game Text"));
        Assert.False(GameObject.Find("Compile").GetComponent<Button>().interactable);
        host.Do("click Code");
        Assert.False(GameObject.Find("Code Input").GetComponent<TMP_InputField>().interactable);
    }

    [Fact]
    public void KillingTheLastEnemyWinsAndTheDeadStayInTheProgram()
    {
        var host = Level(2);
        Place("alex", 5, 2);
        Place("jordan", 6, 5);
        UnitNamed("swordsman").health = 30;
        UnitNamed("bowman").health = 30;
        Reply(host, Command("Attack", "alex", "swordsman"), Command("Attack", "jordan", "bowman"));
        Assert.Contains("swordsman died.\n", Text("Result"));
        // Both units set to 30 health died, and the dead list still holds them.
        Assert.Equal(2, UnitsManager.Instance.GetDeadUnits().Count);
        // The tile at (5,1) is walkable again once the dead unit is gone.
        Assert.True(GridManager.Instance.GetTileAtPosition(new Vector2(5, 1)).Walkable);
        AssertEnded(host, "You won! Well done.");

        // Space closes the end panel.
        host.Do("key space");
        Assert.False(Shown("End Game Panel"));
    }

    [Fact]
    public void LosingEveryHeroLosesTheGame()
    {
        var host = Level(2);
        Place("alex", 6, 5);
        Place("jordan", 5, 0);
        UnitNamed("alex").health = 10;
        UnitNamed("jordan").health = 10;
        // Neither hero attacks; with 10 health each, both die during the turn.
        Reply(host, Command("EquipSword", "alex"));
        Assert.Contains("jordan died.\n", Text("Result"));
        Assert.Contains("alex died.\n", Text("Result"));
        AssertEnded(host, "You lost. Press Restart to try again.");
    }

    [Fact]
    public void ReachingTheGoalWinsTheGoalLevel()
    {
        var host = Level(1);
        Place("alex", 5, 4);
        Reply(host, Command("Move", "alex") + " East");
        Assert.Contains("Hero entered goal tile.\n", Text("Result"));
        AssertEnded(host, "You won! Well done.");
    }

    [Fact]
    public void TheTurnLimitDecidesTheEnding()
    {
        var host = Level(1);
        // Four West moves do not end level 1, since the panel stays hidden.
        for (int turn = 1; turn < 5; turn++) Reply(host, Command("Move", "alex") + " West");
        Assert.False(Shown("End Game Panel"));
        Place("alex", 6, 4);
        Reply(host, Command("Heal", "alex"));
        AssertEnded(host, "You won! Well done.");

        host = Level(2);
        // With a one-turn limit, the first turn ends level 2 as a loss before any attack on alex
        // shows in the log.
        HaskellManager.Instance.Set("maxTurns", 1);
        Place("alex", 4, 1);
        Reply(host, Command("Heal", "alex"));
        Assert.DoesNotContain("attacked alex", Text("Result"));
        Assert.Equal("You lost. Press Restart to try again.", Text("End Game Text"));
    }
}
