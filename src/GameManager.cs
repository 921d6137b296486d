using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept across scene loads: changes scenes, moves to the next level and turns experience into
/// buffs.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public enum Scene
    {
        MainMenu,
        GameScene
    }

    [SerializeField]
    private List<Buff> buffs = new List<Buff>();

    [SerializeField]
    private uint experienceToLevel = 100;

    public uint experience { get; private set; }

    public GameObject[] Players => GameObject.FindGameObjectsWithTag("Player");

    private void Awake()
    {
        // Only the first GameManager is kept, so the one from a reloaded scene removes itself.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ChangeScene(Scene scene)
    {
        SceneManager.LoadScene(scene.ToString());
    }

    public void ReturnToMenu()
    {
        ChangeScene(Scene.MainMenu);
    }

    /// <summary>
    /// Builds the next map and puts the player on its start, as LevelGenerator.Start does for the
    /// first map.
    /// </summary>
    public void NextLevel()
    {
        FindObjectOfType<LevelGenerator>().CreateNewMap();
        FindObjectOfType<MovePlayerOnAwake>().Move();
    }

    /// <summary>
    /// Each experienceToLevel gained is taken off again and applies one buff not yet active.
    /// </summary>
    public void AddExperience(uint amount)
    {
        experience += amount;
        while (experience >= experienceToLevel)
        {
            experience -= experienceToLevel;
            ApplyRandomBuff();
        }
    }

    private void ApplyRandomBuff()
    {
        List<Buff> inactiveBuffs = buffs.FindAll(buff => !buff.active);
        if (inactiveBuffs.Count == 0)
        {
            return;
        }

        Buff chosen = inactiveBuffs[Random.Range(0, inactiveBuffs.Count)];
        chosen.active = true;
        chosen.ApplyBuff();
        Debug.Log(chosen.description);
    }
}
