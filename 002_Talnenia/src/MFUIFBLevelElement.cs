/*
 * Binds one level entry inside a cloned template canvas and shows its state. Init looks up the
 * widgets by name, using the J_ set when the FB system's CurrentSDFBType is 2 and the P_ set
 * otherwise. It hides every marker, may start the guide indicator, then turns on the markers for
 * the level's state and star count. Tapping the button forwards the level's did to the FB system;
 * SetFBDisable and SetFBEnable let the owner change the lock display later.
 */
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;

public class MFUIFBLevelElement 
{
	private const string BtnNormalIconName = "P_Btn_bg11";
	private const string ImgNormalRightStarName = "P_star13";
	private const string ImgNormalLeftStarName = "P_star11";
	private const string ImgNormalMidStarName = "P_star12";
	private const string LblNormalLevelNameName = "P_name11";
	private const string ImgNormalLockName = "P_ImgLock1";
	private const string ImgNormalOpenName = "P_ImgOpen1";
	private const string ImgNormalPassName = "P_ImgPass1";
	private const string TogNormalSmallGuideName = "P_zhishi";

	private const string BtnEliteIconName = "J_Btn_bg11";
	private const string ImgEliteRightStarName = "J_star13";
	private const string ImgEliteLeftStarName = "J_star11";
	private const string ImgEliteMidStarName = "J_star12";
	private const string LblEliteLevelNameName = "J_name11";
	private const string ImgEliteLockName = "J_ImgBossLock";
	private const string ImgEliteOpenName = "J_ImgBossOpen";
	private const string ImgElitePassName = "J_ImgBossPass";
	private const string TogEliteSmallGuideName = "J_zhishi";


	public UETextButton m_BtnIcon;
	public UELabel m_name;
	public UELabel m_namelimit;
	public UEImageBox m_ImgRightStar;
	public UEImageBox m_ImgLeftStar;
	public UEImageBox m_ImgMidStar;
	public UEImageBox m_ImgLock;
	public UEImageBox m_ImgOpen;
	public UEImageBox m_ImgPass;
	public UEImageBox m_ImgSmallGuide;
	public UECanvas m_LevelTemplate;

	private int m_id;
	public int ID
	{
		get{return m_id;}
	}

	public void Init(int i, FBSmallItemInfo info, UECanvas template)
	{
		// The id is set before the widgets are bound, so the click handler attached during binding
		// already forwards the right value.
		m_id = info.did;
		InitFBElement(i, info, template);
	}

	/// <summary>
	/// Hides every marker and leaves only the lock shown; the button's Enable flag is left as it
	/// was.
	/// </summary>
	public void SetFBDisable()
	{
		m_ImgRightStar.Visible = false;
		m_ImgLeftStar.Visible = false;
		m_ImgMidStar.Visible = false;
		m_ImgLock.Visible = false;
		m_ImgPass.Visible = false;
		m_ImgOpen.Visible = false;
		m_ImgLock.Visible = true;
	}

	/// <summary>
	/// Shows the open marker in place of the lock; star and pass markers are left unchanged.
	/// </summary>
	public void SetFBEnable()
	{
		m_ImgOpen.Visible = true;
		m_ImgLock.Visible = false;
	}

	private void InitFBElement(int i, FBSmallItemInfo info, UECanvas tog)
	{
		if (GameSystem.GetInstance().GetFBSystem().CurrentSDFBType == 2)
		{
			SetEliteFBItem(i, info, tog);
		}
		else
        {
			SetNoramlFBItem(i, info, tog);
		}

		// The guide indicator appears only when the current source panel is E_STRENGTHENPANEL or
		// E_NONE, and only on the level whose did matches CurrentFromFBSmallId.
		if (GameSystem.GetInstance().GetFBSystem().CurrentFromPanel == FROMFBPANEL_TYPE.E_STRENGTHENPANEL
		    || GameSystem.GetInstance().GetFBSystem().CurrentFromPanel == FROMFBPANEL_TYPE.E_NONE)
		{
			if (GameSystem.GetInstance().GetFBSystem().CurrentFromFBSmallId == info.did)
			{
				m_ImgSmallGuide.Visible = true;
				m_ImgSmallGuide.PlayAnimate(0, -1, null);
			}

		}
		// Runs after SetFBItemCommon has hidden every marker, so the state switch only needs to
		// turn markers on.
		InitFBState(info);
	}

