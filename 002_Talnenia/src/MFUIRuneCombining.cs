/*
 * Shows the gem combining view: the pack grid, the gem to combine and its result, the owned and
 * needed counts, and the player's gold and diamonds. Init binds the labels from the layout node
 * and then subscribes to four gem system events, and Uninit removes the same four handlers. Gem
 * list data arrives through SetGemData, is copied into the inherited item list, and is filtered
 * into gem when the filter flag is set. Count data and synthesis results come back through the
 * other handlers, which rewrite the labels and redraw the pack grid.
 */
using System.Collections.Generic;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Editor.UI;
using Talnenia.Net;

public class MFUIRuneCombining : MFUIRunePanel
{
    private const string RUNE_PATH = "/Icon/";
    public const int ROW = 5;
    MFUIStrengthenlPanel mControlPanel;
    UECanvas mRuneIcon;                             //宝石基础图标
    UECanvas mAfterRuneIcon;                        //合成后宝石图标
    UELabel mRuneName;                                //基础宝石名称
    UELabel mAfterRuneName;                         //合成后宝石名称
    UELabel mPackbackNum;                           //目前拥有的维数


    UELabel mNeedRuneNum;                           //合成需要的宝石数量
    UELabel mGoldLabel;                             //金币
    UELabel mDiamondLabel;                          //钻石

    UEToggleButton mChooseBtn;                      //显示可以合成的宝石复选框




    /// <summary>
    /// Pack index from the inventory entry for mRuneInfo. OnClickCompound sets it just before
    /// sending it to the gem system.
    /// </summary>
    int mCurRuneIndex;
    /// <summary>
    /// When true, ShowGemPack rebuilds gem with only the items that have enough copies to combine.
    /// </summary>
    bool mShowFiltrateRune = false;
    GoodItemBase mRuneInfo;
    bool isRefreshGemPack = true;
    /// <summary>
    /// Filtered subset of the inherited item list, refilled by SetPartGemData.
    /// </summary>
    List<GRuneItem> gem = new List<GRuneItem>();

    // Use this for initialization
    public void Init(UEFileNode combiningFileNode, MFUIStrengthenlPanel controlPanel)
    {
        mControlPanel = controlPanel;
        mRuneIcon = combiningFileNode.GetUI("H_Icon1") as UECanvas;
        mAfterRuneIcon = combiningFileNode.GetUI("H_Icon2") as UECanvas;
        mRuneName = combiningFileNode.GetUI("H_name1") as UELabel;
        mAfterRuneName = combiningFileNode.GetUI("H_name2") as UELabel;
        mPackbackNum = combiningFileNode.GetUI("H_SZ") as UELabel;
        mNeedRuneNum = combiningFileNode.GetUI("H_SZ1") as UELabel;
        mGoldLabel = combiningFileNode.GetUI("P_jinbiSZ") as UELabel;
        mDiamondLabel = combiningFileNode.GetUI("P_zuanshiSZ") as UELabel;
        mChooseBtn = combiningFileNode.GetUI("choose") as UEToggleButton;
        // The grid is created before the handlers are attached, because SetGemData redraws it.
        GemSynthesisPack(ROW);



        // Each handler added here is removed in Uninit; without that call the gem system keeps
        // calling into this panel after it closes.
        GameSystem.GetInstance().GetGemSystem().OnGemInfoData += SetGemData;

        GameSystem.GetInstance().GetGemSystem().OnGemNumInfoData += SetGenNumData;
        GameSystem.GetInstance().GetGemSystem().OnGemSynthesisFiled += OnGemSynthesisFail;
        GameSystem.GetInstance().GetGemSystem().OnGemSynthesisSuccess += OnGemSynthesisSuccess;
        ShowGemPack();
        mChooseBtn.OnTouchBegin = OnClickVisble;
        SetRoleMoney();
    }


