/*
 * Builds a vertical menu by cloning a hidden template button once per entry. The clones are
 * stacked 63 units apart inside the template's parent, and that parent is resized to fit. Entries
 * come from either a name list or an MFUIMenuItem list. Each clone is wrapped in an
 * MFUIMenuElementItem that reports its id to the shared handler, and UnInit unbinds those items.
 */
using UnityEngine;

using CommonUI.Display;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Editor.UI;
using System.Collections.Generic;
using CommonUI.Gemo;

public class MFUIMenuElementList
{
	public MFUIMenuElementItem.ElementItemEventHandler mOnElementItem;

	private UETextButton mBtnTemplate;
	private List<string> mNameList;
	private List<MFUIMenuItem> mMenuItemList;

	private List<MFUIMenuElementItem> mMFUIMenuElementList = new List<MFUIMenuElementItem>();

	private float btnTemParentHeight;
	private float mlblNameHeight;
	private float mMFUIMenuElementListHeight;
	private const int TEMPLATESPACE = 63;
	private const int TEMPTITLETOPSPACE = 14;
	private const int TEMPBUTTONTOPSPACE = 25;
	
	
	public MFUIMenuElementList()
	{
	}

	public float Height {
		get { return mMFUIMenuElementListHeight; }
	}

	/// <summary>
	/// Pairs with ShowResultList, which reads only the name list, so call the overload that matches
	/// the Show method used.
	/// </summary>
	public void Init(List<string> nameList, UETextButton btnTemplate, float lblNameHeight,MFUIMenuElementItem.ElementItemEventHandler elementItem)
	{
		mNameList = nameList;
		mBtnTemplate = btnTemplate;
		mOnElementItem = elementItem;
		mBtnTemplate.Visible = false;
		btnTemParentHeight = mBtnTemplate.Parent.Bounds.height;
		mlblNameHeight = lblNameHeight;
	}

	/// <summary>
	/// Pairs with ShowMenuItemListWithId.
	/// </summary>
	public void Init(List<MFUIMenuItem> nameList, UETextButton btnTemplate, float lblNameHeight,MFUIMenuElementItem.ElementItemEventHandler elementItem)
	{
		mMenuItemList = nameList;
		mBtnTemplate = btnTemplate;
		mOnElementItem = elementItem;
		mBtnTemplate.Visible = false;
		btnTemParentHeight = mBtnTemplate.Parent.Bounds.height;
		mlblNameHeight = lblNameHeight;
	}
	
	public void ShowResultList(MFUIMenuPanel.MFUIMENU_TYPE mfuiMenu_Type)
	{
		byte count = 0;
		float topSpace = TEMPBUTTONTOPSPACE;
		if (mfuiMenu_Type == MFUIMenuPanel.MFUIMENU_TYPE.E_MENU_HAS_TITLE)
		{
			// With a title, buttons start below the label; e.g. a label height of 30 puts the
			// first button at 25 + 30 = 55.
			topSpace = TEMPBUTTONTOPSPACE + mlblNameHeight;
		}
		byte index = 0; 
		foreach(string name in mNameList)
		{
			UETextButton clone = mBtnTemplate.Clone() as UETextButton;
			clone.X = mBtnTemplate.X;
			clone.Y = topSpace + TEMPLATESPACE * count;
			clone.Visible = true;
			clone.SetButtonBounds(new Rectangle2D(mBtnTemplate.Width, mBtnTemplate.Height));
			clone.EditName = string.Format("btnItem{0}", index);
			mBtnTemplate.Parent.AddChild(clone);

			MFUIMenuElementItem elementItem = new MFUIMenuElementItem();
			// Here the id is the entry's position in the list, not a stored callback id.
			elementItem.Init(index, name, clone, mOnElementItem);
			mMFUIMenuElementList.Add(elementItem);

			count ++;
			index++;
		}

		// Three entries with a title of height 30 give 55 + 14 + 3 * 63 = 258; without a title
		// they give 25 + 14 + 189 = 228.
		mMFUIMenuElementListHeight = topSpace + TEMPTITLETOPSPACE + count * TEMPLATESPACE;
		mBtnTemplate.Parent.Bounds.height = mMFUIMenuElementListHeight;
		mBtnTemplate.Visible = false;
	}

	public void ShowMenuItemListWithId(MFUIMenuPanel.MFUIMENU_TYPE mfuiMenu_Type)
	{
		byte count = 0;
		float topSpace = TEMPBUTTONTOPSPACE;
		if (mfuiMenu_Type == MFUIMenuPanel.MFUIMENU_TYPE.E_MENU_HAS_TITLE)
		{
			topSpace = TEMPBUTTONTOPSPACE + mlblNameHeight;
		}

		foreach(MFUIMenuItem menuItem in mMenuItemList)
		{
			UETextButton clone = mBtnTemplate.Clone() as UETextButton;
			clone.X = mBtnTemplate.X;
			clone.Y = topSpace + TEMPLATESPACE * count;
			clone.Visible = true;
			// Enable and Disable are both set so the clone's state matches the item; disabled
			// items are drawn gray and enabled ones yellow.
			clone.Enable = menuItem.getEnable();
			clone.Disable = !menuItem.getEnable();
			if(menuItem.getEnable())
			{
				clone.SetFontColor(TextConstant.COLOR_YELLOW);
			}
			else
			{
				clone.SetFontColor(TextConstant.COLOR_GRAY);
			}
			clone.SetButtonBounds(new Rectangle2D(mBtnTemplate.Width, mBtnTemplate.Height));
			clone.EditName = string.Format("btnItem{0}", menuItem.CallbackId);
			mBtnTemplate.Parent.AddChild(clone);
			
			MFUIMenuElementItem elementItem = new MFUIMenuElementItem();
			// Clicks report the item's CallbackId, which also names the clone.
			elementItem.Init(menuItem.CallbackId, menuItem.MenuName, clone, mOnElementItem);
			mMFUIMenuElementList.Add(elementItem);
			
			count ++;
		}
		
		mMFUIMenuElementListHeight = topSpace + TEMPTITLETOPSPACE + count * TEMPLATESPACE;
		mBtnTemplate.Parent.Bounds.height = mMFUIMenuElementListHeight;
		mBtnTemplate.Visible = false;
	}
	
	public void UnInit()
	{
		foreach(MFUIMenuElementItem item in mMFUIMenuElementList)
		{
			item.UnInit();
		}
		mOnElementItem = null;
		mMFUIMenuElementList.Clear();

		// Guards against UnInit being called before any Init.
		if (mBtnTemplate != null)
			mBtnTemplate.Visible = false;
	}
}
