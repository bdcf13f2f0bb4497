/*
 * Reveals sweep results row by row inside a dynamic scroll pan placed beside the layout's scroll
 * frame. The public template and root fields must be set before Init. Init builds the pan with a
 * cloned title, resets CurrentFBSDCount to 0 and stores the all-finish handler. Each
 * ShowItemResult call clones the row template for detailsList[CurrentFBSDCount], sizes it and
 * increments the count. The row's goods animation then calls back into ShowItemResult, until the
 * count reaches sweepCount and the finish handler fires once.
 */
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;


public class MFUISDResultList
{
    /// <summary>
    /// Base height in pixels of a row before any goods rows are added.
    /// </summary>
    private const int MFPAGE_WIDTH = 80;
    private const int MFITEM_WEITIAO = 41;

    private const string LBLSDDESRESULTNAME = "LblSDDesResult";

    private List<MFUISDResultElement> m_MFUISDResultElementList = new List<MFUISDResultElement>();
    private int mItemSDResultHeight;
    private SDAllFinishHandler mSDAllFinishHandler;

    private UELabel m_SDResultElementTemplate;
    public UECanvas m_SDItemTemplate;

    public UECanvas m_LblSDDes;

    public UEScrollPan m_SDScroFrame;
    private UIScrollBase m_SDScrollBase;

    private UIDynamicScrollPan m_MFUISDDynamicScrollTemplate;

    public UERoot m_SDRoot;
    private float InvertTime = 0.0f;
    private bool m_lock = false;
    FBSweepItem mSweepItem;

    public MFUISDResultList()
    {
    }

    public void Init(SDAllFinishHandler sdAllFinish)
    {
        // The label is searched inside the row template, which must be set before Init.
        m_SDResultElementTemplate = m_SDItemTemplate.GetUI(LBLSDDESRESULTNAME) as UELabel;

        if (m_SDItemTemplate == null)
            return;

        m_SDItemTemplate.Visible = false;
        m_SDResultElementTemplate.Visible = false;
        InvertTime = Time.realtimeSinceStartup + 2;
        m_lock = false;
        // Restarts the shared progress counter that ShowItemResult uses as its index into
        // detailsList.
        GameSystem.GetInstance().GetFBSystem().CurrentFBSDCount = 0;

        m_SDScroFrame.Visible = true;

        InitDynamicScrollPan();

        m_SDScroFrame.Visible = false;

        mItemSDResultHeight = 0;
        // Stored last; cleared once it has fired, so a new Init is needed to arm it again.
        mSDAllFinishHandler = sdAllFinish;
    }

    public void UnInit()
    {

        m_SDScroFrame.Visible = false;

        // Each element removes its cloned row from the scroll pan.
        foreach (var item in m_MFUISDResultElementList)
        {
            item.UnInit();
        }

        UnInitDynamicScrollPan();

        m_MFUISDResultElementList.Clear();

        if (m_SDResultElementTemplate != null)
        {
            m_SDResultElementTemplate.Visible = false;
        }
    }

    public void ShowItemResult(int width)
    {
        Debuger.Log("[MFUISDResultList][ShowItemResult] start");
        if (m_SDResultElementTemplate == null)
            return;

        m_SDResultElementTemplate.Visible = true;


        var sdres = GameSystem.GetInstance().GetFBSystem().m_FBSDResponse;

        // 判断是否全部SD展示完成
        if (GameSystem.GetInstance().GetFBSystem().CurrentFBSDCount >= sdres.sweepCount)
        {
            if (m_lock == false)
            {
                if (mSDAllFinishHandler != null)
                {
                    mSDAllFinishHandler();
                    mSDAllFinishHandler = null;
                }
                m_lock = true;
            }

            return;
        }
        else if (sdres.sweepCount <= 0)
        {
            return;
        }

        // The counter is also the index: row n shows detailsList[n].
        mSweepItem = sdres.detailsList[GameSystem.GetInstance().GetFBSystem().CurrentFBSDCount];

        float sdele_x = 0;
        float sdele_y = m_SDItemTemplate.Y - MFITEM_WEITIAO;

        UECanvas sdele
            = m_SDItemTemplate.Clone() as UECanvas;

        sdele.Visible = true;
        sdele.X = sdele_x;

        // Rows get different heights from their award count instead of the template's height.
        sdele.Bounds.height = GetSDTotalHeight(mSweepItem);

        m_MFUISDDynamicScrollTemplate.AddChild(sdele);

        // Incremented before the element is built, so the row label reads 1 for the first sweep.
        GameSystem.GetInstance().GetFBSystem().CurrentFBSDCount++;

        MFUISDResultElement result = new MFUISDResultElement();
        // The element's goods animation ends by calling SDItemFinishHandler, which adds the next
        // row.
        result.Init(sdele, mSweepItem, GameSystem.GetInstance().GetFBSystem().CurrentFBSDCount, m_SDRoot, SDItemFinishHandler);
        m_MFUISDResultElementList.Add(result);

        m_SDResultElementTemplate.Visible = false;

    }

