/*
 * Holds the shared popup state for the game UI: one reused confirm dialog and notify view, a queue
 * of floating text tips, and a static loading indicator. Callers reach it through the lazily built
 * Instance. Every ShowAlert-style overload ends in InitAlertViewAll, which attaches the single
 * dialog to a parent or to the alert layer and then initialises it. Floating tips are built as
 * HTML text boxes, wrapped in FloatingHelper and queued. Update must run each frame to tick the
 * loading, release one queued tip after a height-dependent number of frames, move and fade the
 * active tips, and dispose the finished ones.
 */
using System.Collections.Generic;
using CommonAI;
using UnityEngine;
using CommonUI;
using CommonUI.UI;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.Display.Text;

/// <summary>
/// 弹出窗口与提示界面
/// </summary>
public class MFUIAlertManager
{
    /// <summary>
    /// Created lazily by Instance and cleared by Dispose, so the next Instance access builds a
    /// fresh manager.
    /// </summary>
    private static MFUIAlertManager mInstance = null;

    /// <summary>
    /// Starting height of each floating tip's text box; FloatingHelper grows the box when its rich
    /// text is taller.
    /// </summary>
    private int HTMLTIPS_HEIGHT = 42;
    private MFUIAlertViewNew mMFUIAlertViewNew;
    private MFUINotifyViewNew mMFUINotifyViewNew;
    /// <summary>
    /// Tips waiting their turn; Update moves the head of this list to mFloatingList once mFrame
    /// reaches frameCount.
    /// </summary>
    private List<FloatingHelper> mFloatingWaitList = new List<FloatingHelper>();
    /// <summary>
    /// Tips currently on screen; Update ticks each one and disposes it once it reports finished.
    /// </summary>
    private List<FloatingHelper> mFloatingList = new List<FloatingHelper>();
    /// <summary>
    /// Frames counted since the last tip was released; it only advances while tips are waiting.
    /// </summary>
    private uint mFrame;
    /// <summary>
    /// Frames to wait before the next release. It starts at 7 and is then set from the height of
    /// the tip just released, so a tall tip holds back the one after it for longer.
    /// </summary>
    private int frameCount = 7;
    /// <summary>
    /// Static so ShowLoadings can be called without an instance; ShowLoadings creates the
    /// instance through Instance, since LoadingTimesUp reads mInstance.
    /// </summary>
    private static MFUILoading mLoading;
    /// <summary>
    /// Caller's timeout callback from ShowLoadings; LoadingTimesUp runs it once and then clears it.
    /// </summary>
    private MFUILoadingTimesUp mTimeUp;

    public MFUIAlertManager()
    {
    }
    public MFUIAlertViewNew AlertView
    {
        get { return mMFUIAlertViewNew; }
    }
    public static MFUIAlertManager Instance 
    {
    	get 
    	{
			if (mInstance == null)
			{
				mInstance = new MFUIAlertManager();
			}
			return mInstance;
    	}
    }
    /// <summary>
    /// Detaches and disposes both views, disposes every queued and active tip and the shared
    /// loading, then nulls the lists and the singleton. Update needs the lists, so afterwards only
    /// a new object from Instance should be updated.
    /// </summary>
    public void Dispose()
    {
        if (mMFUIAlertViewNew != null)
        {
            mMFUIAlertViewNew.RemoveFromParent(false);
            mMFUIAlertViewNew.DoDispose();
            mMFUIAlertViewNew = null;
        }
        if (mMFUINotifyViewNew != null)
        {
            mMFUINotifyViewNew.RemoveFromParent(false);
            mMFUINotifyViewNew.DoDispose();
            mMFUINotifyViewNew = null;
        }
        ClearAllFloatingTips();
        mFloatingWaitList = null;
        mFloatingList = null;

        if (mLoading != null)
        {
            mLoading.Dispose();
            mLoading = null;
        }

        mInstance = null;
    }

    private void AddUIToStage(DisplayNode ui)
    {
        
        MFUISystem.UIStage.LayerAddChild(ui, UILayer.Alert);
    } 
    
    /// <summary>
    /// Only detaches the views and keeps the objects, so the next alert or notify reuses them.
    /// </summary>
    public void CloseAllAlertUI()
    {
        if (mMFUIAlertViewNew != null)
        {
            mMFUIAlertViewNew.RemoveFromParent(false);
        }
        if (mMFUINotifyViewNew != null)
        {
            mMFUINotifyViewNew.RemoveFromParent(false);
        }
    }
    
