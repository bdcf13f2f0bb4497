/*
 * Full-screen touch-blocking layer that draws a shared background image over the whole physical
 * screen. While isShow is true, it hides itself on any touch after playing the default button
 * sound.
 */
using UnityEngine;
using CommonUI.Layout;
using CommonUI.Display;
using CommonUI.Cell;
using CommonUI.Node;
using CommonUI.Gemo;
using CommonUI.Sound;
using CommonUI.Action;
public class MaskLayerUI : MFActionUI
{
	protected bool isShow = true;
	private CommonUI.Layout.UILayout mMaskLayout;
	private float mMaskW;
	private float mMaskH;
	private float mMaskOffsetX;
	private float mMaskOffsetY;

	public MaskLayerUI(){
		TouchStopHere = true;
		// Negating the stage offset and dividing the screen size by the stage scale make the mask
		// cover the real screen in stage units; e.g. a 1920-pixel-wide screen at scale 1.5 gives a
		// width of 1280.
		mMaskOffsetX = -MFUISystem.UIStage.StageOffsetX;
		mMaskOffsetY = -MFUISystem.UIStage.StageOffsetY;
		mMaskW = Screen.width / MFUISystem.UIStage.StageScale;
		mMaskH = Screen.height / MFUISystem.UIStage.StageScale;

		this.Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH,MFUISystem.UIStage.SCREEN_HEIGHT);

		OnTouchBegin = OnMaskTouchBegin;
		
		if(Application.platform == RuntimePlatform.WindowsPlayer ||
		   Application.platform == RuntimePlatform.WindowsWebPlayer || 
		   Application.platform == RuntimePlatform.WindowsEditor ||
		   Application.platform == RuntimePlatform.XBOX360) {		
			if(SystemInfo.graphicsShaderLevel < 40 && SystemInfo.graphicsDeviceVersion.Contains("Direct3D")) {
				// On these Windows or console platforms with a shader level below 40 under
				// Direct3D, the mask moves up by one screen pixel, converted to stage units.
				mMaskOffsetY -= 1f / MFUISystem.UIStage.StageScale;
			}
		}
		// Must come after the size setup, since the image clip uses mMaskW and mMaskH.
		CreateMask();
	}
	
	protected virtual void OnMaskTouchBegin(DisplayNode sender) {
		SoundManager.GetInstance().PlaySound(SoundManager.GetInstance().GetDefaultBtnSound());
		if (isShow) {
			Hide();
		}
	}
	
	public override void Draw(CommonUI.Display.Graphics g){
		g.pushTransform();
		g.translate(mMaskOffsetX, mMaskOffsetY);
		mMaskLayout.Render(g, mMaskW, mMaskH);
		g.popTransform();
	}
	
	protected virtual void CreateMask(){
		mMaskLayout = new UILayout(UILayoutStyle.Style.Full_Screen);
		CommonUI.Display.Image maskImg = MFUICommon.CreateImage(MFUICommon.MASK_IMG_NAME, MFUICommon.MASK_IMG_PATH);
		if(maskImg != null){
			Rectangle2D maskClipSize = new Rectangle2D(mMaskW,mMaskH);
			mMaskLayout.SetImage(maskImg, UILayoutStyle.Style.Full_Screen, 0, maskClipSize);
		}
	}
	
	public override void Dispose(){
		mMaskLayout.Dispose();
		mMaskLayout = null;
		base.Dispose();
	}
}
