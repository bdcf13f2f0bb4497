/*
 * Runs the compose-mail panel. It loads its layout from a GUI file, wires the recipient, subject
 * and body inputs and the send, friend-pick and close buttons, and registers itself with
 * MailSystem for send success and recipient updates. Send reads the three inputs, restores the
 * full subject behind its shortened display, and hands them to MailSystem.SendMailRequest. When
 * MailSystem reports success through OnSendMail, the panel hides itself. Show and Hide animate the
 * root's scale, and Hide clears the inputs. Dispose calls UnInit, which drops the root and both
 * MailSystem handlers.
 */
using System;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;

/// <summary>
/// 撰写邮件界面
/// </summary>
public class MFUIWriteMailPanel : MaskScreenUI
{
    /// <summary>
    /// Root of the layout loaded from the GUI file; every input, label and button is looked up from
    /// it by name, so it must be set before Init runs and it is nulled in UnInit.
    /// </summary>
    UERoot mRoot;
    const string Recipient = "yj_ipt_sjr";
    const string Theme = "yj_ipt_zt";
    const string Content = "yj_ipt_zw";
    const string SendBtn = "yj_btn_fs";
    const string FriendBtn = "yj_btn_tianjia";
    const string CloseBtn = "yj_btn_fanhui";
    MFUIFriendListPanel mFreindList; 
    // Full subject as typed; the input box may only hold its shortened form.
    string mThemeText = string.Empty;

  /// <summary>
    /// 构造
    /// </summary>
    /// <param name="y">相对于背景中心的坐标偏移</param>
    public MFUIWriteMailPanel(int y = -70)
    {
        // The offset is stored before LoadFile runs, and LoadFile ends by calling Init, so a new
        // panel is fully wired when the constructor returns.
        base.Y = y;
        LoadFile();
    }
	
	/// <summary>
	/// Bounds take the root's size and the root is placed at the center of those bounds; Init is
	/// called last because it looks up children of mRoot.
	/// </summary>
	private void LoadFile()
	{
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile(@"/ui_edit/xml/shejiao/UI_Email_xie.gui.xml");
        mRoot.TouchPassHere = true;
        Bounds = new Rectangle2D(0f, 0f, mRoot.Width, mRoot.Height);
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        AddChild(mRoot);
        Init();
	}	
	
    /// <summary>
    /// 唤出时调用
    /// </summary>
    public override void Show()
    {
        // The friend-pick canvas is offset by half its size on each show, then the root scales
        // back to 1 over showDuration with Back easing, undoing the 0.1 scale that Hide leaves
        // behind.
        UECanvas ib = mRoot.GetUI("haoyouxuanze") as UECanvas;
        ib.X = -ib.Width * 0.5f;
        ib.Y = -ib.Height * 0.5f;
        this.isShow = true;
        base.Enable = true;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1;
        action.ScaleY = 1;
        action.Duration = this.showDuration;
		action.TransitionsType = (int)CommonUI.Action.TransitionsType.Back;
        mRoot.AddAction(action);
    }

    /// <summary>
    /// 隐藏时调用,隐藏界面会引用该方法
    /// </summary>
    public override void Hide()
    {
        // Inputs are cleared as soon as hiding starts, not when the animation ends; HideCallBack
        // runs only after the scale action to 0.1 finishes.
        UECanvas ib = mRoot.GetUI("haoyouxuanze") as UECanvas;
        this.isShow = false;
        ClearLabel();
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = this.hideDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.Quint;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }

    /// <summary>
    /// 返回唯一ID,参考UILayerIDManager
    /// </summary>
    /// <returns></returns>
    public override uint GetID()
    {
        return (uint)UILayerID.MFUIWriteMailPanel;
    }

