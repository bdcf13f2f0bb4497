/*
 * Builds a full-screen panel that shows one mount's card and its skill slots, up to four, along
 * with a detail area holding an upgrade cost and button. The constructor loads the layout from an
 * XML file, and Init then looks up every child widget by name, hooks the mounts system's
 * skill-upgrade callback and loads three localized lock messages. OnClickMount stores the chosen
 * mount and resets the selection to slot 0. It then calls showMountDetial, which fills the card
 * and calls showMountSkill to fill the slots; that in turn calls showSkillDetail for whichever
 * slot is selected. Slot icons and the upgrade button carry their slot index or skill in UserTag
 * and UserData, and the click handlers read the skill back from there. A successful upgrade
 * response redraws the slots and the battle value from the stored mount.
 */
using System;
using System.Collections.Generic;
using CommonUI.Display;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor;
using DWORD = System.UInt32;
using HWND = System.IntPtr;
using Talnenia.Net;
using CommonUI.Editor.UI;
public class MFUIMountSkillPanel : MFUIFormBase
{
    private const string cRoothPathName = "/ui_edit/xml/mount/UI_mountskill.gui.xml";

    private const string cMountName = "Txt_mingcheng";
    private const string cStrengthName = "Txt_zhanli";

    UERoot mRoot;
    /// <summary>
    /// The four-element arrays below are indexed by skill slot 0–3, and their widgets are named
    /// with the 1-based suffix slot+1.
    /// </summary>
    private UEImageBox[] mSelectEffect= new UEImageBox[4]; 
    private UECanvas[] bSkillCanvas = new UECanvas[4];
    private UEImageBox[] icomImage= new UEImageBox[4] ;
    private UELabel[] skillName= new UELabel[4];
    private UELabel[] skillLevel= new UELabel[4];
    private UETextBox[] condition =new UETextBox[4];
    private UETextBoxHtml nowDesc;
    private UETextBoxHtml nextDesc;
    private UEImageBox[] mCanSkillUp = new UEImageBox[4];

    MountsSystem mMountsSystem;
    private RichTextHtml rthNowDesc;
    private RichTextHtml rthNextDesc;

    private UEImageBox mColorIcon;
    private UEImageBox mCostIcon;
    private UELabel mCostValue;
    private UELabel mUpSkillDesc;
    private UETextButton mUpgradeButton;

    private int mMountId;
    private Mount mMountInfo;
    /// <summary>
    /// Index of the selected slot. showMountSkill uses it to decide which slot's detail to draw,
    /// and it starts at 0 so the first slot is selected.
    /// </summary>
    private int mPreSkillIndex = 0;

    private UELabel mLabelMountName;
    private UELabel mLabelStrength;
    private UEImageBox mMountBigPic;
    private string starImageName = "Img_xingjie";

    private UEImageBox mSeriesImg;
    /// <summary>
    /// Indexed by mount color. findCard fills only entries 2–5, so the other colors show no
    /// background.
    /// </summary>
    private UEImageBox[] mImgQuanityLv = new UEImageBox[(int)MountConstValue.cQualityCount];
    private UEImageBox[] mStarImageBox = new UEImageBox[MountConstValue.cStarLength];
    /// <summary>
    /// Minimum mount color that unlocks each slot. For example, slot 2 needs color 4 or higher.
    /// </summary>
    private int[] skillColor = new int[]{2, 3, 4, 5};
    /// <summary>
    /// 构造
    /// </summary>
    public MFUIMountSkillPanel()
    {
        // LoadFile must run first, because Init's widget lookups all search under mRoot.
        this.LoadFile();
        this.Init();
    }

    /// <summary>
    /// 加载文件
    /// </summary>
    private void LoadFile()
    {
        base.TouchStopHere = false;
        base.TouchPassHere = true;

        // The `as` cast gives null if the file's root is not a UERoot, and every later GetUI call
        // would then throw.
        this.mRoot = UIEditor.Instance.CreateFromFile(cRoothPathName) as UERoot;

        AddChild(this.mRoot);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        this.FindCompment();

        mMountsSystem = GameSystem.GetGameSystem<MountsSystem>();
        // Plain assignment replaces any handler set earlier, and UnInit sets it back to null.
        mMountsSystem.OnSkillUpgradeEvent = HandleSkillUpgrade;
        this.InitLang();
    }