    /// <summary>
    /// All alert calls share one MFUIAlertViewNew, created on first use. A null parent puts it on
    /// the stage's alert layer, otherwise it goes under the given node, and the modal flag is set
    /// again on every call.
    /// </summary>
    private void OpenAlert(DisplayNode parent, bool isModelWin)
    {

        if (mMFUIAlertViewNew == null)
		{
            mMFUIAlertViewNew = new MFUIAlertViewNew();
		}
        if (parent == null)
        {
            AddUIToStage(mMFUIAlertViewNew);
        }
        else
		{
            parent.AddChild(mMFUIAlertViewNew);
		}
        mMFUIAlertViewNew.IsModel = isModelWin;
    }
    /// <summary>
    /// Common path of all alert overloads: the view is attached first, then Init sets its content,
    /// buttons and type.
    /// </summary>
    private void InitAlertViewAll(string title, string msg, string btnOkName, MFAlertEventHandler funcOk,
        string btnCancelName, MFAlertEventHandler funcCancel, bool forceRecordState, bool isMode, DisplayNode parentNode, bool cancelBtn, string strKey,MFUIAlertViewNew.MFUIALERT_TYPE type)
    {
        OpenAlert(parentNode, isMode);
        mMFUIAlertViewNew.Init(title,msg,btnOkName,funcOk,btnCancelName,funcCancel, cancelBtn, strKey, type,forceRecordState);       
    }
    public void ShowAlert(string title, string msg, string btnOkName, MFAlertEventHandler funcOk, string btnCancelName, MFAlertEventHandler funcCancel, bool isModel, DisplayNode parentNode, bool cancelBtn)
    {
        InitAlertViewAll(title,msg,btnOkName,funcOk,btnCancelName,funcCancel,false, isModel, parentNode,cancelBtn,string.Empty, MFUIAlertViewNew.MFUIALERT_TYPE.E_SHOWALERT);
    }
    /// <summary>
    /// Always shows the cancel button, and passes isMode ahead of parentNode, which is the order
    /// the overload above expects.
    /// </summary>
    public void ShowAlert(string title, string msg, string btnOkName, MFAlertEventHandler funcOk, string btnCancelName, MFAlertEventHandler funcCancel = null, DisplayNode parentNode = null, bool isMode = false)
    {
        ShowAlert(title, msg, btnOkName, funcOk, btnCancelName, funcCancel, isMode, parentNode, true);
    }
    /// <summary>
    /// OK-only dialog: no cancel text or callback, no cancel button, and the stage's alert layer as
    /// parent.
    /// </summary>
    public void ShowAlert(string title, string msg, string btnOkName, MFAlertEventHandler funcOk = null, bool isMode = false)
    {
        ShowAlert(title, msg, btnOkName, funcOk, null, null, isMode, null, false);
    }
    /// <summary>
    /// Uses type E_SHOWNOTTIPS with an empty title; strKey and forceRecordState are handed to the
    /// view's Init.
    /// </summary>
    public void ShowAlertAndTips(string msg, string strKey, string btnOkName, MFAlertEventHandler funcOk, string btnCancelName, MFAlertEventHandler funcCancel, bool forceRecordState, bool isModel, DisplayNode parentNode, bool cancelBtn)
    {
        InitAlertViewAll(string.Empty, msg, btnOkName, funcOk, btnCancelName, funcCancel, forceRecordState, isModel, parentNode, cancelBtn, strKey, MFUIAlertViewNew.MFUIALERT_TYPE.E_SHOWNOTTIPS);
    }
    public void ShowAlertAndTips(string msg, string strKey, string btnOkName, MFAlertEventHandler funcOk, string btnCancelName, MFAlertEventHandler funcCancel,bool forceRecordState = false, bool isMode = false, DisplayNode parentNode = null)
    {
        ShowAlertAndTips(msg, strKey, btnOkName, funcOk, btnCancelName, funcCancel, forceRecordState, isMode, parentNode,true);
    }
    /// <summary>
    /// Same as ShowAlert except that the view is initialised with type E_SHOWDesc.
    /// </summary>
    public void ShowAlertAndDiamond(string title,string msg, string btnOkName, MFAlertEventHandler funcOk, string btnCancelName, MFAlertEventHandler funcCancel, bool isMode = false, DisplayNode parentNode=null,bool cancelBtn = true)
    {
        InitAlertViewAll(title, msg, btnOkName, funcOk, btnCancelName, funcCancel, false, isMode, parentNode, cancelBtn, string.Empty, MFUIAlertViewNew.MFUIALERT_TYPE.E_SHOWDesc);
    }

