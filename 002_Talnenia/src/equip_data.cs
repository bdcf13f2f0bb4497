/*
 * Looks up one equip row. The single column name and value from ParseSql select the first matching
 * row, which getFromCell joins and CsvParser turns into an equip_table. Returns false when the
 * column is unknown or no object is produced.
 */
using System.Collections.Generic;

public class equip_data:data_base
{

	public equip_data(string mutilline)
        :base(mutilline)
	{}
	public bool getData(operate_base ob, out equip_table data)
    {
        data = null;
        Dictionary<string, string> paramdit = base.ParseSql(ob);
        foreach (var item in paramdit)
        {
            int index = IsValidHead(item.Key);
            if (index == -1)
            {
                return false;
            }
            string row = getFromCell(index, item.Value);
            data = (equip_table)CsvParser.TextStreamToObject(row, typeof(equip_table), ',');
            if (data != null)
            {
                return true;
            }
        }
        return false;
    }
}
