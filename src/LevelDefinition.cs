/*
 * An asset holding every setting for one generated level: the tile set, wall prefabs, trap-wall
 * odds, and chest, hazard and enemy prefabs with their per-type caps and chances. It also holds
 * the boss prefab and the walker parameters that shape the floor layout. LevelGenerator picks one
 * of these from its levelSet and passes it whole to DrunkardsWalk.StartMapGeneration.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu(menuName = "DungeonGeneration/LevelDefinition")]
public class LevelDefinition : ScriptableObject
{
    public TileSetDefinition tileSetDefinition = null;

    [Header("Wall Prefabs")]
    public GameObject basicWallPrefab = null;
    public GameObject oobWallPrefab = null;
    public GameObject trapWallPrefab = null;

    [Header("Trap Walls")]
    public bool canSpawnTrap = false;
    /// <summary>
    /// No Range attribute applies to this chance, so the inspector accepts any float here.
    /// </summary>
    public float chanceToSpawnTrap = 0f;
    public float objectDistanceFromPlayer;

    /// <summary>
    /// Chests, hazards and enemies each use three parallel structs: prefab, maximum count and
    /// chance. Adding a new kind means adding a matching field to all three.
    /// </summary>
    [Serializable]
    public struct ChestPrefabs
    {
        public GameObject ammoChest;
        public GameObject XPCanister;
        public GameObject weaponChest;
        public GameObject largeWeaponChest;
    }
    public ChestPrefabs chestPrefabs = new ChestPrefabs();

    [Serializable]
    public struct ChestsToSpawn
    {
        /// <summary>
        /// The counts are unsigned, so they cannot be set below zero.
        /// </summary>
        public uint maxAmmoChestsToSpawn;
        public uint maxXPCanistersToSpawn;
        public uint maxWeaponChestsToSpawn;
        public uint maxLargeWeaponChestsToSpawn;
    }
    public ChestsToSpawn chests = new ChestsToSpawn();

    [Serializable]
    public struct ChestChances
    {
        public float ammoChestChance;
        public float XPCanisterChance;
        public float weaponChestChance;
        public float largeWeaponChestChance;
    }
    public ChestChances chestChances = new ChestChances();

    [Serializable]
    public struct HazardPrefabs
    {
        public GameObject explosiveBarrel;
        public GameObject splodeyCar;
    }
    public HazardPrefabs hazardPrefabs = new HazardPrefabs();

    [Serializable]
    public struct HazardsToSpawn
    {
        public uint maxSplodeyCarsToSpawn;
        public uint maxExplosiveBarrelsToSpawn;
    }
    public HazardsToSpawn hazards = new HazardsToSpawn();

    [Serializable]
    public struct HazardChances
    {
        public float explosiveBarrelChance;
        public float splodeyCarChance;
    }
    public HazardChances hazardChances = new HazardChances();

    [Serializable]
    public struct EnemyPrefabs
    {
        public GameObject smallEnemy;
        public GameObject mediumEnemy;
        public GameObject largeEnemy;
    }
    public EnemyPrefabs enemyPrefabs = new EnemyPrefabs();

    [Serializable]
    public struct EnemiesToSpawn
    {
        public float enemySpawnDistanceFromPlayer;

        /// <summary>
        /// This guaranteed count is a separate field from maxSmallEnemiesToSpawn below. Nothing in
        /// this asset ties one to the other.
        /// </summary>
        [Header("Guaranteed Spawns")]
        public uint guaranteedSmallEnemies;

        [Header("Maximum Spawns")]
        public uint maxSmallEnemiesToSpawn;
        public uint maxMediumEnemiesToSpawn;
        public uint maxLargeEnemiesToSpawn;
    }
    public EnemiesToSpawn enemies = new EnemiesToSpawn();

    [Serializable]
    public struct EnemyChances
    {
        public float sEnemyChance;
        public float mEnemyChance;
        public float lEnemyChance;
    }
    public EnemyChances enemyChances = new EnemyChances();

    [Header("Boss")]
    public GameObject bossPrefab = null;

    /// <summary>
    /// This selects which stopping rule applies: percentToFill for BY_PERCENT or numFloorsToPlace
    /// for BY_FLOORCOUNT. Only the field that matches the chosen value takes effect for a given
    /// asset.
    /// </summary>
    public enum FloorPlacementCounterType
    {
        BY_PERCENT,
        BY_FLOORCOUNT
    };
    public FloorPlacementCounterType floorPlacementCounterType = FloorPlacementCounterType.BY_PERCENT;

    // Misc Settings
    [Tooltip("Percentage of the level to fill with details.")]
    [Range(0.0f, 1.0f)]
    public float detailTilePercentToFill = 0f;

    /// <summary>
    /// The Range attributes below limit only inspector editing. Nothing here clamps values that are
    /// assigned from code.
    /// </summary>
    [Header("Level Generation")]
    [Tooltip("Max amount of walkers that can be spawned")]
    [Range(2, 10)]
    public int maxWalkers = 10; // Higher number == more dense level
    [Range(0.1f, 1f)] public float chanceWalkerChangeDir = 0.33f; // Lower number == longer corridors
    [Range(0f, 1f)] public float chanceWalkerSpawn = 0.025f; // Higher number == more branching
    [Range(0f, 1f)] public float chanceWalkerDestroy = 0.05f;

    [Tooltip("Percentage of the level to fill. ex. 0.2 == 20%. FloorPlacementCounterType must be set to BY_PERCENT")]
    [Range(0.1f, 1f)] public float percentToFill = 0.8f;
    [Tooltip("The number of floors to place. FloorPlacementCounterType must be set to BY_FLOORCOUNT")]
    public int numFloorsToPlace = 100;
    [Range(0f, 1f)] public float chanceToSpawnRoom = 0.5f;
    /// <summary>
    /// Room size is an integer limited to 2 through 5 in the inspector.
    /// </summary>
    [Range(2, 5)] public int roomDimension = 2;

    [Tooltip("The floors of our level are surrounded by destructible randomBasicWalls (the blocks that are ALMOST completely purple). This integer determines the amount of those walls that surround or floor tiles")]
    [Range(1, 2)] public int basicRandomWallDepth = 1;

}
