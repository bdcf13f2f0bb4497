/*
 * Shows the reward details for the star-award item the player last clicked, with a confirm button
 * that sends that item back to the FB system. The constructor loads the layout, runs Init, which
 * looks up the widgets once and reads CurrentClickAwardItem, and then centres the root on the
 * screen. Init resets all icons and labels before painting. The confirm handler hides the panel
 * first and then passes on the stored award item.
 */
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using UnityEngine;
using CommonUI.Editor;

/// <summary>
/// Show Star award info on the UI screen.
/// </summary>
public class MFUIFBStarAwardInfoPanel : MFUIFormBase
{
    #region constString

    const string ROOTPATHNAME = "/ui_edit/xml/tips/UI_guankajiangli.gui.xml";
    const string BTNOKNAME = "xiexia";
    const string LBLAWARD1NAME = "lingqubaochou_exp";
    const string IMGICON1NAME = "shuoming1";
    const string LBLAWARD2NAME = "lingqubaochou_jb";
    const string IMGICON2NAME = "shuoming2";
    #endregion
    /// <summary>
    /// Member variables
    /// </summary>

    bool mHasFindCompment = false;
    /// <summary>
    /// Snapshot of the FB system's CurrentClickAwardItem, taken in Init; the OK handler later hands
    /// this same object back.
    /// </summary>
    AwardItem mAwardItem;
    #region Ui variables
    UERoot mRoot;
    UETextButton mBtnOK;
    UELabel mLblAward1;
    UEImageBox mImgIcon1;
    UELabel mLblAward2;
    UEImageBox mImgIcon2;

    List<UELabel> mLblAwardList = new List<UELabel>();
    List<UEImageBox> mImgIconList = new List<UEImageBox>();
    #endregion
    public MFUIFBStarAwardInfoPanel()
    {
        LoadFile();
    }

    private void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile(ROOTPATHNAME);
        // The panel covers the whole screen, and the root is centred inside it. For example, a
        // screen width of 1280 and a root width of 400 give X = (1280 − 400) × 0.5 = 440.
        Bounds = new Rectangle2D(MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        AddChild(mRoot);

        #region Init UIRoot
        // Init runs inside the constructor, before the centring, so the widgets are found and the
        // award is read as soon as the panel is built.
        Init();
        mRoot.X = (Bounds.width - mRoot.Bounds.width) * 0.5f;
        mRoot.Y = (Bounds.height - mRoot.Bounds.height) * 0.5f;

        #endregion
    }

    public override uint GetID()
    {
        return 539557887u;
    }

    protected override void FindCompment()
    {
        mBtnOK = mRoot.GetUI(BTNOKNAME) as UETextButton;
        #region 查找经验提示控件
        mLblAward1 = mRoot.GetUI(LBLAWARD1NAME) as UELabel;
        mImgIcon1 = mRoot.GetUI(IMGICON1NAME) as UEImageBox;
        #endregion
        #region 查找金钱提示控件
        mLblAward2 = mRoot.GetUI(LBLAWARD2NAME) as UELabel;
        mImgIcon2 = mRoot.GetUI(IMGICON2NAME) as UEImageBox;
        #endregion
        #region 初始化控件列表
        // The lists are cleared before they are refilled, so each list always holds exactly one
        // label or icon per award slot.
        mLblAwardList.Clear();
        mLblAwardList.Add(mLblAward1);
        mLblAwardList.Add(mLblAward2);

        mImgIconList.Clear();
        mImgIconList.Add(mImgIcon1);
        mImgIconList.Add(mImgIcon2);
        #endregion

        mHasFindCompment = true;
    }
    /// <summary>
    /// Funnction:初始化界面
    /// Per ormance:根据获得奖励赋值
    /// </summary>
    #region 初始化界面

    public override void Init()
    {
        if (!mHasFindCompment)
        {
            FindCompment();
        }
        #region 初始化回调方法
        mAwardItem = GameSystem.GetInstance().GetFBSystem().CurrentClickAwardItem;

        mBtnOK.OnTouchClick = OnClick_OK;
        #endregion
        #region 初始化控件
        ClearUI();
        // The OK button is shown only when the award item's state is 1; for any other state it is
        // hidden, which leaves no way to confirm.
        if (mAwardItem.state == 1)
        {
            mBtnOK.Visible = true;
        }
        else
        {
            mBtnOK.Visible = false;
        }

        PaintAward();
        #endregion
    }
    #endregion
    public override void UnInit()
    {
        mBtnOK.OnTouchClick = null;
    }

    public override void Dispose()
    {
        UnInit();
        Destory();
        base.Dispose();
    }

    private void Destory()
    {
    }

    public override bool IsDynamicUI()
    {
        return true;
    }

    public override bool IsFullScreen()
    {
        return true;
    }
    #region 展示副本奖励
    private void PaintAward()
    {
    }

    /// <summary>
    /// Returns early when either widget is null. The icon is set and shown only for a mapped
    /// economy type, while the label always receives the economy amount.
    /// </summary>
    private void ShowEconomyItem(EconomyItemProp economy, UEImageBox imgIcon, UELabel lblShow)
    {
        if (imgIcon == null || lblShow == null)
            return;
        #region  Set icon

        string iconpath = GetIconByType(economy.economyType);
        if (!string.IsNullOrEmpty(iconpath))
        {
            imgIcon.Visible = true;
            imgIcon.SetImage(MFUICommon.CreateImage(iconpath, "/static/", ".png"), null);
        }
        #endregion

        lblShow.Text = economy.economyNum.ToString();
    }

    /// <summary>
    /// Funnction:通过类型得到图片
    /// Per ormance:type与图片对应
    /// </summary>
    #region 通过类型得到图片路径
    /// <param name="type">类型</param>
    private string GetIconByType(byte type)
    {
        // Types 1, 2, 4 and 6 map to icon names. Any other type returns the empty string, so
        // ShowEconomyItem skips the image and the icon stays hidden from ClearUI.
        string iconpath = string.Empty;
        switch (type)
        {
            case 1:
                {
                    iconpath = "Icon_gold";
                    break;
                }
            case 2:
                {
                    iconpath = "Icon_diamond";
                    break;
                }
            case 4:
                {
                    iconpath = "Icon_exp";
                    break;
                }
            case 6:
                {
                    iconpath = "Icon_mount";
                    break;
                }
            default:
                break;
        }

        return iconpath;
    }
    #endregion
    #endregion
    /// <summary>
    /// Hides every icon and blanks every label, so nothing from a previously shown award remains
    /// visible before PaintAward runs.
    /// </summary>
    private void ClearUI()
    {
        foreach (UEImageBox img in mImgIconList)
        {
            img.Visible = false;
        }

        foreach (UELabel lbl in mLblAwardList)
        {
            lbl.Text = string.Empty;
        }
    }
    #region btnOKEvent

    private void OnClick_Close(DisplayNode sender)
    {
        CloseSelf();
    }

    /// <summary>
    /// Starts the hide animation before notifying the FB system, passing the award item captured in
    /// Init rather than reading CurrentClickAwardItem again.
    /// </summary>
    private void OnClick_OK(DisplayNode sender)
    {
        CloseSelf();
        GameSystem.GetInstance().GetFBSystem().HandleClickAwardRevice(mAwardItem);
    }
    #endregion
}
