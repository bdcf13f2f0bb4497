/*
 * Shows the teammate panel of the battle screen: a hidden template canvas is cloned once per
 * teammate and stacked in a list. mTeamInfoList and mTeamCvsList are parallel, so index i in one
 * matches index i in the other, and AddTeam appends to both together. Update refreshes every
 * health gauge on each frame while teammates exist, and about once per real-time second it counts
 * down the chat bubbles. AddTeamChat opens a bubble with a three-second timer that the countdown
 * later closes.
 */
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Action;
using CommonAI;

public class MFUIBattleLT : MFUIFormBase
{
    private UERoot mRoot;

    private UECanvas mTeamCvs;
    private List<UECanvas> mTeamCvsList = new List<UECanvas>();
    private List<UnitCell> mTeamInfoList = new List<UnitCell>();

    private List<TeamChatInfo> mTeamChatList = new List<TeamChatInfo>();
    /// <summary>
    /// Set to false once the countdown finds no pending bubbles, and set back to true by
    /// AddTeamChat.
    /// </summary>
    private bool mBeginCount = true;//开始倒数成员气泡聊天框
    private float mUpdateInterval = 1.0f;
    private float mlastTime = 0;

    public MFUIBattleLT(int index)
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanzhong/UI_LtType0" + index + ".gui.xml");

        this.AddChild(mRoot);
        // Lets touches pass through the panel to whatever lies beneath it.
        mRoot.TouchPassHere = true;
        this.TouchPassHere = true;

        mRoot.X -= MFUISystem.UIStage.StageOffsetX;
        mRoot.Y -= MFUISystem.UIStage.StageOffsetY;

