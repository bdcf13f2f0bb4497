/*
 * Builds one sweep's result row and animates its award icons one after another.
 * MFUISDResultElement fills a cloned row canvas with the sweep number, exp and money, then passes
 * the awards to MFUISDResultGoodsList. The goods list binds the slots xiaoicon1 to xiaoicon15 and
 * expands each award into one slot per packNum unit, showing at most 15. Each slot, wrapped by
 * MFUISDResultGoodsItem, scales in; its finish callback starts the next one. After the last slot
 * the list calls its SDItemFinishHandler once with a height of 45 per started row of five slots.
 */
using System;
using System.Collections.Generic;

using CommonUI.Node;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Action;

/**
 * @class MFUISDResultElement
 * @brief 副本扫荡结果
 */
public class MFUISDResultElement
{
    /// <summary>
    /// 次数
    /// </summary>
    private UELabel m_lblResult = null;

    /// <summary>
    /// 经验
    /// </summary>
    private UELabel m_lblAwardExp = null;

    /// <summary>
    /// 金钱
    /// </summary>
    private UELabel m_lblAwardMoney = null;

    /// <summary>
    /// 奖励物品列表
    /// </summary>
    MFUISDResultGoodsList m_MFUISDResultGoodsList = new MFUISDResultGoodsList();

    public MFUISDResultElement()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(CommonUI.Editor.UI.UECanvas canParent, Talnenia.Net.FBSweepItem fbSweepItem, int index, CommonUI.Editor.UI.UERoot root,SDItemFinishHandler sdItem)
    {
        // Labels are found by name inside the cloned row canvas, not in the template.
        m_lblResult = canParent.GetUI("cishu") as UELabel;
        m_lblAwardExp = canParent.GetUI("LbJYResult") as UELabel;
        m_lblAwardMoney = canParent.GetUI("LbJBResult") as UELabel;

        // The caller passes a 1-based number, so the first row reads "1".
        m_lblResult.Text =string.Format("{0}", index);
        m_lblAwardExp.Text = fbSweepItem.awardExp.ToString();
        m_lblAwardMoney.Text = fbSweepItem.awardMoney.ToString();

        m_MFUISDResultGoodsList.Init(canParent, fbSweepItem, root, sdItem);
    }

    /// <summary>
    /// 卸载UI
    /// </summary>
    public void UnInit()
    {
        m_lblResult.Text = string.Empty;
        // The label's parent is the cloned row canvas, so this removes the whole row from the
        // scroll pan.
        m_lblResult.Parent.RemoveFromParent(false);
    }
}

/**
 * @class MFUISDResultGoodsItem
 * @brief 副本结果物品项
 */
public class MFUISDResultGoodsItem
{
    //物品画布
    private CommonUI.Editor.UI.UECanvas mCanItem;

    //记录物品索引
    private int m_Index;

    public MFUISDResultGoodsItem()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="root"></param>
    /// <param name="item"></param>
    /// <param name="canItem"></param>
    /// <param name="id"></param>
    public void Init(CommonUI.Editor.UI.UERoot root,GoodItemBase item, CommonUI.Editor.UI.UECanvas canItem, int id)
    {
        // Each slot gets its own MFItemNew named after its slot position, with its count hidden,
        // because one slot stands for one unit.
        MFItemNew itemNew = new MFItemNew(item);
        itemNew.Name = string.Format("SDIndex:{0}", id);
        itemNew.SetParnetRoot(root);
        itemNew.SetIsShowNum(false);
        canItem.AddChild(itemNew);

        m_Index = id;

        mCanItem = canItem;
        // Slots stay hidden until ItemShow plays their animation.
        canItem.Visible = false;
    }

    /// <summary>
    /// 物品显示
    /// </summary>

    public void ItemShow(ActionBase.ActionFinishHandler actionFinishCallBack)
    {
        // Null only if Init never ran; then no animation starts and the callback is never called.
        if (mCanItem == null)
            return;

        mCanItem.Visible = true;

        // Target scale is size/94 + 0.2, e.g. a 47-wide slot ends at 0.7; each slot starts at 2.0
        // and shrinks to the target in 0.2 s.
        float scaleX = (mCanItem.Width / 94f +0.2f);
        float scaleY = (mCanItem.Height / 94f +0.2f);
        mCanItem.ScaleX = mCanItem.ScaleY = 2.0f;

        ScaleAction action = new ScaleAction();
        action.ScaleX = scaleX;
        action.ScaleY = scaleY;
        action.Duration = 0.2f;
        action.ActionFinishCallBack = actionFinishCallBack;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.shake;
        mCanItem.AddAction(action);
    }


    public int Index
    {
        get { return m_Index; }
    }
}

/**
  * @class MFUISDResultGoodsList
  * @brief 副本结果物品列表
  */
public class MFUISDResultGoodsList
{
    /// <summary>
    /// Height in pixels of one row of five goods slots, used for the value passed to the finish
    /// handler.
    /// </summary>
    public const int ITEMSDGOODSITEMHEIGHT = 45; 

