/*
 * Declares seven unit kinds as a plain enumeration.
 */
using UnityEngine;

/// <summary>
/// Player is 0; each later member counts up by one.
/// </summary>
public enum UnitType { Player, Swordsman, Bowman, Bee, Alex, Rock, Jordan }