    /// <summary>
    /// 清理资源
    /// </summary>
    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    public override void Init()
    {
        // Recipient names are capped at 6 characters, while the subject and body caps come from
        // gameConfigMap entries; int.Parse throws if either configured value is not an integer.
        UETextInput recipient = (UETextInput)mRoot.GetUI(Recipient);
        recipient.SetTextAnchor(Anchor.MiddleCenter);
        recipient.MaxLength = 6;
        recipient.ScrollRect = new Rectangle2D(recipient.Width, recipient.Height);
        UETextInput theme = (UETextInput)mRoot.GetUI(Theme);
        theme.SetTextAnchor(Anchor.MiddleCenter);
        theme.MaxLength = int.Parse(ItemManager.getInstance.gameConfigMap["mailTitleWordMax"].gameConfigValue);
        theme.ScrollRect = new Rectangle2D(theme.Width, theme.Height);
        // Finished subject input goes through HandleThemeInputFinishCallBack, which keeps the full
        // text and may replace the box text with a shortened form.
        theme.OnInputFinishCallBack = HandleThemeInputFinishCallBack;
        //内容
        UETextInput content = (UETextInput)mRoot.GetUI(Content);
        content.MutlipleLine = true;
        // Each finished body edit refreshes the character counter; Init also calls the same method
        // with an empty string, so the counter starts at 0 over the configured maximum.
        content.OnInputFinishCallBack = HandleInputFinishCallBack;
        content.MaxLength = int.Parse(ItemManager.getInstance.gameConfigMap["mailTextWordMax"].gameConfigValue);
        content.ScrollRect = new Rectangle2D(content.Width, content.Height);
        //判断最大长度
        HandleInputFinishCallBack(string.Empty);
        //发送按钮
        mRoot.GetUI(SendBtn).OnTouchClick = OnClcikSend;
        //添加好友按钮
        mRoot.GetUI(FriendBtn).OnTouchClick = OnClickFriend;
        //关闭按钮
        mRoot.GetUI(CloseBtn).OnTouchClick = OnClickClose;

        //添加事件
        GameSystem.GetInstance().GetMailSystem().OnSendMail = SendMailSuccess;
        // Both handlers are plain assignments, so this panel replaces whatever was registered
        // before and MailSystem then calls only this panel.
        GameSystem.GetInstance().GetMailSystem().OnSetRecipients = SetRecipient;
    }

    /// <summary>
    /// mRoot is nulled here, so no method that calls mRoot.GetUI may run after UnInit.
    /// </summary>
    public override void UnInit()
    {
        mRoot = null;
        MailSystem mailSystem = GameSystem.GetGameSystem<MailSystem>();
        if (mailSystem.OnSendMail != null)
        {
            mailSystem.OnSendMail = null;
        }
        if (mailSystem.OnSetRecipients != null)
        {
            mailSystem.OnSetRecipients = null;
        }
    }

    /// <summary>
    /// 刷新字数
    /// </summary>
    /// <param name="rlt"></param>
    private void HandleInputFinishCallBack(string rlt)
    {
        // The counter shows the body length over the configured maximum string; a 25-character
        // body with a maximum of 200 reads 25/200.
        UELabel numword = mRoot.GetUI("yj_txt_zishu") as UELabel;
        numword.Text = rlt.Length + "/" + ItemManager.getInstance.gameConfigMap["mailTextWordMax"].gameConfigValue;
    }

    private void HandleThemeInputFinishCallBack(string rlt)
    {
        // Subjects longer than 10 characters are cut to 10 characters plus "...", so a
        // 15-character subject becomes 13 characters on screen. The full text is kept for sending.
        if (rlt != ShortTheme(mThemeText))
        {
            // The text is stored only when it differs from the current shortened display; a box
            // finished again without edits still holds the shortened copy, and storing that would
            // lose the characters that were cut off.
            mThemeText = rlt;
        }
        if (rlt.Length > 10)
        {
            UETextInput theme = (UETextInput)mRoot.GetUI(Theme);
            theme.Text = rlt.Substring(0, 10) + "...";
        }
    }

    /// <summary>
    /// Used by both the subject callback and send to recognise the shortened display: "abc" maps to
    /// itself, while a 12-character text maps to its first 10 characters plus three dots.
    /// </summary>
    private string ShortTheme(string text)
    {
        return text.Length > 10 ? text.Substring(0, 10) + "..." : text;
    }

