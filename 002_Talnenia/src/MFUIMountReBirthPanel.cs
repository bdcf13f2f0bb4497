/*
 * Shows a mount's current card beside a reset card and five cost totals, and sends a coin or
 * diamond rebirth request after the player confirms. The constructor loads the layout, then Init
 * binds the buttons and the current-card widgets and fills the diamond cost label. showMountInfo
 * stores the mount, draws the current card, rebinds the shared card fields to the reset canvas and
 * draws it, then fills the cost slots. The cost totals decide the shared buttonIsEnable flag,
 * which showButtonEnable applies to both rebirth buttons. The confirm callbacks send the request
 * with mode 1 for coin or 2 for diamond, then close the panel.
 */
using System.Collections.Generic;
using Talnenia.Net;
using CommonUI.Display;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Gemo;
using CommonUI.Node;

/// <summary>
/// Shared sizes: cQualityCount sizes the quality image array that is indexed by color, and
/// cStarLength is the number of star images bound on a card.
/// </summary>
public class MountConstValue
{
	public static int cStarEffect = 5;
	public static int cSeriesLength = 7;
	public static byte cQualityCount = 8;
	public static int cStarLength = 15;
}

public class MFUIMountReBirthPanel : MFUIFormBase
{
	private const string cRoothPathName = "/ui_edit/xml/mount/UI_mountresolve.gui.xml";

	private UERoot mRoot;

	/// <summary>
	/// Reset to false at the start of showCost and set to true when any level item, color, star or
	/// skill total is found, so the buttons stay disabled when nothing is counted.
	/// </summary>
	private bool buttonIsEnable;

	private MountsSystem mMountsSystem;

	/// <summary>
	/// Kept as the raw config string because it is both shown on a label and passed as a prompt
	/// argument; it is parsed into needDiamond where a number is needed.
	/// </summary>
	private string mountDecomCostDiamond;

	private int needDiamond;

	/// <summary>
	/// Indexed directly by the mount's color byte; findCard binds only slots 2 to 5, and the null
	/// slots are skipped by showQuality.
	/// </summary>
	private UEImageBox[] mImgQuanityLv = new UEImageBox[MountConstValue.cQualityCount];

	private UEImageBox mSeriesImg;

	private UEImageBox[] mStarImageBox = new UEImageBox[MountConstValue.cStarLength];

	private string starImageName = "Img_xingjie";

	private UEImageBox mMountBigPic;

	private Mount mMount;

	private UETextButton mBtnClose;

	private UETextButton mCoinReBirthButton;

	private UETextButton mDiamondReBirthButton;

	/// <summary>
	/// LoadFile must run first because Init looks up every widget through mRoot.
	/// </summary>
	public MFUIMountReBirthPanel()
	{
		LoadFile();
		Init();
	}

	private void LoadFile()
	{
		base.TouchStopHere = false;
		base.TouchPassHere = true;
		mRoot = UIEditor.Instance.CreateFromFile("/ui_edit/xml/mount/UI_mountresolve.gui.xml") as UERoot;
		AddChild(mRoot);
	}

	public override void Init()
	{
		FindCompment();
		mMountsSystem = GameSystem.GetGameSystem<MountsSystem>();
		// The description text is a format string, and the configured rate fills its placeholder.
		string text = ItemManager.getInstance.gameDictMap.getValue("mountDecomRateDesc", "gameDictMap1").getValue(1, "gameDictMap2");
		string gameConfigValue = ItemManager.getInstance.gameConfigMap.getValue("mountDecomRate", "gameConfigMap").gameConfigValue;
		((CommonUI.UI.UILabel)(mRoot.GetUI("Txt_miaoshu1") as UELabel)).Text = string.Format(text, gameConfigValue);
		mountDecomCostDiamond = ItemManager.getInstance.gameConfigMap.getValue("mountDecomCostDiamond", "gameConfigMap").gameConfigValue;
		UELabel uELabel = mRoot.GetUI("Txt_num6") as UELabel;
		((CommonUI.UI.UILabel)uELabel).Text = mountDecomCostDiamond;
		// The cost label turns red when the bound diamond count is below the cost, e.g. cost 50
		// with 30 held, and white otherwise; int.Parse throws if the config value is not an
		// integer.
		int num = RoleDataManager.getInstance().getItemCount((int)ItemBase.CurrencyCode.BINDDIAMOND);
		needDiamond = int.Parse(mountDecomCostDiamond);
		if (needDiamond > num)
		{
			((CommonUI.UI.UILabel)uELabel).SetTextColor(TextConstant.COLOR_RED);
		}
		else
		{
			((CommonUI.UI.UILabel)uELabel).SetTextColor(TextConstant.COLOR_WHITE);
		}
	}

