/*
 * Weapon whose reach uses Manhattan distance, so a diagonal step counts as two.
 */
using UnityEngine;

public class Bow : Weapon
{
    public override bool inRange(Unit unit1, Unit unit2)
    {
        return unit1.GetManhattanDistanceTo(unit2) <= range;
    }
}
