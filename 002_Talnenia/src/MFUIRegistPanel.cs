/*
 * Shows a registration and login form with username and password inputs, an agreement toggle and a
 * system announcement, built from a layout file in the constructor. The constructor's LoadFile
 * sets mRoot and then runs Init. Init looks up the widgets once, wires the buttons and input
 * callbacks, and pre-fills the inputs from the shared login info or with hint text. The register
 * and login buttons both copy the inputs into GameData's login info, validate it with CheckInfo,
 * and then call the LoginRegistEntity, which must be set through SetEntity before either button is
 * clicked. The input callbacks clear the hint text when an input is touched and restore it when
 * the input is left empty.
 */
using System;
using System.Text.RegularExpressions;
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
 
 

public class MFUIRegistPanel : MFUIFormBase
{
	/// <summary>
	/// Inclusive length bounds that CheckInfo applies to the trimmed account and password; they
	/// match the repetition counts in the two regex patterns below.
	/// </summary>
	private const int USERNAMEDOWNLEN = 6;

	private const int USERNAMEUPLEN = 11;

	private const int PASSWORDDOWNLEN = 6;

	private const int PASSWORDUPLEN = 13;

	/// <summary>
	/// Set by FindCompment, so a later Init call neither looks the widgets up again nor creates a
	/// second announcement.
	/// </summary>
	private bool mHasFindCompment;

	private UECanvas CanDengLuZhuCeKuang;

	private UECanvas CanDengLuKuang;

	private UETextInput InputYongHuMingShuRu;

	/// <summary>
	/// Combo box of saved usernames, replaced on each UpdateCombox call and null until the first
	/// one.
	/// </summary>
	private ComboxBoxInput mYongHuMingShuRu;

	private UETextInput InputMiMaShuRuKuang;

	private UEToggleButton TogCheckRight;

	private UETextButton BtnZhuCe;

	private UETextButton BtnDengLu;

	private UELabel LblBanBenHao;

	private UETextButton BtnYongHuXieYi;

	private string CANDENGLUZHUCEKUANG = "dengluzhucekuang";

	private string CANDENGLUKUANG = "denglukuang";

	private string INPYONGHUMINGSHURUKUANG = "yonghumingshurukuang";

	private string INPMIMASHURUKUANG = "mimashurukuang";

	private string TOGCHECKRIGHT = "CheckRight";

	private string BTNZHUCE = "zhuce";

	private string BTNDENGLU = "denglu";

	private string LBLBANBENHAO = "banbenhao";

	private string BTNYONGHUXIEYI = "yonghuxieyi";

	/// <summary>
	/// Announcement view created once in Init and disposed in UnInit.
	/// </summary>
	private MFUISystemAnnouncement announcement;

	private UERoot mRoot;

	private int m_ConectServerType;

	/// <summary>
	/// Receives the Register and Login calls; it is null until SetEntity is called.
	/// </summary>
	private LoginRegistEntity mLoginRegistEntity;

	/// <summary>
	/// Username: 6 to 11 ASCII letters or digits and nothing else, matched against the whole
	/// string.
	/// </summary>
	private const string USERNAME_PATTERN = "^[A-Za-z0-9]{6,11}$";

	/// <summary>
	/// Password: the same character set, 6 to 13 characters long.
	/// </summary>
	private const string PASSWORD_PATTERN = "^[A-Za-z0-9]{6,13}$";

	public MFUIRegistPanel()
	{
		LoadFile();
	}

	public override bool IsDynamicUI()
	{
		return true;
	}

	public override bool IsFullScreen()
	{
		return false;
	}

	public override uint GetID()
	{
		return MFUIConstant.UI_ID_RegistPanel;
	}

