/// <summary>
/// Supply row type that adds nothing to its raw base class.
/// </summary>
public class SupplyCsv : SupplyCsvRaw
{
}
