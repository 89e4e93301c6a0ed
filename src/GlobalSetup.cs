/*
 * Device id, read from SystemInfo once, when the class is first used.
 */
using UnityEngine;

public static class GlobalSetup
{
    public static string deviceID = SystemInfo.deviceUniqueIdentifier;
}
