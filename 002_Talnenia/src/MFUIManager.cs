/*
 * Keeps a registry of UI forms for each UILayer and runs their lifecycle. OpenUI finds a
 * registered form or builds one in createModule, checks TestOpen, attaches it through AddUIToStage
 * and closes other full-screen forms. CloseUI and CloseAllUI detach forms through
 * RemoveUIFromStage. Each attach or detach recounts the layers from the registry, switches the
 * stage camera on or off by whether the UI layer holds a full-screen form, and refolds the FUN
 * layer's hide flags. It then passes those flags to the current HUD form. The registry, counters
 * and HUD reference are shared by these methods, and Dispose detaches forms and resets the
 * counters.
 */
using System;
using CommonUI;
using CommonUI.Node;
using UnityEngine;
using Assets.Scripts.Game.BattleGuide;
using Assets.Scripts.Game.Soul;
using CommonUI.Editor.UI;
using CommonUI.UI;

public class MFUIManager
{
	/// <summary>
	/// Result of OpenUI(uint): Sucess once the form is attached and opened, PermissionDenied when
	/// TestOpen refuses, TargetNotFound when no form is registered or can be built for the id, and
	/// Other when an exception was caught and logged.
	/// </summary>
	public enum OpenUIResult
	{
		Sucess,
		PermissionDenied,
		TargetNotFound,
		Other
	}

	/// <summary>
	/// Cached counts of attached forms in one layer, rewritten by UpdateUICount. A full-screen form
	/// is counted only in FullScreenUICount and never in UICount.
	/// </summary>
	internal class UICounter
	{
		public uint UICount;

		public uint FullScreenUICount;
	}

	/// <summary>
	/// Created on the first ShowHUDTips call and reused after that; Dispose detaches it and sets it
	/// back to null.
	/// </summary>
	private HUDTipsLayer mHUDTipsLayer;

	/// <summary>
	/// Forms by layer and id. The constructor gives every UILayer an entry, so indexing by layer
	/// never misses. Dynamic forms leave their dictionary on close; other forms stay and are
	/// reattached on their next open.
	/// </summary>
	private System.Collections.Generic.Dictionary<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUIList;

	/// <summary>
	/// Per-layer counters; they are only current as of the last UpdateUICount call.
	/// </summary>
	private System.Collections.Generic.Dictionary<UILayer, UICounter> openUICount;

	/// <summary>
	/// The form that createModule last built for the HUD layer; it receives OnNotify.
	/// RemoveUIFromStage clears it when a form leaves the HUD dictionary.
	/// </summary>
	private MFUIFormBaseHud mMFUIFormBaseHud;

	/// <summary>
	/// These four flags are the OR of the matching queries over the FUN layer's forms, recomputed
	/// by UpdateUI_FunLayer on every attach and detach.
	/// </summary>
	private bool IsHideHUD;

	private bool IsDisableHUD;

	private bool IsHideOtherPlayer;

	private bool IsHide3DScene;

	public MFUIManager()
	{
		mUIList = new System.Collections.Generic.Dictionary<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>>();
		openUICount = new System.Collections.Generic.Dictionary<UILayer, UICounter>();
		// One empty dictionary and one counter per enum value keep every later lookup by layer
		// valid.
		foreach (UILayer value in Enum.GetValues(typeof(UILayer)))
		{
			mUIList.Add(value, new System.Collections.Generic.Dictionary<uint, MFUIFormBase>());
			openUICount.Add(value, new UICounter());
		}
	}

	public bool HasUIOpened(UILayer layer = UILayer.UI)
	{
		// Only non-full-screen forms raise UICount, so with just a full-screen form open this
		// returns false.
		return openUICount[layer].UICount != 0;
	}

	public bool HasFullScreenUI(UILayer layer = UILayer.UI)
	{
		return openUICount[layer].FullScreenUICount != 0;
	}

	public MFUIFormBase GetMFUI(uint uiid)
	{
		// Layers are searched in dictionary order and the first match wins; the form is returned
		// even when it is detached.
		foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
		{
			if (mUI.Value.ContainsKey(uiid))
			{
				return mUI.Value[uiid];
			}
		}
		return null;
	}

