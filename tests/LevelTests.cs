/*
 * Builds a 20 by 20 level in the loaded game scene from two level definitions, then checks that
 * the first build, a level advance, the developer console's level command and the exit portal each
 * leave a valid map. The constructor seeds the random generator and wires definitions, prefabs,
 * tilemaps and parent objects into the generator. It then activates the level so the first map is
 * built. Check flood-fills the floors from the start cell and asserts the map's rules, and each
 * test changes the level before calling it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using Xunit;

public class LevelTests : GameTest
{
    readonly List<LevelDefinition> defs = new List<LevelDefinition>();
    readonly Tile trap = New<Tile>();
    readonly GameManager manager;
    readonly LevelGenerator gen;
    readonly Tilemap walls;
    readonly Transform player, start;

    static T New<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

    /// <summary>
    /// Floors both coordinates so a position maps to the cell containing it, even below zero: x =
    /// -0.5 gives cell -1, where a plain int cast would give 0.
    /// </summary>
    static Vector3Int Cell(Transform t) => new Vector3Int((int)System.Math.Floor(t.position.x), (int)System.Math.Floor(t.position.y));

    // GameScene's level: 20 by 20 with a border of 2, two levels on one tile set, every spawn certain.
    public LevelTests()
    {
        // A fixed seed makes each test's builds repeat, while later builds in one test keep
        // drawing new numbers, which the wrap test relies on for a different map.
        Random.InitState(1);
        manager = Manager();
        SceneManager.LoadScene("GameScene");
        Engine.Step();
        TileSetDefinition set = New<TileSetDefinition>();
        set.tileMapper = new TileSetDefinition.TileMapping { floors = new[] { New<Tile>() }, basicWall = New<Tile>(),
            underWallTile = New<Tile>(), trapWall = trap, basicRandomWall = New<RandomTile>() };
        GameObject wall = Prefab("Wall", "Wall", "Walls"), exit = Prefab("Exit");
        wall.AddComponent<BoxCollider2D>();
        exit.AddComponent<CircleCollider2D>().isTrigger = true;
        Set(exit.AddComponent<LevelPortal>(), "attractionRadius", 1.5f);
        for (int i = 0; i < 2; i++)
        {
            LevelDefinition d = New<LevelDefinition>();
            d.tileSetDefinition = set;
            d.basicWallPrefab = d.oobWallPrefab = d.trapWallPrefab = wall;
            d.canSpawnTrap = true;
            d.chanceToSpawnTrap = d.chestChances.ammoChestChance = d.hazardChances.explosiveBarrelChance = 1f;
            d.percentToFill = 0.3f;
            d.enemyPrefabs.smallEnemy = Prefab("Foe");
            // With every chance at 1, these counts fix the spawns Check expects: two foes, two
            // chests and one barrel.
            d.enemies.guaranteedSmallEnemies = d.chests.maxAmmoChestsToSpawn = 2;
            d.chestPrefabs.ammoChest = Prefab("Chest");
            d.hazardPrefabs.explosiveBarrel = Prefab("Barrel");
            d.hazards.maxExplosiveBarrelsToSpawn = 1;
            defs.Add(d);
        }
        GameObject level = Make("Level", Vector3.zero);
        start = Child(level, "Start", Vector3.zero).transform;
        start.gameObject.AddComponent<MovePlayerOnAwake>();
        gen = level.AddComponent<LevelGenerator>();
        gen.levelSet = defs;
        gen.miscMapInformation = new MiscMapInformation { levelStart = start.gameObject, levelExit = exit,
            enemyParent = Child(level, "Enemies", Vector3.zero), objectParent = Child(level, "Objects", Vector3.zero),
            aStarPath = level.AddComponent<AstarPath>(), levelWidth = 20, levelHeight = 20, mapBorderSize = 2 };
        walls = Child(level, "Walls", Vector3.zero).AddComponent<Tilemap>();
        Set(gen, "mapTilesAndTileMaps", new MapGenerationTileInfo { groundTileMap = level.AddComponent<Tilemap>(), wallTileMap = walls,
            detailTileMap = Child(level, "Details", Vector3.zero).AddComponent<Tilemap>() });
        Set(gen, "drunkardsWalk", level.AddComponent<DrunkardsWalk>());
        GameObject p = Player(Vector3.zero);
        p.SetActive(true);
        player = p.transform;
        // The level is activated last, once every reference on the generator is in place, and the
        // first test finds the first definition built after the following step.
        level.SetActive(true);
        Engine.Step();
    }

    // The floors reachable from the start, with the map's rules checked: the player on the start, the
    // floors closed inside the area and ringed by trap walls, every spawn on them and no old child left.
    HashSet<Vector3Int> Check()
    {
        // Tests that move the player to zero before a level change make this check prove the new
        // build put it back on the start.
        Assert.Equal(start.position, player.position);
        HashSet<Vector3Int> floors = new HashSet<Vector3Int> { Cell(start) };
        Queue<Vector3Int> todo = new Queue<Vector3Int>(floors);
        while (todo.Count > 0)
        {
            Vector3Int c = todo.Dequeue();
            // The 20-wide area spans cells 0 to 19, so every reached floor must lie strictly
            // inside, in 1 to 18; floors leaking toward the border fail here.
            Assert.True(c.x > 0 && c.y > 0 && c.x < 19 && c.y < 19);
            foreach (Vector3Int n in new[] { new Vector3Int(c.x + 1, c.y), new Vector3Int(c.x - 1, c.y), new Vector3Int(c.x, c.y + 1), new Vector3Int(c.x, c.y - 1) })
            {
                // A wall neighbour stops the search and must be the trap tile, so every floor
                // region is ringed by trap walls.
                if (walls.HasTile(n)) Assert.Same(trap, walls.GetTile(n));
                else if (floors.Add(n)) todo.Enqueue(n);
            }
        }
        List<string> spawns = new List<string>();
        foreach (GameObject parent in new[] { gen.miscMapInformation.enemyParent, gen.miscMapInformation.objectParent })
        {
            foreach (Transform t in Children(parent.transform))
            {
                Assert.Contains(Cell(t), floors);
                spawns.Add(t.name);
            }
        }
        spawns.Sort();
        // The sorted names must list exactly one exit, one barrel, two chests and two foes, so a
        // missing or extra spawn fails.
        Assert.Equal("Barrel(Clone) Chest(Clone) Chest(Clone) Exit(Clone) Foe(Clone) Foe(Clone)", string.Join(" ", spawns));
        // Each object under the wall map must sit on a cell holding a tile, which catches wall
        // objects left from a previous map.
        foreach (Transform t in Children(walls.transform)) Assert.True(walls.HasTile(Cell(t)));
        return floors;
    }

    static IEnumerable<Transform> Children(Transform parent)
    {
        for (int i = 0; i < parent.childCount; i++) yield return parent.GetChild(i);
    }

    [Fact]
    public void StartBuildsFirstLevelClosedWithItsSpawnsAndPlayerOnStart()
    {
        Assert.Same(defs[0], gen.levelDefinition);
        Check();
    }

    [Fact]
    public void NextLevelClearsOldMapBuildsNextAndWrapsToAnotherMap()
    {
        HashSet<Vector3Int> first = Check();
        // Cell (50, 50) lies far outside the 20 by 20 map, so no build puts a tile there; its
        // absence after the next level shows the wall map was cleared.
        Vector3Int mark = new Vector3Int(50, 50);
        walls.SetTile(mark, trap);
        player.position = Vector3.zero;
        manager.NextLevel();
        Engine.Step();
        Assert.Same(defs[1], gen.levelDefinition);
        Assert.False(walls.HasTile(mark));
        Check();
        // With two definitions, advancing from the second wraps to the first, and the seeded
        // random stream has moved on, so its floors differ from the first build.
        manager.NextLevel();
        Engine.Step();
        Assert.Same(defs[0], gen.levelDefinition);
        Assert.False(first.SetEquals(Check()));
    }

    [Fact]
    public void LevelCommandBuildsChosenLevelAndIgnoresOthers()
    {
        DeveloperConsoleBehaviour console = manager.GetComponent<DeveloperConsoleBehaviour>();
        player.position = Vector3.zero;
        // Level numbers count from 1, so 2 picks the second definition.
        console.ProcessCommand("/level 2");
        Engine.Step();
        Assert.Same(defs[1], gen.levelDefinition);
        HashSet<Vector3Int> map = Check();
        // Numbers outside 1 to 2 change nothing: the definition stays and the floors match the map
        // built for 2, so no rebuild happened.
        console.ProcessCommand("/level 3");
        console.ProcessCommand("/level 0");
        Engine.Step();
        Assert.Same(defs[1], gen.levelDefinition);
        Assert.True(map.SetEquals(Check()));
    }

    [Fact]
    public void ExitPortalTakesPlayerToNextLevelAfterItsDelay()
    {
        // 0.3 to the right of the exit is inside its 1.5 attraction radius.
        player.position = Object.FindObjectOfType<LevelPortal>().transform.position + new Vector3(0.3f, 0);
        // After 30 frames, half a second, the first level is still loaded; by 90 frames the next
        // one is, so the portal's delay falls between them.
        Engine.Step(30);
        Assert.Same(defs[0], gen.levelDefinition);
        Engine.Step(60);
        Assert.Same(defs[1], gen.levelDefinition);
        Check();
    }
}
