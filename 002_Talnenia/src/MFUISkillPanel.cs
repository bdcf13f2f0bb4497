/*
 * Builds the skill panel from a GUI layout file, fills a grid of skill icons for one talent, and
 * shows the details of the selected skill in one of two modes: UPGRADE, or the other mode, which
 * is handled as awakening. SetSkillList is the entry point. It fills named slot canvases with
 * MFSkill icons and auto-selects one icon through OnClickSkill. OnClickSkill then fills either the
 * upgrade or the awaken detail canvas, depending on the mode stored in mSkillType. The detail
 * views store the skill id in the action buttons' UserTag and the required materials in their
 * UserData. The click handlers read these back, check the materials, and send a skill change
 * request.
 */
using System.Collections.Generic;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
public class MFUISkillPanel : MFUIFormBase
{
    #region Field
    /// <summary>
    /// Passed to SetSkillList to decide whether the current selection survives a refresh.
    /// TALENT_CHANGE resets the selection so that the first slot gets picked. SKILL_CHANGE keeps
    /// mCurSelectId so the same skill is reselected.
    /// </summary>
    public enum SKILLIST_TYPE
    {
        SKILL_CHANGE,
        TALENT_CHANGE,
    }
    /// <summary>
    /// Root of the loaded layout. Every other control is found under it by name in Init.
    /// </summary>
    private UERoot mRoot;

    /// <summary>
    /// Assigned nowhere in this class. Dispose only sets it to null.
    /// </summary>
    private UECanvas mSkill;
    private UECanvas mUpgradeDescCvs;
    private UECanvas mAwakenDescCvs;

    /// <summary>
    /// Mode chosen by SetSkillList. OnClickSkill reads it to pick between the upgrade and awaken
    /// detail views.
    /// </summary>
    private PANEL_SKILL_TYPE mSkillType = PANEL_SKILL_TYPE.UPGRADE;

    /// <summary>
    /// Id of the selected skill, where 0 means no selection. OnClickSkill sets it, and SetSkillList
    /// reads it to reselect the same skill after the list is rebuilt.
    /// </summary>
    public int mCurSelectId = 0;

    //upgrade
    private UECanvas mIconCvs;
    /// <summary>
    /// Labels and text boxes of the upgrade detail canvas. SetUpgradeInfo hides them all and then
    /// shows only the ones that fit the skill's status.
    /// </summary>
    private UELabel mNameLb;
    private UELabel mLvLb;
    private UEImageBox mUpgradeTagImg;
    private UETextBoxHtml mCurDescHtml;

    private UETextBoxHtml mNextDescHtml;
    private UETextBoxHtml mCenterDescHtml;
    private UELabel mCurCombatLb;
    private UELabel mNextCombatLb;
    
    private UELabel mLockCondLb;
    private UELabel mStudyCondLb;
    private UELabel mLockDescLb;
    private UELabel mUpgradeCondLb;
    private UELabel mUpConsumptionLb;
    
    private UECanvas mConsumptionCvs;

    /// <summary>
    /// Upgrade-view action buttons. SetUpgradeInfo copies the skill id into their UserTag, and the
    /// status helpers put a material dictionary into their UserData.
    /// </summary>
    private UETextButton mUpgradeBtn;
    private UETextButton mAllUpgradeBtn;
    private UETextButton mStudyBtn;
    private UELabel mUpgradeTagLb;
    private UELabel mCombatTextLb;
    private UELabel mCoolDownTextLb;
    private UELabel mCoolDownLb;
    /// <summary>
    /// Icons for the current list, in fill order. SetSkillList and Dispose clear it, and
    /// OnClickSkill and LookSkill walk it.
    /// </summary>
    private List<MFSkill> mSkillList = new List<MFSkill>();
    
    //awaken
    private UECanvas mIconCurCvs;
    /// <summary>
    /// Slot that holds the icon for the next colour. mIconCurCvs holds the current one, and
    /// SetAwakenDesc fills both.
    /// </summary>
    private UECanvas mIconNextCvs;
    private UETextBoxHtml mCurEffectDesc;
    private UETextBoxHtml mAwakenEffectDesc;
    private UELabel mAwakenCurCombatLb;
    private UELabel mAwakenNextCombatLb;
    //解锁条件文字描述
    private UELabel mAwakenCondLb;
    //消耗条件文字描述
    private UELabel mConsumptionCondLb;
    //当前条件未满足描述
    private UELabel mAwakenLockCondLb;
    //消耗图标、数量
    private UECanvas mAwakenConsumpCvs;
    /// <summary>
    /// Awaken action button. Its UserData holds the material list that OnClickAwaken turns into a
    /// dictionary.
    /// </summary>
    private UETextButton mAwakenBtn;
    //未学习描述
    private UELabel mCurNoStudyLb;

