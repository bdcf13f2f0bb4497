/*
 * Builds the bottom middle strip of the main city screen from a GUI layout file and fills it with
 * function buttons. The constructor loads the layout and adds it as a child. Init then looks up
 * the widgets, subscribes to the task system's guide-avatar and task-effect events, binds the NPC
 * menu button, and builds the buttons. FlushOpenFun rebuilds the whole button row from the R_B
 * open-function cells on Init, whenever map buttons load, and before an unlock. UnInit, which
 * Dispose also calls, removes the event handlers and the NPC click handler.
 */
using System;
using System.Collections.Generic;
using CommonLang;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.UI;

/// <summary>
/// 主界面底部中间栏
/// </summary>
public class MFUIMainCityFormRB : MFUIMainCityFormData
{
    UECanvas CanMain;
    UECanvas CanHorizontanl;//按鈕

    /// <summary>
    /// Names the canvas that receives the cloned function buttons. InitUI also looks up the same
    /// node by its literal name to set touch pass-through.
    /// </summary>
    string CANHORIZONTALNAME = "YX01";

    UEImageBox mAvatarImageBox;

    UETextButton FINDING;//自动寻路
    string FINDINGname = "R_D_ImgFB";

    #region NPC对话
    string mAvatarImageBoxName = "img_npc";

    /// <summary>
    /// NPC菜单界面
    /// </summary>
    UETextButton btnNpcMenu;

    UEImageBox mTaskEffect;
    #endregion

    public MFUIMainCityFormRB(MFUIMainCityForm parent, MFUIMainCityHUD hud)
        :base(parent, hud, OpenFunUIPos.Null)
    {
        // Only the layout is loaded here. Widget lookup and event wiring wait for Init, which must
        // run before any method that uses the widget fields.
        LoadFile();
    }

    public override void Init()
    {
        InitUI();
        InitUICallBack();

        FlushOpenFun();
    }

