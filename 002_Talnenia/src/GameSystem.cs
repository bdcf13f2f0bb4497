/*
 * Keeps one instance of each game system and drives them all through the game's lifetime.
 * InitSystem scans the assembly that declares GameSystemBase, creates one instance of every type
 * whose direct base type is GameSystemBase, calls Init on it, and stores it under its full type
 * name. Each Unity Update calls Loop on every stored system. Pause, network receive, connect,
 * disconnect, error and option events are forwarded to all systems. Lookups go either by type name
 * (GetGameSystem<T>) or by a linear scan on system id. MFAwake must run before any static method,
 * since they all go through m_Instance. StopSystem, which also runs on destroy, sends
 * OnApplicationQuit to each system and empties the table.
 */
using UnityEngine;
using System.Collections;
using System;
using Talnenia.Net;
using Talnenia;

public class GameSystem : MFMonoBehaviour
{
    /// <summary>
    /// Assembly that StartSystem scans for system types; MFAwake sets it only when it is null, and
    /// it is cleared on destroy.
    /// </summary>
    static System.Reflection.Assembly mscorlib;
    System.Collections.IDictionaryEnumerator ide = null;
    /// <summary>
    /// Keys are Type.ToString() of each system, the full type name, and values are the single
    /// instance; GetGameSystem&lt;T&gt; builds the same key, so the two must stay in step.
    /// </summary>
    System.Collections.Hashtable mSystemsHash = new System.Collections.Hashtable();
    /// <summary>
    /// Set in MFAwake; every static method dereferences it without a check, so calling them before
    /// Awake throws NullReferenceException.
    /// </summary>
    static GameSystem m_Instance = null;
    public static GameSystem GetInstance()
    {
        return m_Instance;
    }
    protected override void MFAwake()
    {
        base.MFAwake();
        m_Instance = this;
        // Keeps this object, and with it the registered systems, alive across scene loads.
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
        if (mscorlib == null)
        {
            mscorlib = typeof(GameSystemBase).Assembly;
        }
    }
    protected override void MFOnDestroy()
    {
        // Systems get OnApplicationQuit before the assembly reference is dropped.
        StopSystem();
        if (mscorlib != null)
        {
            mscorlib = null;
        }
    }
    void Update()
    {
        // Nothing to drive before InitSystem or after StopSystem has cleared the table.
        if (mSystemsHash == null || mSystemsHash.Count == 0)
        {
            return;
        }
        // Hashtable enumeration order is not insertion order, so systems run in no fixed order; a
        // Loop that adds or removes systems would make MoveNext throw InvalidOperationException.
        ide = mSystemsHash.GetEnumerator();
        while (ide.MoveNext())
        {
            ((GameSystemBase)ide.Entry.Value).Loop();
        }

    }
    void OnApplicationPause()
    {
        foreach (GameSystemBase item in mSystemsHash.Values)
        {
            item.OnApplicationPause();
        }
    }

    private void StartSystem()
    {
        // Only direct subclasses count: a type deriving from another system class is skipped.
        // Activator.CreateInstance(Type) needs a public parameterless constructor, or it throws
        // MissingMethodException.
        foreach (var item in mscorlib.GetTypes())
        {
            if (item.BaseType == typeof(GameSystemBase))
            {
                GameSystemBase gsb = (GameSystemBase)Activator.CreateInstance(item);
                gsb.Init();
                // The indexer overwrites, so a second InitSystem replaces each entry with a fresh,
                // newly initialised instance.
                mSystemsHash[item.ToString()] = gsb;
            }
        }
    }
    private void StopSystem()
    {
        // Every system is told to quit before the table is emptied.
        foreach (GameSystemBase item in mSystemsHash.Values)
        {
            GameSystemBase gsb = item;
            gsb.OnApplicationQuit();
        }

        foreach (GameSystemBase item in mSystemsHash.Values)
        {
            GameSystemBase gsb = item;
            gsb = null;
        }
        // After clearing, Update and all broadcasts do nothing until InitSystem runs again.
        mSystemsHash.Clear();
    }


