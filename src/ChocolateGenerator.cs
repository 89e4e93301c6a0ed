/*
 * A Chocolate variant whose Kill, KillEffect and AddScores overrides are all empty, so none of
 * that base behaviour runs.
 */
using UnityEngine;

public class ChocolateGenerator : Chocolate
{
    public override void Kill(bool killNeighbours, int? comboId = null, bool killJelly = true)
    {
    }

    protected override void KillEffect()
    {
    }

    protected override void AddScores()
    {
    }
}
