using System;
using CommonUI;
using CommonUI.Node;
using UnityEngine;
using Assets.Scripts.Game.BattleGuide;
using Assets.Scripts.Game.Soul;
using CommonUI.Editor.UI;
using CommonUI.UI;

/// <summary>
/// Owns every panel opened by id, keyed first by layer and then by panel id, and keeps per-layer
/// counts of panels that are attached to the stage.
/// </summary>
public class MFUIManager
{
	public enum OpenUIResult
	{
		Sucess,
		PermissionDenied,
		TargetNotFound,
		Other
	}

	/// <summary>
	/// Counts are rebuilt from scratch by UpdateUICount; a panel counts in exactly one of the two
	/// fields, so UICount excludes full-screen panels.
	/// </summary>
	internal class UICounter
	{
		public uint UICount;

		public uint FullScreenUICount;
	}

	private HUDTipsLayer mHUDTipsLayer;

	private System.Collections.Generic.Dictionary<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUIList;

	private System.Collections.Generic.Dictionary<UILayer, UICounter> openUICount;

	private MFUIFormBaseHud mMFUIFormBaseHud;

	private bool IsHideHUD;

	private bool IsDisableHUD;

	private bool IsHideOtherPlayer;

	private bool IsHide3DScene;

	/// <summary>
	/// Every UILayer value gets an empty dictionary and a counter up front, so later indexing by
	/// any layer never misses a key.
	/// </summary>
	public MFUIManager()
	{
		mUIList = new System.Collections.Generic.Dictionary<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>>();
		openUICount = new System.Collections.Generic.Dictionary<UILayer, UICounter>();
		foreach (UILayer value in Enum.GetValues(typeof(UILayer)))
		{
			mUIList.Add(value, new System.Collections.Generic.Dictionary<uint, MFUIFormBase>());
			openUICount.Add(value, new UICounter());
		}
	}

	/// <summary>
	/// Reads the cached count only, which is refreshed when a panel is added to or removed from the
	/// stage.
	/// </summary>
	public bool HasUIOpened(UILayer layer = UILayer.UI)
	{
		return openUICount[layer].UICount != 0;
	}

	public bool HasFullScreenUI(UILayer layer = UILayer.UI)
	{
		return openUICount[layer].FullScreenUICount != 0;
	}

	/// <summary>
	/// Returns the first match across layers; a panel id is expected to live in one layer only.
	/// </summary>
	public MFUIFormBase GetMFUI(uint uiid)
	{
		foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
		{
			if (mUI.Value.ContainsKey(uiid))
			{
				return mUI.Value[uiid];
			}
		}
		return null;
	}

