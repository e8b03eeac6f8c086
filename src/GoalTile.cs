using UnityEngine;

// script for a tile you want the hero to reach
public class GoalTile : Tile
{
    public void Check() {
        if (OccupiedUnit != null) {
            OnHeroEnter();
        }
    }

    public void OnHeroEnter() {
        Debug.Log("Hero entered goal tile");
    }
}
