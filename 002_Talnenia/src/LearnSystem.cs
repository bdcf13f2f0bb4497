/*
 * Runs the sparring-invite exchange. It sends invite and answer requests and routes incoming
 * responses by message id. If a send or submit fails, the server's message is prompted; a
 * successful submit opens a UI panel. An incoming invite is answered automatically when the
 * Singled option is false, and otherwise the player gets agree and refuse buttons. The balance
 * message leaves PvP, swaps UI panels, restores time scale and passes the data once to
 * OnBalanceData, which the learn balance panel registers.
 */
using UnityEngine;
using Talnenia.Net;

public class LearnSystem : GameSystemBase
{		
	public delegate  void HandlerBalanceData(LearnBalanceResponse data);
    /// <summary>
    /// Single-shot callback: it is cleared right after the balance response invokes it.
    /// </summary>
    public HandlerBalanceData OnBalanceData;
	
	public LearnSystem ()
	{
	}
	
	public override void Init()
	{
		base.Init();
	}
	
	protected override void Dispose()
	{
		if(this.OnBalanceData != null) 
			OnBalanceData = null;
		
		base.Dispose();
	}
	
	/// <summary>
	/// Ids not listed here are ignored.
	/// </summary>
	protected override void HandleOnRecvData(Protocol protocol)
	{
		switch(protocol.MessageId())
		{
			case 10017:
				HandlerLearnSendInviteResponse(protocol);
				break;
			case 10021:
				HandlerLearnSubmitInviteResponse(protocol);
				break;
			case 10019:
				HandlerLearnInviteResponse(protocol);
				break;
			case 10023:
				HandlerLearnBalanceResponse(protocol);
				break;
		}
	}
	
	public void LearnSendInviteRequest(long roleId)
	{
		NetModule.SendProtocol(new LearnSendInviteRequest(){roleId = roleId});
	}
	
	public void LearnSubmitInviteRequest(byte type, byte state)
	{
		// The type argument goes into the request's result field. LearnSubmitInviteRequest writes
		// state only when result is 2, so (1, 1) from the agree button sends one byte.
		NetModule.SendProtocol(new LearnSubmitInviteRequest(){result = type, state = state});
	}
	
	void HandlerLearnSendInviteResponse(Protocol protocol)
	{
		if(!protocol.Success)
		{
			LearnSendInviteResponse res = protocol as LearnSendInviteResponse;
			HerosPrompt.Prompt(res.message);
		}
	}
	
	void HandlerLearnSubmitInviteResponse(Protocol protocol)
	{
		if(!protocol.Success)
		{
			LearnSubmitInviteResponse res = protocol as LearnSubmitInviteResponse;
			HerosPrompt.Prompt(res.message);
		}
		else
		{
			MFUIMgr.OpenUIPanel(805830655u);
		}
	}
	
	void HandlerLearnInviteResponse(Protocol protocol)
	{
		if(protocol.Success)
		{
			LearnInviteResponse res = protocol as LearnInviteResponse;
			// With Singled false, the invite is answered at once with type 2, the same type the
			// refuse button sends, but with state 1 rather than 2.
			if(OptionsSystem.Option.Singled == false)
			{
				LearnSubmitInviteRequest(2, 1);
			}
			else
			{
				HerosPrompt.Prompt(res.message,OnClickAgree,OnClickRefuse);
			}
		}
	}
    
	void HandlerLearnBalanceResponse(Protocol protocol)
	{
		BattleAPI.LeavePvP();
		
		MFUIAlertManager.ShowLoadings(false,false,10f,null);
		MFUIMgr.OpenUIPanel(805896191u);
		LearnBalanceResponse res = protocol as LearnBalanceResponse;
		
		BattleAPI.BattleResult();
		// Time scale is reset to normal speed before the result is shown.
		Time.timeScale = 1f;
		NGUIApi.CloseUIPanel(805371904u);
		MFUIMgr.CloseUIPanel(537395199u);
		
		// The handler is cleared after one call, so a later balance response reaches only a
		// handler registered again, such as by a new balance panel.
		if(OnBalanceData != null)
		{
			OnBalanceData(res);
			OnBalanceData = null;
		}
	}
	
	void OnClickAgree(MFUIAlertViewNew sender)
	{
		LearnSubmitInviteRequest(1, 1);
	}
	
	void OnClickRefuse(MFUIAlertViewNew sender)
	{
		LearnSubmitInviteRequest(2, 2);
	}
}