	/// <summary>
	/// Each lookup uses `as`, so a widget that is missing or has another type leaves its field
	/// null.
	/// </summary>
	protected override void FindCompment()
	{
		CanDengLuZhuCeKuang = mRoot.GetUI(CANDENGLUZHUCEKUANG) as UECanvas;
		CanDengLuKuang = mRoot.GetUI(CANDENGLUKUANG) as UECanvas;
		InputYongHuMingShuRu = mRoot.GetUI(INPYONGHUMINGSHURUKUANG) as UETextInput;
		InputMiMaShuRuKuang = mRoot.GetUI(INPMIMASHURUKUANG) as UETextInput;
		TogCheckRight = mRoot.GetUI(TOGCHECKRIGHT) as UEToggleButton;
		BtnZhuCe = mRoot.GetUI(BTNZHUCE) as UETextButton;
		BtnDengLu = mRoot.GetUI(BTNDENGLU) as UETextButton;
		LblBanBenHao = mRoot.GetUI(LBLBANBENHAO) as UELabel;
		BtnYongHuXieYi = mRoot.GetUI(BTNYONGHUXIEYI) as UETextButton;
		mHasFindCompment = true;
	}

	/// <summary>
	/// UnInit runs first to dispose the announcement and drop the handlers and widget references;
	/// base disposal follows.
	/// </summary>
	public override void Dispose()
	{
		UnInit();
		base.Dispose();
	}

	/// <summary>
	/// Seconds from the Unix epoch, measured from DateTime.Now with no conversion to UTC, so the
	/// result carries the local time-zone offset.
	/// </summary>
	private double GetNowSeconds()
	{
		DateTime now = DateTime.Now;
		DateTime epoch = new DateTime(1970, 1, 1);
		TimeSpan span = now.Subtract(epoch);
		double totalSeconds = span.TotalSeconds;
		return totalSeconds;
	}

	/// <summary>
	/// True only when p exceeds 0.00001, so zero, tiny positive values and all negatives count as
	/// not positive; Init uses it for strict time comparisons.
	/// </summary>
	private bool NotZero(double p)
	{
		return p - 1E-05 > 0.0;
	}

	public override void Init()
	{
		if (!mHasFindCompment)
		{
			FindCompment();
			// The announcement is attached to mRoot and shifted horizontally by the negative stage
			// X offset, keeping its own Y.
			announcement = new MFUISystemAnnouncement();
			mRoot.AddChild(announcement);
			announcement.SetLocation(0f - MFUISystem.UIStage.StageOffsetX, announcement.Y);
		}
		double nowSeconds = GetNowSeconds();
		// The announcement is shown only while start < now < end, with each gap above 0.00001 s
		// and a window of positive length. Example: start 1000, end 2000 and now 1500 give 500,
		// 500 and 1000, all positive, so it is shown; at now 2500 the second term is -500 and the
		// content is set to empty.
		bool showAnnouncement = NotZero(nowSeconds - GameLogic.m_VersionUpdateModel.mSysStartTime) && NotZero(GameLogic.m_VersionUpdateModel.mSysEndTime - nowSeconds) && NotZero(GameLogic.m_VersionUpdateModel.mSysEndTime - GameLogic.m_VersionUpdateModel.mSysStartTime);
		announcement.SetContent((!showAnnouncement) ? string.Empty : GameLogic.m_VersionUpdateModel.mSysContent);
		// Touches pass through the outer canvas, and its Y is shifted by the stage's vertical
		// offset.
		CanDengLuZhuCeKuang.TouchPassHere = true;
		UECanvas canvas = CanDengLuZhuCeKuang;
		canvas.Y += MFUISystem.UIStage.StageOffsetY;
		BtnZhuCe.OnTouchClick = OnClick_Regist;
		BtnDengLu.OnTouchClick = OnClick_Regist_Login;
		BtnYongHuXieYi.OnTouchClick = OnClick_Regist_Agree;
		InputYongHuMingShuRu.OnTouchEnd = OnClickEnd_YongHuMing;
		InputYongHuMingShuRu.OnInputFinishCallBack = OnFinish_HongHuMing;
		InputYongHuMingShuRu.MutlipleLine = false;
		InputMiMaShuRuKuang.OnTouchEnd = OnclickEnd_MiMaShuRuKuang;
		InputMiMaShuRuKuang.OnInputFinishCallBack = OnFinish_MiMa;
		InputMiMaShuRuKuang.MutlipleLine = false;
		// A saved account that is non-blank after trimming fills both inputs with the stored
		// account and password. Otherwise both inputs show the hint texts, which the touch
		// callbacks clear and CheckInfo rejects.
		if (!string.IsNullOrEmpty(GameData.Instance.m_Data_LoginInfo.m_account.Trim()))
		{
			setUsername(GameData.Instance.m_Data_LoginInfo.m_account);
			setPassword(GameData.Instance.m_Data_LoginInfo.m_pwd);
		}
		else
		{
			setUsername(TextConstant.GetValue(TextConstantName.REGIST_USERNAME_TIP));
			setPassword(TextConstant.GetValue(TextConstantName.REGIST_PASSWORD_TIP));
		}
		GameData.Instance.m_Data_LoginInfo.m_bIsFirstLogin = false;
		LoginLblVersion(BuildProject.BPData.GetInstance().BP_PubilshVersion);
	}

