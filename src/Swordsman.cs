/*
 * Enemy that equips a sword when it is initialised.
 */
using UnityEngine;

public class Swordsman : Enemy
{
    public override void Init()
    {
        weaponManager.EquipSword();
    }
}
