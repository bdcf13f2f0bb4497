/*
 * Builds an in-battle chat panel from a layout file chosen by index. It wires a text input, a send
 * button, preset phrase buttons and a toggle that slides the chat canvas. Incoming messages pass
 * from UpdateChatInfo to AddChatInfo, which adds a dictionary label, renders the result as HTML
 * and appends it to a dynamic scroll pane that InitScrollPan lays over the layout's "liaotianjilu"
 * pane. Outgoing text and phrase indices go to mInput, which the caller assigns. A second path
 * clones ten row canvases into a pool, and a recycling scroll pane fills rows from mChatInfoList
 * as they enter view.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;



public class MFUIBattleCB : MFUIFormBase
{
    /// <summary>
    /// One chat record: a type of 1 gets the team-channel label, and any other value gets the
    /// system-announcement label.
    /// </summary>
    public class ChatInfo
    {
        public int type;
        public string name;
        public string contents;
    }
    private UERoot mRoot;

    /// <summary>
    /// When null, sending and phrase taps only change the visible panels and send nothing.
    /// </summary>
    public IInputHandler mInput;
    private List<ChatInfo> mChatInfoList = new List<ChatInfo>();
    private UECanvas mChatCvs;
    private UEScrollPan mChatScrollPan;
    private UIDynamicScrollPan mScrDynamicExpression;

    /// <summary>
    /// m_ChatList keeps every cloned row so Dispose can reach it, while m_ScrChatList is the pool
    /// of rows not currently shown by the scroll pane.
    /// </summary>
    private List<UECanvas> m_ChatList = new List<UECanvas>();
    private List<UECanvas> m_ScrChatList = new List<UECanvas>();

    public MFUIBattleCB(int index)
    {
        // For example, an index of 2 loads UI_CbType2.gui.xml.
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhanzhong/UI_CbType" + index + ".gui.xml") as UERoot;
        AddChild(mRoot);
        mRoot.TouchPassHere = true;
        TouchPassHere = true;
        mRoot.Y += MFUISystem.UIStage.StageOffsetY;

        // Init looks up children of mRoot, so it has to run after the layout is loaded.
        Init();
    }

    public override void Init()
    {
        mRoot.GetUI("Cvs_input").Visible = false;
        UEToggleButton btn_chat = mRoot.GetUI("Btn_liaotianxinxi") as UEToggleButton;
        // OnClickChatStretch reads IsSelect on touch begin to choose the slide direction, so the
        // button starts unselected.
        btn_chat.IsSelect = false;
        btn_chat.OnTouchBegin = OnClickChatStretch;

        mRoot.GetUI("goto").OnTouchClick = OnClickSend;
        UETextInput ipt = mRoot.GetUI("input") as UETextInput;
        ipt.MaxLength = 20;
        ipt.OnTouchClick = OnClickInput;
        InitScrollPan();
    }

    public override void Dispose()
    {
        mChatInfoList.Clear();
        for (int i = 0; i < m_ChatList.Count; i++)
        {
            m_ChatList[i].RemoveFromParent(true);
            m_ChatList[i].Dispose();
        }
        m_ChatList.Clear();

        for (int i = 0; i < m_ScrChatList.Count; i++)
        {
            m_ScrChatList[i].RemoveFromParent(true);
            m_ScrChatList[i].Dispose();
        }
        m_ScrChatList.Clear();

        mInput = null;
        mChatCvs = null;
        mChatScrollPan = null;
        if (mScrDynamicExpression != null)
        {
            mScrDynamicExpression.ClearRecord();
        }

        base.Dispose();
    }	

	public void UpdateChatInfo(int type, string name, string contents)
    {
        AddChatInfo(type, name, contents);
    }

    private void InitScrollPan()
    {
        UEScrollPan chatScrollPan = mRoot.GetUI("liaotianjilu") as UEScrollPan; 
  
        mScrDynamicExpression = new UIDynamicScrollPan();
        // The dynamic pane copies the layout pane's size and position and joins the same parent,
        // so it sits over that pane.
        mScrDynamicExpression.Bounds = new Rectangle2D(chatScrollPan.Width,chatScrollPan.Height);
        mScrDynamicExpression.ScrollRect = mScrDynamicExpression.Bounds;
        mScrDynamicExpression.X = chatScrollPan.X;
        mScrDynamicExpression.Y = chatScrollPan.Y;
        mScrDynamicExpression.CacheRecordNum = 50;
        mScrDynamicExpression.EnableScrollV = true;
        mScrDynamicExpression.EnableScrollH = false;
        mScrDynamicExpression.Name = "m_MFUIChatDynamicScrollTemplate";
        chatScrollPan.Parent.AddChild(mScrDynamicExpression);
    }

    private void AddChatInfo(int type, string name, string contents)
    {
        string temp = contents;
        // Type 1 gives label + name + ":" + contents. Other types drop the name and give label +
        // contents.
        if (type == 1)
        {
            string s1 = ItemManager.getInstance.gameDictMap.getValue("CHAT_CHANNEL_TEAM", "gameDictMap1").getValue(1, "gameDictMap2");
            
            temp = s1 + name + ":" + contents;
        }
        else
        {
            string s1 = ItemManager.getInstance.gameDictMap.getValue("SYSTEMANNOUNCEMENTTIPS", "gameDictMap1").getValue(1, "gameDictMap2");
            temp = s1 + contents;
        }
        UETextBoxHtml html = new UETextBoxHtml();
        // The shared RichTextHtml instance is pointed at the new box first, so SetHtmlRichText
        // writes into it; swapping these two calls would fill whichever box was set before.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(html);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(temp, string.Empty, string.Empty, string.Empty, false);
        // The width is fixed before reading ContentHeight, so the height reflects wrapped lines;
        // the bounds are then sized to the measured content.
        html.RichTextLayer.SetWidth(mScrDynamicExpression.Width);
        html.Bounds = new Rectangle2D(html.RichTextLayer.ContentWidth, html.RichTextLayer.ContentHeight);
        mScrDynamicExpression.SetDirection(UIDynamicScrollPan_Direction.DISPLAY_DECLINE);
        mScrDynamicExpression.AddChild(html);
    }
    
	private void CreateFriendList()
    {
        if (mChatCvs == null)
        {
            mChatCvs = mRoot.GetUI("dantiaoxinxi") as UECanvas;
            // The template is taken from the layout only on the first call and detached, so only
            // its clones appear.
            mChatCvs.RemoveFromParent(false);
        }

        UECanvas canvas;
        // Each call adds ten more clones to both lists.
        for (int j = 1; j <= 10; j++)
        {
            
            canvas = mChatCvs.Clone() as UECanvas;
            canvas.Visible = true;
            m_ScrChatList.Add(canvas);
        }
        m_ScrChatList.ForEach(i => m_ChatList.Add(i));
    }

    private void InitFriendScrollPan()
    {
        if (mChatScrollPan == null)
        {
            mChatScrollPan =(UEScrollPan) mRoot.GetUI("liaotianjilu");
            mChatScrollPan.ContentHeight = mChatCvs.Height;
            mChatScrollPan.ContentWidth = mChatCvs.Width;
            mChatScrollPan.OnChildEnterBounds = new UIScrollPan.ScrollPanAddChildHandler(SendChatChild);
            mChatScrollPan.OnChildExitBounds = GetChatChild;
            // One column, with one row per record; later calls only reset the row count.
            mChatScrollPan.Initialize(mChatCvs.Width, mChatCvs.Height, mChatInfoList.Count, 1);
        }
        else
        {
            mChatScrollPan.SetRows(mChatInfoList.Count, true);
        }
    }

    private void GetChatChild(int gx, int gy, DisplayNode obj)
    {
        UECanvas cvs = obj as UECanvas;

        // A row that leaves view goes back to the end of the pool for reuse.
        m_ScrChatList.Add(cvs);
    }

    private UECanvas SendChatChild(int gx, int gy)
    {
        // gy is the row index; null is returned when the pool is empty or the row has no record.
        if (m_ScrChatList.Count > 0 && gy < mChatInfoList.Count)
        {
            // SetChatInfo fills m_ScrChatList[0], so it must run before that row is taken out of
            // the pool.
            SetChatInfo(gy);
            var cvs = m_ScrChatList[0];
            m_ScrChatList.RemoveAt(0);
            return cvs;
        }
        return null;
    }

    private void SetChatInfo(int index)
    {
        UELabel name = m_ScrChatList[0].GetUI("name_player") as UELabel;
        name.Text = mChatInfoList[index].name;
        UETextBox content = m_ScrChatList[0].GetUI("liaotianxinxi") as UETextBox;

        string s1="";
        // For type 1 the name label reads team label + name + ":"; otherwise it reads the
        // announcement label + ":". The content box gets the same label prefix either way.
        if (mChatInfoList[index].type==1)
        {
            s1 = ItemManager.getInstance.gameDictMap.getValue("CHAT_CHANNEL_TEAM", "gameDictMap1").getValue(1, "gameDictMap2");
            name.Text = s1 + mChatInfoList[index].name + ":";
        }
        else
        {
            s1 = ItemManager.getInstance.gameDictMap.getValue("SYSTEMANNOUNCEMENTTIPS", "gameDictMap1").getValue(1, "gameDictMap2");
            name.Text = s1 + ":";
        }
        content.Text = s1 + mChatInfoList[index].contents;
    }

    private void OnClickPhrase(DisplayNode sender)
    {
        // Opens the phrase panel; OnClickClose and BattleTalk reverse this.
        mRoot.GetUI("Btn_duanyu").Visible = false;
        mRoot.GetUI("Cvs_talkfasong").Visible = true;
    }

    /// <summary>
    /// OnClick1 to OnClick5 send phrase indices 0 to 4.
    /// </summary>
    private void OnClick1(DisplayNode sender)
    {
        BattleTalk(0);
    }

    private void OnClick2(DisplayNode sender)
    {
        BattleTalk(1);
    }

    private void OnClick3(DisplayNode sender)
    {
        BattleTalk(2);
    }

    private void OnClick4(DisplayNode sender)
    {
        BattleTalk(3);
    }

    private void OnClick5(DisplayNode sender)
    {
        BattleTalk(4);
    }

    private void OnClickClose(DisplayNode sender)
    {
        mRoot.GetUI("Btn_duanyu").Visible = true;
        mRoot.GetUI("Cvs_talkfasong").Visible = false;
    }

    private void BattleTalk(int index)
    {
        mRoot.GetUI("Btn_duanyu").Visible = true;
        mRoot.GetUI("Cvs_talkfasong").Visible = false;
        if (mInput != null)
        {
            mInput.BattleTalk(index);
        }
    }

    private void OnClickInput(DisplayNode sender)
    {
        UETextInput input = sender as UETextInput;
        // Tapping the box always clears any typed text.
        input.Text = string.Empty;
    }

    private void OnClickSend(DisplayNode sender)
    {
        UETextInput input = mRoot.GetUI("input") as UETextInput;

        // With no handler or empty text, nothing is sent and the text stays.
        if (mInput != null && !string.IsNullOrEmpty(input.Text))
        {
            mInput.BattleTalk(input.Text);
            input.Text = string.Empty;
        }
    }

    private void OnClickChatStretch(DisplayNode sender)
    {
        UEToggleButton btn_chat = mRoot.GetUI("Btn_liaotianxinxi") as UEToggleButton;
        UECanvas chat = mRoot.GetUI("Cvs_talk") as UECanvas;

        // Selected moves the canvas up by its own height, otherwise down; for example, a Y of 100
        // and a height of 200 targets -100 or 300.
        if (btn_chat.IsSelect)
        {
            ChatMove(chat, chat.Y - chat.Height);
        }
        else
        {
            ChatMove(chat, chat.Y + chat.Height);
        }
    }

    private void ChatMove(UECanvas cvs, float y)
    {
        MoveAction action = new MoveAction();
        // The X target is the current X, so the canvas only moves vertically.
        action.TargetX = cvs.X;
        action.TargetY = y;
        action.Duration = 0.75f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN_OUT_QUAD;
        cvs.AddAction(action);
    }
}
