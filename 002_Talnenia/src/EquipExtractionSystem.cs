/*
 * Client side of an equipment extraction exchange: the two request methods each send a bodiless
 * protocol and switch on the loading indicator. HandleOnRecvData routes replies by message id to
 * handlers that switch the indicator off and pass the parsed response to the public delegates. The
 * object registers with FeedBackSystem under Extract in Init and unregisters in Dispose. Through
 * that registration, Open can be used to bring up a UI panel.
 */
using System.Collections.Generic;


public class EquipExtractionSystem : GameSystemBase, IFeedBack
{
    /// <summary>
    /// These are public delegate fields, so a subscriber assigning with = replaces any earlier
    /// subscriber instead of adding to it.
    /// </summary>
    public delegate void HandlerEquipExtractionInfo(Talnenia.Net.EquipExtractionInfoResponse res);
	public HandlerEquipExtractionInfo OnEquipExtractionInfo;

	public delegate void HandlerEquipExtractionCoin(Talnenia.Net.EquipExtractionCoinResponse res);
    public HandlerEquipExtractionCoin OnEquipExtractionCoin;

	public EquipExtractionSystem(){


	}
	public override void Init()
    {
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Extract, this);
        base.Init();
    }
    protected override void Dispose()
    {
        // The handlers are cleared so a reply arriving after disposal reaches no subscriber.
        if(OnEquipExtractionInfo != null){
            OnEquipExtractionInfo = null;
        }
        if(OnEquipExtractionCoin != null){
            OnEquipExtractionCoin = null;
        }
        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Extract);
        base.Dispose();        
    }
    protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
    {
        switch (protocol.MessageId())
        {
            // These ids match MessageId of EquipExtractionInfoResponse and
            // EquipExtractionCoinResponse; any other id is ignored.
            case 4963:
                HandlerEquipExtractionInfoResponse(protocol);
                break;
            case 4965:
                HandlerEquipExtractionCoinResponse(protocol);
                break;
        }
    }

    public void EquipExtractionInfoRequest()
    {
        Talnenia.Net.EquipExtractionInfoRequest _pro = new Talnenia.Net.EquipExtractionInfoRequest();
        Talnenia.Net.NetModule.SendProtocol(_pro);
        // The indicator stays up until the matching response handler hides it.
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    public void EquipExtractionCoinRequest()
    {
        Talnenia.Net.EquipExtractionCoinRequest _pro = new Talnenia.Net.EquipExtractionCoinRequest();
        Talnenia.Net.NetModule.SendProtocol(_pro);
        MFUIAlertManager.ShowLoadings(true, false, 10f, null);
    }

    private void HandlerEquipExtractionInfoResponse(Talnenia.Net.Protocol _pro)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        Talnenia.Net.EquipExtractionInfoResponse _info = (Talnenia.Net.EquipExtractionInfoResponse)_pro;
        if(OnEquipExtractionInfo != null)
        {
            OnEquipExtractionInfo(_info);
        }
    }

    private void HandlerEquipExtractionCoinResponse(Talnenia.Net.Protocol _pro)
    {
        MFUIAlertManager.ShowLoadings(false, false, 10f, null);
        Talnenia.Net.EquipExtractionCoinResponse _info = (Talnenia.Net.EquipExtractionCoinResponse)_pro;
        // On failure the delegate is not called; the text parsed from the error code and its
        // parameters is shown as a notice instead.
        if(_info.Success){
            if(OnEquipExtractionCoin != null)
            {
                OnEquipExtractionCoin(_info);
            }
        }else{
            MFUIAlertManager.Instance.ShowNotifyView(_info.message,2f,null);
        }
    }

    public FeedBackSystem.FeedBackSysType FBT
    {
        get
        {
            return FeedBackSystem.FeedBackSysType.Extract;
        }
    }

    /// <summary>
    /// Both arguments are ignored and the call reports success unconditionally.
    /// </summary>
    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        MFUIMgr.OpenUIPanel(1090584575u);
        return true;
    }
}
