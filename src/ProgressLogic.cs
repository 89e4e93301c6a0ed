/// <summary>
/// The leaderboard score is the current game's score, widened to long.
/// </summary>
public static class ProgressLogic
{
    public static long GetLeaderboardScore()
    {
        return The.gameLogic.Score;
    }
}
