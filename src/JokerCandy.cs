/*
 * A wildcard candy with no color of its own. FitColor accepts any color, and every burn query uses
 * the colors of the four neighbouring ColorCandy objects, so the joker joins a line of a
 * neighbour's color.
 */
using System.Collections.Generic;
using UnityEngine;

public class JokerCandy : BaseColorCandy
{
    public new void ManualStart(Cell cell)
    {
        base.ManualStart(cell);
    }

    public override ItemKind GetKind()
    {
        return ItemKind.Joker;
    }

    public override ColorKind GetColor()
    {
        return ColorKind.Random;
    }

    protected override bool ActivateOnSwapPrivate(CandyObject b)
    {
        return false;
    }

    protected override bool CanBurnLine(bool checkReady)
    {
        return GetBurnLineLength(checkReady) >= 3;
    }

    /// <summary>
    /// Each neighbour whose line is 2 or more overwrites len, so the last such neighbour in
    /// Neighbours4 order decides, not the longest one. A result of 0 means no neighbour qualifies.
    /// Example: a neighbour color with GetMaxLine 2 gives len 3.
    /// </summary>
    protected override int GetBurnLineLength(bool checkReady)
    {
        int len = 0;
        foreach (var n in GameLogic.Neighbours4)
        {
            ColorCandy colorN = GetNeighbour(n.x, n.y) as ColorCandy;
            if (colorN != null)
            {
                int max = GetMaxLine(colorN.Color, true);
                if (max >= 2)
                {
                    len = max + 1;
                }
            }
        }

        return len;
    }

    /// <summary>
    /// The same overwrite rule applies: the result is the last qualifying neighbour's line plus the
    /// joker, or an empty list when no neighbour qualifies.
    /// </summary>
    protected override List<CandyObject> GetBurnAffectedCandies()
    {
        List<CandyObject> ret = new List<CandyObject>();
        foreach (var n in GameLogic.Neighbours4)
        {
            ColorCandy colorN = GetNeighbour(n.x, n.y) as ColorCandy;
            if (colorN != null)
            {
                List<CandyObject> cands = GetMaxLineCandies(colorN.Color, true);
                if (cands.Count >= 2)
                {
                    ret = cands;
                    // The joker is appended to the same list that was returned for that color.
                    ret.Add(this);
                }
            }
        }

        return ret;
    }

    public override bool FitColor(ColorKind checkColor)
    {
        return true;
    }

    /// <summary>
    /// Returns false when no neighbour is a ColorCandy.
    /// </summary>
    public override bool CanBurn()
    {
        foreach (var n in GameLogic.Neighbours4)
        {
            ColorCandy colorN = GetNeighbour(n.x, n.y) as ColorCandy;
            if (colorN != null)
            {
                if (CanBurnWithColor(colorN.Color, false))
                    return true;
            }
        }

        return false;
    }

    public override void CheckBurnPrivate(bool forced)
    {
        // A full burn check runs for each colored neighbour, so neighbours of different colors are
        // each checked in turn.
        foreach (var n in GameLogic.Neighbours4)
        {
            ColorCandy colorN = GetNeighbour(n.x, n.y) as ColorCandy;
            if (colorN != null)
            {
                CheckBurnPrivateWithColor(colorN.Color, forced);
            }
        }
    }
}
