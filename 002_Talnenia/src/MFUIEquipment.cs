/*
 * Shared base for equipment forms that fill a GUI layout held in root with one piece of equipment:
 * its icon, coloured name and level, a centred row of stars, paired base and advanced property
 * values, a strength figure and up to three required materials with held and needed counts. Init
 * caches widgets from root, so a subclass must load root before calling it. SetPropertyAndMaterial
 * is the main entry point: it redraws the equipment, hides and refills the property canvases, then
 * either fills the material slots or shows the condition text instead. Cloned star and template
 * canvases are kept in lists so Uninit can dispose of them before root.
 */
using System;
using CommonUI.UI;
using CommonUI.Node;
using System.Collections.Generic;
using CommonUI.Editor.UI;

public class MFUIEquipment : MFUIFormBase
{

    /// <summary>
    /// Value a subclass stores in its diamond flag when a strengthen response arrives.
    /// </summary>
    protected const Byte NEED_DIAMOND = 1;
    /// <summary>
    /// Row index used in the game dictionary lookup for the level-too-low prompt.
    /// </summary>
    protected const int LVL_PROMPT = 1;

    private const int LEVEL_CHANGE_RANGE = 10;
    private const int START_NUM = 0;
    private const int END_NUM = 9999999;
    private const int ID_OFFSET = 20;
    private const int GREEN_FRAME = 10;
    /// <summary>
    /// Highest suffix of the property canvases cvs_juzhong1 to cvs_juzhong4, which ShowProperty
    /// hides before it shows one.
    /// </summary>
    private const int TOTAL_PROPERTY_NUM = 4;
    //---------------------

    private const float mBigNum = 99999f;
    private const string VALUE = "value";

    //-----------------------------     
    protected UERoot root;
    protected UEFileNode propFile;

    //-----------------------------   
    private List<UECanvas> mCloneCasList = new List<UECanvas>();

    //-----------------------------   
    private UECanvas mEquipCanvas;
    private UELabel mEquipNameLabel;

    protected Boolean isNext = false;
    public Boolean isAdd = false;
    protected UELabel conditionLbl;

    /// <summary>
    /// Panel that owns this form; ShowCurrentEquip overwrites it with its parent argument and
    /// ChangePropertySucess calls back into it.
    /// </summary>
    private MFUIStrengthenlPanel mControlPanel;
    private UECanvas mPropertyCanvas1;
    private UECanvas mPropertyCanvas2;
    private UECanvas mPropertyCanvas3;
    private UECanvas mArrowCanvas1;
    private UECanvas mArrowCanvas2;
    private UELabel mLvlLabel;
    private UELabel mCosumeLbl;
    private UELabel mConditionLbl;
    private UELabel mStrengthLbl;
    /// <summary>
    /// starFrameCvs is the row that holds the stars and starCvs is the single-star template that
    /// SetStar clones; a subclass must assign both before SetStar runs.
    /// </summary>
    protected UECanvas starFrameCvs;
    protected UECanvas starCvs;

    private float mFrameX = mBigNum;
    private float mFrameY = mBigNum;
    /// <summary>
    /// Star clones made by SetStar, disposed on the next SetStar call and in Uninit.
    /// </summary>
    private List<UECanvas> mCloneStarList = new List<UECanvas>();
    protected string curEquipmentLabel = string.Empty;
    /// <summary>
    /// Equipment slot that the subclass looks up in RoleDataManager; it starts at slot 1.
    /// </summary>
    public Byte curEquipmentLoc = 1;

    public Boolean isShow = true;

    public MFUIEquipment()
    {
    }

    //--------------------------------------    
    public virtual void Init(MFUIStrengthenlPanel controlPanel)
    {
        // The panel is stored first, then widgets are fetched from root, which each of the
        // following steps dereferences.
        mControlPanel = controlPanel;
        InitCharacterInfo();
        InitPropertyCanvas();
        InitEquipCanvas();
        InitPrompt();
        InitCapability();
    }

    protected void UpdateCharacterInfo()
    {

    }

    private void InitCapability()
    {
        mStrengthLbl = (((UICompment)root).GetUI("Lab_SX1") as UELabel);
    }

    /// <summary>
    /// Detaches and disposes every canvas in the list, then clears the list so the same clone is
    /// not disposed again on a later call.
    /// </summary>
    private void CleanCloneCas(List<UECanvas> cloneList)
    {
        for (Int32 index = 0; index < cloneList.Count; ++index)
        {
            cloneList[index].RemoveFromParent(false);
            cloneList[index].Dispose();
        }
        cloneList.Clear();
    }



