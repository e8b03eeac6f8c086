/*
 * Base class for grid tiles. It holds grid coordinates, an optional occupying unit and a walkable
 * flag, highlights itself under the mouse and reports the hovered tile to MenuManager.Instance.
 * Subclasses override Init to set their look from the coordinates.
 */
using TMPro;
using UnityEngine;

public abstract class Tile : MonoBehaviour
{
    public string TileName;
    [SerializeField] protected SpriteRenderer spriteRenderer;
    [SerializeField] private GameObject highlight;
    [SerializeField] private bool isWalkable;

    [SerializeField] public int x;
    [SerializeField] public int y;

    public Unit OccupiedUnit;
    /// <summary>
    /// A tile marked walkable stops counting as walkable while a unit stands on it.
    /// </summary>
    public bool Walkable => isWalkable && OccupiedUnit == null;

    public virtual void Init(int x, int y)
    {

    }

    // highlight the tile while the mouse hovers over it
    private void OnMouseEnter() {
        highlight.SetActive(true);
        MenuManager.Instance.ShowTileInfo(this);
    }

    private void OnMouseExit() {
        highlight.SetActive(false);
        // Passing null clears the tile info when the mouse leaves.
        MenuManager.Instance.ShowTileInfo(null);
    }

    public void SetUnit(Unit unit)
    {
        // The old tile's reference is cleared first so a unit is never recorded on two tiles. The
        // unit is then moved to this tile's position, and each side records the other.
        if (unit.OccupiedTile != null) {
            unit.OccupiedTile.OccupiedUnit = null;
        }
        unit.transform.position = transform.position;
        OccupiedUnit = unit;
        unit.OccupiedTile = this;
    }
}
