/*
 * Client side of the divination feature. The constructor loads cost settings and text strings from
 * ItemManager tables, GetGMap and GetDMap build per-level lists of drawoff rows on first use, and
 * the Request methods send protocols while showing the loading indicator. HandleOnRecvData casts
 * each reply by message id and passes it to a Handle method, which fires the matching public
 * delegate and hides the indicator. It also keeps the latest DivineInfoResponse for the
 * free-status queries.
 */
using Talnenia.Net;
using System.Collections.Generic;

public class DivineSystem : GameSystemBase
{
    public delegate void DivineEnterEventHandler(DivineInfoResponse response); //占卜信息呢刷新

    public delegate void DoDivineEventHandler(DivineResponse response); //占卜

    public delegate void DoDivineHelpInfoHandler(DivineHelpInfoResponse response); //好友给的求助信息

    public delegate void DoDivineHelpOneKeyHandler(DivineHelpOneKeyResponse response);

    public delegate void DoDivineUpdateCDNotify(DivineCDTimeNotify response); //占卜CD

    /// <summary>
    /// Each cost array below holds the first two numbers of one comma-separated config string.
    /// </summary>
    private int drawoffFreeTimes = 0;
    public int[] drawoffCoinCostMap = new int[2];
    public int[] drawoffCoinCostTenMap = new int[2];
    public int[] drawoffDiamondCostMap = new int[2];
    public int[] drawoffDiamondCostTenMap = new int[2];
    public string drawoffText = string.Empty;
    public string drawoffRewardDesc = string.Empty;
    public string timesDesc = string.Empty;
    public string countDesc = string.Empty;
    public string noInvStr = string.Empty;
    public string invNoansw = string.Empty;
    public string countdown3 = string.Empty;
    public string countdown2 = string.Empty;
    public string countdown1 = string.Empty;
    /// <summary>
    /// Set after the first full pass of LazyInitDrawoffMap. This flag, not the map counts, prevents
    /// a rebuild.
    /// </summary>
    private bool isInit = false;
    private int mStoneKey = 0;
    /// <summary>
    /// Last info reply received. It is null until the first one arrives, and while it is null
    /// GetD1IsFree returns false and getDimondTimeLeft returns 0.
    /// </summary>
    public DivineInfoResponse divInfoResponse;

    public DivineEnterEventHandler OnDivineInfoEnter;
    public DoDivineEventHandler OnDoDivine;
    public DoDivineHelpInfoHandler OnHelpInfoEnter;
    public DoDivineHelpOneKeyHandler OnHelpOneKey;
    public DoDivineUpdateCDNotify OnUpdateCD;
    /// <summary>
    /// Drawoff rows keyed by drawoffNeedLv: gMapByLv holds type 1 rows, and dMapByLv holds types 2
    /// and 3.
    /// </summary>
    private ADictionary<int, List<DrawoffCsv>> gMapByLv = new ADictionary<int, List<DrawoffCsv>>();
    private ADictionary<int, List<DrawoffCsv>> dMapByLv = new ADictionary<int, List<DrawoffCsv>>();


    public DivineSystem()
    {
        // Runs in the constructor, so ItemManager's config and dictionary tables must be loaded
        // before this system is created.
        InitDrawoffConfig();
        InitLang();
    }

    public int GetDrawoffFreeTimes()
    {
        return drawoffFreeTimes;
    }

    private void InitDrawoffConfig()
    {
        // Each value needs at least two comma-separated integers; for example, "100,5" gives {100,
        // 5}. Fewer parts throw IndexOutOfRangeException and non-numbers throw FormatException,
        // either of which fails the constructor; extra parts are ignored.
        string coinCost = ItemManager.getInstance.gameConfigMap.getValue("drawoffCoinCost", "gameConfigMap").gameConfigValue;
        string[] CoinCost = coinCost.Split(',');
        drawoffCoinCostMap[0] = int.Parse(CoinCost[0]);
        drawoffCoinCostMap[1] = int.Parse(CoinCost[1]);

        string coinCostTen = ItemManager.getInstance.gameConfigMap.getValue("drawoffCoinCostTen", "gameConfigMap").gameConfigValue;
        CoinCost = coinCostTen.Split(',');
        drawoffCoinCostTenMap[0] = int.Parse(CoinCost[0]);
        drawoffCoinCostTenMap[1] = int.Parse(CoinCost[1]);

        string diamondCost = ItemManager.getInstance.gameConfigMap.getValue("drawoffDiamondCost", "gameConfigMap").gameConfigValue;
        CoinCost = diamondCost.Split(',');
        drawoffDiamondCostMap[0] = int.Parse(CoinCost[0]);
        drawoffDiamondCostMap[1] = int.Parse(CoinCost[1]);

        string diamondCostTen = ItemManager.getInstance.gameConfigMap.getValue("drawoffDiamondCostTen", "gameConfigMap").gameConfigValue;
        CoinCost = diamondCostTen.Split(',');
        drawoffDiamondCostTenMap[0] = int.Parse(CoinCost[0]);
        drawoffDiamondCostTenMap[1] = int.Parse(CoinCost[1]);

        // A single integer, parsed once here and returned by GetDrawoffFreeTimes.
        string times = ItemManager.getInstance.gameConfigMap.getValue("drawoffFreeTimes", "gameConfigMap").gameConfigValue;
        drawoffFreeTimes = int.Parse(times);
    }

