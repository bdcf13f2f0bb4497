/*
 * Builds the team sidebar from a GUI XML layout: one row per team member, plus a prompt with
 * invite and apply buttons and a count of pending prompts. The constructor loads the layout and
 * then runs Init, which looks up the named controls and hides the template row. AddTeam clones
 * that template for each member and stacks the clones, and DeleteTeam removes them all.
 * ShowApplyMark adds a pending prompt and starts a one-second tick in Update. A prompt is removed
 * every 60 ticks, or when the player clicks a prompt button, and SetTeamNum keeps the label and
 * buttons in step with the count. Clicking a row hands that member to TeamSystem, which opens a
 * menu chosen by captaincy and by whether the row is the local player.
 */
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Talnenia.Net;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Action;


public class MFUITeamPanel : MFUIFormBase
{
    private UERoot mRoot;

    public UECanvas mTeamList;

    public UECanvas mTeamPrompt;

    private UECanvas mTeamCanvas;

    private UELabel mTeamLv;

    private UELabel mTeamName;

    private UEImageBox mTeamProf;

    private UEImageBox mTeamTag;

    private UETextButton mApply;

    private UETextButton mInvite;

    private TeamSystem mSystem;

    private MFUIMenuPanel menu;

    private List<UECanvas> m_TeamList = new List<UECanvas>();

    private int mTeamNum;

    /// <summary>
    /// Whole-interval tick counter used by TimeTick, unlike the float timestamp mlastTime below.
    /// </summary>
    private int mLastTime;

    private bool mBeginCount;

    /// <summary>
    /// Real time at the last counted tick, compared with mUpdateInterval in TimeTick.
    /// </summary>
    private float mlastTime;

    /// <summary>
    /// Seconds per tick, so 60 ticks make about one minute.
    /// </summary>
    private float mUpdateInterval = 1.0f;

    public MFUITeamPanel()
    {
        TouchStopHere = false;
        LoadFile();
    }

    private void LoadFile()
    {
        // Init reads every control from mRoot, so the layout must be created and attached before
        // Init runs.
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUI/UI_zhuUI_L_C.gui.xml") as UERoot;
        AddChild(mRoot);

        Init();
    }

    public override void Init()
    {
        mTeamList = mRoot.GetUI("TeamList") as UECanvas;
        // Template row: it stays hidden and only its clones are shown in the list.
        mTeamCanvas = mRoot.GetUI("Cvs_chengyuan") as UECanvas;
        mTeamPrompt = mRoot.GetUI("Cvs_tishi") as UECanvas;
        mInvite = mTeamPrompt.GetUI("Btn_yaoqing") as UETextButton;
        mApply = mTeamPrompt.GetUI("Btn_shenqing") as UETextButton;
        mInvite.OnTouchClick = OnClickPrompt;
        mApply.OnTouchClick = OnClickPrompt;

        mTeamCanvas.Visible = false;

        // Cached here, but the click handlers fetch TeamSystem again on each call.
        mSystem = GameSystem.GetGameSystem<TeamSystem>();
    }

    public override void UnInit()
    {
        // Only detaches the panel; the references stay until Dispose.
        RemoveFromParent(false);
    }

    public override void Dispose()
    {
        mTeamList = null;
        mTeamPrompt = null;
        mTeamCanvas = null;
        mTeamLv = null;
        mTeamName = null;
        mTeamProf = null;
        mTeamTag = null;
        mApply = null;
        mInvite = null;

        if (m_TeamList != null)
        {
            // Each cloned row is detached from mTeamList before the list is cleared and dropped.
            for (int i = 0; i < m_TeamList.Count; i++)
            {
                m_TeamList[i].RemoveFromParent(false);
            }

            m_TeamList.Clear();
            m_TeamList = null;
        }

        base.Dispose();
    }

    public void AddTeam(TeamInfo info)
    {
        // Dispose nulls the template, so rows added after Dispose are silently ignored.
        if (mTeamCanvas == null)
        {
            return;
        }

        // Each member gets its own copy of the template, filled in below.
        UECanvas cvs = mTeamCanvas.Clone() as UECanvas;
        cvs.Visible = true;
        // Rows stack by insertion count: with 2 rows already present and a row height of 40, the
        // new row goes at Y = 80. The offset restarts at 0 only after DeleteTeam empties the list.
        cvs.Y = cvs.Height * m_TeamList.Count;
        (cvs.GetUI("dy_dengji") as UELabel).Text = "LV." + info.roleLV;
        (cvs.GetUI("dy_name") as UELabel).Text = info.roleName;
        // Only type 1 shows the dy_duizhang mark; every other type hides it.
        if(info.type == 1)
        {
            cvs.GetUI("dy_duizhang").Visible = true;
        }
        else
        {
            cvs.GetUI("dy_duizhang").Visible = false;
        }
        // dy_lixian is hidden by default and shown only when online is 2.
        cvs.GetUI("dy_lixian").Visible = false;
        if (info.online == 2)
        {
            cvs.GetUI("dy_lixian").Visible = true;
        }
        string name = string.Empty;
        // prof 1 selects img_zyicon_000; any other value selects img_zyicon_001.
        if(info.prof == 1)
        {
            name = "img_zyicon_000";
        }
        else
        {
            name = "img_zyicon_001";
        }
        // If the image cannot be created, the row keeps whatever icon the template had.
        Image img = MFUICommon.CreateImage(name, "/static/", ".png");
        if (img != null)
        {
            (cvs.GetUI("dy_zhiye") as UEImageBox).SetImage(img);
        }
        // OnClickTeam reads the member back from UserData, so this must be a TeamInfo.
        cvs.UserData = (object)info;
        cvs.OnTouchClick = OnClickTeam;
        mTeamList.AddChild(cvs);
        m_TeamList.Add(cvs);
    }