	public bool IsOpen(uint id)
	{
		foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
		{
			if (mUI.Value.ContainsKey(id))
			{
				MFUIFormBase mFUIFormBase = mUI.Value[id];
				if (mFUIFormBase != null)
				{
					// A registered form counts as open only while it has a parent and a visible
					// area, because non-dynamic forms stay registered after closing.
					return mFUIFormBase.Parent != null && mFUIFormBase.HasVisibleArea();
				}
			}
		}
		return false;
	}

	public void CloseAllUI(UILayer layer = UILayer.UI)
	{
		// Ids are copied out first because CloseUI can remove dynamic forms from this same
		// dictionary, and changing a Dictionary during foreach throws.
		uint[] array = new uint[mUIList[layer].Count];
		int num = 0;
		foreach (System.Collections.Generic.KeyValuePair<uint, MFUIFormBase> m in mUIList[layer])
		{
			array[num] = m.Key;
			num++;
		}
		for (int i = 0; i < num; i++)
		{
			CloseUI(array[i]);
		}
		// Closing all forms also stops a guide that is still running.
		if (!GuidePlayer.getInstance().isEnd())
		{
			GuidePlayer.getInstance().stop(false);
		}
	}

	public void ShowHUDTips(TipsBase tb)
	{
		if (tb == null || tb.IsDispose)
		{
			throw new Exception("Tips can not be null or Dispose");
		}
		if (mHUDTipsLayer == null)
		{
			mHUDTipsLayer = new HUDTipsLayer();
		}
		mHUDTipsLayer.PushTips(tb);
		MFUISystem.UIStage.LayerAddChild(mHUDTipsLayer, UILayer.HUD);
	}

	public bool OpenUI(UIData data)
	{
		try
		{
			MFUIFormBase mFUIFormBase = null;
			// The full id is tried first. Only TargetNotFound falls back to the function id, so
			// PermissionDenied or Other on the full id ends with false.
			switch (OpenUI(data.ToFullId()))
			{
			case OpenUIResult.Sucess:
				mFUIFormBase = GetMFUI(data.ToFullId());
				break;
			case OpenUIResult.TargetNotFound:
				if (OpenUI(data.ToFunId()) == OpenUIResult.Sucess)
				{
					mFUIFormBase = GetMFUI(data.ToFunId());
				}
				break;
			}
			if (mFUIFormBase != null)
			{
				// A TabId of 0 selects no tab; a positive value picks that tab after opening, e.g.
				// TabId 5 calls OpenTab(5).
				if (data.TabId > 0)
				{
					mFUIFormBase.OpenTab(data.TabId);
				}
				return true;
			}
		}
		catch (Exception)
		{
		}
		// Reached when neither id opened or an exception was swallowed; the caller only sees
		// false.
		return false;
	}

