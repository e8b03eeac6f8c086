/*
 * A tile subtype that adds nothing; its walkability and look come from the inherited serialized
 * fields.
 */
using UnityEngine;

public class MountainTile : Tile
{
}
