/*
 * Shows a full-screen panel from a layout file with one screen-wide button and a version label.
 * The constructor loads the layout and runs Init, which looks up the two widgets once and binds
 * the button. Tapping anywhere closes this panel by its ID and asks the login entity to open the
 * registration panel.
 */
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;

public class MFUISDKBackPanel : MFUIFormBase
{
	private UETextButton mBtnQuanPingDianJiQuYu;

	private UELabel mLblBanBenHao;

	private UERoot mRoot;

	private bool mHasFindCompment;

	private string BTNQUANPINGDIANJIQUYU = "quanpingdianjiquyu";

	private string LBLBANBENHAO = "banbenhao";

	public MFUISDKBackPanel()
	{
		LoadFile();
	}

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_SDKBackPanel;
	}

	private void LoadFile()
	{
		mRoot = (UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu4.gui.xml") as UERoot);
		AddChild(mRoot);
		Init();
	}

	protected override void FindCompment()
	{
		mBtnQuanPingDianJiQuYu = mRoot.GetUI(BTNQUANPINGDIANJIQUYU) as UETextButton;
		mLblBanBenHao = mRoot.GetUI(LBLBANBENHAO) as UELabel;
		mHasFindCompment = true;
	}

	public override void Init()
	{
		if (!mHasFindCompment)
		{
			FindCompment();
		}
		mBtnQuanPingDianJiQuYu.OnTouchClick = OnClick_Close;
		LoginLblVersion(BuildProject.BPData.GetInstance().BP_PubilshVersion);
	}

	/// <summary>
	/// Detaches the button handler and drops both widget references.
	/// </summary>
	public override void UnInit()
	{
		mBtnQuanPingDianJiQuYu.OnTouchClick = null;
		mBtnQuanPingDianJiQuYu = null;
		mLblBanBenHao = null;
	}

	public override bool IsDynamicUI()
	{
		return true;
	}

	public override bool IsFullScreen()
	{
		return true;
	}

	protected override void CloseSelf()
	{
		MFUIMgr.CloseUIPanel(GetID());
	}

	private void OnClick_Close(DisplayNode sender)
	{
		CloseSelf();
		GameLogic.Instance.mLoginEventEntity.mLoginRegistEntity.OpenRegistPanel();
	}

	private void LoginLblVersion(string version)
	{
		mLblBanBenHao.Text = version;
	}
}
