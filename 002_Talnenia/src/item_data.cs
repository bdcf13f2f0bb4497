/*
 * Finds one item row. ParseSql yields one column name and value, and IsValidHead locates that
 * column. The first row whose cell lists the value is joined and mapped to an item_table. Returns
 * false when the column is unknown or mapping yields null.
 */
using System.Collections.Generic;

public class item_data:data_base
{
	public item_data(string mutilline)
        :base(mutilline)
	{}
    public bool getData(operate_base ob, out item_table data)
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
            data = (item_table)CsvParser.TextStreamToObject(row, typeof(item_table), ',');
            if (data != null)
            {
                return true;
            }
        }
        return false;
    }
}
