/// <summary>
/// Command-line flags, parsed by name; AUTH switches Auth.IsAuthEnabled on.
/// </summary>
public enum Flag
{
    AUTHORIZE_BY_GOOGLE,
    AUTH
}