    private void InitLang()
    {
        // Text entries are fetched by key and index. drawoffFreeDesc, drawoffHelpTip and countdown
        // each supply several indices; countdown3 takes index 1 and countdown1 takes index 3.
        drawoffRewardDesc = ItemManager.getInstance.gameDictMap.getValue("drawoffRewardDesc", "gameDictMap1").getValue(1, "gameDictMap2");
        drawoffText = ItemManager.getInstance.gameDictMap.getValue("drawoffText", "gameDictMap1").getValue(1, "gameDictMap2");
        timesDesc = ItemManager.getInstance.gameDictMap.getValue("drawoffFreeDesc", "gameDictMap1").getValue(1, "gameDictMap2");
        countDesc = ItemManager.getInstance.gameDictMap.getValue("drawoffFreeDesc", "gameDictMap1").getValue(2, "gameDictMap2");
        noInvStr = ItemManager.getInstance.gameDictMap.getValue("drawoffHelpTip", "gameDictMap1").getValue(1, "gameDictMap2");
        invNoansw = ItemManager.getInstance.gameDictMap.getValue("drawoffHelpTip", "gameDictMap1").getValue(2, "gameDictMap2");
        countdown3 = ItemManager.getInstance.gameDictMap.getValue("countdown", "gameDictMap1").getValue(1, "gameDictMap2");
        countdown2 = ItemManager.getInstance.gameDictMap.getValue("countdown", "gameDictMap1").getValue(2, "gameDictMap2");
        countdown1 = ItemManager.getInstance.gameDictMap.getValue("countdown", "gameDictMap1").getValue(3, "gameDictMap2");
    }

    public ADictionary<int, List<DrawoffCsv>> GetGMap()
    {
        // An empty map triggers the build, but the isInit guard lets it run only once, so a map
        // still empty after the build stays empty.
        if (gMapByLv.Count == 0)
        {
            LazyInitDrawoffMap();
        }
        return gMapByLv;
    }

    public ADictionary<int, List<DrawoffCsv>> GetDMap()
    {
        if (dMapByLv.Count == 0)
        {
            LazyInitDrawoffMap();
        }
        return dMapByLv;
    }

    public int GetStoneKey()
    {
        return mStoneKey;
    }

    private void LazyInitDrawoffMap()
    {
        if (isInit)
        {
            return;
        }
        // The player's profession is read only at the first build. A row is kept when its
        // drawoffProf is 0 or equals it; for example, with profession 2, rows of prof 0 and 2 stay
        // and prof 3 is skipped.
        byte playerProf = RoleDataManager.getInstance().characterInfo.prof;//玩家职业
        ADictionary<int, DrawoffCsv> map = ItemManager.getInstance.drawoffMap;
        foreach (var item in map)
        {
            DrawoffCsv csv = item.Value;
            // Rows with drawoffSort 0 are kept out of both maps.
            if (csv.drawoffSort == 0) continue;
            if (playerProf != (byte)csv.drawoffProf && csv.drawoffProf != 0) continue;
            // Rows whose drawoffType is not 1, 2 or 3 go into neither map.
            if (csv.drawoffType == 1)
            {
                List<DrawoffCsv> list = null;
                // Appends to the existing list for that level or starts a new one, so each list
                // keeps the order of drawoffMap's iteration.
                if (gMapByLv.ContainsKey(csv.drawoffNeedLv))
                {
                    list = gMapByLv[csv.drawoffNeedLv];
                }
                if (list != null)
                {
                    list.Add(csv);
                }
                else
                {
                    list = new List<DrawoffCsv>();
                    list.Add(csv);
                    gMapByLv.Add(csv.drawoffNeedLv, list);
                }
            }
            else if (csv.drawoffType == 2 || csv.drawoffType == 3)
            {
                List<DrawoffCsv> list = null;
                if (dMapByLv.ContainsKey(csv.drawoffNeedLv))
                {
                    list = dMapByLv[csv.drawoffNeedLv];
                }
                if (list != null)
                {
                    list.Add(csv);
                }
                else
                {
                    list = new List<DrawoffCsv>();
                    list.Add(csv);
                    dMapByLv.Add(csv.drawoffNeedLv, list);
                }
            }
        }
        Debuger.Log("init drawoffMapByLv over");
        isInit = true;
    }

