/// <summary>
/// Candy colours; Random, the default, is replaced by a drawn colour in Cell.FillCandy.
/// </summary>
public enum ColorKind
{
    Random,
    Red,
    Yellow,
    Green,
    Blue,
    Purple
}
