/// <summary>
/// Wraps a ShareActionTypes value for CallStreamPublish.
/// </summary>
public class ShareObject
{
    public ShareActionTypes type;

    public ShareObject(ShareActionTypes type)
    {
        this.type = type;
    }
}
