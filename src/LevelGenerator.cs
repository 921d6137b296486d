/*
 * Builds each dungeon map. It clears the three tilemaps and the children of the wall, enemy and
 * object parents, then picks a LevelDefinition from levelSet by a 1-based level counter. It hands
 * the tilemaps, scene references and definition to drunkardsWalk, then rescans the A* pathfinding
 * graph. CreateNewMap advances to the next definition, wrapping after the last, and leaves the
 * player where they are. SetLevel(int) jumps to a given level and also moves the player to the
 * start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class LevelGenerator : MonoBehaviour
{
    [HideInInspector]
    public LevelDefinition levelDefinition;
    [Space]
    [SerializeField] private MapGenerationTileInfo mapTilesAndTileMaps;
    [Space]
    public MiscMapInformation miscMapInformation;
    [Space]
    [SerializeField] private DrunkardsWalk drunkardsWalk;

    [SerializeField]
    public List<LevelDefinition> levelSet = new List<LevelDefinition>();
    private int level = 1;

    void Start()
    {
        // Starting at 0 makes the increment in SetLevel land on 1, so the first map uses
        // levelSet[0].
        level = 0;
        CreateNewMap();

        FindObjectOfType<MovePlayerOnAwake>().Move();
    }

    public void CreateNewMap()
    {
        // Clearing runs first so generation writes onto empty tilemaps and objects from the
        // previous map are gone.
        ClearTileMaps();
        SetLevel();

        Debug.LogWarning("Loaded: " + levelDefinition.name);
        drunkardsWalk.StartMapGeneration(mapTilesAndTileMaps, miscMapInformation, levelDefinition);

        // The scan runs after generation so the pathfinding graph reflects the new walls.
        miscMapInformation.aStarPath.Scan();
    }

    public void ClearTileMaps()
    {
        if (mapTilesAndTileMaps.groundTileMap != null)
        {
            mapTilesAndTileMaps.groundTileMap.ClearAllTiles();
        }

        if (mapTilesAndTileMaps.wallTileMap != null)
        {
            mapTilesAndTileMaps.wallTileMap.ClearAllTiles();
        }

        if (mapTilesAndTileMaps.detailTileMap != null)
        {
            mapTilesAndTileMaps.detailTileMap.ClearAllTiles();
        }

        // Children of the wall tilemap, the enemy parent and the object parent are all removed.
        Transform wallParent = mapTilesAndTileMaps.wallTileMap.transform;
        DeleteChildren(wallParent);

        Transform enemyParent = miscMapInformation.enemyParent.transform;
        DeleteChildren(enemyParent);

        Transform objectParent = miscMapInformation.objectParent.transform;
        DeleteChildren(objectParent);
    }

    void DeleteChildren(Transform parent)
    {
        // The loop runs from the last child to the first, so an immediate destroy never shifts an
        // index that has not been visited yet. Application.isEditor is true inside the editor,
        // including play mode. Builds use Destroy, which removes the objects at the end of the
        // frame.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            if (Application.isEditor)
            {
                DestroyImmediate(parent.GetChild(i).gameObject);
            }
            else
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }
    }

    void SetLevel()
    {
        // Example with three definitions: level goes 1, 2, 3, then 4 is greater than 3 and wraps
        // to 1. With an empty levelSet, the lookup of index 0 throws.
        level++;

        // Temp. Goes back to first level if we are at last level
        if (level > levelSet.Count)
        {
            level = 1;
        }

        levelDefinition = levelSet[level - 1];
    }

    public void SetLevel(int levelNum)
    {
        // Numbers outside 1 through levelSet.Count, including 0, are ignored, and nothing is
        // cleared or generated.
        if (levelNum <= levelSet.Count && levelNum > 0)
        {
            level = levelNum;

            ClearTileMaps();

            //  Update Level
            levelDefinition = levelSet[level - 1];
            Debug.LogWarning("Loaded: " + levelDefinition.name);
            drunkardsWalk.StartMapGeneration(mapTilesAndTileMaps, miscMapInformation, levelDefinition);
            // As in CreateNewMap, the pathfinding grid is scanned after generation so it sees the new walls.
            miscMapInformation.aStarPath.Scan();

            // Move player to start of level
            FindObjectOfType<MovePlayerOnAwake>().Move();
        }
    }

    /// <summary>
    /// This regenerates the first definition and moves the player. It does nothing when levelSet is
    /// empty.
    /// </summary>
    public void ResetLevel()
    {
        SetLevel(1);
    }

    public Tilemap GrabGroundTilemap()
    {
        return mapTilesAndTileMaps.groundTileMap;
    }

    public Tilemap GrabWallTilemap()
    {
        return mapTilesAndTileMaps.wallTileMap;
    }

    public Tilemap GrabDetailTilemap()
    {
        return mapTilesAndTileMaps.detailTileMap;
    }
}