    public void DeleteTeam()
    {
        // Removes every row, so the next AddTeam starts again at Y = 0.
        for (int i = 0; i < m_TeamList.Count; i++)
        {
            m_TeamList[i].RemoveFromParent(false);
        }
        m_TeamList.Clear();
    }

    private void OnClickTeam(DisplayNode sender)
    {
        // Row clicks do nothing during a battle.
        if (RegionAPI.IsBattle())
        {
            return;
        }
        TeamInfo info = (TeamInfo)(sender as UECanvas).UserData;
        TeamSystem system = GameSystem.GetGameSystem<TeamSystem>();
        // The selected member is stored on TeamSystem before the menu is opened.
        system.roleId = info.roleId;
        system.roleName = info.roleName;

        // There are four menu types: captain or member, crossed with whether the clicked row's
        // roleId equals the local character's roleID.
        if (system.mTeamLogicPanel.isCaptain)
        {
            if (info.roleId == GameData.Instance.m_Data_CharacterInfo.roleID)
            {
                system.mTeamLogicPanel.SetMenu(TeamSystem.TEAMMEUN_TYPE.CAPTAIN_CLICK_SELF);
            }
            else
            {
                system.mTeamLogicPanel.SetMenu(TeamSystem.TEAMMEUN_TYPE.CAPTAIN_CLICK_TEAM);
            }
        }
        else
        {
            if (info.roleId == GameData.Instance.m_Data_CharacterInfo.roleID)
            {
                system.mTeamLogicPanel.SetMenu(TeamSystem.TEAMMEUN_TYPE.TEAM_CLICK_SELF);
            }
            else
            {
                system.mTeamLogicPanel.SetMenu(TeamSystem.TEAMMEUN_TYPE.TEAM_CLICK_TEAM);
            }
        }
    }

    private void OnClickPrompt(DisplayNode sender)
    {
        // If no prompt is pending, the buttons are hidden, but the count is still decremented
        // below.
        if (mTeamNum < 1)
        {
            mInvite.Visible = false;
            mApply.Visible = false;
        }
        TeamSystem system = GameSystem.GetGameSystem<TeamSystem>();
        system.ShowApplyPrompt();
        // One prompt is consumed per click: a count of 1 becomes 0, and SetTeamNum(0) hides both
        // buttons and stops the countdown.
        mTeamNum--;
        SetTeamNum(mTeamNum);
    }

    public void ShowApplyMark(byte type)
    {
        // Type 3 shows only the apply button; any other type shows only the invite button.
        if(type == 3)
        {
            mInvite.Visible = false;
            mApply.Visible = true;
        }
        else
        {
            mInvite.Visible = true;
            mApply.Visible = false;
        }
        // Each call adds one pending prompt. mLastTime is not reset here, so the countdown already
        // in progress carries on.
        mTeamNum++;
        SetTeamNum(mTeamNum);
        mBeginCount = true;
    }

    protected override void Update(float delatTime)
    {
        TimeTick();
    }

    private void TimeTick()
    { 
        if(mBeginCount)
        {
            float time = Time.realtimeSinceStartup;
            // realtimeSinceStartup is not scaled by Time.timeScale, so ticks keep counting when
            // the game speed changes.
            if (time > mlastTime + mUpdateInterval)
            {
                mLastTime++;
                // After 60 ticks (about a minute) one pending prompt expires, and TeamSystem is
                // told to clear a prompt.
                if (mLastTime == 60)
                {
                    mLastTime = 0;
                    if (mTeamNum > 0)
                    {
                        mTeamNum--;
                        SetTeamNum(mTeamNum);
                        TeamSystem system = GameSystem.GetGameSystem<TeamSystem>();
                        system.ClearPrompt();
                    }
                }
                // The timestamp is set to the current time, not advanced by one interval, so a
                // slow frame does not cause catch-up ticks.
                mlastTime = time;
            }
        }
    }

    private void SetTeamNum(int num)
    {
        if (num > 0)
        { 
            // The number label appears only for 2 or more: 3 shows "3", 1 hides the label, and 0
            // or less takes the else branch.
            if(num > 1)
            {
                mTeamPrompt.GetUI("shuliang").Visible = true;
                (mTeamPrompt.GetUI("shuliang") as UELabel).Text = string.Empty + num;
            }
            else
            {
                mTeamPrompt.GetUI("shuliang").Visible = false;
            }
        }
        else
        {
            // With no pending prompts, both buttons are hidden and the countdown stops until
            // ShowApplyMark runs again.
            mInvite.Visible = false;
            mApply.Visible = false;
            mBeginCount = false;
            mTeamPrompt.GetUI("shuliang").Visible = false;
        }
    }
}
