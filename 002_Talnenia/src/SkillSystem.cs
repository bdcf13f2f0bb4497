/*
 * Game system 405 that sends skill and talent requests, handles their replies and opens the skill
 * panels. Each request shows a loading indicator before it is sent. HandleOnRecvData dispatches
 * replies by message id: it hides the indicator, writes talent states and skill data into the
 * player's skillData, shows the server message, and raises OnTalentEquip or
 * OnSkillListChangeNotify on success. A select-talent message opens the selection panel at once
 * when RegionAPI.IsRegion() is true. Otherwise it sets a flag so OnRegionLoaded opens the panel
 * after the next region load, which works because Init registers this system as a region handler.
 */
using UnityEngine;
using System.Collections.Generic;
using Talnenia;
using Talnenia.Net;
using CommonUI;
using CommonUI.Display;
using CommonUI.UI;
using CommonUI.Editor.UI;
	using CommonUI.Layout;
using CommonLang;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Events;


public class SkillSystem : GameSystemBase ,IRegionHandler
{
	public delegate void TalentEquip ();

	public delegate void SkillListChangeNotify ();

	public TalentEquip OnTalentEquip;

	public SkillListChangeNotify OnSkillListChangeNotify;

	private bool isSelectTalent = false;

	public override void Init ()
	{
		RegionAPI.AddHandler(this);
		base.Init ();
	}

	public override uint GetSysID ()
	{
		return 405u;
	}
		
	/// <summary>
	/// Opens the skill panel and then switches it to data.TabId; if the panel cannot be opened, no
	/// tab is set and false is returned.
	/// </summary>
	public override bool Open(UIData data, ref string errorcode)
	{
		uint fullID = data.ToFullId();
		bool flag = MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_SkillPanel);	//技能面板ID
		bool result;
		if (flag)
		{
			MFUISkillGroupPanel mFUISkillGroupPanel = (MFUISkillGroupPanel)MFUIMgr.GetMFUI(MFUIConstant.UI_ID_SkillPanel);	//技能面板ID
			mFUISkillGroupPanel.OpenTab (data.TabId);
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	protected override void Dispose ()
	{
		if (this.OnTalentEquip != null) {
			this.OnTalentEquip = null;
		}
		if (this.OnSkillListChangeNotify != null) {
			this.OnSkillListChangeNotify = null;
		}
		RegionAPI.RemoveHandler(this);
		base.Dispose ();
	}

	protected override void HandleOnRecvData (Protocol protocol)
	{
		// Each case casts the protocol to its reply class; a cast to the wrong class throws
		// InvalidCastException.
		switch (protocol.MessageId ()) {
		case 5127:
			{
				TalentListResponse res = (TalentListResponse)protocol;
				this.HandleTalentListResponse (res);
				break;
			}
		case 5125:
			{
				MFUIAlertManager.ShowLoadings (false, false, 10f, null);
				this.HandleSkillListResponse ((SkillListResponse)protocol);
				break;
			}
		case 5123:
			{
				SkillChangeResponse skillChangeResponse = (SkillChangeResponse)protocol;
				// Listeners hear only about a successful change, but the server message is shown
				// either way.
				if (skillChangeResponse.Success && this.OnSkillListChangeNotify != null) {
					this.OnSkillListChangeNotify ();
				}
				HerosPrompt.Prompt (skillChangeResponse.message, null, null, false);
				MFUIAlertManager.ShowLoadings (false, false, 10f, null);
				break;
			}
		case 5121:
			{
				MFUIAlertManager.ShowLoadings (false, false, 10f, null);
				TalentEquipResponse talentEquipResponse = (TalentEquipResponse)protocol;
				bool success = talentEquipResponse.Success;
				// Same pattern as the skill change reply: the event fires only on success, while
				// the prompt always shows.
				if (success && this.OnTalentEquip != null) {
					this.OnTalentEquip ();
				}
				HerosPrompt.Prompt (talentEquipResponse.message, null, null, false);
				break;
			}
		case 5129:
			{
				this.ShowSkillTips ((SkillTipsResponse)protocol);
				break;
			}
		case 5137:
			{
				SelectTalentResponse selectTalentResponse = (SelectTalentResponse)protocol;
				if (RegionAPI.IsRegion ()) {
					MFUIMgr.OpenUIPanel (MFUIConstant.UI_ID_SelectTalentPanel);
				} else {
					// Deferred until OnRegionLoaded, which opens the panel and clears this flag.
					this.isSelectTalent = true;
				}
				break;
			}
		}
	}

	private void ShowSkillTips (SkillTipsResponse res)
	{
		int skillId = res.skillId;
		byte qLvl = res.qLvl;
		// Tips are queued only for skill ids known to skillMap; unknown ids are silently dropped.
		if (ItemManager.getInstance.skillMap.ContainsKey (skillId)) {
			SkillCsv skillCsv = ItemManager.getInstance.skillMap [skillId];
			GetNewStuffTipHelper.NewSkillInfo @new;
			@new = new GetNewStuffTipHelper.NewSkillInfo();
			@new.skillId = skillId;
			@new.tipsName = skillCsv.skillNameLang;
			@new.tipsIcon = skillCsv.skillIcon;
			@new.skillType = skillCsv.skillType;
			@new.skillQuality = qLvl;
			GameSystem.GetInstance ().GetInventorySystem ().GetEquipRecommondHelper ().AddSkill (@new);
		}
	}

	public void TalentEquipRequest (int id, byte state)
	{
		// The loading indicator stays up until the 5121 reply hides it.
		MFUIAlertManager.ShowLoadings (true, false, 10f, null);
		TalentEquipRequest protocol = new TalentEquipRequest {
			talentId = id,
			state = state
		};
		NetModule.SendProtocol (protocol);
	}

	public void SkillChangeRequest (int id, byte type)
	{
		MFUIAlertManager.ShowLoadings (true, false, 10f, null);
		SkillChangeRequest protocol = new SkillChangeRequest {
			skillId = id,
			type = type
		};
		NetModule.SendProtocol (protocol);
	}

	private void HandleTalentListResponse (TalentListResponse res)
	{
		MFUIAlertManager.ShowLoadings (false, false, 10f, null);
		Dictionary<int, int> dictionary = new Dictionary<int, int> ();
		for (int i = 0; i < res.talentList.Count; i++) {
			// Dictionary.Add throws ArgumentException if the server list repeats a talent id.
			dictionary.Add (res.talentList [i].id, (int)res.talentList [i].state);
		}
		RoleDataManager.getInstance().getPlayer().skillData.setSkillTree (dictionary);
	}

	private void HandleSkillListResponse (SkillListResponse res)
	{
		MFUIAlertManager.ShowLoadings (false, false, 10f, null);
		for (int i = 0; i < res.skillList.Count; i++) {
			SkillInfo skillInfo = res.skillList [i];
			RoleDataManager.getInstance ().getPlayer ().skillData.setSkillData (skillInfo.id, skillInfo.lv, skillInfo.quality);
		}
	}
		
	public void OnRegionLoaded (int mapid)
	{
		// The flag is reset after opening, so each deferred message opens the panel once.
		if (this.isSelectTalent) {
			MFUIMgr.OpenUIPanel (MFUIConstant.UI_ID_SelectTalentPanel);
			this.isSelectTalent = false;
		}
	}

	public void OnRegionUnloaded ()
	{
	}
}