    /// <summary>
    /// 初始化系统
    /// </summary>
    public static void InitSystem()
    {
        m_Instance.StartSystem();
    }

    /// <summary>
    /// 卸载系统
    /// </summary>
    public static void UnitSystem()
    {
        m_Instance.StopSystem();
    }

    /// <summary>
    /// 根据type取数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T GetGameSystem<T>() where T : GameSystemBase
    {
        // Same key format as StartSystem; a Hashtable indexer returns null for a missing key, so
        // an unregistered T yields null rather than throwing.
        string type = typeof(T).ToString();

        return (T)m_Instance.mSystemsHash[type];
    }
    public static bool OpenGameSystem(UIData data, ref string errorcode)
    {
        // Returns the Open result of the first system whose id equals data.SysId, or false when
        // none matches; errorcode is only changed inside that system's Open.
        System.Collections.IDictionaryEnumerator gsbEnumerator = m_Instance.mSystemsHash.GetEnumerator();
        while (gsbEnumerator.MoveNext())
        {
            gsb = (GameSystemBase)gsbEnumerator.Value;
            if (gsb.GetSysID() == data.SysId)
            {
                return gsb.Open(data,ref errorcode);
            }
        }
        return false;
    }
    /// <summary>
    /// This static field is shared by every lookup and broadcast below; each walks its own enumerator.
    /// </summary>
    static GameSystemBase gsb = null;
    /// <summary>
    /// Linear scan over all systems; returns null when no id matches, and if two systems report the
    /// same id, whichever the hashtable yields first wins.
    /// </summary>
    public static GameSystemBase GetGameSystem(uint SysId)
    {
        System.Collections.IDictionaryEnumerator gsbEnumerator = m_Instance.mSystemsHash.GetEnumerator();
        while (gsbEnumerator.MoveNext())
        {
            gsb = (GameSystemBase)gsbEnumerator.Value;
            if (gsb.GetSysID() == SysId)
            {
                return gsb;
            }
        }
        return null;
    }

    public static void RecvDataEventHandler(Protocol protocol)
    {
        // Every registered system receives every protocol; no filtering by protocol happens here.
        System.Collections.IDictionaryEnumerator gsbEnumerator = m_Instance.mSystemsHash.GetEnumerator();
        while (gsbEnumerator.MoveNext())
        {
            gsb = (GameSystemBase)gsbEnumerator.Value;
            gsb.RecvDataEventHandler(protocol);
        }
    }
    public static void ConnectEventHandler()
    {
        System.Collections.IDictionaryEnumerator gsbEnumerator = m_Instance.mSystemsHash.GetEnumerator();
        while (gsbEnumerator.MoveNext())
        {
            gsb = (GameSystemBase)gsbEnumerator.Value;
            gsb.ConnectEventHandler();
        }
    }

    public static void DisconnectEventHandler()
    {
        System.Collections.IDictionaryEnumerator gsbEnumerator = m_Instance.mSystemsHash.GetEnumerator();
        while (gsbEnumerator.MoveNext())
        {
            gsb = (GameSystemBase)gsbEnumerator.Value;
            gsb.DisconnectEventHandler();
        }
    }
    public static void ErrorEventHandler(Int32 errorCode)
    {
        // The same error code is passed unchanged to each system in turn.
        System.Collections.IDictionaryEnumerator gsbEnumerator = m_Instance.mSystemsHash.GetEnumerator();
        while (gsbEnumerator.MoveNext())
        {
            gsb = (GameSystemBase)gsbEnumerator.Value;
            gsb.ErrorEventHandler(errorCode);
        }
    }

    public static void OnOption()
    {
        System.Collections.IDictionaryEnumerator gsbEnumerator = m_Instance.mSystemsHash.GetEnumerator();
        while (gsbEnumerator.MoveNext())
        {
            gsb = (GameSystemBase)gsbEnumerator.Value;
            gsb.OnOption();
        }
    }
    #region GetSystems
    /// <summary>
    /// These instance getters delegate to the static lookup and return null when that system type
    /// was not registered.
    /// </summary>
    public TaskSystem GetTaskSystem()
    {
        return GetGameSystem<TaskSystem>();
    }