    public void HandleSkillUpgrade(MountSkillUpgradeResponse response)
    {
        // Only option 0 refreshes the panel. Because mPreSkillIndex still matches a slot, the
        // redraw also refreshes the selected skill's detail and cost.
        if (response.Opt() == 0)
        {
            showMountSkill(mMountInfo);
            showBattle(mMountInfo.getBattle());
        }
    }

    #region 技能详细说描 相关
    /// <summary>
    /// 找到下方节介的描述
    /// </summary>
    private void findSkillDesc()
    {
        nowDesc = mRoot.GetUI("Txt_now") as UETextBoxHtml;
        nextDesc = mRoot.GetUI("Txt_next") as UETextBoxHtml;

        // Descriptions are written through these wrappers in showSkillDetail, not through the text
        // boxes directly.
        this.rthNowDesc = new RichTextHtml(nowDesc);
        this.rthNextDesc = new RichTextHtml(nextDesc);
    }

    /// <summary>
    /// 面版底部的消耗 相关信息
    /// </summary>
    private void findSkillCost()
    {
        this.mColorIcon = this.mRoot.GetUI("Img_color1") as UEImageBox;
        this.mCostIcon = this.mRoot.GetUI("Img_res1") as UEImageBox;
        this.mCostValue = this.mRoot.GetUI("Txt_num1") as UELabel;
        // The cost value, message and button stay hidden until showSkillDetail decides which of
        // them apply.
        this.mCostValue.Visible = false;

        this.mUpSkillDesc = this.mRoot.GetUI("Txt_desc") as UELabel;
        this.mUpSkillDesc.Visible = false;

        this.mUpgradeButton = this.mRoot.GetUI("Btn_shengji") as UETextButton;
        // The handler reads the skill id and skill from the button's UserTag and UserData, which
        // only showSkillDetail's last branch sets.
        this.mUpgradeButton.OnTouchClick = OnClick_upGradeLv;
        this.mUpgradeButton.Visible = false;
    }
    #endregion 技能详细说描 相关


    protected override void FindCompment()
    {
        this.mLabelMountName = this.mRoot.GetUI(cMountName) as UELabel;
        this.mLabelStrength = this.mRoot.GetUI(cStrengthName) as UELabel;

        this.findCard();
        findSkillDesc();
        this.findSkillCost();
        findSkillButton();
    }

    private void setSkillUpVisible(int index, bool visible)
    {
        mCanSkillUp[index].Visible = visible;
    }
    private void findSkillButton()
    {
        string cvsName = "Cvs_jineng";  //四个技能的Cvs
        string imgIconName = "Img_jinengicon"; //四个技能的 icon
        string nameText = "Txt_jinengmingcheng";
        string lvlText = "Txt_jinengdengji";
        string conditionText = "Txt_kaiqitiaojian";

        // The four slots match the array sizes. For example, slot 0 binds "Img_xuanzhong1" and
        // "Cvs_jineng1".
        for (int i = 0; i < 4; i++)
        {
            int j = i + 1;
            mSelectEffect[i] = this.mRoot.GetUI("Img_xuanzhong" + j) as UEImageBox;
            mSelectEffect[i].Visible = false;

            bSkillCanvas[i] = this.mRoot.GetUI(cvsName + j) as UECanvas;
            // The upgrade marker is looked up inside the slot's canvas, not under the root.
            mCanSkillUp[i] = (bSkillCanvas[i].GetUI("Img_skillup") as UEImageBox);
            setSkillUpVisible(i, false);

            icomImage[i] = this.mRoot.GetUI(imgIconName + j) as UEImageBox;
            icomImage[i].Enable = true;

            // UserTag holds the slot index for OnClick_Skill. UserData gets the MountSkill later,
            // in showMountSkill.
            icomImage[i].UserTag = i;  //把序列号放到这里面
            icomImage[i].OnTouchClick = OnClick_Skill;//绑定响应事件

            skillName[i] = this.mRoot.GetUI(nameText + j) as UELabel;
            skillLevel[i] = this.mRoot.GetUI(lvlText + j) as UELabel;
            condition[i] = this.mRoot.GetUI(conditionText + j) as UETextBox;
        }
    }

