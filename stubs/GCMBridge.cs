// Stand-in for the Android native bridge (no Android device here): hands out this device's advertising id.
using System;

public static class GCMBridge
{
    private static readonly string googleAdId = Guid.NewGuid().ToString();

    public static void GetGoogleAdId(Action<string> callback)
    {
        callback(googleAdId);
    }
}
