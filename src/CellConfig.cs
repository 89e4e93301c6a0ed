/*
 * Parses one level token into the settings for one cell; Cell's constructor and FillCandy read
 * them.
 */
using System;

public class CellConfig
{
    public ItemKind kind;
    public ColorKind color;
    public int value;
    public SpellKind booster;
    public bool wall;
    public bool wallHorizontal;
    public bool collector;
    public bool protection;

    /// <summary>A level token: Kind:Color[:value[:Booster]], then any of | (wall right), _ (wall below), @ (collector), # (protected).</summary>
    public CellConfig(string token)
    {
        // TrimEnd strips marks only from the end, so marks must follow the fields: "Normal:Red|#"
        // gives parts "Normal:Red" and marks "|#".
        var parts = token.TrimEnd('|', '_', '@', '#');
        var marks = token.Substring(parts.Length);
        wall = marks.Contains('|');
        wallHorizontal = marks.Contains('_');
        collector = marks.Contains('@');
        protection = marks.Contains('#');

        var fields = parts.Split(':');
        kind = Enum.Parse<ItemKind>(fields[0]);
        color = Enum.Parse<ColorKind>(fields[1]);
        // A missing value stays 0 and a missing booster stays Hammer.
        if (fields.Length > 2)
            value = int.Parse(fields[2]);
        if (fields.Length > 3)
            booster = Enum.Parse<SpellKind>(fields[3]);
    }
}
