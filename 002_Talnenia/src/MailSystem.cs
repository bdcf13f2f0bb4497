/*
 * Holds the client side of mail. Request methods send mail protocols to the server through
 * NetModule, and most of them first show the loading indicator. Incoming packets reach
 * HandleOnRecvData, which passes every packet to OnMailData and then dispatches the send-mail
 * response; SendMailResponse hides the loading indicator, calls OnSendMail when the opt is 0 and
 * shows the server message. UI panels are called back through public delegate fields that they
 * assign, and the reply properties carry the mail being answered to the compose panel.
 * OpenWriteMail opens the social panel on its mail tab with a recipient filled in.
 */
using System.Collections.Generic;
using Talnenia.Net;

/// <summary>
/// 邮件
/// </summary>
public class MailSystem : GameSystemBase
{
    //邮件列表事件
    public MailListEventHandler OnMailListData;
    public ReadMailEventHandler OnReadMail;
    public DeleteMailEventHandler OnDeleteMail;
    public ReceiveItemEventHandler OnReciveItem;
    ///发送邮件
    public SendMailHandler OnSendMail;
    ///设置收件人
    public SetRecipientsHandler OnSetRecipients;
    ///更新元宝
    public UpdateGold OnUpdateGold;

    //回复发送邮件界面
    public string mTheme { get; set; }

    /// <summary>
    /// mName, mTheme and mContent are read by the compose panel's SetMailInfo only while isReply is
    /// true.
    /// </summary>
    public string mName { get; set; }

    public string mContent { get; set; }

    public bool isReply { get; set; }
    /// <summary>
    /// 邮件返回
    /// </summary>
    public MailDataHandler OnMailData;
   
    public override void Init()
    {
        base.Init();
    }
    
    /// <summary>
    /// 清理资源
    /// </summary>
    protected override void Dispose()
    {        
        // Clears the handler fields so the system no longer holds methods of panels after
        // disposal; base.Dispose runs last.
        if (OnSetRecipients != null)
        {
            OnSetRecipients = null;
        }
        if (OnSendMail != null)
        {
            OnSendMail = null;
        }
        if (OnReciveItem != null)
        {
            OnReciveItem = null;
        }
        if (OnDeleteMail != null)
        {
            OnDeleteMail = null;
        }
        if (OnReadMail != null)
        {
            OnReadMail = null;
        }
        if (OnMailListData != null)
        {
            OnMailListData = null;
        }
        if (OnUpdateGold != null)
        {
            OnUpdateGold = null;
        }
        base.Dispose();
    }

    /// <summary>
    /// 收到邮件包
    /// </summary>
    /// <param name="protocol"></param>
    protected override void HandleOnRecvData(Protocol protocol)
    {
        // OnMailData sees every packet, including ones the switch below ignores, and it runs
        // before the switch.
        if (OnMailData != null)
        {
            OnMailData(protocol);
        }
        switch (protocol.MessageId())
        {
            // Only the send-mail response is dispatched here; it is matched by its message id cast
            // to ushort.
            case ((ushort) Talnenia.Net.ID.eMSG_SEND_MAIL_RESPONSE):
                {
                    SendMailResponse(protocol);
                    break;
                }
        }
    }

    /// <summary>
    /// 邮件列表处理响应
    /// </summary>
    private void MailListResponse(Protocol protocol)
    {
        // Only the mail list from the response is passed to the handler; the cast expects the
        // packet to be a MailListResponse.
        MailListResponse mailList = (MailListResponse)protocol;        
        if (OnMailListData != null)
        {
            OnMailListData(mailList.mailInfo);
        }
    }

    /// <summary>
    /// 读取邮件处理响应
    /// </summary>
    private void ReadMailResponse(Protocol protocol)
    {
        ReadMailResponse response = (ReadMailResponse)protocol;
        // Opt 0 forwards the whole response to OnReadMail; opt 1 and any other value do nothing.
        switch (response.Opt())
        {
            case 0:
                if (OnReadMail != null)
                {
                    OnReadMail(response);
                }
                break;
            case 1:
                break;
        }
    }

    /// <summary>
    /// 删除邮件处理响应
    /// </summary>
    private void DeleteMailResponse(Protocol protocol)
    {
        DeleteMailResponse response = (DeleteMailResponse)protocol;
        // Opt 0 notifies OnDeleteMail without data; other values are ignored.
        switch (response.Opt())
        {
            case 0:
                if (OnDeleteMail != null)
                {
                    OnDeleteMail();
                }
                break;
            case 1:
                break;
        }
    }

    /// <summary>
    /// 领取物品处理响应
    /// </summary>
    private void ReceiveItemResponse(Protocol protocol)
    {
        ReceiveItemResponse receiveItemResponse = (ReceiveItemResponse)protocol;
        // On opt 0, OnReciveItem runs before OnUpdateGold; both are skipped for any other opt.
        switch (receiveItemResponse.Opt())
        {
            case 0:
                if (OnReciveItem != null)
                {
                    OnReciveItem();
                }
                if (OnUpdateGold != null)
                {
                    OnUpdateGold();
                }
                break;
            case 1:
                break;
        }
    }

