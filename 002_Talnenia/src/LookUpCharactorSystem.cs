/*
 * Fetches another character's info for display. Look records the requesting panel, sends a
 * CharacterInfoRequest for the role id, and shows a loading indicator. A successful response is
 * stored in mCharacterInfo, the character equipment UI is opened and the indicator hidden; a
 * failed one shows the server's message instead. The second class is a plain data holder for one
 * equipment slot's details.
 */
using System.Collections.Generic;
using Talnenia.Net;

/// <summary>
/// 							查看其他角色系统
/// </summary>

public class LookUpCharactorSystem : GameSystemBase
{
	public PANEL_TYPE mPanel;
	public CharacterInfoResponse mCharacterInfo = new CharacterInfoResponse();

	public override void Init()
	{
		base.Init();
	}
	protected override void Dispose()
	{
		mCharacterInfo = null;
		base.Dispose();
	}

	protected override void HandleOnRecvData(Talnenia.Net.Protocol protocol)
	{
		switch (protocol.MessageId())
		{
			// Only this message id is handled here; other protocols pass through the switch
			// untouched.
			case Talnenia.Net.SC.CharacterInfoResponse.MsgID:
			Talnenia.Net.CharacterInfoResponse response = (Talnenia.Net.CharacterInfoResponse)protocol;
				if (response.Success)
				{
					HandleCharacterInfoResponse(response);
				}
				else
				{
					HerosPrompt.Prompt(response.message);
				}
				break;
		}
	}

	public void Look(long roleId , PANEL_TYPE type)
	{
		mPanel = type;
		RequestCharacterInfo(roleId);
		MFUIAlertManager.ShowLoadings(true, false, 10f);

	}
	
	private void RequestCharacterInfo(long roleID)
	{
		Talnenia.Net.CharacterInfoRequest request = new Talnenia.Net.CharacterInfoRequest();
		request.roleID = roleID;
		Talnenia.Net.NetModule.SendProtocol(request);
	}
	
	
	private void HandleCharacterInfoResponse(Talnenia.Net.CharacterInfoResponse res)
	{
		// The response is stored before the panel opens, so mCharacterInfo already holds the new
		// data when the UI is created.
		mCharacterInfo = res;
		MFUIMgr.OpenUIPanel(UI_ID.CharactorEquipUI);
		MFUIAlertManager.ShowLoadings(false, false, 10f);

	}

}

public class CharactorEquipPanelInfo : GEquipItem
{
	public byte equipLoc;			// 装备位置
	public int itemId;				// 装备物品ID
	public int strLv;				// 强化等级
	public List<StrengthProp> strengthPropList = new List<StrengthProp>();			// 强化属性
	public List<RuneHoleProp> runeHoleList = new List<RuneHoleProp>();				// 符文孔
	public EquipNetData equipNetData = new EquipNetData();							// 装备数据
}
