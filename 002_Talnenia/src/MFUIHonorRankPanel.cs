/*
 * The honor rank panel has two tabs. The military tab holds a scrolling list of ranks, the
 * player's info page and three rewards, and the rank tab holds a leaderboard. Init builds a pool
 * of six row widgets cloned from a hidden template, shows the military tab and requests honor info
 * for honorRankMenuId. HonorSystem events, which arrive after the cache is updated, drive the
 * refreshes: 12801 refreshes everything, 12807 handles a promotion, 12809 handles a reward claim,
 * and 12803 and 12805 refresh the leaderboard. The scroll pan recycles pooled rows through its
 * enter and exit callbacks.
 */
using System;
using System.Collections.Generic;
using CommonUI;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Display;
using CommonUI.Loader;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Talnenia.Net;
using Game.Honor;
using Game.Honor.Entity;
public class MFUIHonorRankPanel:MFUIFormBase
{
    public enum TAB
    {
        Military = 0,
        Rank = 1,
    }
    /// <summary>
    /// PageCount is the size of the row pool. Page is the number of rows used as one screenful when
    /// positioning the scroll.
    /// </summary>
    private const int Military_PageCount = 6;
    private const int Military_Page = 5;

    private UERoot mRoot;
    private UEToggleButton btnMilitary;
    private UEToggleButton btnRank;
    /// <summary>
    /// SwitchTabClick walks these buttons and compares the TAB stored in each one's UserData.
    /// </summary>
    private List<UEToggleButton> btnTab = new List<UEToggleButton>();
    private UECanvas militarySingletion;
    private UEScrollPan militaryScrollPan;
    private UETextButton btnClose;
    private UECanvas CvsMilitary;

    private HonorSystem honorSystem;
    private TAB currentTab; 
    /// <summary>
    /// Holds the rows that are not on screen. OnEnterBounds takes rows from here and OnExitBounds
    /// returns them.
    /// </summary>
    private List<MilitarySingletion> militaryList;
    private List<MilitaryRankEntity> militaryListData;
    /// <summary>
    /// Filled from the first three entries of the cached rewardList.
    /// </summary>
    private RewardSingletion[] reward;
    private UIMilitaryTips militaryTips;
    private UIMilitaryPage militaryPage;
    private UIMilitaryRankPage militaryRankPage; 

    public MFUIHonorRankPanel():base()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/rongyu/junxian.gui.xml") as UERoot;
        this.AddChild(mRoot);