	/// <summary>
	/// A panel that is still registered but detached from its parent or has no visible area counts
	/// as closed.
	/// </summary>
	public bool IsOpen(uint id)
	{
		foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
		{
			if (mUI.Value.ContainsKey(id))
			{
				MFUIFormBase mFUIFormBase = mUI.Value[id];
				if (mFUIFormBase != null)
				{
					return mFUIFormBase.Parent != null && mFUIFormBase.HasVisibleArea();
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Ids are copied out first because CloseUI can remove entries from this same dictionary, and
	/// removing during the foreach would throw.
	/// </summary>
	public void CloseAllUI(UILayer layer = UILayer.UI)
	{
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
		// Any running guide sequence is stopped whenever all panels on the layer are closed.
		if (!GuidePlayer.getInstance().isEnd())
		{
			GuidePlayer.getInstance().stop(false);
		}
	}

	/// <summary>
	/// Throws on a null or disposed tip; the tips layer is created once and re-added to the HUD
	/// layer on every call.
	/// </summary>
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

	/// <summary>
	/// Tries the full id first and falls back to the function id only when no panel exists for the
	/// full id; a permission denial does not fall back. Any exception is swallowed and reported as
	/// false.
	/// </summary>
	public bool OpenUI(UIData data)
	{
		try
		{
			MFUIFormBase mFUIFormBase = null;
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
				// Tab 0 means no tab, so the panel keeps whatever tab it opens on.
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
		return false;
	}

	/// <summary>
	/// Reuses a registered panel if one exists, otherwise creates it; createModule also chooses the
	/// layer for a new panel.
	/// </summary>
	public OpenUIResult OpenUI(uint funId)
	{
		try
		{
      MFUIFormBase mFUIFormBase = null;
			UILayer layer = UILayer.UI;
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
				mFUIFormBase = createModule(funId, out layer);
			}
			if (mFUIFormBase != null)
			{
				// On denial, an attached panel is detached and a fresh unattached one is disposed,
				// so a failed open leaves nothing half-built behind.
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
				// Only panels not yet on the stage are added, so reopening a visible panel does
				// not re-register it or recount.
				if (mFUIFormBase.Parent == null)
				{
					AddUIToStage(mFUIFormBase, layer);
				}
				mFUIFormBase.Open();
				// Opening a full-screen panel closes every other full-screen panel except those on
				// the HUD and GongGao layers; GongGao panels never close others.
				if (mFUIFormBase.IsFullScreen() && layer != UILayer.GongGao)
				{
					// Ids are collected before closing because CloseUI mutates the dictionaries
					// being walked.
					System.Collections.Generic.List<uint> list = new System.Collections.Generic.List<uint>();
					foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI2 in mUIList)
					{
						if (mUI2.Key == UILayer.HUD || mUI2.Key == UILayer.GongGao)
						{
							continue;
						}
						System.Collections.Generic.Dictionary<uint, MFUIFormBase>.Enumerator enumerator3 = mUI2.Value.GetEnumerator();
						while (enumerator3.MoveNext())
						{
							System.Collections.Generic.KeyValuePair<uint, MFUIFormBase> current3 = enumerator3.Current;
							if (current3.Key != mFUIFormBase.GetID() && current3.Value.IsFullScreen())
							{
								list.Add(current3.Key);
							}
						}
					}
					System.Collections.Generic.List<uint>.Enumerator enumerator4 = list.GetEnumerator();
					while (enumerator4.MoveNext())
					{
						CloseUI(enumerator4.Current);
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

	/// <summary>
	/// Returns true for the first layer holding the id; false when not found or when closing
	/// throws.
	/// </summary>
	public bool CloseUI(uint ID)
	{
		try
		{
			foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
			{
				if (mUI.Value != null && mUI.Value.ContainsKey(ID))
				{
					MFUIFormBase mFUIFormBase = mUI.Value[ID];
					if (mFUIFormBase != null)
					{
						// BeforeClose runs while the panel is still on the stage.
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

	/// <summary>
	/// Only attached panels (Parent set) are counted, so registered but detached panels do not keep
	/// the camera or the HUD hidden.
	/// </summary>
	private void UpdateUICount()
	{
		foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
		{
			uint num = 0u;
			uint num2 = 0u;
			System.Collections.Generic.Dictionary<uint, MFUIFormBase>.Enumerator enumerator2 = mUI.Value.GetEnumerator();
			while (enumerator2.MoveNext())
			{
				System.Collections.Generic.KeyValuePair<uint, MFUIFormBase> current = enumerator2.Current;
				if (current.Value != null && current.Value.Parent != null)
				{
					if (current.Value.IsFullScreen())
					{
						num2++;
					}
					else
					{
						num++;
					}
				}
			}
			openUICount[mUI.Key].UICount = num;
			openUICount[mUI.Key].FullScreenUICount = num2;
		}
	}

	/// <summary>
	/// Registering by id is skipped when the id is already present, so the first instance stays in
	/// the map.
	/// </summary>
	private void AddUIToStage(MFUIFormBase ui, UILayer layer)
	{
		if (ui != null)
		{
			if (!mUIList[layer].ContainsKey(ui.GetID()))
			{
				mUIList[layer].Add(ui.GetID(), ui);
			}
			MFUISystem.UIStage.LayerAddChild(ui, layer);
			UpdateUICount();
			// The stage camera is enabled only while a full-screen panel is open on the UI layer.
			MFUISystem.UIStage.EnableCamera = HasFullScreenUI();
			UpdateUI_FunLayer();
			// The HUD is hidden whenever a FUN panel asks for it or a full-screen panel is open;
			// GongGao additions leave the HUD state as it is.
			if (mMFUIFormBaseHud != null && layer != UILayer.GongGao)
			{
				mMFUIFormBaseHud.OnNotify(IsHideHUD || HasFullScreenUI(), IsDisableHUD, IsHideOtherPlayer, IsHide3DScene || HasFullScreenUI());
			}
		}
	}

	private void RemoveUIFromStage(MFUIFormBase ui)
	{
		if (ui != null)
		{
			// Only dynamic panels are dropped from the map and fully removed; static ones stay
			// registered and can be reattached cheaply.
			bool bRemove = ui.IsDynamicUI();
			foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
			{
				if (mUI.Value != null && bRemove && mUI.Value.Remove(ui.GetID()))
				{
					if (mUI.Key == UILayer.HUD)
					{
						// Removing a HUD panel clears the HUD reference so later notifications
						// skip it.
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
		// When nothing outside the HUD layer remains open and no battle is running, cached UI
		// resources are released.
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
		BookPowerSystem gameSystem = GameSystem.GetGameSystem<BookPowerSystem>();
		if (gameSystem != null)
		{
			// Dereferences ui even when it is null, so callers pass a non-null panel.
			gameSystem.RestorePanel(ui.GetID());
		}
	}

	/// <summary>
	/// Maps a panel id to a new panel and its layer. Ids not listed return null with layer UI,
	/// which OpenUI reports as TargetNotFound.
	/// </summary>
	private MFUIFormBase createModule(uint ID, out UILayer layer)
	{
		layer = UILayer.UI;
		switch (ID)
		{
		case 40040001u:
			return new MFUIBattleResurgencePanel();
		case 40199000u:
			return new MFUIStorePanel();
		case 40199100u:
			return new MFUIHonorShopPanel();
		case 40121100u:
			return new MFUIRewardTaskPanel();
		case 40140500u:
			return new MFUISkillGroupPanel();
		case 587399167u:
			return new MFUISelectTalentPanel();
		case 40140200u:
			return new MFUIStrengthenlPanel();
		case 545390591u:
			return new MFUISophistication();
		case 555941887u:
			return new MFUIEquipInfoPanelFashionNew();
		case 40140100u:
			return new MFUICharacterGroupNew();
		case 555024383u:
			return new MFUIRuneInfoPanelNew();
		case 40140600u:
			return new MFUISocialPanel();
		case 40180401u:
			return new MFUIRecommFriendsPanel();
		case 620822527u:
			return new MFUILookUpCharactorPanel();
		case 40121000u:
			return new MFUIActivityPanel();
		case 40120600u:
			return new MFUIOperActivityPanel();
		case 40130100u:
			return new MFUIBattleSelect_PVE();
		case 539557887u:
			return new MFUIBattleVictoryPanel();
		case 542179327u:
			return new MFUIChatPanelNew();
		case 40121200u:
			return new MFUIBookPowerPanel();
		case 40121203u:
			return new MFUIBookPowerMiniPanel();
		case 805371903u:
			return new MFUIBR_PVE_WIN();
		case 40140400u:
			return new MFUISoulPanel();
		case 285212673u:
			return new MFUIGuidePanel();
		case 40140300u:
			return new MFUIMountsPanel();
		case 654376959u:
			return new MFUIPVPResult();
		case 654442495u:
			return new MFUIRecordDetailPanel();
		case 637665279u:
			return new MFUIReplicaListPanel();
		case 805502975u:
			return new MFUIReplicaResult();
		case 671350783u:
			return new MFUIVIPPanel();
		case 637730815u:
			return new MFUIEndlessDefencePanel();
		case 1342308351u:
			return new MFUIFlopPanel();
		case 1342373887u:
			return new MFUIEndlessDefenceResult();
		case 40140800u:
			return new MFUIGuildMain();
		case 40140806u:
			return new MFUIGuildList();
		case 40150201u:
		case 687996927u:
		case 688127999u:
			return new MFUIGoldExchangePanel();
		case 855769087u:
			return new MFUIHonorBattlePanel();
		case 855703551u:
			return new MFUIHonorRankPanel();
		case 40120400u:
			return new MFUIDailyActivityPanel();
		case 40120900u:
			return new MFUIMallMainPanel();
		case 40120100u:
			return new MFUIRankingListPanel();
		case 40120200u:
			return new MFUIDivinePanel();
		case 40120700u:
			return new MFUIOnlineCumulativePanel();
		case 40120301u:
			return new MFUIFirstRechargePanel();
		case 40120302u:
			return new MFUIAccumulativeRechargePanel();
		case 40199800u:
			return new MFUIAuctionHousePanel();
		case 1342177281u:
			return new MFUILoginPanel();
		case 1342242817u:
			return new MFUIRegistPanel();
		case 1342308353u:
			return new MFUIUserManualPanel();
		case 1342373889u:
			return new MFUIUserServerPanel();
		case 1342767105u:
			return new MFUISDKLoginPanel();
		case 1342439425u:
			return new MFUISelectRoleTC();
		case 1342504961u:
			return new MFUISDKBackPanel();
		case 1342570497u:
			return new MFUIStartGamePanel();
		case 1342636033u:
			return new MFUIActivationCodePanel();
		case 1342701569u:
			return new MFUIBBSPanel();
		case 805634047u:
			return new MFUIBattleTipPanel();
		case 805699583u:
			return new MFUIPVPEnterPanel();
		case 805765119u:
			return new MFUIReplicaMatchPanel();
		case 805830655u:
			return new MFUILearnMatchPanel();
		case 805896191u:
			return new MFUILearnBalancePanel();
		case 1090584575u:
			return new MFUIEquipExtractionPanel();
		case 805961727u:
			return new MFUIMurlocsResult();
		case 806420479u:
			return new MFUIWildLeavePanel();
		case 806486015u:
			return new MFUIWildBalancePanel();
		case 40140700u:
			return new MFUIOptions();
		case 855900159u:
			return new MFUIBattleNoticePanel();
		case 40120800u:
			return new MFUISignPanel();
		case 956366849u:
			return new MFUIPhysicalTips();
		case 637796351u:
			return new MFUIMurlocsPanel();
		case 637861887u:
			return new MFUILadderPanel();
		case 806551551u:
			return new MFUILadderResult();
		case 806682623u:
			return new MFUILadderFixedResult();
		case 637927423u:
			return new MFUIPVPPanel();
		case 637992959u:
			return new MFUIEudemonsAbyssPanel();
		case 806617087u:
			return new MFUIEudemonsAbyssResult();
		case 806748159u:
			return new MFUIGuildReplicDeath();
		case 806813695u:
			return new MFUIGuildReplicResult();
		}
		layer = UILayer.HUD;
		switch (ID)
		{
		// HUD panels are also remembered as the single HUD receiving hide and disable
		// notifications.
		case 537001983u:
			mMFUIFormBaseHud = new MFUIMainCityForm();
			return mMFUIFormBaseHud;
		case 537395199u:
			mMFUIFormBaseHud = new MFUIBattleHUDPanel();
			return mMFUIFormBaseHud;
		default:
			layer = UILayer.FUN;
			switch (ID)
			{
			case 543686655u:
				return new MFUINpcDialogPanel();
			case 540147711u:
				return new MFUITaskTalk();
			case 855834623u:
				return new MFUIBattleGuidePanel();
			case 570490879u:
				return new MFUIStoryPanel();
			case 570556415u:
				return new MFUIStoryBlackScreenAnimPanel();
			default:
				layer = UILayer.GongGao;
				if (ID == 1124139007u)
				{
					return new MFUIRankingTipsPanel();
				}
				layer = UILayer.UI;
				return null;
			}
		}
	}

	/// <summary>
	/// GongGao panels are skipped and survive this call. When quitting, dispose errors are not
	/// logged.
	/// </summary>
	public void Dispose(bool isQuitApplication = false)
	{
		if (mUIList != null)
		{
			foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
			{
				if (mUI.Key == UILayer.GongGao || mUI.Value == null)
				{
					continue;
				}
				foreach (System.Collections.Generic.KeyValuePair<uint, MFUIFormBase> item in mUI.Value)
				{
					try
					{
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
		// The counts are zeroed directly because the maps were cleared without going through
		// RemoveUIFromStage.
		foreach (System.Collections.Generic.KeyValuePair<UILayer, UICounter> item2 in openUICount)
		{
			item2.Value.UICount = 0u;
			item2.Value.FullScreenUICount = 0u;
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

	/// <summary>
	/// Each flag is set if any FUN-layer panel requests it; every FUN-layer entry must be an
	/// MFUIFormBaseFun or the cast throws.
	/// </summary>
	private void UpdateUI_FunLayer()
	{
		bool xIsHideHUD = false;
		bool xIsDisableHUD = false;
		bool xIsHideOtherPlayer = false;
		bool xIsHide3DScene = false;
		foreach (System.Collections.Generic.KeyValuePair<UILayer, System.Collections.Generic.Dictionary<uint, MFUIFormBase>> mUI in mUIList)
		{
			if (mUI.Key != UILayer.FUN)
			{
				continue;
			}
			System.Collections.Generic.Dictionary<uint, MFUIFormBase>.Enumerator enumerator2 = mUI.Value.GetEnumerator();
			while (enumerator2.MoveNext())
			{
				System.Collections.Generic.KeyValuePair<uint, MFUIFormBase> current = enumerator2.Current;
				MFUIFormBaseFun mFUIFormBaseFun = (MFUIFormBaseFun)current.Value;
				xIsHideHUD |= mFUIFormBaseFun.IsHideHud();
				xIsDisableHUD |= mFUIFormBaseFun.IsDisableHud();
				xIsHideOtherPlayer |= mFUIFormBaseFun.IsHideOtherPlayers();
				xIsHide3DScene |= mFUIFormBaseFun.IsHide3DScene();
			}
		}
		IsHideHUD = xIsHideHUD;
		IsDisableHUD = xIsDisableHUD;
		IsHideOtherPlayer = xIsHideOtherPlayer;
		IsHide3DScene = xIsHide3DScene;
	}
}
