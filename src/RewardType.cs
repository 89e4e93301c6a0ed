/// <summary>
/// Reward kinds that RewardHelper.Process switches on.
/// </summary>
public enum RewardType
{
    GOLD
}
