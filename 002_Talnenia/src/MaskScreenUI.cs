/*
 * Same full-screen mask as MaskLayerUI: it is drawn over the whole physical screen and hidden on
 * touch while isShow is true. It is built on MFUIFormBase, so it can be managed as a panel. The
 * base constructor runs first, so OpenLoading runs before the mask is sized.
 */
using UnityEngine;
using CommonUI.Layout;
using CommonUI.Display;
using CommonUI.Cell;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Sound;
using CommonUI.Action;

public class MaskScreenUI : MFUIFormBase
{
    protected bool isShow = true;
    private CommonUI.Layout.UILayout mMaskLayout;
    private float mMaskW;
    private float mMaskH;
    private float mMaskOffsetX;
    private float mMaskOffsetY;

    public MaskScreenUI()
    {
        TouchStopHere = true;
        mMaskOffsetX = -MFUISystem.UIStage.StageOffsetX;
        mMaskOffsetY = -MFUISystem.UIStage.StageOffsetY;
        mMaskW = Screen.width / MFUISystem.UIStage.StageScale;
        mMaskH = Screen.height / MFUISystem.UIStage.StageScale;

        this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);

        OnTouchBegin = OnMaskTouchBegin;

        if (Application.platform == RuntimePlatform.WindowsPlayer ||
           Application.platform == RuntimePlatform.WindowsWebPlayer ||
           Application.platform == RuntimePlatform.WindowsEditor ||
           Application.platform == RuntimePlatform.XBOX360)
        {
            if (SystemInfo.graphicsShaderLevel < 40 && SystemInfo.graphicsDeviceVersion.Contains("Direct3D"))
            {
                // Shifts the mask up by one screen pixel, in stage units, on the listed platforms
                // when the shader level is below 40 under Direct3D.
                mMaskOffsetY -= 1f / MFUISystem.UIStage.StageScale;
            }
        }
        // The sizes are set first because the image clip is built from mMaskW and mMaskH.
        CreateMask();
    }

    protected virtual void OnMaskTouchBegin(DisplayNode sender)
    {
        SoundManager.GetInstance().PlaySound(SoundManager.GetInstance().GetDefaultBtnSound());
        if (isShow)
        {
            Hide();
        }
    }

    public override void Draw(CommonUI.Display.Graphics g)
    {
        // Push and pop keep the translation from affecting anything drawn after the mask.
        g.pushTransform();
        g.translate(mMaskOffsetX, mMaskOffsetY);
        mMaskLayout.Render(g, mMaskW, mMaskH);
        g.popTransform();
    }

    protected void CreateMask()
    {
        mMaskLayout = new UILayout(UILayoutStyle.Style.Full_Screen);
        CommonUI.Display.Image maskImg = MFUICommon.CreateImage(MFUICommon.MASK_IMG_NAME, MFUICommon.MASK_IMG_PATH);
        if (maskImg != null)
        {
            Rectangle2D maskClipSize = new Rectangle2D(mMaskW, mMaskH);
            mMaskLayout.SetImage(maskImg, UILayoutStyle.Style.Full_Screen, 0, maskClipSize);
        }
    }

    public override void Dispose()
    {
        // The null check skips the layout when it has already been disposed.
        if (mMaskLayout != null)
        {
            mMaskLayout.Dispose();
            mMaskLayout = null;
        }
        base.Dispose();
    }
}
