/*
 * Shows a code-redemption panel built from a UI layout file. The constructor loads the widget tree
 * once and wires the input and the confirm button. Show loads the activity picture and stores the
 * activity system and the activity id, so Show must run before any confirm click. Hide and Show
 * only toggle the root's visibility, so the same tree is reused between displays.
 */
using System;
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.UI;
using Talnenia.Net;


public class MFUICDKey : MFUIFormBase 
{

    private const String cFilePath = "/ui_edit/xml/jincaihuodong/UI_cdkylq.gui.xml";
	
	/// <summary>
	/// Applied to the input's MaxLength in FindCompment; longer entries are cut off at 15
	/// characters.
	/// </summary>
	private const int INPUTLENGTH = 15;
    //根
    private UERoot mRoot = null;
    private UETextInput mTextInput = null;

    private OperActivitySystem mOperActivitySysytem = null;
    private int mActId = 0;

	private UEImageBox bgImg = null;
    public MFUICDKey()
    {
        LoadFile();
		// The form does not consume touches; they pass through to whatever lies beneath it.
		TouchStopHere = false;
		TouchPassHere = true;
	}


    public void Show( Talnenia.Net.OperActivityInfoResponse response, int actId){
   
        mOperActivitySysytem = GameSystem.GetGameSystem<OperActivitySystem>();
        mActId = actId;

        mRoot.Visible = true;

        String picName = response.actPic;
        // When the image can't be created, the background keeps whatever picture it had before.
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
        mTextInput = mRoot.GetUI("input") as UETextInput;
        mTextInput.MaxLength = INPUTLENGTH;
        mTextInput.OnValidator = TextInputValidator;

        mRoot.GetUI("btn_confirm").OnTouchClick = OnClick_ExchangeCDkey;
    
		bgImg = mRoot.GetUI("pig_huan") as UEImageBox;
    }

    private void OnClick_ExchangeCDkey(CommonUI.Node.DisplayNode sender)
    {
        if (mTextInput != null )
        {
            String contentText = mTextInput.Text;
            // Empty text shows a fixed prompt and sends no request.
            if (String.IsNullOrEmpty(contentText))
            {
                Message msg = new Message(60300180);
                HerosPrompt.Prompt(msg, null, null, false);
                return;
            }

            mOperActivitySysytem.RequestCDKeytOper(mActId, contentText);

        }

    }


   

    public override void Dispose()
    {
        mRoot = null;
        if (mTextInput != null)
        {
            mTextInput.OnValidator = null;
            mTextInput = null;
        }
        
        base.Dispose();
    }

    /// <summary>
    ///Validator验证文字合法性
    /// </summary>
    /// <param name="currentText"></param>
    /// <param name="nextChar"></param>
    /// <returns></returns>
    char TextInputValidator(String currentText, char nextChar)
    {
        // Punctuation comes back as '\0' and other characters come back unchanged: '-' becomes
        // '\0', while '+' and 'A' are returned as given.
        if (Char.IsPunctuation(nextChar))
        {
            nextChar = '\0';
        }
        return nextChar;
    }



   
}