	/// <summary>
	/// Disposes the announcement and detaches the button and input touch handlers, then nulls the
	/// widget fields.
	/// </summary>
	public override void UnInit()
	{
		announcement.Dispose();
		announcement = null;
		BtnZhuCe.OnTouchClick = null;
		BtnDengLu.OnTouchClick = null;
		BtnYongHuXieYi.OnTouchClick = null;
		InputYongHuMingShuRu.OnTouchEnd = null;
		InputMiMaShuRuKuang.OnTouchEnd = null;
		CanDengLuZhuCeKuang = null;
		CanDengLuKuang = null;
		InputYongHuMingShuRu = null;
		InputMiMaShuRuKuang = null;
		TogCheckRight = null;
		BtnZhuCe = null;
		BtnDengLu = null;
		BtnYongHuXieYi = null;
		LblBanBenHao = null;
	}

	protected override void Update(float delatTime)
	{
		base.Update(delatTime);
	}

	/// <summary>
	/// The order matters: mRoot must be set and attached before Init, because FindCompment reads
	/// every widget from it.
	/// </summary>
	private void LoadFile()
	{
		mRoot = (UIEditor.Instance.CreateFromFile("/ui_edit/xml/denglu/denglu2.gui.xml") as UERoot);
		AddChild(mRoot);
		Init();
	}

	private void LOGREGIST_MSG(string s)
	{
		Debuger.Log("[RegistPanel]" + s);
	}

	private void OnClick_Regist_ClearUserName()
	{
		setUsername(TextConstant.GetValue(TextConstantName.REGIST_USERNAME_TIP));
	}

	private void OnClick_Regist_ClearPwd()
	{
		setPassword(TextConstant.GetValue(TextConstantName.REGIST_PASSWORD_TIP));
	}

	private void setUsername(string username)
	{
		InputYongHuMingShuRu.Text = username;
	}

	private void setPassword(string pwd)
	{
		InputMiMaShuRuKuang.Text = pwd;
	}

