/*
 * Makes a normal candy that carries an item kind and a value. When killed, it adds a fixed bonus
 * score and, for the time or turn kinds, passes its value to AddTime or AddMoves.
 */
using System.Collections;

public class BonusCandy : NormalCandy
{
    private ItemKind type;
    private int value;

    /// <summary>
    /// Type and value are set before the base start, so they are in place when the candy is set up.
    /// </summary>
    public void ManualStart(Cell cell, ColorKind color, CellConfig initialConfig, ItemKind type, int value)
    {
        this.value = value;
        this.type = type;
        ManualStart(cell, color, initialConfig);
    }

    public override ItemKind GetKind()
    {
        return type;
    }

    protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
    {
        // Does no scoring here because Kill itself adds the bonus score.
        Kill(true, comboId);
        yield break;
    }

    public override void Kill(bool killNeighbours, int? comboId = null, bool killJelly = true)
    {
        base.Kill(killNeighbours, comboId, killJelly);
        The.gameLogic.AddScoreNoMult(ScoresSetup.bonusCandyKill, gameObject, GetColor());
        // Any other kind only adds the bonus score.
        switch (type)
        {
            case ItemKind.BonusTime:
                The.gameLogic.AddTime(value);
                break;
            case ItemKind.BonusTurn:
                The.gameLogic.AddMoves(value);
                break;
        }
    }

    public override int GetEstimatedScore()
    {
        // A fixed estimate, whatever cell the candy is in.
        return 100;
    }

    public override int GetScore()
    {
        return ScoresSetup.bonusCandyKill;
    }
}
