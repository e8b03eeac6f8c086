/*
 * Weapon subclass that keeps the base Chebyshev range check unchanged.
 */
using UnityEngine;

public class Sword : Weapon
{
}
