/*
 * Console command "changescene", which reads only its first argument and matches it
 * case-insensitively. "GameScene" changes to that scene through GameManager, and "MainMenu"
 * returns to the menu.
 */
using UnityEngine.SceneManagement;

public class ChangeSceneCommand : ConsoleCommand
{
    public ChangeSceneCommand()
    {
        commandWord = "changescene";
    }

    public override bool Process(string[] args)
    {
        if (args.Length == 0)
        {
            return false;
        }

        if (args[0].Equals("GameScene", System.StringComparison.OrdinalIgnoreCase))
        {
            GameManager.instance.ChangeScene(GameManager.Scene.GameScene);
            return true;
        }
        else if (args[0].Equals("MainMenu", System.StringComparison.OrdinalIgnoreCase))
        {
            GameManager.instance.ReturnToMenu();
            return true;
        }

        // A missing or unknown argument returns false, so DeveloperConsole goes on to any later
        // command with the same word.
        return false;
    }
}
