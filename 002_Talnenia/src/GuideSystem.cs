/// <summary>
/// Holds the LuaManager registered by GuideLuaManager and calls its Update each frame while one is
/// set; checkAndBeginGuide either runs a pending HUD-unlock step or starts a new guide script when
/// no guide is running. GuildInfo keeps a player's guild fields and a map from rank sort value to
/// rank name built from ItemManager's rank table.
/// </summary>
public class GuideSystem : GameSystemBase
{
    LuaManager mLuaManager;
    private string mFirstGuideId = "10002";

    public GuideSystem()
    { }
    protected override void Update()
    {
        if (mLuaManager != null)
        {
            mLuaManager.Update();
        }
    }
    public void SetLuaInstance(LuaManager lua)
    {
        mLuaManager = lua;
    }

    /// <summary>
    /// A pending HUD function takes priority and returns without starting a guide; otherwise a new
    /// manager is created only when icons are not updating and GuidePlayer has ended, and
    /// startGuide registers it here.
    /// </summary>
    public void checkAndBeginGuide(string scriptName)
    {
        RegionUISystem RegionSystem = GameSystem.GetGameSystem<RegionUISystem>();
        bool isHUDGuide = RegionSystem.HasHUDFunction;
        if (isHUDGuide)
        {
            RegionSystem.HasHUDFunction = false;
            RegionSystem.UnlockMapButton();
            RegionSystem.DoHUDOpenFunction();
            return;
        }

        if (!RegionSystem.iconUpdateing && GuidePlayer.getInstance().isEnd())
        {                
                GuideLuaManager lua = new GuideLuaManager(scriptName, null);
                lua.startGuide();                
        }
    }

    public bool HasBalanceGuide()
    {
        return false;
    }

    public bool HasGuide()
    {
        if (!GuidePlayer.getInstance().isEnd())
        {            
            return true;
        }
        return false;
    }

    protected override void Dispose()
    {
        mLuaManager = null;
        base.Dispose();
    }
}

public class GuildInfo
{
    public GuildInfo()
    {
    }
    /// <summary>
    /// init adds to rankMap without emptying it first, while clear empties it and refills; both
    /// reset RankId to 1 and leave Lv as it is.
    /// </summary>
    public void init()
    {
        GuildName = string.Empty;
        GuildId = 0;
        RankId = 1;
        Donate = 0;
        AllDonate = 0;
        ADictionary<int, GuildRankCsv> map = ItemManager.getInstance.guildRankMap;
        foreach(GuildRankCsv csv in map.Values)
        {
            rankMap.Add(csv.guildRankSort,csv.guildRankeName);
        }
    }
    public void clear()
    {
        GuildName = string.Empty;
        GuildId = 0;
        RankId = 1;
        Donate = 0;
        AllDonate = 0;
        ADictionary<int, GuildRankCsv> map = ItemManager.getInstance.guildRankMap;
        rankMap.Clear();
        foreach (GuildRankCsv csv in map.Values)
        {
            rankMap.Add(csv.guildRankSort, csv.guildRankeName);
        }
    }
    public string GuildName{ get;set;}
    public long GuildId { get; set; }
    public byte RankId { get; set; }
    public int Donate { get; set; }
    public int AllDonate { get; set; }
    public short Lv { get; set; }
    public ADictionary<int, string> rankMap = new ADictionary<int, string>();
}
