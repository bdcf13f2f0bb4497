/*
 * Shows the player's mailbox: it loads its layout from a GUI XML file, makes itself the
 * MailSystem's data callback in Init and asks for the mail list. Server replies come back through
 * HandleOnRecvData, keyed by message id. They fill mMailInfoList, rebuild the scrolling title rows
 * and then request the body of the first mail. Clicking a row stores that mail's id in mMailId and
 * its row in mIndex, and the delete, receive and reply actions and the reply handlers all work on
 * those two fields. mIsDelete, mIsItem and mIsReceive carry state from a request to its reply, and
 * UnInit resets all of it and detaches the callback.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

public class MFUIMailListPanel : MFUIFormBase
{
    /// <summary>
    /// Root of the loaded layout; every widget in this panel is looked up by name through it.
    /// </summary>
    private UERoot mRoot;
    private MailSystem mSystem;
    private UEScrollPanList mScrollPanList;
    /// <summary>
    /// Local copy of the mailbox; row indexes in the scroll list index into it, so its count must
    /// match the count last passed to SetScrollPan.
    /// </summary>
    private List<MailInfo> mMailInfoList = new List<MailInfo>();
    /// <summary>
    /// Id of the mail currently shown; read, delete and receive requests and the local DeleteMail
    /// all target it.
    /// </summary>
    private long mMailId;
    /// <summary>
    /// True when the mail last read carried at least one reward item; OnClickDeleteMail then asks
    /// for confirmation before deleting.
    /// </summary>
    private bool mIsItem;
    /// <summary>
    /// Simple infos of the shown mail's reward items, handed to the item show panel.
    /// </summary>
    private List<ItemBase.ItemSimpleInfo> mItemList = new List<ItemBase.ItemSimpleInfo>();
    /// <summary>
    /// Set by the receive prompt's confirm choice so that a successful receive reply also removes
    /// the mail from the local list.
    /// </summary>
    private bool mIsDelete;
    /// <summary>
    /// True once the shown mail's attachment counts as claimed; OnClickReceiveItem does nothing
    /// while it is set.
    /// </summary>
    private bool mIsReceive;
    /// <summary>
    /// Row index that CallBack draws as highlighted.
    /// </summary>
    private int mIndex;
    /// <summary>
    /// Child panels are created on first use, reused afterwards and disposed in UnInit.
    /// </summary>
    private MFUIItemShowPanel mItemShowPanel;
    private MFUIWriteMailPanel mWriteMailPanel;

    /// <summary>
    /// The layout is loaded here so that its widgets exist before Init looks them up.
    /// </summary>
    public MFUIMailListPanel()
    {
        this.TouchStopHere = false;
        this.LoadFile();
    }

    private void LoadFile()
    {
        this.mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/shejiao/UI_Email.gui.xml");
        AddChild(this.mRoot);
    }

    public override uint GetID()
    {
        return MFUIConstant.UI_ID_MailListPanel;
    }

    /// <summary>
    /// IsMailShow(true) puts the panel in its empty state until the list arrives, and the callback
    /// is assigned before MailListRequest so the reply is routed to HandleOnRecvData.
    /// </summary>
    public override void Init()
    {
        mSystem = GameSystem.GetGameSystem<MailSystem>();
        IsMailShow(true);

        mRoot.GetUI("sendEmail").OnTouchClick = this.OnClickWriteMail;
        mRoot.GetUI("deleteAll").OnTouchClick = this.OnClickAllDelete;
        mRoot.GetUI("receiveAll").OnTouchClick = this.OnClickAllExtract;
        mRoot.GetUI("delete").OnTouchClick = this.OnClickDeleteMail;
        mRoot.GetUI("receive").OnTouchClick = this.OnClickAccessory;
        mRoot.GetUI("respond").OnTouchClick = this.OnClickReplyMail;

        mSystem.OnMailData = HandleOnRecvData;
        mSystem.MailListRequest();
    }

    /// <summary>
    /// UnInit runs first so the MailSystem callback is cleared and the child panels are disposed
    /// before the base class tears down.
    /// </summary>
    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    public void Hide1()
    {
        mRoot.Visible = false;
    }

    public void Show1()
    {
        mRoot.Visible = true;
    }

    public override void UnInit()
    {
        mMailInfoList.Clear();
        if (mScrollPanList != null)
        {
            mScrollPanList.Clear();
            mScrollPanList = null;
        }
        mMailId = 0;
        mIsItem = false;
        mIsDelete = false;
        mIsReceive = false;
        if (mItemShowPanel != null)
        {
            mItemShowPanel.RemoveFromParent(false);
            mItemShowPanel.Dispose();
            mItemShowPanel = null;
        }
        if (mWriteMailPanel != null)
        {
            mWriteMailPanel.RemoveFromParent(false);
            mWriteMailPanel.Dispose();
            mWriteMailPanel = null;
        }
        mItemList.Clear();
        // Detaching the callback keeps later replies from reaching a panel that has been torn
        // down.
        mSystem.OnMailData = null;
    }

    /// <summary>
    /// Each handled message id casts the protocol to its matching response type and first hides the
    /// loading indicator; ids not listed fall through and are ignored.
    /// </summary>
    public void HandleOnRecvData(Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            case 8707:
                {
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    MailListResponse response = (MailListResponse)protocol;
                    MailListInfo(response.mailInfo);
                    break;
                }
            case 8709:
                {
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    ReadMailResponse response1 = (ReadMailResponse)protocol;
                    // On failure only the server message is shown and the displayed mail stays as
                    // it was.
                    if (response1.Success)
                    {
                        ReadMail(response1.type, response1.sender, response1.topic, response1.content, response1.haveReceive, response1.icon, response1.rewardItem);
                    }
                    else
                    {
                        HerosPrompt.Prompt(response1.message, null, null, false);
                    }
                    break;
                }
            case 8721:
                {
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    DeleteMailResponse response2 = (DeleteMailResponse)protocol;
                    if (response2.Success)
                    {
                        DeleteMail();
                    }
                    // The server message is shown whether or not the delete succeeded.
                    HerosPrompt.Prompt(response2.message, null, null, false);
                    break;
                }
            case 8711:
                {
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    ReceiveItemResponse response3 = (ReceiveItemResponse)protocol;
                    if (response3.Success)
                    {
                        // mIsDelete comes from the confirm choice in the receive prompt, so the
                        // claimed mail is also dropped from the local list.
                        if (mIsDelete)
                        {
                            DeleteMail();
                            mIsDelete = false;
                        }
                        // Shows the claimed stamp and locks the receive button so the same
                        // attachment cannot be requested again from this view.
                        mRoot.GetUI("img_yilingqu").Visible = true;
                        mIsReceive = true;
                        UETextButton btn = mRoot.GetUI("receive") as UETextButton;
                        btn.Disable = true;
                        btn.Enable = false;
                        mIsItem = false;
                    }
                    HerosPrompt.Prompt(response3.message, null, null, false);
                    break;
                }
            case 8723:
                {
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    SendMailResponse response4 = (SendMailResponse)protocol;
                    break;
                }
            case 8725:
                {
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    ReceiveAllItemResponse response5 = (ReceiveAllItemResponse)protocol;
                    HerosPrompt.Prompt(response5.message, null, null, false);
                    // Marks the currently shown mail as claimed in the same way as a single
                    // receive, without looking at a success flag.
                    mRoot.GetUI("img_yilingqu").Visible = true;
                    mIsReceive = true;
                    UETextButton btn = mRoot.GetUI("receive") as UETextButton;
                    btn.Disable = true;
                    btn.Enable = false;
                    mIsItem = false;
                    break;
                }
            case 8727:
                {
                    MFUIAlertManager.ShowLoadings(false, false, 10f, null);
                    DeleteAllMailResponse response6 = (DeleteAllMailResponse)protocol;
                    HerosPrompt.Prompt(response6.message, null, null, false);
                    break;
                }
            default:
                break;
        }
    }

    private void OnClickWriteMail(DisplayNode sender)
    {
        SetWriteMail(string.Empty);
    }

    /// <summary>
    /// Reuses the write panel, re-runs its Init and attaches it under mRoot before passing str to
    /// SetMailInfo; a new mail passes an empty string and a reply passes the shown sender name.
    /// </summary>
    public void SetWriteMail(string str)
    {
        if (mWriteMailPanel == null)
        {
            mWriteMailPanel = new MFUIWriteMailPanel(-70);
        }
        mWriteMailPanel.Init();
        mRoot.AddChild(mWriteMailPanel);
        mWriteMailPanel.SetMailInfo(str);
    }

    private void OnClickAllDelete(DisplayNode sender)
    {
        Message message = new Message(60300028, null);
        // The delete-all request is sent only from the prompt's confirm callback.
        HerosPrompt.Prompt(message, delegate(MFUIAlertViewNew click)
        {
            mSystem.DeleteAllMailRequest();
        }, null, false);
    }

    private void OnClickAllExtract(DisplayNode sender)
    {
        mSystem.ReceiveAllItemRequest();
    }

    private void OnClickDeleteMail(DisplayNode sender)
    {
        // Mails that still carry reward items need confirmation; others are deleted at once.
        if (mIsItem)
        {
            Message message = new Message(60300026, null);
            HerosPrompt.Prompt(message, delegate(MFUIAlertViewNew click)
            {
                mSystem.DeleteMailRequest(mMailId);
            }, null, false);
        }
        else
        {
            mSystem.DeleteMailRequest(mMailId);
        }
    }

    private void OnClickAccessory(DisplayNode sender)
    {
        Message message = new Message(60300022, null);
        // Both prompt choices send a receive request; they differ only in the second argument and
        // in whether the mail is removed locally once the reply succeeds.
        HerosPrompt.Prompt(message, delegate(MFUIAlertViewNew clickOk)
        {
            mSystem.ReceiveItemRequest(mMailId, 1);
            mIsDelete = true;
        }, delegate(MFUIAlertViewNew clickCancel)
        {
            mSystem.ReceiveItemRequest(mMailId, 2);
            mIsDelete = false;
        }, true);
    }

    private void OnClickReplyMail(DisplayNode sender)
    {
        if (mWriteMailPanel == null)
        {
            mWriteMailPanel = new MFUIWriteMailPanel(-70);
        }

        mWriteMailPanel.Init();
        mRoot.AddChild(mWriteMailPanel);
        // Same flow as SetWriteMail, with the sender label of the mail being read as its argument.
        mWriteMailPanel.SetMailInfo((mRoot.GetUI("yj_txt_fjrwz") as UELabel).Text);
    }

    /// <summary>
    /// isShow true means the empty-mailbox state: the empty canvas shows, the list and content
    /// areas hide, and the five action buttons are both disabled and not enabled; false does the
    /// reverse.
    /// </summary>
    private void IsMailShow(bool isShow)
    {
        mRoot.GetUI("youjianliebiao").Visible = !isShow;
        mRoot.GetUI("yj_cvs_kongyouxiang").Visible = isShow;
        mRoot.GetUI("youneirong").Visible = !isShow;
        mRoot.GetUI("delete").Disable = isShow;
        mRoot.GetUI("receiveAll").Disable = isShow;
        mRoot.GetUI("deleteAll").Disable = isShow;
        mRoot.GetUI("receive").Disable = isShow;
        mRoot.GetUI("respond").Disable = isShow;
        mRoot.GetUI("delete").Enable = !isShow;
        mRoot.GetUI("receiveAll").Enable = !isShow;
        mRoot.GetUI("deleteAll").Enable = !isShow;
        mRoot.GetUI("receive").Enable = !isShow;
        mRoot.GetUI("respond").Enable = !isShow;
    }

    /// <summary>
    /// Replaces the whole local list. A non-empty list marks the first mail read, builds the rows,
    /// requests the first body and shows the list; either way the count label is refreshed.
    /// </summary>
    private void MailListInfo(List<MailInfo> mailInfo)
    {
        mMailInfoList.Clear();
        mMailInfoList.AddRange(mailInfo);
        if (mMailInfoList.Count > 0)
        {
            SetMailReadState(mMailInfoList[0].mailId);
            SetScrollPan(mMailInfoList.Count);
            DefaultReadMail();
            IsMailShow(false);
        }
        else
        {
            IsMailShow(true);
        }
        SetMailNum();
    }

    /// <summary>
    /// Only the first entry with a matching id is changed; readFlag 1 makes CallBack draw the mail
    /// icon as selected.
    /// </summary>
    private void SetMailReadState(long id)
    {
        for (int i = 0; i < mMailInfoList.Count; i++)
        {
            if (mMailInfoList[i].mailId == id)
            {
                mMailInfoList[i].readFlag = 1;
                break;
            }
        }
    }

    /// <summary>
    /// Drops entries matching mMailId, then either opens the new first mail and resets the rows or
    /// switches to the empty state.
    /// </summary>
    private void DeleteMail()
    {
        for (int i = 0; i < mMailInfoList.Count; i++)
        {
            if (mMailInfoList[i].mailId == mMailId)
            {
                mMailInfoList.RemoveAt(i);
            }
        }
        if (mMailInfoList.Count > 0)
        {
            DefaultReadMail();
            SetScrollPan(mMailInfoList.Count);
        }
        else
        {
            IsMailShow(true);
        }
        SetMailNum();
    }

    /// <summary>
    /// Selects and requests the first mail; mIndex is reset to 0 only when the row list already
    /// exists.
    /// </summary>
    private void DefaultReadMail()
    {
        if (mMailInfoList.Count > 0)
        {
            if (mScrollPanList != null)
            {
                mIndex = 0;
            }
            SetMailReadState(mMailInfoList[0].mailId);
            mMailId = mMailInfoList[0].mailId;
            mSystem.ReadMailRequest(mMailId);
        }
    }

    /// <summary>
    /// Rebuilds the rows for the current count and then selects the first mail.
    /// </summary>
    private void UpdateMailList()
    {
        SetScrollPan(mMailInfoList.Count);
        DefaultReadMail();
    }

    /// <summary>
    /// The first call builds the list from the yj_cvs_biaoti canvas, which is hidden because rows
    /// are built from it; later calls only Reset the row count.
    /// </summary>
    private void SetScrollPan(int count)
    {
        if (mScrollPanList == null)
        {
            UEScrollPan pan = mRoot.GetUI("yj_scp_biaotihuadong") as UEScrollPan;
            UECanvas canvas = mRoot.GetUI("yj_cvs_biaoti") as UECanvas;
            canvas.Visible = false;
            mScrollPanList = new UEScrollPanList(pan, canvas, ScrollPanType.ScrollPanType_VERTICAL, count, this.CallBack, 10);
        }
        else
        {
            mScrollPanList.Reset(count);
        }
    }

    /// <summary>
    /// Fills one row canvas for entry index. Its toggles are disabled, so they only display state,
    /// and only the row equal to mIndex is highlighted.
    /// </summary>
    private void CallBack(UECanvas cvs, int index)
    {
        UIToggleButton icon = cvs.GetUI("mailIcon") as UIToggleButton;
        icon.Enable = false;
        UIToggleButton btn = cvs.GetUI("yj_btn_gaoliang") as UIToggleButton;
        btn.Enable = false;
        btn.IsSelect = false;
        if (index == mIndex)
        {
            btn.IsSelect = true;
        }
        SetMailTimeState(cvs, mMailInfoList[index].time);
        UEImageBox mailTyep1 = cvs.GetUI("yj_txt_gm") as UEImageBox;
        UELabel playerNam = cvs.GetUI("yj_txt_fajianrenwz") as UELabel;
        UELabel content = cvs.GetUI("yj_txt_zhutiwz") as UELabel;
        mailTyep1.Visible = false;
        UIImageBox mailTyep2 = cvs.GetUI("yj_txt_system") as UIImageBox;
        mailTyep2.Visible = false;
        if (mMailInfoList[index].readFlag == 0)
        {
            icon.IsSelect = false;
        }
        else
        {
            icon.IsSelect = true;
        }
        // Type 2 shows the yj_txt_system badge, type 3 the yj_txt_gm badge, and any other type
        // shows neither.
        if (mMailInfoList[index].type == 2)
        {
            mailTyep2.Visible = true;
        }
        else if (mMailInfoList[index].type == 3)
        {
            mailTyep1.Visible = true;
        }
        playerNam.Text = mMailInfoList[index].sender;
        // Topics over 10 characters are cut, e.g. a 14-character topic shows its first 10
        // characters plus "...", while a 10-character topic shows whole.
        if (mMailInfoList[index].topic.Length > 10)
        {
            content.Text = mMailInfoList[index].topic.Substring(0, 10) + "...";
        }
        else
        {
            content.Text = mMailInfoList[index].topic;
        }
        cvs.OnTouchClick = this.OnClickCvs;
        // The mail id is kept in the canvas name so OnClickCvs can recover which mail was clicked.
        cvs.Name = mMailInfoList[index].mailId.ToString();
    }

    /// <summary>
    /// All three labels are hidden first. "1" and "2" each show a fixed label, and any other
    /// string, e.g. "5", is written into yj_txt_shengyu2 and shown.
    /// </summary>
    private void SetMailTimeState(UECanvas cvs, string str)
    {
        UELabel day = cvs.GetUI("yj_txt_shengyu") as UELabel;
        day.Visible = false;
        UELabel day1 = cvs.GetUI("yj_txt_shengyu1") as UELabel;
        day1.Visible = false;
        UELabel day2 = cvs.GetUI("yj_txt_shengyu2") as UELabel;
        day2.Visible = false;
        if (str == "1")
        {
            day.Visible = true;
        }
        else if (str == "2")
        {
            day1.Visible = true;
        }
        else
        {
            day2.Text = str;
            day2.Visible = true;
        }
    }

    /// <summary>
    /// Clears the highlight on every row canvas, then highlights the clicked one and shows its icon
    /// as read; the local readFlag is set later in ReadMail.
    /// </summary>
    private void OnClickCvs(DisplayNode sender)
    {
        UECanvas cvs = sender as UECanvas;
        List<UECanvas> list = mScrollPanList.GetCanvasList();
        for (int i = 0; i < list.Count; i++)
        {
            (list[i].GetUI("yj_btn_gaoliang") as UIToggleButton).IsSelect = false;
        }
        (cvs.GetUI("yj_btn_gaoliang") as UIToggleButton).IsSelect = true;
        (cvs.GetUI("mailIcon") as UIToggleButton).IsSelect = true;
        mMailId = long.Parse(cvs.Name);
        UEScrollPan scrollPan= mRoot.GetUI("yj_scp_biaotihuadong") as UEScrollPan;
        Point2D childIndex=scrollPan.GetChildIndexInView(sender);
        // The row taken from the y of the clicked node's position in the view becomes mIndex, so
        // redrawn rows keep the highlight.
        mIndex=(int)childIndex.y;
        mSystem.ReadMailRequest(mMailId);
    }

    /// <summary>
    /// Redraws the detail area for mMailId. It starts with the attachment hidden and the receive
    /// button locked, then unlocks that button only for an unclaimed attachment.
    /// </summary>
    private void ReadMail(byte type, string sender, string topic, string content, byte isReceive, string icon, List<ItemBaseNetData> itemList)
    {
        mItemList.Clear();
        SetMailReadState(mMailId);
        UELabel pasrSedner = mRoot.GetUI("yj_txt_fjrwz") as UELabel;
        pasrSedner.Text = sender;
        UELabel pasrTopic = mRoot.GetUI("yj_txt_ztwz") as UELabel;
        pasrTopic.Text = topic;
        UETextBoxHtml textBox = mRoot.GetUI("yj_cvs_zhengwenkt") as UETextBoxHtml;
        RichTextHtml richTextHtml = new RichTextHtml(textBox);
        richTextHtml.SetHtmlRichText(content, string.Empty, string.Empty, string.Empty, false);
        UECanvas cvs = mRoot.GetUI("yj_cvs_fujian") as UECanvas;
        cvs.Visible = false;
        cvs.TouchStopHere = false;
        cvs.TouchPassHere = true;
        UETextButton responseBtn = mRoot.GetUI("respond") as UETextButton;
        UETextButton receiveBtn = mRoot.GetUI("receive") as UETextButton;
        receiveBtn.Disable = true;
        receiveBtn.Enable = false;
        mIsItem = false;
        if (itemList.Count > 0)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                ItemBase item = ItemManager.getInstance.getItem(itemList[i]);
                mItemList.Add(item.simpleInfo);
            }
            mIsItem = true;
        }
        UECanvas cont = mRoot.GetUI("youjianneirong") as UECanvas;
        // Without an attachment icon the content area is 376x346; with one it shrinks to 376x223
        // to make room for the attachment canvas.
        cont.setSize(376, 346);
        if (!string.IsNullOrEmpty(icon))
        {
            cont.setSize(376, 223);
            cvs.Visible = true;
            // isReceive 2 is the only value that unlocks the receive button; any other value shows
            // the claimed stamp.
            if (isReceive == 2)
            {
                mRoot.GetUI("img_yilingqu").Visible = false;
                mIsReceive = false;
                receiveBtn.Disable = false;
                receiveBtn.Enable = true;
            }
            else
            {
                mRoot.GetUI("img_yilingqu").Visible = true;
                mIsReceive = true;
                receiveBtn.Enable = false;
            }
            UECanvas boxCvs = mRoot.GetUI("yj_btn_fj") as UECanvas;
            // The previous attachment icon is removed first so icons do not pile up when another
            // mail is read.
            boxCvs.RemoveAllChildren(true);
            MFItem mfItem = new MFItem(icon, 0, "/Icon/");
            mfItem.OnTouchClick = OnClickReceiveItem;
            boxCvs.AddChild(mfItem);
        }
        // Type 1 shows the reply button with the text box at y 15; every other type shows receive
        // and the gmtishi notice, with the text box at y 40.
        if (type == 1)
        {
            mRoot.GetUI("receive").Visible = false;
            mRoot.GetUI("respond").Visible = true;
            mRoot.GetUI("gmtishi").Visible = false;
            textBox.SetLocation(textBox.X, 15);
        }
        else
        {
            mRoot.GetUI("receive").Visible = true;
            mRoot.GetUI("respond").Visible = false;
            mRoot.GetUI("gmtishi").Visible = true;
            textBox.SetLocation(textBox.X, 40);
        }
    }

    /// <summary>
    /// Opens the item show panel with mItemList; its callback raises the same two-choice receive
    /// prompt as OnClickAccessory, but with false as the last argument instead of true.
    /// </summary>
    private void OnClickReceiveItem(DisplayNode sender)
    {
        if (mIsReceive)
        {
            return;
        }
        if (mItemShowPanel == null)
        {
            mItemShowPanel = new MFUIItemShowPanel();
        }
        mRoot.AddChild(mItemShowPanel);
        mItemShowPanel.SetItemInfo(ITEMSHOW_TYPE.Receive, mItemList, delegate(DisplayNode node)
        {
            Message message = new Message(60300022, null);
            HerosPrompt.Prompt(message, delegate(MFUIAlertViewNew clickOk)
            {
                mSystem.ReceiveItemRequest(mMailId, 1);
                mIsDelete = true;
            }, delegate(MFUIAlertViewNew clickCancel)
            {
                mSystem.ReceiveItemRequest(mMailId, 2);
                mIsDelete = false;
            }, false);
        });
    }

    /// <summary>
    /// Writes "count/limit", e.g. 3 mails with a roleMailLimit of 50 shows "3/50".
    /// </summary>
    private void SetMailNum()
    {
        UELabel numLabel = mRoot.GetUI("youjianshuliang") as UELabel;
        numLabel.Text = mMailInfoList.Count + "/" + ItemManager.getInstance.gameConfigMap["roleMailLimit"].gameConfigValue;
    }
}
