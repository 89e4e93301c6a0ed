/*
 * A creme layer that, when hit, adds an unmultiplied jelly-kill score and removes itself without
 * killing neighbours.
 */
using UnityEngine;

class CremeCandy : AbstractCremeCandy
{
    protected override void OnKill(int? comboId = null)
    {
        base.OnKill(comboId);
        The.gameLogic.AddScoreNoMult(ScoresSetup.jellyKill, gameObject, GetColor(), true);
        Kill(false, comboId, true);
    }
}
