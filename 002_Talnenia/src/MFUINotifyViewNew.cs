/*
 * Short-lived message toast: construction loads the layout, finds the label and centers it on
 * screen, Init(msg, msgTime) sets the text and a deadline, and Update detaches the view once real
 * time passes that deadline.
 */
using CommonUI.Editor;
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Action;


public class MFUINotifyViewNew : MFUIFormBase
{
	private const string ROOTNOTIFYPATH = "/ui_edit/xml/tongyong/toumingtishi.gui.xml";

	private const string LBLMSGNAME = "neirong";

	private const string IMGBGNAME = "toumingbox";

	private float m_MsgTime;

	/// <summary>
	/// Guards FindCompment so the label is looked up only once.
	/// </summary>
	private bool mHasFindCompment;

	private bool bActive;

	private CommonUI.Editor.UI.UERoot m_Root;

	private CommonUI.Editor.UI.UELabel m_LblMsg;

	public MFUINotifyViewNew()
	{
		// Touches are not stopped here but passed on to what lies beneath.
		base.TouchStopHere = false;
		base.Enable = false;
		base.TouchPassHere = true;
		LoadFile();
	}

	private void LoadFile()
	{
		m_Root = (CommonUI.Editor.UIEditor.Instance.CreateFromFile("/ui_edit/xml/tongyong/toumingtishi.gui.xml") as CommonUI.Editor.UI.UERoot);
		AddChild(m_Root);
		Init();
		// Centers the root, e.g. X = (screen width − root width) / 2.
		m_Root.X = (MFUISystem.UIStage.SCREEN_WIDTH - m_Root.Bounds.width) * 0.5f;
		m_Root.Y = (MFUISystem.UIStage.SCREEN_HEIGHT - m_Root.Bounds.height) * 0.5f;
	}

	public override void Init()
	{
		FindCompment();
	}

	public override bool IsDynamicUI()
	{
		return false;
	}

	public override bool IsFullScreen()
	{
		return false;
	}

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_GENERAL_NOTIFY;
	}

	protected override void FindCompment()
	{
		if (!mHasFindCompment)
		{
			m_LblMsg = (m_Root.GetUI("neirong") as CommonUI.Editor.UI.UELabel);
			mHasFindCompment = true;
		}
	}

	protected override void Update(float delatTime)
	{
		base.Update(delatTime);
		if (bActive && Time.realtimeSinceStartup > m_MsgTime)
		{
			CloseNotifyView();
		}
	}

	public void Init(string msg, float msgTime)
	{
		// The deadline uses realtimeSinceStartup, so time scale does not affect it: msgTime 2 set
		// at 10 s closes after 12 s.
		m_MsgTime = msgTime + Time.realtimeSinceStartup;
		m_LblMsg.Text = msg;
		bActive = true;
	}

	public void CloseNotifyView()
	{
		// IsDynamicUI is false, so the view is detached but not fully removed.
		RemoveFromParent(IsDynamicUI());
	}

	/// <summary>
	/// Dispose only detaches; DoDispose drops the references and runs the base teardown.
	/// </summary>
	public override void Dispose()
	{
		RemoveFromParent(false);
	}

	public void DoDispose()
	{
		m_Root = null;
		m_LblMsg = null;
		base.Dispose();
	}
}