    private void findCard()
    {
        this.mSeriesImg = this.mRoot.GetUI("Img_xibie") as UEImageBox;
        this.mImgQuanityLv[0] = null;
        this.mImgQuanityLv[1] = null;
        this.mImgQuanityLv[2] = this.mRoot.GetUI("Img_lvdi") as UEImageBox;
        this.mImgQuanityLv[3] = this.mRoot.GetUI("Img_landi") as UEImageBox;
        this.mImgQuanityLv[4] = this.mRoot.GetUI("Img_zidi") as UEImageBox;
        this.mImgQuanityLv[5] = this.mRoot.GetUI("Img_chengdi") as UEImageBox;
        this.mImgQuanityLv[6] = null;
        this.mImgQuanityLv[7] = null;

        this.mMountBigPic = this.mRoot.GetUI("Img_huanshou") as UEImageBox;

        // Star widgets are named with a 1-based suffix, so index 0 binds "Img_xingjie1".
        for (int i = 0; i < MountConstValue.cStarLength; i++)
        {
            string starName = starImageName + (i + 1).ToString();
            mStarImageBox[i] = this.mRoot.GetUI(starName) as UEImageBox;
        }

    }

    #region 响应函数

    /// <summary>
    /// 点击座骑技能后展示相关
    /// </summary>
    /// <param name="sender"></param>
    void OnClick_Skill(DisplayNode sender)
    {
        UEImageBox imageIcon = sender as UEImageBox;

        // UserData is null for slots with no skill, since showMountSkill clears it, so clicking an
        // empty slot does nothing.
        MountSkill skillInfo = imageIcon.UserData as MountSkill;
        if (skillInfo == null)
        {
            return;
        }
        int index = imageIcon.UserTag;
        // Clicking the slot that is already selected does nothing.
        if (this.mPreSkillIndex == index)
        {
            return;
        }

        // The old highlight is hidden here, and showSkillDetail shows the new one.
        mSelectEffect[mPreSkillIndex].Visible = false;
        this.mPreSkillIndex = index;

        showSkillDetail(skillInfo, index);
    }

    /// <summary>
    /// 点击了升级 相应事件
    /// </summary>
    /// <param name="sender"></param>
    private void OnClick_upGradeLv(DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;
        int skillId = btn.UserTag;
        MountSkill skillInfo = btn.UserData as MountSkill;
        // The next-level cost comes back as a string, and int.Parse throws if it is not an
        // integer.
        int extraItemNum = int.Parse(skillInfo.getNextSkillGold());
        Dictionary<int, int> dict = new Dictionary<int, int>();
        dict.Add(20100003, extraItemNum);
        // The upgrade request is inside the delegate handed to checkStuffIsEnough, which decides
        // whether it runs. It sends the stored mount's id and the skill id taken from the button.
        RoleDataManager.getInstance().checkStuffIsEnough(dict, delegate {
            this.mMountsSystem.RequestUpgradeSkill(mMountInfo.getMountId(), skillId);
        });
    }
    #endregion


    #region 界面显示相关


    /// <summary>
    /// 设置 右侧卡片 品阶相关
    /// </summary>
    /// <param name="color"></param>
    private void showQuality(int color)
    {
        // Every background is hidden before the one for this color is shown. The color must be
        // below cQualityCount or the index throws; for example, color 3 shows Img_landi.
        for (int i = 0; i < (int)MountConstValue.cQualityCount; i++)
        {
            if (this.mImgQuanityLv[i] != null)
                this.mImgQuanityLv[i].Visible = false;
        }

        if (this.mImgQuanityLv[color] != null)
            this.mImgQuanityLv[color].Visible = true;
    }

    /// <summary>
    /// 显示星星
    /// </summary>
    /// <param name="starNum"></param>
    private void showStar(int starNum)
    {
        // The first starNum stars are shown and the rest hidden. For example, starNum 3 shows
        // indices 0–2.
        for (int i = 0; i < 15; i++)
        {
            if (i < starNum)
            {
                this.mStarImageBox[i].Visible = true;
            }
            else if (this.mStarImageBox[i] != null)
            {
                this.mStarImageBox[i].Visible = false;
            }
        }
    }

    /// <summary>
    /// 设置右侧卡片 
    /// </summary>
    /// <param name="series">幻兽系别</param>
    private void showSeries(int series)
    {
        // The series number is appended as text, so series 2 gives the image name "90000102".
        string picRoot = "9000010" + series;
        Image img = MFUICommon.CreateImage(picRoot, "/dynamic/huanshou/", ".png");
        this.mSeriesImg.SetImage(img);
    }
    #endregion  

