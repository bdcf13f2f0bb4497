// Stand-in for CommonLang.XCSV (the maker's utility library): a spreadsheet read from its XML export.
using System.Collections.Generic;
using System.Xml;

namespace CommonLang.XCSV
{
    /// <summary>
    /// A workbook from XML: the root element (its "name" attribute is the workbook's name) holds one
    /// element per sheet ("name" attribute), each holds one element per row, each row one element
    /// per cell whose text is the cell's text. Element names are free, e.g.
    /// &lt;workbook name="units.xls"&gt;&lt;sheet name="s"&gt;&lt;row&gt;&lt;cell&gt;1&lt;/cell&gt;&lt;/row&gt;&lt;/sheet&gt;&lt;/workbook&gt;.
    /// </summary>
    public partial class WorkBook
    {
        public string Name;
        public readonly List<Sheet> Sheets = new List<Sheet>();

        public static WorkBook LoadFromXML(XmlDocument doc)
        {
            WorkBook wb = new WorkBook();
            XmlElement root = doc.DocumentElement;
            wb.Name = root.GetAttribute("name");
            foreach (XmlNode sn in root.ChildNodes)
            {
                XmlElement se = sn as XmlElement;
                if (se == null)
                {
                    continue;
                }
                Sheet sheet = new Sheet(wb, se.GetAttribute("name"));
                foreach (XmlNode rn in se.ChildNodes)
                {
                    XmlElement re = rn as XmlElement;
                    if (re == null)
                    {
                        continue;
                    }
                    Row row = new Row(sheet, sheet.Rows.Count);
                    foreach (XmlNode cn in re.ChildNodes)
                    {
                        XmlElement ce = cn as XmlElement;
                        if (ce != null)
                        {
                            row.Cells.Add(new Cell(sheet, row.RowIndex, row.Cells.Count, ce.InnerText));
                        }
                    }
                    sheet.Rows.Add(row);
                }
                wb.Sheets.Add(sheet);
            }
            return wb;
        }
    }

    public partial class Sheet
    {
        public readonly WorkBook OwnBook;
        public readonly string Name;
        public readonly List<Row> Rows = new List<Row>();

        public Sheet(WorkBook book, string name)
        {
            OwnBook = book;
            Name = name;
        }
    }

    public partial class Row
    {
        public readonly Sheet OwnSheet;
        public readonly int RowIndex;
        public readonly List<Cell> Cells = new List<Cell>();

        public Row(Sheet sheet, int rowIndex)
        {
            OwnSheet = sheet;
            RowIndex = rowIndex;
        }
    }

    public partial class Cell
    {
        public readonly Sheet OwnSheet;
        public readonly int RowIndex;
        public readonly int ColumnIndex;
        public string Text;

        public Cell(Sheet sheet, int rowIndex, int columnIndex, string text)
        {
            OwnSheet = sheet;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            Text = text;
        }
    }
}