    private void CleanCloneStar()
    {
        CleanCloneCas(mCloneStarList);
    }

    /// <summary>
    /// Lays out max star clones centred in starFrameCvs and lights the first cur of them. Example:
    /// a star width of 20 with max 5 and a frame width of 140 gives a row of 100 and newx 20, so
    /// the stars sit at x 20, 40, 60, 80 and 100; with cur 3 only the first three show Img_xing1.
    /// If the row is wider than the frame, newx goes negative and the row overflows both edges
    /// equally.
    /// </summary>
    protected void SetStar(Int32 cur, Int32 max)
    {
        Single starCvsWidth = ((UICompment)starCvs).Width * max;
        Single starCvsFrameWidth = ((UICompment)starFrameCvs).Width;
        Single newx = (starCvsFrameWidth - starCvsWidth) / 2f;
        // Old clones are disposed before the frame is cleared, so nothing from the previous call
        // is left.
        CleanCloneStar();
        starFrameCvs.RemoveAllChildren(false);
        for (Int32 i = 0; i < max; i++)
        {
            UECanvas temp = starCvs.Clone() as UECanvas;
            mCloneStarList.Add(temp);
            // Stars from index cur upward keep Img_xing1 as it is on the template.
            if (i < cur)
                ((UICompment)temp).GetUI("Img_xing1").Visible = true;
            temp.Visible = true;
            temp.X = ((UICompment)temp).Width * i + newx; ;
            starFrameCvs.AddChild(temp);

        }
    }
    /// <summary>
    /// Level text is white below the cap and orange once lvl reaches or passes maxLvl; for example,
    /// level 10 of 10 is orange.
    /// </summary>
    protected void SetLvlColor(UELabel strenLvlLabel, Int32 lvl, Int32 maxLvl)
    {
        if (lvl < maxLvl)
        {
            strenLvlLabel.SetTextColor(TextConstant.COLOR_WHITE);
        }
        else
        {
            strenLvlLabel.SetTextColor(TextConstant.COLOR_ORANGE);
        }
    }

    /// <summary>
    /// Expects equipItem to be an EquipItem, since its strengthen data supplies the level text. The
    /// parent argument replaces mControlPanel; a parent that is not an MFUIStrengthenlPanel leaves
    /// it null.
    /// </summary>
    protected void ShowCurrentEquip(ItemBase equipItem, DisplayNode parent)
    {
        EquipItem.EquipStrenUI strenUI = (equipItem as EquipItem).getEquipStrenUI();

        mEquipNameLabel.Text = equipItem.getItemNameLang();
        mEquipNameLabel.SetTextColor(TextConstant.GetColorByItemLv((Byte)equipItem.getItemColor()));
        mLvlLabel.Text = "Lv." + strenUI.level;
        SetLvlColor(mLvlLabel, strenUI.level, strenUI.maxLevel);
        MFItem item = new MFItem(equipItem);
        ShowItem(mEquipCanvas, item);
        mControlPanel = parent as MFUIStrengthenlPanel;
    }

    /// <summary>
    /// Touch handler for the material icons set up by SetPropInfo; it opens the info box for the
    /// touched item over the owning panel.
    /// </summary>
    private void OnClickEquip(DisplayNode sender)
    {
        MFItem item = sender as MFItem;
        MFItemOP.ShowItemInfoBox(item.GetItemInfo(), mControlPanel, null, false);
    }

    /// <summary>
    /// Caches property canvases 2 to 4 and the two arrow canvases; HideInfo relies on the first
    /// three being found.
    /// </summary>
    private void InitPropertyCanvas()
    {
        mPropertyCanvas1 = (((UICompment)root).GetUI("cvs_juzhong2") as UECanvas);
        mPropertyCanvas2 = (((UICompment)root).GetUI("cvs_juzhong3") as UECanvas);
        mPropertyCanvas3 = (((UICompment)root).GetUI("cvs_juzhong4") as UECanvas);

        mArrowCanvas1 = (((UICompment)root).GetUI("bhjiantou") as UECanvas);
        mArrowCanvas2 = (((UICompment)root).GetUI("bhjiantou1") as UECanvas);
    }
    private void InitPrompt()
    {
        conditionLbl = (((UICompment)root).GetUI("cuowutishi") as UELabel);
        mCosumeLbl = (((UICompment)root).GetUI("lab_xiaohao") as UELabel);
        mConditionLbl = (((UICompment)root).GetUI("lab_tiaojian") as UELabel);
    }
    protected void InitEquipCanvas()
    {
        //-------------装备界面显示
        mEquipCanvas = (((UICompment)root).GetUI("Icon1") as UECanvas);
        mEquipNameLabel = (((UICompment)root).GetUI("zhuangbeimingzi") as UELabel);
        mLvlLabel = (((UICompment)root).GetUI("dengji1") as UELabel);

    }

