namespace Game.Guild.Overview
{
    /// <summary>
    /// A tab page that asks the server for its data when shown; flag selects a sub-list (a mall
    /// label, 0 for the default).
    /// </summary>
    public interface IRefreshData
    {
        void RequestData(byte flag = 0);
    }
}
