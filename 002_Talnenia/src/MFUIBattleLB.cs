using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Scene;
using CommonUI.Node;
using CommonUI.UI;
using CommonUI.Action;
using CommonAI;
using CommonAI.Resource;
using CommonAI.Event;
using CommonAI.Data;
using CommonAI.Entry;
using CommonAI.MapActor;
using CommonAI.MapState;
using CommonAI.Utility;
using CommonAI.Part;
using CommonAI.Unit;
using Talnenia.Net;


/// <summary>
/// Holds no state or behaviour of its own; the constructor does nothing.
/// </summary>
public class MFUIBattleLB
{

	public MFUIBattleLB()
	{
		
	}

}
