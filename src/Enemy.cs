/*
 * Runs an enemy's attack. If the enemy holds a weapon, it hits the first hero in list order that
 * is within its weapon's range, then reports the outcome through HaskellManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class Enemy : Unit
{
    public void Attack(List<Hero> heroes)
    {

        bool reachedHero = false;
        // Always attack if a hero is in range
        if (this.weaponManager.currentWeapon == null)
        {
            HaskellManager.Instance.displayResult($"{this.unitName} does not have a weapon equipped.\n");
            return;
        }
        foreach (Hero h in heroes)
        {
            
            // Chebyshev distance counts a diagonal neighbour as one step, so range 1 covers all
            // eight tiles around the enemy.
            if (GetChebyshevDistanceTo(h) <= this.weaponManager.currentWeapon.range)
            {
                reachedHero = true;
                h.TakeDamage(this);
                HaskellManager.Instance.displayResult($"{this.unitName} attacked {h.unitName} for {this.weaponManager.currentWeapon.damage} damage.\n");
                // Only one hero is hit per call, so any later heroes in range are skipped.
                break;
            }
        }

        if (!reachedHero)
        {
            HaskellManager.Instance.displayResult($"{this.unitName} could not reach the player.\n");
        }
    }
}