    /// <summary>
    /// Same as ShowAlertAndDiamond but with type E_CountDown30Sec.
    /// </summary>
    public void ShowAlertDelay30Sec(string title, string msg, string btnOkName, MFAlertEventHandler funcOk, string btnCancelName, MFAlertEventHandler funcCancel, bool isMode = false, DisplayNode parentNode = null, bool cancelBtn = true)
    {
        InitAlertViewAll(title, msg, btnOkName, funcOk, btnCancelName, funcCancel, false, isMode, parentNode, cancelBtn, string.Empty, MFUIAlertViewNew.MFUIALERT_TYPE.E_CountDown30Sec);       
    }
    /// <summary>
    /// Tips variant without a cancel button; the cancel text and callback are passed as null.
    /// </summary>
    public void ShowAlertAndTips(string msg, string strKey, string btnOkName, MFAlertEventHandler funcOk = null, bool foceRecordState=false, bool isMode = false, DisplayNode parentNode = null)
    {
        ShowAlertAndTips(msg, strKey, btnOkName, funcOk, null, null, foceRecordState, isMode, parentNode, false);
    }
    //带html格式的文本
    public void ShowHtmlAlert(string title, string msg, string btnOkName, MFAlertEventHandler funcOk, string btnCancelName, MFAlertEventHandler funcCancel, DisplayNode parentNode = null)
    {        
        // This resolves to the ShowAlert overload that takes parentNode and then isMode, so the
        // dialog is modal and shows a cancel button. It uses the shared MFUIAlertViewNew, not
        // MFUIAlertViewHtml.
        ShowAlert(title, msg, btnOkName, funcOk, btnCancelName, funcCancel,parentNode,true);
    }
    
    private void OpenNotifyView(DisplayNode parent)
    {
        if (mMFUINotifyViewNew == null)
        {
            mMFUINotifyViewNew = new MFUINotifyViewNew();
        }
        if (parent == null)
        {
            AddUIToStage(mMFUINotifyViewNew);
        }
        else
        {
            parent.AddChild(mMFUINotifyViewNew);
        }
    }
    private void CloseNotifyView()
    {
        mMFUINotifyViewNew.CloseNotifyView();
        bool dynamicUI = mMFUINotifyViewNew.IsDynamicUI();
        if (dynamicUI)
        {
            mMFUINotifyViewNew = null;
        }
    }
    public void ShowNotifyView(string msg, float msgTime = 2f, DisplayNode parent=null)
    {
        // Empty text shows nothing; otherwise the message becomes a yellow floating tip that rises
        // 120 units, queued behind any tips already waiting.
        if (string.IsNullOrEmpty(msg)) return;
        ShowFloatingTips(msg, TextConstant.COLOR_YELLOW, 120, parent);
    }
    /// <summary>
    /// 此接口插入消息列表头部的，请使用灰度级别的消息推送，需要重要提示让玩家知道的
    /// 消息请使用 ShowNotifyView
    /// </summary>
    /// <param name="msg"></param>
    public void ShowPriorityNotifyView(string msg)
    {
        if (string.IsNullOrEmpty(msg)) return;
        // Queued tips are disposed before they ever appear, so the new message is next in line.
        foreach (FloatingHelper f in mFloatingWaitList)
        {
            f.Dispose();
        }
        mFloatingWaitList.Clear();
        // Visible tips are not removed at once; BeginFadeOut shortens their remaining path so they
        // fade out from where they are.
        foreach (FloatingHelper f in mFloatingList)
        {
            f.BeginFadeOut();
        }
        // The new tip is the only waiting one, but Update still releases it only when the frame
        // counter allows.
        ShowFloatingTips(msg, TextConstant.COLOR_YELLOW,120,null,null,25);
    }

    public void ShowFloatingTips(DisplayNode node, float distance, DisplayNode parent, Point2D beginPosition)
    {
        // The helper only stores the node and start point; the node is positioned and attached
        // when Update first ticks it through start().
        FloatingHelper floatHelper = new FloatingHelper(node, distance, parent, beginPosition);
        // The wait list is null after Dispose, and in that case the helper is not queued.
        if (mFloatingWaitList != null)
        {
            mFloatingWaitList.Add(floatHelper);
        }
    }

