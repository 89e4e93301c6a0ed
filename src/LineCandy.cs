/// <summary>
/// A colour candy reporting kind Line that keeps an orientation, stored before the base
/// ManualStart(cell, color) runs.
/// </summary>
public class LineCandy : ColorCandy
{
    public LineCandyOrientation orientation;

    public void ManualStart(Cell cell, ColorKind color, LineCandyOrientation orientation)
    {
        this.orientation = orientation;
        ManualStart(cell, color);
    }

    public override ItemKind GetKind()
    {
        return ItemKind.Line;
    }
}
