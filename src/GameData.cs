/// <summary>
/// Static result of the last level: whether it was won, and why not.
/// </summary>
public static class GameData
{
    public static bool levelWon;
    public static string reasonToLose = string.Empty;
}