    /// <summary>
    /// 飘字显示
    /// </summary>
    /// <param name="text"></param>
    /// <param name="color"></param>
    /// <param name="distance"></param>
    /// <param name="parent"></param>
    /// <param name="beginPosition"></param>
    public void ShowFloatingTips(string text, uint color, float distance = 120, DisplayNode parent = null, Point2D beginPosition = null,int fontSize=25)
    {
        if (string.IsNullOrEmpty(text)) return;
        // Wraps the text in a font tag with the colour written as uppercase hex. For example,
        // uint.MaxValue with the default size gives size='25' color='FFFFFFFF'.
        text = "<font size='" + fontSize + "' color='" + color.ToString("X") + "'>" + text + "</font>";
        // String tips default to the stage's alert layer, so helpers built here always have a
        // parent.
        if (parent == null)
        {
            parent = MFUISystem.UIStage.GetUIAlertLayer();
        }
        if (beginPosition == null)
        {
            // The default start is 100 units above the parent's vertical middle, with x at 0
            // because the box spans the parent's full width. For example, a 720-high parent gives
            // y = 260.
            beginPosition = new Point2D(0, parent.Bounds.height * 0.5f - 100);
        }

        UITextBoxHtml textBoxHtml = new UITextBoxHtml();
        // The box is as wide as the parent and HTMLTIPS_HEIGHT tall; FloatingHelper raises the
        // height to the laid-out content height when that is larger.
        textBoxHtml.setSize(parent.Bounds.width, HTMLTIPS_HEIGHT);
        textBoxHtml.RichTextLayer.SetWidth(parent.Bounds.width);
        textBoxHtml.RichTextLayer.SetAnchor(RichTextAnchor.TopLeft);
        RichTextHtml html = new RichTextHtml(textBoxHtml);
        html.SetHtmlRichText(text);
        textBoxHtml.TouchPassHere = true;
        ShowFloatingTips(textBoxHtml, distance, parent, beginPosition);
    }
    public void ShowFloatingTips(string text)
    {
        // Uses the maximum uint, written as FFFFFFFF, as the colour, with the default distance and
        // font size.
        ShowFloatingTips(text, uint.MaxValue);
    }
    
    /// <summary>
    /// Disposes tips whether waiting or already shown, then empties both lists; null lists are
    /// skipped.
    /// </summary>
    public void ClearAllFloatingTips()
    {
        if (mFloatingWaitList != null)
        {
            foreach (FloatingHelper f in mFloatingWaitList)
            {
                f.Dispose();
            }
            mFloatingWaitList.Clear();
        }
        if (mFloatingList != null)
        {
            foreach (FloatingHelper f in mFloatingList)
            {
                f.Dispose();
            }
            mFloatingList.Clear();
        }
    }
    /// <summary>
    /// Per-frame driver: ticks the loading, releases at most one waiting tip per call, then
    /// advances every active tip.
    /// </summary>
    public void Update(float deltaTime)
    {
        UpdateLoading(deltaTime);
        if (mFloatingWaitList.Count > 0)
        {
            mFrame++;
            // With frameCount 7 and mFrame at 0, the first queued tip moves after seven calls. A
            // released tip 42 units high then sets frameCount to 10, so the next tip waits ten
            // frames.
            if (mFrame >= frameCount && mFloatingWaitList.Count > 0)
            {
                mFrame = 0;
                FloatingHelper fn = mFloatingWaitList[0];
                mFloatingList.Add(fn);
                // The wait is read from the tip being released, so it sets the delay for the tip
                // after it.
                frameCount = fn.GetWaitFrame();
                mFloatingWaitList.RemoveAt(0);
            }
        }
        // The count is taken after the release, so a newly released tip gets its first Update, and
        // with it start(), in the same frame.
        int count = mFloatingList.Count;
        if (count > 0)
        {
            FloatingHelper f = null;
            List<FloatingHelper> removeList = null;
            for (int i = 0; i < count; i++)
            {
                f = mFloatingList[i];
                // A finished tip is not updated again. It is collected and removed after the loop,
                // so the indexed walk over mFloatingList stays intact.
                if (f.IsFinsish())
                {
                    if (removeList == null)
                    {
                        removeList = new List<FloatingHelper>();
                    }
                    removeList.Add(f);
                }
                else
                {
                    f.Update();
                }
            }
            if (removeList != null)
            {
                foreach (FloatingHelper h in removeList)
                {
                    mFloatingList.Remove(h);
                    h.Dispose();
                }
                removeList.Clear();
                removeList = null;
            }
        }
    }
    /// <summary>
    /// Static entry point: the loading object is created on the first call and kept. Each call
    /// replaces the stored timeout callback, so only the latest caller's callback runs.
    /// </summary>
    public static void ShowLoadings(bool flag = true, bool showImmediately = false,float waitTime = 10,MFUILoadingTimesUp callBack=null)
    {        
        if (mLoading == null)
        {
            mLoading = new MFUILoading();
        }

        // A null callBack clears any callback stored by an earlier call.
        Instance.mTimeUp = callBack;
        // LoadingTimesUp is the timeout handler given to the loading; flag, showImmediately and
        // waitTime pass through unchanged.
        mLoading.Show(flag, showImmediately,waitTime, LoadingTimesUp);
    }