    /// <summary>
    /// Hides only canvases 2 to 4; ShowProperty then hides all four by name before it shows one.
    /// </summary>
    private void HideInfo()
    {
        mPropertyCanvas1.Visible = false;
        mPropertyCanvas2.Visible = false;
        mPropertyCanvas3.Visible = false;

    }

    /// <summary>
    /// Clears the target with RemoveAllChildren(true) before adding, so each slot holds one item
    /// widget at a time, and leaves the item enabled.
    /// </summary>
    protected void ShowItem(UICompment canvas, MFItem mfItem)
    {
        canvas.RemoveAllChildren(true);
        canvas.AddChild(mfItem);
        mfItem.Disable = false;
    }





    private void InitCharacterInfo()
    {

    }

    /// <summary>
    /// Clone lists and the star template are released before root, because they sit under widgets
    /// of root; base.Dispose comes last.
    /// </summary>
    public virtual void Uninit()
    {
        CleanCloneStar();
        CleanCloneCas(mCloneCasList);
        // starCvs is set to null after it is disposed, so a repeated Uninit skips this block.
        if (starCvs != null)
        {
            starCvs.RemoveFromParent(false);
            starCvs.Dispose();
            starCvs = null;
        }
        root.RemoveFromParent(true);
        root.Dispose();
        base.Dispose();
    }
    /// <summary>
    /// A null canvas is skipped, and a missing shuxingname label leaves the name unset, but the
    /// shuxing value label must exist.
    /// </summary>
    private void ShowProperty(UECanvas propertyCanvas, string propertyName, Int32 propertyValue)
    {
        if (propertyCanvas != null)
        {
            propertyCanvas.Visible = true;
            UELabel nameTxt = (propertyCanvas.GetUI("shuxing") as UELabel);
            UELabel shuxingname = (propertyCanvas.GetUI("shuxingname") as UELabel);
            if (shuxingname != null)
            {
                shuxingname.Text = propertyName;
            }
            nameTxt.Text = propertyValue + string.Empty;

        }
    }

    /// <summary>
    /// Shows one property canvas chosen by list size and fills it from every entry except the last,
    /// which SetPropertyAndMaterial uses for the strength label. Example: 3 entries select
    /// cvs_juzhong2; entry 0 fills shuxing1 and shuxing2 with its base and advanced values, and
    /// entry 1 fills shuxing3 and shuxing4. The list needs at least one entry.
    /// </summary>
    private void ShowProperty(List<ItemBase.BaseProperty> propertyList)
    {
        for (Int32 index = 1; index <= TOTAL_PROPERTY_NUM; ++index)
        {
            UECanvas temp = (((UICompment)root).GetUI("cvs_juzhong" + index) as UECanvas);
            if (temp != null)
                temp.Visible = false;
        }
        UECanvas propertyRoot = (((UICompment)this.root).GetUI("cvs_juzhong" + (propertyList.Count - 1)) as UECanvas);
        propertyRoot.Visible = true;
        //--------------
        ItemBase.BaseProperty ep;

        //--------------    
        for (Int32 i = 0; i < (propertyList.Count - 1); i++)
        {
            ep = propertyList[i];

            // Each property takes two adjacent slots: the odd number holds the base value and the
            // next even number holds the advanced value.
            UECanvas propertyCanvas = (propertyRoot.GetUI("shuxing" + (i * 2 + 1)) as UECanvas);
            ShowProperty(propertyCanvas, ep.name, ep.baseP);
            UECanvas propertyCanvas2 = (propertyRoot.GetUI("shuxing" + (i * 2 + 2)) as UECanvas);
            ShowProperty(propertyCanvas2, ep.name, ep.advP);
        }
    }

    /// <summary>
    /// True shows the condition label and hides the consumption label; false does the opposite.
    /// </summary>
    private void ShowConditional(Boolean isShow)
    {
        mCosumeLbl.Visible = !isShow;
        mConditionLbl.Visible = isShow;
    }

