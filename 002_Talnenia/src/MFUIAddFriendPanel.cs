/*
 * Shows a full-screen add-friend dialog whose layout is loaded from a GUI file and centred on the
 * screen, with its confirm and close buttons wired in Init. Show clears the input and scales the
 * root up from 0.1 to full size. Hide scales it back down and calls HideCallBack when that action
 * ends. Confirm sends a friend request by name only when the typed name passes CheckInputName,
 * then closes the dialog.
 */
using CommonUI;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.UI;
using CommonUI.Node;

public class MFUIAddFriendPanel : MaskLayerUI
{
    private UERoot mRoot;

    public MFUIAddFriendPanel()
    {
        Y = -70;

        LoadFile();
    }

    private void LoadFile() {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/shejiao/AddFriend.gui.xml");
        // Bounds must cover the screen before the root is placed, because the root's position is
        // read from these bounds.
        Bounds = new Rectangle2D(0, 0, MFUISystem.UIStage.SCREEN_WIDTH, MFUISystem.UIStage.SCREEN_HEIGHT);
        mRoot.TouchPassHere = true;
        // The root sits at the screen centre, and Init moves the input box by minus half its own
        // size, so the box's centre lands on the screen centre.
        mRoot.X = this.Bounds.width * 0.5f;
        mRoot.Y = this.Bounds.height * 0.5f;
        this.AddChild(mRoot);

        Init();
    }

    public void Init() {
        UECanvas inputBox = mRoot.GetUI("inputbox") as UECanvas;
        inputBox.X = -inputBox.Width * 0.5f;
        inputBox.Y = -inputBox.Height * 0.5f;
        mRoot.GetUI("Btnqueding").OnTouchClick = OnBtnConfirmInputBoxClick;
        mRoot.GetUI("close").OnTouchClick = OnBtnCloseClick;
    }


    public void UnInit() { 
    }

    public override void Dispose() {
        UnInit();

        base.Dispose();
    }

    public override void Show() {
        // The input is cleared and the scale reset to 0.1 on every Show, so a reopened dialog
        // starts blank and grows in again over 0.4 seconds.
        UETextInput input = mRoot.GetUI("input") as UETextInput;
        input.Text = string.Empty;
        isShow = true;
        Enable = true;
        mRoot.ScaleX = mRoot.ScaleY = 0.1f;

        ScaleAction scaleInAction = new ScaleAction();
        scaleInAction.ScaleX = 1;
        scaleInAction.ScaleY = 1;
        scaleInAction.Duration = 0.4f;
        scaleInAction.TransitionsType = 6;
        mRoot.AddAction(scaleInAction);
    }

    public override void Hide() {
        isShow = false;
        this.ScaleX = this.ScaleY = 1;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        action.Duration = 0.3f;
        action.TransitionsType = 5;
        action.ActionFinishCallBack = this.HideCallBack;
        mRoot.AddAction(action);
    }

    private void OnBtnCloseClick(DisplayNode sender) {
        Hide();
    }

    private void OnBtnConfirmInputBoxClick(DisplayNode sender)
    {
        UETextInput input = mRoot.GetUI("input") as UETextInput;
        string str = input.Text;
        // An empty input shows a message prompt instead of checking the name.
        if (!string.IsNullOrEmpty(str))
        {
            if (CheckInputName(str))
            {
                FriendsSystem system = null;
                system = GameSystem.GetInstance().GetFriendsSystem();
                system.RequestAddFriendByName(str);
                Hide();
            }
            else
                MFUIAlertManager.Instance.ShowNotifyView(TextConstant.GetValue(TextConstantName.FRIEND_MAX_NAME_ERROR),1f);
        }
        else
        {
            Talnenia.Net.Message msg = new Talnenia.Net.Message(60300180);
            HerosPrompt.Prompt(msg);
        }
    }
    private bool CheckInputName(string roleName)
    {
        int count=0;
        for (int i = 0; i < roleName.Length; i++)
        {
            bool res1 = char.IsDigit(roleName[i]);
            bool res2 = System.Text.RegularExpressions.Regex.IsMatch(roleName[i].ToString(), "[a-zA-Z]");
            bool res3 = System.Text.RegularExpressions.Regex.IsMatch(roleName[i].ToString(), @"[\u4e00-\u9fa5]+$");
            if (!res1 && !res2 && !res3)
            {
                return false;
            }
            if (res1 || res2)
                count++;
            else
                count = count + 2;
        }
        if (count > 12)
            return false;
        return true;
    }
}
