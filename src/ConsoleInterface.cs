/// <summary>
/// A developer console command: DeveloperConsole matches CommandWord, then calls Process with the
/// remaining words.
/// </summary>
public interface ConsoleInterface
{
    string CommandWord { get; }

    bool Process(string[] args);
}
