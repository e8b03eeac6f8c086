/*
 * A water tile drawn half a unit below its grid position; units placed on it with SetUnit take
 * that lowered position.
 */
using UnityEngine;

public class WaterTile : Tile
{
    public void Start() {
        // Offset tile slightly downwards
        transform.position = new Vector3(transform.position.x, transform.position.y - 0.5f, transform.position.z);
    }
}
