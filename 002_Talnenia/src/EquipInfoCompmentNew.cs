/*
 * Builds an equipment tooltip from an editor layout file and fills it from an item's tip data,
 * stacking its sections top to bottom. The constructor loads the layout and caches the named
 * controls. SetEquipInfo is the entry point: it fills the header, base stats and stars, and for
 * identified items also the extra and gem sections. Each section places itself at the running
 * totalHeight and then moves it to its own bottom. The final height goes to the frame,
 * backgrounds, root and this component's Bounds, and SetBtnHeight can later resize again from the
 * stored mIsIdentify and totalHeight. Suit data appears in a side panel attached to the left or
 * right of the root, chosen by mDir.
 */
using System.Collections.Generic;
using CommonUI.Gemo;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.UI;
using CommonUI.Action;
using CommonUI.Node;
using Talnenia.Net;
public class EquipInfoCompmentNew : UICompment
{
    /// <summary>
    /// Root of the loaded layout; every other control is looked up beneath it.
    /// </summary>
    UERoot mRoot = null;
    UECanvas frameCvs = null;
    UEImageBox frameBgImg = null;
    UEImageBox bgImg = null;
    private UELabel nameLb = null;
    private UELabel profLb = null;
    private UELabel lvLb = null;
    private UECanvas iconCvs = null;
    private UELabel combatLb = null;
    private UECanvas basePropertyCvs = null;
    private UECanvas proTextCvs = null;
    private UECanvas concisePropertyCvs = null;
    private UETextBoxHtml conciseHtml = null;
    private UECanvas mosaicPropertyCvs = null;
    private UECanvas mosaicCvs = null;
    /// <summary>
    /// Holds the star copies; starCvs below is a hidden template cloned once per star.
    /// </summary>
    private UECanvas starFrameCvs = null;
    private UECanvas starCvs = null;
    private UECanvas notIdentifyCvs = null;
    /// <summary>
    /// Created on the first suit display and reused afterwards; HideSuitPanel detaches it but keeps
    /// the object.
    /// </summary>
    private EquipSuitInfoPanel mSuitPanel = null;
    /// <summary>
    /// Identify state from the last SetEquipInfo call; SetBtnHeight treats 1 as identified and any
    /// other value as not identified.
    /// </summary>
    private int mIsIdentify;

    /// <summary>
    /// Running bottom edge of the laid-out sections, which the section setters must update in
    /// order.
    /// </summary>
    private float totalHeight;

    public enum SUIT_DIR
    { 
        Left,
        Right,
    }

    /// <summary>
    /// Read only when ShowSuitPanel positions the panel, so SetSuitDir must come before
    /// SetEquipInfo to take effect.
    /// </summary>
    private SUIT_DIR mDir = SUIT_DIR.Right;

