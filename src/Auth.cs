/// <summary>
/// Process-wide sign-in state: user id, partner id (its presence counts as a partner login), and
/// whether authentication has finished.
/// </summary>
public static class Auth
{
    public static string userId;
    public static string partnerId;
    public static bool ready;

    public static bool IsAuthEnabled()
    {
        return The.config.HasFlag(Flag.AUTH);
    }

    public static bool HasLogedInWithPartner()
    {
        return partnerId != null;
    }

    public static void SetReady()
    {
        ready = true;
    }
}
