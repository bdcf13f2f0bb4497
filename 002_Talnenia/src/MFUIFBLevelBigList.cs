/*
 * Shows the level list for the FB system's current chapter, together with its path animation.
 * InitResult builds them through ShowResult only when the small-level list is non-empty;
 * ShowResult sets up the path list and one MFUIFBLevelList from the FB system's stored responses.
 * When the path animation finishes, the callback enables the matching level list if the response
 * asks for it.
 */
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;

public class MFUIFBLevelBigList
{
	private const float m_PageSize = 200f; 

	private UECanvas m_LevelsTemplate;
	private UECanvas m_PageTemplate;
	private UEScrollPan m_ScrollPanTemplate;

	private List<MFUIFBLevelList> m_MFUIFBLevelList = new List<MFUIFBLevelList>();

	private UECanvas m_FBPathElementTemplate = null;
	private UEImageBox m_FBEffectTemplate = null;
	private Talnenia.MFUIFBPathList m_MFUIFBPathList = new Talnenia.MFUIFBPathList();

	public void Init(UECanvas template, UEScrollPan scrPanTemplate, UECanvas pageTemplate, UECanvas canPath, UEImageBox img)
	{
		m_LevelsTemplate = template;
		m_LevelsTemplate.Visible = false;
		m_ScrollPanTemplate = scrPanTemplate;
		m_PageTemplate = pageTemplate;

		m_FBPathElementTemplate = canPath;
		m_FBEffectTemplate = img;
	}
	
	public void InitResult()
	{
		if (m_LevelsTemplate == null)
		{
			return;
		}
		// The template is visible only while ShowResult builds from it.
		m_LevelsTemplate.Visible = true;

		if (GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbsmalllistinfo.size != 0)
		{
			ShowResult(0);
		}
		m_LevelsTemplate.Visible = false;
	}

	/// <summary>
	/// Each call re-initializes the shared path list and appends another level list, which UnInit
	/// later releases.
	/// </summary>
	public void ShowResult(int index)
	{
		if (m_LevelsTemplate == null)
		{
			return;
		}
		
		FBSmallListInfo msg = GameSystem.GetInstance().GetFBSystem().m_FBSmallListInfo;
		FBBigItemInfo msgBigItem = GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo;

		m_MFUIFBPathList.Init(m_FBPathElementTemplate, m_PageTemplate, FBPathListActionFinishCallBack);
		m_MFUIFBPathList.InitResult();

		MFUIFBLevelList m_MFUIFBLevelElement = new MFUIFBLevelList();
		m_MFUIFBLevelElement.Init(msgBigItem.pdid, msg, m_LevelsTemplate, m_FBEffectTemplate);

		m_MFUIFBLevelList.Add(m_MFUIFBLevelElement);
	}

	private void FBPathListActionFinishCallBack()
	{
		//路径动画播放完之后
		FBListResponse response = GameSystem.GetInstance().GetFBSystem().m_FBListResponse;
		int pageIndex = 0;
		// Only when showAnimal is 1: the first level list whose ID equals the chapter's pdid is
		// enabled, and the search stops there.
		if (response.showAnimal == 1)
		{
			foreach(MFUIFBLevelList element in m_MFUIFBLevelList)
			{
				if (response.fbbigItemInfo.pdid == element.ID)
				{
					element.SetMFUIFBLevelElementEnable();
					break;
				}
				pageIndex ++;
			}
		}
	}


	public void UnInit()
	{
		if (m_LevelsTemplate == null)
		{
			return;
		}
		m_LevelsTemplate.Visible = false;
		foreach (MFUIFBLevelList element in m_MFUIFBLevelList)
		{
			element.UnInit();
		}
		m_MFUIFBPathList.UnInit();
		m_MFUIFBLevelList.Clear();
	}
}
