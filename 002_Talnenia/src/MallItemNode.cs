/*
 * Turns a prebuilt UI canvas into one shop-item cell. SetCanvas must run first: it takes the
 * canvas as a child and looks up its named widgets. SetInfo then fills those widgets from a
 * MallItemData record, showing name, icon, count, price and discount, tag text, purchase limit and
 * a hot-sale animation. The record is kept so updateInfo can redraw it and GetExclusiveValue can
 * read its restriction list. Dispose drops every widget reference and the record before the base
 * disposal.
 */
using System;
using System.Linq;
using CommonUI.Editor;
using CommonUI.Editor.UI;
using Talnenia.Net;
using CommonUI.Display;
using CommonUI.Gemo;
public class MallItemNode:CommonUI.Node.DisplayNode
{
	private UELabel mLbItemName;		//商品名称
	private UECanvas mCvsItem;			//图片容器
	private UELabel mLabOffer;			//折扣信息
	private UECanvas mCvsOffer;			//折扣容器
	private UECanvas mCvsPriceOld;		//原价容器
	private UELabel mLbPriceOld;		//原价文本
	private UELabel mLbPriceNew;		//价格文本
	private UEImageBox mImgBox;			//钻石图片
	private UELabel mLbItemNum;		//商品数量
	private UELabel mLabExclusive;		//专属属性
	private UECanvas mCvsExclusive;	//专属属性容器
	private UEImageBox mImgHot;			//热销图
	private UELabel mLabLimitNum;		//限购信息
	private UEToggleButton mTBtnBG;     //物品背景按钮
	

	private  MallItemData data;

	public MallItemNode():base(string.Empty)
	{
		Enable = true;
		EnableChildren = false;
	}

	/// <summary>
	/// 该方法用于控件父节点获取使用
	/// </summary>
	/// <param name="cvs">控件父节点</param>
	private void FindCompment(UECanvas cvs)
	{
		// The node copies the canvas bounds, so it takes the canvas's size and position.
		this.Bounds = new CommonUI.Gemo.Rectangle2D(cvs.Bounds);
		this.AddChild(cvs);

		// Each widget is found by name; a missing or differently typed widget leaves its field
		// null, and SetInfo or CleanVisable would then throw on it.
		mTBtnBG = cvs.GetUI("Btn_shangpin") as UEToggleButton;
		mTBtnBG.IsSelect = false;

		mLbItemName = cvs.GetUI("Txt_mingcheng") as UELabel;

		mLbItemNum = cvs.GetUI("Txt_num") as UELabel;

		mCvsItem = cvs.GetUI("Cvs_wupin") as UECanvas;
		mCvsItem.Layout.Style = CommonUI.Layout.UILayoutStyle.Style.LeftTop;

		mLabOffer = cvs.GetUI("lab_zhekou") as UELabel;
		mCvsOffer = cvs.GetUI("Cav_zhekou") as UECanvas;

		mCvsPriceOld = cvs.GetUI("Cvs_yuanjia") as UECanvas;
		mLbPriceOld = cvs.GetUI("Txt_yuanjiashuzhi") as UELabel;
		mLbPriceNew = cvs.GetUI("Txt_xianjiashuzhi") as UELabel;

		mLabExclusive = cvs.GetUI("lab_zhuanshu") as UELabel;
		mCvsExclusive = cvs.GetUI("Cvs_zhuanshu") as UECanvas;

		mImgHot = cvs.GetUI("texiao_hot") as UEImageBox;

		mLabLimitNum = cvs.GetUI("Txt_XLnum") as UELabel;

		mImgBox = cvs.GetUI("zuanshi3") as UEImageBox;
	}

	public void SetCanvas(UECanvas cvs)
	{
		FindCompment(cvs);
	}

