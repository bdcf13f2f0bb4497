/*
 * Draws a full-screen mask over the HUD while enabled; the mask layout is built lazily on the
 * first ShowMask call, and Draw renders only that mask.
 */
using CommonUI.Node;
using CommonUI.Display;
using CommonUI.Layout;

/// <summary>
/// 基于CommonUI的HUD层
/// </summary>
public class HUDLayer : DisplayNode
{
    UILayout mMaskLayout;

    float mMaskW;

    float mMaskH;

    float mMaskOffsetX;

    float mMaskOffsetY;

    bool mIsShowMask;

    public HUDLayer() : base(string.Empty) { }

    private void CreateMask()
    {
        mMaskLayout = new UILayout(UILayoutStyle.Style.DEFAULT);
        mMaskLayout.Color = 0x000000FF;
        // The mask is the screen size times the largest stage scale, offset by half the surplus so
        // it stays centred; width 960 at scale 1.5 gives 1440 and an X offset of -240.
        mMaskW = MFUISystem.UIStage.SCREEN_WIDTH * MFUISystem.UIStage.GetMaxStageScale();
        mMaskH = MFUISystem.UIStage.SCREEN_HEIGHT * MFUISystem.UIStage.GetMaxStageScale();
        mMaskOffsetX = (MFUISystem.UIStage.SCREEN_WIDTH - mMaskW) * 0.5f;
        mMaskOffsetY = (MFUISystem.UIStage.SCREEN_HEIGHT - mMaskH) * 0.5f;
    }

    public override void Draw(Graphics g)
    {
        if (mIsShowMask)
        {
            g.pushTransform();
            g.translate(mMaskOffsetX, mMaskOffsetY);
            mMaskLayout.Render(g, mMaskW, mMaskH);
            g.popTransform();
        }
    }

    public void ShowMask(bool flag)
    {
        mIsShowMask = flag;
        if (mMaskLayout == null)
        {
            CreateMask();
        }
    }
}