	public OpenUIResult OpenUI(uint funId)
	{
		try
		{
      MFUIFormBase mFUIFormBase = null;
			UILayer layer = UILayer.UI;
			// Reuse a registered form and keep the layer it sits in; the layer stays UI unless a
			// match or createModule sets it.
			foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
			{
				if (mUI.Value.ContainsKey(funId))
				{
					mFUIFormBase = mUI.Value[funId];
					layer = mUI.Key;
					break;
				}
			}
			if (mFUIFormBase == null)
			{
				// createModule chooses the layer through its out parameter and, for HUD forms,
				// also sets mMFUIFormBaseHud.
				mFUIFormBase = createModule(funId, out layer);
			}
			if (mFUIFormBase != null)
			{
				// A refused form is undone. An attached one goes through RemoveUIFromStage, so
				// counters and the HUD are updated; an unattached one is disposed.
				if (!mFUIFormBase.TestOpen())
				{
					if (mFUIFormBase.Parent != null)
					{
						RemoveUIFromStage(mFUIFormBase);
					}
					else
					{
						mFUIFormBase.Dispose();
					}
					return OpenUIResult.PermissionDenied;
				}
				// Forms that are already attached are only reopened, not added to the stage again.
				if (mFUIFormBase.Parent == null)
				{
					AddUIToStage(mFUIFormBase, layer);
				}
				mFUIFormBase.Open();
				// A full-screen form opened outside GongGao closes every other registered
				// full-screen form in all layers except HUD and GongGao. For example, opening
				// full-screen form A while full-screen form B is registered closes B.
				if (mFUIFormBase.IsFullScreen() && layer != UILayer.GongGao)
				{
					// Ids are gathered first and closed afterwards, since CloseUI may remove
					// entries from the dictionaries being walked.
					System.Collections.Generic.List<uint> list = new System.Collections.Generic.List<uint>();
					foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
					{
						if (mUI.Key == UILayer.HUD || mUI.Key == UILayer.GongGao)
						{
							continue;
						}
						System.Collections.Generic.Dictionary<uint, MFUIFormBase>.Enumerator panelEnumerator = mUI.Value.GetEnumerator();
						while (panelEnumerator.MoveNext())
						{
							System.Collections.Generic.KeyValuePair<uint, MFUIFormBase> current = panelEnumerator.Current;
							// The opened form itself is skipped by its id.
							if (current.Key != mFUIFormBase.GetID() && current.Value.IsFullScreen())
							{
								list.Add(current.Key);
							}
						}
					}
					System.Collections.Generic.List<uint>.Enumerator idEnumerator = list.GetEnumerator();
					while (idEnumerator.MoveNext())
					{
						CloseUI(idEnumerator.Current);
					}
				}
				return OpenUIResult.Sucess;
			}
			return OpenUIResult.TargetNotFound;
		}
		catch (Exception ex)
		{
			Debug.LogWarning(ex);
		}
		return OpenUIResult.Other;
	}

	public bool CloseUI(uint ID)
	{
		try
		{
			foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
			{
				// Closes the first registered form with this id, calling BeforeClose before it
				// leaves the stage. It returns false when the id is not registered or an exception
				// was logged.
				if (mUI.Value != null && mUI.Value.ContainsKey(ID))
				{
					MFUIFormBase mFUIFormBase = mUI.Value[ID];
					if (mFUIFormBase != null)
					{
						mFUIFormBase.BeforeClose();
						RemoveUIFromStage(mFUIFormBase);
						return true;
					}
				}
			}
		}
		catch (Exception ex)
		{
			Debug.LogWarning(ex);
		}
		return false;
	}

	private void UpdateUICount()
	{
		// Counts are rebuilt from scratch for every layer, so they follow the registry; a form
		// counts only while it has a parent.
		foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
		{
			uint uiCount = 0u;
			uint fullScreenCount = 0u;
			System.Collections.Generic.Dictionary<uint, MFUIFormBase>.Enumerator panelEnumerator = mUI.Value.GetEnumerator();
			while (panelEnumerator.MoveNext())
			{
				System.Collections.Generic.KeyValuePair<uint, MFUIFormBase> current = panelEnumerator.Current;
				if (current.Value != null && current.Value.Parent != null)
				{
					if (current.Value.IsFullScreen())
					{
						fullScreenCount++;
					}
					else
					{
						uiCount++;
					}
				}
			}
			openUICount[mUI.Key].UICount = uiCount;
			openUICount[mUI.Key].FullScreenUICount = fullScreenCount;
		}
	}

	private void AddUIToStage(MFUIFormBase ui, UILayer layer)
	{
		if (ui != null)
		{
			// The form is registered under its own GetID once; a form being reattached is not
			// added twice.
			if (!mUIList[layer].ContainsKey(ui.GetID()))
			{
				mUIList[layer].Add(ui.GetID(), ui);
			}
			MFUISystem.UIStage.LayerAddChild(ui, layer);
			UpdateUICount();
			// The stage camera follows HasFullScreenUI for the UI layer only.
			MFUISystem.UIStage.EnableCamera = HasFullScreenUI();
			// The FUN flags must be refolded before the HUD notification below reads them.
			UpdateUI_FunLayer();
			if (mMFUIFormBaseHud != null && layer != UILayer.GongGao)
			{
				// A full-screen form forces both HUD hiding and 3D scene hiding; otherwise the FUN
				// flags decide. Attaching to GongGao sends no notification.
				mMFUIFormBaseHud.OnNotify(IsHideHUD || HasFullScreenUI(), IsDisableHUD, IsHideOtherPlayer, IsHide3DScene || HasFullScreenUI());
			}
		}
	}

