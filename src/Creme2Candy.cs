/*
 * A creme layer that, when hit, scores its state kill, removes itself and fills its cell with a
 * new candy of transformToKind.
 */
using UnityEngine;

class Creme2Candy : AbstractCremeCandy
{
    ItemKind transformToKind;

    public void ManualStart(Cell cell, ItemKind kind, ItemKind transformToKind)
    {
        this.transformToKind = transformToKind;
        ManualStart(cell, kind);
    }

    protected override void OnKill(int? comboId = null)
    {
        base.OnKill(comboId);

        // The cell is read before Kill so that the replacement goes into the cell this candy
        // occupied.
        Cell cell = this.Cell;
        if (cell == null)
            Debug.LogError("Cell = null");
        Kill(false, null, true);
        The.gameLogic.AddScoreNoMult(ScoresSetup.cremeStateKill, gameObject, GetColor(), true);
        cell.FillCandy(null, null, transformToKind, null, true, null);

    }
}
