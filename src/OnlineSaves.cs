/// <summary>
/// Save-sync state; Reinit copies Auth.userId as it is at the time of the call.
/// </summary>
public static class OnlineSaves
{
    public static bool ready;
    public static string userId;

    public static void Reinit()
    {
        userId = Auth.userId;
    }
}
