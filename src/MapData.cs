using System.Collections.Generic;
using UnityEngine;

// One level's map: tiles[x, y] is 0 for grass and any other value for water.
public class MapData
{
    public int width;
    public int height;
    public int[,] tiles;
    public Vector2 goalSpawnPoint;
    public List<UnitSpawnData> spawns;
}