	/// <summary>
	/// Binds card widgets inside the given canvas into the shared fields, so each call retargets
	/// later showSeries, showStar and showQuality calls to that canvas.
	/// </summary>
	private void findCard(UECanvas ueCanvas)
	{
		mSeriesImg = (ueCanvas.GetUI("Img_xibie") as UEImageBox);
		mImgQuanityLv[0] = null;
		mImgQuanityLv[1] = null;
		mImgQuanityLv[2] = (ueCanvas.GetUI("Img_lvdi") as UEImageBox);
		mImgQuanityLv[3] = (ueCanvas.GetUI("Img_landi") as UEImageBox);
		mImgQuanityLv[4] = (ueCanvas.GetUI("Img_zidi") as UEImageBox);
		mImgQuanityLv[5] = (ueCanvas.GetUI("Img_chengdi") as UEImageBox);
		mImgQuanityLv[6] = null;
		mImgQuanityLv[7] = null;
		mMountBigPic = (ueCanvas.GetUI("Img_huanshou") as UEImageBox);
		// Index i maps to widget Img_xingjie(i+1), so slots 0 to 14 bind Img_xingjie1 to
		// Img_xingjie15.
		for (int i = 0; i < MountConstValue.cStarLength; i++)
		{
			string name = starImageName + (i + 1).ToString();
			mStarImageBox[i] = (ueCanvas.GetUI(name) as UEImageBox);
		}
	}

	private void showCard()
	{
		Image image = MFUICommon.CreateImage(mMount.getPic(), "/dynamic/huanshou/", ".png");
		((CommonUI.UI.UICompment)mMountBigPic).SetImage(image, (Rectangle2D)null);
		showSeries(mMount.getSeries());
		showStar(mMount.getStar());
		showQuality(mMount.getColor());
	}

