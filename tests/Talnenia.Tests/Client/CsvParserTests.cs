/*
 * These tests check how CsvParser maps CSV text onto objects by matching header names to member
 * names. They cover keyed maps built from one column, and error text collected in the static
 * GetError. They also cover byte order mark detection and how CsvTable pads rows. The shipped
 * tables are read from the client's streaming assets, so the first test breaks if those files
 * change. The other tests build their text inline, so every row traced in them can be checked by
 * hand.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace Talnenia.Tests
{
    /// <summary>
    /// The client's CSV reader (CsvParser, CsvTable) on the tables that ship with the client and on
    /// the cases its callers rely on.
    /// </summary>
    public class CsvParserTests
    {
        private static string CsvPath(string name)
        {
            // Shipped tables live under streamingAssets/script/csv.
            return Path.Combine(UnityEngine.Application.streamingAssetsPath, "script", "csv", name);
        }

        [Fact]
        public void ShippedTablesLoadByTheirKeyColumn()
        {
            // The map is keyed by the value in the roleProfEnumValue column, so profs[1] is the
            // row whose cell there is 1.
            ADictionary<int, RoleProfCsvRaw> profs = CsvParser.LoadCSVObjectMap<int, RoleProfCsvRaw>(File.ReadAllText(CsvPath("roleProf.csv")), "roleProfEnumValue");
            Assert.Equal(3, profs.Count);
            Assert.Equal(90101, profs[1].roleProfName);
            Assert.Equal(6, profs[2].roleProfMoveCity);

            // scene.csv writes its birth point as a quoted cell with commas in it.
            ADictionary<int, SceneCsvRaw> scenes = CsvParser.LoadCSVObjectMap<int, SceneCsvRaw>(File.ReadAllText(CsvPath("scene.csv")), "sceneId");
            Assert.Equal("maincity", scenes[1].sceneRes);
            Assert.Equal("0,0,0", scenes[1].sceneBirthCoods);
            // An empty GetError after both loads shows that neither shipped table reported a bad
            // cell or a repeated key.
            Assert.Equal(string.Empty, CsvParser.GetError);
        }

        /// <summary>
        /// Has one member for each kind of conversion tested. name starts as "unset" so a test can
        /// see that an empty cell leaves it alone.
        /// </summary>
        private class Row
        {
            public int id;
            public string name = "unset";
            public bool flag;
            public float rate;
            public List<int> list;
            public Dictionary<int, int> map;
            public int[] array;
        }

        [Fact]
        public void CellsConvertToTheMemberTypes()
        {
            // The header ends in "\r\r\n" and is followed by a blank line, and neither may produce
            // a row. The "unknown" column has no matching member. Row 7 has a quoted cell with
            // doubled quotes (a, "b"), a comma list, key:value pairs, and an array split by '|'.
            // Row 8 leaves every cell empty except id and flag.
            string text = "id,name,flag,rate,list,map,array,unknown\r\r\n"
                + "\r\n"
                + "7,\"a, \"\"b\"\"\",1,2.5,\"1,2,3\",\"4:40,5:50\",8|9,x\n"
                + "8,,true,,,,,\n";
            List<Row> rows = CsvParser.LoadCSVObjectList<Row>(text);

            // Only the two data rows count; the blank line adds nothing.
            Assert.Equal(2, rows.Count);
            Assert.Equal(7, rows[0].id);
            Assert.Equal("a, \"b\"", rows[0].name);
            Assert.True(rows[0].flag);
            Assert.Equal(2.5f, rows[0].rate);
            Assert.Equal(new List<int> { 1, 2, 3 }, rows[0].list);
            Assert.Equal(50, rows[0].map[5]);
            Assert.Equal(new int[] { 8, 9 }, rows[0].array);
            // An empty cell leaves the member's initial value.
            Assert.Equal("unset", rows[1].name);
            Assert.Null(rows[1].list);
            // The text "true" is accepted for a bool as well as "1".
            Assert.True(rows[1].flag);
        }

        [Fact]
        public void BadCellsAndRepeatedKeysAreReported()
        {
            // Trace: "1,fast" keeps key 1 with rate 0 and logs an error. "1,2" repeats key 1 and
            // is dropped. ",3" has no key and is skipped. "2,1.0" is kept. That leaves 2 rows.
            string text = "id,rate\n1,fast\n1,2\n,3\n2,1.0\n";
            ADictionary<int, Row> rows = CsvParser.LoadCSVObjectMap<int, Row>(text, "id");

            // The first row with a key is kept, a row without a key is left out.
            Assert.Equal(2, rows.Count);
            Assert.Equal(0f, rows[1].rate);
            Assert.Contains("cannot read rate \"fast\"", CsvParser.GetError);
            Assert.Contains("repeated key 1", CsvParser.GetError);
            Assert.Equal(1f, rows[2].rate);

            // A key column that is not in the header gives an empty map plus an error, and null
            // text gives an empty list.
            Assert.Empty(CsvParser.LoadCSVObjectMap<int, Row>(text, "nokey"));
            Assert.Contains("no key column nokey", CsvParser.GetError);
            Assert.Empty(CsvParser.LoadCSVObjectList<Row>(null));
        }

        [Fact]
        public void JoinedRowFillsFieldsInOrder()
        {
            // data_base.getFromCell joins a row with ',' and writes commas inside a cell as '|'.
            equip_table row = (equip_table)CsvParser.TextStreamToObject("e1,2,3", typeof(equip_table), ',');
            Assert.Equal("e1", row.id);
            Assert.Equal(2, row.equipProf);
            Assert.Equal(3, row.equipPlace);
            Assert.Equal(0, row.equipHp);

            // In joined text '|' stands for a comma inside a cell, so "4|5" becomes the list [4,
            // 5].
            List<int> list = (List<int>)CsvParser.TextStreamToAny("4|5", typeof(List<int>), ',', ',');
            Assert.Equal(new List<int> { 4, 5 }, list);
            // Empty text gives null rather than an object with default fields.
            Assert.Null(CsvParser.TextStreamToObject(string.Empty, typeof(equip_table), ','));
        }

        [Fact]
        public void ByteOrderMarkNamesTheEncoding()
        {
            // IsBOM returns the length of the mark: 3 for UTF-8 (EF BB BF), 2 for UTF-16
            // little-endian (FF FE), and 0 when there is none. In that last case GetEncoding
            // returns the fallback it was given.
            byte[] utf8 = new byte[] { 0xEF, 0xBB, 0xBF, (byte)'a' };
            Assert.Equal(3, CsvParser.IsBOM(utf8));
            Assert.Equal(Encoding.UTF8, CsvParser.GetEncoding(utf8, Encoding.ASCII));
            byte[] utf16 = new byte[] { 0xFF, 0xFE, (byte)'a', 0 };
            Assert.Equal(2, CsvParser.IsBOM(utf16));
            Assert.Equal(Encoding.Unicode, CsvParser.GetEncoding(utf16, Encoding.ASCII));
            Assert.Equal(0, CsvParser.IsBOM(new byte[] { (byte)'a' }));
            Assert.Equal(Encoding.ASCII, CsvParser.GetEncoding(new byte[] { (byte)'a' }, Encoding.ASCII));
        }

        [Fact]
        public void TablePadsShortRows()
        {
            CsvTable table = new CsvTable();
            // Trace: two lines give MaxRow 2. The widest line "a,b,c" sets MaxColumn 3, and the
            // short row "1" is padded to three cells with empty strings.
            table.LoadFromText("a,b,c\n1\n");
            Assert.Equal(2, table.MaxRow);
            Assert.Equal(3, table.MaxColumn);
            Assert.Equal("c", table.Cells[0][2]);
            Assert.Equal(string.Empty, table.Cells[1][2]);
        }
    }
}
