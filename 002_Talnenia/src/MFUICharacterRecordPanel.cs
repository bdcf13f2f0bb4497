/*
 * Displays a player's battle record, loaded from RecordSystem: a set of summary counters and a
 * scrolling list of individual battles. Init subscribes to the system's response callback and
 * sends the request. When the response arrives, SetBaseRecordInfo fills the twelve summary labels
 * and builds the list. The list reuses a pool of ten cloned row canvases: the scroll panel asks
 * SendRecordChild for a row as one enters view and returns it through GetRecordChild when it
 * leaves. Each row's detail button carries its RecordInfo and asks RecordSystem for that battle's
 * details.
 */
#region using
using System;
using System.Collections.Generic;
using System.Linq;
using CommonUI.Gemo;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Action;
using Talnenia.Net;
using CommonLang;
using CommonUI.Editor;
using CommonUI.Editor.UI;


#endregion

public class MFUICharacterRecordPanel : MFUIFormBase
{
    public MFUICharacterRecordPanel()
	{
        // Both the form and, in LoadFile, its root are set to pass touches on rather than stop
        // them.
        TouchStopHere = false;
        TouchPassHere = true;
        LoadFile();
    }
     
    #region Init
    /// <summary>
    /// LoadFile
    /// </summary>		
    private void LoadFile()
    {
        mRoot = (UERoot)((UIEditor)UIEditor.Instance).CreateFromFile(
             "/ui_edit/xml/juese/juese_zhanji.gui.xml");
        mRoot.TouchPassHere = true;
        AddChild(mRoot);

        // Init, and with it the record request, runs from the constructor only after mRoot exists,
        // so the response handler can look up its labels.
        Init();
    }

    public override void Init()
    {
        // The first row canvas serves only as a template for clones, so it is hidden here; each
        // clone turns Visible back on.
        mRoot.GetUI("Cvs_zhandoujilu1").Visible = false;

        mSystem = GameSystem.GetGameSystem<RecordSystem>();
        // The callback is set before the request so the response has a handler when it comes back;
        // UnInit clears it again.
        mSystem.OnRecordInfo = this.SetBaseRecordInfo;
        mSystem.RecordInfoRequest();
    }

    public override void UnInit()
    {
        mSystem.OnRecordInfo = null;
    }

    /// <summary>
    /// Each row canvas in both lists is detached from its parent and disposed before base.Dispose
    /// runs.
    /// </summary>
    public override void Dispose()
    {
        if (mScrRecordCvsList != null)
        {
            for (int i = 0; i < mScrRecordCvsList.Count; i++)
            {
                mScrRecordCvsList[i].RemoveFromParent(false);
                mScrRecordCvsList[i].Dispose();
            }
            mScrRecordCvsList.Clear();
            mScrRecordCvsList = null;
        }
        if (mRecordCvsList != null)
        {
            for (int i = 0; i < mRecordCvsList.Count; i++)
            {
                mRecordCvsList[i].RemoveFromParent(false);
                mRecordCvsList[i].Dispose();
            }
            mRecordCvsList.Clear();
            mRecordCvsList = null;
        }
        
       
        base.Dispose();
    }

    /// <summary>
    /// 响应
    /// </summary>
    /// <param name="res"></param>
    private void SetBaseRecordInfo(RecordInfoResponse res)
    {
        //base
        UELabel Txt_time = mRoot.GetUI("Txt_shuzhi1") as UELabel;
        Txt_time.Text = res.pvpNum.ToString();

        UELabel Txt_total = mRoot.GetUI("Txt_shuzhi2") as UELabel;
        // totalTime is formatted by CUtils.FormatTime with an hh:mm:ss pattern instead of plain
        // ToString.
        Txt_total.Text = CommonLang.CUtils.FormatTime(res.totalTime, "hh:mm:ss");

        UELabel Txt_win = mRoot.GetUI("Txt_shuzhi3") as UELabel;
        Txt_win.Text = res.winNum.ToString();

        UELabel Txt_hurt = mRoot.GetUI("Txt_shuzhi4") as UELabel;
        Txt_hurt.Text = res.hurt.ToString();

        UELabel Txt_kill = mRoot.GetUI("Txt_shuzhi5") as UELabel;
        Txt_kill.Text = res.killPlayer.ToString();

        UELabel Txt_die = mRoot.GetUI("Txt_shuzhi6") as UELabel;
        Txt_die.Text = res.die.ToString();

        UELabel Txt_killArmys = mRoot.GetUI("Txt_shuzhi7") as UELabel;
        Txt_killArmys.Text = res.killArmys.ToString();

        UELabel Txt_destroy = mRoot.GetUI("Txt_shuzhi8") as UELabel;
        Txt_destroy.Text = res.destroyBuilds.ToString();

        UELabel Txt_killNpc = mRoot.GetUI("Txt_shuzhi9") as UELabel;
        Txt_killNpc.Text = res.killNpc.ToString();

        UELabel Txt_one = mRoot.GetUI("Txt_shuzhi10") as UELabel;
        Txt_one.Text = res.oneNum.ToString();

        UELabel Txt_three = mRoot.GetUI("Txt_shuzhi11") as UELabel;
        Txt_three.Text = res.threeNum.ToString();

        UELabel Txt_kill5 = mRoot.GetUI("Txt_shuzhi12") as UELabel;
        Txt_kill5.Text = res.fieldNum.ToString();

        InitRecordScrollPan(res.recordInfoList);

    }

