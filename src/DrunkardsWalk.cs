using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Builds one map with a drunkard's walk: walkers carve floors out from the centre of the level
/// area, the floors are ringed by destructible walls, the rest of the area and its border is
/// filled with out-of-bounds walls, then the start, exit, boss, enemies, chests and hazards are
/// placed on the floors.
/// </summary>
public class DrunkardsWalk : MonoBehaviour
{
    private class Walker
    {
        public Vector3Int position;
        public Vector3Int direction;
    }

    private static readonly Vector3Int[] directions =
    {
        new Vector3Int(0, 1, 0), new Vector3Int(1, 0, 0), new Vector3Int(0, -1, 0), new Vector3Int(-1, 0, 0)
    };

    // Random picks beyond this fall back to scanning every floor for a free one.
    private const int randomSpawnAttempts = 30;

    private MapGenerationTileInfo tiles;
    private MiscMapInformation map;
    private LevelDefinition level;
    private TileSetDefinition.TileMapping tileSet;

    // Floors in the order they were carved (floors[0] is the walk's first cell); floorSet answers
    // membership checks.
    private readonly List<Vector3Int> floors = new List<Vector3Int>();
    private readonly HashSet<Vector3Int> floorSet = new HashSet<Vector3Int>();
    // Destructible walls, basic random and trap alike.
    private readonly HashSet<Vector3Int> walls = new HashSet<Vector3Int>();
    // Floors already holding the start, the exit or a spawn.
    private readonly HashSet<Vector3Int> occupied = new HashSet<Vector3Int>();

    // Walkers stay inside [1, walkMaxX] x [1, walkMaxY], so a wall ring always fits in the area.
    private int walkMaxX;
    private int walkMaxY;
    private int floorTarget;
    private Vector3 startPosition;

    public void StartMapGeneration(MapGenerationTileInfo tileInfo, MiscMapInformation mapInfo, LevelDefinition levelDefinition)
    {
        tiles = tileInfo;
        map = mapInfo;
        level = levelDefinition;
        tileSet = levelDefinition.tileSetDefinition != null ? levelDefinition.tileSetDefinition.tileMapper : new TileSetDefinition.TileMapping();

        floors.Clear();
        floorSet.Clear();
        walls.Clear();
        occupied.Clear();

        // Order matters: walls and tiles need the finished floors, and spawns need the start.
        PlaceFloors();
        PlaceWalls();
        PaintFloors();
        PlaceStartExitAndBoss();
        SpawnEnemies();
        SpawnObjects();
    }

    void PlaceFloors()
    {
        walkMaxX = Mathf.Max(1, map.levelWidth - 2);
        walkMaxY = Mathf.Max(1, map.levelHeight - 2);
        int walkArea = walkMaxX * walkMaxY;

        int target = level.floorPlacementCounterType == LevelDefinition.FloorPlacementCounterType.BY_PERCENT
            ? (int)(level.percentToFill * map.levelWidth * map.levelHeight + 0.5f)
            : level.numFloorsToPlace;
        // The target is capped by the cells walkers can reach, otherwise the walk could never end.
        floorTarget = Mathf.Clamp(target, 1, walkArea);

        Vector3Int centre = ClampToWalkArea(new Vector3Int(map.levelWidth / 2, map.levelHeight / 2, 0));
        List<Walker> walkers = new List<Walker> { new Walker { position = centre, direction = RandomDirection() } };

        // Bounded in case unlucky chances keep the walkers circling over carved floors.
        int maxSteps = walkArea * 200;
        for (int step = 0; step < maxSteps && floors.Count < floorTarget; step++)
        {
            // A snapshot, so walkers added or removed this step do not disturb the iteration.
            foreach (Walker walker in walkers.ToArray())
            {
                MarkFloor(walker.position);
                if (Chance(level.chanceToSpawnRoom)) { MarkRoom(walker.position); }
                if (floors.Count >= floorTarget) { return; }

                if (Chance(level.chanceWalkerChangeDir)) { walker.direction = Turn(walker.direction); }
                if (walkers.Count < level.maxWalkers && Chance(level.chanceWalkerSpawn))
                {
                    walkers.Add(new Walker { position = walker.position, direction = RandomDirection() });
                }
                // The last walker is never removed, so the walk always goes on.
                if (walkers.Count > 1 && Chance(level.chanceWalkerDestroy))
                {
                    walkers.Remove(walker);
                    continue;
                }

                Vector3Int next = walker.position;
                next.x += walker.direction.x;
                next.y += walker.direction.y;
                walker.position = ClampToWalkArea(next);
            }
        }
    }