	public void SetInfo(MallItemData info)
	{
		// Resetting first means a reused node does not keep badges from the record it showed
		// before.
		CleanVisable();
		data = info;

		if (info.itemSnap != null)
		{
			mLbItemName.SetTextColor(TextConstant.GetColorByItemLv((byte)(info.itemSnap.getItemColor())));
			mLbItemName.Text = data.itemSnap.getItemNameLang();
		}
		//图标显示
		mCvsItem.RemoveAllChildren(true);
		// The icon is loaded from the editor root under "Icon/", using itemIcon plus ".png".
		mCvsItem.SetImage(GetImage("Icon/", info.itemIcon));

		//物品数量
		SetNum(info.itemNum);

		//原价以及折扣
		if (info.priceCount > 0)
		{
			// Only the first price entry is shown; the priceCount check guards the index.
			ItemBase item = ItemManager.getInstance.getItem(info.priceList[0].itemCode);
			mLbPriceNew.Text = info.priceList[0].priceNum.ToString();

			CommonUI.Display.Image img = MFUICommon.CreateImage(item.getItemMiniIcon(), "/Icon/itemMiniIcon/", ".png");

			mImgBox.SetImage(img);

			if (info.priceList[0].discount != 0)
			{
				// For example, a discountDesc of "20" shows as "-20%".
				mLabOffer.Text = "-" + info.priceList[0].discountDesc + "%";
				mLbPriceOld.Text = info.priceList[0].basePrice.ToString();
				mCvsOffer.Visible = true;
				mCvsPriceOld.Visible = true;
			}
			else
			{
				mCvsOffer.Visible = false;
				mCvsPriceOld.Visible = false;
			}
		}

		//专属属性以及限购信息
		if (info.itemTag != null && info.itemTag.Length > 0)
		{
			// Tags are tested in the order 101, 102, 103, and only the first match sets the text.
			// The dictionary entry is a format string whose placeholder takes the restriction
			// value of the matching type.
			if (info.itemTag.Contains("101"))
			{
				mLabExclusive.Text = string.Format(ItemManager.getInstance.gameDictMap
					.getValue("goodsTag", "gameDictMap1")
					.getValue(101, "gameDictMap2"), GetExclusiveValue(1));
						
				mCvsExclusive.Visible = true;
			}
			else if (info.itemTag.Contains("102"))
			{
				// The type-2 restriction value is cast to byte and turned into a role name before
				// formatting.
				mLabExclusive.Text = string.Format(ItemManager.getInstance.gameDictMap
					.getValue("goodsTag", "gameDictMap1")
					.getValue(102, "gameDictMap2"),TextConstant.ConvertRoleName((byte)GetExclusiveValue(2)));
				
				mCvsExclusive.Visible = true;
			}
			else if (info.itemTag.Contains("103"))
			{
				mLabExclusive.Text = string.Format(ItemManager.getInstance.gameDictMap
					.getValue("goodsTag", "gameDictMap1")
					.getValue(103, "gameDictMap2"),GetExclusiveValue(3));
				
				mCvsExclusive.Visible = true;
			}

			// The first colour marks a limited item with none left; any other case gets the second
			// colour.
			if (info.limitType != 0 && info.limitRemainNum == 0)
			{
				mLabLimitNum.SetTextColor(0xCB0000FF);
			}
			else
			{
				mLabLimitNum.SetTextColor(0xF2E5CBFF);
			}

			// Limit types 1 to 4 pick dictionary entries 201 to 204 and append the remaining
			// count. For example, type 2 with 3 left shows entry 202 followed by "3". Any other
			// type leaves the label hidden.
			if (info.limitType == 1)
			{
				mLabLimitNum.Text = ItemManager.getInstance.gameDictMap
					.getValue("goodsTag", "gameDictMap1").getValue(201,"gameDictMap2")
					+ info.limitRemainNum;
				mLabLimitNum.Visible = true;
			}
			else if (info.limitType == 2)
			{
				mLabLimitNum.Text = ItemManager.getInstance.gameDictMap
					.getValue("goodsTag", "gameDictMap1").getValue(202, "gameDictMap2")
					+ info.limitRemainNum;
				mLabLimitNum.Visible = true;
			}
			else if (info.limitType == 3)
			{
				mLabLimitNum.Text = ItemManager.getInstance.gameDictMap
					.getValue("goodsTag", "gameDictMap1").getValue(203, "gameDictMap2")
					+ info.limitRemainNum;
				mLabLimitNum.Visible = true;
			}
			else if (info.limitType == 4)
			{
				mLabLimitNum.Text = ItemManager.getInstance.gameDictMap
					.getValue("goodsTag", "gameDictMap1").getValue(204, "gameDictMap2")
					+ info.limitRemainNum;
				mLabLimitNum.Visible = true;
			}


			//原价显示判断
			if (info.priceList.Count > 0 && info.priceList[0].basePrice != 0)
			{
				mCvsOffer.Visible = true;
				mCvsPriceOld.Visible = true;
			}
			else
			{
				mCvsOffer.Visible = false;
				mCvsPriceOld.Visible = false;
			}

			//热销图显示
			if (info.itemTag.Contains("401"))
			{
				// Both hot tags are checked; if both are present, the animation for 402 is played
				// last.
				mImgHot.Layout.PlayAnimate("0000");
				mImgHot.Visible = true;
			}

			if (info.itemTag.Contains("402"))
			{
				mImgHot.Layout.PlayAnimate("0001");
				mImgHot.Visible = true;
			}
		}
	}

