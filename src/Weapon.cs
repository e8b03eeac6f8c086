/*
 * Weapon stats plus a default reach test using Chebyshev distance, which subclasses may override.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public string weaponName;
    public int damage;
    public int range;

    public virtual bool inRange(Unit unit1, Unit unit2)
    {
        return unit1.GetChebyshevDistanceTo(unit2) <= range;
    }
}
