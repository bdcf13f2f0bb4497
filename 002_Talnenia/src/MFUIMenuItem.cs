/*
 * Holds a menu entry's byte callback id, display name and enabled flag; setStatus enables the
 * entry only when status is 1 and disables it for any other value.
 */
using UnityEngine;
using CommonUI.Display;
using CommonUI.Node;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Gemo;

public class MFUIMenuItem
{
	private byte   callbackId;
	private string menuName;
	private bool   ieEnable = true;
	public  MFUIMenuItem(){
		callbackId = 0;
		menuName = "default";
	}

	public  MFUIMenuItem(byte id, string name){
		callbackId = id;
		menuName = name;
	}

	public void setStatus(byte status){
		ieEnable = (status == 1)? true : false;
	}

	public bool getEnable(){
		return ieEnable;
	}

	public byte CallbackId {
		get { return callbackId; }
	}

	public string MenuName {
		get { return menuName; }
	}
}