	private void RemoveUIFromStage(MFUIFormBase ui)
	{
		if (ui != null)
		{
			// Only dynamic forms are dropped from the registry, and the same flag tells the stage
			// whether to remove the child fully; a non-dynamic form stays registered for reuse.
			bool bRemove = ui.IsDynamicUI();
			foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
			{
				if (mUI.Value != null && bRemove && mUI.Value.Remove(ui.GetID()))
				{
					// Removing a HUD-layer form drops the HUD reference, so the notification below
					// is skipped.
					if (mUI.Key == UILayer.HUD)
					{
						mMFUIFormBaseHud = null;
					}
					break;
				}
			}
			MFUISystem.UIStage.LayerRemoveChild(ui, bRemove);
			UpdateUICount();
			MFUISystem.UIStage.EnableCamera = HasFullScreenUI();
			UpdateUI_FunLayer();
			if (mMFUIFormBaseHud != null)
			{
				mMFUIFormBaseHud.OnNotify(IsHideHUD || HasFullScreenUI(), IsDisableHUD, IsHideOtherPlayer, IsHide3DScene || HasFullScreenUI());
			}
		}
		// Sums attached forms in every layer except HUD. At 0 outside battle, cached UI resources
		// are cleaned, e.g. after the last panel closes while only HUD forms are up.
		uint num = 0u;
		foreach (System.Collections.Generic.KeyValuePair<UILayer, UICounter> item in openUICount)
		{
			if (item.Key != UILayer.HUD)
			{
				num += item.Value.FullScreenUICount + item.Value.UICount;
			}
		}
		if (num == 0 && !RegionAPI.IsBattle())
		{
			HeroUIEditor.HInstance.CleanResourceMap(true, false);
		}
		// BookPowerSystem, when present, is told the id of each removed form.
		BookPowerSystem gameSystem = GameSystem.GetGameSystem<BookPowerSystem>();
		if (gameSystem != null)
		{
			gameSystem.RestorePanel(ui.GetID());
		}
	}

