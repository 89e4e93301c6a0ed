/// <summary>
/// Applies a reward: only GOLD does anything, adding count to GlobalLogic.gold; item and source
/// don't change the result.
/// </summary>
public static class RewardHelper
{
    public static void Process(RewardType type, int count, string item, string source)
    {
        switch (type)
        {
            case RewardType.GOLD:
                GlobalLogic.gold += count;
                break;
        }
    }
}
