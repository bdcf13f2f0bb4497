/*
 * Looks up one attr row. ParseSql turns the query into a single column name and value, and
 * IsValidHead maps the name back to its column. getFromCell joins the first matching row, and
 * CsvParser maps it to an attr_table. Returns false for an unknown column or when no object is
 * produced.
 */
using System.Collections.Generic;

public class attr_data : data_base
{
    public attr_data(string mutilline)
        : base(mutilline)
    { }
    public bool getData(operate_base ob, out attr_table data)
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
            data = (attr_table)CsvParser.TextStreamToObject(row, typeof(attr_table), ',');
            if (data != null)
            {
                return true;
            }
        }
        return false;
       
    }
}
