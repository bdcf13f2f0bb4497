/*
 * Binds a cloned menu button to a byte id: a click passes the id and the button to the handler,
 * then broadcasts a close-menu message.
 */
using UnityEngine;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Gemo;

public class MFUIMenuElementItem
{
	public delegate void ElementItemEventHandler(byte id, DisplayNode sender);
	private byte mId;
	private UETextButton mBtnTemplate;

	public  MFUIMenuElementItem() {
		
	}

	public event ElementItemEventHandler OnElementItem;
	
	public void Init(byte id, string name, UETextButton btnTemplate, ElementItemEventHandler elementItem) {
		mId = id;
		mBtnTemplate = btnTemplate;
		// Plain assignment replaces any handler added earlier and leaves only this one.
		OnElementItem = elementItem;

		mBtnTemplate.SetButtonText(name);
	
		mBtnTemplate.OnTouchClick = OnClick_MenuItem;
	}

	public void UnInit()
    {
        OnElementItem = null;
        mBtnTemplate.OnTouchClick = null;
        mBtnTemplate.SetButtonText(string.Empty);
        mBtnTemplate = null;
    }
	
	private void OnClick_MenuItem(DisplayNode sender)
    {
        if(OnElementItem != null)
        OnElementItem(mId, sender);
        // Sent after the handler on each click, even when no handler is set.
        Messenger<DisplayNode>.Broadcast("MFUIChatFriendMenuPanelNew:MessageCloseMenu", sender);
    }
}
