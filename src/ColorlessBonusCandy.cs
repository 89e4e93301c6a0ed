/*
 * A bonus candy with no color that the player cannot swap or move. Killing it can grant a booster
 * reward, depending on the kind it was started with.
 */
using UnityEngine;

public class ColorlessBonusCandy : BonusCandy
{
    ItemKind type;
    SpellKind boosterType;

    int value;

    public void ManualStart(Cell cell, CellConfig initialConfig, ItemKind type, SpellKind boosterType, int value)
    {
        this.type = type;
        this.value = value;
        this.boosterType = boosterType;
        // It starts with ColorKind.Random because the candy has no color of its own.
        ManualStart(cell, ColorKind.Random, initialConfig);
    }

    public override bool CanSwap(CandyObject b, bool checkReady)
    {
        return false;
    }

    public override bool CanMoveUser()
    {
        return false;
    }

    public override ItemKind GetKind()
    {
        return type;
    }

    public override void Kill(bool killNeighbours, int? comboId = null, bool killJelly = true)
    {
        base.Kill(killNeighbours, comboId, killJelly);

        // Only the BonusBooster kind grants anything here: value boosters of boosterType, added
        // after the base kill has run.
        switch (type)
        {
            case ItemKind.BonusBooster:
                GlobalLogic.AddBoosterCount(boosterType, value, true);
                break;
        }
    }
}
