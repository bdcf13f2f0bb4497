/*
 * Builds a carousel of three talent banners from a layout file and hosts a skill panel that lists
 * the skills of whichever banner is centred. The carousel keeps one banner at X 0 and parks the
 * other two at 960 and -960. The constructor loads the layout, and Init creates the skill panel,
 * clones the banner template from the player's skill tree snapshot, picks the starting banner and
 * registers two SkillSystem callbacks. Arrow clicks slide two banners with a one second
 * MoveAction, snap the third to the far side, and block further clicks through isSlide until a
 * move finishes. Status buttons send equip requests, the SkillSystem callbacks refresh the banners
 * and skill list, and Dispose resets the fields and clears only the callbacks that still point to
 * this panel.
 */
using System.Collections.Generic;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;
using CommonUI.Editor;


public class MFUITalentPanel : MFUIFormBase
{
    /// <summary>
    /// Root of the loaded layout; every widget lookup by name goes through it, so it must exist
    /// before Init runs.
    /// </summary>
    UERoot mRoot;

    MFUISkillPanel mSkillPanel;

    /// <summary>
    /// Skill tree id of the centred banner, read from that banner's UserTag; reused whenever the
    /// skill list is reloaded after an equip or skill change.
    /// </summary>
    int mCurTalentId;

    /// <summary>
    /// The three banner clones in snapshot order; index i always belongs to talentList[i], which
    /// SetTalentOpenState and TalentEquip rely on when they pair the two lists by index.
    /// </summary>
    List<UECanvas> mTalentList = new List<UECanvas>();

    /// <summary>
    /// One-based position (1 to 3) of the centred banner, so mTalentList[mCurTalentIndex - 1] is
    /// the canvas at X 0.
    /// </summary>
    int mCurTalentIndex = 1;

    /// <summary>
    /// False while a slide animation runs; both arrow handlers return early until
    /// HandleFinishCallBack sets it back.
    /// </summary>
    private bool isSlide = true;

    public PANEL_SKILL_TYPE mSkillType = PANEL_SKILL_TYPE.UPGRADE;

    public MFUITalentPanel()
    {
        TouchStopHere = false;
        TouchPassHere = true;
        // Loading runs in the constructor, so the skill panel and banners are fully built as soon
        // as the panel object exists.
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/jinengnew/skillTreeBanner.gui.xml") as UERoot;

        AddChild(mRoot);

        // Init looks widgets up through mRoot, so it can only run after the layout has been
        // created and attached.
        Init();
    }

    #region override

    public override void Init()
    {
        UECanvas cvsSkill = mRoot.GetUI("Cvs_skill") as UECanvas;

        mSkillPanel = new MFUISkillPanel();
        cvsSkill.AddChild(mSkillPanel);

        // The handler names follow the direction the banners slide: OnClickLeft moves them toward
        // negative X, and it is wired to the turn-right button.
        mRoot.GetUI("btn_turnLeft").OnTouchClick = OnClickRight;
        mRoot.GetUI("btn_turnRight").OnTouchClick = OnClickLeft;

        SkillSystem skillSys = GameSystem.GetGameSystem<SkillSystem>();
        // Plain assignment replaces any callback set before, so only the latest panel receives
        // these notifications.
        skillSys.OnTalentEquip = TalentEquip;
        skillSys.OnSkillListChangeNotify = SkillListChangeNotify;

        // InitTalent must come after mSkillPanel is created, because SetCurTalent pushes the
        // starting skill list into it.
        InitTalent();
    }

    public override void Dispose()
    {
        mTalentList.Clear();
        if(mSkillPanel != null)
        {
            mSkillPanel.RemoveFromParent(false);
            mSkillPanel.Dispose();
            mSkillPanel = null;
        }
        // The index, id and slide flag go back to their field initialiser values.
        mCurTalentIndex = 1;
        mCurTalentId = 0;
        isSlide = true;

        SkillSystem skillSys = GameSystem.GetGameSystem<SkillSystem>();
        if (skillSys != null)
        {
            // A callback is cleared only if it is still this panel's method, so a handler set
            // later by another object stays in place.
            if (skillSys.OnTalentEquip == TalentEquip)
            {
                skillSys.OnTalentEquip = null;
            }
            if (skillSys.OnSkillListChangeNotify == SkillListChangeNotify)
            {
                skillSys.OnSkillListChangeNotify = null;
            }
        }

        base.Dispose();
    }

