/*
 * Builds the tile grid for the current map from level data, keyed by integer coordinates, then
 * centres the camera on it; it also answers tile lookups and goal-occupancy checks for the units
 * and the game flow.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class GridManager : MonoBehaviour
{
    public static GridManager Instance;
    [SerializeField] private Tile grassTile, waterTile, goalTile;
    [SerializeField] private Transform cam;
    private List<Vector2> heroSpawnTiles;
    private List<Vector2> swordsmanSpawnTiles;
    private List<Vector2> bowmanSpawnTiles;

    Dictionary<Vector2, Tile> tiles;

    void Awake()
    {
        Instance = this;
    }

    public void GenerateGrid(bool isGoal)
    {
        GenerateGridFromMapData(LevelManager.Instance.GetMapData(GameManager.Instance.mapNo), isGoal);
        // The game state advances only after every tile is in the dictionary.
        GameManager.Instance.ChangeState(GameManager.GameState.InitializeFields);
    }

    void GenerateGridFromMapData(MapData mapData, bool isGoal)
    {
        tiles = new Dictionary<Vector2, Tile>();

        for (int x = 0; x < mapData.width; x++)
        {
            for (int y = 0; y < mapData.height; y++)
            {
                // A cell value of 0 gives grass; any other value gives water.
                var tilePrefab = mapData.tiles[x, y] == 0 ? grassTile : waterTile;

                if (isGoal && x == mapData.goalSpawnPoint.x && y == mapData.goalSpawnPoint.y)
                {
                    tilePrefab = goalTile;
                }

                var spawnedTile = Instantiate(tilePrefab, new Vector3(x, y), Quaternion.identity);
                spawnedTile.name = $"Tile {x} {y}";

                spawnedTile.x = x;
                spawnedTile.y = y;

                spawnedTile.Init(x, y);
                tiles[new Vector2(x, y)] = spawnedTile;
            }
        }

        // Centres the camera on the tile centres: an 8 by 6 map puts it at (3.5, 2.5), midway
        // between columns 0 and 7.
        cam.transform.position = new Vector3(mapData.width / 2f - 0.5f, mapData.height / 2f - 0.5f, -10);
    }

    public Tile GetTileAtPosition(Vector2 pos)
    {
        if (tiles.TryGetValue(pos, out var tile)) return tile;
        return null;
    }

    public bool CheckIfAllGoalTilesOccupied()
    {
        // With no goal tiles on the map, All over an empty set returns true.
        return tiles.Values.Where(t => t is GoalTile).All(t => t.OccupiedUnit != null);
    }
}