    /// <summary>
    /// Stops adding once the target is reached, so the floor count never overshoots it.
    /// </summary>
    void MarkFloor(Vector3Int cell)
    {
        if (floors.Count < floorTarget && floorSet.Add(cell))
        {
            floors.Add(cell);
        }
    }

    /// <summary>
    /// Marks a roomDimension square roughly centred on the cell; parts outside the walk area are dropped.
    /// </summary>
    void MarkRoom(Vector3Int cell)
    {
        int size = Mathf.Max(1, level.roomDimension);
        int offset = (size - 1) / 2;
        for (int x = 0; x < size; x++)
        {
            for (int y = 0; y < size; y++)
            {
                int roomX = cell.x - offset + x;
                int roomY = cell.y - offset + y;
                if (roomX >= 1 && roomX <= walkMaxX && roomY >= 1 && roomY <= walkMaxY)
                {
                    MarkFloor(new Vector3Int(roomX, roomY, 0));
                }
            }
        }
    }

    void PlaceWalls()
    {
        Tilemap wallMap = tiles.wallTileMap;
        Transform wallParent = wallMap.transform;
        int depth = Mathf.Max(1, level.basicRandomWallDepth);

        // Destructible walls on every other cell within depth of a floor; diagonals count, so
        // corners are closed too.
        foreach (Vector3Int floor in floors)
        {
            for (int dx = -depth; dx <= depth; dx++)
            {
                for (int dy = -depth; dy <= depth; dy++)
                {
                    Vector3Int cell = new Vector3Int(floor.x + dx, floor.y + dy, 0);
                    if (floorSet.Contains(cell) || !walls.Add(cell)) { continue; }

                    bool trap = level.canSpawnTrap && Chance(level.chanceToSpawnTrap);
                    wallMap.SetTile(cell, trap ? (TileBase)tileSet.trapWall : tileSet.basicRandomWall);
                    Spawn(trap ? level.trapWallPrefab : level.basicWallPrefab, wallMap.GetCellCenterWorld(cell), wallParent);
                    tiles.groundTileMap.SetTile(cell, tileSet.underWallTile);
                }
            }
        }

        // Everything else in the area and its border is an out-of-bounds wall; those touching a
        // destructible wall get a collider prefab, so the map stays closed once walls are destroyed.
        int border = Mathf.Max(0, map.mapBorderSize);
        for (int x = -border; x < map.levelWidth + border; x++)
        {
            for (int y = -border; y < map.levelHeight + border; y++)
            {
                Vector3Int cell = new Vector3Int(x, y, 0);
                if (floorSet.Contains(cell) || walls.Contains(cell)) { continue; }

                wallMap.SetTile(cell, tileSet.basicWall);
                tiles.groundTileMap.SetTile(cell, tileSet.underWallTile);
                if (TouchesDestructibleWall(cell))
                {
                    Spawn(level.oobWallPrefab, wallMap.GetCellCenterWorld(cell), wallParent);
                }
            }
        }
    }

    bool TouchesDestructibleWall(Vector3Int cell)
    {
        for (int dx = -1; dx <= 1; dx++)
        {
            for (int dy = -1; dy <= 1; dy++)
            {
                if (walls.Contains(new Vector3Int(cell.x + dx, cell.y + dy, 0))) { return true; }
            }
        }
        return false;
    }

