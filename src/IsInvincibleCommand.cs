/*
 * Console command "isinvincible": sets the isInvincible flag on the player's EntityHealth.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IsInvincibleCommand : ConsoleCommand
{
    public IsInvincibleCommand()
    {
        commandWord = "isinvincible";
    }

    public override bool Process(string[] args)
    {
        // Requires at least one Player-tagged object with an EntityHealth component; with several,
        // the first in the returned array is used.
        GameObject player = GameObject.FindGameObjectsWithTag("Player")[0];
        // A missing argument logs the usage line and returns false.
        if(args.Length == 0)
        {
            Debug.Log("usage: /isinvincible <bool>");
            return false;
        }
        else if (args[0].Equals("true", System.StringComparison.OrdinalIgnoreCase))
        {
            player.GetComponent<EntityHealth>().isInvincible = true;
            return true;
        }
        else if (args[0].Equals("false", System.StringComparison.OrdinalIgnoreCase))
        {
            player.GetComponent<EntityHealth>().isInvincible = false;
            return true;
        }
        else if (args[0].Equals("1", System.StringComparison.OrdinalIgnoreCase))
        {
            player.GetComponent<EntityHealth>().isInvincible = true;
            return true;
        }
        else if (args[0].Equals("0", System.StringComparison.OrdinalIgnoreCase))
        {
            player.GetComponent<EntityHealth>().isInvincible = false;
            return true;
        }

        // Any other value leaves the flag unchanged and returns false.
        return false;
    }
}
