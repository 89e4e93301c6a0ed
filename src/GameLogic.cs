/*
 * Runs one match-three board. ManualStart builds the cell grid from a level and rerolls random
 * colours that would start in a line. Swap takes the player's moves, and GetHint rates every legal
 * one. Candies reach this object through The.gameLogic, which Awake sets, to add score, time and
 * moves and to queue work. Each Update counts down a timed level, calls Fall from the bottom row
 * up, refills empty top cells and runs the queued burn checks; queued neighbour kills wait for an
 * explicit KillNeighbours call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameLogic : MonoBehaviour
{
    public static readonly Vector2Int[] Neighbours4 = { new Vector2Int(0, -1), new Vector2Int(1, 0), new Vector2Int(0, 1), new Vector2Int(-1, 0) };

    public int TotalNoOfCreme;
    public int Score;
    public int MovesLeft;
    public float TimeLeft;

    private Cell[,] cells;
    private bool timed;
    /// <summary>
    /// Combo ids keep growing over the whole game, starting at 1; comboCount counts the ids handed
    /// out since the last Swap and serves as the AddScore multiplier.
    /// </summary>
    private int lastComboId;
    private int comboCount;
    /// <summary>
    /// Holds each candy at most once until the next Update drains it; the neighbour queue below
    /// allows duplicates.
    /// </summary>
    private readonly List<CandyObject> checkBurnQueue = new List<CandyObject>();
    private readonly List<KeyValuePair<CandyObject, int>> killNeighboursQueue = new List<KeyValuePair<CandyObject, int>>();
    private readonly System.Random random = new System.Random();

    void Awake()
    {
        The.gameLogic = this;
    }

    public void ManualStart(LevelAbstract level)
    {
        MovesLeft = level.moves;
        TimeLeft = level.time;
        // A positive time makes the level timed, so moves are gated by TimeLeft, though Swap still
        // decrements MovesLeft.
        timed = level.time > 0;
        cells = new Cell[level.cells.GetLength(0), level.cells.GetLength(1)];
        for (var column = 0; column < cells.GetLength(0); column++)
        {
            for (var row = 0; row < cells.GetLength(1); row++)
                cells[column, row] = new Cell(column, row, level.cells[column, row]);
        }
        foreach (var cell in cells)
            cell.FillCandy(level.cells[cell.column, cell.row], null, null, null, false, null);
        foreach (var cell in cells)
        {
            // a random colour is rolled again until it makes no line
            var candy = cell.candy as ColorCandy;
            // Only candies whose level colour is Random and that were given a real colour are
            // rerolled; colours fixed by the level are kept as they are.
            if (candy != null && candy.Color != ColorKind.Random && level.cells[cell.column, cell.row].color == ColorKind.Random)
            {
                while (candy.CanBurn())
                    candy.Color = RandomColor();
            }
        }
    }

    public ColorKind RandomColor()
    {
        // Next excludes its upper bound, so the +1 makes Purple reachable along with every value
        // from Red up.
        return (ColorKind)random.Next((int)ColorKind.Red, (int)ColorKind.Purple + 1);
    }

    public Cell GetCell(int column, int row)
    {
        if (column < 0 || row < 0 || column >= cells.GetLength(0) || row >= cells.GetLength(1))
            return null;
        return cells[column, row];
    }

    /// <summary>Swaps the cells of two candies; a second call swaps them back.</summary>
    public void SwapCandyTemp(CandyObject a, CandyObject b)
    {
        // Each candy takes the other's cell and is written into it, so the grid and the candies'
        // Cell fields stay in agreement.
        var cell = a.Cell;
        a.Cell = b.Cell;
        b.Cell = cell;
        a.Cell.candy = a;
        b.Cell.candy = b;
    }

    private bool CanUserMove(CandyObject a, CandyObject b)
    {
        // A Manhattan distance of 1 allows only side neighbours: (2,1) and (2,2) give 0+1=1, while
        // a diagonal pair gives 2.
        return Math.Abs(a.Cell.column - b.Cell.column) + Math.Abs(a.Cell.row - b.Cell.row) == 1
            && a.CanMoveUser() && b.CanMoveUser()
            && (timed ? TimeLeft > 0 : MovesLeft > 0);
    }

    /// <summary>The player's move: true when the swap is taken.</summary>
    public bool Swap(CandyObject a, CandyObject b)
    {
        if (!CanUserMove(a, b))
            return false;
        comboCount = 0;
        // An activating candy takes the move without a CanSwap check or a swap; b is asked only
        // when a does not activate.
        if (!a.ActivateOnSwap(b) && !b.ActivateOnSwap(a))
        {
            // A refused swap leaves both candies in place and costs no move.
            if (!a.CanSwap(b, true) && !b.CanSwap(a, true))
                return false;
            SwapCandyTemp(a, b);
            a.CheckBurn();
            b.CheckBurn();
        }
        MovesLeft--;
        return true;
    }

    /// <summary>The two candies of the best-scoring swap that Swap would take, or null.</summary>
    public CandyObject[] GetHint()
    {
        CandyObject[] hint = null;
        // Starting below zero lets a pair estimated at 0 still be returned; ties keep the first
        // pair met. Looking only right and down visits each adjacent pair once, and GetCell gives
        // null past the edges.
        var best = -1;
        foreach (var cell in cells)
        {
            foreach (var other in new[] { GetCell(cell.column + 1, cell.row), GetCell(cell.column, cell.row + 1) })
            {
                var a = cell.candy;
                var b = other == null ? null : other.candy;
                if (a == null || b == null || !CanUserMove(a, b) || !(a.CanSwap(b, true) || b.CanSwap(a, true)))
                    continue;
                var estimation = Mathf.Max(a.GetSwapEstimation(b), b.GetSwapEstimation(a));
                if (estimation > best)
                {
                    best = estimation;
                    hint = new[] { a, b };
                }
            }
        }
        return hint;
    }

    public int GenerateComboId()
    {
        comboCount++;
        return ++lastComboId;
    }

    public void AddScore(int score, GameObject source, ColorKind color)
    {
        // With no combo id yet in this move the multiplier is 1; after the third GenerateComboId
        // of a move, a score of 50 adds 150.
        Score += score * Mathf.Max(1, comboCount);
    }

    public void AddScoreNoMult(int score, GameObject source, ColorKind color, bool effect = false)
    {
        Score += score;
    }

    public void AddTime(int seconds)
    {
        TimeLeft += seconds;
    }

    public void AddMoves(int moves)
    {
        MovesLeft += moves;
    }

    public void ScheduleCheckBurn(CandyObject candy)
    {
        if (!checkBurnQueue.Contains(candy))
            checkBurnQueue.Add(candy);
    }

    public void ScheduleKillNeighbours(CandyObject candy, int comboId)
    {
        killNeighboursQueue.Add(new KeyValuePair<CandyObject, int>(candy, comboId));
    }

    /// <summary>Hits the neighbours of the candies pre-killed with killNeighbours.</summary>
    public void KillNeighbours()
    {
        // Copying before clearing sends kills scheduled during this loop to the next call instead
        // of into this one.
        var queue = killNeighboursQueue.ToArray();
        killNeighboursQueue.Clear();
        foreach (var pair in queue)
            pair.Key.KillNeighbours(pair.Value);
    }

    void Update()
    {
        if (timed)
            TimeLeft = Math.Max(0f, TimeLeft - Time.deltaTime);

        // Rows run from the bottom (highest index) up, so each candy's Fall comes after that of
        // the candy below it.
        for (var row = cells.GetLength(1) - 1; row >= 0; row--)
        {
            for (var column = 0; column < cells.GetLength(0); column++)
            {
                var candy = cells[column, row].candy;
                if (candy != null)
                    candy.Fall();
            }
        }

        for (var column = 0; column < cells.GetLength(0); column++)
        {
            // Only the top row is refilled, with one new normal candy per empty column each frame.
            if (cells[column, 0].candy == null)
                cells[column, 0].FillCandy(null, null, ItemKind.Normal, null, true, null);
        }

        // Same copy-then-clear as KillNeighbours: checks scheduled while burning wait for the next
        // frame, and candies killed since they were queued are skipped.
        var queue = checkBurnQueue.ToArray();
        checkBurnQueue.Clear();
        foreach (var candy in queue)
        {
            if (!candy.killed)
                candy.CheckBurn();
        }
    }
}
