/*
 * Loads the denglu_R layout and shows the profession cached in RoleSystem's m_MFUISelectCacheData
 * as a picture, two texts and a row of five jingji images used as a rating. PaintRoleInfo reads
 * the cached byte and builds a ProfInfo from the matching ItemManager roleProfMap entry. It then
 * picks an image by profession, sets the texts and enables as many rating images as the entry's
 * difficulty. PaintRoleInfo runs from Init and again from UpdateData. FindCompment fills
 * mImgStartLevelList, which painting relies on and UnInit empties. ShowAnimR and UnInitPosition
 * switch the R_rongqi canvas's visibility around a MFUILoginSwitchAnim.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Node;
using UnityEngine;
using Debuger = Debuger;

public class MFUISelectRoleR : MFUIFormBase
{
    #region UI控件

    private UECanvas CanSelectRoleR;
    private UECanvas CanSelectRoleR_RongQi;
    private UEImageBox ImgJob;
    private UETextBox TbJob;
    private UELabel LBLJob;

    private string CANSELECTROLER = "R";
    private string CANSELECTROLER_RONGQI = "R_rongqi";
    private string IMGJOB = "img_job";
    private string TBJOB = "text_job";
    private string LBLJOB = "lab_job";

    /// <summary>
    /// Format pattern for the rating images. InitStartLevelList fills in 1 to 5, giving jingji1
    /// through jingji5.
    /// </summary>
    private string IMGJINGJI = "jingji{0}";
    /// <summary>
    /// Index 0 holds jingji1. UpdateStartLevelList enables the first starLevel entries in this
    /// order.
    /// </summary>
    private List<UEImageBox> mImgStartLevelList = new List<UEImageBox>();

    #endregion

    #region 动画

    private MFUILoginSwitchAnim mMFUISelectRoleR  = null;
    private UERoot mRoot;
    private bool mHasFindCompment = false;

    #endregion

    #region 构造函数

    public MFUISelectRoleR()
    {
        LoadFile();
    }

    #endregion

    #region 加载编辑器界面
    
    // 加载文件
    private void LoadFile()
    {
        mRoot = CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu_R.gui.xml") as UERoot;

        this.AddChild(mRoot);

        Init();
    }

    #endregion

    #region 获取对应控件

    protected override void FindCompment()
    {
        CanSelectRoleR = mRoot.GetUI(CANSELECTROLER) as UECanvas;
        ImgJob = mRoot.GetUI(IMGJOB) as UEImageBox;
        TbJob = mRoot.GetUI(TBJOB) as UETextBox;
        LBLJob = mRoot.GetUI(LBLJOB) as UELabel;
        CanSelectRoleR_RongQi = mRoot.GetUI(CANSELECTROLER_RONGQI) as UECanvas;

        InitStartLevelList();

        mHasFindCompment = true;

    }

    #endregion

    #region 注册事件

    // 初始化
    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }

        {
            TouchPassHere = true;
            mRoot.TouchPassHere = true;
        }

        {
            CanSelectRoleR.TouchPassHere = true;
            // Only X is shifted, by adding StageOffsetX. Y keeps its layout value.
            CanSelectRoleR.X = CanSelectRoleR.X + MFUISystem.UIStage.StageOffsetX;
        }

        // Paints once at startup from whatever profession is cached at that moment.
        PaintRoleInfo();

    }

    public override void UnInit()
    {
        CanSelectRoleR = null;
        CanSelectRoleR_RongQi = null;
        ImgJob = null;
        TbJob = null;
        LBLJob = null;
        // Empties the rating list. FindCompment is skipped once mHasFindCompment is set, so a
        // later Init does not refill the list.
        ClearStartLevelList();
    }
    #endregion

    #region 重载函数

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    #endregion


    #region IUIFormBase重载的函数

    // 释放
    public override void Dispose()
    {

        UnInit();
        Destory();
        base.Dispose();
    }

    // 释放
    private void Destory()
    {
    }

    #endregion

    #region 数据交互

    public void UpdateData()
    {
        // Only repaints from the current cache. No other state is refreshed.
        PaintRoleInfo();
    }

    public void PaintRoleInfo()
    {
        byte roleProf = GameSystem.GetGameSystem<RoleSystem>().m_MFUISelectCacheData.GetSelectProf();

        ProfInfo profInfo = GetProfInfoByID(roleProf);
        // With no matching roleProfMap entry, every control keeps its previous content, including
        // the rating images.
        if(profInfo == null)
            return;

        switch (roleProf)
        {
            // Values 1 and 2 share the img_swords picture, and 3 uses img_archer. Any other value
            // with a matching entry skips the picture and texts but still updates the rating.
            case 1://剑士
            case 2://骑士
                Image imgSwords = MFUICommon.CreateImage("img_swords", "/dynamic/denglu/", ".png");
                // A null image leaves the previous picture in place, while the texts below still
                // change.
                if (imgSwords != null)
                    ImgJob.SetImage(imgSwords, null);
                TbJob.Text = profInfo.profDesc;
                LBLJob.Text = profInfo.tanlentDesc;
                break;

            case 3://游侠
                Image imgArcher = MFUICommon.CreateImage("img_archer", "/dynamic/denglu/", ".png");
                if (imgArcher != null)
                    ImgJob.SetImage(imgArcher, null);
                TbJob.Text = profInfo.profDesc;
                LBLJob.Text = profInfo.tanlentDesc;
                break;

            default:
                break;
        }
        UpdateStartLevelList(profInfo.starLevel);
    }

    /// <summary>
    /// Scans the roleProfMap values and returns a new ProfInfo for the first entry whose
    /// roleProfEnumValue equals profid. Both descriptions go through getLanguageText. The
    /// difficulty is cast to byte, so difficulty 3 gives starLevel 3.
    /// </summary>
    private ProfInfo GetProfInfoByID(byte profid)
    {
        foreach (var value in ItemManager.getInstance.roleProfMap.Values)
        {
            if (value.roleProfEnumValue == profid)
            {
                return new ProfInfo
                {
                    profID = profid,
                    profDesc = ItemManager.getInstance.getLanguageText(value.roleProfDesc),
                    tanlentDesc = ItemManager.getInstance.getLanguageText(value.roleProfCaption),
                    starLevel = (byte)value.roleProfDifficulty
                };
            }
        }

        return null;
    }
    #endregion

    #region 动画

    public void ShowAnimR()
    {
        if (mMFUISelectRoleR == null)
        {
            mMFUISelectRoleR = new MFUILoginSwitchAnim();
        }

        // Made visible before the animator is set up. UnInitPosition hides it again.
        CanSelectRoleR_RongQi.Visible = true;
        mMFUISelectRoleR.InitPosition(new Vector2(960,46),
            new Vector2(680,46),
            CanSelectRoleR_RongQi,0.45f,6);
    }

    public void UnInitPosition()
    {
        // The canvas is hidden even when no animator exists. The animator itself is kept and
        // reused by the next ShowAnimR.
        CanSelectRoleR_RongQi.Visible = false;
        if (mMFUISelectRoleR != null)
        {
            mMFUISelectRoleR.UnInitPosition();
        }
    }

    #endregion

    #region 职业初期星级

    private void InitStartLevelList()
    {
        // i runs from 1 to 5, so five lookups are appended in order, jingji1 first.
        for (int i = 1; i < 6; i++)
        {
            UEImageBox imgStartLevel = mRoot.GetUI(String.Format(IMGJINGJI, i)) as UEImageBox;
            mImgStartLevelList.Add(imgStartLevel);
        }
    }

    /// <summary>
    /// Disables every image, then re-enables indexes 0 to startLevel - 1. Example: startLevel 3
    /// leaves jingji1 to jingji3 enabled and jingji4 and jingji5 disabled. A startLevel of 0 leaves
    /// all five disabled.
    /// </summary>
    private void UpdateStartLevelList(byte startLevel)
    {
        foreach (UEImageBox imageBox in mImgStartLevelList)
        {
            imageBox.Disable = true;    
        }

        for (byte i = 0; i < startLevel; i++)
        {
            UEImageBox imageBox = mImgStartLevelList[i];
            imageBox.Disable = false;    
        }
    }

    public void ClearStartLevelList()
    {
        mImgStartLevelList.Clear();
    }

    #endregion
}
