/*
 * Builds the battle result screen for the activity from a GUI layout file. Init registers
 * OnEudemonsAbyssInfo as ActivitySystem's result callback, and Dispose removes it again. When
 * results arrive, one row is cloned from a hidden template for each cleared level and laid out two
 * per row. The difficulty-reward and battle-drop panels are filled from their own lists. A total
 * panel shows item counts merged by id across all three sources. The back button closes the screen
 * and asks the battle system to leave.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

public class MFUIEudemonsAbyssResult : MaskScreenUI
{
    private UERoot mRoot;
    /// <summary>
    /// Template row. Init hides it, and SetEudemonsAbyssInfo clones it once per level entry.
    /// </summary>
    private UECanvas mLevelCvs;
    private UECanvas mDifficultyCvs;
    private UECanvas mRewardCvs;
    private UECanvas mTotalCvs;

    /// <summary>
    /// Kept so Dispose can clear the callback that Init installed on this system.
    /// </summary>
    private ActivitySystem mSystem;

    public MFUIEudemonsAbyssResult() 
    {
        LoadFile();
    }

    private void LoadFile() 
    {
        // The constructor calls LoadFile, which creates mRoot before calling Init, because Init
        // looks up every child through mRoot.
        mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_shenyuan.gui.xml");

        this.AddChild(mRoot);
        Init();
    }
    public override uint GetID()
    {
        return 806617087;
    }
    public override void Dispose()
    {
        mLevelCvs = null;
        mDifficultyCvs = null;
        mRewardCvs = null;
        mTotalCvs = null;

        // Drops the delegate Init installed, so ActivitySystem no longer holds a reference to this
        // panel's method.
        mSystem.OnEudemonsAbyssResult = null;
        base.Dispose();
    }
    public override void Init()
    {
        mSystem = GameSystem.GetGameSystem<ActivitySystem>();
        mSystem.OnEudemonsAbyssResult = OnEudemonsAbyssInfo;

        ((UICompment)mRoot).GetUI("Btn_back").OnTouchClick = OnClickReturn;

        mLevelCvs = ((UICompment)mRoot).GetUI("Cvs_level1") as UECanvas;
        mLevelCvs.Visible = false;

        mDifficultyCvs = ((UICompment)mRoot).GetUI("Cvs_diffreward") as UECanvas;

        mRewardCvs = ((UICompment)mRoot).GetUI("Cvs_battledrop") as UECanvas;

        mTotalCvs = ((UICompment)mRoot).GetUI("Cvs_ttreward") as UECanvas;
    }

    private void OnEudemonsAbyssInfo(List<EudemosAdyssInfo> infoList, List<ItemInfo> itemInfo, List<ItemInfo> rewardItemInfo) 
    {
        // "Cvs_lose" is hidden only when at least one level entry exists. With an empty list it
        // keeps its layout-file state, and no rows are built.
        if (infoList.Count > 0)
        {
            ((UICompment)mRoot).GetUI("Cvs_lose").Visible = false;
            SetEudemonsAbyssInfo(infoList);
        }

        // Keyed by item id, with summed counts as values. For example, level items {101:2},
        // difficulty {101:3, 5:10} and drop {} give {101:5, 5:10}.
        Dictionary<int, int> itemDic = new Dictionary<int, int>();

        for (int i = 0; i < infoList.Count; i++) 
        {
            CalculationTotalReward(itemDic, infoList[i].itemList);
        }

        CalculationTotalReward(itemDic, itemInfo);

        CalculationTotalReward(itemDic, rewardItemInfo);

        SetDifficultyItem(itemInfo);
        SetRewardItem(rewardItemInfo);

        SetTotalRewardItem(itemDic);
    }

    /// <summary>
    /// Adds each entry's count under its id. Duplicate ids inside the same list are summed as well.
    /// </summary>
    private void CalculationTotalReward(Dictionary<int, int> itemDic, List<ItemInfo> infoList) 
    {
        for (int i = 0; i < infoList.Count; i++) 
        {
            ItemInfo item = infoList[i];
            if (itemDic.ContainsKey(item.itemId))
            {
                itemDic[item.itemId] += item.itemNum;
            }
            else 
            {
                itemDic.Add(item.itemId, item.itemNum);
            }
            
        }
    }

    private void SetEudemonsAbyssInfo(List<EudemosAdyssInfo> infoList) 
    {
        UECanvas listCvs = ((UICompment)mRoot).GetUI("Cvs_levellist") as UECanvas;

        for (int i = 0; i < infoList.Count; i++)
        {
            UECanvas cvs = mLevelCvs.Clone() as UECanvas;
            cvs.Visible = true;

            // Even indexes go in the left column at X 0 and odd ones in the right column at X =
            // Width. Integer division gives the row, so i = 3 lands at X = Width, Y = Height × 1.
            if (i % 2 == 1)
            {
                cvs.X = cvs.Width;
            }
            else
            {
                cvs.X = 0;
            }


            cvs.Y = cvs.Height * (i / 2);
            
            listCvs.AddChild(cvs);

            UELabel txtNum = ((UICompment)cvs).GetUI("Txt_num") as UELabel;
            // Label text is the 1-based index followed by a comma, e.g. "4,".
            txtNum.Text = (i + 1) +",";

            UELabel txtName = ((UICompment)cvs).GetUI("Txt_name") as UELabel;
            LevelCsv levelInfo = ItemManager.getInstance.levelMap[infoList[i].levelId];
            txtName.Text = levelInfo.levelNameLang;

            // Star images 1–3 are shown up to the entry's star value. A value of 0 hides all
            // three, and anything above 3 shows all three.
            for (int j = 1; j <= 3; j++) 
            {
                UEImageBox ig = ((UICompment)cvs).GetUI("Img_star"+j) as UEImageBox;
                ig.Visible = false;
                if (j <= infoList[i].star)
                {
                    ig.Visible = true;
                }
            }

            // Each row has two item slots, so only the first two entries of a level's itemList are
            // displayed. The total panel still counts every entry.
            for (int j = 1; j <= 2; j++)
            {
                UECanvas iconCvs = ((UICompment)cvs).GetUI("Icon_daoju" + j) as UECanvas;
                iconCvs.Visible = false;

                UELabel txtNumB = ((UICompment)cvs).GetUI("Txt_num" + j) as UELabel;
                txtNumB.Visible = false;
                if (j - 1 < infoList[i].itemList.Count)
                { 
                    iconCvs.Visible = true;
                    ItemBase item = ItemManager.getInstance.getItem(infoList[i].itemList[j - 1].itemId);
                    UEImageBox ieb = ((UICompment)iconCvs).GetUI("Img_icon" + j) as UEImageBox;
                    Image iconImg = MFUICommon.CreateImage(item.getItemIcon(), "/Icon/", ".png");
                    ((UICompment)ieb).SetImage(iconImg);

                    UEImageBox colorIe = ((UICompment)iconCvs).GetUI("Img_color" + j) as UEImageBox;

                    // The frame image name is built from the item color minus one. For example,
                    // color 3 gives "img_ck_002".
                    Image colorImg = MFUICommon.CreateImage("img_ck_00" + (item.getItemColor() - 1), "/Icon/", ".png");
                    ((UICompment)colorIe).SetImage(colorImg);

                    txtNumB.Visible = true;
                    txtNumB.Text = "X" + infoList[i].itemList[j - 1].itemNum;
                }
            }
        }
    }

    private void SetDifficultyItem(List<ItemInfo> itemInfo) 
    {
        SetItemIcon(mDifficultyCvs, itemInfo, true);
    }

    private void SetRewardItem(List<ItemInfo> rewardItemInfo) 
    {
        SetItemIcon(mRewardCvs, rewardItemInfo, true);
    }

    /// <summary>
    /// Converts the merged dictionary back into ItemInfo entries. Their order follows the
    /// dictionary's enumeration.
    /// </summary>
    private void SetTotalRewardItem(Dictionary<int, int> itemDic) 
    {
        // icon 信息
        List<ItemInfo> itemInfo = new List<ItemInfo>();
        foreach (int id in itemDic.Keys) 
        {
            ItemInfo info = new ItemInfo();
            info.itemId = id;
            info.itemNum = itemDic[id];
            itemInfo.Add(info);
        }

        SetItemIcon(mTotalCvs, itemInfo, false);
    }

    /// <summary>
    /// The coin item is written to the frame's own "Txt_num" label and takes no slot. Every other
    /// item takes the next slot "Icon_daojuN", where N counts only non-coin items. If no canvas
    /// comes back for a slot name, that item is skipped. miniIcon chooses between setting the
    /// slot's icon and frame images, or placing an MFItem widget.
    /// </summary>
    private void SetItemIcon(UECanvas frame, List<ItemInfo> itemInfo, bool miniIcon) 
    {
        UELabel txtNum = ((UICompment)frame).GetUI("Txt_num") as UELabel;

        int num = 0;
        for (int i = 0; i < itemInfo.Count; i++)
        {
            if (itemInfo[i].itemId == (int)ItemBase.CurrencyCode.COIN)
            {
                txtNum.Text = "X" + itemInfo[i].itemNum;
                txtNum.Visible = true;
            }
            else 
            {
                num += 1;
                UECanvas iconCvs = ((UICompment)frame).GetUI("Icon_daoju" + num) as UECanvas;
                if (iconCvs != null) 
                {
                    iconCvs.Visible = true;
                    ItemBase item = ItemManager.getInstance.getItem(itemInfo[i].itemId);
                    // The count is set on the item object before either display path uses it.
                    item.setItemNum(itemInfo[i].itemNum);
                    if (miniIcon)
                    {
                        UEImageBox ieb = ((UICompment)iconCvs).GetUI("Img_icon" + num) as UEImageBox;
                        Image iconImg = MFUICommon.CreateImage(item.getItemIcon(), "/Icon/", ".png");
                        ((UICompment)ieb).SetImage(iconImg);

                        UEImageBox colorIe = ((UICompment)iconCvs).GetUI("Img_color" + num) as UEImageBox;

                        Image colorImg = MFUICommon.CreateImage("img_ck_00" + (item.getItemColor() - 1), "/Icon/", ".png");
                        ((UICompment)colorIe).SetImage(colorImg);

                        // The count label is looked up on the whole frame, not inside the slot
                        // canvas.
                        UELabel slotNumLabel = ((UICompment)frame).GetUI("Txt_num" + num) as UELabel;
                        slotNumLabel.Text = "X" + itemInfo[i].itemNum;
                        slotNumLabel.Visible = true;
                    }
                    else 
                    {
                        MFItem miniItem = new MFItem(item);
                        // Existing children are removed first, so filling the slot again does not
                        // stack widgets.
                        iconCvs.RemoveAllChildren(true);
                        iconCvs.AddChild(miniItem);
                    }
                }
            }
            
        }
    }

    private void OnClickReturn(DisplayNode sender) 
    {
        CloseSelf();
        // Closing comes first, then the battle system is asked to leave. The countdown screen uses
        // the same sequence.
        GameSystem.GetInstance().GetBattleSystem().RequestBattleLeave();
    }

    /// <summary>
    /// Lays out ten empty rows on the same two-column grid as SetEudemonsAbyssInfo, without filling
    /// any labels.
    /// </summary>
    private void Test() 
    {
        UECanvas listCvs = ((UICompment)mRoot).GetUI("Cvs_levellist") as UECanvas;

        for (int i = 0; i < 10; i++)
        {
            UECanvas cvs = mLevelCvs.Clone() as UECanvas;
            cvs.Visible = true;

            if (i % 2 == 1)
            {
                cvs.X = cvs.Width;
            }
            else
            {
                cvs.X = 0;
            }


            cvs.Y = cvs.Height * (i / 2);
            
            listCvs.AddChild(cvs);
        }
    }
}