    /// <summary>
    /// 初始化滚动列表
    /// </summary>
    /// <param name="recordList"></param>
    private void InitRecordScrollPan(List<RecordInfo> recordList)
    {
        // Records are appended to mRecordList, which SetRecordInfo indexes by the scroll row gy.
        mRecordList.AddRange(recordList);

        UEScrollPan panel = (UEScrollPan)mRoot.GetUI("Srp_1");

        //获取容器
        UECanvas _cnv = mRoot.GetUI("Cvs_zhandoujilu1") as UECanvas;

        //计数
        for (int i = 1; i <= 10; i++)
        {
            // Ten rows are cloned whatever the record count. Because SendRecordChild gives out
            // only pooled canvases, at most ten rows can be shown at once.
            UECanvas _child = _cnv.Clone() as UECanvas;
            _child.Visible = true;
            mScrRecordCvsList.Add(_child);
        }

        //存储在总List里面
        mScrRecordCvsList.ForEach(i => mRecordCvsList.Add(i));


        panel.EnableScrollH = false;
        panel.EnableScrollV = true;
        panel.OnChildEnterBounds = this.SendRecordChild;
        panel.OnChildExitBounds = this.GetRecordChild;
        // Cell size comes from the hidden template, with recordList.Count rows in one column. For
        // example, 25 records give 25 cells, filled from the ten pooled canvases as they scroll
        // into view.
        panel.Initialize(_cnv.Bounds.width, _cnv.Bounds.height, recordList.Count, 1);
    }

    /// <summary>
    /// 离开包围盒调用此方法
    /// </summary>
    /// <param name="gx"></param>
    /// <param name="gy"></param>
    /// <param name="obj"></param>
    private void GetRecordChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas item = obj as UECanvas;
        // Returns the canvas to the end of the pool; the next SendRecordChild takes from the
        // front.
        mScrRecordCvsList.Add(item);
    }

    /// <summary>
    /// 发送收据
    /// </summary>
    /// <param name="gx"></param>
    /// <param name="gy"></param>
    /// <returns></returns>
    private DisplayNode SendRecordChild(int gx, int gy)
    {
        // Returns null when no canvas is free or gy is past the last record; for example, gy 12
        // with 12 records yields null.
        if (mScrRecordCvsList.Count > 0 && gy < mRecordList.Count)
        {
            // SetRecordInfo fills mScrRecordCvsList[0], so it must run before that canvas is taken
            // out of the pool.
            SetRecordInfo(gy);
            UECanvas item = mScrRecordCvsList[0];
            mScrRecordCvsList.RemoveAt(0);
            return item;
        }
        return null;

    }

    /// <summary>
    /// 进入包围盒调用此方法
    /// </summary>
    /// <param name="index"></param>
    private void SetRecordInfo(int index)
    {
        UELabel txtTime = mScrRecordCvsList[0].GetUI("Txt_shijian") as UELabel;
        txtTime.Text = mRecordList[index].time.ToString();

        UELabel txtWar = mScrRecordCvsList[0].GetUI("Txt_zhanchang") as UELabel;
        txtWar.Text = mRecordList[index].name;

        UELabel txtKill = mScrRecordCvsList[0].GetUI("Txt_jisha") as UELabel;
        txtKill.Text = mRecordList[index].killNum.ToString();

        UELabel txtDie = mScrRecordCvsList[0].GetUI("Txt_siwang") as UELabel;
        txtDie.Text = mRecordList[index].dieNum.ToString();

        // Both marks are hidden first because a reused canvas may still carry the previous row's
        // state.
        mScrRecordCvsList[0].GetUI("Txt_shibai").Visible = false;
        mScrRecordCvsList[0].GetUI("Txt_shengli").Visible = false;

        // Only result 2 shows the failure mark; every other value, 0 included, shows the victory
        // mark.
        if (mRecordList[index].result == 2)
        {//0.奖励 1.胜利 2.失败
            mScrRecordCvsList[0].GetUI("Txt_shibai").Visible = true;
        }
        else
        {
            mScrRecordCvsList[0].GetUI("Txt_shengli").Visible = true;
        }

        if (mRecordList[index].isMvp == 1)
        { //是否Mvp 0.不是 1.是
            mScrRecordCvsList[0].GetUI("mvp").Visible = true;
        }
        else
        {
            mScrRecordCvsList[0].GetUI("mvp").Visible = false;
        }

        UETextButton btnDetail = mScrRecordCvsList[0].GetUI("Btn_chuangjian") as UETextButton;
        // UserData is rewritten each time the canvas is reused, so the button refers to the record
        // currently shown in that row.
        btnDetail.UserData = mRecordList[index];
        btnDetail.OnTouchClick = this.OnClickDetail;
    }

    private void OnClickDetail(DisplayNode sender)
    {
        // IsBalance is cleared before the detail request, which sends the current character's
        // roleID together with the record id taken from the button's UserData.
        mSystem.IsBalance = false;
        RecordInfo _data = (RecordInfo)((UETextButton)sender).UserData;
        long _characterId = GameData.Instance.m_Data_CharacterInfo.roleID;

        mSystem.RecordDetailRequest(_characterId, _data.id);
    }

    #endregion

    #region var

    /// <summary>
    /// 主界面
    /// </summary>
    private UERoot mRoot = null;

    RecordSystem mSystem = null;

    /// <summary>
    /// 紀錄列表
    /// </summary>
    List<RecordInfo> mRecordList = new List<RecordInfo>();
    /// <summary>
    /// 该List移除时存储数据
    /// </summary>
    List<UECanvas> mScrRecordCvsList = new List<UECanvas>();

    /// <summary>
    /// 总List
    /// </summary>
    List<UECanvas> mRecordCvsList = new List<UECanvas>();
    #endregion
}