    private void OnClickVisble(DisplayNode sender)
    {
        // The filter flag is set to the opposite of the toggle's IsSelect value at the moment of
        // the touch.
        if (mChooseBtn.IsSelect)
        {
            mShowFiltrateRune = false;
        }
        else
        {
            mShowFiltrateRune = true;
        }
        RefreshRune(ROW, this);
        ShowGemPack();
    }

    void SetPartGemData()
    {
        gem.Clear();
        // Keeps an item when packNum >= synthesisCnt. For example, 3 owned against a cost of 3 is
        // kept, and 2 against 3 is dropped. An empty item list leaves gem empty.
        for (int i = 0; i < item.Count; i++)
        {
            if (item[i].packNum >= item[i].synthesisCnt)
            {
                gem.Add(item[i]);
            }
        }
    }

    public void SetRoleMoney()
    {
        mGoldLabel.Text = "" + GameData.Instance.m_Data_CharacterInfo.money;
        mDiamondLabel.Text = "" + GameData.Instance.m_Data_CharacterInfo.diamond;
    }
    public override void Uninit()
    {
        GameSystem.GetInstance().GetGemSystem().OnGemInfoData -= SetGemData;
        GameSystem.GetInstance().GetGemSystem().OnGemNumInfoData -= SetGenNumData;
        GameSystem.GetInstance().GetGemSystem().OnGemSynthesisFiled -= OnGemSynthesisFail;
        GameSystem.GetInstance().GetGemSystem().OnGemSynthesisSuccess -= OnGemSynthesisSuccess;
    }

    #region 合成成功失败
    void OnGemSynthesisFail(string fail)
    {
        MFUIAlertManager.Instance.ShowNotifyView(fail, 1, null);
    }

    protected override void OnClickGem(DisplayNode sender)
    {
        
    }
    private void OnClickCompound(DisplayNode sender)
    {
        short packIndex = GameSystem.GetInstance().GetInventorySystem().GetInventoryPackElementInfo(mRuneInfo.code).packIndex;
        mCurRuneIndex = packIndex;
        GameSystem.GetInstance().GetGemSystem().GemInfoHandlelClick(mCurRuneIndex);
    }
    #endregion

    #region 宝石数据
    void SetGemData(List<GRuneItem> gemInfo)
    {
        // Replaces the list rather than merging it, so a gem left out of gemInfo disappears from
        // the grid.
        item.Clear();
        for (int i = 0; i < gemInfo.Count; i++)
        {
            item.Add(gemInfo[i]);
        }
        ShowGemPack();
        isRefreshGemPack = false;
    }
    public void ShowGemPack()
    {
        if (mShowFiltrateRune)
        {
            SetPartGemData();
        }
        else
        {

        }
    }
    #endregion

    #region 宝石合成
    void SetGenNumData(int levelUpNum, int currentNum, GRuneItem item)
    {
        // Each call replaces the item icons on both canvases.
        MFItemNew beforItem = new MFItemNew(mRuneInfo);
        mRuneIcon.RemoveAllChildren(true);
        mRuneIcon.AddChild(beforItem);
        MFItemNew afterItem = new MFItemNew(item);
        mAfterRuneIcon.RemoveAllChildren(true);
        mAfterRuneIcon.AddChild(afterItem);
        mRuneName.Text = mRuneInfo.name;
        mAfterRuneName.Text = item.name;
        // The owned and needed counts sit on two labels. For example, currentNum 3 and levelUpNum
        // 4 show "3/" and "4", which read together as 3/4.
        mPackbackNum.Text = currentNum + "/";
        mNeedRuneNum.Text = levelUpNum + "";
    }
    void OnClikSynthesisBtn(DisplayNode sender)
    {

    }
    void OnGemSynthesisSuccess(int curNum, string message)
    {
        // The pack grid and the filter are redrawn first, then the owned count is updated from
        // curNum.
        RefreshRune(ROW, this);
        ShowGemPack();
        mPackbackNum.Text = curNum + "/";
        MFUIAlertManager.Instance.ShowNotifyView(message, 1, null);
    }

    #endregion

}