	private MFUIFormBase createModule(uint ID, out UILayer layer)
	{
		// The layer is set before each switch, so the out value matches the returning case: UI for
		// the first group, HUD for two forms, FUN for dialog and story forms, GongGao for the
		// ranking tip.
		layer = UILayer.UI;
		switch (ID)
		{
		case MFUIConstant.UI_ID_BattleResurgencePanel:
			return new MFUIBattleResurgencePanel();
		case MFUIConstant.UI_ID_ShopPanel:
			return new MFUIStorePanel();
		case MFUIConstant.UI_ID_HonorShopPanel:
			return new MFUIHonorShopPanel();
		case MFUIConstant.UI_ID_RewardTaskPanel:
			return new MFUIRewardTaskPanel();
		case MFUIConstant.UI_ID_SkillPanel:
			return new MFUISkillGroupPanel();
		case MFUIConstant.UI_ID_SelectTalentPanel:
			return new MFUISelectTalentPanel();
		case MFUIConstant.UI_ID_StrengthenPanel:
			return new MFUIStrengthenlPanel();
		case MFUIConstant.UI_ID_BaptizePanel:
			return new MFUISophistication();
		case MFUIConstant.UI_ID_EquipInfoFahion_New:
			return new MFUIEquipInfoPanelFashionNew();
		case MFUIConstant.UI_ID_Character_Group_New:
			return new MFUICharacterGroupNew();
		case MFUIConstant.UI_ID_RuneInfo_New:
			return new MFUIRuneInfoPanelNew();
		case MFUIConstant.UI_ID_SocialPanel:
			return new MFUISocialPanel();
		case MFUIConstant.UI_ID_RecommFriendsPanel:
			return new MFUIRecommFriendsPanel();
		case MFUIConstant.UI_ID_LookUpCharacterPanel:
			return new MFUILookUpCharactorPanel();
		case MFUIConstant.UI_ID_ActivityPanel:
			return new MFUIActivityPanel();
		case MFUIConstant.UI_ID_OperActivityPanel:
			return new MFUIOperActivityPanel();
		case MFUIConstant.UI_ID_FBPanel:
			return new MFUIBattleSelect_PVE();
		case MFUIConstant.UI_ID_FBStarAwardInfoPanel:
			return new MFUIBattleVictoryPanel();
		case MFUIConstant.UI_ID_ChatPanel:
			return new MFUIChatPanelNew();
		case MFUIConstant.UI_ID_BookPowerPanel:
			return new MFUIBookPowerPanel();
		case MFUIConstant.UI_ID_BookPowerMiniPanel:
			return new MFUIBookPowerMiniPanel();
		case MFUIConstant.UI_ID_BattleVictoryPanel:
			return new MFUIBR_PVE_WIN();
		case MFUIConstant.UI_ID_FightingSpiritPanel:
			return new MFUISoulPanel();
		case MFUIConstant.UI_ID_MaterialGuidePanel:
			return new MFUIGuidePanel();
		case MFUIConstant.UI_ID_MountsPanel:
			return new MFUIMountsPanel();
		case MFUIConstant.UI_ID_PVPEndPanel:
			return new MFUIPVPResult();
		case MFUIConstant.UI_ID_RecordDetailPanel:
			return new MFUIRecordDetailPanel();
		case MFUIConstant.UI_ID_ReplicaListPanel:
			return new MFUIReplicaListPanel();
		case MFUIConstant.UI_ID_ReplicaBalancePanel:
			return new MFUIReplicaResult();
		case MFUIConstant.UI_ID_VIPPanel:
			return new MFUIVIPPanel();
		case MFUIConstant.UI_ID_EndlessDefencePanel:
			return new MFUIEndlessDefencePanel();
		case MFUIConstant.UI_ID_EndlessDefenceSettle:
			return new MFUIFlopPanel();
		case MFUIConstant.UI_ID_EndlessDefenceResult:
			return new MFUIEndlessDefenceResult();
		case MFUIConstant.UI_ID_GuildPanel:
			return new MFUIGuildMain();
		case MFUIConstant.UI_ID_GuildList:
			return new MFUIGuildList();
		case MFUIConstant.UI_ID_GoldExchangePanel:
		// Three ids build the same class; registration afterwards uses the form's GetID, not the
		// id that was asked for.
		case MFUIConstant.UI_ID_GuildBattlePanel:
		case MFUIConstant.UI_ID_GuildBattleAppointPanel:
			return new MFUIGoldExchangePanel();
		case MFUIConstant.UI_ID_HonorBattlePanel:
			return new MFUIHonorBattlePanel();
		case MFUIConstant.UI_ID_HonorRankPanel:
			return new MFUIHonorRankPanel();
		case MFUIConstant.UI_ID_DailyActivityPanel:
			return new MFUIDailyActivityPanel();
		case MFUIConstant.UI_ID_MallPanel:
			return new MFUIMallMainPanel();
		case MFUIConstant.UI_ID_RankingListPanel:
			return new MFUIRankingListPanel();
		case MFUIConstant.UI_ID_DivinePanel:
			return new MFUIDivinePanel();
		case MFUIConstant.UI_ID_OnlineCumulativePanel:
			return new MFUIOnlineCumulativePanel();
		case MFUIConstant.UI_ID_FirstRechargePanel:
			return new MFUIFirstRechargePanel();
		case MFUIConstant.UI_ID_PreRechargePanel:
			return new MFUIAccumulativeRechargePanel();
		case MFUIConstant.UI_ID_AuctionHousePanel:
			return new MFUIAuctionHousePanel();
		case MFUIConstant.UI_ID_Login_Panel:
			return new MFUILoginPanel();
		case MFUIConstant.UI_ID_RegistPanel:
			return new MFUIRegistPanel();
		case MFUIConstant.UI_ID_UserManualPanel:
			return new MFUIUserManualPanel();
		case MFUIConstant.UI_ID_UserServerPanel:
			return new MFUIUserServerPanel();
		case MFUIConstant.UI_ID_SDKLoginPanel:
			return new MFUISDKLoginPanel();
		case MFUIConstant.UI_ID_SelectRolePanel:
			return new MFUISelectRoleTC();
		case MFUIConstant.UI_ID_SDKBackPanel:
			return new MFUISDKBackPanel();
		case MFUIConstant.UI_ID_StartGamePanel:
			return new MFUIStartGamePanel();
		case MFUIConstant.UI_ID_ActivationCodePanel:
			return new MFUIActivationCodePanel();
		case MFUIConstant.UI_ID_BBSPanel:
			return new MFUIBBSPanel();
		case MFUIConstant.UI_ID_BattleTipPanel:
			return new MFUIBattleTipPanel();
		case MFUIConstant.UI_ID_PVPMatchSuccessPanel:
			return new MFUIPVPEnterPanel();
		case MFUIConstant.UI_ID_ReplicaMatchSuccessPanel:
			return new MFUIReplicaMatchPanel();
		case MFUIConstant.UI_ID_LearnMatchSuccessPanel:
			return new MFUILearnMatchPanel();
		case MFUIConstant.UI_ID_LearnBalancePanel:
			return new MFUILearnBalancePanel();
		case MFUIConstant.UI_ID_EquipExtractionPanel:
			return new MFUIEquipExtractionPanel();
		case MFUIConstant.UI_ID_MeleeBalancePanel:
			return new MFUIMurlocsResult();
		case MFUIConstant.UI_ID_WildLeavePanel:
			return new MFUIWildLeavePanel();
		case MFUIConstant.UI_ID_WildBalancePanel:
			return new MFUIWildBalancePanel();
		case MFUIConstant.UI_ID_Options:
			return new MFUIOptions();
		case MFUIConstant.UI_ID_BattleNoticePanel:
			return new MFUIBattleNoticePanel();
		case MFUIConstant.UI_ID_SignPanel:
			return new MFUISignPanel();
		case MFUIConstant.UI_ID_PhysicalBuyPanel:
			return new MFUIPhysicalTips();
		case MFUIConstant.UI_ID_MurlocsPanel:
			return new MFUIMurlocsPanel();
		case MFUIConstant.UI_ID_LadderPanel:
			return new MFUILadderPanel();
		case MFUIConstant.UI_ID_LadderResultPanel:
			return new MFUILadderResult();
		case MFUIConstant.UI_ID_LadderFixedResultPanel:
			return new MFUILadderFixedResult();
		case MFUIConstant.UI_ID_PVP1V1Panel:
			return new MFUIPVPPanel();
		case MFUIConstant.UI_ID_EudemonsAbyssPanel:
			return new MFUIEudemonsAbyssPanel();
		case MFUIConstant.UI_ID_EudemonsAbyssResultPanel:
			return new MFUIEudemonsAbyssResult();
		case MFUIConstant.UI_ID_GuildReplicDeathPanel:
			return new MFUIGuildReplicDeath();
		case MFUIConstant.UI_ID_GuildReplicResultPanel:
			return new MFUIGuildReplicResult();
		}
		layer = UILayer.HUD;
		switch (ID)
		{
		case MFUIConstant.UI_ID_MainCityPanel:
			// HUD forms are also kept as the reference that receives OnNotify.
			mMFUIFormBaseHud = new MFUIMainCityForm();
			return mMFUIFormBaseHud;
		case MFUIConstant.UI_ID_StagePanel:
			mMFUIFormBaseHud = new MFUIBattleHUDPanel();
			return mMFUIFormBaseHud;
		default:
			layer = UILayer.FUN;
			switch (ID)
			{
			case MFUIConstant.UI_ID_NpcDialogPanel:
				return new MFUINpcDialogPanel();
			case MFUIConstant.UI_ID_TaskTalkPanel:
				return new MFUITaskTalk();
			case MFUIConstant.UI_ID_BattleGuidePanel:
				return new MFUIBattleGuidePanel();
			case MFUIConstant.UI_ID_StoryPanel:
				return new MFUIStoryPanel();
			case MFUIConstant.UI_ID_BlackBorderPanel:
				return new MFUIStoryBlackScreenAnimPanel();
			default:
				layer = UILayer.GongGao;
				if (ID == MFUIConstant.UI_ID_RankingTisp)
				{
					return new MFUIRankingTipsPanel();
				}
				// Unknown ids put the layer back to UI and return null, which OpenUI reports as
				// TargetNotFound.
				layer = UILayer.UI;
				return null;
			}
		}
	}

