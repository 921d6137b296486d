/*
 * Serializable scene references for generation: start and exit markers, the enemy and object
 * parents whose children are cleared between maps, the A* component and map size defaults.
 */
using UnityEngine;

[System.Serializable]
public class MiscMapInformation
{
    [Header("Level Settings")]
    public GameObject levelStart;
    public GameObject levelExit;

    [Header("Enemies")]
    public GameObject enemyParent;

    [Header("Objects")]
    public GameObject objectParent;

    [Header("Pathfinding")]
    public AstarPath aStarPath;

    public int levelWidth = 128;
    public int levelHeight = 128;
    public int mapBorderSize = 20;
}
