/*
 * Runs a hero's attack on one enemy. The attack is refused if the per-turn cap is reached, if the
 * hero has no weapon, or if the enemy is outside Chebyshev range; each outcome is reported through
 * HaskellManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class Hero : Unit
{
    /// <summary>
    /// Counts successful hits this turn; ResetAttackCount sets it back to zero.
    /// </summary>
    public int attackCountPerTurn = 0;

    public void Attack(Enemy enemy, int maxAttacksPerTurn)
    {
        if (enemy == null)
        {
            return;
        }
        // With a cap of 2, two hits leave the count at 2, so further attempts are refused until
        // reset. Out-of-range attempts never raise the count.
        if (attackCountPerTurn >= maxAttacksPerTurn)
        {
            HaskellManager.Instance.displayResult($"{this.unitName} has already attacked {maxAttacksPerTurn} times this turn.\n");
            return;
        }
        if (this.weaponManager.currentWeapon != null)
        {
            if (GetChebyshevDistanceTo(enemy) <= this.weaponManager.currentWeapon.range)
            {
                enemy.TakeDamage(this);
                HaskellManager.Instance.displayResult($"{this.unitName} attacked {enemy.unitName} with the weapon {this.weaponManager.currentWeapon.weaponName}. ");
                attackCountPerTurn++;
            }
            else
            {
                HaskellManager.Instance.displayResult($"{this.unitName} could not reach {enemy.unitName} with the weapon {this.weaponManager.currentWeapon.weaponName}.\n");
            }
        }
        else
        {
            HaskellManager.Instance.displayResult($"{this.unitName} does not have a weapon equipped.\n");
        }
    }

    public void ResetAttackCount()
    {
        attackCountPerTurn = 0;
    }
}
