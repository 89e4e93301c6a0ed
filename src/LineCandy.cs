public class LineCandy : ColorCandy
{
    public LineCandyOrientation orientation;

    public void ManualStart(Cell cell, ColorKind color, LineCandyOrientation orientation1)
    {
        orientation = orientation1;
        ManualStart(cell, color);
    }

    public override ItemKind GetKind()
    {
        return ItemKind.Line;
    }
}
