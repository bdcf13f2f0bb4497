using System.Collections.Generic;

/// <summary>
/// A CSV table as a grid of strings, split the way CsvParser splits (quotes, blank lines). Every
/// row is padded with empty cells to MaxColumn, so Cells[r][c] exists for all r &lt; MaxRow and
/// c &lt; MaxColumn. Row 0 is the header line.
/// </summary>
public class CsvTable
{
    private string[][] m_Cells = new string[0][];
    private int m_MaxRow;
    private int m_MaxColumn;

    public string[][] Cells
    {
        get { return m_Cells; }
    }

    public int MaxRow
    {
        get { return m_MaxRow; }
    }

    public int MaxColumn
    {
        get { return m_MaxColumn; }
    }

    /// <summary>
    /// Replaces the table with the rows of text; null or empty text gives an empty table.
    /// </summary>
    public void LoadFromText(string text)
    {
        List<string[]> rows = CsvParser.SplitRows(text, CsvParser.CELL_SEPARATOR);
        m_MaxColumn = 0;
        foreach (string[] row in rows)
        {
            if (row.Length > m_MaxColumn)
            {
                m_MaxColumn = row.Length;
            }
        }
        m_MaxRow = rows.Count;
        m_Cells = new string[m_MaxRow][];
        for (int r = 0; r < m_MaxRow; r++)
        {
            string[] padded = new string[m_MaxColumn];
            for (int c = 0; c < m_MaxColumn; c++)
            {
                padded[c] = c < rows[r].Length ? rows[r][c] : string.Empty;
            }
            m_Cells[r] = padded;
        }
    }
}
