using TMPro;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance;

    [SerializeField] private TextMeshProUGUI tileInfo;

    void Awake()
    {
        Instance = this;
    }

    // Shows the hovered tile's name and the unit standing on it; null hides the info.
    public void ShowTileInfo(Tile tile)
    {
        if (tile == null)
        {
            tileInfo.gameObject.SetActive(false);
            return;
        }

        tileInfo.text = tile.OccupiedUnit != null ? tile.TileName + ": " + tile.OccupiedUnit.unitName : tile.TileName;
        tileInfo.gameObject.SetActive(true);
    }
}
