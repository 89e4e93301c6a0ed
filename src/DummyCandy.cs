/*
 * A placeholder candy of kind Dummy with no color. It agrees to every swap but never burns and
 * ignores burn checks, so it takes part in no match.
 */
using System.Collections;
using UnityEngine;

public class DummyCandy : CandyObject
{
    public new void ManualStart(Cell cell)
    {
        base.ManualStart(cell);
    }

    public override bool CanSwap(CandyObject b, bool checkReady)
    {
        return true;
    }

    protected override bool ActivateOnSwapPrivate(CandyObject b)
    {
        return false;
    }

    protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
    {
        // It waits one frame and ends without killing or scoring anything.
        yield return null;
    }

    public override bool CanBurn()
    {
        return false;
    }

    public override void CheckBurnPrivate(bool forced)
    {

    }

    public override ItemKind GetKind()
    {
        return ItemKind.Dummy;
    }

    public override ColorKind GetColor()
    {
        return ColorKind.Random;
    }
}
