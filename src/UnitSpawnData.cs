using UnityEngine;

public class UnitSpawnData
{
    public UnitType unitType;
    // Also the unit's Haskell variable name, so it must start lowercase.
    public string unitName;
    public Vector2 spawnPosition;
}