	public void Dispose(bool isQuitApplication = false)
	{
		if (mUIList != null)
		{
			foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
			{
				// GongGao forms are skipped and keep their entries.
				if (mUI.Key == UILayer.GongGao || mUI.Value == null)
				{
					continue;
				}
				foreach (System.Collections.Generic.KeyValuePair<uint, MFUIFormBase> item in mUI.Value)
				{
					try
					{
						// Each form is detached with RemoveFromParent(true). A failure is logged
						// unless the application is quitting, and the loop goes on.
						ChildDoDispose(item.Value);
					}
					catch (Exception ex)
					{
						if (!isQuitApplication)
						{
							Debug.LogException(ex);
						}
					}
				}
				// Clearing comes after the loop so the dictionary is not changed while it is
				// enumerated.
				mUI.Value.Clear();
			}
		}
		mMFUIFormBaseHud = null;
		ChildDoDispose(mHUDTipsLayer);
		mHUDTipsLayer = null;
		InstanceManagerClean();
		if (MFUISystem.UIStage != null)
		{
			MFUISystem.UIStage.CleanAllUILayer();
		}
		if (HeroUIEditor.HInstance != null)
		{
			HeroUIEditor.HInstance.CleanResourceMap(true, true);
		}
		// Counters are zeroed directly because UpdateUICount is not run here.
		foreach (System.Collections.Generic.KeyValuePair<UILayer, UICounter> counter in openUICount)
		{
			counter.Value.UICount = 0u;
			counter.Value.FullScreenUICount = 0u;
		}
	}

