/*
 * Base for candies with one fixed color. The color set at start drives the burn checks, the line
 * length and which neighbours join a match. These candies never activate on a swap.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ColorCandy : BaseColorCandy
{
    internal ColorKind Color;

    protected void ManualStart(Cell cell, ColorKind color)
    {
        Color = color;
        ManualStart(cell);
    }

    public override void CheckBurnPrivate(bool forced)
    {
        CheckBurnPrivateWithColor(Color, forced);
    }

    protected override bool ActivateOnSwapPrivate(CandyObject b)
    {
        return false;
    }

    public override ColorKind GetColor()
    {
        return Color;
    }

    public override bool CanBurn()
    {
        return CanBurnWithColor(Color, false);
    }

    protected override bool CanBurnLine(bool checkReady = true)
    {
        // The length counts this candy, so two matching candies beside it in one row or column
        // give 3 and allow a burn.
        return GetBurnLineLength(checkReady) >= 3;
    }

    protected override int GetBurnLineLength(bool checkReady = true)
    {
        return 1 + GetMaxLine(Color, checkReady);
    }

    protected override List<CandyObject> GetBurnAffectedCandies()
    {
        // This candy is added to its matched line so it burns along with the others.
        List<CandyObject> list = GetMaxLineCandies(Color, true);
        list.Add(this);
        return list;
    }

    public override bool FitColor(ColorKind checkColor)
    {
        // Killed candies and candies waiting to be killed never match, so they cannot extend a
        // line.
        return !killed && !needToKill && Color == checkColor;
    }

    protected void BringToFrontRenderer()
    {
        // This object is searched first, then its parents. If no renderer is found, nothing
        // changes.
        SpriteRenderer spriteRenderer = NGUITools.FindInParents<SpriteRenderer>(base.gameObject);
        if (spriteRenderer != null)
        {
            // The renderer moves onto the Effects sorting layer at order 10.
            spriteRenderer.sortingLayerName = "Effects";
            spriteRenderer.sortingOrder = 10;
        }
    }
}
