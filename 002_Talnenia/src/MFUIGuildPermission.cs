/*
 * Tip panel for one rank's permissions: of the six paired quanxian and xinxi nodes in its layout,
 * it shows only the pair numbered mIndex + 1.
 */
using UnityEngine;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;

class MFUIGuildPermission : MFUIFormBase
{
    private UERoot mRoot;
	private UETextButton mBtnClose;
    private UETextButton btnClose;
    int mIndex;
    GuildSystem mGuildSystem;

    public MFUIGuildPermission(int index)
    {
        mIndex = index;
        TouchStopHere = false;
        TouchPassHere = true;
        LoadFile();
    }

    /// <summary>
    /// Height of the loaded layout, for callers that place the panel.
    /// </summary>
    public float GetHeight()
    {
        return mRoot.Height;
    }
    void LoadFile()
    {
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_quanxiantips.gui.xml");
        AddChild(mRoot);
        FindCompment();
    }


    protected override void FindCompment()
    {
        Init();
    }

    void OnBtnClose(DisplayNode sender)
    {
        RemoveFromParent(true);
    }

    public override void Init()
    {
        string quanxian = "quanxian";
        string info = "xinxi";
        // mIndex 2 shows quanxian3 and xinxi3 and hides the other five pairs. An index outside 0
        // to 5 hides all six.
        for (int i = 1; i <= 6; i++)
        {
            mRoot.GetUI(quanxian + i).Visible = i == mIndex + 1;
            mRoot.GetUI(info + i).Visible = i == mIndex + 1;
        }
    }

    public override void Dispose()
    {
        base.Dispose();
    }
}