    /// <summary>
    /// Passes the finished row's value on; the next row is added by ShowItemResult.
    /// </summary>
    private void SDItemFinishHandler(int width)
    {
        ShowItemResult(width);
    }

    public void ClearResult()
    {
        // Empties the shared response, so a later ShowItemResult sees sweepCount 0 and adds no
        // rows.
        var sdres = GameSystem.GetInstance().GetFBSystem();
        sdres.m_FBSDResponse.detailsList.Clear();
        sdres.m_FBSDResponse.sweepCount = 0;
    }

    private int GetSDTotalHeight(FBSweepItem sweepitem)
    {
        // 80 plus 45 per started row of seven units, e.g. 10 units make 2 rows and a height of
        // 170.
        int iResult = MFPAGE_WIDTH;
        int iNum = 0;

        foreach (GoodItemBase item in sweepitem.awardobjectItemList)
        {
            iNum += item.packNum;
        }

        int sideNum = iNum / 7;
        int remainder = iNum % 7;
        if (remainder != 0)
            sideNum++;

        iResult += sideNum * 45;

        return iResult;
    }

    private void InitDynamicScrollPan()
    {
        m_MFUISDDynamicScrollTemplate = new UIDynamicScrollPan();
        m_MFUISDDynamicScrollTemplate.Bounds = new Rectangle2D(m_SDScroFrame.Bounds);
        m_MFUISDDynamicScrollTemplate.ScrollRect = m_SDScroFrame.Bounds;

        // Room for one record per sweep row plus the title row added by AddTitleForScrollBase.
        m_MFUISDDynamicScrollTemplate.CacheRecordNum
            = GameSystem.GetInstance().GetFBSystem().m_FBSDResponse.sweepCount + 1;
        m_MFUISDDynamicScrollTemplate.Gap = 10.0f;
        m_MFUISDDynamicScrollTemplate.X = m_SDScroFrame.X;
        m_MFUISDDynamicScrollTemplate.Y = m_SDScroFrame.Y;
        m_MFUISDDynamicScrollTemplate.EnableScrollV = true;
        m_MFUISDDynamicScrollTemplate.EnableScrollH = false;
        m_MFUISDDynamicScrollTemplate.EnablePage = false;
        m_MFUISDDynamicScrollTemplate.Name = "m_MFUISDDynamicScrollTemplate";
        m_MFUISDDynamicScrollTemplate.ClearRecord();

        // The pan is a sibling of the layout's scroll frame, takes its bounds and position, and
        // stands in for it.
        m_SDScroFrame.Parent.AddChild(m_MFUISDDynamicScrollTemplate);

        AddTitleForScrollBase();

        m_SDScroFrame.Visible = false;
    }


    private void UnInitDynamicScrollPan()
    {
        if (m_MFUISDDynamicScrollTemplate != null)
        {
            // Records are cleared but the pan stays attached, so the next Init adds a further pan
            // next to the frame.
            m_MFUISDDynamicScrollTemplate.ClearRecord();
        }
    }

    private void ClearDynamicScrollPan()
    {
        UnInitDynamicScrollPan();
        m_MFUISDDynamicScrollTemplate = null;
    }

    private void AddTitleForScrollBase()
    {
        m_LblSDDes.Visible = false;

        // The description template stays hidden and a visible clone becomes the first record in
        // the pan.
        UECanvas sddes = m_LblSDDes.Clone() as UECanvas;

        sddes.Visible = true;
        sddes.X = 0;

        m_MFUISDDynamicScrollTemplate.AddChild(sddes);


    }



}
