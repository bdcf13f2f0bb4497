/*
 * Shows the same layout file as the code-redemption panel as a picture-only display. FindCompment
 * hides the "Cvs_duanhuan" node and forces the background image visible. Show only stores the
 * activity id and swaps in the activity's picture, and it wires no input or button.
 */
using System;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.UI;
using Talnenia.Net;


public class MFUICode4Ad : MFUIFormBase 
{

    private const String cFilePath = "/ui_edit/xml/jincaihuodong/UI_cdkylq.gui.xml";
	
    //根
    private UERoot mRoot = null;
    private int mActId = 0;

	private UEImageBox bgImg = null;
    public MFUICode4Ad()
    {
        LoadFile();
        TouchStopHere = false;
        TouchPassHere = true;
	}


    public void Show( Talnenia.Net.OperActivityInfoResponse response, int actId){
   
        mActId = actId;

        mRoot.Visible = true;

        String picName = response.actPic;
        Image tmpImg = MFUICommon.CreateImage(picName, "/dynamic/jincaihuodong/", ".png");
        if (null != tmpImg)
        {
            bgImg.SetImage(tmpImg, null);
        }
    }

    public override void Hide()
    {
		mRoot.Visible = false;
    }

    //仅需调用一次
    void LoadFile()
    {
        mRoot = HeroUIEditor.HInstance.CreateFromFile(cFilePath) as UERoot;
        AddChild(mRoot);

        FindCompment();
    }

    protected override void FindCompment(){

        // Hiding this node is the only structural difference from the redemption panel that shares
        // this layout.
        mRoot.GetUI("Cvs_duanhuan").Visible = false;
    
		bgImg = mRoot.GetUI("pig_huan") as UEImageBox;
        bgImg.Visible = true;
    }
    public override void Dispose()
    {
        mRoot = null;
        base.Dispose();
    }


  

   
}
