/*
 * Shows item tooltips, a sell panel and a purchase-confirm panel on the Tip layer of the UI stage,
 * and builds a per-player touch menu whose choices go to game systems. MFItemOP keeps one cached
 * panel per kind in static fields, created on first request and reused by every later call.
 * GetInfoBoxByType picks a panel from the item's type code, and ShowItemInfoBox fills it, places
 * it and adds it to the stage. CloseAll removes and drops every cached panel, so the next request
 * builds fresh ones. MFPlayerMenu is made anew for each show: init copies the touch response,
 * createMenuList turns its ids into items, and OnClickMenu sends the chosen item to the matching
 * system.
 */
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Layout;
using Talnenia.Net;


public class MFItemOP
{
	/// <summary>
	/// Cached panels, each created on first request and then shared by all callers; itemInfoPanel
	/// serves several type codes from both GetInfoBoxByType overloads.
	/// </summary>
	private static MFUIItemInfoPanelNew itemInfoPanel = null;
	private static EquipInfoPanel itemEquipPanel = null;
	private static MFUIEquipInfoPanel equipInfoPanel = null;
	private static MFUIRuneInfoPanelNew runeInfoPanel = null;
	private static MFUIFashionTipsPanel itemFashionPanel = null;
	private static MFUIResItemInfoPanel resItemPanel = null;
	/// <summary>
	/// Last panel returned by either ShowItemInfoBox overload; CloseAll hides it before removing
	/// everything.
	/// </summary>
	private static MFItemInfoBase itemBasePanel;
	private static MFUIItemSellPanelNew mItemSellPanel;
	private static BuyBuffPanel mPurchaseConfirmPanel;
	
	/// <summary>
	/// Picks the panel by ptype and places it at position, or at (0,0) when none is given. A null
	/// parent is only logged, and the panel is still added. A ptype outside 0 to 5 yields null and
	/// nothing is shown.
	/// </summary>
	public static MFItemInfoBase ShowItemInfoBox(GoodItemBase info, DisplayNode parent, Point2D position = null)
	{
		itemBasePanel = GetInfoBoxByType(info);
		if (itemBasePanel != null) {
			if (parent == null) {
				Debuger.LogError("error!!!parent is null");
			}
			itemBasePanel.SetInfo(info);
			itemBasePanel.Show();
			if (position != null) {
				itemBasePanel.X = position.x;
				itemBasePanel.Y = position.y;
			} else {
				itemBasePanel.X = 0f;
				itemBasePanel.Y = 0f;
			}
			MFUISystem.UIStage.LayerAddChild(itemBasePanel, UILayer.Tip);
		}
		return itemBasePanel;
	}

	/// <summary>
	/// Builds a new general item panel on every call instead of using the cache, and keeps no
	/// reference to it, so CloseAll does not remove it.
	/// </summary>
	public static MFItemInfoBase ShowItemInfoBoxWithSignDay(ItemBase info, int signDay, DisplayNode parent = null, Point2D position = null)
	{
		MFItemInfoBase mItemInfoBox = new MFUIItemInfoPanelNew();
		if (mItemInfoBox != null) {
			if (parent == null) {
				Debuger.LogError("error!!!parent is null");
			}
			// The sign day is in place while SetInfo and Show run, and the panel is left holding 0
			// afterwards.
			mItemInfoBox.setSignDay(signDay);
			mItemInfoBox.SetInfo(info);
			mItemInfoBox.Show();
			mItemInfoBox.setSignDay(0);
			if (position != null) {
				mItemInfoBox.X = position.x;
				mItemInfoBox.Y = position.y;
			} else {
				mItemInfoBox.X = 0f;
				mItemInfoBox.Y = 0f;
			}
			MFUISystem.UIStage.LayerAddChild(mItemInfoBox, UILayer.Tip);
		}
		
		return mItemInfoBox;
	}


