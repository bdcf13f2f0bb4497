using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.UI;
using CommonUI.Loader;
using CommonUI.Editor;
using CommonUI.Gemo;


public class MFUILoadingView : DisplayNode
{
	private Image mLoadingImg;
	private RotateNode rotateNode;
	private UELabel mLabelCoolDown;
	private UELabel mLabelTip;
	
	public MFUILoadingView():base(string.Empty)
	{
		LoadImg("NetLoading");
		
		rotateNode = new RotateNode();
		rotateNode.SetImg(mLoadingImg);
		X = MFUISystem.UIStage.SCREEN_WIDTH/2;
		Y = MFUISystem.UIStage.SCREEN_HEIGHT/2;
		
		AddChild(rotateNode);
		rotateNode.StartRotate(5);
		
		mLabelCoolDown = new UELabel();
		mLabelCoolDown.Bounds = new Rectangle2D(mLoadingImg.Width,mLoadingImg.Height);
		mLabelCoolDown.SetFontSize(20);
		mLabelCoolDown.X = - mLoadingImg.Width/2;
		mLabelCoolDown.Y = - mLoadingImg.Height/2;
		mLabelCoolDown.SetTextAnchor(Anchor.MID_CENTER);
		AddChildAt(mLabelCoolDown, 0);
		
		
		mLabelTip = new UELabel();
		mLabelTip.Bounds = new Rectangle2D(MFUISystem.UIStage.SCREEN_WIDTH,MFUISystem.UIStage.SCREEN_HEIGHT);
		mLabelTip.X = - MFUISystem.UIStage.SCREEN_WIDTH/2;
		mLabelTip.Y = - MFUISystem.UIStage.SCREEN_HEIGHT/2 - mLoadingImg.Height;
		mLabelTip.SetFontSize(30);
		mLabelTip.SetTextAnchor(Anchor.MID_CENTER);
		AddChildAt(mLabelTip, 0);
	}
	
	private void LoadImg(string name)
	{
		AbstractLoader mLoader = UIEditor.Instance.AddImage(name);
		string url = UIEditor.Instance.GetRoot()+"/static/" + name + ".png";
		mLoadingImg = mLoader.GetImage(url);
	}
	
	public override void  Dispose()
	{
		mLoadingImg = null;
		rotateNode = null;
	
		base.Dispose();
	}
	
	public void UpdateCoolDown(int cooldown)
	{
		mLabelCoolDown.Text = cooldown.ToString();
	}
	
	public void SetTip(string tip)
	{
		mLabelTip.Text = tip;
	}
}
