/*
 * Draws a 93 by 93 skill icon with an optional coloured quality frame, built from either an icon
 * name and colour number or a SkillSnap. Each constructor loads the icon into one UILayout and the
 * frame into another, and Draw renders both into the same bounds, icon first and frame second.
 * Clone works only for instances built from a SkillSnap, and Dispose releases both layouts and the
 * frame image.
 */
using CommonUI.Editor;
using CommonUI.Editor.UI;
using CommonUI.Layout;

public class MFSkill : CommonUI.Node.DisplayNode
{
	/// <summary>
	/// Frame image names for quality values 1 to 7 in order; CreateQuilty maps each value to one of
	/// these and ignores any other value.
	/// </summary>
	public const string ITEMQUILTY_1 = "img_ck_00";  //白
	public const string ITEMQUILTY_2 = "img_ck_01";  //绿
	public const string ITEMQUILTY_3 = "img_ck_02";          
	public const string ITEMQUILTY_4 = "img_ck_03";          
	public const string ITEMQUILTY_5 = "img_ck_04";          
	public const string ITEMQUILTY_6 = "img_ck_05";  //金
	public const string ITEMQUILTY_7 = "img_ck_06";

	/// <summary>
	/// Icon path is GetRoot() + IMGHEAD + name + IMGBOTTOM, so the icon "fire" resolves to root +
	/// "/Icon/skill/fire.png".
	/// </summary>
	private const string IMGHEAD = "/Icon/skill/";
	/// <summary>
	/// Frame path is root + IMGPATH + frame name + IMGBOTTOM, for example root +
	/// "/dynamic/jineng/img_ck_01.png" for quality 2.
	/// </summary>
	private const string IMGPATH = "/dynamic/jineng/";
	private const string IMGBOTTOM = ".png";

	private float mWidth = 93f;
	private float mHeight = 93f;
	private float offset = 5f;

	private UILayout mImgLayout;
	private UILayout mQuiltyLayout;
	

	private CommonUI.Display.Image skillQualityBg;
	private SkillSnap mSkill;
	public UEImageBox mSelectImg;

	/// <summary>
	/// 创建技能
	/// </summary>
	/// <param name="icon"></param>
	/// <param name="color"></param>
	public MFSkill(string icon, int color)
		: base(string.Empty)
	{
		// Bounds must be set from mWidth and mHeight because Draw renders both layouts into those
		// same 93 by 93 units.
		Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, mWidth, mHeight);
		this.Enable = true;
		this.EnableChildren = false;

		// The int colour is truncated to a byte, so 258 becomes 2 and selects the second frame.
		CreateQuilty((byte)color);
		CreateImg(icon);
	}

	public MFSkill(SkillSnap skill)
		: base(string.Empty)
	{
		Bounds = new CommonUI.Gemo.Rectangle2D(0, 0, mWidth, mHeight);
		this.Enable = true;
		this.EnableChildren = false;

		mSkill = skill;

		// The two layouts are created independently and Draw fixes their order, so calling
		// CreateImg before CreateQuilty here changes nothing on screen.
		CreateImg(skill.skillIcon);
		CreateQuilty((byte)skill.skillColor);

	}

	public string mDesc { get; set; }
	public string mName { get; set; }

	/// <summary>
	/// 获取技能数据
	/// </summary>
	/// <returns></returns>
	public SkillSnap GetSkillInfo()
	{
		// Returns null for an instance built from an icon name and colour, since only the
		// SkillSnap constructor sets mSkill.
		return mSkill;
	}

	/// <summary>
	/// Each member is nulled after disposal, so calling Dispose a second time skips it instead of
	/// disposing it again.
	/// </summary>
	public override void Dispose()
	{
		if (null != mImgLayout)
		{
			mImgLayout.Dispose();
			mImgLayout = null;
		}

		if (null != mQuiltyLayout)
		{
			mQuiltyLayout.Dispose();
			mQuiltyLayout = null;
		}

		if (null != skillQualityBg)
		{
			skillQualityBg.Dispose();
			skillQualityBg = null;
		}

		base.Dispose();
	}

	private void CreateImg(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return;
		}
		
		// The loader comes from the shared UIEditor, which registers the image under its name
		// before the path lookup below.
		CommonUI.Loader.AbstractLoader loader = UIEditor.Instance.AddImage(name);

		// The layout is created before the image is checked, so a failed load leaves an empty
		// layout that Draw still renders.
		if (null == mImgLayout)
		{
			mImgLayout = new UILayout(UILayoutStyle.Style.EContent);
		}

		string path = UIEditor.Instance.GetRoot() + IMGHEAD + name + IMGBOTTOM;
		CommonUI.Display.Image img = loader.GetImage(path);

		// When the image is missing, an alert naming the icon is shown and the icon layout stays
		// empty.
		if (null == img)
		{
            MFUIAlertManager.Instance.ShowAlertAndTips(name, "CreateSkillImg", TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
			return;
		}

		CommonUI.Gemo.Rectangle2D rect = new CommonUI.Gemo.Rectangle2D(0, 0, img.Width, img.Height);
		mImgLayout.SetImage(img, UILayoutStyle.Style.EContent, 0, rect);
	}

	private void CreateQuilty(byte quilty)
	{
		// Quality 0 draws no frame, and any value above 7 falls through the switch to the same
		// early return.
		if (0 == quilty)
		{
			return;
		}

		string path = null;

		switch (quilty)
		{
			case 1:
				path = ITEMQUILTY_1;
				break;
			case 2:
				path = ITEMQUILTY_2;
				break;
			case 3:
				path = ITEMQUILTY_3;
				break;
			case 4:
				path = ITEMQUILTY_4;
				break;
			case 5:
				path = ITEMQUILTY_5;
				break;
			case 6:
				path = ITEMQUILTY_6;
				break;
			case 7:
				path = ITEMQUILTY_7;
				break;
			default:
				break;
		}

		if (string.IsNullOrEmpty(path))
		{
			return;
		}
		
		string uiRoot = UIEditor.Instance.GetRoot();
		string fullpath = uiRoot + IMGPATH + path + IMGBOTTOM;
		ImageLoader loader = new ImageLoader(path);
		skillQualityBg = loader.GetImage(fullpath);
		
		if (null == mQuiltyLayout)
		{
			mQuiltyLayout = new UILayout(UILayoutStyle.Style.EContent);
		}

		// The frame is placed at its own pixel size; Render then fits it into the node's 93 by 93
		// bounds.
		CommonUI.Gemo.Rectangle2D rect = new CommonUI.Gemo.Rectangle2D(0, 0, skillQualityBg.Width, skillQualityBg.Height);
		mQuiltyLayout.SetImage(skillQualityBg, UILayoutStyle.Style.EContent, 0, rect);
	}

	public override void Draw(CommonUI.Display.Graphics g)
	{
		if (null != mImgLayout)
		{
			// The icon is rendered first and the quality frame after it, so the frame is drawn
			// over the icon.
			mImgLayout.Render(g, mWidth, mHeight);
		}

		if (null != mQuiltyLayout)
		{
			mQuiltyLayout.Render(g, mWidth, mHeight);
		}
	}

	public override CommonUI.Node.DisplayNode Clone()
	{
		// Only the SkillSnap and position are carried over; mSelectImg, mName and mDesc are not
		// copied to the clone.
		if (null != mSkill)
		{
			return new MFSkill(mSkill)
			{
				 X = this.X,
				 Y = this.Y
			};
		}

		return null;
	}
}
