/*
 * Editor-creatable asset that pairs a unit prefab with its name and type.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Unit", menuName = "Scriptable Unit")]

public class ScriptableUnit : ScriptableObject
{
    public Unit unitPrefab;
    public string unitName;
    public UnitType unitType;
}