    public FeedBackSystem GetFeedBackSystem()
    {
        return GetGameSystem<FeedBackSystem>();
    }

    public RegionUISystem GetRegionUISystem()
    {
        return GetGameSystem<RegionUISystem>();
    }

    public StorySystem GetStorySystem()
    {
        return GetGameSystem<StorySystem>();
    }

    public FBSystem GetFBSystem()
    {
        return GetGameSystem<FBSystem>();
    }

    public InventorySystem GetInventorySystem()
    {
        return GetGameSystem<InventorySystem>();
    }

    public SkillSystem GetSkillSystem()
    {
        return GetGameSystem<SkillSystem>();
    }

    public LookUpCharactorSystem GetLookUpCharactorSystem()
    {
        return GetGameSystem<LookUpCharactorSystem>();
    }

    public MailSystem GetMailSystem()
    {
        return GetGameSystem<MailSystem>();
    }
    public CharacterSystem GetCharacterSystem()
    {
        return GetGameSystem<CharacterSystem>();
    }
    public FightingSpiritSystem GetFightingSpiritSystem()
    {
        return GetGameSystem<FightingSpiritSystem>();
    }
    public FriendsSystem GetFriendsSystem()
    {
        return GetGameSystem<FriendsSystem>();
    }
    public StoreSystem GetShopSystem()
    {
        return GetGameSystem<StoreSystem>();
    }

    public HonorShopSystem GetHonorShopSystem()
    {
        return GetGameSystem<HonorShopSystem>();
    }

    public StrengthenSystem GetStrengthenSystem()
    {
        return GetGameSystem<StrengthenSystem>();
    }

    public WaySystem GetWaySystem()
    {
        return GetGameSystem<WaySystem>();
    }



    public GemSystem GetGemSystem()
    {
        return GetGameSystem<GemSystem>();
    }

    public SophisticationSystem GetSophonSystem()
    {
        return GetGameSystem<SophisticationSystem>();
    }

    public FashionSystem GetFashionSystem()
    {
        return GetGameSystem<FashionSystem>();
    }

    public BattleSystem GetBattleSystem()
    {
        return GetGameSystem<BattleSystem>();
    }

    public TeamSystem GetTeamSystem()
    {
        return GetGameSystem<TeamSystem>();
    }

    public GuildSystem GetGuildSystem()
    {
        return GetGameSystem<GuildSystem>();
    }

    public EndlessDefenceSystem GetEndlessDefenceSystem()
    {
        return GetGameSystem<EndlessDefenceSystem>();
    }

    public GoldExchangeSystem GetGoldExchangeSystem()
    {
        return GetGameSystem<GoldExchangeSystem>();
    }

    public HonorSystem GetHonorSystem()
    {
        return GetGameSystem<HonorSystem>();
    }

    public DailyTaskSystem GetDailyTaskSystem()
    {
        return GetGameSystem<DailyTaskSystem>();
    }

    public DailyActivitySystem GetDailyActivitySystem()
    {
        return GetGameSystem<DailyActivitySystem>();
    }

    public GuideSystem GetGuideSystem()
    {
        return GetGameSystem<GuideSystem>();
    }

    public MallSystem GetMallSystem()
    {
        return GetGameSystem<MallSystem>();
    }

    public OnlineCumulativeSystem GetOnlineCumulativeSystem()
    {
        return GetGameSystem<OnlineCumulativeSystem>();
    }

    public AuctionHouseSystem GetAuctionHouseSystem()
    {
        return GetGameSystem<AuctionHouseSystem>();
    }

    public RecordSystem GetRecordSystem()
    {
        return GetGameSystem<RecordSystem>();
    }

	public SignSystem GetSignSystem()
	{
		return GetGameSystem<SignSystem>();
	}
    #endregion
}