	/// <summary>
	/// Picks the panel by getItemType(). Codes 8 and 10, and any code above 11, yield null and
	/// nothing is shown.
	/// </summary>
	public static MFItemInfoBase ShowItemInfoBox(ItemBase info, DisplayNode parent = null, Point2D position = null, bool isShowBtn = false)
	{
		itemBasePanel = GetInfoBoxByType(info);
		if (itemBasePanel != null) {
			itemBasePanel.SetInfo(info);
			itemBasePanel.Show();
			if (position != null) {
				itemBasePanel.X = position.x;
				itemBasePanel.Y = position.y;
			} else {
				itemBasePanel.X = 0f;
				itemBasePanel.Y = 0f;
			}
			// The renew button is only switched off here. When isShowBtn is true it is left alone,
			// so the shared fashion panel keeps the state an earlier call gave it. The cast holds
			// because type 3 always maps to MFUIFashionTipsPanel.
			if (info.getItemType() == 3 && !isShowBtn) {
				MFUIFashionTipsPanel mMFItemInfoBase = itemBasePanel as MFUIFashionTipsPanel;
				mMFItemInfoBase.SetRenewBtnShow(isShowBtn);
			}
			MFUISystem.UIStage.LayerAddChild(itemBasePanel, UILayer.Tip);
		}
		return itemBasePanel;
	}

	/// <summary>
	/// Example: types 4, 6 and 11 all return the same itemInfoPanel instance. Type 2 returns
	/// EquipInfoPanel, not the MFUIEquipInfoPanel used for ptype 0 in the other overload.
	/// </summary>
	private static MFItemInfoBase GetInfoBoxByType(ItemBase info)
	{
		MFItemInfoBase mMFItemInfoBase = null;
		switch (info.getItemType()) {
		case 0:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;
		case 1:
			if (resItemPanel == null) {
				resItemPanel = new MFUIResItemInfoPanel();
			}
			mMFItemInfoBase = resItemPanel;
			break;
		case 2:
			if (itemEquipPanel == null) {
				itemEquipPanel = new EquipInfoPanel();
			}
			mMFItemInfoBase = itemEquipPanel;
			break;
		case 3:
			if (itemFashionPanel == null) {
				itemFashionPanel = new MFUIFashionTipsPanel();
			}
			mMFItemInfoBase = itemFashionPanel;
			break;
		case 4:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;
		case 5:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;
		case 6:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;
		case 7:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;
		case 8:
			break;
		case 9:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;
		case 11:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;		
		}
		
		return mMFItemInfoBase;
	}

	/// <summary>
	/// Keyed on ptype with its own numbering: 0 uses MFUIEquipInfoPanel, 1 the fashion panel, 2 the
	/// rune panel, and 3 to 5 itemInfoPanel. Any other ptype returns null.
	/// </summary>
	private static MFItemInfoBase GetInfoBoxByType(GoodItemBase info)
	{
		MFItemInfoBase mMFItemInfoBase = null;
		switch (info.ptype) {
		case 0:
			if (equipInfoPanel == null) {
				equipInfoPanel = new MFUIEquipInfoPanel();
			}
			mMFItemInfoBase = equipInfoPanel;
			break;
		case 4:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;
		case 1:
			if (itemFashionPanel == null) {
				itemFashionPanel = new MFUIFashionTipsPanel();
			}
			mMFItemInfoBase = itemFashionPanel;
			break;
		case 5:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;
		case 3:
			if (itemInfoPanel == null) {
				itemInfoPanel = new MFUIItemInfoPanelNew();
			}
			mMFItemInfoBase = itemInfoPanel;
			break;
		case 2:
			if (runeInfoPanel == null) {
				runeInfoPanel = new MFUIRuneInfoPanelNew();
			}
			mMFItemInfoBase = runeInfoPanel;
			break;		
		
		}

		return mMFItemInfoBase;
	}

	/// <summary>
	/// Reuses one sell panel. SetArgus replaces the limits, price, callback and modes left by the
	/// previous use before the panel is added.
	/// </summary>
	public static MFUIItemSellPanelNew ShowItemSellPanel(short maxNum, int price, MFUIItemSellPanelNew.MFUIItemSellPanelNewClickEventHandle callBack, MFUIItemSellPanelNew.PANELTYPE panelType, MFUIItemSellPanelNew.ECONOMICTYPE economicType, int userMoney, DisplayNode parent)
	{
		if (mItemSellPanel == null) {
			mItemSellPanel = new MFUIItemSellPanelNew();
		}
		mItemSellPanel.SetArgus(maxNum, price, callBack, panelType, economicType, userMoney);
		MFUISystem.UIStage.LayerAddChild(mItemSellPanel, UILayer.Tip);
		return mItemSellPanel;
	}

