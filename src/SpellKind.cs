/// <summary>
/// Booster kinds; Hammer, as value 0, is a CellConfig's default booster.
/// </summary>
public enum SpellKind
{
    Hammer
}
