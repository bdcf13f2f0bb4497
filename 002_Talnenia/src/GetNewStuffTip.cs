/*
 * Shows a pop-up tip for a newly gained title, skill or equipment piece, or for a combat-power
 * hint. All four kinds come from one layout, and each kind has its own canvas. The constructor
 * loads the layout and caches its widgets. A caller then picks one Open method, which fills that
 * kind's canvas and rebinds the shared OK button's text, click handler and UserData. It also
 * records TipType and targetData, adds the tip to the inventory system's equip-recommend helper,
 * and plays the grow animation. The click handlers read back that UserData, open the linked panel
 * or system, and remove the tip from the helper; Hide shrinks it and then removes it from the
 * main-city HUD.
 */
using System;
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Layout;
using CommonUI.Cell.Game;
using static RichTextHtml;
using CommonUI.UI;
using Talnenia.Net;
using CommonUI.Editor;
using CommonUI.Display;
using UnityEngine;

public class GetNewStuffTip : MFActionUI
{
    /// <summary>
    /// Layout loaded once per instance in LoadFile; every widget name looked up in FindCompment and
    /// the Open methods is cast with "as" and used without a null check, so the layout must contain
    /// them.
    /// </summary>
    private const string FILEPATH = "/ui_edit/xml/zhuUInew/piaochuang.xml.gui.xml";
    /// <summary>
    /// Root of the loaded layout; Show and Hide animate its scale to grow and shrink the whole tip.
    /// </summary>
    private UERoot mRoot;

    /// <summary>
    /// One canvas per tip kind; FindCompment hides all four and each Open method makes only its own
    /// canvas visible.
    /// </summary>
    private UECanvas skillCanvas;
    private UECanvas equipCanvas;
    private UECanvas strongerCanvas;
    private UECanvas titleCanvas;

    private UETextButton btnOk;
    private UETextButton btnClose;
    private UETextBoxHtml labelTitle;

    /// <summary>
    /// Set by each Open method to the kind of tip it filled in.
    /// </summary>
    public GetNewStuffTipHelper.NewStuffTipType TipType
    {
        get;
        private set;
    }

    //targetData是开启界面数据
    public UIData targetData
    {
        // Each Open method fills this from the open-function cell it targets, or leaves
        // default(UIData) when that cell is not found.
        get;
        private set;
    }
    //data是获得的奖励数据
    public object data
    {
        // Only OpenEquipInfo sets this, to the item's packIndex; OpenStronger's parameter of the
        // same name shadows it and leaves it unchanged.
        get;
        private set;
    }

    /// <summary>
    /// LoadFile must run first, because FindCompment looks its widgets up in mRoot.
    /// </summary>
    public GetNewStuffTip()
    {
        LoadFile();
        FindCompment();
    }

