namespace Talnenia
{
    /// <summary>
    /// Result codes of the server's answers (a response's Opt()).
    /// </summary>
    public enum Code
    {
        SUCCESS = 0,
    }
}