    void PaintFloors()
    {
        // A floor with a wall directly above it shows that wall's shadow instead of a plain floor.
        bool hasShadows = !IsEmpty(tileSet.wallShadows);
        foreach (Vector3Int cell in floors)
        {
            bool underWall = !floorSet.Contains(new Vector3Int(cell.x, cell.y + 1, 0));
            SetRandomTile(tiles.groundTileMap, cell, underWall && hasShadows ? tileSet.wallShadows : tileSet.floors);
        }

        if (tiles.detailTileMap == null || IsEmpty(tileSet.details)) { return; }

        // Details go on a random detailTilePercentToFill share of the floors (partial shuffle).
        int count = (int)(Mathf.Clamp(level.detailTilePercentToFill, 0f, 1f) * floors.Count + 0.5f);
        List<Vector3Int> shuffled = new List<Vector3Int>(floors);
        for (int i = 0; i < count; i++)
        {
            int j = Random.Range(i, shuffled.Count);
            (shuffled[i], shuffled[j]) = (shuffled[j], shuffled[i]);
            SetRandomTile(tiles.detailTileMap, shuffled[i], tileSet.details);
        }
    }

    void PlaceStartExitAndBoss()
    {
        Vector3Int start = floors[0];
        occupied.Add(start);
        startPosition = CellCentre(start);
        if (map.levelStart != null) { map.levelStart.transform.position = startPosition; }

        // The exit portal goes on the floor farthest from the start.
        Vector3Int exit = FreeFloorByDistance(start, true);
        occupied.Add(exit);
        Spawn(map.levelExit, CellCentre(exit), map.objectParent.transform);

        if (level.bossPrefab == null) { return; }

        // The boss waits beside the exit, on the free floor nearest to it.
        Vector3Int bossCell = FreeFloorByDistance(exit, false);
        occupied.Add(bossCell);
        Spawn(level.bossPrefab, CellCentre(bossCell), map.enemyParent.transform);
    }

    void SpawnEnemies()
    {
        LevelDefinition.EnemiesToSpawn enemies = level.enemies;
        LevelDefinition.EnemyPrefabs prefabs = level.enemyPrefabs;
        LevelDefinition.EnemyChances chances = level.enemyChances;
        Transform parent = map.enemyParent.transform;
        float distance = enemies.enemySpawnDistanceFromPlayer;

        // Guaranteed small enemies come on top of the chance-based ones.
        SpawnSeveral(prefabs.smallEnemy, enemies.guaranteedSmallEnemies, 1f, distance, parent);
        SpawnSeveral(prefabs.smallEnemy, enemies.maxSmallEnemiesToSpawn, chances.sEnemyChance, distance, parent);
        SpawnSeveral(prefabs.mediumEnemy, enemies.maxMediumEnemiesToSpawn, chances.mEnemyChance, distance, parent);
        SpawnSeveral(prefabs.largeEnemy, enemies.maxLargeEnemiesToSpawn, chances.lEnemyChance, distance, parent);
    }

    void SpawnObjects()
    {
        Transform parent = map.objectParent.transform;
        float distance = level.objectDistanceFromPlayer;

        SpawnSeveral(level.chestPrefabs.ammoChest, level.chests.maxAmmoChestsToSpawn, level.chestChances.ammoChestChance, distance, parent);
        SpawnSeveral(level.chestPrefabs.XPCanister, level.chests.maxXPCanistersToSpawn, level.chestChances.XPCanisterChance, distance, parent);
        SpawnSeveral(level.chestPrefabs.weaponChest, level.chests.maxWeaponChestsToSpawn, level.chestChances.weaponChestChance, distance, parent);
        SpawnSeveral(level.chestPrefabs.largeWeaponChest, level.chests.maxLargeWeaponChestsToSpawn, level.chestChances.largeWeaponChestChance, distance, parent);

        SpawnSeveral(level.hazardPrefabs.explosiveBarrel, level.hazards.maxExplosiveBarrelsToSpawn, level.hazardChances.explosiveBarrelChance, distance, parent);
        SpawnSeveral(level.hazardPrefabs.splodeyCar, level.hazards.maxSplodeyCarsToSpawn, level.hazardChances.splodeyCarChance, distance, parent);
    }

