/*
 * Routes the server's resource-shortage guidance to the game system that can deal with it. Each
 * system registers an IFeedBack handler for its FeedBackSysType in a static dictionary.
 * ResourceGuideNotify messages arrive through HandleOnRecvData. Depending on the guide type, the
 * system shows a confirm dialog, opens a list panel and raises OnListGuideNotify, or opens the
 * target at once. Pending guidance is kept in mCurGuideData: Arrive either opens the handler
 * directly or walks the player to an NPC, and OnCellIdled completes the open when the player gets
 * there.
 */
using System.Collections.Generic;
using Talnenia.Net;

public class FeedBackSystem : GameSystemBase,IRegionCellHandler
{
    public enum FeedBackSysType
    {
        PhysicalPurchase = 1,   //体力购买
        Recharge = 2,			//充值
        Backpack =3,			//背包
        Baptize =4,				//洗练
        Strengthen = 5,			//强化
        Mount = 6,				//坐骑
        Draug = 7,				//家族
        Treasure= 8,			//符灵
        Menu =9,				//菜单
        Extract = 10,			//符灵分解
        Team = 11,				//组队
        Common = 12,            //普通副本
        Elite = 13,             //精英副本
        Npc = 14,               //普通npc
        Activity = 15,           //新的活动系统
        ShoppingMall = 16,       //商城系统
        Store = 17,             //商店系统
        MilitaryRank = 18,      //军衔系统
    }

    public FeedBackSystem()
    {
        Debuger.Log("==================== FeedBackSystem Begin ====================");
        RegionAPI.AddCellHandler(this);
        Debuger.Log("==================== FeedBackSystem End ====================");

    }

    /// <summary>
    /// Holds the guide target waiting for action. The notify handler, SetOpenParm and Arrive set
    /// it; Open, the dialog's cancel button and StopMaterialWay reset it to null.
    /// </summary>
    public Talnenia.Net.GuideTarget mCurGuideData = null;

    /// <summary>
    /// Static, so every instance shares the same registrations; there is one handler per type, and
    /// a later Add replaces an earlier one.
    /// </summary>
    private static Dictionary<FeedBackSysType, IFeedBack> mSystemsHash = new Dictionary<FeedBackSysType, IFeedBack>();

    public static void Add(FeedBackSysType type, IFeedBack fb)
    {
        mSystemsHash[type] = fb;
    }

    public static void Remove(FeedBackSysType type)
    {
        // Keeps the key but maps it to null, so after Remove there is no handler left for Open to
        // call for that type.
        if (null != mSystemsHash) mSystemsHash[type] = null;
    }


    /// <summary>
    /// 单个资源指引系统的三种提示类型
    /// </summary>
    enum GuideShowType : int { DialogBoxGuide = 1, ListGuide, DirectGuide }

    public delegate void ListGuideEventHandler(ResourceGuideNotify notify);

    /// <summary>
    /// Raised for list-style guidance after the list panel opens; subscribers receive the whole
    /// notify, including each entry's target.
    /// </summary>
    public event ListGuideEventHandler OnListGuideNotify;

    protected override void Dispose()
    {
        OnListGuideNotify = null;
        // Clears the registrations of every system, not only the ones added through this instance.
        mSystemsHash.Clear();

        RegionAPI.RemoveCellHandler(this);

        base.Dispose();
    }


    /// <summary>
    /// 处理资源不足时返回的指引消息
    /// </summary>
    /// <param name="notify"></param>
    void HandleResourceGuide(ResourceGuideNotify notify)
    {
        switch (notify.guideType)
        {

            // The values 1, 2 and 3 of GuideShowType are compared directly with the notify's
            // guideType byte.
            case (byte)GuideShowType.DialogBoxGuide:
                string message = HerosComAny.ComCode(notify.msg);

                // The error code is turned into a format string, and the notify's placeholder
                // values fill {0}, {1} and so on, in order.
                string toShowMessage = string.Format(message, notify.parmValueList.ToArray());

                // Only the first target is kept; confirming passes it to Arrive, and cancelling
                // clears it.
                mCurGuideData = notify.guideDataList[0];

                MFUIAlertManager.Instance.ShowAlert(string.Empty, toShowMessage, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnClickArrive, TextConstant.GetValue(TextConstantName.BTN_CANCEL), ClearGuideData, null, false);
                break;
            case (byte)GuideShowType.ListGuide:
                MFUIMgr.OpenUIPanel(285212673);
                if(OnListGuideNotify != null)
                {
                    OnListGuideNotify.Invoke(notify);
                }
                
                break;

            case (byte)GuideShowType.DirectGuide:

                // Direct guidance opens the first target's handler at once, with no prompt and no
                // navigation.
                mCurGuideData = notify.guideDataList[0];

                Open(((FeedBackSysType)mCurGuideData.guideTarget), mCurGuideData.parmValueList);

                break;

            default:
                break;
        }
    }

    void OnClickArrive(CommonUI.Node.DisplayNode sender)
    {
        Arrive(mCurGuideData);
    }

    void ClearGuideData(CommonUI.Node.DisplayNode sender)
    {
        mCurGuideData = null;
    }


