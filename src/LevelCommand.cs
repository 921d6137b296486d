/*
 * Console command "level": "next" advances through GameManager in any scene, and a number jumps
 * the LevelGenerator to that level, but only while GameScene is active.
 */
using UnityEngine.SceneManagement;

public class LevelCommand : ConsoleCommand
{
    private LevelGenerator levelGen;

    public LevelCommand()
    {
        commandWord = "level";
    }

    public override bool Process(string[] args)
    {
        if (args.Length == 0)
        {
            return false;
        }

        if(args[0].Equals("next", System.StringComparison.OrdinalIgnoreCase)){
            GameManager.instance.NextLevel();
            return true;
        }

        //ensures the input is a number
        if (!float.TryParse(args[0], out float desiredLevel))
        {
            return false;
        }

        // Looked up again on every call rather than kept from an earlier one.
        levelGen = UnityEngine.Object.FindObjectOfType<LevelGenerator>();
        if (SceneManager.GetActiveScene().name == GameManager.Scene.GameScene.ToString())
        {
            levelGen.SetLevel((int)desiredLevel);
            return true;
        }

        return false;
    }
}
