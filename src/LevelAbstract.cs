/*
 * Holds a level read from text: its campaign, index, move and time limits, and a grid of
 * CellConfig indexed [column, row].
 */
using System;

public class LevelAbstract
{
    public Campaign Campaign;
    public int Index;
    public int moves;
    public float time;
    public CellConfig[,] cells;

    /// <summary>First line: Campaign Index moves seconds; then one line a row, row 0 on top, a token a cell.</summary>
    public static LevelAbstract Parse(string text)
    {
        // Blank lines are dropped and each line is trimmed, so a trailing newline or Windows line
        // endings do no harm.
        var lines = text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var head = lines[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var level = new LevelAbstract
        {
            Campaign = Enum.Parse<Campaign>(head[0]),
            Index = int.Parse(head[1]),
            moves = int.Parse(head[2]),
            time = float.Parse(head[3], System.Globalization.CultureInfo.InvariantCulture)
        };
        // The first board row sets the width: a header and three rows of four tokens give cells[4,
        // 3]. Extra tokens in a longer row are ignored, and a shorter row throws.
        var columns = lines[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Length;
        level.cells = new CellConfig[columns, lines.Length - 1];
        for (var row = 0; row < lines.Length - 1; row++)
        {
            var tokens = lines[row + 1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (var column = 0; column < columns; column++)
                level.cells[column, row] = new CellConfig(tokens[column]);
        }
        return level;
    }
}
