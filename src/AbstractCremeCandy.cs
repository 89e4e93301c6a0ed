/*
 * Makes a blocker that can't be swapped, moved, shuffled or matched, and is destroyed only by a
 * neighbour's kill or a direct burn. A global creme count rises when it starts and falls when it
 * is silently killed. The combos list keeps one combo from hitting it twice.
 */
using System.Collections;
using System.Collections.Generic;

abstract class AbstractCremeCandy : CandyObject
{
    private ItemKind kind;

    /// <summary>
    /// Combo ids that have already hit this creme; a later neighbour kill with the same id is
    /// ignored.
    /// </summary>
    private List<int> combos = new List<int>();

    protected AbstractCremeCandy() { }

    public void ManualStart(Cell cell, ItemKind kind)
    {
        this.kind = kind;
        // Counted before the base start; KillSilent undoes this count.
        ++The.gameLogic.TotalNoOfCreme;
        ManualStart(cell);
    }

    protected virtual void OnKill(int? comboId = null)
    {
        SoundUtils.PlaySound(SoundFxManager.instance.CremeDestroyed);
    }

    public override void OnNeighbourKilled(int comboId)
    {
        if (Cell.IsCandyProtected() || killed || combos.Contains(comboId))
            return;

        combos.Add(comboId);
        // OnKill is called without a combo id; here it only plays the destroy sound.
        OnKill();
    }

    public override bool CanSwap(CandyObject b, bool checkReady)
    {
        return false;
    }

    protected override bool ActivateOnSwapPrivate(CandyObject b)
    {
        return false;
    }

    protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
    {
        OnKill();
        yield break;
    }

    public override bool CanBurn()
    {
        return false;
    }

    public override void CheckBurnPrivate(bool forced)
    {
    }

    public override ItemKind GetKind()
    {
        return kind;
    }

    public override ColorKind GetColor()
    {
        return ColorKind.Random;
    }

    protected override bool AllowCellOnCandyKilled()
    {
        return false;
    }
    public override bool CanShuffle()
    {
        return false;
    }
    public override bool CanMoveInternal()
    {
        return false;
    }

    public override bool CanBeKilledByMega()
    {
        return false;
    }

    public override void KillSilent(bool stopCoroutines, bool effect)
    {
        --The.gameLogic.TotalNoOfCreme;
        base.KillSilent(stopCoroutines, effect);
    }
}
