/*
 * Shows one selected mount in a full-screen panel built from a GUI XML layout, covering its name,
 * level, picture, stars, quality, series, battle value, up to four attributes, and its upgrade and
 * advance requirements. It also sends ride, upgrade and advance requests to MountsSystem. The
 * constructor loads the layout, and Init then reads the language strings, fetches MountsSystem and
 * looks up every widget by name. OnClickMount is the entry point: it stores the mount and its id,
 * then showMountDetial refreshes every section. The click handlers and showQuality read the stored
 * mount, so they depend on OnClickMount having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using stResInfo = System.Collections.Generic.Dictionary<int, int>;

public class MFUIMountDomesPanel : MFUIFormBase
{
    const string cRoothPathName = "/ui_edit/xml/mount/UI_mountxunyang.gui.xml";

    const string cRideButtonName = "Btn_chengqi";

    const string cUpgradeButtonName = "Btn_shengji";

    const string cAdvanceButtonName = "Btn_tisheng";

    const string cRebirthButtonName = "Btn_fenjie";

    const string cMountName = "Txt_mingcheng";

    const string cStrengthName = "Txt_zhanli";

    const string cSeriesName = "Txt_xibie";

    const string cLvName = "Txt_dengji";

    const string cQualityName = "Txt_pinzhi"; //品质

    const string cJinbiName = "Txt_jinbishuzhi";

    const string cAttributeNmae = "Txt_shuxing"; //属性1
    const string cAttribute = "Txt_shuxingzhi";  //属性1值

    const string cGroupName = "Txt_chengzhang"; //属性成长
    const string cGroup = "Txt_chengzhangzhi";  //属性成长值

    UERoot mRoot;

    MFUIMountSkillDetail mMFUIMountSkillPanel;

    MountsSystem mMountsSystem;

    /// <summary>
    /// Id of the displayed mount, sent with upgrade and advance requests and with a ride request;
    /// it stays 0 until OnClickMount sets it.
    /// </summary>
    int mMountId = 0;

    /// <summary>
    /// Null until OnClickMount stores a mount; the ride, upgrade and rebirth handlers and
    /// showQuality dereference it.
    /// </summary>
    Mount mMountInfo;

    UETextButton mBtnRide;
    UETextButton mBtnUpgrade;
    UETextButton mBtnAdvance;
    UETextButton cBtnRebirth;

    UELabel mUpGradeText;

    UEImageBox redUpgrade;
    UEImageBox redAdvance;

    UELabel mLabelMountName;
    UELabel mLabelStrength;
    UELabel mLabelSeries;
    UELabel mlabelLvName;
    UELabel mlabeColor;
    UELabel mlabelJinbi;
    UELabel mlabelSuipian;

    UEGauge mBlueSuipianGuage;
    UEGauge mRedSuipianGuiage;

    UELabel mSuipianText;

    UEImageBox mSeriesImg;
    /// <summary>
    /// Four attribute rows, filled by findAttributeGroup from widgets suffixed 1 to 4 and written
    /// by showMountAttribute.
    /// </summary>
    UELabel[] mLabelAttributeName = new UELabel[4];
    UELabel[] mLabelAttribute = new UELabel[4];
    UELabel[] mLabelGroupName = new UELabel[4];
    UELabel[] mLabelGroup = new UELabel[4];
    /// <summary>
    /// Indexed directly by the mount's color byte in showQuality; findCard leaves some slots null,
    /// and those colors then show no background.
    /// </summary>
    UEImageBox[] mImgQuanityLv = new UEImageBox[(int)MountConstValue.cQualityCount];
    string starImageName = "Img_xingjie";
    /// <summary>
    /// Star boxes in order, so the first N are made visible for a mount with N stars.
    /// </summary>
    UEImageBox[] mStarImageBox = new UEImageBox[MountConstValue.cStarLength];
    UEImageBox mSeriesImg1;

    UEImageBox mMountBigPic;

    /// <summary>
    /// Language strings read once in InitLang; the display methods use them as status text, label
    /// suffixes or a format pattern.
    /// </summary>
    string moutLock;
    string mountLvError;
    string mountColorError;
    string mountColorLv;
    string mountFullColor;
    string colon;
    string groupLang;

    public MFUIMountDomesPanel()
    {
        // LoadFile must run before Init, because every finder called from Init looks widgets up
        // through mRoot.
        LoadFile();
        Init();
    }

    void LoadFile()
    {
        // Touches are allowed to pass through to whatever lies beneath this form rather than
        // stopping here.
        TouchStopHere = false;
        TouchPassHere = true;
        mRoot = (UIEditor.Instance.CreateFromFile(cRoothPathName)) as UERoot;
        AddChild(mRoot);
    }

    public override void Init()
    {
        // InitLang runs first so the strings exist before any display method can use them.
        InitLang();
        mMountsSystem = (GameSystem.GetGameSystem<MountsSystem>());
        FindCompment();
    }

    /// <summary>
    /// Wires the four buttons to their handlers and hides them along with both red dots; nothing
    /// shows until a mount is displayed.
    /// </summary>
    void findButton()
    {
        mBtnRide = mRoot.GetUI(cRideButtonName) as UETextButton;
        mBtnRide.OnTouchClick = OnClick_Ride;
        mBtnRide.Visible = false;

        mBtnUpgrade = mRoot.GetUI(cUpgradeButtonName) as UETextButton;
        mBtnUpgrade.OnTouchClick = OnClick_Upgrade;
        mBtnUpgrade.Visible = false;

        mBtnAdvance = mRoot.GetUI(cAdvanceButtonName) as UETextButton;
        mBtnAdvance.OnTouchClick = OnClick_Advanced;
        mBtnAdvance.Visible = false;

        cBtnRebirth = mRoot.GetUI(cRebirthButtonName) as UETextButton;
        cBtnRebirth.OnTouchClick = OnClick_Rebirth;
        cBtnRebirth.Visible = false;

        redUpgrade = mRoot.GetUI("Img_shengjitixing") as UEImageBox;
        redUpgrade.Visible = false;

        redAdvance = mRoot.GetUI("Img_pinzhitixing") as UEImageBox;
        redAdvance.Visible = false;
    }

    void findUIObject()
    {
        mLabelMountName = mRoot.GetUI(cMountName) as UELabel;
        mLabelStrength = mRoot.GetUI(cStrengthName) as UELabel;
        mLabelSeries = mRoot.GetUI(cSeriesName) as UELabel;
        mlabelLvName = mRoot.GetUI(cLvName) as UELabel;
        mlabeColor = mRoot.GetUI(cQualityName) as UELabel;
        mlabelJinbi = mRoot.GetUI(cJinbiName) as UELabel;

        // Both fragment gauges and both status texts start hidden; showUpgradeButton and
        // showAdvancedNeed decide which of them appear.
        mBlueSuipianGuage = mRoot.GetUI("Gg_suipianman") as UEGauge;
        mBlueSuipianGuage.Visible = false;

        mRedSuipianGuiage = mRoot.GetUI("Gg_suipian") as UEGauge;
        mRedSuipianGuiage.Visible = false;

        mSuipianText = mRoot.GetUI("Txt_pinzhitiaojian") as UELabel;//碎片进度
        mSuipianText.Visible = false;

        mUpGradeText = mRoot.GetUI("Txt_desc") as UELabel;//升阶文本
        mUpGradeText.Visible = false;
    }

    void findAttributeGroup()
    {
        // Widget names get a suffix from 1 to 4, so index 0 looks up cAttributeNmae + "1" and so
        // on for the other three name patterns.
        for (int index = 0; index < 4; index++)
        {
            string strAttributeName = cAttributeNmae + (index + 1).ToString();
            string strAttribute = cAttribute + (index + 1).ToString();

            string strGroupName = cGroupName + (index + 1).ToString();
            string strGroup = cGroup + (index + 1).ToString();

            mLabelAttributeName[index] = mRoot.GetUI(strAttributeName) as UELabel;
            mLabelAttribute[index] = mRoot.GetUI(strAttribute) as UELabel;

            mLabelGroupName[index] = mRoot.GetUI(strGroupName) as UELabel;
            mLabelGroup[index] = mRoot.GetUI(strGroup) as UELabel;
        }
    }

    void findCard()
    {
        mSeriesImg = mRoot.GetUI("Img_xibie") as UEImageBox;
        mSeriesImg1 = mRoot.GetUI("Img_xibie1") as UEImageBox;

        // Only slots 2 to 5 have a quality background, and showQuality skips the null slots when
        // hiding.
        mImgQuanityLv[0] = null;
        mImgQuanityLv[1] = null;
        mImgQuanityLv[2] = mRoot.GetUI("Img_lvdi") as UEImageBox;
        mImgQuanityLv[3] = mRoot.GetUI("Img_landi") as UEImageBox;
        mImgQuanityLv[4] = mRoot.GetUI("Img_zidi") as UEImageBox;
        mImgQuanityLv[5] = mRoot.GetUI("Img_chengdi") as UEImageBox;
        mImgQuanityLv[6] = null;
        mImgQuanityLv[7] = null;

        mMountBigPic = mRoot.GetUI("Img_huanshou") as UEImageBox;

        for (int i = 0; i < MountConstValue.cStarLength; i++)
        {
            string iconName = starImageName + (i + 1).ToString();
            mStarImageBox[i] = mRoot.GetUI(iconName) as UEImageBox;
        }
    }

    protected override void FindCompment()
    {
        findButton();
        findUIObject();
        findAttributeGroup();
        findCard();
    }

    void OnClick_Ride(DisplayNode sender)
    {
        // When the mount's action flag is set the request is sent with 0 instead of the mount id,
        // so the same button acts as a toggle.
        if (mMountInfo.getIsAction())
        {
            mMountsSystem.RequestRideMount(0);
        }
        else
        {
            mMountsSystem.RequestRideMount(mMountId);
        }
    }

    void OnClick_Upgrade(DisplayNode sender)
    {
        // Copies the required-item map into a fresh dictionary; keys come from a dictionary, so
        // Add cannot meet a duplicate, and a null map gives an empty list.
        stResInfo stuffList = new stResInfo();
        Dictionary<int, int> tempDic = mMountInfo.getNeedItemMap();
        if (tempDic != null)
        {
            foreach (KeyValuePair<int, int> kvp in tempDic)
            {
                stuffList.Add(kvp.Key, kvp.Value);
            }
        }
        // The upgrade request is sent only from this callback; the delegate reads the mMountId
        // field when it runs, so it uses whatever mount is current at that moment.
        RoleDataManager.getInstance().checkStuffIsEnough(stuffList,
            new RoleDataManager.OkHandle(
            delegate() //回调函数
            {
                mMountsSystem.RequestUpgradeMount(mMountId);
            }));
    }

    void OnClick_Advanced(DisplayNode sender)
    {
        mMountsSystem.RequestAdvancedMount(mMountId);
    }

    void OnClick_Rebirth(DisplayNode sender)
    {
        // A new rebirth panel is created on every click, added to the Tip layer and given the
        // mount before Show is called.
        MFUIMountReBirthPanel mMFUIReBirthPanel = new MFUIMountReBirthPanel();
        MFUISystem.UIStage.LayerAddChild(mMFUIReBirthPanel, UILayer.Tip);
        mMFUIReBirthPanel.showMountInfo(mMountInfo);
        mMFUIReBirthPanel.Show();
    }

    void showQuality(byte color)
    {
        // Hides every quality background before showing only the one indexed by color; the label
        // text comes from mMountInfo, not from the argument.
        for (byte i = 0; i < MountConstValue.cQualityCount; i++)
        {
            if (mImgQuanityLv[i] != null)
            {
                mImgQuanityLv[i].Visible = false;
            }
        }
        if (mImgQuanityLv[color] != null)
        {
            mImgQuanityLv[color].Visible = true;
        }
        mlabeColor.Text = mMountInfo.getColorName();
        mlabeColor.SetTextColor(TextConstant.GetColorByItemLv(color));
    }

    void showStar(int starNum)
    {
        for (byte i = 0; i < 15; i++)
        {
            // Boxes below starNum are shown and the rest hidden; for example, starNum 3 shows
            // indices 0 to 2.
            if (i < starNum)
            {
                mStarImageBox[i].Visible = true;
            }
            else if (mStarImageBox[i] != null)
            {
                mStarImageBox[i].Visible = false;
            }
        }
    }

    void showSeries(int series)
    {
        // The image name is the fixed prefix followed by the decimal series number, and the same
        // image is set on both series boxes.
        string path = "9000010" + series;
        Image img = MFUICommon.CreateImage(path, "/dynamic/huanshou/", ".png");

        mSeriesImg.SetImage(img);
        mSeriesImg1.SetImage(img);
    }

    public void OnClickMount(Mount mMount)
    {
        Visible = true;
        mMountInfo = mMount;
        // The mount and its id must be stored before showMountDetial, because showQuality and the
        // handlers read these fields.
        mMountId = mMount.getMountId();
        showMountDetial(mMount);
    }

    void showMountDetial(Mount mMount)
    {
        mLabelMountName.Text = mMount.getName();
        byte test = mMount.getColor();
        mLabelMountName.SetTextColor(TextConstant.GetColorByItemLv(test));

        mlabelLvName.Text = mMount.getLevel().ToString();//设置等级

        string path = mMount.getPic();
        Image img = MFUICommon.CreateImage(path, "/dynamic/huanshou/", ".png");
        mMountBigPic.SetImage(img);

        showStar(mMount.getStar());
        // The ride and rebirth buttons appear only for a mount the player owns.
        updateRideButton(mMount);
        cBtnRebirth.Visible = mMount.getIsHave();
        // Upgrade needs come before showQuality; showQuality reads mMountInfo, which OnClickMount
        // has already set.
        showUpgradeNeed(mMount);

        showAdvancedNeed(mMount);
        showQuality(test);

        mLabelSeries.Text = mMount.getSeriesName();
        showSeries(mMount.getSeries());

        showButtonPanel(mMount);
        showBattle(mMount);
    }

    void showBattle(Mount mMount)
    {
        mLabelStrength.Text = mMount.getBattle().ToString();
    }

    void updateRideButton(Mount mMount)
    {
        // The button text is entry 1 of the "rideState" dictionary when the action flag is set and
        // entry 0 otherwise.
        mBtnRide.Visible = mMount.getIsHave();
        if (mMount.getIsAction())
        {
            string stateText = ItemManager.getInstance.gameDictMap.getValue("rideState", "gameDictMap1").getValue(1, "gameDictMap2");
            mBtnRide.SetButtonText(stateText);
        }
        else
        {
            string stateText = ItemManager.getInstance.gameDictMap.getValue("rideState", "gameDictMap1").getValue(0, "gameDictMap2");
            mBtnRide.SetButtonText(stateText);
        }
    }

    void InitLang()
    {
        // Each string is one numbered entry under its dictionary key; mountColorLv is later used
        // as a format pattern taking the required level.
        moutLock = ItemManager.getInstance.gameDictMap.getValue("mountTrainError", "gameDictMap1").getValue(1, "gameDictMap2");
        mountColorError = ItemManager.getInstance.gameDictMap.getValue("mountTrainError", "gameDictMap1").getValue(2, "gameDictMap2");
        mountLvError = ItemManager.getInstance.gameDictMap.getValue("mountTrainError", "gameDictMap1").getValue(3, "gameDictMap2");
        mountColorLv = ItemManager.getInstance.gameDictMap.getValue("mountQualityError", "gameDictMap1").getValue(1, "gameDictMap2");
        mountFullColor = ItemManager.getInstance.gameDictMap.getValue("mountQualityError", "gameDictMap1").getValue(2, "gameDictMap2");
        colon = ItemManager.getInstance.gameDictMap.getValue("mountAttDivision", "gameDictMap1").getValue(1, "gameDictMap2");
        groupLang = ItemManager.getInstance.gameDictMap.getValue("mountAttrGrowup", "gameDictMap1").getValue(1, "gameDictMap2");
    }

    //需求按钮
    bool showUpgradeButton(Mount mMount)
    {
        // Returns true when upgrading is blocked, and showUpgradeNeed then skips the material
        // display. The checks run in order: not owned, then level at or above the player's, then
        // level at or above the mount's required level.
        bool retTrue = true;
        redUpgrade.Visible = false;
        if (mMount.getIsHave() == false)
        {
            mBtnUpgrade.Visible = false;
            mUpGradeText.Visible = true;
            mUpGradeText.Text = moutLock;
            return retTrue;
        }
        else
        {
            mBtnUpgrade.Visible = true;
            mUpGradeText.Visible = false;
        }

        int pLvl = GameData.Instance.m_Data_CharacterInfo.lvl;//玩家等级
        // For example, with the player at level 30 a mount at level 30 is blocked here with the
        // level error, even if its own required level is higher.
        if (mMount.getLevel() >= pLvl)
        {
            mBtnUpgrade.Enable = false;
            mBtnUpgrade.Disable = true;
            mUpGradeText.Visible = true;
            mUpGradeText.Text = mountLvError;
            return retTrue;
        }

        // Reaching getDomesNeedLv blocks upgrading with the mountColorError text.
        if (mMount.getLevel() >= mMount.getDomesNeedLv())
        {
            mBtnUpgrade.Enable = false;
            mBtnUpgrade.Disable = true;
            mUpGradeText.Visible = true;
            mUpGradeText.Text = mountColorError;
            return retTrue;
        }

        mBtnUpgrade.Enable = true;
        mBtnUpgrade.Disable = false;
        mUpGradeText.Visible = false;
        retTrue = false;
        return retTrue;
    }

    void showUpgradeNeed(Mount mMount)
    {
        // This runs first, so the button and status text are already set before the material slots
        // are reset below.
        bool retButton = showUpgradeButton(mMount);
        //显示材料
        UELabel[] mLabelNum = new UELabel[2];
        UEImageBox[] mImageRes = new UEImageBox[2];
        UEImageBox[] mImageColor = new UEImageBox[2];

        string strImgRes = "Img_res";
        string strImgColor = "Img_color";
        string strTextNum = "Txt_num";

        // The two material slots are looked up again and cleared on every call, so a mount with
        // fewer needs shows no stale icons or counts.
        for (int i = 0; i < 2; i++)
        {
            string strCur = strTextNum + (i + 1);
            mLabelNum[i] = mRoot.GetUI(strCur) as UELabel;
            mLabelNum[i].Text = string.Empty;

            string strRes = strImgRes + (i + 1);
            mImageRes[i] = mRoot.GetUI(strRes) as UEImageBox;
            mImageRes[i].Visible = false;
            mImageRes[i].SetImage(null);

            string strColor = strImgColor + (i + 1);
            mImageColor[i] = mRoot.GetUI(strColor) as UEImageBox;
            mImageColor[i].Visible = false;
            mImageColor[i].SetImage(null);
        }
        // 显示材料结束
        redUpgrade.Visible = false;
        if (retButton)
        {
            return;
        }

        bool canUpgrade = true;

        // Slots are filled in the dictionary's enumeration order, one slot per entry; a null map
        // leaves both slots empty and the dot hidden.
        Dictionary<int, int> tempUpgradeItemMap = mMount.getNeedItemMap();
        if (tempUpgradeItemMap != null)
        {
            int index = 0;
            foreach (KeyValuePair<int, int> kvp in tempUpgradeItemMap)
            {
                mLabelNum[index].Text = kvp.Value.ToString();
                int itemCount = RoleDataManager.getInstance().getItemCount(kvp.Key);
                // A count below the requirement turns red and clears canUpgrade, so one short item
                // is enough to keep the red dot off.
                if (itemCount < kvp.Value)
                {
                    mLabelNum[index].SetTextColor(TextConstant.COLOR_RED);
                    canUpgrade = false;
                }
                else
                {
                    mLabelNum[index].SetTextColor(TextConstant.COLOR_WHITE);
                }

                mImageRes[index].Visible = true;
                ItemBase item = ItemManager.getInstance.getItem(kvp.Key);
                Image img = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
                Rectangle2D imgAtlasRect = new Rectangle2D(0, 0, img.Width, img.Height);
                mImageRes[index].SetImage(img, imgAtlasRect);

                mImageColor[index].Visible = true;
                int imgColor = item.getItemColor();
                // The frame image index is the item color minus one, so an item of color 3 uses
                // "img_ck_002".
                Image imgQuality = MFUICommon.CreateImage("img_ck_00" + (imgColor - 1), "/Icon/", ".png");
                mImageColor[index].SetImage(imgQuality);

                index++;
            }

            // The red upgrade dot appears only when the mount's action flag is set and every
            // listed item is held in sufficient quantity.
            if (mMount.getIsAction() && canUpgrade)
            {
                redUpgrade.Visible = true;
            }
        }
    }

    // 进阶需求
    void showAdvancedNeed(Mount mMount)
    {
        // The dot, the status text and both gauges are reset on every call, so only the branch
        // taken below decides what is visible.
        redAdvance.Visible = false;
        mSuipianText.Visible = false;
        mBlueSuipianGuage.Visible = false;
        mRedSuipianGuiage.Visible = false;
        if (mMount.getIsHave() == false)
        {
            mBtnAdvance.Visible = false;
            mRedSuipianGuiage.Visible = false;
            mBlueSuipianGuage.Visible = false;
            mSuipianText.Visible = false;
            return;
        }
        else
        {
            mBtnAdvance.Visible = true;
        }
        // Below the advance level, the button is disabled and the text explains why; a required
        // level of exactly 65536 shows the full-quality text instead of a formatted level.
        if (mMount.getLevel() < mMount.getAdvanceNeedLv())
        {
            mBtnAdvance.Enable = false;
            mBtnAdvance.Disable = true;
            mSuipianText.Visible = true;

            if (mMount.getAdvanceNeedLv() == 65536)
            {
                mSuipianText.Text = mountFullColor;
            }
            else
            {
                mSuipianText.Text = string.Format(mountColorLv, mMount.getAdvanceNeedLv());
            }
        }
        else
        {
            // At or above the advance level, the decision rests on fragments: the held count
            // getMountSpall against the required count getAdvanceSpall.
            int curCount = mMount.getMountSpall();
            int maxCount = mMount.getAdvanceSpall();
            if (curCount >= maxCount && maxCount != 0)
            {
                mBtnAdvance.Enable = true;
                mBtnAdvance.Disable = false;

                redAdvance.Visible = true;
            }
            else
            {
                mBtnAdvance.Enable = false;
                mBtnAdvance.Disable = true;
            }
            // A required fragment count of 0 means the mount is at maximum quality; that case fails
            // the check above, so the advance button stays disabled and its dot hidden.
            if (curCount >= maxCount && maxCount != 0)
            {
                // With enough fragments the blue gauge is shown full with a "cur / max" label, for
                // example "12 / 10".
                mBlueSuipianGuage.Visible = true;

                mBlueSuipianGuage.Percent = Mathf.Clamp01(1f);
                mBlueSuipianGuage.Text = curCount.ToString() + " / " + maxCount.ToString();
            }
            else if (maxCount == 0)
            {
                maxCount = 1;
                mSuipianText.Visible = true;
                mSuipianText.Text = mountFullColor;
            }
            else
            {
                // Otherwise the red gauge shows the fraction held, clamped to 0..1; for example, 3
                // of 10 gives 0.3 and the label "3 / 10".
                mRedSuipianGuiage.Visible = true;
                mRedSuipianGuiage.Percent = Mathf.Clamp01(curCount * 1.0f / maxCount);
                mRedSuipianGuiage.Text = curCount.ToString() + " / " + maxCount.ToString();
            }
        }
    }

    void showMountAttribute(Mount mMount)
    {
        // Fills at most four rows from the base property list, and entries past the fourth are not
        // shown. With two properties, rows 0 and 1 are filled and rows 2 and 3 are blanked, with
        // their growth-name labels hidden.
        List<ItemBase.BaseProperty> oList = mMount.getBasePList();
        int j = 0;
        int i = 0;
        for (; i < 4; i++)
        {
            if (j < oList.Count)
            {
                // The name label is the property name plus the colon string, and the growth label
                // is the name plus the growth suffix.
                mLabelAttributeName[i].Text = oList[j].name + colon;
                mLabelAttribute[i].Text = oList[j].nowBaseP.ToString();

                mLabelGroupName[i].Visible = true;
                mLabelGroupName[i].Text = oList[j].name + groupLang;
                mLabelGroup[i].Text = oList[j].nowAdvP.ToString();

                j++;
            }
            else
            {
                mLabelAttributeName[i].Text = string.Empty;
                mLabelAttribute[i].Text = string.Empty;

                mLabelGroupName[i].Visible = false;
                mLabelGroup[i].Text = string.Empty;
            }
        }
    }

    void showButtonPanel(Mount mMount)
    {
        showMountAttribute(mMount);
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }

    public override void Dispose()
    {
        // UnInit runs before base.Dispose; here it has nothing to release.
        UnInit();
        base.Dispose();
    }

    public override void UnInit()
    {
    }
}
