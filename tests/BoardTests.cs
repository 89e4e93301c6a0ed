/*
 * Plays small boards through GameLogic and checks kills, scores, moves, time and what ends up in
 * each cell. A level is text: a header of campaign, level, moves and time (0 means untimed), then
 * one line per row, row 0 first, with cells split by spaces. The third word of the second line is
 * therefore cell (2,1). Start builds a fresh game; tests then swap, pump engine frames and assert.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// the game keeps static state (The, the engine's frame loop): one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BoardTests
{
    /// <summary>Starts a level as the start does; a lone letter R, Y, G, B or P is a normal candy of that colour.</summary>
    internal static GameLogic Start(string level)
    {
        Engine.Reset();
        // A lone colour letter, optionally followed by the marks | _ @ #, becomes Normal with the
        // colour whose name starts with that letter: "Y@" turns into "Normal:Yellow@", while the G
        // of "Gold1:Random" is left alone.
        level = Regex.Replace(level, @"(?<=^|\s)[RYGBP](?=[|_@#]*(\s|$))", m => "Normal:" + Array.Find(new[] { "Red", "Yellow", "Green", "Blue", "Purple" }, n => n[0] == m.Value[0]));
        The.levelAbstract = LevelAbstract.Parse(level);
        new GameObject("SoundFxManager").AddComponent<SoundFxManager>();
        var logic = new GameObject("GameLogic").AddComponent<GameLogic>();
        logic.ManualStart(The.levelAbstract);
        Engine.Frame(0.1f);
        return logic;
    }

    static void Frames(int count)
    {
        for (var i = 0; i < count; i++)
            Engine.Frame(0.05f);
    }

    static CandyObject At(int column, int row)
    {
        return The.gameLogic.GetCell(column, row).candy;
    }

    static bool Swap(int c1, int r1, int c2, int r2)
    {
        return The.gameLogic.Swap(At(c1, r1), At(c2, r2));
    }

    /// <summary>Pumps frames until the cell holds a candy of that kind (a merge takes 0.4 s).</summary>
    static CandyObject WaitFor(int column, int row, ItemKind kind)
    {
        // Gives up after 20 frames (1 s) and returns whatever the cell then holds, so the caller's
        // type check reports a miss.
        for (var i = 0; i < 20 && (At(column, row) == null || At(column, row).GetKind() != kind); i++)
            Engine.Frame(0.05f);
        return At(column, row);
    }

    [Fact]
    public void ThreeInALineBurnRefillAndCostAMove()
    {
        var logic = Start("Main 1 10 0\nY B G P\nB G P Y\nR R Y R\nG P B G");
        var reds = new[] { At(0, 2), At(1, 2), At(3, 2) };
        // Swapping the Y at (2,2) with the R at (3,2) makes R R R Y in row 2; the reds burn inside
        // the call for one normalCandyKill.
        Assert.True(Swap(2, 2, 3, 2));
        Assert.All(reds, c => Assert.True(c.killed));
        Assert.Equal(ScoresSetup.normalCandyKill, logic.Score);
        Assert.Equal(9, logic.MovesLeft);
        // Ten 0.05 s frames are enough for falls and top-row refills to fill all 16 cells.
        Frames(10);
        for (var column = 0; column < 4; column++)
            for (var row = 0; row < 4; row++)
                Assert.NotNull(At(column, row));
    }

    [Fact]
    public void FourInALineLeaveALineCandy()
    {
        var logic = Start("Main 1 10 0\nY B G P\nB G R Y\nR R Y R\nG P B G");
        // The R from (2,1) completes R R R R in row 2 and leaves a horizontal red line candy where
        // it landed.
        Assert.True(Swap(2, 1, 2, 2));
        var line = Assert.IsType<LineCandy>(WaitFor(2, 2, ItemKind.Line));
        Assert.Equal(ColorKind.Red, line.GetColor());
        Assert.Equal(LineCandyOrientation.Horizontal, line.orientation);
        Assert.Equal(ScoresSetup.lineCandyActivate, logic.Score);
    }

    [Fact]
    public void FiveLeaveAMegaCandyAndAnLLeavesAFantik()
    {
        var logic = Start("Main 1 10 0\nY B G P Y\nB G R Y B\nR R Y R R\nG P B G P");
        Assert.True(Swap(2, 1, 2, 2));
        Assert.IsType<MegaCandy>(WaitFor(2, 2, ItemKind.Mega));
        Assert.Equal(ScoresSetup.universalCandyActivate, logic.Score);

        logic = Start("Main 1 10 0\nY B R P\nB G R Y\nR R Y B\nG P R G");
        // The R moved up to (2,2) ends both R R R in row 2 and R R R in column 2, an L meeting at
        // (2,2).
        Assert.True(Swap(2, 3, 2, 2));
        Assert.Equal(ColorKind.Red, Assert.IsType<FantikCandy>(WaitFor(2, 2, ItemKind.Fantik)).GetColor());
        Assert.Equal(ScoresSetup.fantikCandyActivate, logic.Score);
    }

    [Fact]
    public void SwapRulesWallsAndTheHint()
    {
        var logic = Start("Main 1 5 0\nY B G P Y\nB G R Y B\nR R Y R G\nG P Y G P\nY Y| G Y B");
        var hint = logic.GetHint();
        // Moving the R at (2,1) down gives R R R R in row 2, the best estimate on this board.
        Assert.Equal(new[] { At(2, 1), At(2, 2) }, hint);

        var a = At(0, 0);
        Assert.False(Swap(0, 0, 1, 0));
        Assert.Same(a, At(0, 0));
        // This swap would give Y Y| Y Y in row 4 and is refused, so the | mark splits that line.
        Assert.False(Swap(2, 3, 2, 4));
        Assert.Equal(5, logic.MovesLeft);

        logic.MovesLeft = 0;
        Assert.False(logic.Swap(hint[0], hint[1]));
        Assert.Same(hint[0], At(2, 1));
    }

    [Fact]
    public void JokerCompletesTheLineBesideIt()
    {
        var logic = Start("Main 1 10 0\nY G Joker:Random\nR R Y\nG B P");
        var joker = At(2, 0);
        // The joker lands at (2,1) beside R R and burns with them; no frame has run, so (0,1) is
        // still empty.
        Assert.True(Swap(2, 0, 2, 1));
        Assert.True(joker.killed);
        Assert.Null(At(0, 1));
        Assert.Equal(ScoresSetup.normalCandyKill, logic.Score);
    }

    [Fact]
    public void ThreeGoldOfOneKindGiveGold()
    {
        var logic = Start("Main 1 10 0\nY G P B\nGold1:Random Gold1:Random Y Gold1:Random\nGold2:Random Gold1:Random B Gold1:Random");
        var gold = GlobalLogic.gold;
        // Row 2 would read Gold2 Gold1 Gold1 B, only two of one kind.
        Assert.False(Swap(3, 2, 2, 2));
        Assert.True(Swap(3, 1, 2, 1));
        Assert.Equal(gold + 3, GlobalLogic.gold);
        Assert.Equal(ScoresSetup.normalCandyKill, logic.Score);
        Assert.Null(At(0, 1));

        // a gold candy of another kind next to two in a row makes no line
        Start("Main 1 10 0\nGold1:Random Gold1:Random Gold2:Random\nR Y B");
        Assert.Equal(gold + 3, GlobalLogic.gold);
        Assert.IsType<GoldCandy>(At(2, 0));

        // an L of gold burns both of its lines
        Start("Main 1 10 0\nGold1:Random R Y\nGold1:Random B P\nR Gold1:Random Gold1:Random\nGold1:Random Y B");
        // The Gold1 at (0,2) finishes column 0 and row 2 at once, and its five gold candies add 5
        // to the earlier 3.
        Assert.True(Swap(0, 2, 0, 3));
        Assert.Equal(gold + 8, GlobalLogic.gold);
    }

    [Fact]
    public void BonusCandiesAddTimeAndMoves()
    {
        var logic = Start("Main 1 10 60\nY G R P Y B\nR BonusTime:Red:5 Y B BonusTurn:Blue:3 G");
        var time = logic.TimeLeft;
        // The red at (2,1) lines up with the red BonusTime; the time is read before any frame can
        // tick it down.
        Assert.True(Swap(2, 0, 2, 1));
        Assert.Equal(time + 5, logic.TimeLeft);
        Assert.Equal(9, logic.MovesLeft);
        // The blue at (5,1) lines up with the BonusTurn at (4,1) and the B at (3,1): 10 - 2 + 3 =
        // 11 moves.
        Assert.True(Swap(5, 0, 5, 1));
        Assert.Equal(11, logic.MovesLeft);
        Assert.Equal(2 * (ScoresSetup.normalCandyKill + ScoresSetup.bonusCandyKill), logic.Score);
    }

    [Fact]
    public void ColorlessBonusIsNotMovedAndGivesBoosters()
    {
        Start("Main 1 10 0\nY G\nBonusBooster:Random:2:Hammer R");
        var bonus = At(0, 1);
        Assert.False(Swap(0, 1, 1, 1));
        // TryGetValue leaves had at 0 when no Hammer is held yet.
        GlobalLogic.boosters.TryGetValue(SpellKind.Hammer, out var had);
        bonus.BurnCoroutine(false, true, The.gameLogic.GenerateComboId());
        Assert.Equal(had + 2, GlobalLogic.boosters[SpellKind.Hammer]);
    }

    [Fact]
    public void CremeDiesNextToABurnUnlessProtected()
    {
        var logic = Start("Main 1 10 0\nY G R\nR R Y\nCreme1:Random Creme1:Random# Creme2:Random");
        var protectedCreme = At(1, 2);
        Assert.Equal(3, logic.TotalNoOfCreme);
        // Sounds are counted from the names written to Console while the swap runs.
        var console = Console.Out;
        var sounds = new StringWriter();
        Console.SetOut(sounds);
        Assert.True(Swap(2, 0, 2, 1));
        Console.SetOut(console);
        // The burn in row 1 kills the creme at (0,2), spares the # one at (1,2) and turns the
        // Creme2 into Creme1.
        Assert.Null(At(0, 2));
        Assert.Same(protectedCreme, At(1, 2));
        Assert.Equal(ItemKind.Creme1, At(2, 2).GetKind());
        Assert.Equal(2, logic.TotalNoOfCreme);
        Assert.Equal(2, Regex.Matches(sounds.ToString(), "CremeDestroyed").Count);
        Assert.Equal(ScoresSetup.normalCandyKill + ScoresSetup.jellyKill + ScoresSetup.cremeStateKill, logic.Score);
    }

    [Fact]
    public void HarvestFallsToTheCollector()
    {
        var logic = Start("Main 1 10 0\nY Harvest:Red P\nR Y@ R\nG R B");
        var harvest = At(1, 0);
        Assert.False(Swap(1, 0, 0, 0));
        // The red line in row 1 empties (1,1), the cell marked @; within two frames the harvest
        // falls into it and is collected.
        Assert.True(Swap(1, 1, 1, 2));
        Frames(2);
        Assert.True(harvest.killed);
        Assert.Equal(ScoresSetup.normalCandyKill + ScoresSetup.harvestCandyCollect, logic.Score);
    }

    [Fact]
    public void DummySwapsWithAnythingAndNeverBurns()
    {
        var logic = Start("Main 1 10 0\nY G R\nR R Dummy:Random\nG B Y");
        var dummy = At(2, 1);
        // The dummy moves up to (2,0) and R R R in row 1 burns; three frames later the dummy is
        // back at (2,1), unharmed.
        Assert.True(Swap(2, 1, 2, 0));
        Assert.Equal(ScoresSetup.normalCandyKill, logic.Score);
        Frames(3);
        Assert.False(dummy.killed);
        Assert.Same(dummy, At(2, 1));
    }

    [Fact]
    public void ChocolateDiesNextToABurnItsGeneratorStays()
    {
        var logic = Start("Main 1 10 0\nY G R\nR R Y\nChocolate:Random ChocolateGenerator:Random G");
        var generator = At(1, 2);
        // The chocolate under the burnt (0,1) dies, while the generator under (1,1) stays.
        Assert.True(Swap(2, 0, 2, 1));
        Assert.Null(At(0, 2));
        Assert.Same(generator, At(1, 2));
        Assert.Equal(ScoresSetup.normalCandyKill + ScoresSetup.chocolateKill, logic.Score);
    }

    [Fact]
    public void TimedLevelCountsDown()
    {
        var logic = Start("Main 1 10 30\nY G\nR B");
        Frames(10);
        // 0.1 s in Start plus ten 0.05 s frames gives 30 - 0.6 = 29.4, compared to 3 decimals.
        Assert.Equal(29.4f, logic.TimeLeft, 3);
    }
}