    void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile(FILEPATH);
        AddChild(mRoot);
        // Bounds copy the root's size before FindCompment moves the root, so the tip's own area
        // keeps the layout's dimensions.
        Bounds = new Rectangle2D(mRoot.Bounds);
        TouchPassHere = true;
        mRoot.TouchPassHere = true;
    }

    void FindCompment()
    {
        UECanvas bg = mRoot.GetUI("Cvs_getnew") as UECanvas;
        // Moves the background so its lower-right corner sits at mRoot's origin, then shifts mRoot
        // back by the same amount; e.g. a 300×200 background ends at (-300,-200) inside mRoot and
        // mRoot at (300,200), so in the tip's space the background still spans (0,0) to (300,200).
        bg.X = -bg.Width;
        bg.Y = -bg.Height;
        mRoot.X = -bg.X;
        mRoot.Y = -bg.Y;

        skillCanvas = mRoot.GetUI("cvs_jineng") as UECanvas;
        equipCanvas = mRoot.GetUI("cvs_zhuangbei") as UECanvas;
        strongerCanvas = mRoot.GetUI("cvs_tishengzhanli") as UECanvas;
        titleCanvas = mRoot.GetUI("cvs_chenghao") as UECanvas;

        btnClose = mRoot.GetUI("guanbi") as UETextButton;
        labelTitle = mRoot.GetUI("mingcheng") as UETextBoxHtml;
        btnOk = mRoot.GetUI("Btn_chakan") as UETextButton;

        // The rich-text helper is a shared instance, so it is pointed at labelTitle before
        // writing; the empty font tag leaves the title blank until setTitle runs.
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(labelTitle);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText("<font></font>");
        skillCanvas.Visible = false;
        equipCanvas.Visible = false;
        strongerCanvas.Visible = false;
        titleCanvas.Visible = false;

        // Closing only removes the tip from the equip-recommend helper; it does not call Hide
        // itself.
        btnClose.OnTouchClick = delegate
        {
            GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Remove(this);
        };
    }

    /// <summary>
    /// Re-binds the shared rich-text helper before each write and wraps the text in a font tag at
    /// the box's default size; e.g. "Sword" with size 22 becomes &lt;font
    /// size='22'&gt;Sword&lt;/font&gt;, with the title inserted unescaped.
    /// </summary>
    void setTitle(string title)
    {
        labelTitle.Visible = true;
        RichTextHtml.RichTextHtmlInstents.setUETextBoxHtml(labelTitle);
        RichTextHtml.RichTextHtmlInstents.SetHtmlRichText("<font size='" + labelTitle.DefualtTextSize + "'>" + title + "</font>");
    }

    /// <summary>
    /// Builds the title sprite from the title's cpjName folder; the button label is promptButton
    /// entry 4, or "LookUp" when that dictionary is missing.
    /// </summary>
    public void OpenTitleInfo(string title,TitleInfo info)
    {
        setTitle(title);
        UEImageBox titleBox = titleCanvas.GetUI("Img_chenghao") as UEImageBox;
        TitleDesc titleDesc = RoleDataManager.getInstance().getPlayer().titleData.GetTitleDesc(info.id);
        CSpriteMeta sprite = MFUICommon.CreateCSpriteMeta(titleDesc.cpjName, "/static/chenghao/" + titleDesc.cpjName + "/output/", titleDesc.cpjName);
        titleBox.Layout.InitFromSprite(UILayoutStyle.Style.Style_Align_Fill, sprite);
        ADictionary<int, string> langMapText = ItemManager.getInstance.gameDictMap.getValue("promptButton", "gameDictMap1");
        btnOk.SetButtonText(langMapText != null ? langMapText.getValue(4, "gameDictMap2") : "LookUp");
        btnOk.OnTouchClick = OnBtnTitleClick;
        // Stored boxed here and cast back with (int) in OnBtnTitleClick.
        btnOk.UserData = info.id;
        titleCanvas.Visible = true;
        TipType = GetNewStuffTipHelper.NewStuffTipType.Title;
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Add(this);
        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = regionUISystem.GetCell("tab_title");
        targetData = cell != null ? MFUIMgr.GetUIData((uint)cell.openFunTarget) : default(UIData);
        Show();
    }

    private void OnBtnTitleClick(DisplayNode sender)
    {
        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = regionUISystem.GetCell("tab_title");
        // The tab_title system is opened first so the character panel exists when it is fetched
        // just below; the stored title is then selected in it.
        regionUISystem.OpenSys(cell);
        MFUICharacterGroupNew propretyPanel = MFUIMgr.GetMFUI(MFUIConstant.UI_ID_Character_Group_New) as MFUICharacterGroupNew;
        if (propretyPanel != null)
        {
            UETextButton titleBtn = sender as UETextButton;
            if (titleBtn != null)
                propretyPanel.SelectTitle((int)titleBtn.UserData);
        }
        // The tip is removed whether or not the panel or the button was found.
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Remove(this);
    }

    /// <summary>
    /// Lays a fixed frame image into the icon canvas and adds an MFSkill on top only when tipsIcon
    /// is non-empty. The name is colored by treating skillQuality as an item level, and a null name
    /// shows as empty.
    /// </summary>
    public void OpenSkillInfo(string title,GetNewStuffTipHelper.NewSkillInfo skillInfo)
    {
        setTitle(title);
        UECanvas icon = skillCanvas.GetUI("Cvs_skill") as UECanvas;
        UELabel nameText = skillCanvas.GetUI("Txt_jinengmincheng") as UELabel;
        UELabel typeText = skillCanvas.GetUI("Txt_jinengleixing") as UELabel;
        nameText.Text = string.Empty;
        typeText.Text = string.Empty;

        string uiRoot = UIEditor.Instance.GetRoot();
        string imagePath = uiRoot + "/dynamic/jineng/img_skillframe_00.png";
        ImageLoader imgLoader = new ImageLoader("img_skillframe_00");
        Image image = imgLoader.GetImage(imagePath);
        icon.Layout.SetImage(image, UILayoutStyle.Style.Style_Align_Small, 0);

        if (!string.IsNullOrEmpty(skillInfo.tipsIcon))
        {
            icon.AddChild(new MFSkill(skillInfo.tipsIcon, skillInfo.skillQuality));
        }
        nameText.SetTextColor(TextConstant.GetColorByItemLv((byte)skillInfo.skillQuality));
        nameText.Text = skillInfo.tipsName == null ? string.Empty : skillInfo.tipsName;

        // The type label stays empty when the skillType dictionary is missing.
        ADictionary<int, string> langMapText = ItemManager.getInstance.gameDictMap.getValue("skillType", "gameDict1");
        if (langMapText != null)
        {
            typeText.Text = langMapText.getValue(skillInfo.skillType, "gameDict2");
        }
        ADictionary<int, string> langMapText2 = ItemManager.getInstance.gameDictMap.getValue("promptButton", "gameDictMap1");
        // Button label is promptButton entry 5, or "Learn"; UserData carries the skill id for
        // OnBtnSkillClick.
        btnOk.SetButtonText(langMapText2 != null ? langMapText2.getValue(5, "gameDictMap2") : "Learn");
        btnOk.OnTouchClick = OnBtnSkillClick;
        btnOk.UserData = skillInfo.skillId;

        TipType = GetNewStuffTipHelper.NewStuffTipType.Skill;
        skillCanvas.Visible = true;
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Add(this);
        RegionUISystem regionUISysytem = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = regionUISysytem.GetCell("tab_skillTree");
        targetData = cell != null ? MFUIMgr.GetUIData((uint)cell.openFunTarget) : default(UIData);
        Show();
    }

    private void OnBtnSkillClick(DisplayNode sender)
    {
        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = regionUISystem.GetCell("tab_skillTree");
        regionUISystem.OpenSys(cell);
        // The skill panel is fetched after the tab_skillTree system has been opened, then shown
        // the skill id that OpenSkillInfo stored in the button.
        MFUISkillGroupPanel skillPanel = MFUIMgr.GetMFUI(MFUIConstant.UI_ID_SkillPanel) as MFUISkillGroupPanel;
        UETextButton btn = sender as UETextButton;
        if (skillPanel != null)
        {
            skillPanel.LookSkill((int)btn.UserData);
        }

        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Remove(this);
    }

    /// <summary>
    /// With a null packItem, or an item that is not an EquipItem, the canvas is still shown with an
    /// empty name. The button then keeps whatever text, handler and UserData it already had.
    /// </summary>
    public void OpenEquipInfo(string title, PackItem packItem)
    {
        setTitle(title);
        UECanvas holderCanvas = equipCanvas.GetUI("Cvs_item1") as UECanvas;
        UELabel nameText = equipCanvas.GetUI("Txt_zhuangbeimingcheng") as UELabel;
        UELabel fightText = equipCanvas.GetUI("Txt_zhandouli") as UELabel;
        nameText.Text = string.Empty;

        if (packItem != null)
        {
            data = packItem.packIndex;
            EquipItem itemBase = ItemManager.getInstance.getItem(packItem.itemData) as EquipItem;
            if (itemBase != null)
            {
                MFItem item = new MFItem(itemBase);
                item.SetIsShowNum(false);
                holderCanvas.AddChild(item);
                nameText.SetTextColor(TextConstant.GetColorByItemLv((byte)itemBase.getItemColor()));
                nameText.Text = itemBase.getItemNameLang();
                // Appends the power to whatever the label already reads; e.g. a label reading "X"
                // with power 1200 becomes "X1200".
                fightText.Text = fightText.Text + itemBase.getPower();
                btnOk.UserData = packItem;

                ADictionary<int, string> langMapText = ItemManager.getInstance.gameDictMap.getValue("promptButton", "gameDictMap1");
                // An identify value of 0 gets the Identify button (entry 7, fallback "Identify");
                // any other value gets Equip (entry 6, fallback "Equip").
                if (itemBase.getIdentify() == 0)
                {
                    btnOk.SetButtonText(langMapText != null ? langMapText.getValue(7, "gameDictMap2") : "Identify");
                    btnOk.OnTouchClick = OnIdentifyEquipBtnClick;
                }
                else
                {
                    btnOk.SetButtonText(langMapText != null ? langMapText.getValue(6, "gameDictMap2") : "Equip");
                    btnOk.OnTouchClick = OnEquipBtnClick;
                }
            }
        }
        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        OpenFunCsvCell cell = regionUISystem.GetCell("tab_roleBag");
        targetData = cell != null ? MFUIMgr.GetUIData((uint)cell.openFunTarget) : default(UIData);

        equipCanvas.Visible = true;
        TipType = GetNewStuffTipHelper.NewStuffTipType.Equip;
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Add(this);
        Show();
    }

    /// <summary>
    /// Opens the bag system, finds this item id's component in the character panel, and invokes the
    /// click handler of its first MFItem child, so identifying is left to that item's own handler.
    /// </summary>
    private void OnIdentifyEquipBtnClick(DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;
        PackItem packItem = btn.UserData as PackItem;
        if (packItem != null)
        {
            EquipItem itemBase = ItemManager.getInstance.getItem(packItem.itemData) as EquipItem;
            RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
            OpenFunCsvCell cell = regionUISystem.GetCell("tab_roleBag");
            regionUISystem.OpenSys(cell);
            MFUICharacterGroupNew roleInfoPanel = MFUIMgr.GetMFUI(MFUIConstant.UI_ID_Character_Group_New) as MFUICharacterGroupNew;
            if (roleInfoPanel != null)
            {
                UICompment compoment = roleInfoPanel.GetItemComponent(itemBase.getItemId());
                if (compoment != null)
                {
                    foreach (DisplayNode node in compoment.GetChildren())
                    {
                        if (node is MFItem)
                        {
                            if (node.OnTouchClick != null)
                                node.OnTouchClick(node);
                            // Stops at the first MFItem child even when it has no click handler.
                            break;
                        }
                    }
                }
            }
        }

        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Remove(this);
    }

    public void OnEquipBtnClick(DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;
        PackItem packItem = btn.UserData as PackItem;
        if (packItem != null)
        {
            EquipItem itemBase = ItemManager.getInstance.getItem(packItem.itemData) as EquipItem;

            if (itemBase != null)
            {
                // Items with profession 0 are allowed for any profession. Otherwise a mismatch
                // with the player's profession shows a prompt and opens nothing, and the tip is
                // still removed below.
                if (itemBase.getEquipProf() != RoleDataManager.getInstance().characterInfo.prof && itemBase.getEquipProf() != 0)
                {
                    HerosPrompt.Prompt(new Message(60300027, null));
                }
                else
                {
                    RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
                    OpenFunCsvCell cell = regionUISystem.GetCell("tab_roleBag");
                    regionUISystem.OpenSys(cell);
                    MFUICharacterGroupNew roleInfoPanel = MFUIMgr.GetMFUI(MFUIConstant.UI_ID_Character_Group_New) as MFUICharacterGroupNew;
                    if (roleInfoPanel != null)
                    {
                        UICompment compoment = roleInfoPanel.GetItemComponent(itemBase.getItemId());
                        if (compoment != null)
                        {
                            foreach (DisplayNode node in compoment.GetChildren())
                            {
                                if (node is MFItem)
                                {
                                    if (node.OnTouchClick != null)
                                        node.OnTouchClick(node);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Remove(this);
    }

    /// <summary>
    /// The button's UserData is set only when the game-help cell exists, as that cell's
    /// open-function target boxed as a uint, and the icon is taken from the same cell.
    /// </summary>
    public void OpenStronger(string title,GetNewStuffTipHelper.NewStrongerInfo data)
    {
        setTitle(title);
        UEImageBox targetIcon = strongerCanvas.GetUI("targetIcon") as UEImageBox;
        UELabel nameText = strongerCanvas.GetUI("Txt_mingcheng") as UELabel;
        UELabel percentText = strongerCanvas.GetUI("Txt_percent") as UELabel;
        nameText.Text = string.Empty;
        RegionUISystem regionUISystem = GameSystem.GetGameSystem<RegionUISystem>();
        if (regionUISystem != null)
        {
            OpenFunCsvCell cell = regionUISystem.GetCell(data.GameHelp.gameHelpOpenFun);
            if (cell != null)
            {
                btnOk.UserData = (uint)cell.openFunTarget;
                initZhuUIIcon(cell.openFunIcon, targetIcon, 1);
            }
            targetData = cell != null ? MFUIMgr.GetUIData((uint)cell.openFunTarget) : default(UIData);
        }

        OpenFunCsv openFun = ItemManager.getInstance.openFunMap.getValue(data.GameHelp.gameHelpOpenFun, "openFunMap");
        if (openFun != null)
        {
            nameText.Text = ItemManager.getInstance.getLanguageText(openFun.openFunName);
        }
        else
        {
            // Used when the open-function table has no entry for the game-help id.
            nameText.Text = "Unknown";
        }
        // Percent is scaled to a whole percentage, floored and clamped; e.g. 0.456 becomes 45 and
        // 1.3 becomes 100, appended to the label's existing text.
        percentText.Text = percentText.Text + Mathf.Clamp(Mathf.FloorToInt(data.Percent * 100), 0, 100) + "%";
        ADictionary<int, string> langMapText = ItemManager.getInstance.gameDictMap.getValue("promptButton", "gameDictMap1");
        // Button label is promptButton entry 8, or "Go" when the dictionary is missing.
        btnOk.SetButtonText(langMapText != null ? langMapText.getValue(8, "gameDictMap2") : "Go");
        btnOk.OnTouchClick = OnBtnStrongerClick;
        strongerCanvas.Visible = true;
        TipType = GetNewStuffTipHelper.NewStuffTipType.Stronger;
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Add(this);
        Show();
    }

    private void OnBtnStrongerClick(DisplayNode sender)
    {
        UETextButton targetBtn = sender as UETextButton;
        // UserData is null when OpenStronger found no cell and no earlier value was left, and then
        // the click only removes the tip.
        if (targetBtn.UserData != null)
        {
            uint openFunID = (uint)targetBtn.UserData;
            MFUIMgr.OpenUIPanel(openFunID);
        }
        GameSystem.GetInstance().GetInventorySystem().GetEquipRecommondHelper().Remove(this);
    }

    /// <summary>
    /// Grows mRoot from 0.1 to full size over 0.4 s; the tip is enabled and the scale snapped to
    /// 0.1 only when mRoot.HasAction reports the action absent.
    /// </summary>
    public override void Show()
    {
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1f;
        scale.ScaleY = 1f;
        scale.Duration = 0.4f;
        scale.TransitionsType = 6;
        if (!mRoot.HasAction(scale))
        {
            Enable = true;
            mRoot.ScaleX = mRoot.ScaleY = 0.1f;
            mRoot.AddAction(scale);
        }
    }

    /// <summary>
    /// Does nothing once disposed; otherwise disables the tip and shrinks mRoot from 1 to 0.1 over
    /// 0.3 s, with HideCallBack run when the action finishes.
    /// </summary>
    public override void Hide()
    {
        if (!IsDispose)
        {
            ScaleAction scale = new ScaleAction();
            scale.ScaleX = 0.1f;
            scale.ScaleY = 0.1f;
            scale.Duration = 0.3f;
            scale.TransitionsType = 5;
            scale.ActionFinishCallBack = HideCallBack;
            if (!mRoot.HasAction(scale))
            {
                Enable = false;
                mRoot.ScaleX = mRoot.ScaleY = 1f;
                mRoot.AddAction(scale);
            }
        }
    }

    protected override void HideCallBack(IActionCompment sender)
    {
        // Removes this tip from the main-city HUD before the base callback runs.
        MFUIMainCityHUD.Instance.RemoveRCTip(this);
        base.HideCallBack(sender);
    }

    /// <summary>
    /// An empty icon name leaves the image box as it is; otherwise its children are cleared and its
    /// layout replaced with a centered image from the static icon folder.
    /// </summary>
    private void initZhuUIIcon(String pngname, UEImageBox img, int indexanim)
    {
        if (string.IsNullOrEmpty(pngname))
        {
            return;
        }
        img.RemoveAllChildren();
        Image image = MFUICommon.CreateImage(pngname, "/static/zhuUI/icon/", ".png");
        UILayout layout = new UILayout(UILayoutStyle.Style.Style_Align_Center);
        layout.InitFromImage(UILayoutStyle.Style.Style_Align_Center, image);
        img.Layout = layout;
    }

    /// <summary>
    /// Clears the cached widget references before base disposal.
    /// </summary>
    public override void Dispose()
    {
        mRoot = null;
        skillCanvas = null;
        equipCanvas = null;
        strongerCanvas = null;
        titleCanvas = null;
        btnClose = null;
        labelTitle = null;
        base.Dispose();
    }
}