        Init();
    }

    public override void Init()
    {
        // This canvas is only a template for AddTeam to clone, so it is kept hidden.
        mTeamCvs = mRoot.GetUI("Cvs_chengyuan") as UECanvas;
        mTeamCvs.Visible = false;
    }

    public override void Dispose()
    {
        mTeamInfoList.Clear();
        mTeamChatList.Clear();
        mTeamCvs = null;
        // Detaches and disposes each cloned teammate canvas, because each clone was added to the
        // layout's TeamList canvas.
        for (int i = 0; i < mTeamCvsList.Count; i++) {
            mTeamCvsList[i].RemoveFromParent(false);
            mTeamCvsList[i].Dispose();
        }
        mTeamCvsList.Clear();

        base.Dispose();
    }
    protected override void Update(float delatTime)
    {
        if (mBeginCount)
        {
            // Uses real time since startup, so the countdown ignores Unity's time scale; because
            // mlastTime starts at 0, the first tick comes on the first frame after one second
            // since startup.
            float now = Time.realtimeSinceStartup;
            if (now > mlastTime + mUpdateInterval)
            {
                UpdateTeamChatCd();

                mlastTime = now;
            }
        }
        if (mTeamInfoList.Count > 0)
        {
            UpdateTeamHp();
        }
    }

    #region 队友聊天条
    /// <summary>
    /// 队友对话
    /// </summary>
    public void AddTeamChat(string name,string str)
    {
        // The name is compared with the teammate's PlayerUUID, so callers pass the UUID here.
        TeamChatInfo tinfo = new TeamChatInfo();
        tinfo.name = name;
        tinfo.cd = 3;//3秒
        tinfo.str = str;

        SetTeamChatContents(name, str);

        mBeginCount = true;
        // A new message from the same sender replaces the pending entry, so its timer restarts at
        // 3.
        for (int i = 0; i < mTeamChatList.Count; i++)
        {
            if (mTeamChatList[i].name == name)
            {
                mTeamChatList[i] = tinfo;
                return;
            }
        }
        mTeamChatList.Add(tinfo);
    }
    private void SetTeamChatContents(string id,string str)
    {
        for (int i = 0; i < mTeamInfoList.Count; i++)
        {
            if (mTeamInfoList[i].netData.PlayerUUID == id)
            {
                UECanvas cvs = mTeamCvsList[i].GetUI("Cvs_talk") as UECanvas;
                cvs.Visible = true;

                // Sets the bubble's scroll rectangle to the canvas's own width and height.
                cvs.ScrollRect = new Rectangle2D(cvs.Width, cvs.Height);
                UETextBox tb = cvs.GetUI("talk_neirong") as UETextBox;
                tb.Text = str;
            }
        }
    }
    /// <summary>
    /// 更新聊天信息，减时间
    /// </summary>
    private void UpdateTeamChatCd()
    {
        // The check runs before the loop, so ticking stops on the first tick after the last bubble
        // is removed.
        if (mTeamChatList.Count == 0)
        {
            mBeginCount = false;
        }

        for (int i = 0; i < mTeamChatList.Count; i++)
        {
            mTeamChatList[i].cd--;

            // With one tick per second, a cd of 3 becomes 2, then 1, then 0, so the bubble is
            // hidden on the third tick.
            if (mTeamChatList[i].cd == 0)
            {
                HideTeamChat(mTeamChatList[i].name);
                mTeamChatList.RemoveAt(i);
                // Steps back so that the entry shifted into slot i is not skipped.
                i--;
            }
        }
    }
    /// <summary>
    /// 隐藏聊天框
    /// </summary>
    private void HideTeamChat(string name)
    {
        for (int i = 0; i < mTeamInfoList.Count; i++)
        {
            if (mTeamInfoList[i].netData.PlayerUUID == name)
            {
                UECanvas cvs = mTeamCvsList[i].GetUI("Cvs_talk") as UECanvas;
                cvs.Visible = false;
            }
        }
    }
    #endregion
    #region 队友列表
    /// <summary>
    /// 通过队友唯一ID获取信息
    /// </summary>
    private UnitCell GetTeamInfo(string id)
    {
        for (int i = 0; i < mTeamInfoList.Count; i++)
        {
            if (mTeamInfoList[i].netData.PlayerUUID == id)
            {
                return mTeamInfoList[i];
            }
        }

        // Returns null when no teammate has that UUID.
        return null;
    }
    public void AddTeam(UnitCell info)
    {
        UECanvas CvsParent = mRoot.GetUI("TeamList") as UECanvas;

        // Each teammate gets its own clone, with its chat bubble hidden until AddTeamChat shows
        // it.
        UECanvas cvs = mTeamCvs.Clone() as UECanvas;
        cvs.Visible = true;
        cvs.GetUI("Cvs_talk").Visible = false;

        SetTeamProf(cvs, info.netData.UnitProf);
        SetTeamName(cvs, info.netData.UnitName);
        SetTeamLv(cvs, info.netData.UnitLvl);
        // The info is added here and the canvas below, keeping both lists index-aligned.
        mTeamInfoList.Add(info);

        CvsParent.AddChild(cvs);
        mTeamCvsList.Add(cvs);

        SetTeamListPos();

        UpdateTeamHp();
    }
    /// <summary>
    /// 队友——职业
    /// </summary>
    private void SetTeamProf(UECanvas cvs, byte prof)
    {
        UEImageBox imgBox = cvs.GetUI("dy_zhiye") as UEImageBox;

        // A prof of 1 gets the sword icon, and any other value gets the archer icon.
        if (prof == 1)
        {
            Image img = MFUICommon.CreateImage("img_jobsword", "/dynamic/zhandou/", ".png");
            imgBox.SetImage(img, null);
        }
        else
        {
            Image img = MFUICommon.CreateImage("img_jobarcher", "/dynamic/zhandou/", ".png");
            imgBox.SetImage(img, null);
        }

    }
    /// <summary>
    /// 队友——等级
    /// </summary>
    private void SetTeamLv(UECanvas cvs, int lv)
    {
        UELabel lb= cvs.GetUI("dy_dengji") as UELabel;
        // For example, level 35 shows "LV.35".
        lb.Text = "LV." + lv;
    }
    /// <summary>
    /// 队友——名字
    /// </summary>
    private void SetTeamName(UECanvas cvs, string name)
    {
        UELabel lb = cvs.GetUI("dy_name") as UELabel;
        lb.Text = name;
    }
    /// <summary>
    /// 队友——血量
    /// </summary>
    public void SetTeamHp(int id, float curBlood,float totalBlood)
    {
        for (int i = 0; i < mTeamInfoList.Count; i++)
        {
            // Matches by the numeric ID, not by PlayerUUID; for example, 50 of 200 sets the gauge
            // to 0.25, and the result is clamped to the range 0 to 1.
            if (mTeamInfoList[i].ID == id)
            {
                UEGauge gauge = (UEGauge)mTeamCvsList[i].GetUI("duiyou_hp");
                gauge.Percent = Mathf.Clamp01(curBlood / totalBlood);
            }
        }
    }
    private void UpdateTeamHp()
    {
        for (int i = 0; i < mTeamInfoList.Count; i++)
        {
            // Runs on every frame while teammates exist and reads the health values stored on each
            // UnitCell.
            UEGauge gauge = (UEGauge)mTeamCvsList[i].GetUI("duiyou_hp");
            gauge.Percent = Mathf.Clamp01(mTeamInfoList[i].CurBlood / mTeamInfoList[i].TotalBlood);
        }
    }
    private void SetTeamListPos()
    {
        for (int i = 0; i < mTeamCvsList.Count; i++)
        {
            // Stacks the rows by their own height; with a height of 60, the rows sit at 0, 60 and
            // 120.
            mTeamCvsList[i].Y = mTeamCvsList[i].Height * i;
        }
    }
    #endregion
}
