/*
 * A simple item detail tip built on MFItemInfoBase. It loads its layout XML, centres the main
 * canvas and wires the close button. SetInfo writes the item's name and HTML description into
 * named controls. The panel closes through the close button or a tap on the mask. It scales in and
 * out with the same bounce animation as the other panels, and the base close callback fires when
 * the shrink animation ends.
 */
using System;

using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Layout;
using CommonUI.Editor;
using CommonUI.Gemo;
using static MFUISystem;

public class MFUIResItemInfoPanel : MFItemInfoBase
{
    protected UERoot mRoot;
    public MFUIResItemInfoPanel()
    {
        // LoadFile is virtual and runs from this constructor, so an override executes before a
        // subclass's own constructor body.
        LoadFile();
    }

    protected virtual void LoadFile()
    {
        Bounds = new Rectangle2D(0, 0, UIStage.SCREEN_WIDTH, UIStage.SCREEN_HEIGHT);
        // The root is centred on the screen; Init then offsets the canvas by half its size so the
        // canvas is centred too.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tips/UI_daojutongyong2.gui.xml");
        mRoot.X = Bounds.width * 0.5f;
        mRoot.Y = Bounds.height * 0.5f;
        mRoot.TouchPassHere = true;
        AddChild(mRoot);
        Init();
    }

    public override void Init()
    {
        UECanvas mCvsRoot = mRoot.GetUI("daojushuxing") as UECanvas;
        mCvsRoot.X = -mCvsRoot.Width * 0.5f;
        mCvsRoot.Y = -mCvsRoot.Height * 0.5f;

        mRoot.GetUI("guanbi").OnTouchClick = OnBtnCloseClick;
    }

    public override void SetInfo(ItemBase itemInfo)
    {
        // The name and description are written to the controls before the base class stores the
        // item.
        SetName(itemInfo.getItemNameLang());
        SetDesc(itemInfo.getItemDesc());

        base.SetInfo(itemInfo);
    }

    private void SetName(String name)
    {
        UELabel txtTitle = mRoot.GetUI("daojumingcheng") as UELabel;
        txtTitle.Text = name;
    }

    private void SetDesc(String desc)
    {
        // A new RichTextHtml bound to this panel's text box is created on each call, instead of
        // pointing a shared instance at it.
        RichTextHtml htmlRich = new RichTextHtml(mRoot.GetUI("shuomingxinxi") as UETextBoxHtml);
        htmlRich.SetHtmlRichText(desc, string.Empty, String.Empty, String.Empty, false);
    }

    private void OnBtnCloseClick(DisplayNode sender)
    {
        Hide();
    }

    public override void Show()
    {
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1;
        action.ScaleY = 1;
        action.Duration = showDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_OUT_BOUNCE;
        // ShowCallBack runs once the scale-in animation completes.
        action.ActionFinishCallBack = ShowCallBack;
        mRoot.AddAction(action);
    }

    public override void Hide()
    {
        if (this == null || mRoot == null) { return; }
        // The panel is disabled right away, before the shrink animation starts; HideCallBack in
        // the base class fires any close callback at the end.
        Enable = false;
        mRoot.ScaleX = mRoot.ScaleY = 1;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = hideDuration;
        action.TransitionsType = (int)CommonUI.Action.TransitionsType.EASE_IN_BOUNCE;
        action.ActionFinishCallBack = HideCallBack;
        mRoot.AddAction(action);
    }
}
