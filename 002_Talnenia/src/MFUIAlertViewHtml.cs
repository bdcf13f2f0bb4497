/*
 * Popup dialog with a rich-text message, an OK button and an optional cancel button, built from a
 * layout file and centred on screen. Init fills the text, binds the handlers and calls Show, which
 * scales the root up from 0.1. Each button runs its handler and then Hide, which shrinks the root.
 * When the shrink ends, CloseAlertViewHtml clears the handlers and detaches the view.
 */
using UnityEngine;
using CommonUI.Action;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonLang.Xml;
using CommonUI.Gemo;
using CommonUI;
using CommonUI.Editor;
using CommonUI.Display.Text;

public delegate void MFAlertHtmlEventHandler(MFUIAlertViewHtml view);
public class MFUIAlertViewHtml : MaskLayerUI
{
    public event MFAlertHtmlEventHandler OnCancel;
    public event MFAlertHtmlEventHandler OnOk;

    private UERoot mRoot;
    public MFUIAlertViewHtml()
    {
        TouchStopHere = true;
        LoadFile();
    }
    private void LoadFile()
    {
        // Init looks up its controls by name in this root, so the layout must be loaded first.
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/tongyong/fuwenbenqueren.gui.xml");
        this.AddChild(mRoot);
        mRoot.X = MFUISystem.UIStage.SCREEN_WIDTH * 0.5f;
        mRoot.Y = MFUISystem.UIStage.SCREEN_HEIGHT * 0.5f;
    }
    
    /// <summary>
    /// Assigning the events replaces any handlers from an earlier Init instead of adding to them.
    /// </summary>
    public void Init(string msg, string btnOkName, MFAlertHtmlEventHandler funcOk, string btnCancelName, MFAlertHtmlEventHandler funcCancel, bool cancelBtn)
    {
        UETextBoxHtml text = mRoot.GetUI("Txt_neirong") as UETextBoxHtml;
        AttributedString msgString = new AttributedString();
        // msg must be XML that XmlUtil.FromString accepts; its decoded attributed text becomes the
        // box's content.
        System.Xml.XmlDocument doc = XmlUtil.FromString(msg);
        msgString.Append(UIEditor.Instance.DecodeAttributedString(doc));
        text.RichTextLayer.SetString(msgString);
        OnCancel = funcCancel;
        OnOk = funcOk;

        UETextButton btnOk = mRoot.GetUI("queding") as UETextButton;
        btnOk.SetButtonText(btnOkName);
        btnOk.OnTouchClick = OnBtnOK;


        UETextButton btncancel = mRoot.GetUI("quxiao") as UETextButton;
        btncancel.SetButtonText(btnCancelName);
        btncancel.OnTouchClick = OnBtnCancel;
        // When cancelBtn is false, the cancel button is both hidden and disabled, leaving OK as
        // the only choice.
        btncancel.Visible = cancelBtn;
        btncancel.Enable = cancelBtn;
        Show();
    }
    private void OnBtnCancel(DisplayNode sender)
    {
        if (OnCancel != null)
        {
            OnCancel(this);
        }
        Hide();
    }
    private void OnBtnOK(DisplayNode sender)
    {
        if (OnOk != null)
        {
            OnOk(this);
        }
        Hide();
    }
    
    /// <summary>
    /// Clearing both events means later presses do nothing until the next Init.
    /// </summary>
    public void CloseAlertViewHtml()
    {
        OnCancel = null;
        OnOk = null;
        this.RemoveFromParent(false);
    }
    public override void Show()
    {
        isShow = true;
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;
        ScaleAction scaleShow = new ScaleAction();
        scaleShow.ScaleX = 1.0f;
        scaleShow.ScaleY = 1.0f;        
        scaleShow.Duration = 0.40f;
        scaleShow.TransitionsType = 6;
        mRoot.AddAction(scaleShow);
    }
    public override void Hide()
    {
        isShow = false;
        Enable = false;
        // Reset to full scale first, so the 0.3-second shrink always starts from 1, even if the
        // show animation was still running.
        mRoot.ScaleX = mRoot.ScaleY = 1.0f;
        ScaleAction scaleHide = new ScaleAction();
        scaleHide.ScaleX = 0.1f;
        scaleHide.ScaleY = 0.1f;
        scaleHide.Duration = 0.30f;
        scaleHide.TransitionsType = 5;
        scaleHide.ActionFinishCallBack = this.HideCallBack;
        mRoot.AddAction(scaleHide);
    }
    protected override void HideCallBack(IActionCompment sender)
    {
        CloseAlertViewHtml();
    }

}