    /// <summary>
    /// 发送邮件处理响应
    /// </summary>
    private void SendMailResponse(Protocol protocol)
    {
        // The loading indicator shown by SendMailRequest is hidden first, whatever the outcome.
        MFUIAlertManager.ShowLoadings(false);
        SendMailResponse response = (SendMailResponse)protocol;
        // Opt 0 triggers OnSendMail, which the compose panel uses to hide itself; opts 1 and 2
        // reach only the prompt below.
        switch (response.Opt())
        {
            case 0:
                if (OnSendMail != null)
                {
                    OnSendMail();
                }
                break;
            case 1:
                break;
            case 2:
                break;
        }
        // The server's message is prompted for every opt, success included.
        HerosPrompt.Prompt(response.message);
    }
    #region 请求

    /// <summary>
    /// 请求邮件列表
    /// </summary>
    public void MailListRequest()
    {
        MFUIAlertManager.ShowLoadings(true);
        MailListRequest mailListRequest = new MailListRequest();
        NetModule.SendProtocol(mailListRequest);
    }

    /// <summary>
    /// 请求阅读邮件
    /// </summary>
    /// <param name="id"></param>
    public void ReadMailRequest(long id)
    {
        MFUIAlertManager.ShowLoadings(true);
        NetModule.SendProtocol(new ReadMailRequest { mailId = id });        
    }

    /// <summary>
    /// 请求删除邮件
    /// </summary>
    /// <param name="id"></param>
    public void DeleteMailRequest(long id)
    {
        MFUIAlertManager.ShowLoadings(true);
        NetModule.SendProtocol(new DeleteMailRequest { mailId = id });
    }

    /// <summary>
    /// 领取物品请求
    /// </summary>
    public void ReceiveItemRequest(long mailId, byte delete)
    {
        MFUIAlertManager.ShowLoadings(true);
        // The delete byte is passed along as isDelete with the mail id.
        NetModule.SendProtocol(new ReceiveItemRequest { mailId = mailId, isDelete = delete });
    }

    /// <summary>
    /// 发送请求
    /// </summary>
    public void SendMailRequest(string recipients, string topic, string content)
    {
        MFUIAlertManager.ShowLoadings(true);
        // Recipient, subject and body go out unchanged; the matching reply arrives in
        // SendMailResponse.
        NetModule.SendProtocol(new SendMailRequest { recipients = recipients, topic = topic, content = content });
    }

    /// <summary>
    /// 全领
    /// </summary>
    public void ReceiveAllItemRequest()
    {
        MFUIAlertManager.ShowLoadings(true);
        ReceiveAllItemRequest protocol = new ReceiveAllItemRequest();
        NetModule.SendProtocol(protocol);
    }

    /// <summary>
    /// 全删
    /// </summary>
    public void DeleteAllMailRequest()
    {
        MFUIAlertManager.ShowLoadings(true);
        DeleteAllMailRequest protocol = new DeleteAllMailRequest();
        NetModule.SendProtocol(protocol);
    }

    /// <summary>
    /// 是否有新邮件
    /// </summary>
    public void NewMailRequest()
    {
        // Unlike the other requests, this one does not show the loading indicator.
        NewMailRequest protocol = new NewMailRequest();
        NetModule.SendProtocol(protocol);
    }

    #endregion

    /// <summary>
    /// 设置收件人
    /// </summary>
    /// <param name="name"></param>
    public void SetRecipients(string name)
    {
        // With no handler assigned the name is dropped; the compose panel assigns its SetRecipient
        // here in its Init.
        if (OnSetRecipients != null)
        {
            OnSetRecipients(name);
        }
    }

    /// <summary>
    /// 打开写邮件相关操作
    /// </summary>
    /// <param name="roleName"></param>
    public void OpenWriteMail(string roleName)
    {
        //打开社交界面
        if (!MFUIMgr.GetInstance().IsActive((uint)UILayerID.MFUISocialPanel))
        {
            // The social panel is opened only when it is not already active, so an open panel is
            // reused; GetMFUI then fetches the instance in either case.
            MFUIMgr.OpenUIPanel((uint)UILayerID.MFUISocialPanel);
        }
        MFUISocialPanel socialPanel = (MFUISocialPanel)MFUIMgr.GetMFUI((uint)UILayerID.MFUISocialPanel);
        //切换选框
        socialPanel.OpenTab((uint)SocialTab.SocialTabMail);
        //设置收件人
        socialPanel.SetWriteMail(roleName);
    }


    public delegate void DeleteMailEventHandler();

    /// <summary>
    /// 邮件代理
    /// </summary>
    /// <param name="protocol"></param>
    public delegate void MailDataHandler(Protocol protocol);

    public delegate void MailListEventHandler(List<MailInfo> mailInfo);

    public delegate void ReadMailEventHandler(ReadMailResponse protocol);

    public delegate void ReceiveItemEventHandler();

    public delegate void SendMailHandler();

    public delegate void SetRecipientsHandler(string name);

    public delegate void UpdateGold();
}
