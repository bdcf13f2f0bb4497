/*
 * Drives the PVE flow between the network and the battle-select UI. The Request methods send
 * protocols and keep the context that the matching responses do not carry: task chapter and level,
 * requested chapter, and star, sweep and buy targets. The Handle/Hander methods apply each
 * response to the shared BSD_PVE model and then to mUI. InitUI must run before InitData and before
 * any response arrives, since both reach into mUI. A chapter list can chain into a level list
 * request, so a task route reaches a chapter's levels in two round trips.
 */
using Talnenia.Net;
using CommonUI.Node;

public class BSS_PVE : BSS_Mgr
{

    /// <summary>
    /// Error message id that gets a confirm button leading to the button_spShop function instead of
    /// a plain prompt.
    /// </summary>
    public const int TILITIP = 60301003; //体力不足
    public const int CISHUTIP = 60309015;  //次数不足 

    private BSD_PVE mData;
    private MFUIBattleSelect_PVE mUI;
    /// <summary>
    /// Target chapter, level and type from a task or max-chapter request; HandleChapterList and
    /// HandleLevelList read them once the chapter list arrives.
    /// </summary>
    private int mTaskChapterId;
    private int mTaskLevelId;
    private BSD_PVE_Enum.LevelType mTaskChapterType;
    /// <summary>
    /// Chapter and type of the last level list request, passed to mUI.InitLv2 by HandleLevelList.
    /// </summary>
    private int mRequestChapterId;
    private BSD_PVE_Enum.LevelType mRequestChapterType;

    /// <summary>
    /// Star request arguments kept for HanderDoStar, whose response carries only a message.
    /// </summary>
    private int mStarChapter;
    private byte mStarType;
    private short mStarNum;

    /// <summary>
    /// Level of the last buy request, applied by HanderBuy.
    /// </summary>
    private int mBuyLevel;

    /// <summary>
    /// Level of the last sweep request, applied by HanderSweep.
    /// </summary>
    private int mSweepLevel;

    /// <summary>
    /// Set by RequestMaxChapter and cleared by the next successful chapter list, which then picks
    /// the current chapter from the model.
    /// </summary>
    private bool IsMax = false;

    public BSS_PVE()
    {
        mData = new BSD_PVE();
    }

    public void InitUI(MFUIBattleSelectPanel ui)
    {
        mUI = ui as MFUIBattleSelect_PVE;
    }

    public void InitData()
    {
        // Each call adds one more ExitMatch handler to the PVP exit-match event.
        mUI.InitLv1(mData);
        GameSystem.GetGameSystem<PVPSystem>().OnExitMatch += ExitMatch;
    }

    public void RequestMaxChapter(int id,BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        // Chapter and level are passed as 0, so HandleChapterList opens the panel at once and
        // picks the chapter itself.
        IsMax = true;
        RequestNpcChapter(id, 0, 0,type);
    }

    /// <summary>
    /// 请求章节列表
    /// </summary>
    public void RequestNpcChapter(int id,int chapterId = 0,int levelId = 0,BSD_PVE_Enum.LevelType type = BSD_PVE_Enum.LevelType.PuTong)
    {
        BSS_PVE_Request_ChapterNPC data = new BSS_PVE_Request_ChapterNPC();
        data.NpcId = id;
        NetModule.SendProtocol(data);

        // Kept so HandleChapterList and HandleLevelList know where a task route should lead.
        mTaskChapterId = chapterId;
        mTaskChapterType = type;
        mTaskLevelId = levelId;
    }

    public void RequestLevelList(int id, BSD_PVE_Enum.LevelType type)
    {
        BSS_PVE_Request_LevelList data = new BSS_PVE_Request_LevelList();
        data.ChapterId = id;
        data.ChapterType = (byte)type;
        NetModule.SendProtocol(data);

        // Kept for HandleLevelList, which hands these values to the UI.
        mRequestChapterId = id;
        mRequestChapterType = type;
    }

    public void RequestLevelInfo(int chapter,int level)
    {
        BSS_PVE_Request_LevelInfo data = new BSS_PVE_Request_LevelInfo();
        data.ChapterId = chapter;
        data.LevelId = level;
        NetModule.SendProtocol(data);
    }

    public void RequestLevelIn(int chapter,int level)
    {
        BSS_PVE_Request_LevelIn data = new BSS_PVE_Request_LevelIn();
        data.ChapterId = chapter;
        data.LevelId = level;
        data.InStep = 0;
        NetModule.SendProtocol(data);
        // Saved so ExitMatch can resend the same entry request with InStep 1.
        reqChapterId = chapter;
        reqLevelId = level;
    }

    private void ExitMatch(Message msg)
    {
        // Hides the loading overlay while the prompt waits for the player; confirming sends the
        // second entry step for the saved chapter and level and shows loading again.
        MFUIAlertManager.ShowLoadings(false, false, 10.0f);
        HerosPrompt.Prompt(msg, delegate(MFUIAlertViewNew clickOk)
        {
            BSS_PVE_Request_LevelIn data = new BSS_PVE_Request_LevelIn();
            data.ChapterId = reqChapterId;
            data.LevelId = reqLevelId;
            data.InStep = 1;
            NetModule.SendProtocol(data);
            MFUIAlertManager.ShowLoadings(true, false, 10.0f);

        }, null, false);
    }

