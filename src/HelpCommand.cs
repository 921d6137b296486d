/*
 * Console command "help": logs one usage line for each console command, ignores any arguments and
 * always returns true, so no later command with the word "help" runs.
 */
using UnityEngine;

public class HelpCommand : ConsoleCommand
{
    public HelpCommand()
    {
        commandWord = "help";
    }

    public override bool Process(string[] args)
    {
        Debug.Log("\n/level <int> : brings the user to the indicated map level (must enter a valid level number)");
        Debug.Log("\n/level next : brings the user to the next map level");
        Debug.Log("\n/changescene <string> :  changes the scene to the desired scene (currently only either GameScene or MainMenu)");
        Debug.Log("\n/log <string> : logs a string in the console");
        Debug.Log("\n/isinvincible <bool> : makes player invincible/vulnerable.");
        return true;
    }
}
