/*
 * An asset listing the tiles used to paint a level: arrays of floor, wall-shadow and detail
 * variants, single basic, under-wall and trap wall tiles, and a RandomTile for basic random walls.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(menuName = "DungeonGeneration/TilesetDefinition")]
public class TileSetDefinition : ScriptableObject
{
    [Serializable]
    public struct TileMapping
    {
        public Tile[] floors;
        public Tile[] wallShadows;
        public Tile[] details;
        public Tile basicWall;
        public Tile underWallTile;
        public Tile trapWall;
        public RandomTile basicRandomWall;
    }
    public TileMapping tileMapper = new TileMapping();
}
