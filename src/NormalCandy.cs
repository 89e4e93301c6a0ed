/// <summary>
/// A colour candy reporting kind Normal; its ManualStart ignores initialConfig.
/// </summary>
public class NormalCandy : ColorCandy
{
    public void ManualStart(Cell cell, ColorKind color, CellConfig initialConfig)
    {
        ManualStart(cell, color);
    }

    public override ItemKind GetKind()
    {
        return ItemKind.Normal;
    }
}
