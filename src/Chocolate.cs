/// <summary>
/// A board item of the kind passed to ManualStart that never moves and dies when a neighbour is
/// killed. Every Kill plays the chocolate sound and adds ScoresSetup.chocolateKill with no combo
/// multiplier, and only then runs the base kill.
/// </summary>
public class Chocolate : CandyObject
{
    private ItemKind kind;

    public void ManualStart(Cell cell, ItemKind kind)
    {
        this.kind = kind;
        ManualStart(cell);
    }

    public override ItemKind GetKind()
    {
        return kind;
    }

    public override bool CanMoveInternal()
    {
        return false;
    }

    public override void OnNeighbourKilled(int comboId)
    {
        // A chocolate already killed is skipped, so several burning neighbours score it once.
        if (!killed)
            Kill(false, comboId);
    }

    public override void Kill(bool killNeighbours, int? comboId = null, bool killJelly = true)
    {
        KillEffect();
        AddScores();
        base.Kill(killNeighbours, comboId, killJelly);
    }

    protected virtual void KillEffect()
    {
        SoundUtils.PlaySound(SoundFxManager.instance.ChocolateDestroyed);
    }

    protected virtual void AddScores()
    {
        The.gameLogic.AddScoreNoMult(ScoresSetup.chocolateKill, gameObject, GetColor());
    }
}
