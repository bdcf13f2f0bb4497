/*
 * Fills six equipment slots on a role canvas with each equipped item's strengthen level, star row,
 * name, item icon and reminder badge, and passes slot clicks on to the controlling strengthen
 * panel. Init must run first: it stores the canvas and controller, looks up the six reminder
 * images, wires the slot toggles, then calls UpdateCharacterInfo. That call hides every badge and
 * redraws each equipped item through SetEquipmentIcon and ShowEquipmentInfo. The public flags
 * isStrengthen, isInlay and isPromote choose which system checks may show a slot's badge, and star
 * canvases cloned while drawing are kept in mStarCasList for Uninit to dispose.
 */
using Talnenia.Net;
using CommonLang;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Gemo;
using CommonUI.Action;
using System.Collections.Generic;
public class MFUIEquipRoleInfoPanel : MFUIFormBase {

    private const int GREEN_FRAME = 10;
    private const float mBigNum = 99999;
    /// <summary>
    /// Added to the slot location to give the level label its UserTag, so slot 3's label gets 23
    /// and label tags (21 to 26) never collide with slot tags (1 to 6).
    /// </summary>
    private const int ID_OFFSET = 20;
    private const float X_OFFSET = 8f;
    private const float Y_OFFSET = 8f;
    /// <summary>
    /// ClickEquip walks indices 1 to EQUIP_NUM, which must match the toggle names choose1 to
    /// choose6.
    /// </summary>
    private const int EQUIP_NUM = 6;
    private const string EQUIP_FILE_PATH = "";
    private const string MESSAGE_UPDATE_ROLE_INFO = "MessageUpdateRoleInfo";
    private const string MESSAGE_SET_SELECT_EQUIP = "MessageSetSelectEquip";
    public const string MessageSetDefaultIcon = "MessageSetDefaultIcon";
    public const string MessageClickIcon = "MessageClickIcon";

    public bool isInlay = false;
    public bool isBaptize = false;
    public bool isPromote = false;
    public bool isInherit = false;

    UECanvas mRoleCanvas;

    private Dictionary<byte, string> m_gemIcon = new Dictionary<byte, string>();

    private UICompment btnHand;
    private UICompment btnRing;
    private float mFrameX = mBigNum;
    private float mFrameY = mBigNum;

    public byte curEquipmentLoc = 1;
    /// <summary>
    /// Defaults to true, so the strengthen badge check runs unless turned off, while the other
    /// checks start disabled.
    /// </summary>
    public bool isStrengthen = true;
    UEImageBox remindImageBox1;
    UEImageBox remindImageBox2;
    UEImageBox remindImageBox3;
    UEImageBox remindImageBox4;
    UEImageBox remindImageBox5;
    UEImageBox remindImageBox6;

    /// <summary>
    /// Holds the template copy and every per-star clone made by SetStar so CleanCloneStar can
    /// detach and dispose them.
    /// </summary>
    List<UECanvas> mStarCasList = new List<UECanvas>();

    MFUIStrengthenlPanel mControlPanel;
    public void Init(UECanvas roleCanvas, MFUIStrengthenlPanel controlPanel) {
        mRoleCanvas = roleCanvas;
        mControlPanel = controlPanel;
        // The reminder images must be fetched before UpdateCharacterInfo, because HideRemind sets
        // each of them.
        InitRemind();
        InitEquipmentClick();
        btnHand = mRoleCanvas.GetUI("wuqi") as UECanvas;
        btnRing = mRoleCanvas.GetUI("jiezhi") as UECanvas;
        UpdateCharacterInfo();
        InitWeapon();
    }

    private void InitRemind() {
        remindImageBox1 = mRoleCanvas.GetUI("Img_tixing1") as UEImageBox;
        remindImageBox2 = mRoleCanvas.GetUI("Img_tixing2") as UEImageBox;
        remindImageBox3 = mRoleCanvas.GetUI("Img_tixing3") as UEImageBox;
        remindImageBox4 = mRoleCanvas.GetUI("Img_tixing4") as UEImageBox;
        remindImageBox5 = mRoleCanvas.GetUI("Img_tixing5") as UEImageBox;
        remindImageBox6 = mRoleCanvas.GetUI("Img_tixing6") as UEImageBox;
    }

    void InitWeapon() {

    }

    /// <summary>
    /// Every toggle starts out flipping its own selection on touch. ShowEquipmentInfo later
    /// replaces this handler with ClickEquipment for slots that hold an item, so only empty slots
    /// keep the flip behaviour.
    /// </summary>
    void InitEquipmentClick() {
        mRoleCanvas.GetUI("choose1").OnTouchBegin = CancelSelectedEfffect;
        mRoleCanvas.GetUI("choose2").OnTouchBegin = CancelSelectedEfffect;
        mRoleCanvas.GetUI("choose3").OnTouchBegin = CancelSelectedEfffect;
        mRoleCanvas.GetUI("choose4").OnTouchBegin = CancelSelectedEfffect;
        mRoleCanvas.GetUI("choose5").OnTouchBegin = CancelSelectedEfffect;
        mRoleCanvas.GetUI("choose6").OnTouchBegin = CancelSelectedEfffect;
    }

