/*
 * Console command "log": rejoins the arguments with single spaces, logs the result and always
 * returns true.
 */
using UnityEngine;

public class LogCommand : ConsoleCommand
{   
    public LogCommand()
    {
        commandWord = "log";
    }

    public override bool Process(string[] args)
    {
        Debug.Log(string.Join(" ", args));
        return true;
    }
}
