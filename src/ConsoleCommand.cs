/// <summary>
/// Base for console commands: a word to match against input, and Process, which reports whether it
/// handled the arguments.
/// </summary>
public abstract class ConsoleCommand : ConsoleInterface
{
    [UnityEngine.SerializeField]
    protected string commandWord = string.Empty;

    public abstract bool Process(string[] args);

    public string CommandWord => commandWord;
}