    /// <summary>
    /// Shows the server-no-response text as a floating tip with colour FFFFFFFF, then runs the
    /// caller's callback if one was set.
    /// </summary>
    private static void LoadingTimesUp()
    {
        mInstance.ShowFloatingTips(TextConstant.GetValue(TextConstantName.SERVER_NORESPONSE));
        if (mInstance.mTimeUp!=null)
        {
            mInstance.mTimeUp();
        }
        // Cleared after the call, so a later timeout without a new callback only shows the tip.
        mInstance.mTimeUp = null;
    }

    /// <summary>
    /// Does nothing until ShowLoadings has created the loading object.
    /// </summary>
    public static void ShowLoadingsTip(string tip)
    {
        if (mLoading == null)
        {
            return;
        }
        mLoading.ShowTip(tip);
    }

    /// <summary>
    /// Runs first in Update, so the loading advances even when there are no tips.
    /// </summary>
    private void UpdateLoading(float deltaTime)
    {
        if (mLoading != null)
        {
            mLoading.Update(deltaTime);
        }
    }

    private void ClearLoadings()
    {
        if (mLoading != null)
        {
            mLoading.Dispose();
            mLoading = null;
        }
    }
    /// <summary>
    /// Moves one display node upward from a start point over a clamped distance, fading it in,
    /// holding full alpha and then fading it out. The manager queues it, calls Update each frame
    /// and disposes it once IsFinsish is true.
    /// </summary>
    internal class FloatingHelper
    {
        private bool mStart;
        /// <summary>
        /// Units moved per Update; the steps run 8, 7, 6, 5, 4, 3, 2 and then stay at 3.
        /// </summary>
        private float mSpeed = 8;
        private float mDistance;
        private bool mIsFinish;
        private DisplayNode mNode;
        private DisplayNode mParent;
        private Point2D mBeginPosition;
        private Point2D mEndPosition;
        /// <summary>
        /// Lengths of the fade-in (40% of the travel) and fade-out (20%) bands.
        /// </summary>
        private float fadeInScale;
        private float fadeOutScale;
        /// <summary>
        /// Y bounds set in start(). While Y lies between fadeInEndPos and fadeOutStartPos, alpha is
        /// 1.
        /// </summary>
        private float fadeInEndPos;
        private float fadeOutStartPos;
        /// <summary>
        /// Alpha the fade-out scales from. It is reset to 1 in the full-alpha band and captured by
        /// BeginFadeOut.
        /// </summary>
        private float beginAlpha;
        internal FloatingHelper(DisplayNode node, float distance, DisplayNode parent, Point2D beginPosition)
        {
            mNode = node;
            mParent = parent;
            // Travel is clamped to 20 to 640. For example, 120 stays 120, which gives fadeInScale
            // 48 and fadeOutScale 24.
            mDistance = Mathf.Clamp(distance, 20, 640);
            fadeInScale = mDistance * 0.4f;
            fadeOutScale = mDistance * 0.2f;
            if (node is UITextBoxHtml)
            {
                UITextBoxHtml textHtml = node as UITextBoxHtml;
                // Grows an HTML box to its laid-out content height when the content is taller than
                // the box.
                if (textHtml.Bounds.height < textHtml.RichTextLayer.ContentHeight)
                {
                    textHtml.setSize(textHtml.Bounds.width, textHtml.RichTextLayer.ContentHeight);
                }
            }
            // A node taller than half the distance starts higher by half its height, and its
            // height is capped at half the distance argument.
            if (node.Bounds.height > distance * 0.5f)
            {
                // Changes the Point2D object that was passed in, which is then kept as
                // mBeginPosition.
                beginPosition.y -= node.Bounds.height * 0.5f;
                node.Bounds.height = distance * 0.5f;

            }
            mBeginPosition = beginPosition;
            // The end point is straight above the start by mDistance. For example, start y 260 and
            // distance 120 give end y 140.
            mEndPosition = new Point2D(beginPosition.x, beginPosition.y - mDistance);
        }

