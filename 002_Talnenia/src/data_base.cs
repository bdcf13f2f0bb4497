/*
 * Base for CSV-backed tables. The text given to the constructor is parsed through CsvTable into a
 * jagged cell array, and row 0 becomes the column headers. ParseSql turns an operate_base query
 * "index|value" into a header name and a value, and IsValidHead maps the name back to its column.
 * getFromCell then finds the first row whose cell in that column holds the value among its
 * comma-separated parts, and rejoins that row with commas for CsvParser.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// csv 数据
/// </summary>
public class data_base
{
    protected const int HEAD_INDEX = 0;
    private CsvTable csv_op;                                                                                //csv处理类
    protected string[] _heads;                                                                              //保存头
    protected string[][] _format_table;                                                                     //保存数据
    protected int _row;                                                                                     //行数
    protected int _col;                                                                                     //列数
    private string _table_source;                                                                           //保存资源

    public data_base(string text)
    {
        csv_op = new CsvTable();
        _table_source = text;
        // Parsing happens at construction, so a subclass's tables are filled as soon as it exists.
        FormatData(); 
    }

    public virtual void Dispose()
    {
        if (null != csv_op)
        {
            csv_op = null;
        }
    }

    /// <summary>
    /// 分割数据
    /// </summary>
    /// <returns></returns>
    public virtual bool FormatData()
    {
        try
        {
            // Empty text leaves _heads and _format_table null. IsValidHead and getFromCell would
            // then throw NullReferenceException.
            if (String.IsNullOrEmpty(_table_source))
            {
                return false;
            }
            csv_op.LoadFromText(_table_source);
            _row = csv_op.MaxRow;
            _col = csv_op.MaxColumn;
            _heads = new string[_col];
            for (int i = 0; i < _col; ++i)
            {
                // Headers come from row HEAD_INDEX, and the array is sized by MaxColumn.
                _heads[i] = csv_op.Cells[HEAD_INDEX][i];
            }
            _format_table = csv_op.Cells;
        }
        catch (Exception ex)
        {
            // Parse errors are logged and swallowed, so the constructor never throws from here.
            UnityEngine.Debug.LogException(ex);
            return false;
        }
        return false;
    }

    /// <summary>
    /// 是否是存在表头
    /// </summary>
    /// <param name="head"></param>
    /// <returns></returns>
    protected int IsValidHead(string head)
    {
        if (String.IsNullOrEmpty(head))
        {
            return -1;
        }
        // Comparison is exact and case-sensitive, and the first matching column wins.
        for (int i = 0; i < _heads.Length; i++)
        { 
            if(_heads[i] == head)
            {
                return i;
            }
        }
        return -1;
    }


    /// <summary>
    /// 解析具体格子
    /// </summary>
    /// <param name="colindex"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    protected string getFromCell(int colindex, string key)
    {
        int row = -1;
        // The scan starts at row 0, the header row, so a key equal to a header name matches there.
        for (int i = 0; i < _row; i++)
        {
            // The cell is split on commas, so a cell "3,5" matches both the key "3" and the key
            // "5".
            bool success = getFromArray(_format_table[i][colindex], key);
            if (success)
            {
                row = i;
                break;
            }
        }
        if (row == -1)
        {
            return null;
        }
         
        string reslut = string.Empty;
        for (int i = 0; i < _col; ++i)
        {
            if (i == colindex)
            {
                // The matched column gets the key alone, so cell "3,5" searched for "5" yields "5"
                // in the output row.
                reslut += key; 
            }
            else
            {
                // Commas inside the other cells become "|", so each cell stays one field when the
                // row is split on ',' again.
                reslut += _format_table[row][i].Replace(",", "|");
            }
            // Adds a separator after every column except the last, so there is no trailing comma.
            if (i != (_col - 1))
            {
                reslut += ",";
            }
        }

        return reslut;
    }//  end   getFromCell

    /// <summary>
    /// 从一组值重获取
    /// </summary>
    /// <param name="source"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    private bool getFromArray(string source, string key)
    {
        if (String.IsNullOrEmpty(source))
        {
            return false;
        }
        string[] sp = source.Split(',');
        if (sp == null)
        {
            return false;
        }
        for(int i = 0; i< sp.Length; ++i)
        {
            if (sp[i] == key)
            {
                return true;
            }
        }
        return false;
    }//  end   getFromArray

    /// <summary>
    /// 对读写进行 解析
    /// </summary>
    /// <param name="ob"></param>
    /// <returns></returns>
    protected Dictionary<string, string> ParseSql(operate_base ob)
    {
        Dictionary<string, string> reslut = new Dictionary<string, string>();
        string[] values = ob.getReadSql().Split('|');
        // For example, "2|sword" gives the key _heads[2] and the value "sword". A query with no
        // value returns only the prefix, and int.Parse on it throws. The dictionary always holds
        // exactly one entry.
        string key = _heads[int.Parse(values[0])];
        string value = values[1];
        reslut.Add(key, value);
        return reslut;
    }

   
}
