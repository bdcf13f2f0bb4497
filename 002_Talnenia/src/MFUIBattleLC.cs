/*
 * Builds one battle info panel from a layout file chosen by an index from 1 to 5, then caches only
 * the labels that this layout type uses. Each public setter belongs to one type, and it assumes
 * the form was built with that type's index, because the fields of the other types stay null or
 * empty. The type 2 setters switch between two display states, current wave and next-wave
 * countdown, that share the same two number labels. The form and its root are created with Enable
 * set to false and are offset by the stage offset.
 */
using System;
using UnityEngine;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Action;
using CommonAI;
using System.Collections.Generic;
using Talnenia.Net;

public class MFUIBattleLC : MFUIFormBase
{
    private UERoot mRoot;

    private UELabel mCurWaveLb;
    private UELabel mSurplusEnemyLb;
    private UELabel mNextWaveLb;
    private UELabel mCountdownLb;

    private UELabel mNum1Lb;
    private UELabel mNum2Lb;

    private int mNextWaveNum = 0;

    #region 类型4的组件
    private UELabel mLevelNameLb;   //当前的副本名称
    private UELabel mTimeLb;        //当前存活的时间
    private UELabel mWaveLb;        //当前生物的波次
    
    #endregion
    #region 类型5的组件
    private List<UELabel> mTaskList = new List<UELabel>();
    private UELabel mSelfRankLb;    //个人的排名
    private UELabel mSelfHurtLb;    //个人的伤害
    private UELabel mWarRoleNumLb;  //参与人数
    #endregion

    private List<UELabel> mMurlocsList = new List<UELabel>();
    private List<UELabel> mNameList = new List<UELabel>();
    private List<UELabel> mHurtList = new List<UELabel>();
    /// <summary>
    /// For example, index 3 loads "UI_LcType03.gui.xml"; the index must be a single digit for the
    /// path to match the "0" prefix.
    /// </summary>
    public MFUIBattleLC(int index)
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanzhong/UI_LcType0" + index + ".gui.xml");
        this.AddChild(mRoot);
        // Disables input on both the root and the form.
        mRoot.Enable = false;
        this.Enable = false;

        // Subtracts the stage offset so the layout lines up with the stage origin.
        mRoot.X -= MFUISystem.UIStage.StageOffsetX;
        mRoot.Y -= MFUISystem.UIStage.StageOffsetY;