    /// <summary>
    /// Forwards to the skill panel and does nothing once Dispose has cleared it.
    /// </summary>
    public void LookSkill(int skillId)
    {
        if (mSkillPanel != null)
        {
            mSkillPanel.LookSkill(skillId);
        }
    }

    #endregion

    /// <summary>
    /// Advances the carousel by one: the centred banner slides to -960, the next one (wrapping from
    /// 3 to 1) slides from 960 to 0, and the remaining banner is snapped to 960 so it waits on the
    /// right. Example: at index 2, banner 1 slides to -960, banner 2 slides to 0, banner 0 is
    /// placed at 960, the index becomes 3 and banner 2's tag becomes the current talent id.
    /// </summary>
    private void OnClickLeft(DisplayNode sender)
    {
        if (!isSlide)
        {
            return;
        }

        int targetId = 0;
        if (mCurTalentIndex == 1)
        {
            TalentMove(mTalentList[0], -960);
            TalentMove(mTalentList[1], 0);
            // Snapped rather than animated: this banner sat at -960 and must now wait on the right
            // for the next click.
            mTalentList[2].X = 960;
            mCurTalentIndex = 2;

            targetId = mTalentList[1].UserTag;
        }
        else if (mCurTalentIndex == 2)
        {
            TalentMove(mTalentList[1], -960);
            TalentMove(mTalentList[2], 0);
            mTalentList[0].X = 960;
            mCurTalentIndex = 3;

            targetId = mTalentList[2].UserTag;
        }
        else
        {
            TalentMove(mTalentList[2], -960);
            TalentMove(mTalentList[0], 0);
            mTalentList[1].X = 960;
            mCurTalentIndex = 1;

            targetId = mTalentList[0].UserTag;
        }

        // The skill list reloads at click time and does not wait for the slide to finish.
        mCurTalentId = targetId;
        if (mSkillPanel != null)
        {
            mSkillPanel.SetSkillList(targetId, mSkillType, MFUISkillPanel.SKILLIST_TYPE.TALENT_CHANGE);
        }
    }

    /// <summary>
    /// Steps the carousel back by one, mirroring OnClickLeft: the centred banner slides to 960, the
    /// previous one (wrapping from 1 to 3) slides from -960 to 0, and the third is snapped to -960.
    /// Example: at index 1, banner 2 slides to 0, banner 0 slides to 960, banner 1 is placed at
    /// -960 and the index becomes 3.
    /// </summary>
    private void OnClickRight(DisplayNode sender)
    {
        if (!isSlide)
        {
            return;
        }

        int targetId = 0;
        if (mCurTalentIndex == 1)
        {
            TalentMove(mTalentList[2], 0);
            TalentMove(mTalentList[0], 960);
            mTalentList[1].X = -960;
            mCurTalentIndex = 3;

            targetId = mTalentList[2].UserTag;
        }
        else if (mCurTalentIndex == 3)
        {
            TalentMove(mTalentList[1], 0);
            TalentMove(mTalentList[2], 960);
            mTalentList[0].X = -960;
            mCurTalentIndex = 2;

            targetId = mTalentList[1].UserTag;
        }
        else
        {
            TalentMove(mTalentList[0], 0);
            TalentMove(mTalentList[1], 960);
            mTalentList[2].X = -960;
            mCurTalentIndex = 1;

            targetId = mTalentList[0].UserTag;
        }

        mCurTalentId = targetId;
        if (mSkillPanel != null)
        {
            mSkillPanel.SetSkillList(targetId, mSkillType, MFUISkillPanel.SKILLIST_TYPE.TALENT_CHANGE);
        }
    }

    /// <summary>
    /// Starts a one second decelerating slide of cvs to x, keeping its Y, and locks the arrow
    /// buttons; each arrow click calls this twice.
    /// </summary>
    private void TalentMove(UECanvas cvs, float x)
    {
        isSlide = false;

        MoveAction action = new MoveAction();
        action.TargetX = x;
        action.TargetY = cvs.Y;
        action.Duration = 1.0f;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.Decelerate;
        // Both actions started by one click report to this same callback.
        action.ActionFinishCallBack = HandleFinishCallBack;
        cvs.AddAction(action);
    }

