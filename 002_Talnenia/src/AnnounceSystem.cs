/*
 * Receives server announcement packets and routes each one, by its option code, to the notice
 * display or to a prompt. HandleOnRecvData picks out message id 8195 and passes it to
 * HandleSystemannouncementNotify. That method reads Opt() to choose the display path. Two flags
 * gate the system and GM paths. Entering the Region scene turns both flags on, and leaving a scene
 * or disposing turns them off again.
 */
using Talnenia.Net;

public class AnnounceSystem : GameSystemBase
{
    /// <summary>
    /// Gates option 1 only. It is set only when the Region scene is entered, and cleared on every
    /// scene leave and on Dispose.
    /// </summary>
    private bool canReceiveSys;

    private bool canReceiveGM;

    public AnnounceSystem() {
    }

    public override void Init()
    {
        new MFUIMarqueePanel();
        base.Init();
    }

    protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {
        ushort msgId = protocol.MessageId();

        switch (msgId)
        {
            // Matches SystemannouncementNotify.MessageId(). Any other id falls through the switch
            // and is ignored.
            case 8195:
                HandleSystemannouncementNotify(protocol);
                break;
        }
    }

    private void HandleSystemannouncementNotify(Protocol protocol) {
        SystemannouncementNotify announceProto = protocol as SystemannouncementNotify;
        // Options 3 and 4 are not gated by either flag, so they are shown in any scene. An option
        // outside 1–4 does nothing.
        switch (announceProto.Opt()) 
        {
            // 系统通知
            case 1:
                if (canReceiveSys)
                {
                    Notice.Instance.Show(new NoticeMsg(announceProto.message, announceProto.sendTime, 0));
                }
                break;
            // GM公告

            case 2:
                if (canReceiveGM)
                {
                    Notice.Instance.Show(new NoticeMsg(announceProto.messageContent, announceProto.showOrder, announceProto.rollNumberOnce, announceProto.sendTime));
                }
                break;
            // 提示
            case 3:
                HerosPrompt.Prompt(announceProto.message);
                break;

            //评论
            case 4:
                // The role id is passed as the third argument, where option 1 passes the constant
                // 0.
                Notice.Instance.Show(new NoticeMsg(announceProto.message, announceProto.sendTime, announceProto.roleId));
                break;
        }
    }

    public override void HandleOnEnterScene(SceneManager sender)
    {
        if (sender.EnteringScene == ESCENE.Region)
        {
            canReceiveSys = true;
            canReceiveGM = true;

            Notice.Instance.ResetSystemNews(true);
            Notice.Instance.ResetGMNews(true);
        }
    }

    public override void HandleOnLeaveScene(SceneManager sender)
    {
        base.HandleOnLeaveScene(sender);
        // GM announcements stay enabled when the next scene is Region or Stage. System notices are
        // switched off on every leave, whatever scene comes next.
        if (sender.EnteringScene != ESCENE.Region && sender.EnteringScene != ESCENE.Stage)
        {
            canReceiveGM = false;

            Notice.Instance.ResetGMNews(false);
        }
        Notice.Instance.ResetSystemNews(false);
        canReceiveSys = false;
    }

    protected override void Dispose()
    {
        // Both flags and both news resets are cleared before base.Dispose, the same way a leave to
        // an unrelated scene clears them.
        canReceiveGM = false;

        Notice.Instance.ResetGMNews(false);
        canReceiveSys = false;

        Notice.Instance.ResetSystemNews(false);
        base.Dispose();
    }
}
