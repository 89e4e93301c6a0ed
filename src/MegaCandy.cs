/// <summary>
/// A candy of kind Mega that overrides only GetKind; Cell.FillCandy builds it.
/// </summary>
public class MegaCandy : CandyObject
{
    public override ItemKind GetKind()
    {
        return ItemKind.Mega;
    }
}
