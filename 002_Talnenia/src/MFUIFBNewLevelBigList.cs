/*
 * Shows the FB big items as horizontal pages in a scroll pan, with one clone of the page template
 * per page of the shared FB list response. A page's levels are built only when that page is shown.
 * mDataList holds the page canvases, while mDisplayList holds null until ShowResult fills a slot,
 * which marks that page as built. After a scroll stops, OnScrollStop compares the stopped page
 * with m_prePage. Through IsRequstFB it then either asks the FB system to open the neighbouring
 * big item or installs a cached list and broadcasts MFUIFBNEWLEVELBIGLIST. The FB system's
 * bIsLockFB flag makes arrow clicks return early; the arrows set it, and scroll stops and page
 * builds clear it.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;




/// <summary>
/// 向应的页面MFUIFBLevelBigList
/// mDataList,页面对应的Display
/// mDisplayList,页面对应的显示
/// </summary>
public class MFUIFBNewLevelBigList
{
    /// <summary>
    /// 响应消息
    /// </summary>
    public const string MFUIFBNEWLEVELBIGLIST = "MFUIFBNewLevelBigList";
    private UECanvas m_LevelsTemplate;
    private UECanvas m_PageTemplate;
    private UEScrollPan m_ScrollPanTemplate;
    private UETextButton m_BtnRight;
    private UETextButton m_BtnLeft;
    private UECanvas m_FBPathElementTemplate;
    private UEImageBox m_FBPathEffectTemplate;
    private int m_Current;
    private int m_prePage;
    private List<UECanvas> m_PageCanList = new List<UECanvas>();
    private List<MFUIFBLevelBigList> m_MFUIFBLevelBigList = new List<MFUIFBLevelBigList>();
    private List<CommonUI.Node.DisplayNode> mDataList = new List<CommonUI.Node.DisplayNode>();
    private List<CommonUI.Node.DisplayNode> mDisplayList = new List<CommonUI.Node.DisplayNode>();

    public MFUIFBNewLevelBigList()
    {

    }
    /// <summary>
    /// Clamps the saved page id to the last page: page id 4 with 3 pages gives 2. With pageNum 0
    /// the result is -1, which InitResult rejects. m_prePage starts equal to it, so the first
    /// scroll stop compares against this page.
    /// </summary>
    public void SetCurrentPage()
    {
        m_Current = GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbBigItemPageId;
        if (m_Current >= GameSystem.GetInstance().GetFBSystem().m_FBListResponse.pageNum)
        {
            m_Current = GameSystem.GetInstance().GetFBSystem().m_FBListResponse.pageNum - 1;
        }
        m_prePage = m_Current;
    }
    /// <summary>
    /// SetCurrentPage runs before InitScrollPan, which scrolls to m_Current. SwitchBtnStatus runs
    /// last because it needs the page count in mDataList.
    /// </summary>
    public void Init(UECanvas template, UEScrollPan scrPanTemplate, UECanvas pageTemplate, UETextButton btnRight, UETextButton btnLeft, UECanvas canPath, UEImageBox img)
    {
        mDataList.Clear();
        mDisplayList.Clear();
        SetCurrentPage();
        m_LevelsTemplate = template;
        m_ScrollPanTemplate = scrPanTemplate;
        m_PageTemplate = pageTemplate;
        m_BtnRight = btnRight;
        m_BtnLeft = btnLeft;
        m_FBPathElementTemplate = canPath;
        m_BtnRight.OnTouchClick = OnClick_Right;
        m_BtnLeft.OnTouchClick = OnClick_Left;
        m_FBPathEffectTemplate = img;
        InitScrollPan();
        m_LevelsTemplate.Visible = false;
        SwitchBtnStatus();
    }

    public void InitResult()
    {
        // A non-null slot means the page's levels were already built, so only the scroll position
        // is corrected; otherwise ShowResult builds the page.
        if (m_Current >= mDisplayList.Count || m_Current < 0)
        {
            return;
        }
        CommonUI.Node.DisplayNode displayNode = mDisplayList[m_Current];
        if (displayNode != null)//交替时，记录的entity可能为空
        {
            if (m_Current != m_ScrollPanTemplate.GetCurrentPage())
            {
                m_ScrollPanTemplate.ShowAt(m_Current, 0);
            }
            return;
        }
        else
        {
            if (m_LevelsTemplate == null)
            {
                return;
            }
            m_LevelsTemplate.Visible = true;
            if (GameSystem.GetInstance().GetFBSystem().m_FBListResponse.pageNum != 0)
            {
                ShowResult(m_Current);
            }
            m_LevelsTemplate.Visible = false;

        }
    }

    /// <summary>
    /// 根据current号显示滚动panel对应页号的内容
    /// </summary>
    /// <param name="index"></param>
    public void ShowResult(int index)
    {
        if (m_LevelsTemplate == null || m_FBPathElementTemplate == null)
        {
            return;
        }
        if (index >= mDataList.Count)
        {
            return;
        }

        Talnenia.Net.FBBigItemInfo fbinfo = GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo;
        MFUIFBLevelBigList levelBigElement = new MFUIFBLevelBigList();
        UECanvas uiTemplate1 = mDataList[index] as UECanvas;
        UECanvas uiTemplate2 = mDisplayList[index] as UECanvas;
        // Swapping the null placeholder for the page canvas marks this page as built for later
        // InitResult calls.
        mDisplayList.RemoveAt(index);
		uiTemplate2 = uiTemplate1;
        mDisplayList.Insert(index, uiTemplate1);
        if (index != m_ScrollPanTemplate.GetCurrentPage())
        {
            m_ScrollPanTemplate.ShowAt(index, 0);
        }

        uiTemplate1.Visible = true;
        // The levels canvas inside the cloned page is found by the template's EditName. It is then
        // handed, together with the page, to a new MFUIFBLevelBigList.
        UECanvas ue = uiTemplate1.GetUI(m_LevelsTemplate.EditName) as UECanvas;
        ue.Visible = true;

        levelBigElement.Init(ue, m_ScrollPanTemplate, uiTemplate1, m_FBPathElementTemplate, m_FBPathEffectTemplate);
        levelBigElement.InitResult();

        // Building a page releases the lock that the arrow buttons set.
        GameSystem.GetInstance().GetFBSystem().bIsLockFB = false;
    }

    public void UnInit()
    {
        if (m_LevelsTemplate == null)
        {
            return;
        }
        m_BtnRight.OnTouchClick = null;
        m_BtnLeft.OnTouchClick = null;

        m_LevelsTemplate.Visible = false;

        foreach (UECanvas c in m_PageCanList)
        {
            c.RemoveFromParent(true);
        }
        m_PageCanList.Clear();

        m_PageTemplate.Visible = false;
        m_MFUIFBLevelBigList.Clear();
        mDataList.Clear();

    }

    void OnClick_Left(DisplayNode sender)
    {

        // While bIsLockFB is set, clicks return at once; besides this handler, it is cleared in
        // OnScrollStop, ShowResult and IsRequstFB's cached branch.
        if (GameSystem.GetInstance().GetFBSystem().bIsLockFB)
        {
            Debuger.Log("[MFUIFBNewLevelBigLIst][OnClick_Left] aa");
            return;
        }
        GameSystem.GetInstance().GetFBSystem().bIsLockFB = true;
        int page = m_ScrollPanTemplate.GetCurrentPage();
        page--;
        if (page < 0)
        {
            return;
        }
        m_ScrollPanTemplate.ShowAt(page, 0, true);
    }
    void OnClick_Right(DisplayNode sender)
    {

        if (GameSystem.GetInstance().GetFBSystem().bIsLockFB)
        {
            Debuger.Log("[MFUIFBNewLevelBigLIst][OnClick_Right] aa");
            return;
        }
        GameSystem.GetInstance().GetFBSystem().bIsLockFB = true;
        int page = m_ScrollPanTemplate.GetCurrentPage();
        page++;
        // Example: with 3 pages and page 2 showing, page becomes 3 and no scroll starts.
        if (page >= mDataList.Count)
        {
            return;
            
        }
        m_ScrollPanTemplate.ShowAt(page, 0, true);
    }

    void InitScrollPan()
    {
        if (m_ScrollPanTemplate == null || m_PageTemplate == null)
        {
            return;
        }
        // Each page is one page-template size, so the content width is that width times pageNum:
        // 800 wide with 3 pages gives 2400.
        int width = (int)m_PageTemplate.Width;
        int height = (int)m_PageTemplate.Height;
        for (int i = 0; i < GameSystem.GetInstance().GetFBSystem().m_FBListResponse.pageNum; i++)
        {
            // Each clone's inner levels canvas starts hidden. A null is added to mDisplayList so
            // both lists keep the same length and the same page indexes.
            UECanvas uiTemplate = m_PageTemplate.Clone() as UECanvas;
            UECanvas levelsCloneTemplate = uiTemplate.GetUI(m_LevelsTemplate.EditName) as UECanvas;
            levelsCloneTemplate.Visible = false;
            uiTemplate.Name = "pageCan" + i;
            mDataList.Add(uiTemplate);
            mDisplayList.Add(null);
        }
        m_ScrollPanTemplate.ContentWidth = width * GameSystem.GetInstance().GetFBSystem().m_FBListResponse.pageNum;
        m_ScrollPanTemplate.ContentHeight = height * 1;
        m_ScrollPanTemplate.OnChildEnterBounds = OnEnterChild;
        m_ScrollPanTemplate.EnablePage = true;
        m_ScrollPanTemplate.EnableElasticity = false;
        m_ScrollPanTemplate.PageBeginScrollValue = MFUISystem.UIStage.SCREEN_WIDTH / 8;

        m_ScrollPanTemplate.OnStop = OnScrollStop;
        m_ScrollPanTemplate.Initialize(width, height, 1, GameSystem.GetInstance().GetFBSystem().m_FBListResponse.pageNum);
        m_ScrollPanTemplate.ShowAt(m_Current, 0);
    }

    /// <summary>
    /// Returns the page canvas for column gx, or null past the last page; gy is not read because
    /// the grid has one row.
    /// </summary>
    DisplayNode OnEnterChild(int gx, int gy)
    {
        if (gx < mDataList.Count)
        {
            return mDataList[gx];
        }
        return null;
    }

    /// <returns><c>true</c>, if a request was sent, <c>false</c> otherwise.</returns>
    /// <param name="currentPage">Current page.</param>
    /// <param name="pdid">Pdid.</param>
    private bool IsRequstFB(int currentPage, short pdid)
    {
        bool ret = false;
        // Looks up a cached list for the current FB type and the given big item id.
        FBListResponse response = GameSystem.GetGameSystem<FBSystem>().m_Data_FBData.GetFBListByTypeAndFBId(GameSystem.GetInstance().GetFBSystem().CurrentSDFBType, pdid);
        
		// A request goes out when nothing is cached and pdid is non-zero, or whenever IsSwitch is
		// set, even if a list is cached. Example: nothing cached, pdid 0 and IsSwitch false takes
		// neither branch and returns false.
		bool canDoResquest = (response == null && pdid != 0) || GameSystem.GetInstance().GetFBSystem().IsSwitch;
        if (canDoResquest)
        {
            // Both page fields move to the new page, so the next scroll stop compares against it.
            m_Current = currentPage;
            m_prePage = currentPage;
			
            FromFBPanel fromPanelInfo = new FromFBPanel();
            fromPanelInfo.BigId = pdid;
            fromPanelInfo.SmallId = 0;
            fromPanelInfo.Fbtype = GameSystem.GetInstance().GetFBSystem().CurrentSDFBType;
            fromPanelInfo.FromPanel = FROMFBPANEL_TYPE.E_MIANCITYPANEL;//mcity
            GameSystem.GetInstance().GetFBSystem().HandleFromPanelOpenFB(fromPanelInfo);
            GameSystem.GetInstance().GetFBSystem().IsSwitch = false;
            ret = true;
            return ret;
        }
        else if (response != null)
        {
            m_Current = currentPage;
            m_prePage = currentPage;

            // A cached list replaces the shared response and small list directly, listeners of
            // MFUIFBNEWLEVELBIGLIST refresh from it, and the award list for that big item is
            // requested; the method still returns false because no open request was sent.
            GameSystem.GetInstance().GetFBSystem().m_FBListResponse = response;
            GameSystem.GetInstance().GetFBSystem().m_FBSmallListInfo = response.fbsmalllistinfo;
            Messenger.Broadcast(MFUIFBNEWLEVELBIGLIST);
            GameSystem.GetInstance().GetFBSystem().bIsLockFB = false;
            GameSystem.GetInstance().GetFBSystem().RequestFBAwardList(response.fbbigItemInfo.pdid, response.fbbigItemInfo.type);
            
            return ret;
        }
        return ret;
    }

    /// <returns><c>true</c>, if a request was sent, <c>false</c> otherwise.</returns>
    /// <param name="currentPage">Current page.</param>
    /// <param name="suffixId">Suffix identifier.</param>
    private bool ReturnRight(int currentPage, short suffixId)
    {
        bool ret=false;
        // Only a stop on a higher page than m_prePage loads the suffix item.
        if (currentPage > m_prePage)
        {//右边
            ret=IsRequstFB(currentPage, suffixId);
        }
        return ret;
    }
    /// <param name="currentPage">Current page.</param>
    /// <param name="prefixId">Prefix identifier.</param>
    private bool ReturnLeft(int currentPage, short prefixId)
    {
        bool ret=false;
        if (currentPage < m_prePage)
        {//左边
            ret=IsRequstFB(currentPage, prefixId);
        }
        return ret;
    }
	/// <summary>
	/// Clears the arrow lock, then tries both directions; at most one of ReturnRight and ReturnLeft
	/// acts, since the page cannot be both above and below m_prePage. The buttons then follow
	/// m_Current, which changes only when IsRequstFB takes a branch.
	/// </summary>
	void OnScrollStop(DisplayNode sender)
	{
		GameSystem.GetInstance().GetFBSystem().bIsLockFB = false;
		int currentPage = m_ScrollPanTemplate.GetCurrentPage();
        FBBigItemInfo bigItemInfo = GameSystem.GetInstance().GetFBSystem().m_FBListResponse.fbbigItemInfo;
		ReturnRight(currentPage, bigItemInfo.suffixID);
		ReturnLeft(currentPage, bigItemInfo.prefixID);
		SwitchBtnStatus();
	}

    /// <summary>
    /// 左右按钮是否能够用
    /// </summary>
    private void SwitchBtnStatus()
    {
        // Example with 3 pages: m_Current 0 hides left, 2 hides right, and 1 shows both.
        m_BtnLeft.Visible = true;
        m_BtnRight.Visible = true;
        if (m_Current <= 0)
        {
            m_BtnLeft.Visible = false;
        }
        if (m_Current >= mDataList.Count - 1)
        {
            m_BtnRight.Visible = false;
        }
    }
}
