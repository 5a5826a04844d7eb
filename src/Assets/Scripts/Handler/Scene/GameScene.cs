/// <summary>
/// Holds a GameMode enum whose only member, FirstLaunching, equals 2.
/// </summary>
public static class GameScene
{
    public enum GameMode
    {
        FirstLaunching = 2,
    }
}
