/*
 * A serializable bundle of the ground, wall and detail tilemaps that level generation fills and
 * clears.
 */
using System;
using UnityEngine;
using UnityEngine.Tilemaps;

[Serializable]
public class MapGenerationTileInfo
{
    [Header("Tilemaps")]
    public Tilemap groundTileMap = null;
    public Tilemap wallTileMap = null;
    public Tilemap detailTileMap = null;
}