    public void RequestDoStar(int chapter,byte type,short star)
    {
        mStarChapter = chapter;
        mStarType = type;
        mStarNum = star;
        BSS_PVE_Request_DoStar data = new BSS_PVE_Request_DoStar();
        data.ChapterId = chapter;
        data.ChapterType = type;
        data.ChapterStar = star;
        NetModule.SendProtocol(data);
    }

    public void RequestSweep(int chapter,int level,short num)
    {
        mSweepLevel = level;
        BSS_PVE_Request_Sweep data = new BSS_PVE_Request_Sweep();
        data.ChapterId = chapter;
        data.LevelId = level;
        data.SweepCount = num;
        NetModule.SendProtocol(data);
    } 

    public void RequestBuy(int chapter,int level)
    {
        mBuyLevel = level;
        BSS_PVE_Request_Buy data = new BSS_PVE_Request_Buy();
        data.LevelId = level;
        NetModule.SendProtocol(data);
    }

    public void HandleChapterList(BSS_PVE_Response_ChapterList chapters)
    {
        if (chapters.Success)
        {
            mData.InitChapter(chapters);
            // A task route with a level id waits for HandleLevelList to open the panel.
            if (mTaskLevelId == 0)
            {
                MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_FBPanel);
            }
            
            if (IsMax)
            {
                IsMax = false;
                // Replaces the requested chapter with the model's current chapter of the requested
                // type.
                if (mTaskChapterType == BSD_PVE_Enum.LevelType.JingYing)
                {
                    mTaskChapterId = mData.CurrateJingYing;
                }
                else
                {
                    mTaskChapterId = mData.CurrateChapter;
                }
                RequestLevelList(mTaskChapterId, mTaskChapterType);
            }

            // A positive task chapter is followed only when the model reports it open.
            if (mTaskChapterId > 0 && mData.IsChapterOpen(mTaskChapterId))
            {
                RequestLevelList(mTaskChapterId, mTaskChapterType);
            }
        }
        else
        {
            HerosPrompt.Prompt(chapters.msgData, null, null, false);
        }
    }

    public void HandleLevelList(BSS_PVE_Response_LevelList levels)
    {
        if (levels.Success)
        {
            mData.InitLevel(levels);
            // Consumes the task level once: mData marks it, and zeroing it keeps later level lists
            // from reopening the panel.
            if (mTaskLevelId > 0)
            {
                mData.InitTask(mTaskLevelId);
                mTaskLevelId = 0;
                MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_FBPanel);
            }

            mUI.InitLv2(mData, mRequestChapterId, mRequestChapterType);
        }
        else
        {
            HerosPrompt.Prompt(levels.msgData, null, null, false);
        }
    }

    public void HanderLevelInfo(BSS_PVE_Response_LevelInfo level)
    {
        if (level.Success)
        {
            mData.InitLevel(level);
            
            mUI.InitLv3(mData, level.LevelId);
        }
        else
        {
            HerosPrompt.Prompt(level.msgData, null, null, false);
        }
    }

    public void HanderLevelIn(BSS_PVE_Response_LevelIn level)
    {
        if (level.Success)
        {
            mUI.OnGoIn();
        }
        else
        {
            if (level.msgData.id == TILITIP)
            {
                // A low-stamina failure gets OnBtnConfirm, so confirming opens the shop function;
                // other errors show a plain prompt.
                HerosPrompt.Prompt(level.msgData,OnBtnConfirm, null, false);
            }
            else
            {
                HerosPrompt.Prompt(level.msgData, null, null, false);
            }
        }
    }

    public void HanderStarState(BSS_PVE_Response_BaoXiang star)
    {
        if (star.Success)
        {
            mData.InitStar(star);
            
            mUI.InitStar();
        }
        else
        {
            HerosPrompt.Prompt(star.msgData, null, null, false);
        }
    }

    public void HanderDoStar(BSS_PVE_Response_DoStar star)
    {
        if (star.Success)
        {
            // Uses the values saved in RequestDoStar for both the model and the UI.
            mData.UpdateStar(mStarChapter,mStarType,mStarNum);
            mUI.UpdateStar(mStarChapter, mStarType, mStarNum);
        }
        else
        {
            HerosPrompt.Prompt(star.msgData, null, null, false);
        }
    }

    public void HanderSweep(BSS_PVE_Response_Sweep sweep)
    {
        if (sweep.Success)
        {
            // Uses the level saved in RequestSweep with the count the server returned.
            mData.UpdateLevelSweep(mSweepLevel, sweep.SweepCount);
            mUI.ResponseSweep(sweep);
        }
        else
        {
            if (sweep.msgData.id == TILITIP)
            {
                HerosPrompt.Prompt(sweep.msgData, OnBtnConfirm, null, false);
            }
            else
            {
                HerosPrompt.Prompt(sweep.msgData, null, null, false);
            }
        }
    }

    /// <summary>
    /// Looks up the "button_spShop" open-function cell and opens that system.
    /// </summary>
    private void OnBtnConfirm(DisplayNode sender)
    {
        RegionUISystem sys = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = sys.GetCell("button_spShop");
        sys.OpenSys(cell);
    }

    public void HanderBuy(BSS_PVE_Response_Buy buy)
    {
        // The message is shown before the buy outcome is checked.
        HerosPrompt.Prompt(buy.msgData, null, null, false);
        if (buy.Success && buy.LevelType == 1 || buy.LevelType == 2)
        {
            mData.UpdateLevelBuy(mBuyLevel);
            mUI.ResponseBuy();
        }
    }

    private int reqChapterId;
    private int reqLevelId;
}