	/// <summary>
	/// 刷新数据
	/// </summary>
	public void updateInfo()
	{
		// Does nothing until SetInfo has stored a record.
		if (data != null)
		{
			SetInfo(data);
		}
	}
	/// <summary>
	/// 重置控件显示情况
	/// </summary>
	public void CleanVisable()
	{
		// Item count visibility is not reset here; SetNum sets it on every SetInfo.
		mCvsOffer.Visible = false;
		mCvsPriceOld.Visible = false;
		mCvsExclusive.Visible = false;
		mLabLimitNum.Visible = false;
		mImgHot.Visible = false;
		mLbItemName.Text = string.Empty;
	}

	/// <summary>
	/// 得到物品数据
	/// </summary>
	public MallItemData GetInfo()
	{
		return data;
	}
	/// <summary>
	/// 选择背景选项
	/// </summary>
	public bool SetSelect
	{
		// The selection state lives in the background toggle button.
		get { return mTBtnBG.IsSelect; }
		set { mTBtnBG.IsSelect = value; }
	}
	/// <summary>
	/// 物品数量显示
	/// </summary>
	private void SetNum(short num)
	{
		// A count of 1 hides the label; any other value, including 0, is shown.
		if (num != 1)
		{
			mLbItemNum.Visible = true;
			mLbItemNum.Text = num.ToString();
		}
		else
		{
			mLbItemNum.Visible = false;
		}
	}
	/// <summary>
	/// 得到图片
	/// </summary>
	private Image GetImage(string path, string name)
	{
		// The image name is registered with the editor, then loaded from root + "/" + path + name
		// + ".png"; path "Icon/" and name "a1" give root/Icon/a1.png.
		CommonUI.Loader.AbstractLoader loader = UIEditor.Instance.AddImage(name);
		string pathName = UIEditor.Instance.GetRoot() + "/" + path + name + ".png";
		Image img = loader.GetImage(pathName);
		return img;
	}
	/// <summary>
	/// 得到限定类型数据
	/// </summary>
	private int GetExclusiveValue(byte type)
	{
		if (data != null)
		{
			// Returns the value of the first entry whose type matches, or 0 if there is no record
			// or no match.
			for (int i = 0; i < data.restrictCount; i++)
			{
				if (data.restrictList[i].restrictType == type)
				{
					return data.restrictList[i].restrictValue;
				}
			}
		}
		return 0;
	}
	public override void Dispose()
	{
		// After this the node cannot be filled again, because SetInfo would dereference the
		// cleared fields.
		mLbItemName = null;
		mCvsItem = null;		
	    mLabOffer = null;		
	    mCvsOffer = null;		
	    mCvsPriceOld = null;		
	    mLbPriceOld = null;		
	    mLbPriceNew = null;		
	    mImgBox = null;		
	    mLbItemNum = null;		
		mLabExclusive = null;		
	    mCvsExclusive = null;	
	    mImgHot = null;		
		mLabLimitNum = null;
		mTBtnBG = null;

		data = null;

		base.Dispose();
	}
}