    void CleanCloneStar() {
        for (int i = 0; i < mStarCasList.Count; i++) {
            mStarCasList[i].RemoveFromParent(false);
            mStarCasList[i].Dispose();
        }
    }

    /// <summary>
    /// Copies the Cvs_xing1 template before the frame's children are removed, then lays out max
    /// copies left to right at Width * i, filling Img_xing1 on the first cur. For example, cur 2
    /// and max 5 gives stars at x 0, W, 2W, 3W and 4W with the first two filled. If max is 0 or
    /// less, it returns and leaves the frame as it was.
    /// </summary>
    void SetStar(UECanvas starFrameCvs,int cur,int max) {
        if(max <= 0) {
            return;
        }
        UECanvas star = starFrameCvs.GetUI("Cvs_xing1").Clone() as UECanvas;
        mStarCasList.Add(star);
        starFrameCvs.RemoveAllChildren(true);
        for (int i = 0; i < max; i++) {
            
            UECanvas temp = star.Clone() as UECanvas;
            mStarCasList.Add(temp);
            temp.GetUI("Img_xing1").Visible = i < cur;
            temp.Visible = true;
            temp.X = temp.Width * i;
            starFrameCvs.AddChild(temp);
        }
    }
    /// <summary>
    /// Empties the gem icon map, then detaches and disposes every tracked star clone.
    /// </summary>
    public void Uninit() {
        m_gemIcon.Clear();
        CleanCloneStar();
    }

    /// <summary>
    /// Forwards the ID to the controller first, then clears IsSelect on all six toggles and sets it
    /// only on the one whose index equals ID. An ID outside 1 to 6 leaves every toggle deselected.
    /// </summary>
    public void ClickEquip(int ID) {
        mControlPanel.ClickEquip(ID);
        for(int i = 1; i < EQUIP_NUM + 1; i++) {
            UEToggleButton temp = (UEToggleButton)mRoleCanvas.GetUI("choose" + i);
            temp.IsSelect = false;
            EquipItem ei = temp.UserData as EquipItem;
            if (ID == i) {
                temp.IsSelect = true;
            }
        }
    }

    public void ClickEquipment(DisplayNode sender) {

        // ShowEquipmentInfo stores equipLoc in UserTag on both the toggle and the equip canvas, so
        // a touch on either one resolves to the same slot.
        int ID = (sender as UICompment).UserTag;
        ClickEquip(ID);
    }

    void CancelSelectedEfffect(DisplayNode sender) {
        UEToggleButton temp = sender as UEToggleButton;
        temp.IsSelect = !temp.IsSelect;
    }

    public void Update() {

    }

    /// <summary>
    /// Updates the character info.
    /// </summary>

    public void UpdateCharacterInfo() {

        CharacterInitInfoNotify info = GameData.Instance.m_Data_CharacterInfo;

        int combEffect = GameData.Instance.m_Data_CharacterInfo.ability.combatEffect;

        // ShowEquipmentInfo only ever makes badges visible, so hiding them all first clears badges
        // left over from the previous pass.
        HideRemind();

        SetEquipmentIcon();
        
        
    }