        public bool IsFinsish()
        {
            return mIsFinish;
        }

        /// <summary>
        /// Runs on the first Update: places the node, derives the fade bounds, then attaches it.
        /// For example, begin 260, end 140 and scales 48 and 24 give fadeInEndPos 212 and
        /// fadeOutStartPos 164.
        /// </summary>
        public void start()
        {
            mNode.X = mBeginPosition.x;
            mNode.Y = mBeginPosition.y;
            fadeInEndPos = mBeginPosition.y - fadeInScale;
            fadeOutStartPos = mEndPosition.y + fadeOutScale;
            mStart = true;
            if (mParent != null)
            {
                // A parent disposed while the tip waited marks the tip finished without attaching
                // it, so the manager drops it on the next frame.
                if (mParent.IsDispose)
                {
                    mIsFinish = true;
                }
                else
                {
                    mParent.AddChild(mNode);
                }
            }
            else
            {
                // Reached only for nodes queued with a null parent; they go on the stage's tip
                // layer.
                MFUISystem.UIStage.LayerAddChild(mNode, UILayer.Tip);
            }
        }
        /// <summary>
        /// A node that has not yet reached the fade-out bound starts fading at its current Y over
        /// fadeOutScale units. The fade is scaled from its present alpha instead of 1.
        /// </summary>
        public void BeginFadeOut()
        {
            if (mNode.Y > fadeOutStartPos)
            {
                fadeOutStartPos = mNode.Y;
                mEndPosition.y = fadeOutStartPos - fadeOutScale;
            }
            beginAlpha = mNode.Alpha;
        }
        public virtual void Update()
        {
            if (!mStart)
            {
                start();
            }
            // The node moves first and the speed is adjusted afterwards, so each slowdown applies
            // from the next frame.
            mNode.Y -= mSpeed;
            if (mSpeed < 3)
            {
                mSpeed = 3;
            }
            else
            {
                mSpeed--;
            }
            // Fade-in band: alpha grows with the distance travelled. For example, after the first
            // 8-unit step it is 8 / 48, about 0.17.
            if (mNode.Y > fadeInEndPos)
            {
                mNode.Alpha = (mBeginPosition.y - mNode.Y) / fadeInScale;
            }
            else if (mNode.Y < fadeOutStartPos)
            {
                // Alpha falls linearly from beginAlpha to 0 over the last fadeOutScale units. For
                // example, at y 152 with end 140 and scale 24 it is 0.5 times beginAlpha, and the
                // tip finishes at or past y 140.
                float f = (mNode.Y - mEndPosition.y) / fadeOutScale;
                mNode.Alpha = f * beginAlpha;
                if (mNode.Alpha <= 0)
                {
                    mIsFinish = true;
                }
            }
            else
            {
                mNode.Alpha = 1;
                beginAlpha = 1;
            }
        }
        /// <summary>
        /// The node is nulled after disposal, so repeat calls leave it alone.
        /// </summary>
        public void Dispose()
        {
            if (mNode != null)
            {
                mNode.RemoveFromParent(false);
                mNode.Dispose();
                mNode = null;
            }
            mParent = null;
            mBeginPosition = null;
        }
        /// <summary>
        /// Frames the manager waits after releasing this tip before it releases the next: 7, plus
        /// half of the height above 35, truncated. For example, height 42 gives 10 and height 60
        /// gives 19.
        /// </summary>
        public int GetWaitFrame()
        {
            int retVal = 7;
            int addFrame = 0;
            if (mNode.Bounds.height > 35)
            {
                addFrame = (int)((mNode.Bounds.height - 35) * 0.5f);
            }
            return retVal + addFrame;
        }
    }
}
