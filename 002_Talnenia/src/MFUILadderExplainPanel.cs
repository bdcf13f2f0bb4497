/*
 * Builds a centred popup from an editor layout file. It grows the popup in with an elastic scale
 * when shown and shrinks it when hidden. The constructor loads the layout, places the root at the
 * middle of the screen bounds, adds it as a child and then runs Init. Init offsets the inner
 * canvas so it is centred on that root and wires the close button to Hide. The shrink animation
 * started by Hide calls HideCallBack when it finishes.
 */
using System;
using UnityEngine;
using CommonUI;
using CommonUI.UI;
using CommonUI.Node;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Action;
using CommonUI.Display;
using CommonLang;
using Talnenia.Net;

public class MFUILadderExplainPanel : MaskScreenUI
{
    private UERoot mRoot = null;

    public MFUILadderExplainPanel()
    {
        LoadFile();
    }

    void LoadFile()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/huodong/TIPS_tianti.gui.xml") as UERoot;

        ((DisplayNode)mRoot).TouchPassHere = true;
        ((CommonUI.Action.ActionNode)mRoot).X = Bounds.width * 0.5f;
        ((CommonUI.Action.ActionNode)mRoot).Y = Bounds.height * 0.5f;

        AddChild(mRoot);

        // Init reads children of mRoot, so it must run only after mRoot is assigned above.
        Init();
    }

    public override bool IsFullScreen()
    {
        return false;
    }

    public override void Init()
    {
        UECanvas mContainer = mRoot.GetUI("Cvs_tianti") as UECanvas;
        ((CommonUI.Action.ActionNode)mContainer).X = -mContainer.Width * 0.5f;
        ((CommonUI.Action.ActionNode)mContainer).Y = -mContainer.Height * 0.5f;

        mRoot.GetUI("Btn_close").OnTouchClick = OnClickClose;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void Show()
    {
        isShow = true;
        Enable = true;

        ((CommonUI.Action.ActionNode)mRoot).ScaleX = ((CommonUI.Action.ActionNode)mRoot).ScaleY = 0.1f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 1.0f;
        scale.ScaleY = 1.0f;
        scale.Duration = 0.4f;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.ELASTIC_OUT;
        ((CommonUI.Action.ActionNode)mRoot).AddAction(scale);
    }

    public override void Hide()
    {
        isShow = false;

        // This resets the panel's own scale, while the shrink below acts on mRoot.
        ScaleX = ScaleY = 1.0f;
        ScaleAction scale = new ScaleAction();
        scale.ScaleX = 0.1f;
        scale.ScaleY = 0.1f;
        scale.Duration = 0.3f;
        scale.TransitionsType = (int)CommonUI.Action.TransitionsType.ELASTIC_IN;
        // HideCallBack runs only once the 0.3-second shrink to 0.1 has finished.
        scale.ActionFinishCallBack = HideCallBack;
        ((CommonUI.Action.ActionNode)mRoot).AddAction(scale);
    }

    private void OnClickClose(CommonUI.Node.DisplayNode sender)
    {
        Hide();
    }
}
