/*
 * Process-wide gold and booster counts; AddBoosterCount treats a missing booster as zero, so a
 * negative count subtracts.
 */
using System.Collections.Generic;

public static class GlobalLogic
{
    public static int gold;
    public static readonly Dictionary<SpellKind, int> boosters = new Dictionary<SpellKind, int>();

    public static void AddBoosterCount(SpellKind kind, int count, bool save)
    {
        int have;
        boosters.TryGetValue(kind, out have);
        boosters[kind] = have + count;
    }
}
