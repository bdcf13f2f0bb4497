public class OpenFunCsv : OpenFunCsvRaw
{
    /// <summary>
    /// Targets of openFun.csv entries (openFunTarget).
    /// </summary>
    public enum OpenFunTarget
    {
        None = 0,
        ReplicaTeam = 40121004,
    }

    /// <summary>
    /// Whether the team replica can be entered, as the server sends it.
    /// </summary>
    public enum OpenFunTeamCopyAvailable : byte
    {
        NotAvailable = 0,
        Available = 1,
    }

	public OpenFunCsv ()
	{
	}
}
