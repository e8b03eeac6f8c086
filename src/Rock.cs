/*
 * Enemy that equips a rock when it is initialised.
 */
using UnityEngine;

public class Rock : Enemy
{
    public override void Init()
    {
        weaponManager.EquipRock();
    }
}
