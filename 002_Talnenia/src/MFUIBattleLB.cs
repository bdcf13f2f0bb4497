/*
 * Declares MFUIBattleLB, an empty class whose constructor does nothing and which holds no state.
 */
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Action;
using CommonAI;
using Talnenia.Net;


public class MFUIBattleLB
{

	public MFUIBattleLB()
	{
		
	}

}