    /// <summary>
    /// Clears the slide lock as soon as any action started by TalentMove reports completion.
    /// </summary>
    private void HandleFinishCallBack(IActionCompment sender)
    {
        UECanvas cvs = sender as UECanvas;
        isSlide = true;
    }

    /// <summary>
    /// Creates the banners from the first three snapshot entries, so the snapshot needs at least
    /// three. The starting banner is the last entry with status 0; if no entry has status 0, banner
    /// 1 is used with the first entry's id. Example: statuses 2, 0, 1 give curIndex 2 and the
    /// second entry's id, and statuses 0, 2, 0 give curIndex 3.
    /// </summary>
    private void InitTalent()
    {
        List<SkillTreeSnap> talentList = RoleDataManager.getInstance().getPlayer().skillData.getSkillTreeSnap();

        UECanvas cvsList = mRoot.GetUI("Cvs_STB") as UECanvas;

        UECanvas templateCvs = mRoot.GetUI("Cvs_skillTreeBanner") as UECanvas;
        // The template stays hidden and serves only as the source of the clones.
        templateCvs.Visible = false;
        int curIndex = 0;
        int defaultTalentId = 0;
        for (int i = 0; i < 3; i++)
        {
            UECanvas cvs = templateCvs.Clone() as UECanvas;
            cvs.Visible = true;

            mTalentList.Add(cvs);

            SetTalentInfo(cvs, talentList[i]);

            cvsList.AddChild(cvs);

            // The skill tree id is stored on the canvas so the arrow handlers can read it back
            // after a slide.
            cvs.UserTag = talentList[i].skillTreeId;

            //set tanlent index
            if (talentList[i].skillTreeStatus == 0)
            {
                curIndex = i + 1;
                defaultTalentId = talentList[i].skillTreeId;
            }
            else if (i == 0)
            {
                defaultTalentId = talentList[i].skillTreeId;
            }
        }

        if (curIndex > 0)
        {
            SetCurTalent(curIndex, defaultTalentId);
        }
        else
        {
            SetCurTalent(1, defaultTalentId);
        }

        SetTalentOpenState(talentList);
    }

    /// <summary>
    /// Counts the entries with status 3 among the first three. Each banner whose entry has status 3
    /// then shows lab_skillTreeOpen2 when exactly one such entry exists, and lab_skillTreeOpen1
    /// when there are two or more. Both labels are hidden first, so a refresh also clears old
    /// state. Example: statuses 3, 3, 1 show lab_skillTreeOpen1 on banners 0 and 1.
    /// </summary>
    private void SetTalentOpenState(List<SkillTreeSnap> talentList)
    {
        int superNum = 0;
        for (int i = 0; i < 3; i++)
        {
            if (talentList[i].skillTreeStatus == 3)
            {
                superNum++;
            }
        }

        for (int i = 0; i < mTalentList.Count; i++)
        {
            UELabel lab1 = mTalentList[i].GetUI("lab_skillTreeOpen1") as UELabel;
            lab1.Visible = false;
            UELabel lab2 = mTalentList[i].GetUI("lab_skillTreeOpen2") as UELabel;
            lab2.Visible = false;

            if (talentList[i].skillTreeStatus != 3)
            {
                continue;
            }

            if (superNum == 1)
            {
                lab2.Visible = true;
            }
            else if (superNum >= 2)
            {
                lab1.Visible = true;
            }
        }
    }

    /// <summary>
    /// Places the banners without animation: mTalentList[index - 1] goes to 0, the next one
    /// (wrapping) to 960 and the previous one to -960, which is the layout both arrow handlers
    /// expect. An index outside 1 to 3 leaves the positions unchanged but is still stored.
    /// </summary>
    private void SetCurTalent(int index, int talentId)
    {
        switch (index)
        {
            case 1:
                mTalentList[0].X = 0;
                mTalentList[1].X = 960;
                mTalentList[2].X = -960;
                break;
            case 2:
                mTalentList[0].X = -960;
                mTalentList[1].X = 0;
                mTalentList[2].X = 960;
                break;
            case 3:
                mTalentList[0].X = 960;
                mTalentList[1].X = -960;
                mTalentList[2].X = 0;
                break;
        }

        mCurTalentIndex = index;

        if (mSkillPanel != null)
        {
            mSkillPanel.SetSkillList(talentId, mSkillType, MFUISkillPanel.SKILLIST_TYPE.TALENT_CHANGE);
        }

        mCurTalentId = talentId;
    }