        addEventListener();
        FindCompment();
        Init();
    }
    protected override void OnPanelClose()
    {
        RegionAPI.DlgClose(null);
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_HonorRankPanel;
    }

    private void addEventListener()
    {
        GameSystem.GetInstance().GetHonorSystem().OnRecvMsgHandler += OnReceiveMsgProcess;
    }
    private void removeEventListener()
    {
        GameSystem.GetInstance().GetHonorSystem().OnRecvMsgHandler -= OnReceiveMsgProcess;
    }

    protected override void FindCompment()
    {
        //军衔
        btnMilitary = mRoot.GetUI("Tbtn_junxian") as UEToggleButton;
        btnTab.Add(btnMilitary);
        btnMilitary.UserData = TAB.Military;
        btnMilitary.OnTouchBegin = SwitchTabClick;

        btnRank = mRoot.GetUI("Tbtn_paihang") as UEToggleButton;
        btnTab.Add(btnRank);
        btnRank.UserData = TAB.Rank;
        btnRank.OnTouchBegin = SwitchTabClick;

        //军衔信息
        CvsMilitary = mRoot.GetUI("Cvs_junxian") as UECanvas;
        militarySingletion = mRoot.GetUI("Cvs_dangejunxian") as UECanvas;

        UECanvas info = mRoot.GetUI("Cvs_xinxi") as UECanvas;
        UECanvas rank = mRoot.GetUI("Cvs_paihang") as UECanvas;


        militaryPage = new UIMilitaryPage(info);
        //排名
        militaryRankPage = new UIMilitaryRankPage(rank);
        //tips提示
        militaryTips = new UIMilitaryTips();
          //奖励
        reward = new RewardSingletion[3]; 
        // The canvases are named with suffixes 1 to 3, and that same number goes to each widget.
        for (int i = 0; i < reward.Length; i++)
        {
            UECanvas cvs = mRoot.GetUI("Cvs_jiangli" + (i + 1)) as UECanvas;
            reward[i] = new RewardSingletion(cvs, i + 1);
        }
        //Close
        btnClose = mRoot.GetUI("btn_close") as UETextButton;
        btnClose.OnTouchClick = OnClose_Click;
        // FindCompment must run before Init, which uses this reference.
        honorSystem = GameSystem.GetInstance().GetHonorSystem();
    }

    public override void Init()
    {
        militarySingletion.Visible = false;
        // The pool is built only once, and the template itself stays hidden.
        if (militaryList == null)
        {
            militaryList = new List<MilitarySingletion>();
            for (int i = 0; i < Military_PageCount; i++)
            {
                MilitarySingletion entity = new MilitarySingletion(militarySingletion.Clone(), this);
                militaryList.Add(entity);
            }
        }
        SwitchPage(TAB.Military);
        // The reply arrives at OnReceiveMsgProcess as 12801.
        GameSystem.GetInstance().GetHonorSystem().requestHonorMilitary(honorSystem.honorRankMenuId);
    }

    //刷新军衔列表
    public void refreshMilitaryListData(bool bFirst)
    {
        // This needs honorMilitaryResponse to be set, which holds by the time 12801 or 12807
        // reaches this panel.
        militaryListData = honorSystem.honorMilitaryResponse.militaryList;
        // The scroll pan is set up lazily with one column and as many rows as the first list.
        // Later calls keep that row count.
        if (militaryScrollPan == null)
        {
            //军衔列表
            militaryScrollPan = mRoot.GetUI("Spn_huadong") as UEScrollPan;
            militaryScrollPan.OnChildEnterBounds = OnEnterBounds;
            militaryScrollPan.OnChildExitBounds = OnExitBounds;
            militaryScrollPan.Initialize(militarySingletion.Width, militarySingletion.Height, militaryListData.Count, 1);
        }
       
        int index = GetMilitaryIndex(honorSystem.honorMilitaryResponse.militaryRankId);
        // Starts the view at the player's rank unless too few rows follow it. For example, with 10
        // ranks and index 8, 8+4 > 10, so the view starts at 8-(5-(10-8)) = 5. With index 3 it
        // starts at 3. The first refresh passes false as the third argument and later refreshes
        // pass true.
        if (index + Military_Page - 1 <= militaryListData.Count)
        {
            militaryScrollPan.ShowAt(0, index, !bFirst);
        }
        else
        {
            militaryScrollPan.ShowAt(0, index - (Military_Page - (militaryListData.Count - index)), !bFirst);
        }
        SetMilitary();

        int openRankListLvl = honorSystem.honorMilitaryResponse.openRankListLvl;

        int roleLvl = GameData.Instance.m_Data_CharacterInfo.lvl;
        // The leaderboard tab appears only once the character level reaches openRankListLvl.
        if (roleLvl >= openRankListLvl)
        {
            btnRank.Visible = true;
        }
        else
        {
            btnRank.Visible = false;
        }
    }

    //奖励
    public void refreshReward()
    {
        // rewardList needs at least three entries. Every widget gets the same 1V1 win count.
        short num = honorSystem.honorMilitaryResponse.win1v1Num;
        List<DailyRewardEntity> rewardList = honorSystem.honorMilitaryResponse.rewardList;
        for (int i = 0; i < reward.Length; i++)
        {
            reward[i].setData(rewardList[i], num);
        }
    }

    /// <summary>
    /// gy is the row index. The first pooled row is filled with that row's data. The method returns
    /// null when the pool is empty or gy is past the data, so at most six rows exist at once.
    /// </summary>
    private DisplayNode OnEnterBounds(int gx, int gy)
    {
        if (militaryList.Count > 0 && gy < militaryListData.Count)
        {
            MilitarySingletion sub = militaryList[0];
            militaryList.RemoveAt(0);
            sub.setData(militaryListData[gy]);
            return sub;
        }
        return null;
    }

    private void OnExitBounds(int gx, int gy, DisplayNode obj)
    {
        MilitarySingletion sub = obj as MilitarySingletion;
        militaryList.Add(sub);
    }

    /// <summary>
    /// Returns 0 when the id is not found or no data is loaded, which puts the view at the top.
    /// </summary>
    private int GetMilitaryIndex(int militaryId)
    {
        if (militaryListData != null)
        {
            for (int i = 0; i < militaryListData.Count; i++)
            {
                if (militaryId == militaryListData[i].id)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Walks the scroll pan's first child, which contains the rows, and refreshes each visible row.
    /// It runs after ShowAt so newly placed rows are included.
    /// </summary>
    internal void SetMilitary()
    {
        if (militaryScrollPan != null)
        {
            DisplayNode data = militaryScrollPan.GetChildAt(0);
            for (int i = 0; i < data.NumChildren; i++)
            {
                MilitarySingletion sub = data.GetChildAt(i) as MilitarySingletion;
                sub.setMilitary();
            }
        }
    }

    //Tab 点击
    private void SwitchTabClick(DisplayNode sender)
    {
        // Clicking the active tab forces its button back to selected and does nothing more.
        UEToggleButton btn = sender as UEToggleButton;
        TAB type = (TAB)btn.UserData;
        //重点击
        if (currentTab == type)
        {
            btn.IsSelect = true;
            return;
        }
        currentTab = type;
        // Exactly one button ends selected, and only the matching page is switched.
        foreach (UEToggleButton tab in btnTab)
        {
            TAB key = (TAB)tab.UserData;
            if (currentTab == key)
            {
                tab.IsSelect = true;
                SwitchPage(key);
            }
            else
            {
                tab.IsSelect = false;
            }
        }
    }

    //界面切换
    private void SwitchPage(TAB tab)
    {
        // currentTab starts as Military (0), which matches the page Init shows.
        switch (tab)
        {
            case TAB.Military:
                {
                    CvsMilitary.Visible = true;
                    militaryRankPage.Visible = false;
                }
                break;
            case TAB.Rank:
                {
                    militaryRankPage.Visible = true;
                    // The leaderboard page is reset to TAB.None each time it is shown.
                    militaryRankPage.SwitchPage(UIMilitaryRankPage.TAB.None);
                    CvsMilitary.Visible = false;
                }
                break;
        }        
    }
    //Close
    private void OnClose_Click(DisplayNode sender)
    {
        CloseSelf();
    }

    public void OnReceiveMsgProcess(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case 12801:  //军衔
                {
                    // The full refresh positions the list first, then fills the info page and the
                    // rewards.
                    refreshMilitaryListData(true);
                    militaryPage.setData();
                    refreshReward();
                }
                break;
            case 12807:   //晋升
                {
                    militaryPage.setData();
                    refreshMilitaryListData(false);
                }
                break;
            case 12809:   //领取奖励
                {
                    refreshReward();
                }
                break;
            // Both leaderboard replies refresh the same scroll pan.
            case 12803:  //军衔排行
            case 12805:  //军衔周排行
                {
                    militaryRankPage.refreshScrollPan();
                }
                break;
        }        
    }

    /// <summary>
    /// Registers the name with the loader, then loads root + "/" + path + name + ".png". For
    /// example, path "icon/" and name "a" load root/icon/a.png, so path needs its trailing slash.
    /// </summary>
    public Image GetImage(string path, string name)
    {
        AbstractLoader loader = UIEditor.Instance.AddImage(name);
        string file = UIEditor.Instance.GetRoot() + "/" + path + name + ".png";

        Image image = loader.GetImage(file);
        return image;
    }

    //军衔详情
    public void openTips(MilitaryRankEntity entity)
    {
        if (militaryTips != null)
        {
            militaryTips.setData(entity);
            mRoot.AddChild(militaryTips);
        }
    }
    //关闭军衔详情
    public void closeTips()
    {
        if (militaryTips != null)
        {
            militaryTips.RemoveFromParent(false);
        }
    }

    /// <summary>
    /// Unsubscribes first so no message reaches a half-cleared panel.
    /// </summary>
    public override void Dispose()
    {
        removeEventListener();

        mRoot = null;
        btnMilitary = null;
        btnRank = null; 
        btnClose.OnTouchClick = null;
        btnClose = null;
        CvsMilitary = null;

        if (btnTab != null)
        {
            for (int i = 0; i < btnTab.Count; i++)
            {
                btnTab[i].OnTouchBegin = null;
                btnTab[i] = null;
            }
            btnTab.Clear();
            btnTab = null;
        }
        // Only rows currently in the pool are handled here. Rows on screen are children of the
        // scroll pan.
        for (int i = 0; i < militaryList.Count;i++ )
        {
            militaryList[i].RemoveFromParent(false);
            militaryList[i].Dispose();
            militaryList[i] = null;
        }
        if (militaryListData != null)
        {
            militaryListData.Clear();
            militaryListData = null;
        }
        if (reward != null)
        {
            for (int i = 0; i < reward.Length; i++)
            {
                reward[i].Dispose();
                reward[i] = null;
            }
            reward = null;
        }
        if (militaryTips != null)
        {
            militaryTips.RemoveFromParent(false);
            militaryTips.Dispose();
            militaryTips = null;
        }
        if (militaryPage != null)
        {
            militaryPage.Dispose();
            militaryPage = null;
        }
        if (militaryRankPage != null)
        {
            militaryRankPage.Dispose();
            militaryRankPage = null;
        }
        if (militarySingletion != null)
        {
            militarySingletion.RemoveFromParent(false);
            militarySingletion.Dispose();
            militarySingletion = null;
        }
        if (militaryScrollPan != null)
        {
            militaryScrollPan.RemoveFromParent(false);
            militaryScrollPan.Dispose();
            militaryScrollPan = null;
        }
        honorSystem = null;

        base.Dispose();
    }
}
