/*
 * Each test opens a level with the Play helpers, passes a printed command list to HaskellManager
 * as if the compile service had replied, lets the host run five wait steps, and then checks tile
 * types, unit positions, health, weapons and the Result text. Tests share the managers' static
 * Instance objects, so the assembly runs them one at a time.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class TurnTests
{
    [Fact]
    public void EachLevelStartsWithItsGridUnitsAndWeapons()
    {
        var host = Level(2);
        // Menu points the prefs at a fresh temp file, so SavedScene can only have been written by
        // this run's menu clicks.
        Assert.Equal(3, PlayerPrefs.GetInt("SavedScene"));
        Assert.Equal("Level 2", Text("Level"));
        Assert.IsType<WaterTile>(GridManager.Instance.GetTileAtPosition(new Vector2(2, 4)));
        // A position with no tile returns null, which shows the grid does not reach (8,0).
        Assert.Null(GridManager.Instance.GetTileAtPosition(new Vector2(8, 0)));
        Assert.DoesNotContain(Object.FindObjectsOfType<Tile>(), t => t is GoalTile);
        Assert.Equal(new[] { "alex", "jordan", "swordsman", "bowman" }, UnitsManager.Instance.GetSpawnedUnits().Select(u => u.unitName));
        Assert.Equal((6, 4), At("bowman"));
        Assert.Equal(new[] { "Sword", "Sword", "Sword", "Bow" }, UnitsManager.Instance.GetSpawnedUnits().Select(u => u.weaponManager.currentWeapon.weaponName));
        Assert.Single(UnitNamed("bowman").weaponManager.weapons, w => w.activeSelf);

        // Leaving through the main menu and picking Level 3 on the same host swaps in that level's
        // units.
        host.Do("click Main Menu");
        host.Do("click Main Menu Yes");
        host.Do("click Play");
        host.Do("click Level 3");
        Assert.IsType<Hero1>(UnitNamed("hero"));
        Assert.Equal(new[] { "Bow", "Bow", "Stinger", "Rock" }, UnitsManager.Instance.GetSpawnedUnits().Select(u => u.weaponManager.currentWeapon.weaponName));

        // Level makes a new host with its own prefs file.
        Level(1);
        Assert.IsType<GoalTile>(GridManager.Instance.GetTileAtPosition(new Vector2(6, 4)));
    }

    [Fact]
    public void MoveGoesOnlyToFreeTilesOnTheGrid()
    {
        var host = Level(2);
        // alex takes one step South and the second is refused. jordan cannot go East but can go
        // South. swordsman is an enemy, so it is reported as a hero that was not found and stays
        // where it is.
        Reply(host, Command("Move", "jordan") + " East", Command("Move", "alex") + " South", Command("Move", "alex") + " South", Command("Move", "jordan") + " South",
            Command("Move", "swordsman") + " West");
        Assert.Equal((1, 0), At("alex"));
        Assert.Equal((1, 3), At("jordan"));
        Assert.Contains("Turn  1\nHero could not move East. Perhaps there is an obstacle in the way or it the new location is out of bounds.\nalex moved South.\nHero could not move South.", Text("Result"));
        Assert.Contains("Hero swordsman not found.\n", Text("Result"));
        Assert.Equal((5, 1), At("swordsman"));

        // jordan is placed north of alex at (1,1), so alex's North move is blocked.
        Place("jordan", 1, 1);
        Reply(host, Command("Move", "alex") + " North", Command("Move", "alex") + " East", Command("Move", "alex") + " West");
        Assert.Equal((1, 0), At("alex"));
        Assert.Contains("Turn  2\nHero could not move North.", Text("Result"));
    }

    [Fact]
    public void SuccessfulCommandsStopAtTheCapPerTurn()
    {
        var host = Level(2);
        // jordan's East fails as in the test above. The final North does not run, yet EquipBow
        // before it does, so alex ends at (2,2) holding the Bow.
        Reply(host, Command("Move", "alex") + " East", Command("Move", "jordan") + " East", Command("Heal", "alex"), Command("Move", "alex") + " North",
            Command("EquipBow", "alex"), Command("Move", "alex") + " North");
        Assert.Equal((2, 2), At("alex"));
        Assert.Equal("Bow", UnitNamed("alex").weaponManager.currentWeapon.weaponName);
    }

    [Fact]
    public void AttackReachesAsFarAsTheWeaponAndEquipChangesIt()
    {
        var host = Level(2);
        // An enemy as attacker gives "Hero not found", and a hero as target gives "Enemy not
        // found". The Sword misses from alex's starting tile; after the Bow and one step East it
        // hits for 20.
        Reply(host, Command("Attack", "swordsman", "alex"), Command("Attack", "alex", "jordan"), Command("EquipBow", "bowman"),
            Command("Attack", "alex", "swordsman"), Command("EquipBow", "alex"), Command("Move", "alex") + " East", Command("Attack", "alex", "swordsman"));
        Assert.Contains("Turn  1\nHero not found\nEnemy not found\nHero bowman not found.\n", Text("Result"));
        Assert.Contains("alex could not reach swordsman with the weapon Sword.", Text("Result"));
        Assert.Contains("swordsman health: (60) -> (40).", Text("Result"));
        // 40 of 60 shows swordsman's maximum health is 60.
        Assert.Equal(40f / 60, UnitNamed("swordsman").healthBar.GetComponent<Slider>().value, 4);
        Assert.Equal(new[] { "Bow" }, UnitNamed("alex").weaponManager.weapons.Where(w => w.activeSelf).Select(w => w.name));

        // Equipping an enemy is refused. With the Sword back on, alex at (2,1) is out of reach, so
        // swordsman keeps 40.
        Reply(host, Command("EquipSword", "swordsman"), Command("EquipSword", "alex"), Command("Attack", "alex", "swordsman"));
        Assert.Equal("Sword", UnitNamed("alex").weaponManager.currentWeapon.weaponName);
        Assert.Equal(40, UnitNamed("swordsman").health);
    }

    [Fact]
    public void HealAddsTenUpToMaxHealth()
    {
        var host = Level(2);
        // Starting from 85, the first Heal gives 95 and the second stops at 100 instead of 105.
        UnitNamed("alex").health = 85;
        Reply(host, Command("Heal", "swordsman"), Command("Heal", "alex"), Command("Heal", "alex"));
        Assert.Equal(100, UnitNamed("alex").health);
        Assert.Contains("Hero swordsman not found.\nalex health: (85) -> (95).\nalex health: (95) -> (100).", Text("Result"));
        Assert.Equal(1, UnitNamed("alex").healthBar.GetComponent<Slider>().value);
    }

    [Fact]
    public void EnemiesInRangeStrikeBackAndAttackCountsReset()
    {
        var host = Level(2);
        // Three steps East bring alex within Sword reach, and the Sword takes swordsman from 60 to
        // 30. On the enemy turn, 30 + 20 damage takes alex from 100 to 50.
        Reply(host, Command("Move", "alex") + " East", Command("Move", "alex") + " East", Command("Move", "alex") + " East", Command("Attack", "alex", "swordsman"));
        Assert.Equal(30, UnitNamed("swordsman").health);
        Assert.Contains("swordsman attacked alex for 30 damage.\n", Text("Result"));
        Assert.Contains("bowman attacked alex for 20 damage.\n", Text("Result"));
        Assert.Equal(50, UnitNamed("alex").health);
        Assert.Equal(0, ((Hero)UnitNamed("alex")).attackCountPerTurn);
    }

    [Fact]
    public void TheBeeStingsWhoeverAttacksIt()
    {
        var host = Level(3);
        // Attacking the bee costs hero 10 health.
        Reply(host, Command("Move", "hero") + " East", Command("Attack", "hero", "bee"));
        Assert.Equal(10, UnitNamed("bee").health);
        Assert.Equal(90, UnitNamed("hero").health);

        // alex is placed at (5,2) beside the bee, and the bee attacks alex on the enemy turn.
        Place("alex", 5, 2);
        Reply(host, Command("Heal", "hero"));
        Assert.Contains("bee attacked alex for 10 damage.\n", Text("Result"));
        Assert.Equal(90, UnitNamed("alex").health);
    }
}