    protected override void HandleOnRecvData(Protocol protocol)
    {
        if (protocol is ResourceGuideNotify)
        {
            HandleResourceGuide((ResourceGuideNotify)protocol);
        }
    }

    //资源不足时的三种提示类型
    void FeedBackTip()
    {

    }

    void FeedBackTwo()
    {

    }

    void FeedBackUI(List<FeedBackSysType> lists)
    {
        foreach (var v in lists)
        {
            var go = mSystemsHash[v];
        }
    }


    public void SetOpenParm(Talnenia.Net.GuideTarget guideData)
    {
        mCurGuideData = guideData;
    }


    /// <summary>
    /// Requires mCurGuideData to be set. For NPC-based targets it closes all UI and moves the
    /// player toward the NPC whose id is parmValueList[0], passing this object as the cell handler
    /// so that OnCellIdled finishes the open; other targets open immediately.
    /// </summary>
    public void Arrive()
    {
        var type = (FeedBackSysType)mCurGuideData.guideTarget;
        switch (type)
        {
            // Menu, Npc and Store use NavigateDlg, while Common and Elite use Navigate; int.Parse
            // throws if the first parameter is not an integer.
            case FeedBackSysType.Menu:
            case FeedBackSysType.Npc:
			case FeedBackSysType.Store:
                {
                    MFUIMgr.CloseAllUI();
                    var npc = RegionAPI.NpcGet(int.Parse(mCurGuideData.parmValueList[0]));
                    RegionAPI.NavigateDlg(RegionAPI.GetPlayer(), npc, this);
                }
                break;

            case FeedBackSysType.Common:
            case FeedBackSysType.Elite:
                {
                    MFUIMgr.CloseAllUI();
                    var npc = RegionAPI.NpcGet(int.Parse(mCurGuideData.parmValueList[0]));
                    RegionAPI.Navigate(RegionAPI.GetPlayer(), npc, this);
                }
                break;

            // These three types close every UI panel before opening, whereas the default case
            // opens on top of whatever is showing.
            case FeedBackSysType.Backpack:
            case FeedBackSysType.Treasure:
            case FeedBackSysType.ShoppingMall:
                {
                    MFUIMgr.CloseAllUI();
                    Open((FeedBackSysType)mCurGuideData.guideTarget, mCurGuideData.parmValueList);
                }
                return;

            default:
                {
                    Open((FeedBackSysType)mCurGuideData.guideTarget, mCurGuideData.parmValueList);
                }
                break;
        }
    }

    public void Arrive(Talnenia.Net.GuideTarget guideData)
    {
        mCurGuideData = guideData;
        Arrive();
    }

    /// <summary>
    /// A handler must be registered for the type, or the dictionary indexer throws
    /// KeyNotFoundException; clearing the field afterwards ends the pending guidance.
    /// </summary>
    public void Open(FeedBackSysType type, List<string> parmList)
    {
        mSystemsHash[type].Open(type, parmList);
        mCurGuideData = null;
    }

    public void StopMaterialWay()
    {
        if (mCurGuideData != null)
        {
            mCurGuideData = null;
        }
    }


    /// <summary>
    /// Callback from the NPC dialog that is used for avatar NPCs. The value 17 is
    /// FeedBackSysType.Store, so the dialog is closed before the store opens.
    /// </summary>
    private void OpenSystem()
    {
        if (mCurGuideData != null)
        {
            // 打开关闭主界面对话框
            if (mCurGuideData.guideTarget == 17)
            {
                RegionAPI.DlgClose(null);
            }
            Open((FeedBackSysType)mCurGuideData.guideTarget, mCurGuideData.parmValueList);
        }
    }

    /// <summary>
    /// 寻路到达以后检查
    /// </summary>
    /// <param name="data"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    public bool OnCellIdled(IRegionData data, IRegionData target)
    {
        if (data is RPlayerCell && mCurGuideData != null)
        {
            UnityEngine.Vector3 p1 = RegionAPI.GetPlayer().GetRoot().transform.position;
            UnityEngine.Vector3 p2 = target.GetRoot().transform.position;

            if (target is RNpcCell)
            {
                RNpcCell npc = (RNpcCell)target;
				
				NpcCsvCellType ntype = npc.GetNpcCsvCell().npcType;
				
				
				if(ntype == NpcCsvCellType.AvatarNpc)
				{
					//角色NPC特殊处理
					RegionAPI.DlgOpen(RegionAPI.GetPlayer(), target, OpenSystem);
                    return true;
				}
				
				
				Open((FeedBackSysType)mCurGuideData.guideTarget, mCurGuideData.parmValueList);
                GameSystem.GetInstance().GetWaySystem().StopWay();
                return true;
            }
        }
        return false;
    }

    public void OnCellIdled(IRegionData data, UnityEngine.Vector3 target)
    { }

    public bool OnCellSelected(IRegionData data)
    {
        return false;
    }
    public void OnCellCreate(IRegionData data)
    {

    }
    public void OnCellDestroy(IRegionData data)
    {

    }

    public void OnCellEnter(IRegionData data)
    {

    }
    public void OnCellQuit(IRegionData data)
    {

    }

    public void OnNavigateCancel(IRegionData data)
    {

    }
}
