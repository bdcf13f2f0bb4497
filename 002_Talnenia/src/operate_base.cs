/*
 * Builds the query string that data_base.ParseSql reads, with sqlRead as a prefix. For index 2 and
 * value "5", getReadSql returns "2|5". With an empty value, only the prefix is returned.
 * getWriteSql returns null.
 */
using System;

/// <summary>
/// 操作基类
/// </summary>
public class operate_base
{

    private int query_index;
    private string query_value;

    public operate_base(int index, string value)
    {
        sqlRead = string.Empty;
        query_index = index;
        query_value = value;
    }

    protected string sqlRead = string.Empty;

    /// <summary>
    /// 输出读的SQL语句
    /// </summary>
    /// <returns></returns>
    public virtual string getReadSql()
    {
        if (!String.IsNullOrEmpty(query_value))
        {
            return sqlRead + query_index + "|" + query_value;
        }
        return sqlRead;
    }

    /// <summary>
    /// 输出写的SQL语句
    /// </summary>
    /// <returns></returns>
    public virtual string getWriteSql()
    {
        return null;
    }
}
