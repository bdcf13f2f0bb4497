/*
 * Runs a guild-creation dialog built from a layout file. The constructor loads the layout, then
 * FindCompment wires the controls, fills in the creation cost and calls Init, which gets
 * GuildSystem and subscribes to its name-verification event. When name input finishes, the name is
 * truncated and sent for verification, and the reply either clears it or shows the valid mark. The
 * create button asks for confirmation with the cost, and confirming sends the name and notice
 * text. Dispose removes the subscription that Init added.
 */
using CommonUI.Display;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

using System.Collections.Generic;

using Talnenia.Net;
using CommonUI.Editor;

public class MFUIGuildCreate : MaskScreenUI
{

    /// <summary>
    /// Used both as the input's MaxLength and as the truncation limit when name input finishes.
    /// </summary>
    const int nameLength = 8;
    const int contentLength = 100;

    UERoot mRoot;
    UETextButton mBtnClose;
    UETextButton mBtnCreate;
    UETextInput mInputName;
    UETextInput mInputContet;
    UEImageBox validImg;

    private GuildSystem mGuildSystem = null;

    /// <summary>
    /// Holds the amount of the last cost entry enumerated in showCreateCost, and OnCreateClick puts
    /// it into the confirmation message.
    /// </summary>
    private string needCost = string.Empty;
  
    public MFUIGuildCreate()
    {
        mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_chuangjian.gui.xml") as UERoot;
        AddChild(mRoot);
        // FindCompment must run after mRoot is loaded and attached, because every control is
        // looked up through it.
        FindCompment();
    }

    public static void Play()
    {
        MFUIGuildCreate mUIGuild = new MFUIGuildCreate();
        MFUISystem.UIStage.LayerAddChild(mUIGuild, UILayer.GongGao);
    }

    void InputFinishCallBack(string guildName)
    {
        if (string.IsNullOrEmpty(guildName))
        {
            return;
        }

        string limitString = MFEasyInputText.GetLimitString(guildName,nameLength);

        mInputName.Text = limitString;
        // Uses mGuildSystem, which Init sets during construction. The server's reply comes back
        // through HandleGuildNameVerify.
        mGuildSystem.ReqVerifyGuildName(limitString);
    }

    void InputContentFinishCallBack(string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return;
        }

        string limitString = MFEasyInputText.GetLimitString(content,contentLength);

        mInputContet.Text = limitString;
    }

    protected override void FindCompment()
    {
        mBtnCreate = mRoot.GetUI("creat") as UETextButton;
        mBtnCreate.OnTouchClick = OnCreateClick;

        mBtnClose = mRoot.GetUI("btn_close") as UETextButton;
        mBtnClose.OnTouchClick = BtnCloseClick;

        mInputName = mRoot.GetUI("ipt_name") as UETextInput;
        mInputName.MaxLength = nameLength;
        mInputName.OnInputFinishCallBack = InputFinishCallBack;

        mInputContet = mRoot.GetUI("ipt_notice") as UETextInput;
        // The layout's notice text is saved before switching to multiline and setting MaxLength,
        // then written back, so the starting text stays as it was loaded.
        string text = mInputContet.Text;
        mInputContet.MutlipleLine = true;
        mInputContet.MaxLength = contentLength;
        mInputContet.OnInputFinishCallBack =InputContentFinishCallBack;
        mInputContet.Text = text;

        validImg = mRoot.GetUI("valid") as UEImageBox;
        validImg.Visible = false;

        showCreateCost();

        // Init runs last because it writes to mInputName and needs every control field already
        // assigned.
        Init();
    }

    void showCreateCost()
    {
        UEImageBox[] imgs = new UEImageBox[2];

        imgs[0] = mRoot.GetUI("img_BZ") as UEImageBox;

        imgs[0].Visible = false;

        imgs[1] = mRoot.GetUI("img_JB") as UEImageBox;

        imgs[1].Visible = false;

        UELabel[] lbs = new UELabel[2];

        lbs[0] = mRoot.GetUI("lab_BZ") as UELabel;
        lbs[1] = mRoot.GetUI("lab_JB") as UELabel;

        lbs[0].Text = string.Empty;
        lbs[1].Text = string.Empty;

        // The cost comes from the level-1 entry. Each cost-map entry, an item id mapped to an
        // amount, takes the next slot in enumeration order and shows that amount with the item's
        // mini icon.
        GuildLvCsv guildLv = ItemManager.getInstance.guildLvMap[1];
        guildLv.init();
        Dictionary<int, int> costMap = guildLv.guildUpCostMap;

        int index = 0;
        foreach (KeyValuePair<int, int> kvp in costMap)
        {
            needCost = kvp.Value.ToString();
            lbs[index].Text = needCost;

            ItemBase item = ItemManager.getInstance.getItem(kvp.Key);
            Image image = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
            Rectangle2D rect = new Rectangle2D(0, 0, image.Width, image.Height);
            imgs[index].SetImage(image, rect);
            imgs[index].Visible = true;

            index++;
        }
    }

	public override void Init()
    {
        mInputName.Text = string.Empty;
        mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
        mGuildSystem.OnRecvGuildNameVerifyHandler += HandleGuildNameVerify;
    }

    void HandleGuildNameVerify(GuildNameVerifyResponse  response)
    {
        // A cleared name is empty, so OnCreateClick then stops at the empty-name prompt until the
        // player enters a new name.
        if (response.Opt() == 1)
        {
            mInputName.Text = string.Empty;
            validImg.Visible = false;
        }
        else
        {
            validImg.Visible = true;
        }
    }

    private void OnCreateClick(DisplayNode sender)
    {
        string guildName = mInputName.Text;

        if (string.IsNullOrEmpty(guildName))
        {
            Message message = new Message(60300197);
            HerosPrompt.Prompt(message);
            return;
        }

        Message message1 = new Message(60300194,needCost);
         
        HerosPrompt.Prompt(message1, OnClickOk, OnClickCanel);   
    }

    private void OnClickOk(MFUIAlertViewNew sender)
    {
        // The name and notice are read when the player confirms, not when create was pressed.
        string guildName = mInputName.Text; 
        var guildContext = mInputContet.Text;
        mGuildSystem.ReqCreateGuild(guildName, guildContext);
       
        return;
    }

    private void OnClickCanel(MFUIAlertViewNew sender)
    {
        return;
    }

    /// <summary>
    /// 输入框点击
    /// </summary>
    /// <param name="sender"></param>
    void OnInput_Click(DisplayNode sender)
    {
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="sender"></param>
    private void BtnCloseClick(DisplayNode sender)
    {
        RemoveFromParent(true);
    }

    public override void Dispose()
    {
        // Pairs with the subscription in Init. Without it, GuildSystem would keep calling into
        // this disposed dialog.
        mGuildSystem.OnRecvGuildNameVerifyHandler -= HandleGuildNameVerify;

        mBtnCreate.OnTouchClick = null;
        mBtnClose.OnTouchClick = null;
        mInputName.OnTouchClick = null;
        mInputName = null;
        mBtnClose = null;
        mBtnCreate = null;
        mRoot = null;
        base.Dispose();
    }


}
