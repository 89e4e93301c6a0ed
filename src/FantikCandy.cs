/// <summary>
/// A coloured candy of kind Fantik; its ManualStart only forwards to ColorCandy's.
/// </summary>
public class FantikCandy : ColorCandy
{
    public new void ManualStart(Cell cell, ColorKind color)
    {
        base.ManualStart(cell, color);
    }

    public override ItemKind GetKind()
    {
        return ItemKind.Fantik;
    }
}