	/// <summary>
	/// Same reuse for the purchase-confirm panel; its content and click handler are set again on
	/// each call.
	/// </summary>
	public static BuyBuffPanel ShowBuyBuffPanel(string icon, string name, string desc, int currencyid, int num, BuyBuffPanel.PurchaseConfirmPanelClickEventHandle callBack)
	{
		if (mPurchaseConfirmPanel == null) {
			mPurchaseConfirmPanel = new BuyBuffPanel ();
		}
		mPurchaseConfirmPanel.SetInfo(icon, name, desc, currencyid, num);
		mPurchaseConfirmPanel.SetButtonClick(callBack);
		MFUISystem.UIStage.LayerAddChild(mPurchaseConfirmPanel, UILayer.Tip);
		return mPurchaseConfirmPanel;
	}

	/// <summary>
	/// Hides the last shown tooltip, then takes each cached panel off the stage and clears its
	/// field, so each panel kind is created anew on its next request.
	/// </summary>
	public static void CloseAll()
	{
		if (itemBasePanel != null && itemBasePanel.Enable) {
			itemBasePanel.Hide();
		}
		MFUISystem.UIStage.LayerRemoveChild (mItemSellPanel, true);
		MFUISystem.UIStage.LayerRemoveChild (itemInfoPanel, true);
		MFUISystem.UIStage.LayerRemoveChild (runeInfoPanel, true);
		MFUISystem.UIStage.LayerRemoveChild (itemEquipPanel, true);
		MFUISystem.UIStage.LayerRemoveChild (equipInfoPanel, true);
		MFUISystem.UIStage.LayerRemoveChild (itemFashionPanel, true);
		MFUISystem.UIStage.LayerRemoveChild (mPurchaseConfirmPanel, true);
		MFUISystem.UIStage.LayerRemoveChild (itemBasePanel, true);
		MFUISystem.UIStage.LayerRemoveChild (resItemPanel, true);

		mItemSellPanel = null;
		itemInfoPanel = null;
		runeInfoPanel = null;
		itemEquipPanel = null;
		equipInfoPanel = null;
		itemFashionPanel = null;
		mPurchaseConfirmPanel = null;
		itemBasePanel = null;
		resItemPanel = null;
	}
}




/// <summary>
/// Holds the touched player's id and name so that the click handlers can act on them. The instance
/// stays reachable through the handlers it passes to the menu panel.
/// </summary>
public class MFPlayerMenu
{
	List<MFUIMenuItem> menuList;
	TouchMenuResponse mResponseInfo;
	private long mRoleId;
	private string mRoleName;
	private kTouchFrom touchFrom;
	private kMenuType menuType;

	private MFPlayerMenu()
	{

	}
	
	void setRoleName(string roleName)
	{
		mRoleName = roleName;
	}

	/// <summary>
	/// A non-empty roleName replaces the response's name because it is set after init. A missing
	/// pos falls back to the stage's global point.
	/// </summary>
	public static void ShowMFUIMenuPanelOnTouch(TouchMenuResponse response, string roleName = "", Point2D pos = null)
	{
		MFPlayerMenu menuOpt = new MFPlayerMenu();
		menuOpt.init(response);
		if (!string.IsNullOrEmpty(roleName)) {
			menuOpt.setRoleName(roleName);
		}
		if (pos == null)
			pos = MFUISystem.UIStage.GetGlobalPoint();
		
		MFUIMenuPanel mMFUIMenuPanel = new MFUIMenuPanel();
		MFUISystem.UIStage.LayerAddChild(mMFUIMenuPanel, UILayer.UI);
		menuOpt.ShowMenuList(mMFUIMenuPanel, pos);
	}

