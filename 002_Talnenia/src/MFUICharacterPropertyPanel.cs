/*
 * Builds a character attribute panel from a UI editor layout, fills its labels with attribute and
 * combat-power values read from RoleDataManager, and opens and closes it with a scale animation.
 * The constructor loads the layout, sizes the panel to the screen and looks up every label by
 * element name, so the labels exist before ShowAttrAndCombat writes to them. ShowAttrAndCombat is
 * the way to open the panel: it refreshes all values and then starts Show's grow-in animation. The
 * close button calls Hide, which shrinks the root and hands completion to HideCallBack.
 */
#region using
using System;
using System.Linq;
using CommonUI.Gemo;
using CommonUI.Display.Text;
using CommonLang.Xml;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Talnenia.Net;
#endregion

/// <summary>
/// 属性面板
/// </summary>
public class MFUICharacterPropertyPanel : MaskLayerUI
{
    public MFUICharacterPropertyPanel()
    {
        // Touches are stopped at this panel rather than passed on; the record panel does the
        // opposite with TouchPassHere.
        TouchStopHere = true;
        // Everything the public methods use is looked up during loading, so ShowAttrAndCombat and
        // Show assume LoadFile has completed.
        LoadFile();
    }

    #region Init
    /// <summary>
    /// LoadFile
    /// </summary>		
    private void LoadFile()
    {
        // The direct cast assumes the layout's root is a UERoot; any other root type throws
        // InvalidCastException here.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile(
             "/ui_edit/xml/juese/juese_shuxing.gui.xml");
        AddChild(mRoot);

        // The panel covers the full screen, and half of these bounds then becomes the anchor point
        // for mRoot.
        Bounds = new Rectangle2D(MFUISystem.UIStage.SCREEN_WIDTH,
            MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot.setSize(1.0f, 1.0f);

        // Placing the root at half the bounds puts its origin at screen centre; for example, on a
        // 1280 by 720 stage it sits at 640, 360.
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        // Runs last so that every label field is assigned before the constructor returns.
        FindCompment();
    }

    private void FindCompment()
    {
        // The 'as' casts in this method yield null for a missing or differently typed element. For
        // most elements that only shows up as a NullReferenceException when the field is first
        // used, but cvsPanel fails right away.
        UECanvas cvsPanel = mRoot.GetUI("SX_property") as UECanvas;
        // Negative half-size offsets centre the canvas on the root origin; for example, a 600
        // wide, 400 high canvas goes to -300, -200, which with the root at screen centre centres
        // the panel on screen.
        cvsPanel.X = -cvsPanel.Width * 0.5f;
        cvsPanel.Y = -cvsPanel.Height * 0.5f;

        mBtnClose = mRoot.GetUI("SX_close") as UETextButton;
        mBtnClose.OnTouchClick = OnBtnCloseClick;

        // Element names do not run in label order: vampire uses lab27 while hit starts the next
        // group at lab21. A label added later must be matched to its layout name, not to its place
        // in this list.
        mLabelHp = mRoot.GetUI("lab11") as UELabel;
        mLabelAtk = mRoot.GetUI("lab12") as UELabel;
        mLabelDef = mRoot.GetUI("lab13") as UELabel;
        mLabelDefBroken = mRoot.GetUI("lab14") as UELabel;
        mLabelCrit = mRoot.GetUI("lab15") as UELabel;
        mLabelResist = mRoot.GetUI("lab16") as UELabel;
        mLabelVampire = mRoot.GetUI("lab27") as UELabel;
        mLabelHit = mRoot.GetUI("lab21") as UELabel;
        mLabelDodge = mRoot.GetUI("lab22") as UELabel;
        mLabelAddHurt = mRoot.GetUI("lab23") as UELabel;
        mLabelSubtractHurt = mRoot.GetUI("lab24") as UELabel;
        mLabelFreeHurt = mRoot.GetUI("lab25") as UELabel;
        mLabelFinalHurt = mRoot.GetUI("lab26") as UELabel;
        // labZhanLi holds the total, while lab31 to lab33 and lab41 to lab43 hold its parts;
        // SetCombat fills these with types 0 to 6.
        mLabelCombat = mRoot.GetUI("labZhanLi") as UELabel;
        mLabelBaseCombat = mRoot.GetUI("lab31") as UELabel;
        mLabelEquipCombat = mRoot.GetUI("lab32") as UELabel;
        mLabelSkillCombat = mRoot.GetUI("lab33") as UELabel;
        mLabelMountsCombat = mRoot.GetUI("lab41") as UELabel;
        mLabelSoulCombat = mRoot.GetUI("lab42") as UELabel;
        mLabelTitleCombat = mRoot.GetUI("lab43") as UELabel;
    }
    #endregion

