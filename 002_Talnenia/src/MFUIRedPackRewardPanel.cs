/*
 * Shows a full-screen dynamic popup for a ShakedOverResponse, with one to three reward items and a
 * countdown. The constructor stores the role id and the response; a null response leaves the role
 * id at 0 and shows no items. LoadFile builds the layout and wires the claim button, then Init
 * fetches the ranking system and fills in the items. Pressing the button or letting the timer
 * expire both request the red packet for the stored role id and remove the panel.
 */
using UnityEngine;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;

/// <summary>
/// 红包奖励界面
/// </summary>
public class MFUIRedPackRewardPanel : MFUIFormBase
{
    private UERoot mRoot;//界面根节点
    private long mRoleId;
    /// <summary>
    /// Seconds left before the claim happens by itself; Update counts it down from 5.
    /// </summary>
    private float duration = 5f;
    private ShakedOverResponse mResponse;
    private UELabel timeLeft;
    private RankingListSystem mRankingListSystem;

    public MFUIRedPackRewardPanel(ShakedOverResponse response)
    {
        if (response == null)
        {
            mRoleId = 0;
        }
        else
        {
            mRoleId = response.roleId;
            mResponse = response;
        }
        LoadFile();
        Init();
    }

    public float GetHeight()
    {
        return mRoot.Height;
    }

    //动态界面
    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }



    private void LoadFile()
    {
        // Touches are not stopped here and pass through the panel.
        TouchStopHere = false;
        TouchPassHere = true;

        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/paihangbang/tips_reward.gui.xml") as UERoot;
        AddChild(mRoot);
        timeLeft = mRoot.GetUI("Txt_time") as UELabel;
        mRoot.GetUI("Btn_linqu").OnTouchClick = OnBtnGet;
    }

    private void OnBtnGet(DisplayNode sender)
    {
        mRankingListSystem.RequestGetRedPacket(mRoleId);
        RemoveFromParent(true);
    }

    protected override void Update(float deltaTime)
    {
        duration -= deltaTime;
        // The label shows the whole seconds left, rounded down, so 4.7 shows "4". It shows "0"
        // until the duration goes below zero, and then the claim is made.
        if (duration >= 0)
        {
            timeLeft.Text = Mathf.FloorToInt(duration).ToString();
        }
        else
        {
            mRankingListSystem.RequestGetRedPacket(mRoleId);
            RemoveFromParent(true);
        }
    }


    public override void Init()
    {
        mRankingListSystem = GameSystem.GetGameSystem<RankingListSystem>();
        showReward();
    }

    private void showReward()
    {
        if (mResponse == null)
        {
            return;
        }

        UECanvas n1 = mRoot.GetUI("Cvs_num1") as UECanvas;
        n1.Visible = false;

        UECanvas n2 = mRoot.GetUI("Cvs_num2") as UECanvas;
        n2.Visible = false;

        UECanvas n3 = mRoot.GetUI("Cvs_num3") as UECanvas;
        n3.Visible = false;

        UECanvas targetCvs = null;
        // The item count picks one of three layouts. Counts outside 1 to 3 leave every layout
        // hidden and return before any item is added.
        switch (mResponse.itemDataList.Count)
        {
            case 1:
                targetCvs = n1;
                targetCvs.Visible = true;
                break;
            case 2:
                targetCvs = n2;
                targetCvs.Visible = true;
                break;
            case 3:
                targetCvs = n3;
                targetCvs.Visible = true;
                break;
        }
        if (targetCvs == null)
        {
            return;
        }

        string itemCanvasStr = "Cvs_item";

        for (int i = 0; i < mResponse.itemDataList.Count; i++)
        {
            ItemNetData itemData = mResponse.itemDataList[i];

            // The item count from the response is set on the item before it is wrapped in an
            // MFItem.
            ItemBase item = ItemManager.getInstance.getItem(itemData.mItemBase.itemId);
            item.setItemNum(itemData.mItemBase.itemNum);
            MFItem mFItem = new MFItem(item);
            mFItem.OnTouchBegin = OnItemClick;
            // Item slots are named Cvs_item1, Cvs_item2 and so on. If a slot is missing the loop
            // stops, and the later items are not shown.
            UECanvas itemCvs = targetCvs.GetUI(itemCanvasStr + (i + 1)) as UECanvas;
            if (itemCvs == null)
            {
                break;
            }
            itemCvs.Visible = true;
            // Any child already in the slot is removed before the new item is added.
            itemCvs.RemoveAllChildren(true);
            itemCvs.AddChild(mFItem);
        }
    }

    private void OnItemClick(DisplayNode sender)
    {
        MFItem mfItem = sender as MFItem;
        // Shows the item's info box attached to the panel root.
        MFItemOP.ShowItemInfoBox(mfItem.GetItemInfo(), mRoot, null, false);
    }
}
