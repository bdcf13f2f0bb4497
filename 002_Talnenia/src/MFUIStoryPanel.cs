/*
 * Runs the full-screen story dialogue panel. It builds its UI from a layout file, then, depending
 * on the story system's talk mode, slides in a title, shows a talk box or shows a timed tip. A
 * talk line goes through talk(), which reads the current StoryTalkSingle action, prepares the
 * typewriter text with BeginTypeing and places the speaker portraits; typing starts only once
 * mTypeing is set, either at once or when a portrait slide finishes. Update ticks the typewriter
 * and the tip countdown once per call, and taps reach ClickCallback through PushEvent: the first
 * tap finishes the typing and the next tap completes the story action. The title, tip and menu
 * handlers each complete their matching story action so the story can move on.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Display.Text;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Events;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using ITalkTitleShow = Assets.Scripts.Game.Story.Base.ITalkTitleShow;
using ITalkTitleHide = Assets.Scripts.Game.Story.Base.ITalkTitleHide;
using ITalkShowTips = Assets.Scripts.Game.Story.Base.ITalkShowTips;
using IStoryTalkSingle = Assets.Scripts.Game.Story.Base.IStoryTalkSingle;
using INavigateTalk = Assets.Scripts.Game.Story.Base.INavigateTalk;

public class MFUIStoryPanel : MFUIFormBaseFun
{
    #region dynamic
    UERoot mRoot;
    UELabel story_title;
    UELabel story_name;
    UETextBoxHtml story_text;
    UECanvas ue_talkBg;
    UECanvas ue_talkTitle;
    UECanvasExt mCvsHead1;
    UECanvasExt mCvsHead2;
    UELabel lbNext;
    UETextBoxHtml lab_tips;
    UECanvas ue_panel;
    UECanvas ue_menu;
    UETextButton btn_menu1;
    UETextButton btn_menu2;
    UETextButton btn_over;
    UECanvas CvsSkip;
    #endregion


    string mMenu = string.Empty;
    private bool isShowTip;
    /// <summary>
    /// Update calls left before the tip hides; showStoryTips starts it at 99.
    /// </summary>
    private int tip_timer;
    private StoryConfiguration storyConfig;
    /// <summary>
    /// Update calls to skip before the next character is typed; it is reset from wordspan after
    /// every character.
    /// </summary>
    private int typeTimer;
    private List<char> words;
    /// <summary>
    /// Set by the portrait code once the heads are in place; while it is true, Update types
    /// characters and a tap finishes the line instead of advancing it.
    /// </summary>
    private bool mTypeing;
    /// <summary>
    /// Default only; talk() replaces it with the configuration's TyperSpeed before each line is
    /// typed.
    /// </summary>
    private float wordspan = 0.01f;
    /// <summary>
    /// Full decoded line; tmpAbt holds the prefix shown so far and index is the next character to
    /// add.
    /// </summary>
    private AttributedString abt;
    private AttributedString tmpAbt;
    private int index;
    /// <summary>
    /// Copy of the configuration's TouchEnable; when it is false, the end of typing schedules an
    /// automatic advance after delayTime.
    /// </summary>
    bool touchEnable;

    float delayTime;
    float OffsetX;
    float OffsetY;
    /// <summary>
    /// Resting X of the portraits; MoveAction slides each head to these from one width outside.
    /// </summary>
    float LeftHeadTarget;
    float RightHeadTarget;
    StoryConfiguration.TalkType HeadType;

    /// <summary>
    /// Portrait cache keyed by image name, filled by GetNpcImage; nothing removes entries before
    /// Dispose drops the dictionary.
    /// </summary>
    Dictionary<string, Image> npcHead = new Dictionary<string, Image>();

    /// <summary>
    /// 是否能点击跳过按钮
    /// </summary>
    private bool canClickSkip = true;
    /// <summary>
    /// The layout must be loaded and added before Init, because Init looks up every widget in
    /// mRoot.
    /// </summary>
    public MFUIStoryPanel()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/tongyong/juqingbiaoxian.gui.xml") as UERoot;
        AddChild(mRoot);
        TouchStopHere = true;

        Init();
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_StoryPanel;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    public override bool IsHideHud()
    {
        return true;
    }

    protected override void OnPanelOpen(bool[] tabSwitch)
    {
    }

    public override void Init()
    {
        // The stage offsets stretch the layout to the screen edges; each edge-anchored widget
        // below is pushed outward by them.
        OffsetX = MFUISystem.UIStage.StageOffsetX;
        OffsetY = MFUISystem.UIStage.StageOffsetY;

        story_title = mRoot.GetUI("Juqingbiaoti") as UELabel;
        story_name = mRoot.GetUI("NPCmingzi") as UELabel;
        story_text = mRoot.GetUI("Juqingwenzi") as UETextBoxHtml;
        ue_talkBg = mRoot.GetUI("Ditu") as UECanvas;
        lbNext = mRoot.GetUI("dianjijixu") as UELabel;
       
        UECanvas leftHead = mRoot.GetUI("leftHead") as UECanvas;
        UECanvas rightHead = mRoot.GetUI("rightHead") as UECanvas;
        ue_talkTitle = mRoot.GetUI("Biaoti") as UECanvas;
        lab_tips = mRoot.GetUI("tip") as UETextBoxHtml;
        ue_panel = mRoot.GetUI("tip_panel") as UECanvas;
        ue_menu = mRoot.GetUI("menu") as UECanvas;
        btn_over = mRoot.GetUI("kuaijin") as UETextButton;

        btn_over.OnTouchClick = StopClickCallback;

        CvsSkip = mRoot.GetUI("anniuceng") as UECanvas;
      
        btn_menu1 = mRoot.GetUI("menu1") as UETextButton;
        btn_menu1.OnTouchClick = menuClickCallback;
        btn_menu2 = mRoot.GetUI("menu2") as UETextButton;
        btn_menu2.OnTouchClick = menuClickCallback;
       
        mCvsHead1 = new UECanvasExt( leftHead);
        mCvsHead2 = new UECanvasExt( rightHead);
        // Portraits start hidden; SetCharacterImage shows them once a line names an image.
        CloseCharacter3D();
       
        ue_talkBg.X -= OffsetX;
        ue_talkBg.Y += OffsetY;
        // The background grows by OffsetX on both sides: with OffsetX 20 and width 960 it moves to
        // X-20 and becomes 1000 wide.
        ue_talkBg.setSize(ue_talkBg.Width + OffsetX * 2, ue_talkBg.Height);

        mCvsHead1.X -= OffsetX;
        mCvsHead1.Y += OffsetY;
        mCvsHead2.X += OffsetX;
        mCvsHead2.Y += OffsetY;
        ue_talkTitle.Y -= OffsetY;
        CvsSkip.X += OffsetX;
        CvsSkip.Y += OffsetY;
        lbNext.X += OffsetX;
        lbNext.Y += OffsetY;
        // 以下坐标根据实际图片尺寸确定
        LeftHeadTarget = 1 - OffsetX;
        RightHeadTarget = 449 + OffsetX;

        storyConfig = StoryConfiguration.GetDefaultConfiguration;
        // Enables the menu buttons and tap advance before any mode starts.
        LockStory(false);
        uint talkModel = GameSystem.GetInstance().GetStorySystem().TalkMode;
        // Mode 0 slides in the title only, mode 1 starts a talk line at once, and mode 2 shows a
        // timed tip alone; any other value sets up nothing here.
        switch (talkModel)
        {
            case 0:
                hideStoryTalkBox();
                showStoryTitleEffect();
                break;
            case 1:
                ue_talkTitle.Visible = false;
                showStoryTalkBox();
                break;
            case 2:
                hideStoryTalkBox();
                hideStoryTitle();
                showStoryTips();
                break;
            default:
                break;
        }


    }

    /// <summary>
    /// True locks both menu buttons and tap advance; the skip canvas visibility is left as it is.
    /// </summary>
    public void LockStory(bool flag)
    {
        btn_menu1.Enable = !flag;
        btn_menu2.Enable = !flag;
        canClickSkip = !flag;
    }

    #region 打字机


    void BeginTypeing(string words)
    {
        // Update calls between characters are 33 × wordspan, truncated: 0.05 gives 1 (a character
        // every second Update) and 0.01 gives 0 (one per Update).
        typeTimer = (int)(33f * wordspan);

        // Points the shared rich-text helper at this text box and resets it before converting the
        // line; a null line is typed as empty.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(story_text);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText("None", string.Empty, string.Empty, string.Empty);
        string str = RichTextHtml.RichTextHtmlInstents.transString(words ?? string.Empty);
        str = "<font size='25'>" + str + "</font>";
        // The whole line is decoded up front, so each character keeps its font attributes when it
        // is typed one by one.
        abt = DecodeAttributedString.Instance.DecodeString(str);
        tmpAbt = new AttributedString();
        // Clears the box; BeginTypeing does not set mTypeing, so nothing is typed until the
        // portrait code does.
        story_text.RichTextLayer.SetString(tmpAbt);
        index = 0;
    }

    void EndTypeing()
    {
        // This guard stops a second call, from a tap or from the last tick, from scheduling the
        // delay again.
        if (!mTypeing)
            return;

        mTypeing = false;
        // Stops any portrait slide still running; ClickCallback then moves the heads straight to
        // their targets.
        mCvsHead1.RemoveAllAction();
        mCvsHead2.RemoveAllAction();
        story_text.RichTextLayer.SetString(abt);

        // With taps off, the line advances on its own: DelayAct calls ClickCallback after
        // delayTime, and because typing is over, that completes the talk action.
        if (!touchEnable)
        {
            DelayAct(delayTime);
        }
    }

    void TypeingUpdate()
    {
        // One character per tick; the tick after the last character ends the typing.
        if (index < abt.Length)
        {
            var have = abt.GetAttribute(index);
            // Builds on a clone of the shown prefix and keeps the character's own attributes when
            // it has them.
            var w = tmpAbt.Clone() as AttributedString;
            if (have != null)
                w.Append(abt.GetChar(index).ToString(), have);
            else
                w.Append(abt.GetChar(index).ToString());

            story_text.RichTextLayer.SetString(w);
            tmpAbt = w;

            typeTimer = (int)(33f * wordspan);
            index++;
        }
        else
        {
            EndTypeing();
        }
    }

    #endregion

    void DelayAct(float time)
    {
        // A zero or negative time schedules nothing, so no automatic advance happens.
        if (time > 0)
        {
            DelayAction t = new DelayAction();
            t.Duration = time;
            t.ActionFinishCallBack = DelayEndCallBack;
            mRoot.AddAction(t);
        }
    }

    void DelayEndCallBack(IActionCompment node)
    {
        ClickCallback();
    }

    /// <summary>
    /// Both timers count Update calls, not delatTime, so how long they take depends on the frame
    /// rate.
    /// </summary>
    protected override void Update(float delatTime)
    {
        base.Update(delatTime);
        if (isShowTip)
        {
            // Starting from 99, the tip hides on the 100th call after showStoryTips.
            if (tip_timer == 0)
            {
                hideStoryTips();
                isShowTip = false;
            }
            else
            {
                tip_timer--;
            }
        }

        if (mTypeing)
        {
            if (typeTimer == 0)
                TypeingUpdate();
            else
                typeTimer--;
        }
    }

    public void showStoryTitleEffect()
    {
        // Needs a TalkTitleShow action to be present, since the title text is read from it.
        story_title.Text = (GameSystem.GetInstance().GetStorySystem().getAction("TalkTitleShow") as ITalkTitleShow).Title;
        ue_talkTitle.Visible = true;
        // Starts one title height above the shifted top edge and slides down to it over a duration
        // of 1.0.
        ue_talkTitle.Y = -ue_talkTitle.Height + -OffsetY;
        MoveAction move = new MoveAction();
        move.TargetX = ue_talkTitle.X;
        move.TargetY = 0 - OffsetY;
        move.Duration = 1.0f;
        move.ActionFinishCallBack = showStoryTitleCallback;
        ue_talkTitle.AddAction(move);
    }

    private void showStoryTitleCallback(IActionCompment sender)
    {
        if (GameSystem.GetInstance().GetStorySystem().getAction("TalkTitleShow") != null)
        {
            // Sets the engine's mMutex before it completes the title action.
            StoryPlayer.getInstance().engine.mMutex = true;
            (GameSystem.GetInstance().GetStorySystem().getAction("TalkTitleShow") as ITalkTitleShow).setComplete();
        }
    }

    public void hideStoryTitleEffect()
    {
        MoveAction move = new MoveAction();
        move.TargetX = ue_talkTitle.X;
        // Slides the title up by its own height from wherever it stands.
        move.TargetY = ue_talkTitle.Y - ue_talkTitle.Height;
        move.Duration = 0.5f;
        move.ActionFinishCallBack = hideStoryTitleCallback;
        ue_talkTitle.AddAction(move);
        if (GameSystem.GetInstance().GetStorySystem().getAction("TalkTitleHide") != null)
        {
            (GameSystem.GetInstance().GetStorySystem().getAction("TalkTitleHide") as ITalkTitleHide).setComplete();
        }
    }

    private void hideStoryTitleCallback(IActionCompment sender)
    {
        if (GameSystem.GetInstance().GetStorySystem().getAction("TalkTitleHide") != null)
        {
            (GameSystem.GetInstance().GetStorySystem().getAction("TalkTitleHide") as ITalkTitleHide).setComplete();
        }
    }

    public void showStoryTalkBox()
	{
        // Turns tap advance back on after hideStoryTalkBox cleared it; talk() may still turn it
        // off from the configuration.
        canClickSkip = true;
        ue_talkBg.Visible = true;
        CvsSkip.Visible = true;
        lbNext.Visible = true;
		talk();
	}

    protected override DisplayNode PushEvent(TouchEvent touchData, bool forTouch = true)
    {

        // Only the release counts as a tap; the event is passed on to the base in every case.
        if (touchData.TouchType == TouchEvent.TouchEnum.TET_TOUCH_UP)
        {
            if (canClickSkip)
            {
                ClickCallback();
            }
        }
        return base.PushEvent(touchData, forTouch);
    }

    public void hideStoryTalkBox()
	{
        // Tap advance is turned off here so taps cannot complete a talk action while the box is
        // hidden.
        canClickSkip = false;
        ue_talkBg.Visible = false;
        CvsSkip.Visible = false;
        lbNext.Visible = false;
	}

	public void hideStoryTitle()
	{
        ue_talkTitle.Visible = false;
	}

	public void showStoryTips()
	{
		if(GameSystem.GetInstance().GetStorySystem().getAction("StoryTipsShow") != null)
		{
			// The tip text goes through the shared rich-text helper, which is pointed at lab_tips
			// first.
			ITalkShowTips tips = GameSystem.GetInstance().GetStorySystem().getAction("StoryTipsShow") as ITalkShowTips;
			ue_panel.Visible = true;
            RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(lab_tips);
			RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(tips.Text_tips, string.Empty, string.Empty, string.Empty);
			tip_timer = 99; //倒计时
            isShowTip = true;

		}

	}

	public void hideStoryTips()
	{
		if(GameSystem.GetInstance().GetStorySystem().getAction("StoryTipsShow") != null)
		{
			StoryPlayer.getInstance().engine.mMutex = true;
			(GameSystem.GetInstance().GetStorySystem().getAction("StoryTipsShow") as ITalkShowTips).setComplete();
		}
		// While the talk box or title is showing, only the tip panel hides; a tip shown on its own
		// closes the whole panel.
		if(ue_talkBg.Visible || ue_talkTitle.Visible)
		{
			ue_panel.Visible = false;
		}
		else
        {
            // 立即释放mFormPanel，避免panel还未移除就track(mfui.perform0(xxx))会找到这个panel
            MFUIMgr.CloseUIPanel(GetID());
        }
	}

    /// <summary>
    /// Skip button handler: hides both portraits, stops the left portrait's actions and asks the
    /// story player to stop, passing false.
    /// </summary>
    public void StopClickCallback(DisplayNode sender)
    {
        CloseCharacter3D();
        mCvsHead1.RemoveAllAction();
        StoryPlayer.getInstance().StopAndEndCallback(false);
    }

    /// <summary>
    /// Two-stage tap: while typing, the first call shows the full line and moves the portraits to
    /// their targets; the next call completes the current StoryTalkSingle action so the story moves
    /// on.
    /// </summary>
    public void ClickCallback()
    {
		if (mTypeing)
		{
			EndTypeing();
            mCvsHead1.X = LeftHeadTarget;
            mCvsHead2.X = RightHeadTarget;
			Debuger.Log("MFUIStoryPanel ======= EndTypeing");
		}
		else
		{
			if(GameSystem.GetInstance().GetStorySystem().getAction("StoryTalkSingle") != null)
            {
                Debuger.Log("MFUIStoryPanel ======= StoryTalkSingle != null");
				(GameSystem.GetInstance().GetStorySystem().getAction("StoryTalkSingle") as IStoryTalkSingle).setComplete();
			}
			else
			{
				Debuger.Log("MFUIStoryPanel ======= StoryTalkSingle == null");
			}
			Debuger.Log("MFUIStoryPanel ======= ClickCallback Exit.");
		}

    }

    /// <summary>
    /// The clicked button's UserTag becomes the navigate action's result; when no StoryNavigateTalk
    /// action is present, the click does nothing and the menu stays.
    /// </summary>
    public void menuClickCallback(DisplayNode sender)
    {
        UETextButton button = sender as UETextButton;
        INavigateTalk talk = GameSystem.GetInstance().GetStorySystem().getAction("StoryNavigateTalk") as INavigateTalk;
        if (talk != null)
        {
            talk.Result = button.UserTag;
            // Releases the engine mutex before the choice is completed.
            StoryPlayer.getInstance().engine.setMutexComplete();
            talk.setComplete();
            ue_menu.Visible = false;
            CloseCharacter3D();
        }
    }
   

    /// <summary>
    /// Needs a StoryTalkSingle action, whose name, content, portrait names and speaker side feed
    /// the box.
    /// </summary>
    public void talk()
	{
        IStoryTalkSingle talk = GameSystem.GetInstance().GetStorySystem().getAction("StoryTalkSingle") as IStoryTalkSingle;

        if(talk.Name == null)
        {
            story_name.Text = string.Empty;
        }
        else
        {
            story_name.Text = talk.Name;
        }

        // Tap advance and the next label follow TouchEnable; the skip canvas is then hidden if
        // taps are off or SkipButtonVisible is false.
        DenyEventTouch(storyConfig.TouchEnable);
		if(!storyConfig.TouchEnable || !storyConfig.SkipButtonVisible) 
		{
			ControlSkip(false);
		}
        if(abt == null)
        {
            abt = new AttributedString();
        }
        else
        {
            abt.ClearString();
            abt.Append(talk.Content);
        }
        HeadType = talk.Type;
        // Speed and auto-advance delay are read again for every line, so a configuration change
        // takes effect on the next line.
        delayTime = storyConfig.DelayClosed;
        wordspan = storyConfig.TyperSpeed;
        // The text is prepared before the portraits because OpenCharacter2D may set mTypeing at
        // once when no slide is needed.
        BeginTypeing(talk.Content);
        OpenCharacter2D(talk.Head1, talk.Head2);
	}

	public void DenyEventTouch(bool canTouch)
	{
        canClickSkip = canTouch;
        touchEnable = canTouch;
        CvsSkip.Visible = canTouch;
        lbNext.Visible = canTouch;
	}

	public void ControlSkip(bool flag)
	{
        CvsSkip.Visible = flag;
	}

    public void navigateTalk()
    {

    }


    /// <summary>
    /// A null or empty name returns null and caches nothing; otherwise the image is created once
    /// from the name, path + "/npc/" and ".png", then reused.
    /// </summary>
    public Image GetNpcImage(string npcName, string path)
    {
        if (string.IsNullOrEmpty(npcName)) return null;

        if (!npcHead.ContainsKey(npcName))
        {
            Image img = MFUICommon.CreateImage(npcName, path + "/npc/", ".png");
            npcHead.Add(npcName, img);
        }

        return npcHead[npcName];
    }


    void OpenCharacter2D(string unitHead1, string unitHead2)
    {
        SetCharacterImage(mCvsHead1, unitHead1);
        SetCharacterImage(mCvsHead2, unitHead2);

        // The speaker's side is at full brightness and the other at 0.4: a TalkLeft line gives
        // left 1 and right 0.4.
        mCvsHead1.SetBright((HeadType == StoryConfiguration.TalkType.TalkLeft) ? 1 : 0.4f);
        mCvsHead2.SetBright((HeadType == StoryConfiguration.TalkType.TalkRight) ? 1 : 0.4f);
    }

    /// <summary>
    /// A portrait name equal to the player's character name is swapped for the player's image from
    /// the story system.
    /// </summary>
    void SetCharacterImage(UECanvasExt cvs, string imgName)
    {
        //非空img，播放左右图的方向动画
        string playerName = RoleDataManager.getInstance().characterInfo.name;
        if (playerName.Equals(imgName))
        {
            imgName = GameSystem.GetInstance().GetStorySystem().GetPlayerImg();
        }
        Image image = GetNpcImage(imgName, "/dynamic");
        if (image != null)
        {
            cvs.Visible = true;
            // UserData holds the name of the image shown: the same image means no slide and typing
            // starts now; a new image is set and slid in, and typing starts when the slide ends.
            if (cvs.UserData.Equals(imgName))
            {
                mTypeing = true;
            }
            else
            {
                cvs.UserData = imgName;
                cvs.SetImage(image);
                MoveAction(cvs);
            }

        }
        else
        {
            // No image: this side is hidden and its name cleared, so the next image slides in;
            // typing starts without waiting.
            mTypeing = true;
            cvs.Visible = false;
            cvs.UserData = string.Empty;
        }

    }

    /// <summary>
    /// 2张对话图的移动
    /// </summary>
    /// <param name="cvs"></param>
    void MoveAction(UECanvas cvs)
    {
        // Places the portrait one width outside its target: with OffsetX 0 and width 300, the left
        // head starts at -299 and slides to 1.
        if (cvs == mCvsHead1)
        {
            mCvsHead1.X = (LeftHeadTarget - mCvsHead1.Width);
        }
        else
            mCvsHead2.X = (RightHeadTarget + mCvsHead2.Width);

        MoveAction move = new MoveAction();
        move.TargetX = (cvs == mCvsHead1) ? LeftHeadTarget : RightHeadTarget;
        move.TargetY = cvs.Y;
        move.Duration = 0.5f;
        move.TransitionsType = 7;
        cvs.AddAction(move);
        // The finish callback sets mTypeing, which starts the typewriter.
        move.ActionFinishCallBack = HeadActionCallBack;

    }

    private void HeadActionCallBack(IActionCompment sender)
    {
        mTypeing = true;
    }

    void CloseCharacter3D()
    {
        mCvsHead1.Visible = false;
        mCvsHead2.Visible = false;
    }

    public override void Dispose()
    {
        // Drops the shared configuration so the next panel starts from default settings.
        StoryConfiguration.DestoryConfiguration();
        // Unhooks the button handlers before the references are dropped.
        btn_menu1.OnTouchClick = null;
        btn_menu2.OnTouchClick = null;
        btn_over.OnTouchClick = null;
        CloseCharacter3D();
        this.npcHead = null;
        this.abt = null;
        this.mRoot = null;
        this.story_title = null;
        this.story_name = null;
        this.story_text = null;
        this.ue_talkBg = null;
        this.ue_talkTitle = null;
        this.mCvsHead1 = null;
        this.mCvsHead2 = null;
        this.lab_tips = null;
        this.ue_panel = null;
        this.ue_menu = null;
        this.btn_menu1 = null;
        this.btn_menu2 = null;
        this.CvsSkip = null;
        this.storyConfig = null;

        base.Dispose();
    }

    
}