    //物品画布
    private List<CommonUI.Editor.UI.UECanvas> m_CanGoodsItem = new List<CommonUI.Editor.UI.UECanvas>();

    //物品列表
    public List<MFUISDResultGoodsItem> m_MFUISDResultGoodsItemList = new List<MFUISDResultGoodsItem>();

    private Talnenia.Net.FBSweepItem mFBSweepItem;

    //记录循环索引
    private int mIndex = 0;

    private SDItemFinishHandler mSDItemFinish;

    public MFUISDResultGoodsList()
    {

    }

    /// <summary>
    /// 初始化创建ui
    /// </summary>
    /// <param name="canParent"></param>
    /// <param name="fbSweepItem"></param>
    /// <param name="root"></param>
    public void Init(CommonUI.Editor.UI.UECanvas canParent, Talnenia.Net.FBSweepItem fbSweepItem, CommonUI.Editor.UI.UERoot root,SDItemFinishHandler sdItem)
    {
        // Clearing first lets a reused list rebind slots for a new sweep item.
        m_CanGoodsItem.Clear();
        m_MFUISDResultGoodsItemList.Clear();
        mFBSweepItem = fbSweepItem;
        mSDItemFinish = sdItem;

        // The row layout has a fixed 15 icon slots; a missing slot name makes the Visible line
        // throw.
        const int maxItemCount = 15;
        //查找画布
        for (int i = 0; i < maxItemCount; ++i)
        {
            CommonUI.Editor.UI.UECanvas canItem = canParent.GetUI(string.Format("xiaoicon{0}", i + 1)) as CommonUI.Editor.UI.UECanvas;
            m_CanGoodsItem.Add(canItem);
            canItem.Visible = false;
        }

        // Fills and shows only as many slots as the award units need; the rest stay hidden.
        FillData(root);

        ShowItemList();
    }

    /// <summary>
    /// 卸载
    /// </summary>
    public void UnInit()
    {
        ClearData();
    }

    /// <summary>
    /// Units are counted over packNum, e.g. award A with 3 and award B with 14 make 17, capped to
    /// 15: slots 0–2 show A and 3–14 show B.
    /// </summary>
    private void FillData(CommonUI.Editor.UI.UERoot root)
    {
        int itemNum = 0;
        foreach (GoodItemBase aItem in mFBSweepItem.awardobjectItemList)
        {
            itemNum += aItem.packNum;
        }

        int needItemViewCount = m_CanGoodsItem.Count > itemNum ? itemNum : m_CanGoodsItem.Count;
        int allAddCount = 0;
        int index = 0;
        //循环给物品赋值
        foreach (GoodItemBase aItem in mFBSweepItem.awardobjectItemList)
        {
            for (int i = 0; i < aItem.packNum; ++i)
            {
                // Leaves only the inner loop; later awards are still visited but add nothing once
                // all slots are used.
                if (allAddCount >= needItemViewCount)
                    break;

                CommonUI.Editor.UI.UECanvas itemCanvas = m_CanGoodsItem[allAddCount];
                itemCanvas.Visible = true;
                MFUISDResultGoodsItem resultItem = new MFUISDResultGoodsItem();
                // index follows the outer loop, so this is the same award as aItem.
                resultItem.Init(root, mFBSweepItem.awardobjectItemList[index], itemCanvas, allAddCount);
                m_MFUISDResultGoodsItemList.Add(resultItem);


                allAddCount++;
            }

            index++;
        }
    }

    private void ClearData()
    {
        m_MFUISDResultGoodsItemList.Clear();
    }

    /// <summary>
    /// Shows one slot per call; ActionFinishItem calls back here when that slot's animation ends.
    /// </summary>
    private void ShowItemList()
    {
        //物品为0
        if (m_MFUISDResultGoodsItemList == null)
        {
            if (mSDItemFinish != null)
            {
                mSDItemFinish(0);
                mSDItemFinish = null;
            }

            return;
        }

        //物品播放结束
        if (m_MFUISDResultGoodsItemList.Count <=0 || m_MFUISDResultGoodsItemList.Count <= mIndex)
        {
            //这里需要计算高度
            if (mSDItemFinish != null)
            {
                // Rows of five, rounded up: 7 items make 2 rows and pass 90; 0 items pass 0 at
                // once.
                int lineCount = m_MFUISDResultGoodsItemList.Count / 5;
                int lineModle =m_MFUISDResultGoodsItemList.Count % 5;
                if(lineModle !=0)
                    lineCount++;

                mSDItemFinish(lineCount * ITEMSDGOODSITEMHEIGHT);
                // Cleared so the handler fires once per Init, even if more finish callbacks
                // arrive.
                mSDItemFinish = null;
            }

            return;
        }
      
        m_MFUISDResultGoodsItemList[mIndex].ItemShow(ActionFinishItem);
        mIndex++;
    }

    private void ActionFinishItem(IActionCompment sender)
    {
        ShowItemList();
    }
}
