/*
 * Legacy Android store service that authenticates with the device's unique identifier. Init simply
 * forwards to Auth.
 */
using UnityEngine;

public class AndroidPlayStoreLegacy : UnibillPurchaseService
{
    public AndroidPlayStoreLegacy()
    {
    }

    public override void Init(string userid)
    {
        Auth(userid);
    }

    public override AuthRequest GetAuthRequest()
    {
        return new DeviceAuthRequest(SystemInfo.deviceUniqueIdentifier, "ANDROID", string.Empty);
    }

    public override string GetClientId()
    {
        // The client ID comes from GlobalSetup.deviceID, not from the identifier used in the auth
        // request.
        return GlobalSetup.deviceID;
    }
}