    /// <summary>
    /// 发送邮件回复
    /// </summary>
    /// <param name="protocol"></param>
    private void SendMailData(Protocol protocol)
    {
    }

    /// <summary>
    /// Assigned to MailSystem.OnSendMail in Init, so it runs when the send-mail response carries
    /// opt 0.
    /// </summary>
    private void SendMailSuccess()
    {
        this.Hide();
    }

    /// <summary>
    /// 填充信息
    /// </summary>
    private void SetMailInfo()
    {
        // Reply mode fills the form from the mail kept on MailSystem; the reply prefix is added
        // only when the subject does not already contain it, so replying to a reply does not stack
        // prefixes.
        if (GameSystem.GetInstance().GetMailSystem().isReply)
        {
            ((UETextInput)mRoot.GetUI(Recipient)).Text = GameSystem.GetInstance().GetMailSystem().mName;
            if (GameSystem.GetInstance().GetMailSystem().mTheme.Contains(TextConstant.GetValue(TextConstantName.MAILREPLY)))
            {
                ((UETextInput)mRoot.GetUI(Theme)).Text = GameSystem.GetInstance().GetMailSystem().mTheme;             
            }
            else
            {
                ((UETextInput)mRoot.GetUI(Theme)).Text = TextConstant.GetValue(TextConstantName.MAILREPLY) + GameSystem.GetInstance().GetMailSystem().mTheme; 
            }
            ((UETextInput)mRoot.GetUI(Content)).Text = GameSystem.GetInstance().GetMailSystem().mContent;
        }
        else
        {
            ClearLabel();
        }
    }

    /// <summary>
    /// The recipient is filled before Show, so the field is already set when the scale-in animation
    /// starts.
    /// </summary>
    public void SetMailInfo(string recipient)
    {
        ((UETextInput)mRoot.GetUI(Recipient)).Text = recipient;
        this.Show();
    }
    
    private void ClearLabel()
    {
        ((UETextInput)mRoot.GetUI(Recipient)).Text = string.Empty;
        ((UETextInput)mRoot.GetUI(Theme)).Text = string.Empty;
        ((UETextInput)mRoot.GetUI(Content)).Text = string.Empty;
    }

    /// <summary>
    /// 发送
    /// </summary>
    /// <param name="sender"></param>
    private void OnClcikSend(DisplayNode sender)
    {
        string recipient = ((UETextInput)mRoot.GetUI(Recipient)).Text;
        string theme = ((UETextInput)mRoot.GetUI(Theme)).Text;
        // If the box still equals the shortened form of the stored subject, the stored full text
        // is sent instead; for a 15-character subject the box holds 13 characters and all 15 are
        // sent.
        if (theme == ShortTheme(mThemeText))
        {
            theme = mThemeText;
        }
        string content = ((UETextInput)mRoot.GetUI(Content)).Text;
        // Only the recipient is checked, so an empty subject or body is still sent.
        if (recipient != string.Empty)
        {
            GameSystem.GetInstance().GetMailSystem().SendMailRequest(recipient, theme, content);
        }
        else
        {
            MFUIAlertManager.Instance.ShowNotifyView(TextConstant.GetValue(TextConstantName.SELECTMAIL), 1.0f);
        }
    }

    /// <summary>
    /// 选择好友
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickFriend(DisplayNode sender)
    {
        // Each click creates a new friend list and adds it under the root.
        MFUIFriendListPanel freindList = new MFUIFriendListPanel();
        mRoot.AddChild(freindList);
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="sender"></param>
    private void OnClickClose(DisplayNode sender)
    {
        this.Hide();
    }

    /// <summary>
    /// 设置收件人
    /// </summary>
    /// <param name="str"></param>
    public void SetRecipient(string str)
    {
        ((UETextInput)mRoot.GetUI(Recipient)).Text = str;
    }
}