    /// <summary>
    /// Callers pass the property list with the summary entry last, and its advP becomes the
    /// strength text; for example, advP 350 shows as z350. When showMaterial is false, all material
    /// canvases are hidden and the condition text is shown instead.
    /// </summary>
    protected void SetPropertyAndMaterial(Boolean showMaterial, ItemBase equipItem, List<ItemBase.BaseProperty> propertyList,
        List<ItemBase.ItemSimpleInfo> materialList)
    {
        Int32 index = 0;
        // Passes mControlPanel back in, so the panel reference stays as it was.
        ShowCurrentEquip(equipItem, mControlPanel);
        HideInfo();
        ShowProperty(propertyList);
        mStrengthLbl.Text = "z" + propertyList[propertyList.Count - 1].advP + string.Empty;
        if (showMaterial)
        {
            //显示材料，指向文本，
            ShowConditional(false);
            SetMaterialData(materialList);

        }
        else
        {
            //隐藏材料，指向文本
            ShowConditional(true);
            UECanvas materialCanvas1 = (((UICompment)this.root).GetUI("Cvs_suoxucailiao1") as UECanvas);
            UECanvas materialCanvas2 = (((UICompment)this.root).GetUI("Cvs_suoxucailiao2") as UECanvas);
            UECanvas materialCanvas3 = (((UICompment)this.root).GetUI("Cvs_suoxucailiao3") as UECanvas);
            materialCanvas1.Visible = false;
            materialCanvas2.Visible = false;
            if (materialCanvas3 != null)
                materialCanvas3.Visible = false;
        }
    }

    /// <summary>
    /// Chooses one material canvas by list size and hides the rest. With 3 items all three icons go
    /// into Cvs_suoxucailiao3, with 2 into Cvs_suoxucailiao2 and with 1 into Cvs_suoxucailiao1; any
    /// other count leaves every material canvas hidden. Cvs_suoxucailiao3 may be absent from a
    /// layout, but the first two must exist.
    /// </summary>
    protected void SetMaterialData(List<ItemBase.ItemSimpleInfo> materialList)
    {
        UECanvas materialCanvas1 = (((UICompment)this.root).GetUI("Cvs_suoxucailiao1") as UECanvas);
        UECanvas materialCanvas2 = (((UICompment)this.root).GetUI("Cvs_suoxucailiao2") as UECanvas);
        UECanvas materialCanvas3 = (((UICompment)this.root).GetUI("Cvs_suoxucailiao3") as UECanvas);
        materialCanvas1.Visible = false;
        materialCanvas2.Visible = false;
        if (materialCanvas3 != null)
            materialCanvas3.Visible = false;

        if (materialList.Count == 3)
        {
            SetMaterialID(materialCanvas3, "Icon_cailiao3", materialList[2], "cailiaoSZ3", "cailiaoSZ33");
            SetMaterialID(materialCanvas3, "Icon_cailiao2", materialList[1], "cailiaoSZ2", "cailiaoSZ22");
            SetMaterialID(materialCanvas3, "Icon_cailiao1", materialList[0], "cailiaoSZ1", "cailiaoSZ11");

        }
        else if (materialList.Count == 2)
        {
            SetMaterialID(materialCanvas2, "Icon_cailiao2", materialList[1], "cailiaoSZ2", "cailiaoSZ22");
            SetMaterialID(materialCanvas2, "Icon_cailiao1", materialList[0], "cailiaoSZ1", "cailiaoSZ11");

        }
        else if (materialList.Count == 1)
        {
            SetMaterialID(materialCanvas1, "Icon_cailiao1", materialList[0], "cailiaoSZ1", "cailiaoSZ11");
        }
    }

    /// <summary>
    /// Each material icon gets a new MFItem whose touch opens its info box through OnClickEquip.
    /// </summary>
    private void SetPropInfo(UECanvas materialCanvas, ItemBase item)
    {
        MFItem btn = new MFItem(item);
        ShowItem(materialCanvas, btn);
        btn.OnTouchBegin = new DisplayNode.TouchBeginEventHandler(OnClickEquip);
    }

    /// <summary>
    /// Fills one material slot: the icon comes from ItemManager by itemId, number1 is written as
    /// the held count, and number2 is written as the needed count when that label exists. The held
    /// label is red when number2 is below number1 and green otherwise, so equal counts show green.
    /// </summary>
    private void SetMaterialID(UECanvas materialCanvas, String iconButtonName, ItemBase.ItemSimpleInfo equipStrenCost,
        String iconNumName, String iconNumberName)
    {
        materialCanvas.Visible = true;
        StrengthenSystem mStrengthenSystem = GameSystem.GetInstance().GetStrengthenSystem();
        UECanvas iconButton = (UECanvas)materialCanvas.GetUI(iconButtonName);
        ItemBase costItem = ItemManager.getInstance.getItem(equipStrenCost.itemId);
        SetPropInfo(iconButton, costItem);

        Int32 iNeed = equipStrenCost.number2;
        Int32 iHave = equipStrenCost.number1;


        UELabel iconNumTxt = (UELabel)materialCanvas.GetUI(iconNumName);
        UELabel iconNumberTxt = (UELabel)materialCanvas.GetUI(iconNumberName);
        iconNumberTxt.Text = TextConstant.NumberToString(iHave);

        if (iconNumTxt != null)
        {
            iconNumTxt.Text = TextConstant.NumberToString(iNeed);
        }
        if (iNeed < iHave)
        {
            iconNumberTxt.SetTextColor(TextConstant.COLOR_RED);
        }
        else
        {
            iconNumberTxt.SetTextColor(TextConstant.COLOR_GREEN);
        }
    }

