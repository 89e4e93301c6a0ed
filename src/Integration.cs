/// <summary>
/// Sets OnlineSaves.ready; nothing here clears it again.
/// </summary>
public static class Integration
{
    public static void OnAuthorizationSuccessSaveReady()
    {
        OnlineSaves.ready = true;
    }
}