        Init(index);
    }

    public void Init(int index)
    {
        // An index outside 1 to 5 matches no case, so no labels are cached and only SetTaskText
        // and SetMurlocsNum can be called without touching a null field.
        switch (index)
        {
            case 1:
                InitType1();
                break;
            case 2:
                InitType2();
                break;
            case 3:
                InitType3();
                break;
            case 4:
                InitType4();
                break;
            case 5:
                InitType5();
                break;
        }
    }

    /// <summary>
    /// Clears the task and small-monster lists and drops the type 2 label references before the
    /// base form disposes itself.
    /// </summary>
    public override void Dispose()
    {
        mTaskList.Clear();
        mMurlocsList.Clear();
        mCurWaveLb = null;
        mSurplusEnemyLb = null;
        mNextWaveLb = null;
        mCountdownLb = null;
        mNum1Lb = null;
        mNum2Lb = null;

        base.Dispose();
    }

    #region 类型1：事件和条件信息
    private void InitType1()
    {
        UELabel finger1Lb = mRoot.GetUI("Txt_shijian1") as UELabel;
        UELabel finger2Lb = mRoot.GetUI("Txt_shijian2") as UELabel;
        UELabel finger3Lb = mRoot.GetUI("Txt_shijian3") as UELabel;
        
        UELabel rankLb = mRoot.GetUI("Txt_tiaojian") as UELabel;
        // The insertion order fixes the SetTaskText indices: 0 to 2 are the three event lines and
        // 3 is the condition line.
        mTaskList.Add(finger1Lb);
        mTaskList.Add(finger2Lb);
        mTaskList.Add(finger3Lb);
        mTaskList.Add(rankLb);

        //区分组队和个人
        UELabel teamLb = mRoot.GetUI("Txt_biaoti1") as UELabel;
        UEImageBox teamBgImg = mRoot.GetUI("Img_bg1") as UEImageBox;
        UELabel persionLb = mRoot.GetUI("Txt_biaoti2") as UELabel;
        // The team title and its background are hidden for every battle type other than ZuDui, and
        // the personal title is left as the layout has it.
        if (BattleAPI.CsvType != BattleEnum.BattleType.ZuDui)
        {
            teamLb.Visible = false;
            teamBgImg.Visible = false;
        }
    }
    #endregion

    #region 类型2：波数信息
    private void InitType2()
    {
        mCurWaveLb = mRoot.GetUI("Txt_dangqian") as UELabel;
        mSurplusEnemyLb = mRoot.GetUI("Txt_shengyu") as UELabel;
        mNextWaveLb = mRoot.GetUI("Txt_xiaci") as UELabel;
        mCountdownLb = mRoot.GetUI("Txt_daojishi") as UELabel;
        // The two number labels are shared: SetWaveNum and SetEnemyNum write the wave and the
        // enemy count into them, while SetNextNumAndTime writes the next wave and the seconds.
        mNum1Lb = mRoot.GetUI("number_dangqian") as UELabel;
        mNum2Lb = mRoot.GetUI("number_shengyu") as UELabel;

    }
    #endregion

    #region 类型3：小怪信息
    private void InitType3()
    {
        // Builds the names "Txt_10470001" to "Txt_10470004"; SetMurlocsNum finds the same labels
        // by building "Txt_" plus the id, so id 10470001 matches the first one.
        for (int i = 1; i <= 4; i++)
        {
            UELabel murlocsLb = mRoot.GetUI("Txt_1047000"+i) as UELabel;
            mMurlocsList.Add(murlocsLb);
        }
    }

    #endregion

    #region 类型4：副本名、存活时间、当前生物的波次

    private void InitType4()
    {
        mLevelNameLb = mRoot.GetUI("Txt_name") as UELabel;
        mTimeLb = mRoot.GetUI("Txt_xianshi") as UELabel;
        mWaveLb = mRoot.GetUI("Txt_mubiao") as UELabel;
    }

    #endregion

    #region 类型5：前三名玩家和参与人数
    private void InitType5()
    {
        // Fills three rows, with name and damage labels at the same index, which ShowGuildHurtInfo
        // depends on.
        for (int i = 1; i <= 3; i++)
        {
            UELabel nameLb = mRoot.GetUI("Txt_name" + i) as UELabel;
            mNameList.Add(nameLb);
            UELabel hurtLb = mRoot.GetUI("Txt_shanghai" + i) as UELabel;
            mHurtList.Add(hurtLb);
        }

        mSelfRankLb= mRoot.GetUI("Txt_paiming") as UELabel;
        mSelfHurtLb = mRoot.GetUI("Txt_shanghai4") as UELabel;
        mWarRoleNumLb = mRoot.GetUI("Txt_num") as UELabel;
    }
    #endregion


    /// <summary>
    /// 修改 类型1：当前副本的条件信息
    /// </summary>
    /// <param name="index">需要更改的显示条目(0->3)</param>
    public void SetTaskText(string text,int index)
    {
        // Out-of-range indices are ignored without error; for any type other than 1 the list is
        // empty, so every call is ignored.
        if (index < 0 || index >= mTaskList.Count)
        {
            return;
        }
        mTaskList[index].Text = text;
    }

    /// <summary>
    /// 类型2：设置当前波次为num
    /// </summary>
    public void SetWaveNum(int num)
    {
        // Switches to the current-wave state. The other number label keeps its last value, which
        // may be a countdown, until SetEnemyNum writes to it.
        mNextWaveLb.Visible = false;
        mCountdownLb.Visible = false;
        mCurWaveLb.Visible = true;
        mSurplusEnemyLb.Visible = true;

        mNum1Lb.Text = num.ToString();
    }

    /// <summary>
    /// 类型2：剩余敌人数量num
    /// </summary>
    public void SetEnemyNum(int num)
    {
        mNextWaveLb.Visible = false;
        mCountdownLb.Visible = false;
        mCurWaveLb.Visible = true;
        mSurplusEnemyLb.Visible = true;

        mNum2Lb.Text = num.ToString();
    }

    /// <summary>
    /// 类型2：设置第"next"波将在"time"秒之后开始
    /// </summary>
    public void SetNextNumAndTime(int next, int time)
    {
        // Switches to the countdown state; for example, next 4 and time 10 show 4 in the first
        // number label and 10 in the second.
        mNextWaveNum = next;
        mCurWaveLb.Visible = false;
        mSurplusEnemyLb.Visible = false;
        mNextWaveLb.Visible = true;
        mCountdownLb.Visible = true;

        mNum1Lb.Text = next.ToString();
        mNum2Lb.Text = time.ToString();
    }

    /// <summary>
    /// 类型3：改变小怪信息
    /// </summary>
    /// <param name="id">小怪的唯一ID</param>
    /// <param name="num">小怪的数量</param>
    public void SetMurlocsNum(int id, int num)
    {
        // Looks the label up by name on each call; an id with no matching label is ignored, and
        // num 5 shows "x5".
        UELabel lb = mRoot.GetUI("Txt_" + id) as UELabel;
        if (lb != null)
        {
            lb.Text = "x" + num;
        }
    }

    /// <summary>
    /// 类型5：设置帮派副本信息
    /// </summary>
    public void ShowGuildHurtInfo(GuildReplicBattleResponse response)
    {
        // Resets every row to "--" first so that rows the response does not fill keep a
        // placeholder; with two entries, the third row stays "--".
        for (int i = 0; i < mNameList.Count; i++)
        {
            mNameList[i].Text = "--";
            mHurtList[i].Text = "--";
        }
        for (int i = 0; i < response.mRoleHurt.Count; i++)
        {
            // Entries beyond the three rows are skipped.
            if (i < mNameList.Count)
            {
                mNameList[i].Text = response.mRoleHurt[i].roleName;
            }
            if (i < mHurtList.Count)
            {
                mHurtList[i].Text = response.mRoleHurt[i].hurt + "%";
            }
        }
        mSelfHurtLb.Text = response.selfHurt + "%";
        mSelfRankLb.Text = response.selfRank.ToString();
        // Shows the current and the total participant count, for example "8/20".
        mWarRoleNumLb.Text = response.curRoleNum + "/" + response.totalRoleNum;
    }

    /// <summary>
    /// 类型4：设置神殿禁地信息
    /// </summary>
    /// <param name="levelName">副本名称</param>
    /// <param name="time">时间</param>
    /// <param name="wave">波次</param>
    public void ShowEudemonsAbyssInfo(string levelName,string time,string wave)
    {
        // The values are shown as given, with no formatting.
        mLevelNameLb.Text = levelName;
        mTimeLb.Text = time;
        mWaveLb.Text = wave;
    }

}
