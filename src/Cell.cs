/*
 * One board square: its grid position, the walls and marks taken from its CellConfig, and the
 * candy now on it. FillCandy builds a candy of a given ItemKind on a new GameObject and then
 * returns the cell's candy field, relying on the kind's ManualStart having stored itself there, as
 * CandyObject.ManualStart does. AddLineCandy, AddFantikCandy and AddMegaCandy first remove a plain
 * candy so that a special one can take the square. The two estimate methods report what a burn
 * here, or next door, would score.
 */
using UnityEngine;

public class Cell
{
    public int column;
    public int row;
    public bool wall;
    public bool wallHorizontal;
    public bool collector;
    public CandyObject candy;
    public Vector3 localPosition;
    private readonly bool protection;

    public Cell(int column, int row, CellConfig config)
    {
        this.column = column;
        this.row = row;
        wall = config.wall;
        wallHorizontal = config.wallHorizontal;
        collector = config.collector;
        protection = config.protection;
        // y is the negated row, so rows stack downward: column 2, row 3 sits at (2, -3, 0).
        localPosition = new Vector3(column, -row, 0);
    }

    public bool IsCandyProtected()
    {
        return protection;
    }

    public int GetEstimatedScore()
    {
        return candy == null ? 0 : candy.GetEstimatedScore();
    }

    /// <summary>What a burn next to this cell earns here: a creme or a chocolate dies of it.</summary>
    public int GetNeighbourEstimatedScore()
    {
        // A creme candy counts only on an unprotected cell, and any chocolate counts except a
        // generator; an empty cell fails both tests and gives 0.
        var killed = (candy is AbstractCremeCandy && !protection) || (candy is Chocolate && !(candy is ChocolateGenerator));
        return killed ? candy.GetEstimatedScore() : 0;
    }

    /// <summary>Makes the candy of the given kind here; each argument left null is taken from config.</summary>
    public CandyObject FillCandy(CellConfig config, ColorKind? color, ItemKind? kind, SpellKind? booster, bool effect, int? value)
    {
        // With a null config a kind must be passed, or config.kind throws; the three Add helpers
        // always pass one.
        var k = kind ?? config.kind;
        var c = color ?? (config != null ? config.color : ColorKind.Random);
        var v = value ?? (config != null ? config.value : 0);
        var go = new GameObject(k.ToString());
        // Random, whether written in the level or defaulted, becomes a concrete colour here, once,
        // for every kind.
        if (c == ColorKind.Random)
            c = The.gameLogic.RandomColor();
        switch (k)
        {
            case ItemKind.Normal:
                go.AddComponent<NormalCandy>().ManualStart(this, c, config);
                break;
            case ItemKind.Line:
                // The value is read as an orientation; AddLineCandy passes (int)orientation, so it
                // comes back unchanged.
                go.AddComponent<LineCandy>().ManualStart(this, c, (LineCandyOrientation)v);
                break;
            case ItemKind.Fantik:
                go.AddComponent<FantikCandy>().ManualStart(this, c);
                break;
            case ItemKind.Mega:
                go.AddComponent<MegaCandy>().ManualStart(this);
                break;
            case ItemKind.Joker:
                go.AddComponent<JokerCandy>().ManualStart(this);
                break;
            case ItemKind.Dummy:
                go.AddComponent<DummyCandy>().ManualStart(this);
                break;
            case ItemKind.Harvest:
                go.AddComponent<HarvestCandy>().ManualStart(this, c);
                break;
            case ItemKind.BonusTime:
            case ItemKind.BonusTurn:
                go.AddComponent<BonusCandy>().ManualStart(this, c, config, k, v);
                break;
            case ItemKind.BonusBooster:
                // A level token with no fourth field leaves config.booster at the first SpellKind,
                // Hammer.
                go.AddComponent<ColorlessBonusCandy>().ManualStart(this, config, k, booster ?? config.booster, v);
                break;
            case ItemKind.Gold1:
            case ItemKind.Gold2:
                go.AddComponent<GoldCandy>().ManualStart(this, k);
                break;
            case ItemKind.Creme1:
                go.AddComponent<CremeCandy>().ManualStart(this, k);
                break;
            case ItemKind.Creme2:
                go.AddComponent<Creme2Candy>().ManualStart(this, k, ItemKind.Creme1);
                break;
            case ItemKind.Chocolate:
                go.AddComponent<Chocolate>().ManualStart(this, k);
                break;
            case ItemKind.ChocolateGenerator:
                go.AddComponent<ChocolateGenerator>().ManualStart(this, k);
                // A kind with no case gets no candy component, and whatever candy the cell already
                // held is returned.
                break;
        }
        return candy;
    }

    public void AddLineCandy(ColorKind color, LineCandyOrientation orientation)
    {
        ClearForSpecialCandy();
        FillCandy(null, color, ItemKind.Line, null, true, (int)orientation);
    }

    public void AddFantikCandy(ColorKind color)
    {
        ClearForSpecialCandy();
        FillCandy(null, color, ItemKind.Fantik, null, true, null);
    }

    public void AddMegaCandy()
    {
        ClearForSpecialCandy();
        FillCandy(null, null, ItemKind.Mega, null, true, null);
    }

    private void ClearForSpecialCandy()
    {
        // Only a NormalCandy is removed: silently, with no effect or neighbour kill, and with its
        // coroutines stopped.
        if (candy is NormalCandy)
            candy.KillSilent(true, false);
    }
}
