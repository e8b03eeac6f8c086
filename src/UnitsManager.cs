/*
 * Owns every unit in play. It spawns units from the current map's spawn list onto grid tiles and
 * looks them up by name for the parsed commands. It applies moves, heals and weapon changes, runs
 * the enemies' attacks and checks for a win or a loss. A unit that dies is replaced by an inactive
 * copy kept in a separate dead list, which InputManager still reads, so dead units stay described
 * in the generated program.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UnitsManager : MonoBehaviour
{
    public static UnitsManager Instance;

    /// <summary>
    /// Unit templates loaded from the Resources folder "units"; spawning and copying pick the first
    /// one whose unitType matches.
    /// </summary>
    private List<ScriptableUnit> units;
    /// <summary>
    /// Living units; FindUnit and the win and loss checks search only this list.
    /// </summary>
    private List<Unit> spawnedUnits;

    private List<Unit> deadStorage;

    private List<UnitSpawnData> spawns;

    void Awake()
    {
        Instance = this;
        units = Resources.LoadAll<ScriptableUnit>("units").ToList();
        spawnedUnits = new List<Unit>();
        deadStorage = new List<Unit>();
    }

    public List<Hero> GetSpawnedHeroes()
    {
        return spawnedUnits.OfType<Hero>().ToList();
    }

    /// <summary>
    /// Needs the grid to exist already, because each unit is placed via GetTileAtPosition; default
    /// weapons are equipped only after all units are placed, and then the player's turn begins.
    /// </summary>
    public void SpawnUnits()
    {
        spawns = LevelManager.Instance.GetMapData(GameManager.Instance.mapNo).spawns;
        spawns.ForEach(spawn =>
        {
            var unit = Instantiate(units.Find(u => u.unitType == spawn.unitType).unitPrefab);
            unit.unitName = spawn.unitName;
            unit.Init();

            // The unit and its tile are linked both ways: the unit records its tile, and the tile
            // is told about the unit.
            unit.OccupiedTile = GridManager.Instance.GetTileAtPosition(spawn.spawnPosition);

            unit.OccupiedTile.SetUnit(unit);
            spawnedUnits.Add(unit);
        });

        LevelManager.Instance.EquipDefaultWeaponsHeroes(GameManager.Instance.mapNo, GetSpawnedHeroes());

        GameManager.Instance.ChangeState(GameManager.GameState.PlayersTurn);
    }

    public void ResetAttackCounts()
    {
        GetSpawnedHeroes().ForEach(h =>
        {
            h.ResetAttackCount();
        });
    }

    /// <summary>
    /// The hero list is taken once before any enemy acts, so every enemy gets the same list even if
    /// an earlier enemy kills a hero.
    /// </summary>
    public void TryAttackPlayers()
    {
        var enemies = spawnedUnits.OfType<Enemy>().ToList();
        var baseHeroes = spawnedUnits.OfType<Hero>().Where(h => h.isAlive == true).ToList();

        enemies.ForEach(enemy => enemy.Attack(baseHeroes));

        // Heroes are checked first, so if neither side has living units left the result is a loss.
        if (CheckIfAllHeroesDead())
        {
            GameManager.Instance.ChangeState(GameManager.GameState.GameLost);
            return;
        }

        if (CheckIfAllEnemiesDead())
        {
            GameManager.Instance.ChangeState(GameManager.GameState.GameWon);
            return;
        }

        GameManager.Instance.ChangeState(GameManager.GameState.PlayersTurn);
    }

    /// <summary>
    /// Works on tile coordinates: North is y+1, South y-1, East x+1, West x-1, so a hero at (2,3)
    /// moving North targets (2,4); a missing or non-walkable target fails with a message and leaves
    /// the hero in place.
    /// </summary>
    public bool TryMove(string heroName, string direction)
    {
        var hero = FindUnit(heroName) as Hero;
        if (hero == null)
        {
            HaskellManager.Instance.displayResult("Hero " + heroName + " not found.\n");
            return false;
        }

        if (hero.isAlive == false)
        {
            HaskellManager.Instance.displayResult(heroName + " is dead and cannot move.\n");
            return false;
        }

        var currentTile = hero.OccupiedTile;
        if (currentTile == null)
        {
            HaskellManager.Instance.displayResult("Hero " + heroName + " is not on a tile.\n");
            return false;
        }

        // Calculate the new target position based on the direction
        int x = currentTile.x;
        int y = currentTile.y;

        if (direction == "West")
        {
            Debug.Log("Moving west...");
            Debug.Log("start x = " + x);
            Debug.Log("start y = " + y);
            x = currentTile.x - 1;
        }
        else if (direction == "East")
        {
            x = currentTile.x + 1;
        }
        else if (direction == "South")
        {
            y = currentTile.y - 1;
        }
        else if (direction == "North")
        {
            y = currentTile.y + 1;
        }

        // Attempt to move to the target tile
        var targetTile = GridManager.Instance.GetTileAtPosition(new Vector2(x, y));
        if (targetTile == null || !targetTile.Walkable)
        {
            Debug.Log("New tile at position x = " + x + " and y = " + y + " was null");

            HaskellManager.Instance.displayResult("Hero could not move " + direction + ". Perhaps there is an obstacle in the way or it the new location is out of bounds.\n");
            return false;
        }

        // Update the unit's position
        targetTile.SetUnit(hero);

        // Display the result of the move
        HaskellManager.Instance.displayResult(heroName + " moved " + direction + ".\n");

        // Handle special circumstances
        if (targetTile is GoalTile)
        {
            // Reaching a goal tile sets GameWon at once, but the command loop in HaskellManager
            // still goes on with any remaining commands.
            Debug.Log("Hero entered goal tile");
            HaskellManager.Instance.displayResult("Hero entered goal tile.\n");
            GameManager.Instance.ChangeState(GameManager.GameState.GameWon);
        }

        return true;
    }

    /// <summary>
    /// Adds 10 health, capped at maxHealth: 40 of 100 becomes 50, and 95 of 100 becomes 100; the
    /// health bar is then refreshed with the new value.
    /// </summary>
    public bool TryHeal(string heroName)
    {
        var hero = FindUnit(heroName) as Hero;
        if (hero == null)
        {
            HaskellManager.Instance.displayResult("Hero " + heroName + " not found.\n");
            return false;
        }

        var prevHealth = hero.health;

        float healingPower = 10f;

        // Calculate new health after healing
        float newHealth = hero.health + healingPower;

        // Apply healing, capping at max health
        newHealth = newHealth < hero.maxHealth ? newHealth : hero.maxHealth;

        hero.health = newHealth;
        hero.healthBar.UpdateHealthBar(newHealth, hero.maxHealth);

        Debug.Log(hero.health);

        HaskellManager.Instance.displayResult(heroName + " health: " + "(" + prevHealth.ToString() + ") -> (" + newHealth + ").\n");

        return true;
    }

    /// <summary>
    /// A weapon change always returns true once the hero is found, so each one uses up a move.
    /// </summary>
    public bool TryEquipSword(string heroName)
    {
        var hero = FindUnit(heroName) as Hero;
        if (hero == null)
        {
            HaskellManager.Instance.displayResult("Hero " + heroName + " not found.\n");
            return false;
        }

        hero.weaponManager.EquipSword();

        HaskellManager.Instance.displayResult(heroName + " equipped the sword.\n");

        return true;
    }

    public bool TryEquipBow(string heroName)
    {
        var hero = FindUnit(heroName) as Hero;
        if (hero == null)
        {
            HaskellManager.Instance.displayResult("Hero " + heroName + " not found.\n");
            return false;
        }

        hero.weaponManager.EquipBow();

        HaskellManager.Instance.displayResult(heroName + " equipped the bow.\n");

        return true;
    }

    /// <summary>
    /// Exact, case-sensitive match on unitName among living units; with duplicate names the first
    /// in list order wins, and null is returned when none matches.
    /// </summary>
    public Unit FindUnit(string name)
    {
        return spawnedUnits.Find(u => u.unitName == name);
    }

    /// <summary>
    /// An empty enemy list counts as all dead, so a map that spawns no enemies reports true.
    /// </summary>
    public bool CheckIfAllEnemiesDead()
    {
        Debug.Log("Checking if all enemies died...");
        var enemiesAlive = spawnedUnits.OfType<Enemy>().Where(e => e.isAlive).ToList();
        Debug.Log("Enemies count: " + enemiesAlive.Count());
        return enemiesAlive.Count == 0;
    }

    public bool CheckIfAllHeroesDead()
    {
        Debug.Log("Checking if all heroes died...");
        var heroesAlive = spawnedUnits.OfType<Hero>().Where(h => h.isAlive).ToList();
        Debug.Log("Heroes count: " + heroesAlive.Count());
        return heroesAlive.Count == 0;       
    }

    /// <summary>
    /// Swaps the unit for a newly instantiated, inactive copy from the same template: the copy goes
    /// into deadStorage and the original leaves spawnedUnits, so FindUnit no longer finds it; the
    /// original object is not destroyed here.
    /// </summary>
    public void MoveToDead(Unit unit)
    {
        if (unit == null)
            return;

        if (unit is Hero hero)
        {
            Hero deadHero = CopyHero(hero);
            deadHero.isAlive = false;
            deadHero.gameObject.SetActive(false);
            spawnedUnits.Remove(unit);
            deadStorage.Add(deadHero);
        }
        else if (unit is Enemy enemy)
        {
            Enemy deadEnemy = CopyEnemy(enemy);
            deadEnemy.isAlive = false;
            deadEnemy.gameObject.SetActive(false);
            spawnedUnits.Remove(unit);
            deadStorage.Add(deadEnemy);
        }
    }

    private Hero CopyHero(Hero other)
    {
        if (other == null)
            return null;

        var unit = Instantiate(units.Find(u => u.unitType == other.unitType).unitPrefab);
        var newHero = (Hero)unit;
        newHero.unitName = other.unitName;
        newHero.health = other.health;
        newHero.maxHealth = other.maxHealth;
        newHero.attackCountPerTurn = other.attackCountPerTurn;
        newHero.unitType = other.unitType;
        // The copy keeps the last tile, so the dead unit's position in the generated program is
        // where it died.
        newHero.OccupiedTile = other.OccupiedTile;
        newHero.weaponManager = other.weaponManager;
        newHero.healthBar = other.healthBar;
        newHero.isAlive = other.isAlive;

        return newHero;
    }

    private Enemy CopyEnemy(Enemy other)
    {
        if (other == null)
            return null;

        var unit = Instantiate(units.Find(u => u.unitType == other.unitType).unitPrefab);
        var newEnemy = (Enemy)unit;
        newEnemy.unitName = other.unitName;
        newEnemy.health = other.health;
        newEnemy.maxHealth = other.maxHealth;
        // Unlike the hero copy, no attack count is carried over.
        newEnemy.unitType = other.unitType;
        newEnemy.OccupiedTile = other.OccupiedTile;
        newEnemy.weaponManager = other.weaponManager;
        newEnemy.healthBar = other.healthBar;
        newEnemy.isAlive = other.isAlive;

        return newEnemy;
    }


    /// <summary>
    /// Returns the live list itself, not a copy, so changes made by callers affect this manager.
    /// </summary>
    public List<Unit> GetSpawnedUnits()
    {
        return spawnedUnits;
    }

    public List<Unit> GetDeadUnits()
    {
        return deadStorage;
    }
}
