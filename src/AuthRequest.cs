/// <summary>
/// Carries an id and a type; RequestAuthCoroutine hands it to GameServer.Authorize.
/// </summary>
public class AuthRequest
{
    public string id;
    public string type;

    public AuthRequest(string id, string type)
    {
        this.id = id;
        this.type = type;
    }
}