    #region Data
    private void SetAnchor(UETextBoxHtml label, RichTextAnchor anchor)
    {
        label.RichTextLayer.SetAnchor(anchor);
    }
    #endregion

    #region Event
    /// <summary>
    /// Wired to the close button in FindCompment, so closing always goes through the animated Hide.
    /// </summary>
    private void OnBtnCloseClick(DisplayNode sender)
    {
        Hide();
    }
    #endregion

    #region Method
    /// <summary>
    /// 显示
    /// </summary>
    public void ShowAttrAndCombat()
    {
        // Attribute ids are passed as written and do not follow label order (mLabelVampire 13,
        // mLabelHit 11, mLabelFinalHurt 9, mLabelFreeHurt 10). Each id must match the one
        // RoleDataManager uses, so swapping two numbers shows the wrong stat under a label.
        SetAttr(mLabelHp, 1);
        SetAttr(mLabelAtk, 2);
        SetAttr(mLabelDef, 3);
        SetAttr(mLabelDefBroken, 4);
        SetAttr(mLabelCrit, 5);
        SetAttr(mLabelResist, 6);
        SetAttr(mLabelVampire, 13);
        SetAttr(mLabelHit, 11);
        SetAttr(mLabelDodge, 12);
        SetAttr(mLabelAddHurt, 7);
        SetAttr(mLabelSubtractHurt, 8);
        SetAttr(mLabelFreeHurt, 10);
        SetAttr(mLabelFinalHurt, 9);
        // Combat type 0 fills the total label; types 1 to 6 fill the breakdown labels in field
        // order.
        SetCombat(mLabelCombat, 0);
        SetCombat(mLabelBaseCombat, 1);
        SetCombat(mLabelEquipCombat, 2);
        SetCombat(mLabelSkillCombat, 3);
        SetCombat(mLabelMountsCombat, 4);
        SetCombat(mLabelSoulCombat, 5);
        SetCombat(mLabelTitleCombat, 6);

        // All values are written before Show, so the panel animates in with current text.
        Show();
    }
    private void SetAttr(UELabel label, int attrId)
    {
        // The value is read fresh from the RoleDataManager singleton on every call and nothing is
        // cached in the panel, so calling ShowAttrAndCombat again refreshes every label.
        label.Text = RoleDataManager.getInstance().GetAttrById(attrId).ToString();
    }
    /// <summary>
    /// The literals 0 to 6 passed from ShowAttrAndCombat are constants that fit in a byte, so they
    /// convert implicitly.
    /// </summary>
    private void SetCombat(UELabel label,byte type)
    {
        label.Text = RoleDataManager.getInstance().GetCombatByType(type).ToString();
    }

    private float ToFormula(float value)
    {
        float gradeRate = 0;
        CharacterInitInfoNotify cInfo = GameData.Instance.m_Data_CharacterInfo;
        gradeRate = value / (value + cInfo.lvl*10 + 20);
        gradeRate = (float)System.Math.Round(gradeRate, 2);
        gradeRate *= 100.00f;
        return gradeRate;
    }

    private void SetContent(UETextBoxHtml textBox,string avilityValue,float rate)
    {
        AttributedString richText = new AttributedString();
        string _htmlStr = null;
        if (rate != 0)
        {
            _htmlStr = string.Format(TextConstant.GetValue(TextConstantName.JSSX_FORMAT), avilityValue, "(" + rate + "%)");
        }
        else
        {
            _htmlStr = string.Format(TextConstant.GetValue(TextConstantName.JSSX_FORMAT), avilityValue, string.Empty);
        }
        System.Xml.XmlDocument _xmlDoc = XmlUtil.FromString(_htmlStr);
        richText.Append(UIEditor.Instance.DecodeAttributedString(_xmlDoc));

        textBox.RichTextLayer.SetString(richText);

    }

    #endregion

    #region Dispose
    /// <summary>
    /// Only clears the panel's references and then calls base.Dispose; no label or button is
    /// disposed directly here.
    /// </summary>
    public override void Dispose()
    {
        mRoot = null;

        mBtnClose = null;

        mLabelHp = null;
        mLabelAtk = null;
        mLabelDef = null;
        mLabelDefBroken = null;
        mLabelCrit = null;
        mLabelResist = null;
        mLabelVampire = null;
        mLabelHit = null;
        mLabelDodge = null;
        mLabelAddHurt = null;
        mLabelSubtractHurt = null;
        mLabelFreeHurt = null;
        mLabelFinalHurt = null;

        mLabelCombat = null;
        mLabelBaseCombat = null;
        mLabelEquipCombat = null;
        mLabelSkillCombat = null;
        mLabelMountsCombat = null;
        mLabelSoulCombat = null;
        mLabelTitleCombat = null;

        mLabelNowhpSZ = null;
        mLabelAtkSZ = null;
        mLabelDefSZ = null;
        mLabelCritSZ = null;
        mLabelDucSZ = null;
        mLabelJianSZ = null;
        mLabelHurtSZ = null;
        mLabelXiXue = null;
        mLabelBaoShang = null;
        mLabelEWShang = null;
        mLabelYISU = null;
        mLabelLengQue = null;
        base.Dispose();
    }

