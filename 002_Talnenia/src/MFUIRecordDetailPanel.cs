/*
 * Shows the detail of one record in a panel built from a GUI XML layout, with close, share and
 * balance buttons. The constructor loads the layout, and loading runs Init, which wires the
 * buttons and reads the detail response that RecordSystem stored before it opened this panel. The
 * report bytes are decoded as UTF-8 XML, turned into an attributed string and shown in a vertical
 * rich-text scroll pane placed inside the "jiliuCvs" canvas. A second path fills a recycling
 * scroll list: ten clones of a hidden template canvas are handed out as rows come into view and
 * taken back as rows leave. Share and balance clicks send requests through RecordSystem, using the
 * player and report ids kept from the response.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using CommonUI;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Display.Text;
using CommonLang.Xml;
using Talnenia.Net;

public class MFUIRecordDetailPanel : MaskScreenUI
{
    UERoot mRoot;

    RecordSystem mSystem;

    protected string mBlack = "img_black";

    /// <summary>
    /// Each row's text, as an XML rich-text fragment, indexed by the scroll pane's row number gy.
    /// </summary>
    List<string> mRecordList = new List<string>();

    /// <summary>
    /// Holds every cloned row canvas, including those the scroll pane currently shows, so Dispose
    /// can release them too.
    /// </summary>
    List<UECanvas> mRecordCvsList = new List<UECanvas>();

    /// <summary>
    /// Pool of free row canvases. SendRecordChild takes canvases from the front and GetRecordChild
    /// adds them back at the end.
    /// </summary>
    List<UECanvas> mScrRecordCvsList = new List<UECanvas>();

    long mPlayerId;

    long mReportId;

    public MFUIRecordDetailPanel()
    {
        TouchStopHere = false;
        LoadFile();
        CreateMask();
    }

    private void  LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/pvpjiesuan/PVPjilu.gui.xml");// 导入到对象中			
        this.AddChild(mRoot);
        Init(); 
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_RecordDetailPanel;
    }
    public override void Init()
    {
        // The template row stays hidden; only its clones are made visible.
        mRoot.GetUI("Cvs_neirong").Visible=false;
        mRoot.GetUI("guanbi").OnTouchClick = OnClickClose;
        mRoot.GetUI("Btn_fenxiang").OnTouchClick = OnClickShare;
        mRoot.GetUI("Btn_jiesuan").OnTouchClick = OnClickBalance;
        mSystem = GameSystem.GetGameSystem<RecordSystem>();
        // The response must already be stored on the system when the panel is built, because
        // nothing here waits for it.
        SetDetailInfo(mSystem.mRecordDetailResponse);
    }
    public override void UnInit()
    {
        base.UnInit();
    }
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
        if (mRecordCvsList!=null)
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

    private void SetDetailInfo(RecordDetailResponse info)
    {
        mPlayerId = info.playerId;
        mReportId = info.reportId;
        // Any state other than 1 hides the share button.
        if (info.state == 1)
        {
            mRoot.GetUI("Btn_fenxiang").Visible = true;
        }
        else
        {
            mRoot.GetUI("Btn_fenxiang").Visible = false;
        }
        //读一个xml

        String xmlString=CommonLang.CUtils.UTF8.GetString(info.report);
        UIRichTextScrollPan pan=new UIRichTextScrollPan();
        pan.EnableScrollV=true;
        pan.EnableScrollH=false;
        AttributedString recordStr=new AttributedString();
        try
        {
            XmlDocument doc=XmlUtil.FromString(xmlString);
            RichTextLayer text = UIFactory.Instance.CreateRichTextLayer(100f, RichTextAnchor.LEFT);
            UECanvas cvs = mRoot.GetUI("jiliuCvs") as UECanvas;
            // The viewport is taken from Bounds after setSize, so the scroll region matches the
            // canvas size.
            pan.setSize(cvs.Width, cvs.Height);
            pan.ScrollRect=pan.Bounds;
            recordStr.Append(UIEditor.Instance.DecodeAttributedString(doc));
            text.SetAnchor(RichTextAnchor.LEFT);
            // The text is laid out to the canvas width, and the vertical scrolling set above
            // handles text taller than the canvas.
            text.SetWidth(cvs.Width);
            text.SetString(recordStr);
            pan.SetRichTextLayer(text);
            ((DisplayNode)cvs).AddChild(pan);
        }
        catch (Exception e)
        {
            // A parse error or a missing "jiliuCvs" canvas ends up here. The pane is then never
            // attached, and an alert shows the exception details.
            String eMessage = "[InnerException:]" + e.InnerException + "[Exception:]" + e.Message + "[Source:]" + e.Source + "[StackTrace:]" + e.StackTrace;
            MFUIAlertManager.Instance.ShowAlert("SetDetailInfo.Exception",eMessage, "Ok", SetDetailInfoException, false);
        }

       
    }
    private void SetDetailInfoException(MFUIAlertViewNew sender)
    {
        
    }


    private void InitRecordScrollPan(List<string> recordList)
    {
        mRecordList.AddRange(recordList);
        UEScrollPan recordScrollPan = (UEScrollPan)mRoot.GetUI("Srp_1");      
        UECanvas child = mRoot.GetUI("Cvs_neirong") as UECanvas;
        // The pool has ten rows whatever the list length, because the scroll pane reuses canvases
        // as rows scroll.
        for (int i = 1; i <= 10; i++)
        {
            UECanvas cvs = child.Clone() as UECanvas;
            cvs.Visible = true;
            mScrRecordCvsList.Add(cvs);
        }
        mScrRecordCvsList.ForEach(i => mRecordCvsList.Add(i));
        recordScrollPan.EnableScrollH = false;
        recordScrollPan.EnableScrollV = true;
        recordScrollPan.OnChildEnterBounds = SendRecordChild;
        recordScrollPan.OnChildExitBounds = GetRecordChild;
        // Sets up one column with recordList.Count rows, each the size of the template canvas.
        recordScrollPan.Initialize(child.Bounds.width, child.Bounds.height, recordList.Count, 1);
    }

    private void GetRecordChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas cvs = obj as UECanvas;
        mScrRecordCvsList.Add(cvs);
    }
    private DisplayNode SendRecordChild(int gx, int gy)
    {
        if (mScrRecordCvsList.Count > 0 && gy < mRecordList.Count)
        {
            // SetRecordInfo writes into mScrRecordCvsList[0], so it must run before RemoveAt. For
            // example, when row 3 enters view, the pool head gets mRecordList[3], is removed and
            // is returned. Null is returned when the pool is empty or gy is past the list.
            SetRecordInfo(gy);
            UECanvas cvs = mScrRecordCvsList[0];
            mScrRecordCvsList.RemoveAt(0);
            return cvs;
        }
        return null;
    }


    private void SetRecordInfo(int index)
    {
        // Always fills the head of the pool, not a canvas passed in.
        SetRecordText(mScrRecordCvsList[0], mRecordList[index]);
    }
    private void SetRecordText(UECanvas cvs, string text)
    {
        UETextBoxHtml rect = cvs.GetUI("Txt_neirong1") as UETextBoxHtml;
        AttributedString tempStr = new AttributedString();
        // The text must be well-formed XML. With no try here, a parse error reaches the scroll
        // pane's enter callback.
        XmlDocument doc = XmlUtil.FromString(text);
        tempStr.Append(UIEditor.Instance.DecodeAttributedString(doc));        
        rect.RichTextLayer.SetAnchor(RichTextAnchor.LEFT);  
        rect.RichTextLayer.SetString(tempStr);
    }


    //关闭
    private void OnClickClose(DisplayNode sender)
    {
        CloseSelf();
    }

    //分享
    private void OnClickShare(DisplayNode sender)
    {
        mSystem.RecordShareRequest(mPlayerId, mReportId);
       
    }

    //发奖
    private void OnClickBalance(DisplayNode sedner)
    {
        // The request is sent only while IsBalance is false, but the panel closes either way.
        if (mSystem.IsBalance == false)
        {
            mSystem.RecordBalanceRequest(mPlayerId, mReportId);
        }
        CloseSelf();
    }
} 
