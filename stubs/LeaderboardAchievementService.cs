// Stand-in for the Google Play Games sign-in and leaderboards (a sign-in service, not rebuilt here):
// signs the local player in, keeps the best score of each leaderboard and prints a board when shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardAchievementService
{
    public static readonly LeaderboardAchievementService instance = new LeaderboardAchievementService();
    public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    public static bool signInFails;
    private static bool authenticated;

    public static void Init(Action<bool> callback)
    {
        authenticated = !signInFails;
        callback(authenticated);
    }

    public static bool IsAuthenticated()
    {
        return authenticated;
    }

    public static string GetUserId()
    {
        return "g" + SystemInfo.deviceUniqueIdentifier;
    }

    public static void PublishScore(string campaign, int level, long score)
    {
        var id = instance.GetLeaderboardId(campaign, level);
        long best;
        if (!scores.TryGetValue(id, out best) || score > best)
            scores[id] = score;
    }

    public static void ShowLeaderboard(string id)
    {
        long best;
        Debug.Log("leaderboard " + id + ": " + GetUserId() + " " + (scores.TryGetValue(id, out best) ? best.ToString() : "-"));
    }

    public string GetLeaderboardId(string campaign, int level)
    {
        return campaign + "_" + level;
    }
}
