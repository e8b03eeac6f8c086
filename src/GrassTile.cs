/*
 * A grass tile colored in a checkerboard pattern from its grid coordinates.
 */
using UnityEngine;

public class GrassTile : Tile
{
    [SerializeField] private Color baseColor, offsetColor;

    // make checkerboard pattern
    public override void Init(int x, int y) {
        // An odd x+y takes offsetColor: (1,0) is offset and (1,1) is base.
        var isOffset = ((x + y) % 2 == 1);
        spriteRenderer.color = isOffset ? offsetColor : baseColor;
    }
}