	/// <summary>
	/// Merges needItemMap of every level row from 0 up to and including the mount's level, summing
	/// by item id; e.g. level 2 with rows 1 and 2 each needing 3 of item 7 gives {7: 6}. Levels
	/// with no row are skipped.
	/// </summary>
	private Dictionary<int, int> getLvCost()
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		int level = mMount.getLevel();
		for (int i = 0; i <= level; i++)
		{
			MountDomesCsv mountDomesCsv = null;
			if (ItemManager.getInstance.mountDomesMap.ContainsKey(i))
			{
				mountDomesCsv = ItemManager.getInstance.mountDomesMap[i];
				foreach (KeyValuePair<int, int> needItem in mountDomesCsv.needItemMap)
				{
					if (dictionary.ContainsKey(needItem.Key))
					{
						dictionary[needItem.Key] += needItem.Value;
					}
					else
					{
						dictionary.Add(needItem.Key, needItem.Value);
					}
					buttonIsEnable = true;
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Sums mountPromCost for colors 3 up to color minus one; color 5 adds rows 3 and 4, and any
	/// color of 3 or less gives 0.
	/// </summary>
	private int getColorCost()
	{
		int num = 0;
		byte color = mMount.getColor();
		for (int i = 3; i < color; i++)
		{
			if (ItemManager.getInstance.mountPromMap.ContainsKey(i))
			{
				MountPromCsv mountPromCsv = ItemManager.getInstance.mountPromMap[i];
				int mountPromCost = mountPromCsv.mountPromCost;
				num += mountPromCost;
			}
		}
		return num;
	}

	/// <summary>
	/// Starts from the mount's own cost number, then adds mountStarCost for every star row from 0
	/// through the current star inclusive.
	/// </summary>
	private int getStarCost()
	{
		int num = 0;
		num += mMount.getCostNum();
		int star = mMount.getStar();
		for (int i = 0; i <= star; i++)
		{
			if (ItemManager.getInstance.mountStarMap.ContainsKey(i))
			{
				MountStarCsv mountStarCsv = ItemManager.getInstance.mountStarMap[i];
				int mountStarCost = mountStarCsv.mountStarCost;
				num += mountStarCost;
			}
		}
		return num;
	}

	private int getSkillCost()
	{
		int num = 0;
		List<MountSkill> skillLists = mMount.getSkillLists();
		foreach (MountSkill item in skillLists)
		{
			num += item.getSkillCost();
		}
		return num;
	}

	/// <summary>
	/// Fills five slots named Img_resN, Img_colorN and Txt_numN for N from 1 to 5; the slot index
	/// grows once per map entry, so the arrays of five hold at most five entries.
	/// </summary>
	private void showCost()
	{
		buttonIsEnable = false;
		UEImageBox[] resIcons = new UEImageBox[5];
		UEImageBox[] colorFrames = new UEImageBox[5];
		UELabel[] numLabels = new UELabel[5];
		string pName = "Img_res";
		string pName2 = "Img_color";
		string pName3 = "Txt_num";
		int num = 0;
		Dictionary<int, int> needItemMap = mMount.getNeedItemMap();
		if (needItemMap != null)
		{
			num = 0;
			foreach (KeyValuePair<int, int> item in needItemMap)
			{
				numLabels[num] = (mRoot.GetUI(pName3 + (num + 1)) as UELabel);
				((CommonUI.UI.UILabel)numLabels[num]).Text = "0";
				resIcons[num] = (mRoot.GetUI(pName + (num + 1)) as UEImageBox);
				((DisplayNode)resIcons[num]).Visible = true;
				ItemBase neededItem = ItemManager.getInstance.getItem(item.Key);
				Image image = MFUICommon.CreateImage(neededItem.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
				((CommonUI.UI.UICompment)resIcons[num]).SetImage(image, (Rectangle2D)null);
				colorFrames[num] = (mRoot.GetUI(pName2 + (num + 1)) as UEImageBox);
				((DisplayNode)colorFrames[num]).Visible = true;
				int itemColor = neededItem.getItemColor();
				// Frame name comes from the item color minus one, e.g. color 3 gives img_ck_002.
				Image neededFrame = MFUICommon.CreateImage("img_ck_00" + (itemColor - 1), "/Icon/", ".png");
				((CommonUI.UI.UICompment)colorFrames[num]).SetImage(neededFrame, (Rectangle2D)null);
				num++;
			}
		}
		// Level totals are written by position in dictionary order starting at slot 1, so they
		// pair with the icons above only through the enumeration order of the two maps.
		Dictionary<int, int> lvCost = getLvCost();
		num = 0;
		if (lvCost != null)
		{
			foreach (KeyValuePair<int, int> lvCostItem in lvCost)
			{
				numLabels[num] = (mRoot.GetUI(pName3 + (num + 1)) as UELabel);
				((CommonUI.UI.UILabel)numLabels[num]).Text = lvCostItem.Value.ToString();
				num++;
			}
		}
		// Slots 3 to 5 are rebound and zeroed, then each gets a fixed source: the mount's own
		// spall item with the color total, the common spall item with the star total, and coin
		// with the skill total.
		for (int i = 2; i < 5; i++)
		{
			numLabels[i] = (mRoot.GetUI(pName3 + (i + 1)) as UELabel);
			((CommonUI.UI.UILabel)numLabels[i]).Text = "0";
			resIcons[i] = (mRoot.GetUI(pName + (i + 1)) as UEImageBox);
			colorFrames[i] = (mRoot.GetUI(pName2 + (i + 1)) as UEImageBox);
		}
		num = 2;
		int colorCost = getColorCost();
		if (colorCost > 0)
		{
			buttonIsEnable = true;
		}
		((CommonUI.UI.UILabel)numLabels[num]).Text = colorCost.ToString();
		ItemBase spallItem = ItemManager.getInstance.getItem(mMount.getSpallId());
		Image spallIcon = MFUICommon.CreateImage(spallItem.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
		((CommonUI.UI.UICompment)resIcons[num]).SetImage(spallIcon, (Rectangle2D)null);
		((DisplayNode)resIcons[num]).Visible = true;
		((DisplayNode)colorFrames[num]).Visible = true;
		int fixedSlotColor = spallItem.getItemColor();
		Image spallFrame = MFUICommon.CreateImage("img_ck_00" + (fixedSlotColor - 1), "/Icon/", ".png");
		((CommonUI.UI.UICompment)colorFrames[num]).SetImage(spallFrame, (Rectangle2D)null);
		num = 3;
		int starCost = getStarCost();
		if (starCost > 0)
		{
			buttonIsEnable = true;
		}
		((CommonUI.UI.UILabel)numLabels[num]).Text = starCost.ToString();
		spallItem = ItemManager.getInstance.getItem((int)ItemBase.CurrencyCode.COMMONSPALLID);
		spallIcon = MFUICommon.CreateImage(spallItem.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
		((CommonUI.UI.UICompment)resIcons[num]).SetImage(spallIcon, (Rectangle2D)null);
		((DisplayNode)resIcons[num]).Visible = true;
		((DisplayNode)colorFrames[num]).Visible = true;
		fixedSlotColor = spallItem.getItemColor();
		spallFrame = MFUICommon.CreateImage("img_ck_00" + (fixedSlotColor - 1), "/Icon/", ".png");
		((CommonUI.UI.UICompment)colorFrames[num]).SetImage(spallFrame, (Rectangle2D)null);
		num = 4;
		int skillCost = getSkillCost();
		if (skillCost > 0)
		{
			buttonIsEnable = true;
		}
		((CommonUI.UI.UILabel)numLabels[num]).Text = skillCost.ToString();
		ItemBase coinItem = ItemManager.getInstance.getItem((int)ItemBase.CurrencyCode.COIN);
		Image coinIcon = MFUICommon.CreateImage(coinItem.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");
		((CommonUI.UI.UICompment)resIcons[num]).SetImage(coinIcon, (Rectangle2D)null);
		((DisplayNode)resIcons[num]).Visible = true;
		((DisplayNode)colorFrames[num]).Visible = true;
		fixedSlotColor = coinItem.getItemColor();
		Image coinFrame = MFUICommon.CreateImage("img_ck_00" + (fixedSlotColor - 1), "/Icon/", ".png");
		((CommonUI.UI.UICompment)colorFrames[num]).SetImage(coinFrame, (Rectangle2D)null);
		// Runs last so the flag reflects every total gathered above.
		showButtonEnable();
	}

	/// <summary>
	/// Builds a temporary mount with the same id at color 2 and star 0 and draws it into the reset
	/// canvas; the big picture still comes from mMount, and color 2 shows Img_lvdi.
	/// </summary>
	private void showRebirthCard()
	{
		MountInfo mountInfo = new MountInfo();
		mountInfo.mountId = mMount.getMountId();
		mountInfo.color = 2;
		mountInfo.star = 0;
		Mount mount = new Mount(mountInfo);
		UECanvas ueCanvas = mRoot.GetUI("Cvs_fenjiehou") as UECanvas;
		findCard(ueCanvas);
		Image image = MFUICommon.CreateImage(mMount.getPic(), "/dynamic/huanshou/", ".png");
		((CommonUI.UI.UICompment)mMountBigPic).SetImage(image, (Rectangle2D)null);
		showSeries(mount.getSeries());
		showStar(mount.getStar());
		showQuality(mount.getColor());
	}

	/// <summary>
	/// Order matters: showCard draws into the current-card widgets before showRebirthCard rebinds
	/// the fields to the reset canvas, and showCost needs mMount set.
	/// </summary>
	public void showMountInfo(Mount mountInfo)
	{
		base.Visible = true;
		mMount = mountInfo;
		showCard();
		showRebirthCard();
		showCost();
	}

	private void showButtonEnable()
	{
		((DisplayNode)mCoinReBirthButton).Enable = buttonIsEnable;
		((CommonUI.UI.UITextButton)mCoinReBirthButton).Disable = !buttonIsEnable;
		((DisplayNode)mDiamondReBirthButton).Enable = buttonIsEnable;
		((CommonUI.UI.UITextButton)mDiamondReBirthButton).Disable = !buttonIsEnable;
	}

	/// <summary>
	/// Hides every bound quality image and then shows the one for this color; a color of 8 or more
	/// is outside the array.
	/// </summary>
	private void showQuality(byte color)
	{
		for (byte b = 0; b < MountConstValue.cQualityCount; b++)
		{
			if (mImgQuanityLv[b] != null)
			{
				((DisplayNode)mImgQuanityLv[b]).Visible = false;
			}
		}
		if (mImgQuanityLv[color] != null)
		{
			((DisplayNode)mImgQuanityLv[color]).Visible = true;
		}
	}

	private void showSeries(int series)
	{
		// The series number is appended to a fixed prefix, e.g. series 3 loads image 90000103.
		string name = "9000010" + series;
		Image image = MFUICommon.CreateImage(name, "/dynamic/huanshou/", ".png");
		((CommonUI.UI.UICompment)mSeriesImg).SetImage(image, (Rectangle2D)null);
	}

	/// <summary>
	/// Shows the first starNum star images and hides the rest; the shown branch has no null check,
	/// so every slot below starNum must be bound.
	/// </summary>
	private void showStar(int starNum)
	{
		for (byte b = 0; b < MountConstValue.cStarLength; b++)
		{
			if (b < starNum)
			{
				((DisplayNode)mStarImageBox[b]).Visible = true;
			}
			else if (mStarImageBox[b] != null)
			{
				((DisplayNode)mStarImageBox[b]).Visible = false;
			}
		}
	}

	/// <summary>
	/// Wires the close and both rebirth buttons, then binds the card fields to the current-card
	/// canvas Cvs_fenjieqian.
	/// </summary>
	protected override void FindCompment()
	{
		mBtnClose = (mRoot.GetUI("close") as UETextButton);
		((DisplayNode)mBtnClose).OnTouchClick = OnClick_Close;
		mCoinReBirthButton = (mRoot.GetUI("Btn_putong") as UETextButton);
		((DisplayNode)mCoinReBirthButton).OnTouchClick = OnClick_Coin;
		mDiamondReBirthButton = (mRoot.GetUI("Btn_gaoji") as UETextButton);
		((DisplayNode)mDiamondReBirthButton).OnTouchClick = OnClick_Diamond;
		UECanvas ueCanvas = mRoot.GetUI("Cvs_fenjieqian") as UECanvas;
		findCard(ueCanvas);
	}

	private void OnClick_Close(DisplayNode sender)
	{
		RemoveFromParent();
	}

	private void OnClick_Coin(DisplayNode sender)
	{
		// Shows a confirmation prompt; the request is sent only from OnCoinClickOk.
		Message message = new Message(60300168);
		HerosPrompt.Prompt(message, OnCoinClickOk);
	}

	private void OnCoinClickOk(MFUIAlertViewNew sender)
	{
		// Mode 1 is the coin rebirth request.
		mMountsSystem.RequesRebuildMount(mMount.getMountId(), 1);
		RemoveFromParent();
	}

	private void OnClick_Diamond(DisplayNode sender)
	{
		// The prompt message gets the diamond item id and the configured cost as its two
		// arguments.
		string[] array = new string[2];
		array[0] = 20100002.ToString();
		array[1] = mountDecomCostDiamond;
		Message message = new Message(60300169, array);
		HerosPrompt.Prompt(message, OnDiamondClickOk);
	}

	private void OnDiamondClickOk(MFUIAlertViewNew sender)
	{
		// Builds a one-entry requirement of the diamond item id and cost and passes a callback to
		// checkStuffIsEnough that sends the mode 2 request and closes the panel.
		needDiamond = int.Parse(mountDecomCostDiamond);
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		dictionary.Add(20100002, needDiamond);
		RoleDataManager.getInstance().checkStuffIsEnough(dictionary, delegate
		{
			mMountsSystem.RequesRebuildMount(mMount.getMountId(), 2);
			RemoveFromParent();
		});
	}

	/// <summary>
	/// UnInit runs before the base disposal.
	/// </summary>
	public override void Dispose()
	{
		UnInit();
		base.Dispose();
	}

	public override void UnInit()
	{
	}
}