    /// <summary>
    /// Fills one banner from a snapshot entry; the banner image is set only when it can be created.
    /// Exactly one of four buttons is shown for skillTreeStatus 0 to 3: btn1, btn4, btn2 and btn3
    /// in that order. Any other status leaves all four hidden. Only btn4 and btn2 get a click
    /// handler and the tree id in UserTag.
    /// </summary>
    private void SetTalentInfo(UECanvas cvs, SkillTreeSnap talentInfo)
    {
        Image bannerImage = MFUICommon.CreateImage(talentInfo.skillTreeBanner, "/dynamic/jineng/", ".png");
        if (bannerImage != null)
        {
            UEImageBox imgBanner = cvs.GetUI("img_skillTree_Banner") as UEImageBox;
            imgBanner.SetImage(bannerImage);
        }

        UETextBox desc = cvs.GetUI("lab_skillTreeDesc") as UETextBox;
        desc.Text = talentInfo.skillTreeDescLang;

        UETextButton btn1 = cvs.GetUI("btn_skillTreeBtn1") as UETextButton;
        UETextButton btn2 = cvs.GetUI("btn_skillTreeBtn2") as UETextButton;
        UETextButton btn3 = cvs.GetUI("btn_skillTreeBtn3") as UETextButton;
        UETextButton btn4 = cvs.GetUI("btn_skillTreeBtn4") as UETextButton;
        // All four are hidden first because this also runs on refresh, when a banner's status may
        // have changed.
        btn1.Visible = btn2.Visible = btn3.Visible = btn4.Visible = false;
        switch (talentInfo.skillTreeStatus)
        {
            case 0:
                btn1.Visible = true;
                btn1.Enable = true;
                break;
            case 1:
                btn4.Visible = true;
                btn4.OnTouchClick = OnClickSwitch;
                btn4.UserTag = talentInfo.skillTreeId;
                break;
            case 2:
                btn2.Visible = true;
                btn2.OnTouchClick = OnClickActive;
                btn2.UserTag = talentInfo.skillTreeId;
                break;
            case 3:
                btn3.Visible = true;
                btn3.Enable = true;
                break;
        }
    }

    /// <summary>
    /// Registered on SkillSystem in Init: re-reads the snapshot, refills the three banners in place
    /// and reloads the skill list for the tree that is still centred; carousel positions are left
    /// as they are.
    /// </summary>
    private void TalentEquip()
    {
        List<SkillTreeSnap> talentList = RoleDataManager.getInstance().getPlayer().skillData.getSkillTreeSnap();
        for (int i = 0; i < 3; i++)
        {
            SetTalentInfo(mTalentList[i], talentList[i]);
        }

        SetTalentOpenState(talentList);

        if (mSkillPanel != null)
        {
            mSkillPanel.SetSkillList(mCurTalentId, mSkillType, MFUISkillPanel.SKILLIST_TYPE.TALENT_CHANGE);
        }
    }

    /// <summary>
    /// Passes the tree id that SetTalentInfo stored on btn2 to TalentEquipRequest with 1 as the
    /// second argument; OnClickSwitch does the same for btn4 with 2.
    /// </summary>
    private void OnClickActive(DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;

        GameSystem.GetInstance().GetSkillSystem().TalentEquipRequest(btn.UserTag, 1);
    }

    private void OnClickSwitch(DisplayNode sender)
    {
        UETextButton btn = sender as UETextButton;

        GameSystem.GetInstance().GetSkillSystem().TalentEquipRequest(btn.UserTag, 2);
    }
    /// <summary>
    /// The only caller here that reloads with SKILL_CHANGE instead of TALENT_CHANGE, keeping the
    /// current tree.
    /// </summary>
    private void SkillListChangeNotify()
    {
        if (mSkillPanel != null)
        {
            mSkillPanel.SetSkillList(mCurTalentId, mSkillType, MFUISkillPanel.SKILLIST_TYPE.SKILL_CHANGE);
        }
    }

    /// <summary>
    /// Dereferences mSkillPanel without a null check, so it needs the panel alive, that is before
    /// Dispose.
    /// </summary>
    public void SetSwitchTag()
    {
        mSkillPanel.SetSkillList(mCurTalentId, mSkillType, MFUISkillPanel.SKILLIST_TYPE.TALENT_CHANGE);
    }
}
