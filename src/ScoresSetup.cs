/// <summary>
/// Points for each scoring event. They are static fields rather than constants, so a change shows
/// on the next read; CandyObject.GetScore defaults to normalCandyKill, 60.
/// </summary>
public static class ScoresSetup
{
    public static int normalCandyKill = 60;
    public static int lineCandyActivate = 120;
    public static int fantikCandyActivate = 200;
    public static int universalCandyActivate = 300;
    public static int bonusCandyKill = 100;
    public static int cremeStateKill = 50;
    public static int jellyKill = 100;
    public static int harvestCandyCollect = 1000;
    public static int chocolateKill = 40;
}
