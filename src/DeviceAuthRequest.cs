/// <summary>
/// An AuthRequest that also carries a device token.
/// </summary>
public class DeviceAuthRequest : AuthRequest
{
    public string token;

    public DeviceAuthRequest(string id, string type, string token) : base(id, type)
    {
        this.token = token;
    }
}
