using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class Unit : MonoBehaviour
{
    public Tile OccupiedTile;
    public UnitType unitType;

    public string unitName;

    public float health;
    public float maxHealth;

    public bool isAlive = true;

    public FloatingHealthBar healthBar;

    // Mechanic: select preconfigured weapon for unit
    public WeaponManager weaponManager;

    public virtual void Init()
    {
    }

    public void Die()
    {
        Debug.Log("Destroying unit...");
        HaskellManager.Instance.displayResult($"{unitName} died.\n");

        // remove unit from UnitsManager and move to dead pile
        UnitsManager.Instance.MoveToDead(this);

        // deactivate unit in heirarchy
        gameObject.SetActive(false);
        isAlive = false;

        // destroy unit
        Destroy(gameObject);
    }

    public virtual void TakeDamage(Unit attacker)
    {
        float oldHealth = health;
        health = Mathf.Max(0, health - attacker.weaponManager.currentWeapon.damage);
        healthBar.UpdateHealthBar(health, maxHealth);
        HaskellManager.Instance.displayResult($"{unitName} health: ({oldHealth}) -> ({health}).\n");
        Debug.Log(health);
        if (health <= 0)
        {
            Die();
        }
    }

    // Grid distance of Chebyshev distance (max(dx, dy))
    public int GetChebyshevDistanceTo(Unit b)
    {
        Tile aTile = this.OccupiedTile;
        Tile bTile = b.OccupiedTile;
        return Mathf.Max(Mathf.Abs(aTile.x - bTile.x), Mathf.Abs(aTile.y - bTile.y));
    }

    // Grid distance of Manhattan distance (dx + dy)
    public int GetManhattanDistanceTo(Unit b)
    {
        Tile aTile = this.OccupiedTile;
        Tile bTile = b.OccupiedTile;
        return Mathf.Abs(aTile.x - bTile.x) + Mathf.Abs(aTile.y - bTile.y);
    }
}
