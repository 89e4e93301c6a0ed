/*
 * A colored candy that can't be swapped, burned, shuffled or used to carry moving jelly. It leaves
 * the board only through the harvest check, when it stands on a collector cell, and it scores
 * harvestCandyCollect.
 */
using System.Collections;
using UnityEngine;

public class HarvestCandy : CandyObject
{
    internal ColorKind Color;

    public void ManualStart(Cell cell, ColorKind color)
    {
        this.Color = color;
        base.ManualStart(cell);
    }

    public override bool CanSwap(CandyObject b, bool checkReady)
    {
        return false;
    }

    protected override bool ActivateOnSwapPrivate(CandyObject b)
    {
        return false;
    }

    protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
    {
        yield break;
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
        return ItemKind.Harvest;
    }

    public override ColorKind GetColor()
    {
        return Color;
    }

    protected override bool CheckHarvest()
    {
        // On a collector cell the candy is harvested and true is returned; anywhere else it
        // returns false and stays.
        if (Cell.collector)
        {
            Harvest();
            return true;
        }
        return false;
    }

    public override bool SuitableForMovingJelly()
    {
        return false; 
    }

    public override bool CanShuffle()
    {
        return false;
    }

    /// <summary>
    /// A fixed estimate that does not depend on the state of the board.
    /// </summary>
    public override int GetEstimatedScore()
    {
        return 10000;
    }

    public override int GetScore()
    {
        return ScoresSetup.harvestCandyCollect;
    }
}
