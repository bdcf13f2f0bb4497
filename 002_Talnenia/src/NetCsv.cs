/// <summary>
/// Plain data row: id, request and response codes, order flag, name, openfun.
/// </summary>
public class NetCsv
{
    public int id;

    public int request;

    public int response;

    public bool isorder;

    public string name;

    public string openfun;

}
