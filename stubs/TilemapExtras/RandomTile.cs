// Stand-in for 2D Tilemap Extras' RandomTile (not the real thing): a Tile; the game only holds a reference to one.
namespace UnityEngine.Tilemaps
{
    public class RandomTile : Tile
    {
    }
}