    public override void UnInit()
    {
        UninitUICallBack();   
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override uint GetID()
    {
        return 0;
    }

    public override void Dispose()
    {
        UnInit();
        base.Dispose();
    }

    private void LoadFile()
    {
        // mRoot is set only here, and InitUI reads every widget from it.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/zhuUInew/YX.xml.gui.xml");
        AddChild(mRoot);
    }

    /// <summary>
    /// 播放任务光效
    /// </summary>
    /// <param name="isPlay"></param>
    private void PlayTaskEffect(bool isPlay)
    {
        // The HUD_WELSAZO debug flag always hides the effect, whatever isPlay says.
        if (GameDebug.HUD_WELSAZO)
        {
            mTaskEffect.Visible = false;
        }else
        {
            mTaskEffect.Visible = isPlay;
        } 
    }

    private void InitUI()
    {
        mRoot.TouchPassHere = true;
        TouchPassHere = true; 

        CanMain = mRoot.GetUI("ZhuUI") as UECanvas;
        CanMain.TouchPassHere = true;
        mRoot.GetUI("YX01").TouchPassHere = true;
        // The canvas is shifted by the stage offset on both axes.
        CanMain.X = CanMain.X + MFUISystem.UIStage.StageOffsetX;
        CanMain.Y = CanMain.Y + MFUISystem.UIStage.StageOffsetY;
        CanHorizontanl = mRoot.GetUI(CANHORIZONTALNAME) as UECanvas;//底下按钮的位置

        FINDING = mRoot.GetUI(FINDINGname) as UETextButton;

        // A click hands straight off to the task system's way-finding.
        FINDING.OnTouchClick = FindingClickFun;

        //NPC对话
        mAvatarImageBox = mRoot.GetUI(mAvatarImageBoxName) as UEImageBox;

        mTaskEffect = mRoot.GetUI("Eff_dangqian") as UEImageBox;

        btnNpcMenu = mRoot.GetUI("YZ_NPC") as UETextButton;
    }

    private void UninitUICallBack()
    {
        if (GameSystem.GetInstance().GetTaskSystem() != null)
        {
            // Both handlers are removed only when the task system still exists.
            GameSystem.GetInstance().GetTaskSystem().OnSetGuideAvatarEvent -= ShowTaskAvatar;
            GameSystem.GetGameSystem<TaskSystem>().OnPlayAnimationEvent -= PlayTaskEffect;
        }
        btnNpcMenu.OnTouchClick = null;
    }

    /// <summary>
    /// 监听指引系统和任务系统
    /// </summary>
    private void InitUICallBack()
    {
        GameSystem.GetInstance().GetTaskSystem().OnSetGuideAvatarEvent += ShowTaskAvatar;
        GameSystem.GetGameSystem<TaskSystem>().OnPlayAnimationEvent += PlayTaskEffect;
        btnNpcMenu.OnTouchClick = mHud.OnNpcMenu;
    }

    protected override void OnLoadMapButton()
    {
        base.OnLoadMapButton();
        FlushOpenFun();
    }

    /// <summary>
    /// 底部按钮
    /// </summary>
    /// <param name="ids"></param>
    private void ActiveBottomButton(List<MapButtonElement> ids)
    {
        MapButtonElement ele = null;
        int targetShowpos = -1;
        // Walks the list from last to first. When a position i matches the button being unlocked,
        // every lower position is then handled as a button to the left of it.
        for (var i = ids.Count - 1; i >= 0; i--)
        {
            ele = ids[i];
            // The dictionary is keyed by parent id, so only one button per parent id is created. A
            // repeat raises an alert and is skipped.
            if (m_DicBtn.ContainsKey(ele.parentid))
            {
                MFUIAlertManager.Instance.ShowAlert("MFUIMainCityHUD.ActiveTopButton ", "ID: " + ele.parentid, "Repeat", null);
                continue;
            }
            UECanvas template = (UECanvas)mMFUIMainCityForm.GetUITemplate(ele.parentid.ToString());
            if (template == null)
            {
                MFUIAlertManager.Instance.ShowAlert("MFUIMainCityFormRB.ActiveBottomButton ", "GetUI: " + ele.parentid + " " + ele.imgname, "submit", null);
                continue;
            }
            UECanvas btn = (UECanvas)template.Clone();
            btn.Enable = true;
            btn.OnTouchClick = OnOpenFunction;
            btn.GetUI("xiaohongdian").Visible = ele.isHint;

            btn.GetUI("new").Visible = ele.isNew;

            btn.EditName = ele.id.ToString();
            btn.Visible = true;
            CanHorizontanl.AddChild(btn);
            CreateMeta(ele.imgname, (UEImageBox)btn.GetUI("caption"), ele.isHint ? 1 : 0);
            btn.SetImage(null, null);
            // Right-aligns n slots of button width w in the strip. With a strip width of 600, n=3
            // and w=100, positions 0, 1 and 2 land at 300, 400 and 500. A skipped element still
            // reserves its slot because ids.Count is used.
            btn.X = ((UICompment)CanHorizontanl).Width - ids.Count * btn.Width + i * btn.Width;
            btn.Y = 0;
            m_DicBtn.Add(ele.parentid, btn);
            if (IsNeedMove() && ele.parentid == mUnlockHudId)
            {
                targetShowpos = i;
            }

            BtnUserData userData = new BtnUserData();
            userData.openfunid = ele.id;

            // Buttons left of the unlocked one start one slot further right and keep their final X
            // in targetX. With the numbers above and the unlock at i=2, i=1 is placed at 500 with
            // targetX 400. A targetX of -1 marks a button that is not moved.
            if(targetShowpos > i)
            {
                userData.targetX = btn.X;
                btn.X = ((UICompment)CanHorizontanl).Width - ids.Count * btn.Width + (i + 1) * btn.Width;
            }
            else
            {
                userData.targetX = -1;
            }
            

            btn.UserData = userData;

        }
    }

    protected override void PrepareUnlock(int unlockid)
    {
        FlushOpenFun();
    }

    public void UpdateData()
    {

    }

    public UERoot GetRoot()
    {
        return mRoot;
    }

    /// <summary>
    /// 刷新开放系统按钮
    /// </summary>
	private void FlushOpenFun()
	{
        // The old buttons must go first, because ActiveBottomButton skips any parent id already in
        // m_DicBtn.
        foreach (var item in m_DicBtn.Values)
        {
            item.RemoveFromParent(true);
        }
        m_DicBtn.Clear();

        OpenFunCsvCell[] cells = mRegionUISystem.GetByOpenFunUIPos(OpenFunUIPos.R_B);
        if (cells == null)
        {
            // When there are no cells, the strip is left empty and mIds keeps its previous
            // contents.
            return;
        }
        mIds.Clear();
        for (int i = 0; i < cells.Length; i++)
        {
            MapButtonElement element = new MapButtonElement();
            element.id = cells[i].openFunId;
            // A parent id of 0 means the cell groups under its own id.
            element.parentid = cells[i].openFunParentId == 0 ? cells[i].openFunId : cells[i].openFunParentId;
            element.seqeun = (byte)cells[i].openFunUiPosSeqeun;
            element.imgname = cells[i].openFunIcon;
            element.isUpdate = cells[i].IsUpdate;
            element.isHint = cells[i].IsNormalHint;
            // This works out to IsNew && IsUpdate && !IsNormalHint. For example, a cell with
            // IsNew, IsUpdate and IsNormalHint all true gets no "new" mark.
            element.isNew = cells[i].IsNew ? (cells[i].IsUpdate && cells[i].IsNew && !cells[i].IsNormalHint ): cells[i].IsNew;
            mIds.Add(element);
        }
        mIds.Sort(InvSortById);
        ActiveBottomButton(mIds);
	}

    /// <summary>
    /// 寻路
    /// </summary>
    /// <param name="sender"></param>
    private void FindingClickFun(DisplayNode sender)
    {
        GameSystem.GetInstance().GetTaskSystem().WayFinding();
    }

    /// <summary>
    /// 显示任务头像
    /// </summary>
    /// <param name="avatarImgName"></param>
    /// <param name="avatarImgPath"></param>
    void ShowTaskAvatar(string avatarImgName, string avatarImgPath)
    {
        // The image is created before the null check on the image box.
        Image img = MFUICommon.CreateImage(avatarImgName, avatarImgPath, ".png");
        if (mAvatarImageBox != null)
        {
            mAvatarImageBox.SetImage(img, null);
        }
    }
}
