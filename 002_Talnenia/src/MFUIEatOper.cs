/*
 * Drives a single-button activity panel. The constructor loads the layout, finds the button and
 * images, and registers HandlerEatOper with the activity system. Show sets the button and its
 * images from the activity info's btnState and loads the background picture. A click sends a
 * request for the stored activity id, and the reply comes back through HandlerEatOper, which
 * reapplies the same active or inactive look and may notify a change listener.
 */
using System;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.UI;
using Talnenia.Net;


public class MFUIEatOper : MFUIFormBase 
{
    //文件路径
    private const String cFilePath = "/ui_edit/xml/jincaihuodong/UI_libaoduihuan.gui.xml";
    //根
    private UERoot mRoot = null;

    private UETextButton mBtn;

    private UETextInput mTextInput;

    private int mActId;

    private OperActivitySystem mOperActivitySysytem = null;

    /// <summary>
    /// Optional and set through setChangeListener; it is notified only when a reply carries
    /// xiaohongdian 0.
    /// </summary>
    private ChangeListener mChangeListener;
    private UETextButton eatButton = null;
    private UEImageBox btnEffect = null;
    private UEImageBox bgImg = null;

    private UEImageBox foodImg = null;

    public MFUIEatOper()
    {
        LoadFile();
		TouchStopHere = false;
		TouchPassHere = true;
	}

    public void Show(Talnenia.Net.OperActivityInfoResponse response , int actId){

        mActId = actId;

        mRoot.Visible = true;

        byte btnState = response.btnState;
        // Any nonzero btnState counts as active. A 0 hides the food image and the effect and
        // disables the button, while 1 or 2 shows them and enables it. Enable and Disable are both
        // set so that they stay opposite.
        foodImg.Visible = (btnState == 0) ? false : true;
        eatButton.Enable = (btnState == 0) ? false : true;
        eatButton.Disable = (btnState == 0) ? true : false;
        btnEffect.Visible = (btnState == 0) ? false : true;
        
        String picName = response.actPic;
        Image tmpImg =  MFUICommon.CreateImage(picName, "/dynamic/jincaihuodong/",".png");
        if (null != tmpImg)
        {
            bgImg.SetImage(tmpImg, null);
        }

    }

    public override void Hide()
    {
       mRoot.Visible = false;
    }

    public void setChangeListener(ChangeListener changeListener)
    {
        mChangeListener = changeListener;
    }


    //仅需调用一次
    void LoadFile()
    {
        mRoot = HeroUIEditor.HInstance.CreateFromFile(cFilePath) as UERoot;
        AddChild(mRoot);

        FindCompment();

        // Done after FindCompment, so the widgets that the handler touches already exist before it
        // is registered.
        mOperActivitySysytem = GameSystem.GetGameSystem<OperActivitySystem>();
        mOperActivitySysytem.OnEatOper = HandlerEatOper;
    }


    public void HandlerEatOper(EatOperResponse response)
    {
        // A reply whose Opt() is not 0 leaves the screen unchanged.
        if(response.Opt()==0){
            
            byte xiaohongdian  = response.xiaohongdian;
            foodImg.Visible = (xiaohongdian == 0) ? false : true;
            eatButton.Enable = (xiaohongdian == 0) ? false : true;
            eatButton.Disable = (xiaohongdian == 0) ? true : false;
            btnEffect.Visible = (xiaohongdian == 0) ? false : true;

            //红点 0不亮 1 亮
            if (mChangeListener != null && response.xiaohongdian == 0)
            {
                mChangeListener.ChangeButtonTip(response.actId, response.xiaohongdian);
            }
        }
        

    }
    protected override void FindCompment(){
        
        eatButton = mRoot.GetUI("btn_lingjiang") as UETextButton;
        eatButton.OnTouchClick = OnClick_Eat;

        bgImg = mRoot.GetUI("pig_huan") as UEImageBox;
        foodImg = mRoot.GetUI("bgqian") as UEImageBox;
        btnEffect = mRoot.GetUI("image_texiao") as UEImageBox;
    }


    private void OnClick_Eat(CommonUI.Node.DisplayNode sender)
    {
        mOperActivitySysytem.RequesEatOper(mActId);

    }
    
    

    public override void Dispose()
    {
        mRoot = null;
        base.Dispose();
    }



   
}
