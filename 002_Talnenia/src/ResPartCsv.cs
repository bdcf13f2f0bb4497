/// <summary>
/// 资源分包解析类(根据CSV自动生成)
/// </summary>
public class ResPartCsv : ResPartCsvRaw
{
    /// <summary>
    /// This is an empty parse hook; ResPartCsv keeps the raw fields exactly as read.
    /// </summary>
    public void init()
    {
    }
}