    /// <summary>
    /// Makes count attempts, each placing the prefab on a free floor at least minDistance from the
    /// start with the given chance. Stops early once no floor qualifies.
    /// </summary>
    void SpawnSeveral(GameObject prefab, uint count, float chance, float minDistance, Transform parent)
    {
        if (prefab == null) { return; }

        for (uint i = 0; i < count; i++)
        {
            if (!Chance(chance)) { continue; }
            if (!TryFindFreeFloor(minDistance, out Vector3Int cell)) { return; }
            occupied.Add(cell);
            Spawn(prefab, CellCentre(cell), parent);
        }
    }

    bool TryFindFreeFloor(float minDistance, out Vector3Int cell)
    {
        // Random picks usually succeed at once; the full scan settles small or crowded maps.
        for (int attempt = 0; attempt < randomSpawnAttempts; attempt++)
        {
            cell = floors[Random.Range(0, floors.Count)];
            if (IsFreeFloor(cell, minDistance)) { return true; }
        }

        List<Vector3Int> candidates = floors.FindAll(candidate => IsFreeFloor(candidate, minDistance));
        cell = candidates.Count > 0 ? candidates[Random.Range(0, candidates.Count)] : default(Vector3Int);
        return candidates.Count > 0;
    }

    bool IsFreeFloor(Vector3Int cell, float minDistance)
    {
        return !occupied.Contains(cell) && Vector2.Distance(CellCentre(cell), startPosition) >= minDistance;
    }

    void Spawn(GameObject prefab, Vector3 position, Transform parent)
    {
        if (prefab != null) { Instantiate(prefab, position, Quaternion.identity, parent); }
    }

    void SetRandomTile(Tilemap tilemap, Vector3Int cell, Tile[] choices)
    {
        if (!IsEmpty(choices)) { tilemap.SetTile(cell, choices[Random.Range(0, choices.Length)]); }
    }

    Vector3 CellCentre(Vector3Int cell)
    {
        return tiles.groundTileMap.GetCellCenterWorld(cell);
    }

    Vector3Int ClampToWalkArea(Vector3Int cell)
    {
        return new Vector3Int(Mathf.Clamp(cell.x, 1, walkMaxX), Mathf.Clamp(cell.y, 1, walkMaxY), 0);
    }

    /// <summary>
    /// The free floor farthest from (or nearest to) the given cell; the cell itself if none is free.
    /// </summary>
    Vector3Int FreeFloorByDistance(Vector3Int from, bool farthest)
    {
        Vector3Int best = from;
        int bestScore = int.MinValue;
        foreach (Vector3Int cell in floors)
        {
            int dx = cell.x - from.x;
            int dy = cell.y - from.y;
            int score = farthest ? dx * dx + dy * dy : -(dx * dx + dy * dy);
            if (score > bestScore && !occupied.Contains(cell))
            {
                bestScore = score;
                best = cell;
            }
        }
        return best;
    }

    static bool IsEmpty(Tile[] tileArray)
    {
        return tileArray == null || tileArray.Length == 0;
    }

    /// <summary>
    /// A chance of 1 or more always succeeds, even though Random.value can return exactly 1.
    /// </summary>
    static bool Chance(float chance)
    {
        return chance >= 1f || Random.value < chance;
    }

    static Vector3Int RandomDirection()
    {
        return directions[Random.Range(0, directions.Length)];
    }

    /// <summary>
    /// Picks one of the three other directions, so a turn always changes heading.
    /// </summary>
    static Vector3Int Turn(Vector3Int current)
    {
        int index = System.Array.IndexOf(directions, current);
        return directions[(index + Random.Range(1, directions.Length)) % directions.Length];
    }
}