    /// <summary>
    /// This is the entry point when a mount is chosen. The selection goes back to slot 0 so the
    /// first slot's detail is drawn.
    /// </summary>
    public void OnClickMount(Mount mMount)
    {
        this.Visible = true;

        this.mMountInfo = mMount;
        this.mMountId = mMount.getMountId();
        // The previous slot's highlight is hidden while mPreSkillIndex still holds the old index.
        mSelectEffect[mPreSkillIndex].Visible = false;
        this.mPreSkillIndex = 0;
        this.showMountDetial(mMount);
    }

    /// <summary>
    /// 显示座骑详细信息 包括右侧卡片  以及底部技能序列
    /// </summary>
    /// <param name="mMount"></param>
    private void showMountDetial(Mount mMount)
    {
        this.mLabelMountName.Text = mMount.getName();
        byte color = mMount.getColor();
        // The name is tinted by the mount's color, and the same color byte selects the quality
        // background below.
        this.mLabelMountName.SetTextColor(TextConstant.GetColorByItemLv(color));

        showBattle(mMount.getBattle());
        
        string mountPic = mMount.getPic();
        Image img = MFUICommon.CreateImage(mountPic, "/dynamic/huanshou/", ".png");
        this.mMountBigPic.SetImage(img);

        this.showSeries(mMount.getSeries());
        this.showQuality(color);
        this.showStar(mMount.getStar());
        this.showButtonPanel(mMount);
    }

    private void showBattle(int battleValue)
    {
        this.mLabelStrength.Text = battleValue.ToString();
    }
    private void showButtonPanel(Mount mMount)
    {
        this.showMountSkill(mMount);
    }

