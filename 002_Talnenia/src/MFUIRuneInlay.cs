/*
 * Handles inlaying, removing and upgrading gems in the holes of the equipment at curEquipmentLoc.
 * The constructor loads the layout, and Init must run before anything else, because it binds the
 * canvases and subscribes to gem system events. ClickEquipment picks the equipment, and
 * UpdateRuneInlayInfo redraws its holes and the pack grid. A click on a pack gem opens an
 * inlay/compound box and records its pack slot in mCurIndex. A click on an inlaid gem opens an
 * upgrade/discharge box and records its hole in mTrench. Gem system replies go to HandleResponse
 * or CompoundSucess, which change the equipment's gem data and then redraw everything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Talnenia.Net;

public class MFUIRuneInlay : MFUIRunePanel
{

    public const int ROW = 6;
    private const int PAGE = 2;
    const int TOTAL_HOLE = 4;
    private const string MESSAGE_CLICK_ICON = "MessageClickIcon";
    /// <summary>
    /// IsCompound adds this to the owned count, so an upgrade needs one fewer loose copy than a
    /// compound. For example, with a cost of 3 and 2 owned, an upgrade passes and a compound fails.
    /// </summary>
    private const int IS_UPGRADE = 1;
    #region data
    /// <summary>
    /// Pack slot of the last clicked pack gem, read from its parent's UserTag in OnClickGem.
    /// </summary>
    private int mCurIndex = 0;
    /// <summary>
    /// Hole index of the last clicked inlaid gem; it stays -1 until one is clicked.
    /// </summary>
    private int mTrench = -1;
    /// <summary>
    /// Item clicked last, from either the pack or a hole. The upgrade, compound and discharge
    /// handlers read its item info.
    /// </summary>
    private MFItem mCurProp;
    private DisplayNode mArrows;
    List<DisplayNode> mInlayHoleList = new List<DisplayNode>();
    int mCanSynthesisNum = -1;

    #endregion

    #region Display
    MFUIStrengthenlPanel mControlPanel;
    UECanvas mEquipIconCanvas;
    UECanvas mTrenchCanvas;


    #endregion

    // Use this for initialization
    public MFUIRuneInlay()
    {
        root = UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuangbei/zhuangbei_xiangqian.gui.xml") as UERoot;
        this.AddChild(root);
    }

    public override void Init(MFUIStrengthenlPanel controlPanel)
    {
        base.Init();
        // mControlPanel is assigned before UpdateRuneInlayInfo, because that method calls
        // UpdateCharacterInfo on it.
        InitEquipCanvas();


        mControlPanel = controlPanel;
        GemSynthesisPack(ROW);
        mEquipIconCanvas = root.GetUI("X_Icon_zhuangbei") as UECanvas;
        mTrenchCanvas = root.GetUI("zhuangbeibaoshilan") as UECanvas;

        starFrameCvs = root.GetUI("Cvs_xingji") as UECanvas;
        starCvs = root.GetUI("Cvs_xing1") as UECanvas;
        starCvs.Visible = false;
        // CloneCanvas runs on the hole canvas before UpdateRuneInlayInfo calls ReplaceCanvas on
        // the same canvas.
        CloneCanvas(mTrenchCanvas);
        UpdateRuneInlayInfo();

        GemSystem gemSystem = GameSystem.GetInstance().GetGemSystem();
        gemSystem.OnGem += HandleResponse;
        gemSystem.OnGemUnloadFiled += UnloadFiled;

        // Assignment replaces any handler already set on OnRuneSynthesis, and Uninit clears it
        // back to null.
        gemSystem.OnRuneSynthesis = CompoundSucess;
    }

    void SetArrowImageBox()
    {
        GemSystem gemSystem = GameSystem.GetInstance().GetGemSystem();
        // A null list hides every recommendation box. Slots with no icon child, or whose child is
        // not an MFItemNew, are left as they are.
        List<int> indexs = gemSystem.GetRecommendRuneList(curEquipmentLoc);
        foreach (UICompment ctrl in gemList)
        {
            UECanvas canvas = (UECanvas)ctrl.GetUI(SLOT_ICON_NAME);
            if (canvas.NumChildren > 0)
            {
                MFItemNew icons = canvas.GetChildAt(0) as MFItemNew;
                if (icons != null)
                {
                    GRuneItem item = icons.GetItemBaseInfo() as GRuneItem;
                    DisplayNode box = ctrl.GetUI("nominate");

                    // Shows the slot's "nominate" box only when the gem's packbackIndex is in the
                    // recommended list for the current equipment.
                    if (indexs!=null && item != null && indexs.Contains(item.packbackIndex))
                    {
                        box.Visible = true;
                    }
                    else
                    {
                        box.Visible = false;
                    }
                }
            }
        }
    }

    public void ShowGemPack()
    {
        ShowGemPack(this);
    }

    public void UpdateRuneInlayInfo()
    {
        mControlPanel.UpdateCharacterInfo();
        
        EquipItem equip = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
        // When no equipment is in the slot, neither the holes nor the pack grid are redrawn.
        if(equip != null)
        {
            SetStar(equip.getTips().equipStar, equip.getTips().equipStarMax);
            
            UECanvas newcvs = ReplaceCanvas(mTrenchCanvas);

            EquipItem.EquipGemsUI gemData = equip.getEquipGemsUI();
            ShowCurrentEquip(equip, mControlPanel);
            ItemBase[] gems = gemData.useGemArray;
            for (int i = 0; i < gems.Length; i++)
            {
                // Widget names count from 1, so hole 0 uses "X_kong1", "kong1" and "X_shuxing1".
                int index = i + 1;
                UECanvas kuangbg = newcvs.GetUI("X_kong" + index) as UECanvas;
                UECanvas bao = newcvs.GetUI("kong" + index) as UECanvas;
                UELabel text = newcvs.GetUI("X_shuxing" + index) as UELabel;
                kuangbg.GetUI("suo").Visible = false;

                if (gems[i] != null)
                {
                    MFItem square = new MFItem(gems[i]);
                    ShowItem(bao, square);

                    // Tags the hole container with i, so OnClickRune can read the hole index back
                    // from the icon's parent.
                    bao.UserTag = i;
                    square.OnTouchBegin = OnClickRune;

                    text.Text = gems[i].getItemNameLang();

                    text.SetTextColor(TextConstant.COLOR_BROWN);

                    EquipGem gemItem = gems[i] as EquipGem;

                    SetGemLvl(kuangbg.GetUI("Image_lv"), kuangbg.GetUI("txt_lv") as UELabel, gemItem);

                    GemSystem gemSystem = GameSystem.GetGameSystem<GemSystem>();
                    UEImageBox upgrade = kuangbg.GetUI("Img_keshengji") as UEImageBox;
                    // The "can upgrade" marker follows GemSystem.CheckGemUpgrade for this
                    // equipment and gem.
                    upgrade.Visible = gemSystem.CheckGemUpgrade(curEquipmentLoc, gemItem);
                }
                else
                {
                    text.Text = TextConstant.GetValue(TextConstantName.NOT_INLAY);

                    bao.RemoveAllChildren(true);
                    kuangbg.GetUI("Img_tixing").Visible = true;
                }

            }
            ShowGemPack();

        }
    }

    void OnClickRune(DisplayNode sender)
    {
        MFItem squareIcon = sender as MFItem;
        mCurProp = squareIcon;
        UICompment holeContainer = squareIcon.Parent as UICompment;
        ShowMosaicGemInfo(squareIcon.GetItemInfo());
        // mTrench comes from the tag UpdateRuneInlayInfo set on the hole, and the discharge and
        // upgrade requests use it.
        mTrench =  holeContainer.UserTag;
    }
    void OpenRunePanel(ItemBase item)
    {
        MFItemInfoBase panel;


        panel = MFItemOP.ShowItemInfoBox(item, mControlPanel);
        panel.SetType(MFUIItemInfoPanelNew.PanelType.eCompoundAndInlay, OnClickInlay, OnClickCompound);

    }
    void OnClickInlay(DisplayNode sender)
    {
        UICompment inlayButton = sender as UICompment;
        // Sends the pack slot from OnClickGem and the hole from OnClickRune.
        GameSystem.GetInstance().GetGemSystem().GemMosaicHandlerClick(mCurIndex, curEquipmentLoc, mTrench);
    }
    void OnClickCompound(DisplayNode sender)
    {

        string compoundLevelPrompt = TextConstant.GetValue(TextConstantName.COMPOUND_LEVEL_PROMPT);
        string compoundLevelMaterialPrompt = TextConstant.GetValue(TextConstantName.GEM_COMPOUND_PROMPT);
        // Stops with a floating tip when the gem is at its top level or there are too few copies.
        if (!IsCompound(compoundLevelMaterialPrompt, compoundLevelPrompt))
        {
            return;
        }
        UICompment inlayButton = sender as UICompment;
        MFUIRuneNum runeNum = new MFUIRuneNum(mCurIndex,mCurProp);
        mControlPanel.AddChild(runeNum);
    }
    public void Uninit()
    {
        GemSystem gemSystem = GameSystem.GetInstance().GetGemSystem();
        gemSystem.OnGem -= HandleResponse;
        gemSystem.OnGemUnloadFiled -= UnloadFiled;
        gemSystem.OnRuneSynthesis = null;
        base.Uninit();
    }

    public void ClickEquipment(int loc)
    {
        // The cast keeps only the low 8 bits, so 256 becomes 0.
        curEquipmentLoc = (byte)loc;
        UpdateRuneInlayInfo();
    }

    void ShowMosaicGemInfo(ItemBase itemProp)
    {
        MFUIItemInfoPanelNew panel = (MFUIItemInfoPanelNew)MFItemOP.ShowItemInfoBox(itemProp, mControlPanel );
        panel.SetType(MFUIItemInfoPanelNew.PanelType.eUpgradeAndDischarge, OnClickDischargeGem, OnClickUpgradeGem);
    }

    void OnClickDischargeGem(DisplayNode sender)
    {
        int stripCost = ((EquipGem)mCurProp.GetItemInfo()).getGemStripCost();
        // With no strip cost the gem is removed at once. Otherwise a confirmation shows the cost,
        // and confirming sends the same unload request through OnClickDischarge.
        if (stripCost == 0)
        {
            GameSystem.GetInstance().GetGemSystem().GemUnloadHandlerClick(mTrench, curEquipmentLoc);
        }
        else
        {
            string discharge = string.Format(TextConstant.GetValue(TextConstantName.DISCHARGE_PROMPT), stripCost);
            MFUIAlertManager.Instance.ShowAlert(string.Empty, discharge, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnClickDischarge, TextConstant.GetValue(TextConstantName.BTN_CANCEL), null);
        }
    }

    bool IsCompound(string materialPrompt, string levelPrompt, int isUpgrade = 0)
    {
        EquipGem gem = mCurProp.GetItemInfo() as EquipGem;
        int cost = gem.getNeedGemCount();
        int count = RoleDataManager.getInstance().getItemCount(gem.getItemId()) + isUpgrade;
        // A next gem id of 0 counts as the top level. This check comes before the material check,
        // so a top-level gem always gets the level prompt.
        if (gem.getNextGemId() == 0)
        {
            MFUIAlertManager.Instance.ShowFloatingTips(levelPrompt);



            return false;
        }
        if (cost > count)
        {
            MFUIAlertManager.Instance.ShowFloatingTips(materialPrompt);
            return false;
        }

        return true;
    }

    void OnClickUpgradeGem(DisplayNode sender)
    {
        EquipGem gem = mCurProp.GetItemInfo() as EquipGem;
        string compoundLevelPrompt = TextConstant.GetValue(TextConstantName.COMPOUND_LEVEL_PROMPT);
        string compoundLevelMaterialPrompt = TextConstant.GetValue(TextConstantName.GEM_UPGRADE_PROMPT);
        if (!IsCompound(compoundLevelMaterialPrompt, compoundLevelPrompt, IS_UPGRADE))
        {
            return;
        }
        ItemBase gemItem = ItemManager.getInstance.getItem(gem.getNextGemId());
        // The confirmation names the next gem, the required count and the current gem. Confirming
        // calls OnClickUpgrade.
        string upgrade = string.Format(TextConstant.GetValue(TextConstantName.UPGRADE_PROMPT), gemItem.getItemNameLang(), gem.getNeedGemCount(), gem.getItemNameLang());
        MFUIAlertManager.Instance.ShowAlert(string.Empty, upgrade, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), OnClickUpgrade, TextConstant.GetValue(TextConstantName.BTN_CANCEL), null);
    }
    void OnClickUpgrade(DisplayNode sender)
    {
        // Passes 2 as the first argument, the same value that CompoundSucess tests for
        // compoundWay.
        GameSystem.GetInstance().GetGemSystem().GemSynthesisHandleClick(2, 0, 0,curEquipmentLoc,(byte)mTrench);
    }

    void OnClickDischarge(DisplayNode sender)
    {
        
        GameSystem.GetInstance().GetGemSystem().GemUnloadHandlerClick(mTrench, curEquipmentLoc);
    }

    void UnloadFiled(string message)
    {
        MFUIAlertManager.Instance.ShowNotifyView(message, 1f, null);
    }


    void CompoundSucess(GemSynthesisResponse response)
    {
        // A failed response changes nothing on screen.
        if (response.Success)
        {
            if (response.compoundWay == 2)
            {
                EquipItem equip = RoleDataManager.getInstance().getEquipDataByPlace(curEquipmentLoc) as EquipItem;
                // Way 2 also writes the new gem into the equipment at response.gemLoc, so the
                // redraw below shows the upgraded gem in its hole.
                equip.doGemEquip(response.gemLoc, response.gemId, 2);
            }

            RefreshRune(ROW, this);
            ShowGemPack();
            UpdateRuneInlayInfo();

        }
    }

    void HandleResponse(Message msg, bool success, byte gemLoc, byte equipLoc, int gemId, int gemAction)
    {
        // The prompt shows whether or not the request succeeded.
        HerosPrompt.Prompt(msg);

        if (success)
        {
            // Uses equipLoc from the response, not curEquipmentLoc, to find the equipment to
            // change.
            EquipItem equip = RoleDataManager.getInstance().getEquipDataByPlace(equipLoc) as EquipItem;
            equip.doGemEquip(gemLoc, gemId, gemAction);
            RefreshRune(ROW, this);
            ShowGemPack();
            UpdateRuneInlayInfo();
        }
    }
    protected override void OnClickGem(DisplayNode sender)
    {
        mCurProp = sender as MFItem;
        ItemBase item = mCurProp.GetItemInfo();
        OpenRunePanel(item);
        // mCurIndex is set after the box opens, but the box's buttons read it only when clicked,
        // so they still see this slot.
        mCurIndex = ((UICompment)mCurProp.Parent).UserTag;      
    }
}
