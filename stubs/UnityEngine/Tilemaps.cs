// Stand-in for UnityEngine.Tilemaps (native in Unity): a Tilemap keeps tiles by cell, 1-unit cells from its transform.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
        public Sprite sprite;
    }

    public class Tilemap : Component
    {
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue(position, out TileBase t) ? t : null;
        public bool HasTile(Vector3Int position) => tiles.ContainsKey(position);
        public void ClearAllTiles() => tiles.Clear();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) tiles.Remove(position);
            else tiles[position] = tile;
        }

        /// <summary>
        /// Fixed 1-unit cells and the transform's position only; Unity applies the Grid's cell size
        /// and the full transform.
        /// </summary>
        public Vector3 GetCellCenterWorld(Vector3Int position) =>
            transform.position + new Vector3(position.x + 0.5f, position.y + 0.5f, position.z);
    }
}
