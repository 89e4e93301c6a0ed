/// <summary>
/// The two directions a LineCandy records; a four-candy row gives Horizontal.
/// </summary>
public enum LineCandyOrientation
{
    Horizontal,
    Vertical
}
