/*
 * Enemy that equips a stinger and strikes back at whoever hits it, before it takes damage itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bee : Enemy
{
    public override void Init()
    {
        weaponManager.EquipStinger();
    }

    public override void TakeDamage(Unit attacker)
    {
        // The attacker is hurt by the bee's weapon first, so even a killing blow on the bee still
        // costs the attacker health.
        attacker.TakeDamage(this);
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
}