    private void showMountSkill(Mount mMount)
    {
        // i counts the filled slots. More than four skills logs an error and stops the loop, so
        // the extra skills are not shown.
        int i = 0;
        List<MountSkill> skillLists = mMount.getSkillLists();
        foreach (MountSkill skillInfo in skillLists)
        {
            if (i >= 4)
            {
                UnityEngine.Debug.LogError("ce hua jiao ben pei cuo le,mount skill dayu 4 ge le ");
                break;
            }

            skillName[i].Text = skillInfo.getSkillName();
            skillLevel[i].Visible = false;

            string skillIcon = skillInfo.getSkillIcon();
            Image imgIcon = MFUICommon.CreateImage(skillIcon, "/Icon/skill/", ".png");
            icomImage[i].Layout.Style = CommonUI.Layout.UILayoutStyle.Style.eManualLayout;
            icomImage[i].SetImage(imgIcon);
            icomImage[i].UserData = skillInfo;

            // The selected slot's detail is drawn while the slots are being filled.
            if (mPreSkillIndex == i)
            {
                showSkillDetail(skillInfo, i);
                this.mPreSkillIndex = i;
            }
            //根据当前坐骑激活状态来判断技能是否激活
            if (mMount.getIsHave() && mMount.getColor() >= skillColor[i])
            {
                condition[i].Visible = false;
                skillLevel[i].Visible = true;
                skillLevel[i].Text = skillInfo.getLevelStr();
                int extraItemNum = int.Parse(skillInfo.getNextSkillGold());
                int hasItemNum = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN);
                if (this.mMountInfo.getLevel() > skillInfo.GetSkillLv() && hasItemNum >= extraItemNum)
                    this.setSkillUpVisible(i, true);
                else
                {
                    this.setSkillUpVisible(i, false);
                }
            }
            else
            {
                // A locked slot shows its unlock condition instead of a level.
                condition[i].Visible = true;
                skillLevel[i].Visible = false;
                this.setSkillUpVisible(i, false);
            }

            i++;
        }
        // Slots past the current mount's skills drop any skill left from a previous mount.
        for (; i < 4; i++)
        {
            icomImage[i].UserData = null;
            icomImage[i].SetImage(null);
            skillName[i].Text = string.Empty;
            skillLevel[i].Visible = false;
            this.setSkillUpVisible(i, false);
        }
    }

    string moutLock;
    string skillLock;
    string mountLvError;
    /// <summary>
    /// Loads three messages under "mountSkillError", with keys 1, 2 and 3, for showSkillDetail's
    /// cases: mount not owned, mount color too low, and skill level reached mount level.
    /// </summary>
    private void InitLang()
    {
        this.moutLock = ItemManager.getInstance.gameDictMap.getValue("mountSkillError", "gameDictMap1").getValue(1, "gameDictMap2");
        this.skillLock = ItemManager.getInstance.gameDictMap.getValue("mountSkillError", "gameDictMap1").getValue(2, "gameDictMap2");
        this.mountLvError = ItemManager.getInstance.gameDictMap.getValue("mountSkillError", "gameDictMap1").getValue(3, "gameDictMap2");
    }


    private void showIsCanup(MountSkill skillInfo, int index)
    {
        
    }

    /// <summary>
    /// 显示技能详细信息 以及右下角的消耗相关
    /// </summary>
    /// <param name="skillInfo">技能数据</param>
    /// <param name="index">技能序列</param>
    private void showSkillDetail(MountSkill skillInfo, int index)
    {

        // The first matching case decides the bottom area: not owned, color below the slot's
        // requirement, skill level at or above mount level, and otherwise an upgradable skill.
        mSelectEffect[index].Visible = true;
        this.rthNowDesc.SetHtmlRichText(skillInfo.GetSkillDetailDesc(), string.Empty, string.Empty, string.Empty, false);
        this.rthNextDesc.SetHtmlRichText(skillInfo.GetNextSkillDetailDesc(), string.Empty, string.Empty, string.Empty, false);

        // The cost widgets are hidden first, so only the last branch shows them again.
        this.mColorIcon.Visible = false;
        this.mCostIcon.Visible = false;
        this.mCostValue.Visible = false;
        this.mUpSkillDesc.Visible = false;
        if (!(mMountInfo.getIsHave()))
        {
            this.mUpSkillDesc.Visible = true;
            this.mUpSkillDesc.Text = moutLock;
            // An unowned mount hides the button entirely, while the two cases below show it
            // disabled.
            this.mUpgradeButton.Visible = false;
            this.setSkillUpVisible(index, false);
        }
        else if (mMountInfo.getColor() < skillColor[index])
        {
            this.mUpgradeButton.Visible = true;
            this.mUpgradeButton.Enable = false;
            this.mUpgradeButton.Disable = true;
            this.mUpSkillDesc.Visible = true;
            this.mUpSkillDesc.Text = skillLock;
            this.setSkillUpVisible(index, false);
        }
        else if (skillInfo.GetSkillLv() >= this.mMountInfo.getLevel())
        {
            this.mUpgradeButton.Visible = true;
            this.mUpgradeButton.Enable = false;
            this.mUpgradeButton.Disable = true;
            this.mUpSkillDesc.Visible = true;
            this.mUpSkillDesc.Text = mountLvError;
            this.setSkillUpVisible(index, false);
        }
        else
        {
            this.mCostIcon.Visible = true;
            this.mColorIcon.Visible = true;
            int extraItemNum = int.Parse(skillInfo.getNextSkillGold());
            int hasItemNum = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.COIN);
            this.mCostValue.Visible = true;
            this.mCostValue.Text = skillInfo.getNextSkillGold();
            // The cost turns red when coins are short, but the button stays enabled either way, so
            // the click still goes through checkStuffIsEnough.
            if (hasItemNum < extraItemNum)
            {
                this.mCostValue.SetTextColor(TextConstant.COLOR_RED);
                this.setSkillUpVisible(index, false);
            }
            else
            {
                this.mCostValue.SetTextColor(TextConstant.COLOR_WHITE);
                this.setSkillUpVisible(index, true);
            }   


            this.mUpgradeButton.Visible = true;
            this.mUpgradeButton.Enable = true;
            this.mUpgradeButton.Disable = false;
            // OnClick_upGradeLv reads these two values back.
            this.mUpgradeButton.UserTag = skillInfo.getSkillId();
            this.mUpgradeButton.UserData = skillInfo;
        }
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    /// <summary>
    /// The upgrade callback is unhooked before base disposal.
    /// </summary>
    public override void Dispose()
    {  
        UnInit();
        base.Dispose();
    }

    public override void UnInit() {
        mMountsSystem.OnSkillUpgradeEvent = null;
    }
}
