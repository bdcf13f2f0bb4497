/*
 * Contribution-ranking panel: loads its layout, wires the close button, which removes the panel
 * from its parent, and takes the GuildSystem in Init.
 */
using UnityEngine;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;

class MFUIGuildRankList : MFUIFormBase
{
	const short pageCount = 9;

    private UERoot mRoot;
	private UETextButton mBtnClose;
    private UEScrollPan mScrollPan;
    private UECanvas mGuildCvs;

    private UETextButton btnClose;
    GuildSystem mGuildSystem;


	public MFUIGuildRankList()
	{
        mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_gongxianpaihang.gui.xml");
        AddChild(mRoot);
        FindCompment();
	}

	protected override void FindCompment ()
	{
        btnClose = mRoot.GetUI("Btn_close") as UETextButton;
        btnClose.OnTouchClick = OnBtnClose;

        // Init runs from FindCompment, so mGuildSystem is set once the constructor returns.
        Init();
	}


    void OnBtnClose(DisplayNode sender)
    {
        RemoveFromParent(true);
    }


    public override void Init()
    {
        mGuildSystem = GameSystem.GetGameSystem<GuildSystem>();
    }


    public override void Dispose()
    {
        base.Dispose();
    }
}
