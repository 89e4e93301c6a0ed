/// <summary>
/// Level campaigns; LevelAbstract.Parse reads one by name from the header.
/// </summary>
public enum Campaign
{
    Main
}