    void SetEquipmentIcon() {
        RoleDataManager roleMng = RoleDataManager.getInstance();
        CharacterEquipmentNotify equipment = GameData.Instance.m_Data_Equip;
        foreach (ItemBase temp in RoleDataManager.getInstance().GetEquipData().Values)
        {
            EquipItem equipItem = (EquipItem)temp;
            string path = string.Empty;
            int equipLoc = equipItem.getEquipPlace();
            // Maps the item's equip place to its toggle, level label and badge. Places 3, 4 and 5
            // use labels qianghuaDJ5, qianghuaDJ3 and qianghuaDJ4, and any place outside 1 to 6 is
            // not drawn.
            switch (equipLoc) {
                case 4:
                    ShowEquipmentInfo(equipItem, "qianghuaDJ3", "choose4", remindImageBox4, path, equipLoc);
                    break;
                case 2:
                    ShowEquipmentInfo(equipItem, "qianghuaDJ2", "choose2", remindImageBox2, path, equipLoc);
                    break;
                case 1:
                    ShowEquipmentInfo(equipItem, "qianghuaDJ1", "choose1", remindImageBox1, path, equipLoc);
                    break;
                case 3:
                    ShowEquipmentInfo(equipItem, "qianghuaDJ5", "choose3", remindImageBox3, path, equipLoc);
                    break;
                case 5:
                    ShowEquipmentInfo(equipItem, "qianghuaDJ4", "choose5", remindImageBox5, path, equipLoc);
                    break;
                case 6:
                    ShowEquipmentInfo(equipItem, "qianghuaDJ6", "choose6", remindImageBox6, path, equipLoc);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// A level below the maximum shows white; a level at or above it shows orange, so 10 of 10 is
    /// orange.
    /// </summary>
    void SetStrenLvlColor(UELabel strenLvlLabel, int lvl, int maxLvl) {
        if (lvl < maxLvl)
            strenLvlLabel.SetTextColor(TextConstant.COLOR_WHITE);
        else
            strenLvlLabel.SetTextColor(TextConstant.COLOR_ORANGE);
    }

    /// <summary>
    /// 设置装备icon栏的显示。不带图集名的装备装备图标的图片路径。
    /// equipmentInfo: 装备数据
    /// labelName: 更新Label的名字
    /// filePath: 装备图标的图片路径
    /// </summary>

    void ShowEquipmentInfo(EquipItem equipmentInfo, string labelName, string equipmentName, UEImageBox remindImageBox, string filePath, int equipLoc) {

        EquipItem.EquipStrenUI _EquipStrenUI = equipmentInfo.getEquipStrenUI();

        UEToggleButton equipment = (UEToggleButton)mRoleCanvas.GetUI(equipmentName);
        equipment.UserTag = equipLoc;
        equipment.UserData = equipmentInfo;
        equipment.OnTouchBegin = ClickEquipment;

        UELabel strenLvlLabel = (UELabel)mRoleCanvas.GetUI(labelName);
        strenLvlLabel.UserTag = equipLoc + ID_OFFSET;
        equipment.UserTag = equipLoc;

        int lvl = _EquipStrenUI.level;
        int maxLvl = _EquipStrenUI.maxLevel;
        strenLvlLabel.Text = "Lv." + lvl;
        strenLvlLabel.Visible = true;
        SetStrenLvlColor(strenLvlLabel, lvl, maxLvl);

        // The other slot widgets (mask, Cvs_xingji, name, equip, icon, qianghuaDJ) are all found
        // under the level label's parent, so the label must be a direct child of the slot frame.
        UECanvas iconFrame = strenLvlLabel.Parent as UECanvas;
        iconFrame.GetUI("mask").Visible = false;
        UECanvas starFrame = iconFrame.GetUI("Cvs_xingji") as UECanvas;

        EquipItem.EquipTips equipTips = equipmentInfo.getTips();
        SetStar(starFrame,equipTips.equipStar,equipTips.equipStarMax);

        UELabel itemName = iconFrame.GetUI("name") as UELabel;

        itemName.Text = equipmentInfo.getItemNameLang();
        itemName.SetTextColor(TextConstant.GetColorByItemLv((byte)equipmentInfo.getItemColor()));

        UECanvas equipCvs = iconFrame.GetUI("equip") as UECanvas;
        MFItem equip = new MFItem(equipmentInfo);
        equip.Enable = false;
        // Old children are removed before the new MFItem is added, so repeated refreshes leave
        // exactly one item in the slot.
        equipCvs.RemoveAllChildren(true);
        equipCvs.AddChild(equip);
        equipCvs.UserTag = equipLoc;
        equipCvs.OnTouchBegin = ClickEquipment;
        iconFrame.GetUI("icon").Visible = false;
        UELabel qianghuaDJBtn = iconFrame.GetUI("qianghuaDJ") as UELabel;
        // The badge checks only ever switch the badge on. It shows if any enabled check passes and
        // stays hidden if none does, because HideRemind ran first.
        if (isStrengthen) {
            StrengthenSystem sys = GameSystem.GetInstance().GetStrengthenSystem();
            if (sys.CheckStrengthen(equipLoc)) {
                remindImageBox.Visible = true;
            }
        }
        if (isInlay) {
            GemSystem sys = GameSystem.GetInstance().GetGemSystem();
            if (sys.CheckPrompt(equipLoc)) {
                remindImageBox.Visible = true;
            }
        }

        if (isPromote) {
            // 判断是否都有足够装备或者魂晶
			EquipPromoteSystem promoteSys = GameSystem.GetGameSystem<EquipPromoteSystem>();
            EquipItem.EquipStarUI starUI = equipmentInfo.getEquipStarUI();
            // When the required level is above the current one, qianghuaDJ shows that required
            // level and the level label turns red, overriding the colour from SetStrenLvlColor.
            // The material check runs only once the level is met, and in that case the qianghuaDJ
            // text is left unchanged.
            if (starUI.needLevel > starUI.level) {
                qianghuaDJBtn.Text = "/LV." + starUI.needLevel;
                strenLvlLabel.SetTextColor(TextConstant.COLOR_RED);
            } else if (promoteSys.CheckEnoughMaterial(equipmentInfo)) {
                remindImageBox.Visible = true;
            }
        } else {
            // Outside promote mode the qianghuaDJ text is cleared.
            qianghuaDJBtn.Text = string.Empty;
        }
    }

    private void OnClickEquip(DisplayNode sender) {
        MFItem iconCanvas = sender as MFItem;
        MFItemOP.ShowItemInfoBox(iconCanvas.GetItemInfo(), mControlPanel, null, false);
    }

    public void SetDataByLoc() {
        UpdateCharacterInfo();
    }

    public void HideRemind() {
        remindImageBox1.Visible = false;
        remindImageBox2.Visible = false;
        remindImageBox3.Visible = false;
        remindImageBox4.Visible = false;
        remindImageBox5.Visible = false;
        remindImageBox6.Visible = false;
    }
}
