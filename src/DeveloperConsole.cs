/*
 * Parses a console line into a command word and arguments, then hands them to the first matching
 * command that accepts them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DeveloperConsole
{
    private readonly string prefix;
    private readonly IEnumerable<ConsoleInterface> commands;

    public DeveloperConsole(string prefix, IEnumerable<ConsoleInterface> commands)
    {
        this.prefix = prefix;
        this.commands = commands;
    }

    public void ProcessCommand(string inputValue)
    {
        // Lines without the prefix are ignored entirely.
        if (!inputValue.StartsWith(prefix)) return;

        inputValue = inputValue.Remove(0, prefix.Length);

        // Splits on single spaces, so doubled spaces yield empty arguments. Example: with prefix
        // "/", "/log hi there" gives command "log" and args ["hi", "there"].
        string[] inputSplit = inputValue.Split(new char[] { ' ' });

        string commandInput = inputSplit[0];
        // Skip(1) yields an empty array when only the command word was typed.
        string[] args = inputSplit.Skip(1).ToArray();

        ProcessCommand(commandInput, args);
    }

    /// <summary>
    /// Commands are tried in enumeration order, matching the word case-insensitively. A match that
    /// returns false lets later ones try; if none accept, nothing happens.
    /// </summary>
    public void ProcessCommand(string commandInput, string[] args)
    {
        //for each command interface, 
        foreach (ConsoleInterface command in commands)
        {
            //if the command the player input matches a command interface, proceed
            if (!commandInput.Equals(command.CommandWord, System.StringComparison.OrdinalIgnoreCase))
                continue;

            if (command.Process(args))
                return;
        }
    }
}