    //============================================ 请求

    public override bool Open(UIData data, ref string errorcode)
    {
        // Clears errorcode and returns the result of opening the divination panel unchanged.
        errorcode = string.Empty;
        return MFUIMgr.OpenUIPanel((uint)EUIID.UIID_Divine);// 占卜占卜界面ID
    }

    public override uint GetSysID()
    {
        return (uint)GameSystemManager.GM_SysID.eDivine;
    }

    public void RequestDivineInfo()
    {
        // Each request shows the loading indicator, and the Handle method for its reply hides it.
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        DivineInfoRequest request = new DivineInfoRequest();
        NetModule.SendProtocol(request);
    }

    public void RequestDivine(kDivineType divineType)
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        DivineRequest request = new DivineRequest();
        // The chosen type travels as one byte, and the reply echoes a type in
        // DivineResponse.mDivineType.
        request.setDivineType(divineType);
        NetModule.SendProtocol(request);
    }
    public void RequestHelpInfo()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        DivineHelpInfoRequest request = new DivineHelpInfoRequest();
        NetModule.SendProtocol(request);
    }

    public void RequestOneKeyHelp()
    {
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
        DivineHelpOneKeyRequest request = new DivineHelpOneKeyRequest();
        NetModule.SendProtocol(request);
    }

    //=======================================================处理返回

    /**
    * 处理返回
    */

    private void HandleDivineInfo(DivineInfoResponse response)
    {
        // Each Handle method invokes its delegate if one is set, then hides the loading indicator
        // whether or not anyone is listening.
        if (OnDivineInfoEnter != null)
        {
            OnDivineInfoEnter(response);
        }
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
    }

    private void HandleDivine(DivineResponse response)
    {
        if (OnDoDivine != null)
        {
            OnDoDivine(response);
        }
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
    }

    private void HandleDivineHelpInfo(DivineHelpInfoResponse response)
    {
        if (OnHelpInfoEnter != null)
        {
            OnHelpInfoEnter(response);
        }
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
    }

    private void HandleDivineHelpOneKey(DivineHelpOneKeyResponse response)
    {
        if (OnHelpOneKey != null)
        {
            OnHelpOneKey(response);
        }
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
    }

    private void HandleOnUpdateCD(DivineCDTimeNotify response)
    {
        if (OnUpdateCD != null)
        {
            OnUpdateCD(response);
        }
        // A cooldown notice also hides the indicator, even though none of this class's request
        // methods sends DIVINE_CD_NOTIFY.
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
    }

    public bool GetD1IsFree()
    {
        // True only after an info reply whose diamond free status byte is 1.
        return divInfoResponse != null && divInfoResponse.d1FreeStaus == 1;
    }
    public long getDimondTimeLeft()
    {
        if (divInfoResponse != null)
        {
            return divInfoResponse.d1CDTime;
        }
        return 0;
    }

    ////=======================================================消息处理

    protected override void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case GameProtocol.DIVINE_INFO_RESPONSE:
                {
                    // Cached before subscribers run, so the free-status queries see the newest
                    // reply. A reply with an Opt other than 0 still replaces the cache, with
                    // fields left at their defaults.
                    divInfoResponse = protocol as DivineInfoResponse;
                    HandleDivineInfo(divInfoResponse);
                    break;
                }
            case GameProtocol.DIVINE_RESPONSE:
                {
                    DivineResponse response = protocol as DivineResponse;
                    // On Opt 1 the error message is prompted, and the response is still passed on
                    // to OnDoDivine, so subscribers must check Opt themselves.
                    if (response.Opt() == 1)
                    {
                        HerosPrompt.Prompt(response.messageTip);
                    }
                    HandleDivine(response);
                    break;
                }
            case GameProtocol.DIVINE_HELP_INFO_RESPONSE:
                {
                    DivineHelpInfoResponse response = protocol as DivineHelpInfoResponse;
                    HandleDivineHelpInfo(response);
                    break;
                }
            case GameProtocol.DIVINE_HELP_ONE_KEY_RESPONSE:
                {
                    DivineHelpOneKeyResponse response = protocol as DivineHelpOneKeyResponse;
                    HandleDivineHelpOneKey(response);
                    // Prompted after subscribers run, for success and error alike, because
                    // DivineHelpOneKeyResponse always parses messageTip.
                    HerosPrompt.Prompt(response.messageTip);
                    break;
                }
            case GameProtocol.DIVINE_CD_NOTIFY:
                {
                    DivineCDTimeNotify n = protocol as DivineCDTimeNotify;
                    HandleOnUpdateCD(n);
                    break;
                }
            // Message ids with no case here are ignored.
            default:
                break;
        }
    }
}
