/*
 * Shows the endless-defence end screen: it loads its layout, plays the end animation and fills two
 * labels with the configured maximum wave count and the wave number held by the endless-defence
 * system. A touch anywhere on the root closes it, opens the settle panel and turns off the main
 * camera.
 */
using UnityEngine;
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using Talnenia.Net;

public class MFUIEndlessDefenceResult : MaskScreenUI
{
	private UERoot mRoot;
	
	public MFUIEndlessDefenceResult()
	{
		this.LoadFile();
	}
	
	private void LoadFile()
	{
		this.mRoot = (UERoot)HeroUIEditor.HInstance.CreateFromFile("/ui_edit/xml/zhandoujiesuan/JS_wujin1.gui.xml");
		this.AddChild(this.mRoot); 
		this.Init();
	}
	
	public override uint GetID ()
	{
		return MFUIConstant.UI_ID_EndlessDefenceResult;
	}
	
	public override void Init()
	{
		mRoot.OnTouchClick = this.OnClickRoot;
		UEImageBox img = (this.mRoot as UICompment).GetUI("Img_jieshu") as UEImageBox;
		img.PlayAnimate(0,1);
		
		CompleteWave();
    }
	
	private void CompleteWave()
	{
		UELabel txt1 = (this.mRoot as UICompment).GetUI("Txt_num1") as UELabel;
		txt1.Text = ItemManager.getInstance.gameConfigMap.getValue("everGuardMaxWaves", "gameConfigMap").gameConfigValue; 
		
		UELabel txt2 = (this.mRoot as UICompment).GetUI("Txt_num2") as UELabel;
		txt2.Text = GameSystem.GetInstance().GetEndlessDefenceSystem().waveNum.ToString(); 
		
    }
	
	private void OnClickRoot(DisplayNode sender)
	{
		this.CloseSelf();
		
		MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_EndlessDefenceSettle);
		// The main camera is disabled after the settle panel is opened, and nothing here turns it
		// back on.
		Camera.main.enabled = false;
    }
}