    public EquipInfoCompmentNew():base(null)
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_zhuangbeiTips.gui.xml") as UERoot;
        AddChild(mRoot);
        // The component's Bounds copy the root's bounds; every resize below repeats this so the
        // two stay equal.
        this.Bounds = new Rectangle2D(mRoot.Bounds);
        Init();
    }

    void Init()
    {
        
        frameCvs = mRoot.GetUI("Cvs_ZhuangBei") as UECanvas;
        frameBgImg = mRoot.GetUI("Img_BGK") as UEImageBox;
        bgImg = mRoot.GetUI("Img_BG") as UEImageBox;
        nameLb = mRoot.GetUI("Lab_SS1") as UELabel;
        profLb = mRoot.GetUI("Lab_SH4") as UELabel;
        lvLb = mRoot.GetUI("Lab_SH5") as UELabel;
        iconCvs = mRoot.GetUI("Cvs_SH1") as UECanvas;
        combatLb = mRoot.GetUI("Lab_SX1") as UELabel;
        starFrameCvs = mRoot.GetUI("Cvs_xingji") as UECanvas;
        starCvs = mRoot.GetUI("Cvs_xing1") as UECanvas;
        // Templates are hidden so only their visible clones are shown.
        starCvs.Visible = false;
        basePropertyCvs = mRoot.GetUI("Cvs_JBXS") as UECanvas;
        proTextCvs = basePropertyCvs.GetUI("cvs_jiben1") as UECanvas;
        proTextCvs.Visible = false;
        
        concisePropertyCvs = mRoot.GetUI("Cvs_XZ") as UECanvas;
        conciseHtml = concisePropertyCvs.GetUI("html_shuxingtiao1") as UETextBoxHtml;
        
        mosaicPropertyCvs = mRoot.GetUI("Cvs_XQ") as UECanvas;
        mosaicCvs = mosaicPropertyCvs.GetUI("Cvs_XQ1") as UECanvas;
        mosaicCvs.Visible = false;

        notIdentifyCvs = mRoot.GetUI("Cvs_WJD1") as UECanvas;

        frameCvs.TouchPassHere = true;
        mRoot.TouchPassHere = true;
        frameBgImg.Enable = true;
        TouchPassHere = true;
    }

    public override void Dispose()
    {
        starFrameCvs = null;
        starCvs = null;
        proTextCvs = null;
        mosaicCvs = null;
        conciseHtml = null;

        frameCvs = null;
        frameBgImg = null;
        bgImg = null;
        nameLb = null;
        profLb = null;
        lvLb = null;
        iconCvs = null;
        combatLb = null;
        basePropertyCvs = null;
        concisePropertyCvs = null;
        mosaicPropertyCvs = null;
        notIdentifyCvs = null;
        base.Dispose();
    }
    public void SetSuitDir(SUIT_DIR dir)
    {
        mDir =  dir;
    }

    public void HideSuitPanel()
    {
        SuitDataSystem TSuitDataSystem = GameSystem.GetGameSystem<SuitDataSystem>();
        if (TSuitDataSystem != null)
        {
            if (TSuitDataSystem.GetCharacterGSuitItem != null)
            {
                TSuitDataSystem.GetCharacterGSuitItem = null;
            }
            if (TSuitDataSystem.GetPackGSuitItem != null)
            {
                TSuitDataSystem.GetPackGSuitItem = null;
            }

        }
        if (mSuitPanel != null)
        {
            mSuitPanel.RemoveFromParent(false);
        }
    }

    /// <summary>
    /// Order matters: SetBaseProperty starts totalHeight, the extra and gem setters read and
    /// advance it, and the height setter uses the result. The item is cast with as and used
    /// directly, so it must be an EquipItem.
    /// </summary>
    public void SetEquipInfo(ItemBase item)
    {
        SetBaseInfo(item);
        SetBaseProperty(item);
        SetIsCharacterEquip(false);
        EquipItem eqi = item as EquipItem;
        
        // All three sections start visible; the identified branch hides the not-identified canvas,
        // and each section setter hides its own section when it has no data.
        concisePropertyCvs.Visible = true;
        mosaicPropertyCvs.Visible = true;
        notIdentifyCvs.Visible = true;
        mIsIdentify = eqi.getIdentify();
        SetStar(eqi.getTips().equipStar, eqi.getTips().equipStarMax);
        // Only the value 1 counts as identified; any other value takes the not-identified layout.
        if (eqi.getIdentify() == 1)
        {
            notIdentifyCvs.Visible = false;
            SetConciseProperty(item);
            SetMosaicProperty(item);
            SetIdentifyHeight();
        }
        else
        {
            SetNotIdentifyHeight();
        }
        List<EquipItem.EquipGroupUI> groupNameList = eqi.getTips().equipGroupNameList;
        List<EquipItem.EquipGroupUI> groupAttrList = eqi.getTips().equipGroupAttrList;
        // The suit panel is built only when the name list has entries; the attribute list is
        // passed through as it is.
        if (groupNameList != null && groupNameList.Count > 0)
        {
            ShowSuitPanel(groupNameList, groupAttrList, eqi.getTips().equipGroupName);
        }
    }
    /// <summary>
    /// Clears earlier stars, then lays max template clones left to right, showing Img_xing1 on the
    /// first cur of them. Example: cur 2, max 5 gives five stars at x 0, w, 2w, 3w, 4w, with
    /// Img_xing1 shown on the first two. A max of 0 leaves the frame empty.
    /// </summary>
    private void SetStar(int cur, int max)
    {
        starFrameCvs.RemoveAllChildren(true);
        for (int i = 0; i < max; ++i)
        {
            UECanvas starItem = starCvs.Clone() as UECanvas;
            if (i < cur)
            {
                starItem.GetUI("Img_xing1").Visible = true;
            }
            starItem.Visible = true;
            starItem.X = (starItem.Width) * i;
            starFrameCvs.AddChild(starItem);
        
        }
    
    }

    /// <summary>
    /// On the left, the panel's right edge meets the root's left edge; on the right, the panel
    /// starts at the root's right edge. Example: root X 0, width 300, panel width 250 gives X -250
    /// for Left and 300 for Right. The panel's top is aligned with the root's Y.
    /// </summary>
    private void ShowSuitPanel(List<EquipItem.EquipGroupUI> groupStrList, List<EquipItem.EquipGroupUI> attrStrList,
                                string name)
    {
        if (mSuitPanel == null)
        {
            mSuitPanel = new EquipSuitInfoPanel();
        }
        mSuitPanel.SetSuitInfo(name, groupStrList, attrStrList);

        if (mDir == SUIT_DIR.Left)
        {
            mSuitPanel.X = -mSuitPanel.Bounds.width + mRoot.X;
        }
        else
        {
            mSuitPanel.X = mRoot.Bounds.width + mRoot.X;
        }
        mSuitPanel.Y = mRoot.Y;
        

        mRoot.AddChild(mSuitPanel);
    }

    /// <summary>
    /// Controls are looked up again by name into locals instead of using the cached fields.
    /// </summary>
    private void SetBaseInfo(ItemBase item)
    {
        UELabel nameLb = mRoot.GetUI("Lab_SS1") as UELabel;
        nameLb.SetTextColor(TextConstant.GetColorByItemLv((byte)item.getItemColor()));
        nameLb.Text = item.getItemNameLang();
        UECanvas iconCvs = mRoot.GetUI("Cvs_SH1") as UECanvas;
        // The icon is rebuilt on each call, with its count hidden, after the old icon is removed.
        MFItem miniItem = new MFItem(item);
        miniItem.SetIsShowNum(false);
        iconCvs.RemoveAllChildren(true);
        iconCvs.AddChild(miniItem);

        CharacterInitInfoNotify info = RoleDataManager.getInstance().characterInfo;

        UELabel profLb = mRoot.GetUI("Lab_SH4") as UELabel;
        
        EquipItem it = item as EquipItem;
        // The profession text turns red only when the item's profession is nonzero and differs
        // from the character's; a profession of 0 never turns red.
        if (it.getEquipProf() != info.prof && it.getEquipProf() != 0)
        {
            profLb.SetTextColor(TextConstant.COLOR_RED);
        }
        else
        {
            profLb.SetTextColor(TextConstant.COLOR_TUHUANG);
        }
        profLb.Text = it.getTips().profLang;
        UELabel lvLb = mRoot.GetUI("Lab_SH5") as UELabel;
        lvLb.Text = "Lv." + it.getTips().level.ToString();
        UECanvas bindingFrame = mRoot.GetUI("bangding") as UECanvas;
        // All binding markers are hidden first and then at most one is shown: server bind 1 shows
        // bd1, otherwise item bind 0, 1 or 2 shows bd2, bd3 or bd4. Any other value leaves all of
        // them hidden.
        List<DisplayNode> proList = bindingFrame.GetChildren() as List<DisplayNode>;
        for (int i = 0; i < proList.Count; ++i)
        {
            proList[i].Visible = false;
        }
        if (item.getServerBind() == 1)
        {
            bindingFrame.GetUI("bd1").Visible = true;
        }
        else
        {
            switch (item.getItemBind())
            {
                case 0:
                    bindingFrame.GetUI("bd2").Visible = true;
                    break;
                case 1:
                    bindingFrame.GetUI("bd3").Visible = true;
                    break;
                case 2:
                    bindingFrame.GetUI("bd4").Visible = true;
                    break;
            }
        }
        EquipItem eqi = item as EquipItem;
        combatLb.Text =eqi.getTips().power.ToString();

    }

    /// <summary>
    /// Compares the two items' power and shows item2's power with "z" appended when item1 is lower,
    /// or "x" when item1 is higher. Example: 100 vs 120 gives "120z". Equal power leaves the text
    /// set by SetBaseInfo.
    /// </summary>
    public void SetCombatTag(ItemBase item1, ItemBase item2)
    {
        EquipItem eqi1 = item1 as EquipItem;
        EquipItem eqi2 = item2 as EquipItem;
        if (eqi1.getTips().power < eqi2.getTips().power)
        {
            combatLb.Text = eqi2.getTips().power + "z";
        }
        else if (eqi1.getTips().power > eqi2.getTips().power)
        {
            combatLb.Text = eqi2.getTips().power + "x";
        }
    }


    /// <summary>
    /// One row per base stat is cloned from the template and stacked by row height. Example: three
    /// rows of height 20 sit at Y 0, 20 and 40, and listHeight becomes 60. The section keeps its
    /// layout Y and is sized to its rows plus its title label, and its bottom becomes the starting
    /// totalHeight.
    /// </summary>
    private void SetBaseProperty(ItemBase item)
    {
        UECanvas proFrame = basePropertyCvs.GetUI("cvs_ProFrame") as UECanvas;
        proFrame.RemoveAllChildren(true);
        EquipItem eqi = item as EquipItem;
        List<ItemBase.BaseProperty> bPList = eqi.getTips().basePList;
        float listHeight = proTextCvs.Height;

        for (int i = 0; i < bPList.Count; ++i)
        {
            UECanvas bItem = proTextCvs.Clone() as UECanvas;
            bItem.Visible = true;
            bItem.Y = bItem.Height * i;
            proFrame.AddChild(bItem);
            UELabel proLb = bItem.GetUI("Lab_JBXS1") as UELabel;
            proLb.Text = bPList[i].name + "+" + bPList[i].baseP;
            UELabel proUpLb = bItem.GetUI("Lab_QHSX1") as UELabel;
             // The upgrade value is shown only when both the base and the upgrade amounts are
             // positive.
             if (bPList[i].baseP > 0 && bPList[i].advP > 0)
             {
                 proUpLb.Visible = true;
                 proUpLb.Text = "+" + bPList[i].advP;
             }
             else
             {
                 proUpLb.Visible = false;
             }
            // The list height follows the bottom of the last row, and the section height below is
            // read from it. With no base stats it keeps the template's height.
            listHeight = bItem.Height * i + bItem.Height;

        }

        UELabel basePropertyLb = basePropertyCvs.GetUI("Lab_JBXS") as UELabel;

        basePropertyCvs.setSize(basePropertyCvs.Width, listHeight + basePropertyLb.Height);
        totalHeight = basePropertyCvs.Y + basePropertyCvs.Height;
    }
    private void SetConciseProperty(ItemBase item)
    {
        
        EquipItem eq = item as EquipItem;
        List<string> extraPList = eq.getTips().extraList;
        // An empty list hides the section and returns without changing totalHeight, so the next
        // section takes its place.
        if (extraPList.Count == 0)
        {
            concisePropertyCvs.Visible = false;
            return;
        }
        else
        {
            concisePropertyCvs.Visible = true;
        }
        concisePropertyCvs.Y = totalHeight;
        UECanvas persePropertyCanvas = concisePropertyCvs.GetUI("cvs_xilian1") as UECanvas;
        persePropertyCanvas.RemoveAllChildren(true);
        for (int j = 0; j < extraPList.Count; j++)
        {
            UETextBoxHtml htmlText = conciseHtml.Clone() as UETextBoxHtml;
            if (htmlText != null)
            {
                RichTextHtml richText = new RichTextHtml(htmlText);
                richText.SetHtmlRichText(extraPList[j], string.Empty, string.Empty, string.Empty, false);
            }

            // Lines below maxExtraCountByStar stay enabled and the rest are disabled. Example: a
            // limit of 2 with four lines enables indices 0 and 1 and disables 2 and 3.
            if (j < eq.getTips().maxExtraCountByStar)
            {
                htmlText.Disable = false;
            }
            else
            {
                htmlText.Disable = true;
            }
            // Each line is placed at its own content height times its index, and the inner canvas
            // grows to that line's bottom, so after the loop it ends at the last line.
            htmlText.Y = htmlText.RichTextLayer.ContentHeight * j;
            persePropertyCanvas.setSize(persePropertyCanvas.Width, htmlText.Y + htmlText.RichTextLayer.ContentHeight);
            persePropertyCanvas.AddChild(htmlText);
        }

        UELabel conciseTitle = concisePropertyCvs.GetUI("Lab_XL") as UELabel;

        // Section height is the title plus the line canvas; totalHeight then moves to the
        // section's bottom.
        concisePropertyCvs.setSize(concisePropertyCvs.Width,
            conciseTitle.Height + persePropertyCanvas.Height);
        totalHeight = concisePropertyCvs.Y + concisePropertyCvs.Height;
        
    }

    private void SetMosaicProperty(ItemBase item)
    {
        EquipItem eq = item as EquipItem;
        EquipGem.GemProperty[] mosaicArray = eq.getTips().gemPArray;
        // An empty gem array hides the section and leaves totalHeight as it is.
        if (mosaicArray.Length == 0)
        {
            mosaicPropertyCvs.Visible = false;
            return;
        }
        else
        {
            mosaicPropertyCvs.Visible = true;
        }
        mosaicPropertyCvs.Y = totalHeight;
        UECanvas mosaicCanvas = mosaicPropertyCvs.GetUI("cvs_xiangqian1") as UECanvas;
        mosaicCanvas.RemoveAllChildren(true);
            
        for (int j = 0; j < mosaicArray.Length; j++)
        {
            UECanvas mosaic =  mosaicCvs.Clone() as UECanvas;
            mosaic.Visible = true;
            // A null slot shows the Lab_WKQ1 label in place of a gem name and value; a filled slot
            // shows its name, value and icon.
            if (mosaicArray[j] != null)
            {
                Image Image = MFUICommon.CreateImage(mosaicArray[j].icon, "/Icon/itemMiniIcon/", ".png");
                UELabel mosaicLb = mosaic.GetUI("Lab_XQ1") as UELabel;
                mosaicLb.Visible = true;
                mosaicLb.Text = mosaicArray[j].name + "+" + mosaicArray[j].value;
                mosaic.GetUI("Lab_WKQ1").Visible = false;
                UIImageBox mosaicIconBox = new UIImageBox();
                // The icon is added only when an image was created for the gem's icon name.
                if (mosaicIconBox != null && Image != null)
                {
                    //平镶图标
                    UECanvas mosaicIco = mosaic.GetUI("Cvs_XQiconbox1") as UECanvas;
                    mosaicIco.RemoveAllChildren(true);
                    mosaicIconBox.SetImage(Image, new Rectangle2D(Image.Width, Image.Height));
                    mosaicIco.AddChild(mosaicIconBox);
                }
            }
            else
            {
                mosaic.GetUI("Lab_WKQ1").Visible = true;
                mosaic.GetUI("Lab_XQ1").Visible = false;
            }
            mosaic.Visible = true;
            // Gems fill two columns: even indices at x 0, odd ones one width to the right, with
            // row j/2. Example: five gems fall in rows 0, 0, 1, 1, 2, so the canvas grows to three
            // rows tall.
            if (j % 2 == 0)
            {
                mosaic.X = 0;
            }
            else
            {
                mosaic.X = mosaic.Width;
            }
            mosaic.Y = mosaic.Height*(j/2);
            mosaicCanvas.setSize(mosaicCanvas.Width, mosaic.Y + mosaic.Height);
            mosaicCanvas.AddChild(mosaic);
                
        }
        UELabel mosaicProLb = mosaicPropertyCvs.GetUI("Lab_XQ") as UELabel;

        mosaicPropertyCvs.setSize(mosaicPropertyCvs.Width,
            mosaicProLb.Height + mosaicCanvas.Height);
        totalHeight = mosaicPropertyCvs.Y + mosaicPropertyCvs.Height;
    }

    /// <summary>
    /// Places the not-identified canvas directly under the current totalHeight and sizes everything
    /// to its bottom, with the inner background a fixed 40 shorter. totalHeight itself is not
    /// advanced.
    /// </summary>
    private void SetNotIdentifyHeight()
    {
        concisePropertyCvs.Visible = false;
        mosaicPropertyCvs.Visible = false;
        notIdentifyCvs.Visible = true;
        notIdentifyCvs.Y = totalHeight;
        float height = totalHeight + notIdentifyCvs.Height;
        frameCvs.setSize(frameCvs.Width, height);
        frameBgImg.setSize(frameBgImg.Width, height);
        bgImg.setSize(bgImg.Width, height - 40);
        mRoot.setSize(mRoot.Width, height);
        this.Bounds = new Rectangle2D(mRoot.Bounds);
    }

    //根据鉴定设置高度
    public void SetHeight(int isIdentify)
    {
        UECanvas frameCvs = mRoot.GetUI("Cvs_ZhuangBei") as UECanvas;
        UEImageBox frameBgImg = mRoot.GetUI("Img_BGK") as UEImageBox;
        UEImageBox bgImg = mRoot.GetUI("Img_BG") as UEImageBox;
        // A value of 0 applies fixed sizes that ignore totalHeight; any other value only toggles
        // visibility and leaves the sizes unchanged.
        if (isIdentify == 0)
        {
           
            mRoot.GetUI("Cvs_WJD1").Visible = true;
            frameCvs.setSize(frameCvs.Width, 360);
            frameBgImg.setSize(frameBgImg.Width, 360);
            bgImg.setSize(bgImg.Width, 290);
            mRoot.setSize(mRoot.Width, 360);
            mRoot.GetUI("Cvs_XZ").Visible = false;
            mRoot.GetUI("Cvs_XQ").Visible = false;
            this.Bounds = new Rectangle2D(mRoot.Bounds);
        }
        else
        {
            mRoot.GetUI("Cvs_WJD1").Visible = false; 
            mRoot.GetUI("Cvs_XZ").Visible = true;
            mRoot.GetUI("Cvs_XQ").Visible = true;
        }
       
    }

    //是否是角色身上
    public void SetIsCharacterEquip(bool flag)
    {
        // SetEquipInfo resets this to false on each call, so a caller showing a worn item sets it
        // afterwards.
        mRoot.GetUI("xx_yzb").Visible = flag;
    }

    /// <summary>
    /// Clamps h to the screen height and sizes each layer so its bottom reaches h from its own Y.
    /// Example: h 900 on a 720 screen becomes 720, and a frame at Y 10 gets height 710. The root
    /// takes w and the clamped h.
    /// </summary>
    public void SetBGSize(float w, float h)
    {
        UECanvas frameCvs = mRoot.GetUI("Cvs_ZhuangBei") as UECanvas;
        UEImageBox frameBgImg = mRoot.GetUI("Img_BGK") as UEImageBox;
        UEImageBox bgImg = mRoot.GetUI("Img_BG") as UEImageBox;
        if (h > MFUISystem.UIStage.SCREEN_HEIGHT)
        {
            h = MFUISystem.UIStage.SCREEN_HEIGHT;
        }
        frameCvs.setSize(frameCvs.Width, h - frameCvs.Y);
        frameBgImg.setSize(frameBgImg.Width, h - frameBgImg.Y);
        bgImg.setSize(bgImg.Width, h - bgImg.Y);
        mRoot.setSize(w, h);
        this.Bounds = new Rectangle2D(mRoot.Bounds);
    }

    public void SetBGSize(int offset)
    {
    }

    /// <summary>
    /// The outer background takes totalHeight, the inner background extends to the outer one's
    /// bottom, and the frame and root take that height. The root's width comes from the frame.
    /// </summary>
    public void SetIdentifyHeight()
    {
        frameBgImg.setSize(frameBgImg.Width, totalHeight);
        bgImg.setSize(bgImg.Width, frameBgImg.Y + frameBgImg.Height);
        frameCvs.setSize(frameCvs.Width, bgImg.Height);
        mRoot.setSize(frameCvs.Width, frameCvs.Height);
        this.Bounds = new Rectangle2D(mRoot.Bounds);
    }

    /// <summary>
    /// Depends on mIsIdentify and totalHeight from the last SetEquipInfo call. Identified items
    /// keep the inner background and extend the frame 60 below its bottom with a button or 20
    /// without. Example: background at Y 10 with height 400 and a button gives 470. Not-identified
    /// items with a button add 70 to the frame and root; without one they fall back to
    /// SetNotIdentifyHeight.
    /// </summary>
    public void SetBtnHeight(bool isBtn)
    {
        if (mIsIdentify == 1)
        {
            float f = 0;
            if (isBtn)
            {
                f = 60;
            }
            else
            {
                f = 20;
            }
            bgImg.setSize(bgImg.Width, bgImg.Height);
            frameBgImg.setSize(frameBgImg.Width, bgImg.Y + bgImg.Height + f);
            frameCvs.setSize(frameCvs.Width, bgImg.Y + bgImg.Height + f);
            mRoot.setSize(frameCvs.Width, frameCvs.Height);
            this.Bounds = new Rectangle2D(mRoot.Bounds);
        }
        else
        {
            if (isBtn)
            {
                float height = totalHeight + notIdentifyCvs.Height;
                frameCvs.setSize(frameCvs.Width, height + 70);
                frameBgImg.setSize(frameBgImg.Width, height +70);
                bgImg.setSize(bgImg.Width, height);
                mRoot.setSize(mRoot.Width, height + 70);
                this.Bounds = new Rectangle2D(mRoot.Bounds);
            }
            else
            {
                SetNotIdentifyHeight();
            }
           
        }

    }

}
