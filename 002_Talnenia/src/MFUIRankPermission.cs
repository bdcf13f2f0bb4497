/*
 * Shows a table of which guild ranks hold each of six management permissions. Every permission
 * section has a pair of images per rank, one for granted and one for not granted, and Init makes
 * exactly one of each pair visible based on the rank table. Holding a section's view button opens
 * a detail panel for that section next to the button. Releasing the button or sliding off it
 * removes the panel.
 */
using Talnenia.Net;
using CommonUI.Action;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using UnityEngine;
using CommonUI.Editor;

public class MFUIRankPermission : MFUIFormBase
{
	private UERoot mRoot;

	private UETextButton btnClose;

	private MFUIGuildPermission permission;

	/// <summary>
	/// In each array, row 0 holds the valid_r images and row 1 holds the null_r images. The column
	/// is the rank slot.
	/// </summary>
	private UEImageBox[,] setting = new UEImageBox[2, 6];

	private UEImageBox[,] member = new UEImageBox[2, 6];

	private UEImageBox[,] shop = new UEImageBox[2, 6];

	private UEImageBox[,] task = new UEImageBox[2, 6];

	private UEImageBox[,] tech = new UEImageBox[2, 6];

	private UEImageBox[,] underCity = new UEImageBox[2, 6];

	public MFUIRankPermission()
	{
		// Y is assigned here rather than shifted, so any Y set earlier by the base constructor is
		// overwritten.
		base.Y = -70f;
		this.LoadFile();
	}

	private void LoadFile()
	{
		this.mRoot = (UERoot)UIEditor.Instance.CreateFromFile("/ui_edit/xml/gonghui/UI_gonghui_chakanquanxian.gui.xml");
		base.AddChild(this.mRoot);
		this.FindCompment();
	}

	protected override void FindCompment()
	{
		this.btnClose = (this.mRoot.GetUI("Btn_close") as UETextButton);
		this.btnClose.OnTouchClick = new DisplayNode.TouchClickEventHandler(this.OnBtnClose);
		UECanvas[] manageCanvases = new UECanvas[6];
		manageCanvases[0] = (this.mRoot.GetUI("Cvs_guildManageInfo") as UECanvas);
		manageCanvases[1] = (this.mRoot.GetUI("Cvs_guildManageMember") as UECanvas);
		manageCanvases[2] = (this.mRoot.GetUI("Cvs_guildManageShop") as UECanvas);
		manageCanvases[3] = (this.mRoot.GetUI("Cvs_guildManageTask") as UECanvas);
		manageCanvases[4] = (this.mRoot.GetUI("Cvs_guildManageTech") as UECanvas);
		manageCanvases[5] = (this.mRoot.GetUI("Cvs_guildManageLevel") as UECanvas);
		// Each view button's UserTag stores its section index (0 to 5), and OnLongClickDetial
		// passes it to MFUIGuildPermission. Both touch-out and touch-end share one handler, so
		// either one closes the panel.
		for (int i = 0; i <= 5; i++)
		{
			UETextButton uETextButton = manageCanvases[i].GetUI("Btn_chakan") as UETextButton;
			uETextButton.UserTag = i;
			uETextButton.OnLongTouch = new DisplayNode.LongTouchEventHandler(this.OnLongClickDetial);
			uETextButton.OnTouchOut = new DisplayNode.TouchOutEventHandler(this.OnEndClickDetial);
			uETextButton.OnTouchEnd = new DisplayNode.TouchEndEventHandler(this.OnEndClickDetial);
		}
		string validPrefix = "valid_r";
		string nullPrefix = "null_r";
		// Column j is filled from the images named with the suffix j+1, for example valid_r1 and
		// null_r1 for column 0. This loop fills columns 0 to 4.
		for (int j = 0; j < 5; j++)
		{
			string validName = validPrefix + (j + 1);
			string nullName = nullPrefix + (j + 1);
			this.setting[0, j] = (manageCanvases[0].GetUI(validName) as UEImageBox);
			this.setting[1, j] = (manageCanvases[0].GetUI(nullName) as UEImageBox);
			this.member[0, j] = (manageCanvases[1].GetUI(validName) as UEImageBox);
			this.member[1, j] = (manageCanvases[1].GetUI(nullName) as UEImageBox);
			this.shop[0, j] = (manageCanvases[2].GetUI(validName) as UEImageBox);
			this.shop[1, j] = (manageCanvases[2].GetUI(nullName) as UEImageBox);
			this.task[0, j] = (manageCanvases[3].GetUI(validName) as UEImageBox);
			this.task[1, j] = (manageCanvases[3].GetUI(nullName) as UEImageBox);
			this.tech[0, j] = (manageCanvases[4].GetUI(validName) as UEImageBox);
			this.tech[1, j] = (manageCanvases[4].GetUI(nullName) as UEImageBox);
			this.underCity[0, j] = (manageCanvases[5].GetUI(validName) as UEImageBox);
			this.underCity[1, j] = (manageCanvases[5].GetUI(nullName) as UEImageBox);
		}
		this.Init();
	}

	public override void Init()
	{
		ADictionary<int, GuildRankCsv> guildRankMap = ItemManager.getInstance.guildRankMap;
		int num = 0;
		// Ranks are written to columns in the order guildRankMap.Values returns them. A field
		// value of 1 shows the valid image and hides the null image, and any other value does the
		// reverse.
		foreach (GuildRankCsv current in guildRankMap.Values)
		{
			bool flag = current.guildManageInfo == 1;
			this.setting[0, num].Visible = flag;
			this.setting[1, num].Visible = !flag;
			flag = (current.guildManageMember == 1);
			this.member[0, num].Visible = flag;
			this.member[1, num].Visible = !flag;
			flag = (current.guildManageShop == 1);
			this.shop[0, num].Visible = flag;
			this.shop[1, num].Visible = !flag;
			flag = (current.guildManageTask == 1);
			this.task[0, num].Visible = flag;
			this.task[1, num].Visible = !flag;
			flag = (current.guildManageTech == 1);
			this.tech[0, num].Visible = flag;
			this.tech[1, num].Visible = !flag;
			flag = (current.guildManageLevel == 1);
			this.underCity[0, num].Visible = flag;
			this.underCity[1, num].Visible = !flag;
			num++;
		}
	}

	private void OnBtnClose(DisplayNode sender)
	{
		this.RemoveFromParent(true);
	}

	public void OnLongClickDetial(DisplayNode sender)
	{
		UETextButton uETextButton = sender as UETextButton;
		int userTag = uETextButton.UserTag;
		this.permission = new MFUIGuildPermission(userTag);
		// The panel is placed at the button's position converted from global to stage coordinates.
		// It is then raised by half the height difference. For example, a 200-high panel and a
		// 60-high button raise it by 70. Abs makes the shift upward for either order of sizes.
		Point2D point2D = MFUISystem.UIStage.GlobalToLocal(uETextButton.GetGlobalPoint());
		this.permission.X = point2D.x;
		this.permission.Y = point2D.y;
		MFUISystem.UIStage.AddChild(this.permission);
		this.permission.Y -= Mathf.Abs((this.permission.GetHeight() - uETextButton.Height) * 0.5f);
	}

	/// <summary>
	/// The null check and reset let touch-out and touch-end both fire, or fire without a long
	/// press, without removing the panel twice.
	/// </summary>
	public void OnEndClickDetial(DisplayNode sender)
	{
		if (this.permission != null)
		{
			this.permission.RemoveFromParent(true);
			this.permission = null;
		}
	}

	public override void Dispose()
	{
		base.Dispose();
	}
}