    #endregion
    #region 重载

    public override void Show()
    {
        // isShow flips when the animation starts, not when it finishes.
        isShow = true;
        base.Enable = true;
        // Resetting the scale to 0.1 first makes every open start from the same small size, even
        // if an earlier Hide was cut short.
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction se = new ScaleAction();
        se.ScaleX = 1;
        se.ScaleY = 1;
        se.Duration = showDuration;
        // BACKOUT easing overshoots slightly past 1 before settling, which gives the pop-in; the
        // duration comes from the inherited showDuration.
        se.TransitionsType = (int)CommonUI.Action.TransitionsType.BACKOUT;
        mRoot.AddAction(se);
    }

    public override void Hide()
    {
        isShow = false;
        // Starting from scale 1 mirrors Show, so the shrink looks the same even when Hide is
        // called during the grow-in.
        mRoot.ScaleX = mRoot.ScaleY = 1;
        ScaleAction se = new ScaleAction();
        se.ScaleX = 0.1f;
        se.ScaleY = 0.1f;
        se.Duration = hideDuration;
        // BACKIN pulls back slightly before shrinking to 0.1.
        se.TransitionsType = (int)CommonUI.Action.TransitionsType.BACKIN;
        // Whatever finishes the close is left to HideCallBack, which runs only after the shrink
        // ends; isShow is already false before then.
        se.ActionFinishCallBack = this.HideCallBack;
        mRoot.AddAction(se);
    }

    #endregion 
    #region var
    /// <summary>
    /// 资源
    /// </summary>
    private UERoot mRoot = null;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    private UETextButton mBtnClose = null;
    /// <summary>
    /// 生命
    /// </summary>
    private UELabel mLabelHp=null;
    /// <summary>
    /// 攻击
    /// </summary>
    private UELabel mLabelAtk = null;
    /// <summary>
    /// 防御
    /// </summary>
    private UELabel mLabelDef = null;
    /// <summary>
    /// 防御穿透
    /// </summary>
    private UELabel mLabelDefBroken = null;
    /// <summary>
    /// 暴击
    /// </summary>
    private UELabel mLabelCrit = null;
    /// <summary>
    /// 抵抗
    /// </summary>
    private UELabel mLabelResist = null;
    /// <summary>
    /// 吸血
    /// </summary>
    private UELabel mLabelVampire = null;
    /// <summary>
    /// 命中
    /// </summary>
    private UELabel mLabelHit = null;
    /// <summary>
    /// 闪避
    /// </summary>
    private UELabel mLabelDodge = null;
    /// <summary>
    /// 增伤
    /// </summary>
    private UELabel mLabelAddHurt = null;
    /// <summary>
    /// 减伤
    /// </summary>
    private UELabel mLabelSubtractHurt = null;
    /// <summary>
    /// 免伤
    /// </summary>
    private UELabel mLabelFreeHurt = null;
    /// <summary>
    /// 终伤
    /// </summary>
    private UELabel mLabelFinalHurt = null;
    /// <summary>
    /// 总战力
    /// </summary>
    private UELabel mLabelCombat = null;
    /// <summary>
    /// 角色
    /// </summary>
    private UELabel mLabelBaseCombat = null;
    /// <summary>
    /// 装备
    /// </summary>
    private UELabel mLabelEquipCombat = null;
    /// <summary>
    /// 技能
    /// </summary>
    private UELabel mLabelSkillCombat = null;
    /// <summary>
    /// 坐骑
    /// </summary>
    private UELabel mLabelMountsCombat = null;
    /// <summary>
    /// 器魂
    /// </summary>
    private UELabel mLabelSoulCombat = null;
    /// <summary>
    /// 称号
    /// </summary>
    private UELabel mLabelTitleCombat = null;

    private UETextBoxHtml mLabelNowhpSZ = null;
    private UETextBoxHtml mLabelAtkSZ = null;
    private UETextBoxHtml mLabelDefSZ = null;
    private UETextBoxHtml mLabelCritSZ = null;
    private UETextBoxHtml mLabelDucSZ = null;
    private UETextBoxHtml mLabelJianSZ = null;
    private UETextBoxHtml mLabelHurtSZ = null;
    private UETextBoxHtml mLabelXiXue = null;
    private UETextBoxHtml mLabelBaoShang = null;
    private UETextBoxHtml mLabelEWShang = null;
    private UETextBoxHtml mLabelYISU = null;
    private UETextBoxHtml mLabelLengQue = null;
    #endregion 
}