	private void InitFBState(FBSmallItemInfo info)
	{
		// State 2 also disables the button, so locked levels cannot be tapped; any state other
		// than 0, 1 or 2 leaves only the name showing.
		switch (info.state)
		{
		case 2 : //未开放
			m_BtnIcon.Enable = false;
			m_ImgLock.Visible = true;
			break;
			
		case 1 : //可进行
			m_ImgOpen.Visible = true;
			break;
			
		case 0 :
			InitStarState(info);
			break;
		default : break;
		}
	}

	private void InitStarState(FBSmallItemInfo info)
	{
		m_ImgRightStar.Visible = true;
		m_ImgLeftStar.Visible = true;
		m_ImgMidStar.Visible = true;
		m_ImgPass.Visible = true;
		// All three stars start shown, so a starCount of 0 or above 3 displays three stars; 1
		// keeps only the left star, and 2 keeps the left and middle stars.
		switch(info.starCount)
		{
		case 1 :
			m_ImgRightStar.Visible = false;
			m_ImgLeftStar.Visible = true;
			m_ImgMidStar.Visible = false;
			break;
		case 2 :
			m_ImgRightStar.Visible = false;
			m_ImgLeftStar.Visible = true;
			m_ImgMidStar.Visible = true;
			break;
		case 3 :
			m_ImgRightStar.Visible = true;
			m_ImgLeftStar.Visible = true;
			m_ImgMidStar.Visible = true;
			break;
		}								
	}

	private void SetFBItemCommon(int index)
	{
		// Must run after the widget lookups, which is why both Set*FBItem methods call it last;
		// the button is named with the index, for example btnIcon3 for index 3.
		m_BtnIcon.OnTouchClick = OnClick_SmallItem;
		m_BtnIcon.Name = "btnIcon" + index;
		m_ImgRightStar.Visible = false;
		m_ImgLeftStar.Visible = false;
		m_ImgMidStar.Visible = false;
		m_ImgLock.Visible = false;
		m_ImgPass.Visible = false;
		m_ImgOpen.Visible = false;
		m_ImgSmallGuide.Visible = false;
	}

	private void SetNoramlFBItem(int i, FBSmallItemInfo info, UECanvas tog)
	{
		m_LevelTemplate = tog;
		m_name = tog.GetUI(LblNormalLevelNameName) as UELabel;
		m_name.Text = info.name;
		
		m_ImgRightStar = tog.GetUI(ImgNormalRightStarName) as UEImageBox;
		m_ImgLeftStar = tog.GetUI(ImgNormalLeftStarName) as UEImageBox;
		m_ImgMidStar = tog.GetUI(ImgNormalMidStarName) as UEImageBox;
		m_ImgLock = tog.GetUI(ImgNormalLockName) as UEImageBox;
		m_ImgOpen = tog.GetUI(ImgNormalOpenName) as UEImageBox;
		m_ImgPass = tog.GetUI(ImgNormalPassName) as UEImageBox;
		m_BtnIcon = tog.GetUI(BtnNormalIconName) as UETextButton;
		m_BtnIcon.SetSound("s_guanqia", DisplayStage.TouchType.E_TOUCH_UP);
		m_ImgSmallGuide = tog.GetUI(TogNormalSmallGuideName) as UEImageBox;
		SetFBItemCommon(i);
	}

	private void SetEliteFBItem(int i, FBSmallItemInfo info, UECanvas tog)
	{
		m_LevelTemplate = tog;
		m_name = tog.GetUI(LblEliteLevelNameName) as UELabel;
		m_name.Text = info.name;
		
		m_ImgRightStar = tog.GetUI(ImgEliteRightStarName) as UEImageBox;
		m_ImgLeftStar = tog.GetUI(ImgEliteLeftStarName) as UEImageBox;
		m_ImgMidStar = tog.GetUI(ImgEliteMidStarName) as UEImageBox;
		m_ImgLock = tog.GetUI(ImgEliteLockName) as UEImageBox;
		m_ImgOpen = tog.GetUI(ImgEliteOpenName) as UEImageBox;
		m_ImgPass = tog.GetUI(ImgElitePassName) as UEImageBox;
		m_BtnIcon = tog.GetUI(BtnEliteIconName) as UETextButton;
		m_BtnIcon.SetSound("s_guanqia", DisplayStage.TouchType.E_TOUCH_UP);
		m_ImgSmallGuide = tog.GetUI(TogEliteSmallGuideName) as UEImageBox;
		SetFBItemCommon(i);
	}

	/// <summary>
	/// Returns the lock image of whichever widget set was bound; it is null before Init.
	/// </summary>
	public UEImageBox GetImgLock()
	{
		return m_ImgLock;
	}

	private void OnClick_SmallItem(DisplayNode sender)
	{
		GameSystem.GetInstance().GetFBSystem().HandleClickSelectSmallItem(m_id);
	}
}