	private void InstanceManagerClean()
	{
		UETutoialSystem.GetInstance().Dispose();
		MFUIAlertManager.Instance.Dispose();
	}

	private void ChildDoDispose(DisplayNode obj)
	{
		if (obj != null)
		{
			obj.RemoveFromParent(true);
		}
	}

	private void UpdateUI_FunLayer()
	{
		bool xIsHideHUD = false;
		bool xIsDisableHUD = false;
		bool xIsHideOtherPlayer = false;
		bool xIsHide3DScene = false;
		foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
		{
			// Only FUN-layer forms set the flags, whether attached or not, and each must be an
			// MFUIFormBaseFun or the cast throws.
			if (mUI.Key != UILayer.FUN)
			{
				continue;
			}
			System.Collections.Generic.Dictionary<uint, MFUIFormBase>.Enumerator panelEnumerator = mUI.Value.GetEnumerator();
			while (panelEnumerator.MoveNext())
			{
				System.Collections.Generic.KeyValuePair<uint, MFUIFormBase> current = panelEnumerator.Current;
				MFUIFormBaseFun mFUIFormBaseFun = (MFUIFormBaseFun)current.Value;
				// One form returning true is enough: one true and one false gives true.
				xIsHideHUD |= mFUIFormBaseFun.IsHideHud();
				xIsDisableHUD |= mFUIFormBaseFun.IsDisableHud();
				xIsHideOtherPlayer |= mFUIFormBaseFun.IsHideOtherPlayers();
				xIsHide3DScene |= mFUIFormBaseFun.IsHide3DScene();
			}
		}
		// All four are replaced after the loop, so each falls back to false once no FUN form asks
		// for it.
		IsHideHUD = xIsHideHUD;
		IsDisableHUD = xIsDisableHUD;
		IsHideOtherPlayer = xIsHideOtherPlayer;
		IsHide3DScene = xIsHide3DScene;
	}
}