    /// <summary>
    /// The shared rich-text helper is pointed at the box before the HTML is set, so the text lands
    /// in this box; the layer is then anchored to the centre.
    /// </summary>
    private void SetPropertyRichText(String propertyStr, UETextBoxHtml propertyTextBoxHtml)
    {
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(propertyTextBoxHtml);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText(propertyStr, string.Empty, string.Empty, string.Empty, false);

        CommonUI.Display.Text.RichTextLayer layer = propertyTextBoxHtml.RichTextLayer;
        layer.SetAnchor(CommonUI.Display.Text.RichTextAnchor.Center);

    }

    /// <summary>
    /// Writes baptizeValue as rich text into the named box, hides the lab1 label of the same
    /// canvas, and returns the box so the caller can adjust it further.
    /// </summary>
    protected UETextBoxHtml SetBaptizeValue(String baptizeValue, Int32 index, UECanvas propertyCanvas, String propertyLabelName)
    {
        UETextBoxHtml propertyLabel = propertyCanvas.GetUI(propertyLabelName) as UETextBoxHtml;
        SetPropertyRichText(baptizeValue, propertyLabel);
        (((UICompment)propertyCanvas).GetUI("lab1")).Visible = false;
        return propertyLabel;
    }

    /// <summary>
    /// Plays the strengthen sound and asks the owning panel to refresh character info, so
    /// mControlPanel must be set.
    /// </summary>
    protected void ChangePropertySucess()
    {
        CommonUI.Sound.SoundManager.GetInstance().PlaySound("s_qianghua");
        mControlPanel.UpdateCharacterInfo();
    }

    /// <summary>
    /// Uses child 0 as a template: a hidden clone is inserted at index 1 and tracked for disposal
    /// in Uninit, while the template itself is made visible.
    /// </summary>
    protected void CloneCanvas(UECanvas canvas)
    {
        UECanvas templateCanvas = canvas.GetChildAt(0) as UECanvas;
        UECanvas cloneCanvas = templateCanvas.Clone() as UECanvas;
        mCloneCasList.Add(cloneCanvas);
        cloneCanvas.Visible = false;
        canvas.AddChildAt(cloneCanvas, 1);
        templateCanvas.Visible = true;
    }

    /// <summary>
    /// Disposes the current child 0, then runs CloneCanvas on whatever child then sits at index 0
    /// and returns that child.
    /// </summary>
    protected UECanvas ReplaceCanvas(UECanvas canvas)
    {
        UECanvas templateCanvas = canvas.GetChildAt(0) as UECanvas;
        templateCanvas.RemoveFromParent(false);
        templateCanvas.Dispose();
        CloneCanvas(canvas);
        templateCanvas = canvas.GetChildAt(0) as UECanvas;
        return templateCanvas;
    }
    /// <summary>
    /// Puts the BAPTIZE_OPEN text into lab1 of Cvs_shuxing followed by index; for example, index 2
    /// targets Cvs_shuxing2.
    /// </summary>
    protected void SetOpenText(UECanvas baptizeCanvas, Int32 index)
    {
        UECanvas propertyCanvas = (((UICompment)baptizeCanvas).GetUI("Cvs_shuxing" + index) as UECanvas);
        (propertyCanvas.GetUI("lab1") as UELabel).Text = TextConstant.GetValue(TextConstantName.BAPTIZE_OPEN);
    }
    /// <summary>
    /// Shows the icon and name like ShowCurrentEquip, but colours the name from getTips().color and
    /// leaves the level and the panel untouched.
    /// </summary>
    protected void ShowEquip(EquipItem equipItem, UICompment canvas, UELabel label)
    {
        MFItem item = new MFItem(equipItem);
        ShowItem(canvas, item);
        label.Text = equipItem.getItemNameLang();
        label.SetTextColor(TextConstant.GetColorByItemLv((Byte)equipItem.getTips().color));
    }
}
