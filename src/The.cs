/// <summary>
/// Process-wide slots for the level, the flags and the game logic; Program sets the first two
/// before building the scene.
/// </summary>
public static class The
{
    public static GameLogic gameLogic;
    public static Config config;
    public static LevelAbstract levelAbstract;
}