	/// <summary>
	/// Attaches the menu to the given parent, at the fixed point (155, 166), instead of the stage.
	/// </summary>
	public static void ShowMFUIMenuPanel(DisplayNode parent, TouchMenuResponse response)
	{
		MFPlayerMenu menuOpt = new MFPlayerMenu();
		menuOpt.init(response);
		
		MFUIMenuPanel mMFUIMenuPanel = new MFUIMenuPanel();
		
		parent.AddChild(mMFUIMenuPanel);
		
		menuOpt.ShowMenuList(mMFUIMenuPanel, new Point2D(155, 166));
	}

	void ShowMenuList(MFUIMenuPanel menuPanel, Point2D pos = null)
	{
		if (pos == null)
			pos = new Point2D(155, 166);
		
		menuPanel.Init(menuList, OnClickMenu, CloseMenu, pos, MFUIMenuPanel.MFUIMENU_TYPE.E_MENU_HAS_TITLE, mRoleName);
	}

	/// <summary>
	/// Must run before ShowMenuList, since it fills menuList and the id and name that the handlers
	/// use.
	/// </summary>
	bool init(TouchMenuResponse response)
	{
		mResponseInfo = response;
		mRoleId = response.mRoleId;
		mRoleName = response.mRoleName;
		touchFrom = (kTouchFrom)response.touchFrom;
		createMenuList(response.menList);
		
		return true;
	}

	/// <summary>
	/// Makes one item per entry, in server order, each carrying that entry's status. An empty list
	/// gives an empty menu; a null list throws.
	/// </summary>
	List<MFUIMenuItem> createMenuList(List<NetMenuItem> menuIds)
	{
		menuList = new List<MFUIMenuItem>();
		for (int i = 0, n = menuIds.Count; i < n; i++) {
			MFUIMenuItem menuItem = MakeMenuItem(menuIds[i].menuId);
			menuItem.setStatus(menuIds[i].status);
			menuList.Add(menuItem);
		}
		
		return menuList;
	}
	
	/// <summary>
	/// The item's byte id is the kMenuType value that OnClickMenu switches on; for example, 601
	/// becomes kAddFriend. The label is looked up by the numeric id in the "interactMenu"
	/// dictionary.
	/// </summary>
	MFUIMenuItem MakeMenuItem(int menuId)
	{
		switch (menuId) {
		case 101:
			menuType = kMenuType.kLookOver;
			break;
		case 201:
			menuType = kMenuType.kFight;
			break;
		case 301:
			menuType = kMenuType.kChat;
			break;
		case 401:
			menuType = kMenuType.kMail;
			break;
		case 501:
			menuType = kMenuType.kInvTeam;
			break;
		case 502:
			menuType = kMenuType.kAddTeam;
			break;
		case 601:
			menuType = kMenuType.kAddFriend;
			break;
		case 602:
			menuType = kMenuType.kRemFriend;
			break;
		case 801:
			menuType = kMenuType.kAddBlack;
			break;
		case 802:
			menuType = kMenuType.kRemBlack;
			break;
		case 202:
			menuType = kMenuType.kReplaceRank;
			break;
		case 203:
			menuType = kMenuType.kAppointRank;
			break;	
		case 701:
			menuType = kMenuType.kInvGuild;
			break;
		case 702:
			menuType = kMenuType.kRemGuild;
			break;	
		default:
			break;
		}
		string theName = ItemManager.getInstance.gameDictMap.getValue("interactMenu", "gameDictMap1").getValue(menuId, "gameDictMap2");
		MFUIMenuItem item = new MFUIMenuItem((byte)menuType, theName);

		return item;
	}

	/// <summary>
	/// Detaches the panel from its parent before disposing it.
	/// </summary>
	void CloseMenu(DisplayNode sender)
	{
		sender.RemoveFromParent(false);
		sender.Dispose();
		sender = null;
	}

