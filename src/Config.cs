/*
 * Holds the command-line flags as a set, so order and duplicates don't matter to HasFlag.
 */
using System.Collections.Generic;

public class Config
{
    private readonly HashSet<Flag> flags;

    public Config(IEnumerable<Flag> flags)
    {
        this.flags = new HashSet<Flag>(flags);
    }

    public bool HasFlag(Flag flag)
    {
        return flags.Contains(flag);
    }
}
