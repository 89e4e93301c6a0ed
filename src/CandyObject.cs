/*
 * Base behaviour for every candy on the board: it links itself to one Cell, moves down one cell
 * per Fall call while the cell below is empty, and on landing is either collected by CheckHarvest
 * or handed to GameLogic's burn schedule. Kinds override the virtual hooks for colour, swapping,
 * burning, score and movement; the defaults here describe a piece that can neither swap nor burn.
 * A kill can notify the four neighbours through OnNeighbourKilled and then clears the cell.
 * Cell.candy and CandyObject.Cell point at each other, and ManualStart, Fall and KillSilent keep
 * that pair in step.
 */
using System.Collections;
using UnityEngine;

public abstract class CandyObject : MonoBehaviour
{
    public Cell Cell;
    public bool killed;
    public bool needToKill;
    public bool survivesCombo;
    private bool locked;
    // a new candy drops in: it is checked when it has landed
    private bool falling = true;

    /// <summary>
    /// A new candy is not ready until its first Fall finds it cannot drop, and a locked one never
    /// is.
    /// </summary>
    public bool Ready
    {
        get { return !locked && !falling; }
    }

    public void ManualStart(Cell cell)
    {
        Cell = cell;
        // Overwrites cell.candy without touching a candy already there, which keeps its own Cell
        // pointing here.
        cell.candy = this;
    }

    public abstract ItemKind GetKind();

    public virtual ColorKind GetColor()
    {
        return ColorKind.Random;
    }

    public CandyObject GetNeighbour(int dx, int dy)
    {
        // dx is a column offset and dy a row offset, with +1 row meaning the cell below; a null
        // cell gives a null neighbour.
        var cell = The.gameLogic.GetCell(Cell.column + dx, Cell.row + dy);
        return cell == null ? null : cell.candy;
    }

    public void Lock()
    {
        locked = true;
    }

    public void Unlock()
    {
        locked = false;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public bool CanFallDown()
    {
        var below = The.gameLogic.GetCell(Cell.column, Cell.row + 1);
        // Rows grow downward, so this asks that the cell below exists, is empty, and that this
        // kind may move at all.
        return below != null && below.candy == null && CanMoveInternal();
    }

    /// <summary>One frame of falling: down one cell, or, once landed, collected or checked.</summary>
    internal void Fall()
    {
        if (CanFallDown())
        {
            // The old cell is cleared before the move so no two cells hold this candy. Example:
            // from row 2 with rows 3 and 4 empty, two calls bring it to row 4, and the third lands
            // it.
            Cell.candy = null;
            Cell = The.gameLogic.GetCell(Cell.column, Cell.row + 1);
            Cell.candy = this;
            // Set again because a candy that has landed and later gets space below, after a kill,
            // starts a new fall.
            falling = true;
        }
        else if (falling)
        {
            falling = false;
            // A candy collected by CheckHarvest gets no burn check; the base CheckHarvest always
            // answers no.
            if (!CheckHarvest())
                ScheduleCheckBurn();
        }
    }

    public void ScheduleCheckBurn()
    {
        The.gameLogic.ScheduleCheckBurn(this);
    }

    public void CheckBurn()
    {
        CheckBurnPrivate(false);
    }

    public virtual void CheckBurnPrivate(bool forced)
    {
    }

    public virtual bool CanBurn()
    {
        return false;
    }

    public virtual bool CanSwap(CandyObject b, bool checkReady)
    {
        return false;
    }

    public bool ActivateOnSwap(CandyObject b)
    {
        return ActivateOnSwapPrivate(b);
    }

    protected virtual bool ActivateOnSwapPrivate(CandyObject b)
    {
        return false;
    }

    public Coroutine BurnCoroutine(bool scores, bool lineBurn, int comboId)
    {
        return StartCoroutine(BurnPrivate(scores, lineBurn, comboId));
    }

    protected virtual IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
    {
        // The base burn ignores scores and lineBurn and kills at once, with neighbours, inside the
        // StartCoroutine call.
        Kill(true, comboId);
        yield break;
    }

    public void PreKillCandy(int comboId, bool killNeighbours = false)
    {
        // Only marks the candy; the neighbour handling is left to GameLogic's schedule instead of
        // done now.
        needToKill = true;
        if (killNeighbours)
            The.gameLogic.ScheduleKillNeighbours(this, comboId);
    }

    internal void KillNeighbours(int comboId)
    {
        foreach (var xy in GameLogic.Neighbours4)
        {
            var neighbour = GetNeighbour(xy.x, xy.y);
            if (neighbour != null)
                neighbour.OnNeighbourKilled(comboId);
        }
    }

    public virtual void Kill(bool killNeighbours, int? comboId = null, bool killJelly = true)
    {
        if (killNeighbours)
            KillNeighbours(comboId ?? 0);
        KillSilent(false, true);
    }

    public virtual void KillSilent(bool stopCoroutines, bool effect)
    {
        if (stopCoroutines)
            StopAllCoroutines();
        killed = true;
        // The cell is cleared only if it still points here, because another candy may already own
        // it after a move or a replacement.
        if (Cell.candy == this)
            Cell.candy = null;
    }

    public void Harvest()
    {
        // Scores GetScore in this candy's colour, then kills it without notifying neighbours.
        The.gameLogic.AddScoreNoMult(GetScore(), gameObject, GetColor());
        Kill(false);
    }

    public virtual void OnNeighbourKilled(int comboId)
    {
    }

    protected virtual bool AllowCellOnCandyKilled()
    {
        return true;
    }

    public virtual bool CanShuffle()
    {
        return true;
    }

    public virtual bool CanMoveInternal()
    {
        return true;
    }

    public virtual bool CanMoveUser()
    {
        return CanMoveInternal();
    }

    public virtual bool CanBeKilledByMega()
    {
        return true;
    }

    public virtual bool SuitableForMovingJelly()
    {
        return true;
    }

    public virtual int GetSwapEstimation(CandyObject b)
    {
        return 0;
    }

    public virtual int GetEstimatedScore()
    {
        return GetScore();
    }

    public virtual int GetScore()
    {
        // 60 points unless a kind overrides it.
        return ScoresSetup.normalCandyKill;
    }

    protected virtual bool CheckHarvest()
    {
        return false;
    }
}