	/// <summary>
	/// Both team entries send the same apply request. The two guild actions that open a prompt act
	/// only from its OK handler, and cancel does nothing.
	/// </summary>
	void OnClickMenu(byte id, DisplayNode sender)
	{
		switch (id) {
		case (byte)kMenuType.kLookOver:
			LookUpCharactorSystem lookSys = GameSystem.GetGameSystem<LookUpCharactorSystem>();
			lookSys.Look(mRoleId, PANEL_TYPE.FRIEND_PANEL);
			break;
		case (byte)kMenuType.kFight:
			LearnSystem pkSys = GameSystem.GetGameSystem<LearnSystem>();
			pkSys.LearnSendInviteRequest(mRoleId);
			break;
		case (byte)kMenuType.kChat:
			ChatSystem chatSys = GameSystem.GetGameSystem<ChatSystem>();
			chatSys.OpenPrivateChat(mRoleId, mRoleName);
			break;
		case (byte)kMenuType.kMail:
			MailSystem mailSys = GameSystem.GetGameSystem<MailSystem>();
			mailSys.OpenWriteMail(mRoleName);
			break;
		case (byte)kMenuType.kInvTeam:
			TeamSystem teamSys = GameSystem.GetGameSystem<TeamSystem>();
			teamSys.TeamApplyRequest(mRoleId);
			break;
		case (byte)kMenuType.kAddTeam:
			TeamSystem teamSys2 = GameSystem.GetGameSystem<TeamSystem>();
			teamSys2.TeamApplyRequest(mRoleId);
			break;
		case (byte)kMenuType.kAddFriend:
			FriendsSystem friendSys = GameSystem.GetGameSystem<FriendsSystem>();
			friendSys.RequestAddFriendOrBlackById((byte)FRIEND_TYPE.kFriend, mRoleId);
			break;
		case (byte)kMenuType.kRemFriend:
			FriendsSystem friendSys1 = GameSystem.GetGameSystem<FriendsSystem>();
			friendSys1.RequestRemoveFriendOrBlack((int)FRIEND_TYPE.kFriend, mRoleId);
			break;
		case (byte)kMenuType.kAddBlack:
			FriendsSystem friendSys2 = GameSystem.GetGameSystem<FriendsSystem>();
			friendSys2.RequestAddFriendOrBlackById((byte)FRIEND_TYPE.kBlackList, mRoleId);
			break;
		case (byte)kMenuType.kRemBlack:
			FriendsSystem friendSys3 = GameSystem.GetGameSystem<FriendsSystem>();
			friendSys3.RequestRemoveFriendOrBlack((int)FRIEND_TYPE.kBlackList, mRoleId);
			break;
		case (byte)kMenuType.kReplaceRank:
			// The config value must hold at least two comma-separated parts, such as "a,b", which
			// fill the prompt's two arguments; fewer parts throw when indexed.
			string cost = ItemManager.getInstance.gameConfigMap.getValue("guildLeaderReplaceCost", "gameConfigMap").gameConfigValue;
			string[] spitCost = cost.Split(new Char[] { ',' });
			Message mMSG = new Message(60300203, new String[] { spitCost[0], spitCost[1] });
			HerosPrompt.Prompt(mMSG, OnReplaceLeaderOK, OnClickCanel, false);
			break;
		case (byte)kMenuType.kAppointRank:
			GuildSystem appoint = GameSystem.GetGameSystem<GuildSystem>();
			appoint.OpenApoointRuakUI(mRoleId, mRoleName);
			break;
		case (byte)kMenuType.kInvGuild:
			GuildSystem invGuild = GameSystem.GetGameSystem<GuildSystem>();
			invGuild.ReqInviteGuild(mRoleId);
			break;
		case (byte)kMenuType.kRemGuild:
			Message mGuild = new Message(60300196, new String[] { mRoleName});
			HerosPrompt.Prompt(mGuild, OnClickRemGuildOk, OnClickCanel, false);
			break;
		default:
			Debuger.LogError("error");
			break;
		}
	}
	
	void OnReplaceLeaderOK(MFUIAlertViewNew sender)
	{
		GuildSystem replaceLeader = GameSystem.GetGameSystem<GuildSystem>();
		replaceLeader.ReqReplaceLeader();
	}
	
	void OnClickRemGuildOk(MFUIAlertViewNew sender)
	{
		GuildSystem remGuild = GameSystem.GetGameSystem<GuildSystem>();
		remGuild.ReqFireGuildMember(mRoleId);
	}
	
	void OnClickCanel(MFUIAlertViewNew sender)
	{
	}
}
