/*
 * Holds match logic shared by coloured candies. It walks outward along rows and columns, counting
 * same-colour neighbours and stopping at walls. These counts are used to test swaps, to score
 * candidate moves, and to decide whether and how a match burns. A burn starts coroutines that pull
 * matched normal candies toward this cell, burn them, and spawn a line, mega or fantik candy. Swap
 * checks swap the pair with SwapCandyTemp, query the board, then swap back. Subclasses supply the
 * colour test and the burn-line queries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class BaseColorCandy : CandyObject
{
    private const float MergeTime = 0.4f;

    protected abstract bool CanBurnLine(bool checkReady);
    protected abstract int GetBurnLineLength(bool checkReady);
    protected abstract List<CandyObject> GetBurnAffectedCandies();

    public abstract bool FitColor(ColorKind checkColor);

    protected BaseColorCandy() { }

    protected int GetMaxLine(ColorKind checkColor, bool checkReady)
    {
        // Neither sum counts this candy itself; a -10 from an unready candy lowers the sum for
        // that axis.
        var x = GetMaxLineSegment(checkColor, 1, 0, checkReady) + GetMaxLineSegment(checkColor, -1, 0, checkReady);
        var y = GetMaxLineSegment(checkColor, 0, 1, checkReady) + GetMaxLineSegment(checkColor, 0, -1, checkReady);
        return Mathf.Max(x, y);
    }

    protected List<CandyObject> GetMaxLineCandies(ColorKind checkColor, bool checkReady)
    {
        var x1 = GetMaxLineSegmentCandies(checkColor, 1, 0, checkReady);
        var x2 = GetMaxLineSegmentCandies(checkColor, -1, 0, checkReady);
        var y1 = GetMaxLineSegmentCandies(checkColor, 0, 1, checkReady);
        var y2 = GetMaxLineSegmentCandies(checkColor, 0, -1, checkReady);

        // Ties go to the vertical run, so a plus of 2+2 each way returns the column.
        if (x1.Count + x2.Count > y1.Count + y2.Count)
        {
            x1.AddRange(x2);
            return x1;
        }

        y1.AddRange(y2);
        return y1;
    }

    /// <summary>
    /// Steps outward from this candy by (dx, dy) and counts matching candies until a mismatch, an
    /// empty spot or a wall. It returns -10 as a marker as soon as a matching candy isn't Ready, so
    /// callers can tell "still moving" from "no match".
    /// </summary>
    protected int GetMaxLineSegment(ColorKind checkColor, int dx, int dy, bool checkReady)
    {
        var result = 0;
        int x = 0, y = 0;
        while (true)
        {
            x += dx;
            y += dy;
            var candy = GetNeighbour(x, y);
            var baseColorCandy = candy as BaseColorCandy;
            if (baseColorCandy != null && baseColorCandy.FitColor(checkColor))
            {
                if (checkReady && !candy.Ready)
                {
                    return -10;
                }

                // In both horizontal directions the wall flag tested belongs to the cell with the
                // smaller column, so a wall on a cell separates it from its neighbour at column+1.
                if (dy == 0)
                {
                    if (dx < 0 && candy.Cell.wall)
                        break;

                    if (dx > 0)
                    {
                        var candyPrev = GetNeighbour(x - dx, y);
                        if (candyPrev != null)
                        {
                            if (candyPrev.Cell.wall)
                                break;
                        }
                    }
                }
                // wallHorizontal works the same way: the flag on the cell with the smaller row
                // separates it from the next row.
                if (dx == 0)
                {
                    if (dy < 0 && candy.Cell.wallHorizontal)
                        break;
                    if (dy > 0)
                    {
                        var candyPrev = GetNeighbour(x, y - dy);
                        if (candyPrev != null)
                        {
                            if (candyPrev.Cell.wallHorizontal)
                                break;
                        }
                    }
                }
                result++;
            }
            else
            {
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Gathers the same run as GetMaxLineSegment, but without the wall checks; one unready match
    /// empties the whole result.
    /// </summary>
    protected List<CandyObject> GetMaxLineSegmentCandies(ColorKind checkColor, int dx, int dy, bool checkReady)
    {
        var result = new List<CandyObject>();
        int x = 0, y = 0;
        while (true)
        {
            x += dx;
            y += dy;
            var candy = GetNeighbour(x, y);
            var baseColorCandy = candy as BaseColorCandy;
            if (baseColorCandy != null && baseColorCandy.FitColor(checkColor))
            {
                if (checkReady && !candy.Ready)
                {
                    return new List<CandyObject>();
                }
                result.Add(candy);
            }
            else
            {
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Swapping is legal only if, after the move, either candy completes a line; the temporary swap
    /// is always reverted before returning.
    /// </summary>
    public override bool CanSwap(CandyObject b, bool checkReady)
    {
        var candy = b as BaseColorCandy;
        if (candy != null)
        {
            The.gameLogic.SwapCandyTemp(this, b);
            var canBurnLine = CanBurnLine(checkReady);
            var canBurnLineb = candy.CanBurnLine(checkReady);
            The.gameLogic.SwapCandyTemp(this, b);
            return canBurnLine || canBurnLineb;
        }
        // With a harvest candy only this candy's line is tested, since the other is not a coloured
        // candy.
        var harvestCandy = b as HarvestCandy;
        if (harvestCandy != null)
        {
            The.gameLogic.SwapCandyTemp(this, b);
            var canBurnLine = CanBurnLine(checkReady);
            The.gameLogic.SwapCandyTemp(this, b);
            return canBurnLine;
        }
        return false;
    }

    /// <summary>
    /// Scores a possible move as the better of the two candies' estimates after the temporary swap;
    /// a candy that can't burn scores 0.
    /// </summary>
    public override int GetSwapEstimation(CandyObject b)
    {
        var candy = b as BaseColorCandy;
        if (candy != null)
        {
            The.gameLogic.SwapCandyTemp(this, b);

            var maxLine = GetBurnLineLength(true);
            var maxLineb = candy.GetBurnLineLength(true);

            var affected = GetBurnAffectedCandies();
            var affectedb = candy.GetBurnAffectedCandies();

            var score = CanBurnLine(true) ? GetSwapEstimation(maxLine, affected) : 0;
            var scoreb = candy.CanBurnLine(true) ? GetSwapEstimation(maxLineb, affectedb) : 0;

            The.gameLogic.SwapCandyTemp(this, b);
            
            return Mathf.Max(score, scoreb);
        }
        return 0;
    }

    /// <summary>
    /// A run under 3 scores 0; a 4-run adds 200 and a 5+ run adds 400. Then it adds each affected
    /// cell's estimate, plus the neighbour estimate of each distinct orthogonal cell that holds no
    /// affected candy. The used set counts a cell shared by two affected candies only once.
    /// </summary>
    private int GetSwapEstimation(int maxLine, List<CandyObject> affected)
    {
        var score = 0;
        if (maxLine < 3)
        {
            return 0;
        }
        
        if (maxLine == 4)
        {
            score += 200;
        }
        else if (maxLine >= 5)
        {
            score += 400;
        }

        var used = new HashSet<Cell>();
        foreach (var candyObject in affected)
        {
            score += candyObject.Cell.GetEstimatedScore();

            foreach (var xy in GameLogic.Neighbours4)
            {
                var c = The.gameLogic.GetCell(candyObject.Cell.column + xy.x, candyObject.Cell.row + xy.y);
                if (c == null)
                {
                    continue;
                }
                if (c.candy != null && affected.Contains(c.candy))
                {
                    continue;
                }

                if (!used.Contains(c))
                {
                    used.Add(c);
                    score += c.GetNeighbourEstimatedScore();
                }
            }
        }

        return score;
    }

    protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
    {
        if (scores)
        {
            // Uses the no-multiplier score path for a plain kill.
            The.gameLogic.AddScoreNoMult(ScoresSetup.normalCandyKill, gameObject, GetColor());
        }
        Kill(true, comboId);
        yield break;
    }

    protected bool CanBurnWithColor(ColorKind color, bool checkReady)
    {
        var xd1 = GetMaxLineSegment(color, 1, 0, checkReady);
        var xd2 = GetMaxLineSegment(color, -1, 0, checkReady);
        var yd1 = GetMaxLineSegment(color, 0, 1, checkReady);
        var yd2 = GetMaxLineSegment(color, 0, -1, checkReady);
        // The +1 counts this candy, so one match on each side gives x = 3. An unready marker makes
        // the axis negative, e.g. -10 + 2 + 1 = -7.
        var x = xd1 + xd2 + 1;
        var y = yd1 + yd2 + 1;

        if (x >= 3)
            return true;
        if (y >= 3)
            return true;

        return false;
    }

    protected void CheckBurnPrivateWithColor(ColorKind color, bool forced)
    {
        if (!forced)
        {
            // Unforced checks wait until the candy has stopped falling and is Ready.
            if (CanFallDown() || !Ready)
            {
                return;
            }
        }

        var xd1 = GetMaxLineSegment(color, 1, 0, true);
        var xd2 = GetMaxLineSegment(color, -1, 0, true);
        var yd1 = GetMaxLineSegment(color, 0, 1, true);
        var yd2 = GetMaxLineSegment(color, 0, -1, true);
        var x = xd1 + xd2 + 1;
        var y = yd1 + yd2 + 1;

        if (x <= 2 && y <= 2)
            return;

        // A negative segment means a matching candy is still moving, so the check is retried later
        // instead of burning a partial line.
        if (xd1 < 0 || yd1 < 0 || xd2 < 0 || yd2 < 0)
        {
            ScheduleCheckBurn();
            return;
        }

        var score = GetBurnEstimation(color);
        var bestScore = score;

        // Looks up to three cells away in each direction for a candy that would form a better
        // shape. Each time a strictly better one is found, that candy is scheduled to check its
        // own burn, and this candy defers. The match then fires from the cell that makes the best
        // special candy.
        for (var i = 1; i <= 3; i++)
        {
            foreach (var xy in GameLogic.Neighbours4)
            {
                var candy = GetNeighbour(xy.x * i, xy.y * i) as BaseColorCandy;
                if (candy != null)
                {
                    var score1 = candy.GetBurnEstimation(color);
                    if (score1 > bestScore)
                    {
                        candy.ScheduleCheckBurn();
                        bestScore = score1;
                    }
                }
            }
        }
        
        if (score < bestScore)
        {
            ScheduleCheckBurn();
            return;
        }

        // A single combo id is shared by every coroutine below, so neighbours react to this match
        // only once.
        var comboId = The.gameLogic.GenerateComboId();

        // For a 5+ row the full row includes this candy and kills it. Any crossing column is
        // burned as two arms, -yd2..-1 and 1..yd1, that skip offset 0, so the centre is not burned
        // twice.
        if (x >= 5)
        {
            if (y >= 3)
            {
                The.gameLogic.StartCoroutine(ActivateLine(0, 1, -yd2, -1, color, false, comboId));
                The.gameLogic.StartCoroutine(ActivateLine(0, 1, +1, yd1, color, false, comboId));
            }
            The.gameLogic.StartCoroutine(ActivateLine(1, 0, -xd2, xd1, color, true, comboId));
        }
        else if (y >= 5)
        {
            if (x >= 3)
            {
                The.gameLogic.StartCoroutine(ActivateLine(1, 0, -xd2, -1, color, false, comboId));
                The.gameLogic.StartCoroutine(ActivateLine(1, 0, +1, xd1, color, false, comboId));
            }
            The.gameLogic.StartCoroutine(ActivateLine(0, 1, -yd2, yd1, color, true, comboId));
        }
        else
        {
            // With no 5-run, a row and a column of 3+ crossing here form a fantik; for example xd1
            // = 1, xd2 = 1, yd1 = 2 gives x = 3 and y = 3.
            if (x >= 3 && y >= 3)
            {
                The.gameLogic.StartCoroutine(ActivateFantik(-xd2, xd1, -yd2, yd1, color, comboId));
            }
            else if (x >= 3)
            {
                The.gameLogic.StartCoroutine(ActivateLine(1, 0, -xd2, xd1, color, true, comboId));
            }
            else if (y >= 3)
            {
                The.gameLogic.StartCoroutine(ActivateLine(0, 1, -yd2, yd1, color, true, comboId));
            }
        }
    }

    /// <summary>
    /// 0 - not burnable,
    /// 1 - 3 liner
    /// 3 - 4 liner
    /// 4 - fantik,
    /// 5 - mega
    /// </summary>
    protected int GetBurnEstimation(ColorKind color)
    {
        if (!FitColor(color))
        {
            return 0;
        }
        var xd1 = GetMaxLineSegment(color, 1, 0, true);
        var xd2 = GetMaxLineSegment(color, -1, 0, true);
        var yd1 = GetMaxLineSegment(color, 0, 1, true);
        var yd2 = GetMaxLineSegment(color, 0, -1, true);
        var x = xd1 + xd2 + 1;
        var y = yd1 + yd2 + 1;

        // The order of checks matters: a 5-run wins even if it crosses another line, and 4 in one
        // axis with 3 in the other returns 4, not 3.
        if (x >= 5 || y >= 5)
        {
            return 5;
        }

        if (x >= 3 && y >= 3)
        {
            return 4;
        }

        if (x >= 4 || y >= 4)
        {
            return 3;
        }

        if (x >= 3 || y >= 3)
        {
            return 1;
        }
        return 0;
    }

    private IEnumerator ActivateFantik(int x1, int x2, int y1, int y2, ColorKind color, int comboId)
    {
        // This cell goes first, so the new fantik lands here when possible.
        var possibleCells = new List<Cell> { Cell };

        var candies = new List<CandyObject>();
        var allCandies = new List<CandyObject>();
        // The row range includes offset 0, this candy; the column loop skips 0 so it isn't added
        // twice.
        for (var i = x1; i <= x2; i++)
        {
            var candy = GetNeighbour(i, 0);
            if (candy != null)
            {
                allCandies.Add(candy);
            }

            // Only unlocked normal candies are animated toward this cell; every found candy is
            // still pre-killed and burned.
            if (candy is NormalCandy && !candy.IsLocked())
            {
                candies.Add(candy);
            }
            if (candy != null && candy != this)
            {
                possibleCells.Add(candy.Cell);      
            }
        }
        for (var i = y1; i <= y2; i++)
        {
            if (i == 0)
                continue;
            var candy = GetNeighbour(0, i);
            if (candy != null)
            {
                allCandies.Add(candy);
            }

            if (candy is NormalCandy && !candy.IsLocked())
            {
                candies.Add(candy);
            }
            if (candy != null && candy != this)
            {
                possibleCells.Add(candy.Cell);
            }
        }

        var t = new Timer(MergeTime);
        var flyTo = Cell;
        // Everything in the shape is pre-killed and locked during the merge so that no other match
        // or move claims it.
        foreach (var candy in allCandies)
        {
            candy.PreKillCandy(comboId);
            candy.Lock();
        }
        The.gameLogic.KillNeighbours();
        while (!t.IsEnded())
        {
            foreach (var candy in candies)
            {
                if (candy != null && candy.Cell != null && !candy.survivesCombo)
                    candy.transform.localPosition = Vector3.Lerp(candy.Cell.localPosition, flyTo.localPosition, GetMergeT(t));
            }
            yield return null;
        }
        foreach (var candy in allCandies)
        {
            if (candy != null)
            {
                candy.Unlock();
            }
        }

        foreach (var candy in allCandies)
        {
            if (candy != null && candy != this && !candy.survivesCombo)
                candy.BurnCoroutine(false, true, comboId);
        }

        //new fantik candy
        BurnCoroutine(false, true, comboId);
        
        // Runs after the burns start, so the first cell that is then empty or holds a normal candy
        // gets the fantik.
        PerformAtAnyCell(possibleCells, cell =>
        {
            cell.AddFantikCandy(color);
        });

        The.gameLogic.AddScore(ScoresSetup.fantikCandyActivate, gameObject, GetColor());
    }

    private static float GetMergeT(Timer t)
    {
        // Cubic ease-in: at half the merge time the candies have moved 0.125 of the way.
        return (float)Math.Pow(t.GetCompletePercent(), 3);
    }

    /// <summary>
    /// Applies the action to the first listed cell that is empty or holds a normal candy; if none
    /// qualifies, nothing is spawned.
    /// </summary>
    private void PerformAtAnyCell(List<Cell> possibleCells, Action<Cell> action)
    {
        foreach (var cell in possibleCells)
        {
            if (cell != null)
            {
                if (cell.candy == null || cell.candy is NormalCandy)
                {
                    action(cell);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Burns offsets a..b along (dx, dy) from this candy. For example a = -2 and b = 1 gives
    /// totalBurned = 4, which triggers the merge animation and spawns a line candy.
    /// </summary>
    private IEnumerator ActivateLine(int dx, int dy, int a, int b, ColorKind color, bool kill, int comboId)
    {
        Lock();
        var totalBurned = b - a + 1;
        Cell flyTo = null;
        if (totalBurned >= 4)
        {
            flyTo = Cell;
        }
        var candies = new List<CandyObject>();
        for (var i = a; i <= b; i++)
        {
            var candy = GetNeighbour(dx * i, dy * i);
            if (candy != null && !candy.IsLocked() && candy is NormalCandy)
            {
                candies.Add(candy);
            }
        }
        // Called on every call, including arm calls whose range skips offset 0.
        PreKillCandy(comboId);
        foreach (var candy in candies)
        {
            candy.PreKillCandy(comboId);
        }
        The.gameLogic.KillNeighbours();
        if (flyTo != null)
        {
            foreach (var candy in candies)
            {
                candy.Lock();
            }
            var t = new Timer(MergeTime);
            while (!t.IsEnded())
            {
                foreach (var candy in candies)
                {
                    if (candy != null && candy.Cell != null && !candy.survivesCombo)
                        candy.transform.localPosition = Vector3.Lerp(candy.Cell.localPosition, flyTo.localPosition, GetMergeT(t));
                }
                yield return null;
            }
            foreach (var candy in candies)
            {
                if (candy != null)
                {
                    candy.Unlock();
                }
            }
        }
        // This cell is listed first so the spawned special candy prefers it.
        var possibleCells = new List<Cell>(){Cell};
        for (var i = a; i <= b; i++)
        {
            var candy = GetNeighbour(dx * i, dy * i);
            if (candy != null)
            {
                possibleCells.Add(candy.Cell);
                if (!candy.IsLocked() && !candy.survivesCombo)
                    candy.BurnCoroutine(false, true, comboId);
            }
        }
        if (totalBurned <= 3)
        {
            The.gameLogic.AddScore(ScoresSetup.normalCandyKill, gameObject, GetColor());
        }
        else if (totalBurned == 4)
        {
            The.gameLogic.AddScore(ScoresSetup.lineCandyActivate, gameObject, GetColor());
            PerformAtAnyCell(possibleCells, cell =>
            {
                // The orientation follows the burned line: dy == 0 means the row was horizontal.
                cell.AddLineCandy(color, dy == 0 ? LineCandyOrientation.Horizontal : LineCandyOrientation.Vertical);
            });
        }
        else if (totalBurned >= 5)
        {
            The.gameLogic.AddScore(ScoresSetup.universalCandyActivate, gameObject, GetColor());
            PerformAtAnyCell(possibleCells, cell =>
            {
                cell.AddMegaCandy();
            });
        }

        if (!killed)
        {
            Unlock();
        }
        // Only calls with kill set burn this candy, so in a cross it burns once, from the full
        // line.
        if (!killed && kill && !survivesCombo)
        {
            BurnCoroutine(false, true, comboId);
        }
    }
}