	/// <summary>
	/// Validates the values already copied into GameData's login info, not the inputs, and stops at
	/// the first failure with a single alert. The account is checked first: hint text, trimmed
	/// length 6..11, then the pattern. The password follows in the same order with 6..13. The
	/// pattern runs on the untrimmed value, so surrounding spaces pass the length checks but fail
	/// the pattern. Example: "abc12" is 5 long and gets the lower-limit alert, while "abc_123"
	/// passes the length checks but fails the pattern.
	/// </summary>
	private bool CheckInfo()
	{
		if (GameData.Instance.m_Data_LoginInfo.m_account.Trim().Equals(TextConstant.GetValue(TextConstantName.REGIST_USERNAME_TIP)))
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.REGIST_USERNAME_NOTNULL_TIP), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
			return false;
		}
		if (GameData.Instance.m_Data_LoginInfo.m_account.Trim().Length < USERNAMEDOWNLEN)
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.REGIST_USERNAME_LASTLIMIT_TIP), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
			return false;
		}
		if (GameData.Instance.m_Data_LoginInfo.m_account.Trim().Length > USERNAMEUPLEN)
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.REGIST_USERNAME_UPLIMIT_TIP), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
			return false;
		}
		if (!isUserName(GameData.Instance.m_Data_LoginInfo.m_account))
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.REGIST_USERNAME_NOTICLUDE_TIP), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
			return false;
		}
		if (GameData.Instance.m_Data_LoginInfo.m_pwd.Trim().Equals(TextConstant.GetValue(TextConstantName.REGIST_PASSWORD_TIP)))
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.REGIST_PASSWORD_NOTNULL_TIP), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
			return false;
		}
		if (GameData.Instance.m_Data_LoginInfo.m_pwd.Trim().Length < PASSWORDDOWNLEN)
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.REGIST_PASSWORD_LASTLIMIT_TIP), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
			return false;
		}
		if (GameData.Instance.m_Data_LoginInfo.m_pwd.Trim().Length > PASSWORDUPLEN)
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.REGIST_PASSWORD_UPLIMIT_TIP), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
			return false;
		}
		if (!isPassword(GameData.Instance.m_Data_LoginInfo.m_pwd))
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.REGIST_PASSWORD_NOTICLUDE_TIP), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Must be called before either form button is clicked, since both click handlers call into
	/// this entity.
	/// </summary>
	public void SetEntity(LoginRegistEntity ent)
	{
		mLoginRegistEntity = ent;
	}

	/// <summary>
	/// Requires the agreement toggle to be selected. The inputs are written to the shared login
	/// info before validation, so they stay there even when CheckInfo fails.
	/// </summary>
	private void OnClick_Regist(DisplayNode sender)
	{
		if (TogCheckRight.IsSelect)
		{
			string account = InputYongHuMingShuRu.Text;
			string pwd = InputMiMaShuRuKuang.Text;
			GameData.Instance.m_Data_LoginInfo.m_account = account;
			GameData.Instance.m_Data_LoginInfo.m_pwd = pwd;
			if (CheckInfo())
			{
				mLoginRegistEntity.Register(GameData.Instance.m_Data_LoginInfo.m_account, GameData.Instance.m_Data_LoginInfo.m_pwd, GameData.Instance.m_Data_LoginInfo.m_pwd, GameData.Instance.m_Data_LoginInfo.m_platform, GameData.Instance.m_Data_LoginInfo.m_mac, null);
			}
		}
		else
		{
			MFUIAlertManager.Instance.ShowAlert(string.Empty, TextConstant.GetValue(TextConstantName.REGIST_ARRAG_TIP), TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
		}
	}

	private void RegistClear()
	{
		InputMiMaShuRuKuang.Text = string.Empty;
		InputYongHuMingShuRu.Text = string.Empty;
	}

	/// <summary>
	/// Follows the same flow as OnClick_Regist but ends in Login. Without the agreement it shows a
	/// prompt by message id instead of an alert.
	/// </summary>
	private void OnClick_Regist_Login(DisplayNode sender)
	{
		if (TogCheckRight.IsSelect)
		{
			GameData.Instance.m_Data_LoginInfo.m_account = InputYongHuMingShuRu.Text;
			GameData.Instance.m_Data_LoginInfo.m_pwd = InputMiMaShuRuKuang.Text;
			if (CheckInfo())
			{
				mLoginRegistEntity.Login(GameData.Instance.m_Data_LoginInfo.m_account, GameData.Instance.m_Data_LoginInfo.m_pwd, GameData.Instance.m_Data_LoginInfo.m_mac, null);
			}
		}
		else
		{
			HerosPrompt.Prompt(new Message
			{
				id = 60300083
			});
		}
	}

	/// <summary>
	/// Clears the hint text when the username input is touched, so typing starts in an empty field;
	/// OnFinish_HongHuMing puts the hint back if the input is left empty.
	/// </summary>
	private void OnClickEnd_YongHuMing(DisplayNode node)
	{
		if (InputYongHuMingShuRu.Text == TextConstant.GetValue(TextConstantName.REGIST_USERNAME_TIP))
		{
			InputYongHuMingShuRu.Text = string.Empty;
		}
	}

	private void OnFinish_HongHuMing(string rlt)
	{
		if (string.IsNullOrEmpty(InputYongHuMingShuRu.Text))
		{
			InputYongHuMingShuRu.Text = TextConstant.GetValue(TextConstantName.REGIST_USERNAME_TIP);
		}
	}

	/// <summary>
	/// Applies the same hint handling to the password input, using the password hint text.
	/// </summary>
	private void OnclickEnd_MiMaShuRuKuang(DisplayNode node)
	{
		if (InputMiMaShuRuKuang.Text == TextConstant.GetValue(TextConstantName.REGIST_PASSWORD_TIP))
		{
			InputMiMaShuRuKuang.Text = string.Empty;
		}
	}

	private void OnFinish_MiMa(string rlt)
	{
		if (string.IsNullOrEmpty(InputMiMaShuRuKuang.Text))
		{
			InputMiMaShuRuKuang.Text = TextConstant.GetValue(TextConstantName.REGIST_PASSWORD_TIP);
		}
	}

	private void OnClick_Regist_Agree(DisplayNode sender)
	{
		CloseSelf();
		MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_UserManualPanel);
	}

	/// <summary>
	/// Builds a new Regex on each call; the pattern is anchored, so the whole string must be 6 to
	/// 13 letters or digits.
	/// </summary>
	private bool isPassword(string strpwd)
	{
		Regex regex = new Regex("^[A-Za-z0-9]{6,13}$");
		return regex.IsMatch(strpwd);
	}

	private bool isUserName(string strUserName)
	{
		Regex regex = new Regex("^[A-Za-z0-9]{6,11}$");
		return regex.IsMatch(strUserName);
	}

	private void LoginLblVersion(string version)
	{
		LblBanBenHao.Text = version;
	}

	/// <summary>
	/// Rebuilds the saved-user combo box. It removes any previous box, lists the saved usernames in
	/// stored order, and places the new box at a fixed X in the login canvas, sized like the
	/// username input.
	/// </summary>
	private void UpdateCombox()
	{
		if (mYongHuMingShuRu != null)
		{
			mYongHuMingShuRu.RemoveFromParent(true);
			mYongHuMingShuRu = null;
		}
		LocalUserInfo[] array = PlayerProfile.LoadUserInfo();
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		if (array != null)
		{
			for (int i = 0; i < array.Length; i++)
			{
				list.Add(array[i].username);
			}
		}
		ComboBoxStyle style = new ComboBoxStyle
		{
			ItemWidth = InputYongHuMingShuRu.Width,
			ItemHeight = InputYongHuMingShuRu.Height,
			Placeholder = TextConstant.GetValue(TextConstantName.COMBOBOX_PLACEHOLDER)
		};
		mYongHuMingShuRu = new ComboxBoxInput(list, style);
		mYongHuMingShuRu.X = -222f;
		CanDengLuKuang.AddChild(mYongHuMingShuRu);
		((ComboBox)mYongHuMingShuRu).OnChangeCallback = delegate(int index)
		{
			string username = string.Empty;
			string password = string.Empty;
			if (index < array.Length)
			{
				LocalUserInfo localUserInfo = array[index];
				GameData.Instance.m_Data_LoginInfo.m_account = localUserInfo.username;
				GameData.Instance.m_Data_LoginInfo.m_pwd = localUserInfo.password;
				username = localUserInfo.username;
				password = localUserInfo.password;
			}
			else
			{
				username = mYongHuMingShuRu.GetCurrentValue();
			}
			setUsername(username);
			setPassword(password);
		};
	}
}
