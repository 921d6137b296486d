using UnityEngine;

/// <summary>
/// Builds the developer console with its commands. The console's input field calls ProcessCommand
/// with each submitted line.
/// </summary>
public class DeveloperConsoleBehaviour : MonoBehaviour
{
    [SerializeField]
    private string prefix = "/";

    private DeveloperConsole developerConsole;

    private void Awake()
    {
        developerConsole = new DeveloperConsole(prefix, new ConsoleInterface[]
        {
            new HelpCommand(),
            new LogCommand(),
            new ChangeSceneCommand(),
            new LevelCommand(),
            new IsInvincibleCommand()
        });
    }

    public void ProcessCommand(string inputValue)
    {
        developerConsole.ProcessCommand(inputValue);
    }
}
