/*
 * Enemy that equips a bow when it is initialised.
 */
using UnityEngine;

public class Bowman : Enemy
{
    public override void Init()
    {
        weaponManager.EquipBow();
    }
}
