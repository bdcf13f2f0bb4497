/*
 * Network side of daily sign-in: it sends the sign-info and sign-reward requests and shows a
 * loading indicator while waiting. Replies are routed to whichever handlers a panel set in
 * OnSginInInfo and OnRewardInfo. Open opens the sign panel, whose handlers then drive its display.
 */
using UnityEngine;
using CommonUI.Gemo;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Display.Text;
using CommonUI.UI;
using Talnenia;

public class SignSystem : GameSystemBase
{
	public delegate void HnadleSginInInfoEnter(Talnenia.Net.SignInfoResponse response);
	public delegate void HnadleRewardInfo(Talnenia.Net.SignRewardResponse response);
	/// <summary>
	/// Each field holds a single handler: assigning replaces the earlier one, and while a field is
	/// null the matching reply is dropped.
	/// </summary>
	public HnadleSginInInfoEnter OnSginInInfo = null;
	public HnadleRewardInfo OnRewardInfo = null;

	public string signTotal = string.Empty;
	public string signVipNeed = string.Empty;
	public string getSignInButton = string.Empty;
	public string upgradeVipButton = string.Empty;
	public SignSystem() 
	{
		// Both format strings are read once at construction; the panel uses signTotal for the
		// sign-in count and signVipNeed for the VIP requirement.
		signTotal = ItemManager.getInstance.gameDictMap.getValue("signTotal", "gameDictMap1").getValue(1, "gameDictMap2");
		signVipNeed = ItemManager.getInstance.gameDictMap.getValue("signVipNeed", "gameDictMap1").getValue(1, "gameDictMap2");
	}

	public override void Init ()
	{
		base.Init ();
	}

	protected override void Dispose ()
	{
		if (OnSginInInfo != null) {
			OnSginInInfo = null;
		}
		base.Dispose ();
	}

	protected override void HandleOnRecvData (Talnenia.Net.Protocol protocol)
	{
		// 13857 matches SignRewardResponse.MessageId, and its messageTip is prompted before the
		// handler runs. Both cases hide the loading indicator after the handler, and other ids are
		// ignored.
		switch (protocol.MessageId()) {
		case 13849:
			Talnenia.Net.SignInfoResponse signInResponse = protocol as Talnenia.Net.SignInfoResponse;
			HandleSignInfoResponse (signInResponse);
			MFUIAlertManager.ShowLoadings (false);
			break;
		case 13857:
			Talnenia.Net.SignRewardResponse signRewardResponse = protocol as Talnenia.Net.SignRewardResponse;
			HerosPrompt.Prompt (signRewardResponse.messageTip);
			HandleSignRewardResponse (signRewardResponse);
			MFUIAlertManager.ShowLoadings (false);
			break;
		default:
			break;
		}
	}

	public void RequestSignInfo ()
	{
		MFUIAlertManager.ShowLoadings ();
		Talnenia.Net.SignInfoRequest request = new Talnenia.Net.SignInfoRequest ();

	    Talnenia.Net.NetModule.SendProtocol (request);
	}

	public void RequestSignReward (byte todayNum)
	{
		MFUIAlertManager.ShowLoadings ();
		Talnenia.Net.SignRewardRequest request = new Talnenia.Net.SignRewardRequest ();
		// The panel passes its mTodayNum here, identifying which day's reward is claimed.
		request.todayNum = todayNum;

		Talnenia.Net.NetModule.SendProtocol (request);
	}

    public override uint GetSysID()
    {
        UIData data =  MFUIMgr.GetUIData(MFUIConstant.UI_ID_SignPanel);
        return data.SysId;
    }

    public override bool Open(UIData data, ref string errorcode)
    {
        uint key = data.ToFullId();
        // Open reports whatever MFUIMgr returns for opening the sign panel.
        bool isOpen = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_SignPanel);
        return isOpen;
    }

    public void OpenSignPanel()
    {
    }

    private void HandleSignInfoResponse (Talnenia.Net.SignInfoResponse response) 
    {
		if (OnSginInInfo != null) {
			OnSginInInfo (response);
		}
	}

	private void HandleSignRewardResponse (Talnenia.Net.SignRewardResponse response) 
	{
		if (OnRewardInfo != null) {
			OnRewardInfo (response);
		}
	}
}