    /// <summary>
    /// Background behind the detail area. It is hidden only when the awaken view shows the
    /// not-studied label.
    /// </summary>
    private UECanvas mIconBgCvs;

    #endregion

    /// <summary>
    /// Loads the layout right away. All control fields are bound once construction finishes, so
    /// SetSkillList can be called straight after.
    /// </summary>
    public MFUISkillPanel()
    {
        TouchStopHere = false;
        TouchPassHere = true;
        LoadFile();
    }

    /// <summary>
    /// Creates the layout from the file and attaches it as a child. Init must run after mRoot is
    /// set, because every lookup starts from it.
    /// </summary>
    private void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/jinengnew/skill.gui.xml") as UERoot;
        AddChild(mRoot);
        Init();
    }

    /// <summary>
    /// Drops the references to the controls and clears the icon list before the base class disposes
    /// the panel itself.
    /// </summary>
    public override void Dispose()
    {        
        mSkill = null;
        mUpgradeDescCvs = null;
        mAwakenDescCvs = null;
        mCurSelectId = 0;

        mIconCvs = null;
        mNameLb = null;
        mLvLb = null;
        mUpgradeTagImg = null;
        mAllUpgradeBtn = null;

        mCurDescHtml = null;
        mNextDescHtml = null;
        mCenterDescHtml = null;
        mCurCombatLb = null;
        mNextCombatLb = null;

        mLockCondLb = null;
        mStudyCondLb = null;
        mLockDescLb = null;
        mUpgradeCondLb = null;
        mUpConsumptionLb = null;

        mConsumptionCvs = null;

        mUpgradeBtn = null;
        mStudyBtn = null;
        mUpgradeTagLb = null;
        mCombatTextLb = null;

        mIconCurCvs = null;
        mIconNextCvs = null;
        mCurEffectDesc = null;
        mAwakenEffectDesc = null;
        mAwakenCurCombatLb = null;
        mAwakenNextCombatLb = null;

        mAwakenCondLb = null;
        mConsumptionCondLb = null;
        mAwakenLockCondLb = null;
        mAwakenConsumpCvs = null;
        mAwakenBtn = null;

        mCurNoStudyLb = null;

        mIconBgCvs = null;
        mSkillList.Clear();
        base.Dispose();
    }

    public override void UnInit()
    {
        base.UnInit();
    }

    #region Init
    /// <summary>
    /// Finds each control by its layout name and wires the button handlers. The upgrade and awaken
    /// canvases both contain children named "lab_unlockDesc1", "Cvs_resource",
    /// "tbh_skillEffectDesc" and so on, so each lookup starts from its own sub-canvas to get the
    /// right control. The not-studied label and the icon background are looked up from the root.
    /// </summary>
    public override void Init()
    {
        //技能详细信息升级版面：Cvs_skillDesc	技能详细信息觉醒版面：Cvs_colorDesc
        mUpgradeDescCvs = mRoot.GetUI("Cvs_skillDesc") as UECanvas;
        mAwakenDescCvs = mRoot.GetUI("Cvs_colorDesc") as UECanvas;

        mIconCvs = mUpgradeDescCvs.GetUI("Cvs_SkillIcon") as UECanvas;
        mNameLb = mUpgradeDescCvs.GetUI("lab_skillName") as UELabel;
        mLvLb = mUpgradeDescCvs.GetUI("lab_skillLv") as UELabel;

        mCurDescHtml = mUpgradeDescCvs.GetUI("tbh_skillEffectDesc") as UETextBoxHtml;
        mNextDescHtml = mUpgradeDescCvs.GetUI("tbh_upEffectDesc") as UETextBoxHtml;
        mCenterDescHtml = mUpgradeDescCvs.GetUI("tbh_skillEffectDesc1") as UETextBoxHtml;
        mCurCombatLb = mUpgradeDescCvs.GetUI("lab_battlePoint1") as UELabel;
        mNextCombatLb = mUpgradeDescCvs.GetUI("lab_battlePoint2") as UELabel;

        mLockCondLb = mUpgradeDescCvs.GetUI("lab_unlock") as UELabel;
        mStudyCondLb = mUpgradeDescCvs.GetUI("lab_studyConsume") as UELabel;
        mUpgradeTagImg = mUpgradeDescCvs.GetUI("img_bg1") as UEImageBox;
        mLockDescLb = mUpgradeDescCvs.GetUI("lab_unlockDesc1") as UELabel;
        mUpgradeCondLb = mUpgradeDescCvs.GetUI("lab_up") as UELabel;
        mUpConsumptionLb = mUpgradeDescCvs.GetUI("lab_upConsume") as UELabel;

        mUpgradeBtn = mUpgradeDescCvs.GetUI("btn_up") as UETextButton;
        mAllUpgradeBtn = mUpgradeDescCvs.GetUI("btn_up2") as UETextButton;
        mStudyBtn = mUpgradeDescCvs.GetUI("btn_study") as UETextButton;

        mConsumptionCvs = mUpgradeDescCvs.GetUI("Cvs_resource") as UECanvas;

        mUpgradeTagLb = mUpgradeDescCvs.GetUI("lab_shengjixiaoguo") as UELabel;
        mCombatTextLb = mUpgradeDescCvs.GetUI("lab_zhanli4") as UELabel; 
        mCoolDownTextLb = mUpgradeDescCvs.GetUI("Txt_cd") as UELabel;   
        mCoolDownLb = mUpgradeDescCvs.GetUI("Txt_cdnum") as UELabel;    

        mUpgradeBtn.OnTouchClick = OnClickUpgrade;
        mAllUpgradeBtn.OnTouchClick = OnClickAllUpgrade;
        mStudyBtn.OnTouchClick = OnClickStudy;

        //职业特性-技能详细信息觉醒版面
        mIconCurCvs = mAwakenDescCvs.GetUI("Cvs_SkillIcon1") as UECanvas;
        mIconNextCvs = mAwakenDescCvs.GetUI("Cvs_SkillIcon2") as UECanvas;
        mCurEffectDesc = mAwakenDescCvs.GetUI("tbh_skillEffectDesc") as UETextBoxHtml;
        mAwakenEffectDesc = mAwakenDescCvs.GetUI("tbh_upEffectDesc") as UETextBoxHtml;
        mAwakenCurCombatLb = mAwakenDescCvs.GetUI("lab_battlePoint1") as UELabel;
        mAwakenNextCombatLb = mAwakenDescCvs.GetUI("lab_battlePoint2") as UELabel;

        mAwakenCondLb = mAwakenDescCvs.GetUI("lab_colorCondition") as UELabel;
        mConsumptionCondLb = mAwakenDescCvs.GetUI("lab_colorConsume") as UELabel;
        mAwakenLockCondLb = mAwakenDescCvs.GetUI("lab_unlockDesc1") as UELabel;
        mAwakenConsumpCvs = mAwakenDescCvs.GetUI("Cvs_resource") as UECanvas;
        // This name contains a space, and it has to match the layout exactly or the lookup returns
        // null.
        mCurNoStudyLb = mRoot.GetUI("lab_not Study") as UELabel;
        mIconBgCvs = mRoot.GetUI("Cvs_skillBottom") as UECanvas;

        mAwakenBtn = mAwakenDescCvs.GetUI("btn_color") as UETextButton;

        mAwakenBtn.OnTouchClick = OnClickAwaken;
    }
    #endregion

    //是否刷新技能列表 展示升级状态 type1 1职业特性 2新技能
    public void SetSkillList(int talentId, PANEL_SKILL_TYPE type1, SKILLIST_TYPE type2)
    {
        // Stores the mode before any icon is built. SetSkillInfo may auto-select an icon, and
        // OnClickSkill reads mSkillType to pick the detail view.
        mSkillType = type1;
        // Clears the list first so that OnClickSkill, when called during the fill, only sees icons
        // from this refresh.
        mSkillList.Clear();
        if (type2 == SKILLIST_TYPE.TALENT_CHANGE)
        {
            mCurSelectId = 0;
        }
        // Switches the visible detail canvas before the icons are built, so the auto-selection
        // fills the canvas that is already showing.
        SetSkillDescPanel(type1);
        if (type1 == PANEL_SKILL_TYPE.UPGRADE)
        {
            // Requests the snapshot with the second argument 1 in UPGRADE mode and 2 otherwise.
            // Each key is a row index and each value is the ordered skills for that row.
            Dictionary<int, List<SkillSnap>> snapDic = RoleDataManager.getInstance().getPlayer().skillData.getSkillSnap(talentId, 1); 
            foreach (var kv in snapDic)
            {
                SetSkillInfo(kv.Key, snapDic[kv.Key]);
            }
        }
        else
        {
            Dictionary<int, List<SkillSnap>> snapDic = RoleDataManager.getInstance().getPlayer().skillData.getSkillSnap(talentId, 2);
            foreach (var kv in snapDic)
            {
                SetSkillInfo(kv.Key, snapDic[kv.Key]);
            }
        }
    }

    /// <summary>
    /// Fills the slot canvases of one row. Slot names are built as "Cvs_Skill" + row + "_" +
    /// position from 1. For example, row 2 with i = 0 gives "Cvs_Skill2_1". An entry without a
    /// matching canvas is skipped and never enters mSkillList.
    /// </summary>
    private void SetSkillInfo(int index, List<SkillSnap> infoList)
    {
        for (int i = 0; i < infoList.Count; i++)
        {
            UECanvas cvs = mRoot.GetUI("Cvs_Skill" + index + "_" + (i + 1)) as UECanvas;
            if (cvs == null)
            {
                continue;
            }
            UEImageBox background = cvs.GetUI("img_skillIconBox") as UEImageBox;
            MFSkill skillIconUI = new MFSkill(infoList[i]);
            // The slot's icon box doubles as the selection highlight, which OnClickSkill toggles.
            skillIconUI.mSelectImg = background;
            UECanvas fream = cvs.GetUI("Cvs_skillFrame") as UECanvas;
            // Removes the earlier icon so that repeated refreshes don't stack icons in the same
            // frame.
            fream.RemoveAllChildren(true);
            // A status-4 icon gets no tap handler. It can still be selected by matching
            // mCurSelectId, by the first-slot default, or by LookSkill, because these call
            // OnClickSkill directly.
            if (infoList[i].skillIconStatus != 4)
            {
                skillIconUI.OnTouchClick = OnClickSkill;
            }
            fream.AddChild(skillIconUI);
            mSkillList.Add(skillIconUI);
            UEImageBox lockBg = cvs.GetUI("img_skillLock") as UEImageBox;
            lockBg.Visible = false;
            UELabel levelLb = cvs.GetUI("img_skillLockNum") as UELabel;
            levelLb.Visible = false;
            // The required level is shown only when it is positive. For example, needLv 30 shows
            // "Lv.30" on the lock-number label.
            if (infoList[i].needLv > 0)
            {
                levelLb.Visible = true;
                levelLb.Text = "Lv." + infoList[i].needLv;
            }

            UELabel upgradeLvLb = cvs.GetUI("lab_skillLv") as UELabel;
            upgradeLvLb.Visible = false;
            if (infoList[i].skillLv > 0)
            {
                upgradeLvLb.Visible = true;
                upgradeLvLb.Text = "Lv." + infoList[i].skillLv;
            }

            UEImageBox processBg = cvs.GetUI("img_skillMask") as UEImageBox;
            processBg.Visible = false;
            // Status 1 shows the lock image and disables the icon. Status 2 disables it. Status 3
            // enables it. Status 4 shows the mask image and disables it. Any other value leaves
            // Disable as MFSkill set it.
            switch (infoList[i].skillIconStatus)
            {
                case 1:
                    lockBg.Visible = true;
                    skillIconUI.Disable = true;
                    break;
                case 2:
                    skillIconUI.Disable = true;
                    break;
                case 3:
                    skillIconUI.Disable = false;
                    break;
                case 4:
                    processBg.Visible = true;
                    skillIconUI.Disable = true;
                    break;
            }

            SetSkillState(cvs, infoList[i].skillRemindStatus);
            // Selection order: a remembered id wins when it matches this entry. With no remembered
            // id, the first slot of row 1 is selected. If the remembered id matches nothing, no
            // icon is selected in this refresh.
            if (mCurSelectId > 0)
            {
                if (mCurSelectId == infoList[i].skillId)
                {
                    OnClickSkill(skillIconUI);
                }
            }
            else if(index == 1 && i == 0)
            {
                OnClickSkill(skillIconUI);
            }
        }        
    }

    /// <summary>
    /// Selects a skill by id among the current icons. It does nothing if none match, and it calls
    /// OnClickSkill once per matching icon.
    /// </summary>
    public void LookSkill(int skillId)
    {
        for (int i = 0; i < mSkillList.Count; i++)
        {
            if (skillId == mSkillList[i].GetSkillInfo().skillId)
            {
                OnClickSkill(mSkillList[i]);
            }
        }
    }

    /// <summary>
    /// Shows at most one of three badge images on a slot. State 1 shows the plus, 2 shows the up
    /// arrow, 3 shows the colour badge, and any other value hides all three. The null checks let a
    /// slot canvas lack any of these images.
    /// </summary>
    private void SetSkillState(UECanvas cvs, int state)
    {
        UEImageBox imgUpgrade = cvs.GetUI("img_skillUp") as UEImageBox;
        if (imgUpgrade != null)
        {
            imgUpgrade.Visible = false;
        }
        UEImageBox imgPlus = cvs.GetUI("img_skillPlus") as UEImageBox;
        if (imgPlus != null)
        {
            imgPlus.Visible = false;
        }
        UEImageBox imgColor = cvs.GetUI("img_skillColor") as UEImageBox;
        if (imgColor != null)
        {
            imgColor.Visible = false;
        }
        switch (state)
        {
            case 1:
                if (imgPlus != null)
                {
                    imgPlus.Visible = true;
                }
                break;
            case 2:
                if (imgUpgrade != null)
                {
                    imgUpgrade.Visible = true;
                }
                break;
            case 3:
                if (imgColor != null)
                {
                    imgColor.Visible = true;
                }
                break;
        }
    }
       
    #region SetSkillDescInfo
    //技能详细信息
    private void OnClickSkill(DisplayNode sender)
    {
        // Clears every highlight first, so exactly one icon in the list stays highlighted.
        for (int i = 0; i < mSkillList.Count; i++)
        {
            mSkillList[i].mSelectImg.Visible = false;
        }
        MFSkill skill = sender as MFSkill;        
        skill.mSelectImg.Visible = true;
        if (mSkillType == PANEL_SKILL_TYPE.UPGRADE)
        {
            SkillDetailSnap upgradeInfo = RoleDataManager.getInstance().getPlayer().skillData.getSkillDetailSnap(skill.GetSkillInfo());
            SetUpgradeInfo(upgradeInfo);
        }
        else
        {
            SkillColorDetailSnap awakenInfo = RoleDataManager.getInstance().getPlayer().skillData.getSkillColorDetailSnap(skill.GetSkillInfo());
            SetAwakenInfo(awakenInfo);
        }
        // Records the id last, after the detail view has been filled from the same skill info.
        mCurSelectId = skill.GetSkillInfo().skillId;
    }

    //技能升级
    private void SetUpgradeInfo(SkillDetailSnap upgradeInfo)
    {
        // Hides every optional control, then lets the status helper show its own set. A status
        // other than 1, 2 or 3 ends up showing only the icon, name, level and cooldown.
        mIconBgCvs.Visible = true;
        mCurDescHtml.Visible = false;
        mNextDescHtml.Visible = false;
        mCenterDescHtml.Visible = false;
        mCurCombatLb.Visible = false;
        mNextCombatLb.Visible = false;
        mLockCondLb.Visible = false;
        mStudyCondLb.Visible = false;
        mUpgradeCondLb.Visible = false;
        mAllUpgradeBtn.Visible = false;
        mUpConsumptionLb.Visible = false;
        mUpgradeBtn.Visible = false;
        mStudyBtn.Visible = false;
        mUpgradeTagImg.Visible = false;
        mLockDescLb.Visible = false;
        mConsumptionCvs.Visible = false;
        mUpgradeTagLb.Visible = false;
        mCombatTextLb.Visible = false;
        mCoolDownTextLb.Visible = false;
        mCoolDownLb.Visible = false;
        
        mIconCvs.RemoveAllChildren(true);
        // Builds a fresh icon into the emptied slot for this skill's icon and colour.
        MFSkill skillIconUI = new MFSkill(upgradeInfo.skillIcon, upgradeInfo.skillColor);
        mIconCvs.AddChild(skillIconUI);
        mNameLb.Text = upgradeInfo.skillName;
        mLvLb.Visible = false;
        if (upgradeInfo.skillLv > 0)
        {
            mLvLb.Visible = true;
            mLvLb.Text = "Lv." + upgradeInfo.skillLv;
        }
        // The cooldown is converted by factor 0.001 and shown with an "s" suffix. For example,
        // 1500 gives "1.5s". A value of 0 or less keeps both cooldown labels hidden.
        if (upgradeInfo.coolDown > 0)
        {
            mCoolDownTextLb.Visible = true;
            mCoolDownLb.Visible = true;
            mCoolDownLb.Text = upgradeInfo.coolDown * 0.001 + "s";
        }

        switch (upgradeInfo.skillIconStatus)
        {
            case 1:
                SetSkillLockDesc(upgradeInfo);
                break;
            case 2:
                SetSkillStudyDesc(upgradeInfo);
                break;
            case 3:
                SetSkillUpgradeDesc(upgradeInfo);
                break;
        }

        // The skill id is stored on all three buttons whatever the status. The click handlers read
        // it back as the request id.
        mStudyBtn.UserTag = upgradeInfo.skillId;
        mUpgradeBtn.UserTag = upgradeInfo.skillId;
        mAllUpgradeBtn.UserTag = upgradeInfo.skillId;
    }

    //技能觉醒
    private void SetAwakenInfo(SkillColorDetailSnap awakenInfo)
    {
        // Resets the awaken controls, then either shows the not-studied label or fills the full
        // awaken description.
        mIconBgCvs.Visible = true;
        mCurEffectDesc.Visible = false;
        mAwakenEffectDesc.Visible = false;
        mAwakenCurCombatLb.Visible = false;
        mAwakenNextCombatLb.Visible = false;
        mAwakenCondLb.Visible = false;
        mConsumptionCondLb.Visible = false;
        mAwakenLockCondLb.Visible = false;
        mAwakenConsumpCvs.Visible = false;
        mAwakenBtn.Visible = false;
        mCurNoStudyLb.Visible = false;

        mAwakenDescCvs.Visible = true;
        
        // A status below 3 hides the whole awaken canvas and the icon background. Only the
        // not-studied label stays.
        if (awakenInfo.skillIconStatus < 3)
        {
            //未学习技能
            mAwakenDescCvs.Visible = false;            
            mCurNoStudyLb.Visible = true;
            mIconBgCvs.Visible = false;
        }
        else
        {
            SetAwakenDesc(awakenInfo);
        }
    }

    /// <summary>
    /// Fills a current-versus-next comparison. Index 0 of skillColor, skillDesc and power is the
    /// current state and index 1 is the next, so each array needs at least two entries.
    /// </summary>
    private void SetAwakenDesc(SkillColorDetailSnap awakenInfo)
    {
        mIconCurCvs.RemoveAllChildren(true);
        mIconNextCvs.RemoveAllChildren(true);
        MFSkill iconCur = new MFSkill(awakenInfo.skillIcon, awakenInfo.skillColor[0]);
        MFSkill iconNext = new MFSkill(awakenInfo.skillIcon, awakenInfo.skillColor[1]);

        mIconCurCvs.AddChild(iconCur);
        mIconNextCvs.AddChild(iconNext);
          

        RichTextHtml curDesc = new RichTextHtml(mCurEffectDesc);
        curDesc.SetHtmlRichText(awakenInfo.skillDesc[0], string.Empty, string.Empty, string.Empty);
        mCurEffectDesc.Visible = true;

        RichTextHtml nextDesc = new RichTextHtml(mAwakenEffectDesc);
        nextDesc.SetHtmlRichText(awakenInfo.skillDesc[1], string.Empty, string.Empty, string.Empty);
        mAwakenEffectDesc.Visible = true;

        mAwakenCurCombatLb.Visible = true;
        mAwakenCurCombatLb.Text = awakenInfo.power[0].ToString();
        mAwakenNextCombatLb.Visible = true;
        mAwakenNextCombatLb.Text = awakenInfo.power[1].ToString();

        mAwakenBtn.Visible = true;
        // A non-empty condition blocks awakening. The condition text is shown and the button is
        // disabled. In that case UserTag is not updated, so it keeps whatever value it had before.
        if (!string.IsNullOrEmpty(awakenInfo.condition))
        {
            mAwakenCondLb.Visible = true;
            mAwakenLockCondLb.Visible = true;
            mAwakenLockCondLb.Text = awakenInfo.condition;
            // Enable and Disable are always set together as opposites here and in the other detail
            // helpers.
            mAwakenBtn.Enable = false;
            mAwakenBtn.Disable = true;
        }
        else
        {
            mConsumptionCondLb.Visible = true;
            mAwakenConsumpCvs.Visible = true;
            mAwakenBtn.UserTag = awakenInfo.skillId;
            mAwakenBtn.Enable = true;
            mAwakenBtn.Disable = false;
        }
            
        // Material i goes into the canvas named "Cvs_resource" + (i + 1). For example, the second
        // material fills "Cvs_resource2". number1 is passed as the needed amount and number2 as
        // the amount held.
        for (int i = 0; i < awakenInfo.needStuffList.Count; i++)
        {
            UECanvas resCvs = mAwakenDescCvs.GetUI("Cvs_resource" + (i + 1)) as UECanvas;
            ItemBase.ItemSimpleInfo iteminfo = awakenInfo.needStuffList[i];
            SetResItem(resCvs, iteminfo.itemIcon, (byte)iteminfo.itemColor, iteminfo.number1, iteminfo.number2);
        }
        // OnClickAwaken reads this list back to build the material dictionary for the check.
        mAwakenBtn.UserData = awakenInfo.needStuffList;
    }

    //觉醒消耗材料
    private void SetResItem(UECanvas cvs, string icon, byte color, int need, int have)
    {
        //消耗图标
        UEImageBox iconImg = cvs.GetUI("icon_resource") as UEImageBox;
        CommonUI.Display.Image image = MFUICommon.CreateImage(icon, "/Icon/", ".png");
        if (image != null)
        {
            iconImg.SetImage(image, null);
        }
        //消耗颜色
        UEImageBox colorImg = cvs.GetUI("color_resource") as UEImageBox;
        // The colour image name is derived from the colour minus one. For example, colour 3 loads
        // "img_ck_002". If either image fails to load, the box keeps its earlier image.
        CommonUI.Display.Image colorImage = MFUICommon.CreateImage("img_ck_00" + (color - 1), "/Icon/", ".png");
        if (colorImage != null)
        {
            colorImg.SetImage(colorImage, null);
        }
        //消耗数量
        UELabel numLb = cvs.GetUI("num_resource") as UELabel;
        SetResNumColor(numLb, need, have);
    }
    #endregion

    #region SetUpgradeDetail
    /// <summary>
    /// Status 1 view: shows the single description and current power, plus the study button in a
    /// disabled state, with the condition text explaining why.
    /// </summary>
    private void SetSkillLockDesc(SkillDetailSnap upgradeInfo)
    {
        RichTextHtml centerDesc = new RichTextHtml(mCenterDescHtml);
        centerDesc.SetHtmlRichText(upgradeInfo.skillDesc[0], string.Empty, string.Empty, string.Empty);
        mCenterDescHtml.Visible = true;
        mCurCombatLb.Text = upgradeInfo.power[0].ToString();
        mCurCombatLb.Visible = true;
        mLockCondLb.Visible = true;
        mStudyBtn.Visible = true;
        mStudyBtn.Enable = false;
        mStudyBtn.Disable = true;
        mLockDescLb.Visible = true;
        mLockDescLb.Text = upgradeInfo.condition;
    }

    /// <summary>
    /// Status 2 view: shows the description, current power, and an enabled study button with coin
    /// and point costs.
    /// </summary>
    private void SetSkillStudyDesc(SkillDetailSnap upgradeInfo)
    {
        RichTextHtml centerDesc = new RichTextHtml(mCenterDescHtml);
        centerDesc.SetHtmlRichText(upgradeInfo.skillDesc[0], string.Empty, string.Empty, string.Empty);
        mCenterDescHtml.Visible = true;

        mCurCombatLb.Text = upgradeInfo.power[0].ToString();
        mCurCombatLb.Visible = true;
        mStudyCondLb.Visible = true;
        mStudyBtn.Enable = true;
        mStudyBtn.Visible = true;
        mStudyBtn.Disable = false;
        mConsumptionCvs.Visible = true;
        UELabel needGoldLb = mConsumptionCvs.GetUI("lab_resource1") as UELabel;
        SetResNumColor(needGoldLb, upgradeInfo.needCoin, upgradeInfo.haveCoin);
        UELabel needSkillPtLb = mConsumptionCvs.GetUI("lab_resource2") as UELabel;
        SetResNumColor(needSkillPtLb, upgradeInfo.needPoint, upgradeInfo.havePoint);

        // The study cost is packed as fixed id → amount pairs, one for needCoin and one for
        // needPoint, so OnClickStudy can pass it to the material check.
        Dictionary<int, int> needStuffDic = new Dictionary<int, int>();
        needStuffDic.Add(20100003, upgradeInfo.needCoin);
        needStuffDic.Add(20100005, upgradeInfo.needPoint);
        mStudyBtn.UserData = needStuffDic;
    }

    /// <summary>
    /// Status 3 view: shows the current and next descriptions and power side by side. The upgrade
    /// buttons are enabled only when condition is empty.
    /// </summary>
    private void SetSkillUpgradeDesc(SkillDetailSnap upgradeInfo)
    {
        RichTextHtml curDesc = new RichTextHtml(mCurDescHtml);
        curDesc.SetHtmlRichText(upgradeInfo.skillDesc[0], string.Empty, string.Empty, string.Empty);
        mCurDescHtml.Visible = true;
        mCurCombatLb.Text = upgradeInfo.power[0].ToString();
        mCurCombatLb.Visible = true;

        RichTextHtml nextDesc = new RichTextHtml(mNextDescHtml);
        nextDesc.SetHtmlRichText(upgradeInfo.skillDesc[1], string.Empty, string.Empty, string.Empty);
        mNextCombatLb.Text = upgradeInfo.power[1].ToString();
        mNextDescHtml.Visible = true;
        mNextCombatLb.Visible = true;
        mUpgradeBtn.Visible = true;
        mAllUpgradeBtn.Visible = true;

        mUpgradeTagImg.Visible = true;
        mUpgradeTagLb.Visible = true;
        mCombatTextLb.Visible = true;
        if (string.IsNullOrEmpty(upgradeInfo.condition))
        {
            mUpConsumptionLb.Visible = true;
            mConsumptionCvs.Visible = true;
            UELabel cvsNeedGoldLb = mConsumptionCvs.GetUI("lab_resource1") as UELabel;
            SetResNumColor(cvsNeedGoldLb, upgradeInfo.needCoin, upgradeInfo.haveCoin);
            UELabel cvsNeedSkillPtLb = mConsumptionCvs.GetUI("lab_resource2") as UELabel;
            SetResNumColor(cvsNeedSkillPtLb, upgradeInfo.needPoint, upgradeInfo.havePoint);

            // Upgrade and upgrade-all share one cost dictionary with the same two fixed keys as
            // the study cost.
            Dictionary<int, int> needStuffDic = new Dictionary<int, int>();
            needStuffDic.Add(20100003, upgradeInfo.needCoin);
            needStuffDic.Add(20100005, upgradeInfo.needPoint);
            mUpgradeBtn.UserData = needStuffDic;
            mUpgradeBtn.Enable = true;
            mUpgradeBtn.Disable = false;

            mAllUpgradeBtn.UserData = needStuffDic;
            mAllUpgradeBtn.Enable = true;
            mAllUpgradeBtn.Disable = false;
        }
        else
        {
            // A non-empty condition disables both upgrade buttons and shows the condition through
            // mLockDescLb, the same label the locked view uses.
            mUpgradeCondLb.Visible = true;
            mUpgradeBtn.Enable = false;
            mUpgradeBtn.Disable = true;

            mAllUpgradeBtn.Enable = false;
            mAllUpgradeBtn.Disable = true;

            mLockDescLb.Visible = true;
            mLockDescLb.Text = upgradeInfo.condition;
        }
    }

    //设置数量、不足时红色
    private void SetResNumColor(UELabel num, int need, int have)
    {
        // Formats the amount as "x" followed by the needed count. For example, need 5 with have 3
        // gives "x5" in red, and need 5 with have 5 gives white.
        num.Text = "x" + need;
        if (need > have)
        {
            num.SetTextColor(TextConstant.COLOR_RED);
        }
        else
        {
            num.SetTextColor(TextConstant.COLOR_WHITE);
        }
    }
    #endregion

    //职业特性设置技能描述面板
    private void SetSkillDescPanel(PANEL_SKILL_TYPE type)
    {
        // The not-studied label sits under the root, not under a detail canvas, so it is hidden
        // here explicitly when switching to UPGRADE. Otherwise it would stay visible from an
        // earlier awaken view.
        if (type == PANEL_SKILL_TYPE.UPGRADE)
        {
            mUpgradeDescCvs.Visible = true;
            mAwakenDescCvs.Visible = false;
            mCurNoStudyLb.Visible = false;
        }
        else
        {
            mAwakenDescCvs.Visible = true;
            mUpgradeDescCvs.Visible = false;
        }
        mIconBgCvs.Visible = true;
    }

    //学习  需要材料字典<id,num>
    private void OnClickStudy(DisplayNode sender)
    {
        // Sends the request only from the material-check callback, with the skill id from UserTag
        // and 0 as the second argument.
        UETextButton btn = sender as UETextButton;
        Dictionary<int, int> needStuffDic = btn.UserData as Dictionary<int, int>;
        RoleDataManager.getInstance().checkStuffIsEnough(needStuffDic, () =>
        {
            GameSystem.GetInstance().GetSkillSystem().SkillChangeRequest(btn.UserTag, 0);            
        });
    }

    //升级
    private void OnClickUpgrade(DisplayNode sender)
    {
        // Same flow as study and the same second argument 0, using the dictionary that
        // SetSkillUpgradeDesc stored.
        UETextButton btn = sender as UETextButton;
        Dictionary<int, int> needStuffDic = btn.UserData as Dictionary<int, int>;
        RoleDataManager.getInstance().checkStuffIsEnough(needStuffDic, () =>
        {
            GameSystem.GetInstance().GetSkillSystem().SkillChangeRequest(btn.UserTag, 0);           
        });
    }

    //一键升级
    private void OnClickAllUpgrade(DisplayNode sender)
    {
        // Differs from a single upgrade only in the second argument, 2.
        UETextButton btn = sender as UETextButton;
        Dictionary<int, int> needStuffDic = btn.UserData as Dictionary<int, int>;
        RoleDataManager.getInstance().checkStuffIsEnough(needStuffDic, () =>
        {
            GameSystem.GetInstance().GetSkillSystem().SkillChangeRequest(btn.UserTag, 2);            
        });
    }

    //觉醒
    private void OnClickAwaken(DisplayNode sender)
    {
        // The list comes from SetAwakenDesc's UserData and is keyed by itemId, with number1 as the
        // amount. Dictionary.Add throws if two materials share an itemId. The request uses 1 as
        // its second argument.
        UETextButton btn = sender as UETextButton;
        List<ItemBase.ItemSimpleInfo> infoList = btn.UserData as List<ItemBase.ItemSimpleInfo>;
        //获取需要材料字典
        Dictionary<int, int> needStuffDic = new Dictionary<int, int>();
        for (int i = 0; i < infoList.Count; i++)
        {
            needStuffDic.Add(infoList[i].itemId, infoList[i].number1);
        }
        RoleDataManager.getInstance().checkStuffIsEnough(needStuffDic, () =>
        {           
            GameSystem.GetInstance().GetSkillSystem().SkillChangeRequest(btn.UserTag, 1);            
        });
    }

}
