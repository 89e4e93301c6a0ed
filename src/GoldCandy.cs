/*
 * Gold candies match by ItemKind instead of color. A burn check measures runs of same-kind gold
 * candies in the four directions, stopping at cell walls, and gives way to a nearby gold candy
 * that would form a better match. The candy that wins starts one ActivateLine coroutine per arm of
 * the shape. Each coroutine pulls runs of four or more into this cell, burns the run and scores by
 * its length. BurnPrivate grants one gold reward and kills the candy together with its neighbours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoldCandy : CandyObject
{
    /// <summary>
    /// Length of the Timer used when a run of four or more slides toward the activating candy.
    /// </summary>
    const float MergeTime = 0.4f;

    ItemKind itemKind;

    public void ManualStart(Cell cell, ItemKind kind)
    {
        ManualStart(cell);
        itemKind = kind;
    }

    public override ItemKind GetKind()
    {
        return itemKind;
    }

    public override ColorKind GetColor()
    {
        return ColorKind.Random;
    }

    public override bool CanSwap(CandyObject b, bool checkReady)
    {
        if (b is BaseColorCandy)
        {
            // The two candies are swapped in place to test the match the move would make, then
            // swapped back, so the board is unchanged whatever the result.
            The.gameLogic.SwapCandyTemp(this, b);
            bool canBurn = CanBurnLine(checkReady);
            The.gameLogic.SwapCandyTemp(this, b);
            return canBurn;
        }
        return false;
    }

    protected override bool ActivateOnSwapPrivate(CandyObject b)
    {
        return false;
    }

    public override bool CanBurn()
    {
        // FitColor requires the kind to equal this candy's own kind. So this returns true only
        // when a gold neighbour of the same kind exists and a run of 3 forms.
        foreach (var n in GameLogic.Neighbours4)
        {
            GoldCandy goldNeighbour = GetNeighbour(n.x, n.y) as GoldCandy;
            if (goldNeighbour != null)
            {
                if (CanBurnWithKind(goldNeighbour.GetKind(), false))
                    return true;
            }
        }
        return false;
    }

    public override void CheckBurnPrivate(bool forced)
    {
        // The check runs once per gold neighbour. Neighbours of another kind fail FitColor inside
        // the call and return early.
        foreach (var n in GameLogic.Neighbours4)
        {
            GoldCandy goldNeighbour = GetNeighbour(n.x, n.y) as GoldCandy;
            if (goldNeighbour != null)
            {
                CheckBurnPrivateWithKind(goldNeighbour.GetKind(), forced);
            }
        }
    }

    protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
    {
        RewardHelper.Process(RewardType.GOLD, 1, string.Empty, string.Empty);
        // One gold reward is granted first, then the candy is killed with killNeighbours set.
        Kill(true, comboId);
        yield break;
    }

    public bool FitColor(ItemKind itemKind)
    {
        return !killed && !needToKill && itemKind == GetKind();
    }

    public bool CanBurnLine(bool checkReady = true)
    {
        return GetBurnLineLength(checkReady) >= 3;
    }

    protected int GetBurnLineLength(bool checkReady = true)
    {
        return 1 + GetMaxLine(GetKind(), checkReady);
    }

    /// <summary>
    /// Runs are counted on each axis through this candy. For example, one match to the left and one
    /// to the right give x = 1 + 1 + 1 = 3.
    /// </summary>
    protected bool CanBurnWithKind(ItemKind itemKind, bool checkReady)
    {
        if (!FitColor(itemKind))
            return false;

        int xd1 = GetMaxLineSegment(itemKind, 1, 0, checkReady);
        int xd2 = GetMaxLineSegment(itemKind, -1, 0, checkReady);
        int yd1 = GetMaxLineSegment(itemKind, 0, 1, checkReady);
        int yd2 = GetMaxLineSegment(itemKind, 0, -1, checkReady);

        int x = xd1 + xd2 + 1;
        int y = yd1 + yd2 + 1;

        return x >= 3 || y >= 3;
    }

    protected void CheckBurnPrivateWithKind(ItemKind itemKind, bool forced)
    {
        if (!forced)
        {
            // Unforced checks wait while the candy can still fall or is not yet ready.
            if (CanFallDown() || !Ready)
              return;
        }

        if (!FitColor(itemKind))
            return;

        int xd1 = GetMaxLineSegment(itemKind, 1, 0, true);
        int xd2 = GetMaxLineSegment(itemKind, -1, 0, true);
        int yd1 = GetMaxLineSegment(itemKind, 0, 1, true);
        int yd2 = GetMaxLineSegment(itemKind, 0, -1, true);

        int x = xd1 + xd2 + 1;
        int y = yd1 + yd2 + 1;

        // Neither axis reaches 3, so there is no match. A -10 segment usually lands here too: xd1
        // = -10 and xd2 = 0 give x = -9. The reschedule below happens only when the other axis
        // still reaches 3.
        if (x <= 2 && y <= 2)
            return;

        // A matched candy on some axis is not ready, so the check is retried later instead of
        // burning a line that has not settled.
        if (xd1 < 0 || yd1 < 0 || xd2 < 0 || yd2 < 0)
        {
            ScheduleCheckBurn();
            return;
        }

        int estimation = GetBurnEstimation(itemKind);
        int bestEst = estimation;

        // This looks up to three cells away in each direction. Any gold candy that would make a
        // better match is scheduled to check, and bestEst rises, so only improvements over the
        // best found so far get scheduled.
        for (int i = 1; i <= 3; ++i)
        {
            foreach (var n in GameLogic.Neighbours4)
            {
                GoldCandy goldNeighbour = GetNeighbour(n.x * i, n.y * i) as GoldCandy;
                if (goldNeighbour != null)
                {
                    int est = goldNeighbour.GetBurnEstimation(itemKind);
                    if (est > bestEst)
                    {
                        goldNeighbour.ScheduleCheckBurn();
                        bestEst = est;
                    }
                }
            }
        }

        // A better-placed candy exists, so this one waits and lets that candy trigger the burn.
        if (estimation < bestEst)
        {
            ScheduleCheckBurn();
            return;
        }

        int comboId = The.gameLogic.GenerateComboId();

        // A run of five or more takes priority. A crossing column of 3 or more is burned as two
        // arms that skip offset 0, and only the main line call has kill set, so this candy burns
        // once.
        if (x >= 5)
        {
            if (y >= 3)
            {
                The.gameLogic.StartCoroutine(ActivateLine(0, 1, -yd2, -1, false, comboId));
                The.gameLogic.StartCoroutine(ActivateLine(0, 1, 1, yd1, false, comboId));
            }
            The.gameLogic.StartCoroutine(ActivateLine(1, 0, -xd2, xd1, true, comboId));
        }
        else if (y >= 5)
        {
            if (x >= 3)
            {
                The.gameLogic.StartCoroutine(ActivateLine(1, 0, -xd2, -1, false, comboId));
                The.gameLogic.StartCoroutine(ActivateLine(1, 0, 1, xd1, false, comboId));
            }
            The.gameLogic.StartCoroutine(ActivateLine(0, 1, -yd2, yd1, true, comboId));
        }
        else if (x >= 3 && y >= 3)
        {
            // An L or T shape with both axes at 3 or 4 burns the same way: the column as two arms
            // and the row as the main line.
            The.gameLogic.StartCoroutine(ActivateLine(0, 1, -yd2, -1, false, comboId));
            The.gameLogic.StartCoroutine(ActivateLine(0, 1, 1, yd1, false, comboId));
            The.gameLogic.StartCoroutine(ActivateLine(1, 0, -xd2, xd1, true, comboId));
        }
        else if (x >= 3)
            The.gameLogic.StartCoroutine(ActivateLine(1, 0, -xd2, xd1, true, comboId));
        else if (y >= 3)
            The.gameLogic.StartCoroutine(ActivateLine(0, 1, -yd2, yd1, true, comboId));
    }

    /// <summary>
    /// This walks outward from this candy one step at a time, counting consecutive unkilled gold
    /// candies of the kind. It returns -10 as soon as one of them is not ready and checkReady is
    /// set.
    /// </summary>
    protected int GetMaxLineSegment(ItemKind itemKind, int dx, int dy, bool checkReady)
    {
        int ret = 0;
        int x = 0, y = 0;

        while (true)
        {
            x += dx;
            y += dy;

            GoldCandy c = GetNeighbour(x, y) as GoldCandy;
            if (c == null || !c.FitColor(itemKind))
                break;
            if (checkReady && !c.Ready)
                return -10;

            // checking cell walls
            if (dy == 0)
            {
                // A wall flag on a cell blocks the step between that cell and the cell at +x.
                // Going left, the reached cell is tested; going right, the cell just left behind
                // is tested.
                if (dx < 0)
                {
                    if (c.Cell.wall)
                        break;
                }
                if (dx > 0)
                {
                    var candyPrev = GetNeighbour(x - dx, y);
                    if (candyPrev != null && candyPrev.Cell.wall)
                        break;
                }
            }
            if (dx == 0)
            {
                // wallHorizontal works the same way along y, blocking the step between a cell and
                // the cell at +y.
                if (dy < 0)
                {
                    if (c.Cell.wallHorizontal)
                        break;
                }
                if (dy > 0)
                {
                    var candyPrev = GetNeighbour(x, y - dy);
                    if (candyPrev != null && candyPrev.Cell.wallHorizontal)
                        break;
                }
            }

            ret++;
        }

        return ret;
    }

    protected int GetMaxLine(ItemKind itemKind, bool checkReady)
    {
        // These counts exclude this candy; the callers add 1.
        int x = GetMaxLineSegment(itemKind, 1, 0, checkReady) + GetMaxLineSegment(itemKind, -1, 0, checkReady);
        int y = GetMaxLineSegment(itemKind, 0, 1, checkReady) + GetMaxLineSegment(itemKind, 0, -1, checkReady);

        return Mathf.Max(x, y);
    }

    /// <summary>
    /// Ranks the match this candy would make: 5 for a run of five, 4 for a cross of two runs of 3,
    /// 3 for a run of four and 1 for a run of three. It returns 0 otherwise, or for a candy of
    /// another kind.
    /// </summary>
    protected int GetBurnEstimation(ItemKind itemKind)
    {
        if (!FitColor(itemKind))
            return 0;

        int xd1 = GetMaxLineSegment(itemKind, 1, 0, true);
        int xd2 = GetMaxLineSegment(itemKind, -1, 0, true);
        int yd1 = GetMaxLineSegment(itemKind, 0, 1, true);
        int yd2 = GetMaxLineSegment(itemKind, 0, -1, true);

        int x = xd1 + xd2 + 1;
        int y = yd1 + yd2 + 1;

        if (x >= 5 || y >= 5)
            return 5;
        else if (x >= 3 && y >= 3)
            return 4;
        else if (x >= 4 || y >= 4)
            return 3;
        else if (x >= 3 || y >= 3)
            return 1;

        return 0;
    }

    /// <summary>
    /// Burns the gold candies at offsets a to b along (dx, dy) from this candy. comboId is shared
    /// by all arms of one match, and kill says whether this candy also burns at the end.
    /// </summary>
    IEnumerator ActivateLine(int dx, int dy, int a, int b, bool kill, int comboId)
    {
        // The candy stays locked for the whole coroutine and is unlocked at the end only if it was
        // not killed.
        Lock();

        // Offsets are inclusive: a = -2 and b = 2 give 5, and an arm from 1 to 2 gives 2. Lines of
        // 4 or more are first pulled into this cell.
        int totalBurned = b - a + 1;

        Cell flyTo = totalBurned >= 4 ? Cell : null;

        List<CandyObject> candies = new List<CandyObject>();
        for (int i = a; i <= b; ++i)
        {
            CandyObject n = GetNeighbour(dx * i, dy * i);
            // Locked candies are left out of the pre-kill and the slide.
            if (n != null && !n.IsLocked() && n is GoldCandy)
                candies.Add(n);
        }

        PreKillCandy(comboId, true);

        foreach (CandyObject n in candies)
            n.PreKillCandy(comboId, true);

        The.gameLogic.KillNeighbours();

        if (flyTo != null)
        {
            // Candies are locked during the slide and unlocked before the burn step, which skips
            // locked candies.
            foreach (CandyObject n in candies)
                n.Lock();

            Timer t = new Timer(MergeTime);

            while(!t.IsEnded())
            {
                foreach (CandyObject n in candies)
                {
                    if (n != null && n.Cell != null && !n.survivesCombo)
                    {
                        // Candies marked survivesCombo stay where they are.
                        n.transform.localPosition = Vector3.Lerp(n.Cell.localPosition, flyTo.localPosition, GetMergeT(t));
                    }
                }
                yield return null;
            }

            foreach (CandyObject n in candies)
            {
                if (n != null)
                    n.Unlock();
            }

        }

        List<Cell> possibleCells = new List<Cell>();
        possibleCells.Add(Cell);

        // This is a second pass over the same offsets, in which unlocked candies not marked
        // survivesCombo burn with the shared comboId.
        for (int i = a; i <= b; ++i)
        {
            CandyObject n = GetNeighbour(dx * i, dy * i);
            if (n != null)
            {
                possibleCells.Add(n.Cell);
                if (!n.IsLocked() && !n.survivesCombo)
                {
                    n.BurnCoroutine(false, true, comboId);
                }
            }
        }

        // Score is added once per call, by arm length, so a cross also scores each of its arms.
        if (totalBurned <= 3)
        {
            The.gameLogic.AddScore(ScoresSetup.normalCandyKill, gameObject, GetColor());
        }
        else if (totalBurned == 4)
        {
            The.gameLogic.AddScore(ScoresSetup.lineCandyActivate, gameObject, GetColor());
        }
        else if (totalBurned >= 5)
        {
            The.gameLogic.AddScore(ScoresSetup.universalCandyActivate, gameObject, GetColor());
        }

        if (!killed)
            Unlock();

        if (!killed && kill && !survivesCombo)
            BurnCoroutine(false, true, comboId);
    }

    /// <summary>
    /// Cubic ease-in: halfway through the timer the candies have moved 0.5^3 = 0.125 of the way.
    /// </summary>
    private static float GetMergeT(Timer t)
    {
        return (float)System.Math.Pow(t.GetCompletePercent(), 3);
    }
}
