/*
 * Serves as the object a Lua guide script receives, turning each script call into a GuideAction
 * queued on _events for GuidePlayer to take on the main thread. The query methods
 * (drawMultipleUIGuide and the Get/Has calls) reset the action's mMutex, queue it, then spin in
 * WaitAction until GuidePlayer or Dispose sets mMutex, so the script's thread blocks until the
 * step is released. openUI, Wait and drawMultipleHUDGuide queue without waiting. Dispose releases
 * the actions still queued and drops _events, after which the methods that check for null return a
 * default. getPlayerProf, GetCompmentObject and debug read or log game state directly instead of
 * queuing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Guide.Action;
using LuaInterface;
using Thread = System.Threading.Thread;
using CommonUI.UI;
public class GuideAPI
{
    /// <summary>
    /// First-in, first-out queue filled from the Lua thread through this class and drained from the
    /// front by GuidePlayer.nextAction on the main thread; GuidePlayer.Update also reads its Count
    /// to decide when the script has gone idle.
    /// </summary>
    internal List<GuideAction> _events = new List<GuideAction>();
    /// <summary>
    /// Component name given to HUD close actions in place of the caller's component name.
    /// </summary>
    public const string ACTION_HUD_CIRCLENAME = "YZB1";
    /// <summary>
    /// Node name that GuidePlayer.OnTutoialAbort treats as not ending a guide whose action id is 0.
    /// </summary>
    public const string DisplayStage = "DisplayStage";
    /// <summary>
    /// Action name that marks HUD close steps; GuidePlayer.OnTutoialAbort compares mActionName
    /// against it.
    /// </summary>
    public const string ACTION_HUD_CLOSE = "HUD_CLOSE";

    public GuideAPI()
    {
        
    }

    /// <summary>
    /// Polls every 10 ms on the calling (Lua) thread; the loop only exits once GuidePlayer or
    /// Dispose sets mMutex to true.
    /// </summary>
    private void WaitAction(GuideAction act)
    {
        // Callers reset mMutex before queuing, so a stale true from an earlier use cannot release
        // the wait at once.
        while (!act.mMutex)
        {
            System.Threading.Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Queues without waiting and sets only panelId, so mActionId keeps the action's default.
    /// </summary>
    public void openUI(uint id) 
    {
        UIControlAction action = new UIControlAction();
        action.panelId = id;
        _events.Add(action);
    }

    /// <summary>
    /// Maps the integer passed from Lua to a branch in drawMultipleHUDGuide.
    /// </summary>
    public enum HudType
    {
        Normal = 0,
        OnClose = 1,
        OnOpen = 2,
        OnHUD = 3,
    }

    public string drawMultipleHUDGuide(string compmentName, int hudType, int anchor, LuaTable table)
    {        
        // Example: hudType 1 (OnClose) gives action.hudType 0 with ACTION_HUD_CLOSE and the fixed
        // component name; 2 (OnOpen), and any value outside 0 to 3, falls into the else branch and
        // gets hudType 1 with the caller's compmentName.
        HudType hud = (HudType)hudType;
        HUDAction action = new HUDAction();
        action.mTutoialData = new List<UETutoialSystem.TutoialData>();
        action.mActionId = 0;
        action.anchor = anchor;
        if (hud == HudType.Normal)
        {
            action.hudType = 2;
            action.compmentName = compmentName;
        }
        else if (hud == HudType.OnClose)
        {
            action.hudType = 0;
            action.mActionName = ACTION_HUD_CLOSE;
            action.compmentName = ACTION_HUD_CIRCLENAME;
        }
        else if (hud == HudType.OnHUD)
        {
            action.hudType = 1;
            action.mActionName = ACTION_HUD_CLOSE;
            action.compmentName = ACTION_HUD_CIRCLENAME;
        }
        else
        {
            action.hudType = 1;
            action.mActionName = ACTION_HUD_CLOSE;
            action.compmentName = compmentName;
        }        
        // The Lua table is a 1-based array of rows; each row begins with component name, direction
        // and touch type. A row with exactly 6 values then holds offsetX, offsetY and the tip
        // text, and any other count is read as four rectangle numbers at 4 to 7 with the tip at 8.
        for (int i = 1; i <= table.Keys.Count; i++)
        {
            LuaTable subTable = table[i] as LuaTable;
            UETutoialSystem.TutoialData temp = new UETutoialSystem.TutoialData();
            temp.tutoialCompmentName = subTable[1].ToString();
            temp.direction = (UETutoialRenderLayer.CompmentDirection)(Convert.ToInt32(subTable[2]));
            temp.touchType = (CommonUI.Node.DisplayStage.TouchType)(Convert.ToInt32(subTable[3]));
            temp.interceptTouchEvent = false;            
            temp.mDataType = UETutoialSystem.TutoialData.DataType.eRect;
            
            if (subTable.Values.Count == 6)
            {
                temp.offsetX = Convert.ToInt32(subTable[4]);
                temp.offsetY = Convert.ToInt32(subTable[5]);
                temp.tipsContent = subTable[6].ToString();
            }
            else
            {
                temp.golbalRect = new CommonUI.Gemo.Rectangle2D(Convert.ToInt32(subTable[4]), Convert.ToInt32(subTable[5]), Convert.ToInt32(subTable[6]), Convert.ToInt32(subTable[7]));
                temp.tipsContent = subTable[8].ToString();
            }
            // Only the final row becomes eObject; every earlier row stays eRect.
            if (i == table.Keys.Count)
            {
                temp.mDataType = UETutoialSystem.TutoialData.DataType.eObject;
            }  
            action.mTutoialData.Add(temp);
        }
     
        _events.Add(action);
        // Returns mResult as it stands right after queuing; this method does not wait for the
        // player.
        return action.mResult;
    }

    public string drawMultipleUIGuide(uint id, LuaTable table)
    {
        // After Dispose the queue is null, so the script gets an empty string and nothing is
        // shown.
        if (_events == null) return string.Empty;
        DrawAction action = new DrawAction();
        action.mTutoialData = new List<UETutoialSystem.TutoialData>();
        action.TalkData = new List<TalkActionData>();
        action.mActionId = id;

        // Row shape is chosen by value count: 7 values give a named target (eName, target name
        // first), 8 give a rectangle target (eRect), and any other count, for example 5, becomes a
        // talk line of name, content, two head values and talk type.
        for (int i = 1; i <= table.Keys.Count; i++)
        {
            LuaTable subTable = table[i] as LuaTable;
            if (subTable.Values.Count == 7)
            {
                UETutoialSystem.TutoialData temp = new UETutoialSystem.TutoialData();
                temp.interceptTouchEvent = false; temp.showMask = false;
                temp.mDataType = UETutoialSystem.TutoialData.DataType.eName;                
                temp.targetName = subTable[1].ToString();
                temp.tutoialCompmentName = subTable[2].ToString();                
                temp.direction = (UETutoialRenderLayer.CompmentDirection)(Convert.ToInt32(subTable[3]));
                temp.touchType = (CommonUI.Node.DisplayStage.TouchType)(Convert.ToInt32(subTable[4]));
                temp.offsetX = Convert.ToInt32(subTable[5]);
                temp.offsetY = Convert.ToInt32(subTable[6]);
                temp.tipsContent = subTable[7].ToString();
                action.mTutoialData.Add(temp);
            }
            else if (subTable.Values.Count == 8)
            {
                UETutoialSystem.TutoialData temp = new UETutoialSystem.TutoialData();
                temp.interceptTouchEvent = false; temp.showMask = false;
                temp.mDataType = UETutoialSystem.TutoialData.DataType.eRect;                
                temp.tutoialCompmentName = subTable[1].ToString();
                temp.direction = (UETutoialRenderLayer.CompmentDirection)(Convert.ToInt32(subTable[2]));
                temp.touchType = (CommonUI.Node.DisplayStage.TouchType)(Convert.ToInt32(subTable[3]));
                temp.golbalRect = new CommonUI.Gemo.Rectangle2D(Convert.ToInt32(subTable[4]), 
                    Convert.ToInt32(subTable[5]), Convert.ToInt32(subTable[6]), Convert.ToInt32(subTable[7]));
                temp.tipsContent = subTable[8].ToString();
                action.mTutoialData.Add(temp);
            }
            else
            {
                TalkActionData temp = new TalkActionData(action);
                temp.Name = subTable[1].ToString();
                temp.Content = subTable[2].ToString();
                temp.Head1 = subTable[3].ToString();
                temp.Head2 = subTable[4].ToString();               
                temp.Type = (StoryConfiguration.TalkType)Convert.ToInt32(subTable[5]);                
                action.TalkData.Add(temp);
            }
        }

        // Init runs only after every row is collected; mMutex is reset before queuing so the wait
        // below holds until the player releases this action.
        action.Init();       
        action.mMutex = false;
        _events.Add(action);
        // GuidePlayer.GetCurrentTutoialData sets mMutex after feeding the tutorial data to
        // UETutoialSystem; GuidePlayer.stop and Dispose also release it.
        WaitAction(action);
        return action.mResult;
    }

    /// <summary>
    /// Queues a timed wait without blocking; second is handed to the action unchanged.
    /// </summary>
    public void Wait(uint uiid, int second)
    {
        if (_events == null) return;
        Assets.Scripts.Game.Guide.Action.GuideWaitAction action = new Assets.Scripts.Game.Guide.Action.GuideWaitAction();
        action.mActionId = uiid;
        action.second = second;
        _events.Add(action);
    }

    public bool GetDailyTreasureAction(uint uiid)
    { 
        // Returns canReward as it holds when the wait ends, including when stop or Dispose
        // released the action.
        if (_events == null) return false;
        Assets.Scripts.Game.Guide.Action.DailyTreasureAction action = new Assets.Scripts.Game.Guide.Action.DailyTreasureAction();
        action.mActionId = uiid;
        action.mMutex = false;
        _events.Add(action);
        WaitAction(action);
        return action.canReward;
    }


    public bool GetDailyActiveAction(uint uiid)
    {
        if (_events == null) return false;
        Assets.Scripts.Game.Guide.Action.DailyActiveAction action = new Assets.Scripts.Game.Guide.Action.DailyActiveAction();
        action.mActionId = uiid;
        action.mMutex = false;
        _events.Add(action);
        WaitAction(action);
        return action.canReward;
    }

    public bool GetGetFirstMount(uint uiid)
    {
        if (_events == null) return false;
        Assets.Scripts.Game.Guide.Action.GetFirstMount action = new Assets.Scripts.Game.Guide.Action.GetFirstMount();
        action.mActionId = uiid;
        action.mMutex = false;
        _events.Add(action);
        WaitAction(action);
        return action.canGetFirstMount;
    }

    public bool GetD1IsFree(uint uiid)
    {
        if (_events == null) return false;
        Assets.Scripts.Game.Guide.Action.GetD1IsFree action = new Assets.Scripts.Game.Guide.Action.GetD1IsFree();
        action.mActionId = uiid;
        action.mMutex = false;
        _events.Add(action);
        WaitAction(action);
        return action.canD1IsFree;
    }

    public int GetFirstSoul(uint uiid)
    {
        // Returns 0 once disposed; otherwise the itemId the action holds after the wait.
        if (_events == null) return 0;
        var action = new Assets.Scripts.Game.Guide.Action.GetFirstSoul();
        action.mActionId = uiid;
        action.mMutex = false;
        _events.Add(action);
        WaitAction(action);
        return action.itemId;
    }

    public bool HasSoulSpirit(uint uiid)
    {
        if (_events == null) return false;
        var action = new Assets.Scripts.Game.Guide.Action.HasSoulSpirit();
        action.mActionId = uiid;
        action.mMutex = false;
        _events.Add(action);
        WaitAction(action);
        return action.hasSoulSpirit;
    }

    public string GetUpgradeStarEquip(uint uiid)
    {
        if (_events == null) return string.Empty;
        var action = new Assets.Scripts.Game.Guide.Action.GetUpgradeStarEquip();
        action.mActionId = uiid;
        action.mMutex = false;
        _events.Add(action);
        WaitAction(action);
        return action.editName;
    }

	/// <summary>
	/// Read directly on the calling thread, not queued through the player.
	/// </summary>
	public byte getPlayerProf()
	{
		return RoleDataManager.getInstance().characterInfo.prof;
	}

    public UICompment GetCompmentObject(string name, int anchor)
    {
        return MFUIMainCityHUD.Instance.GetCompmentRect(name, anchor);
    }

	public void debug(string log)
	{
		Debuger.Log("lua interface ===  " + log);
	}

	/// <summary>
	/// Setting mMutex before each action's Dispose lets any Lua call blocked in WaitAction return;
	/// the list is then dropped, so later queuing calls that check for null return defaults.
	/// </summary>
	public void Dispose() 
    {
        if (_events != null)
        {
            for (int i = 0; i < _events.Count; i++)
            {
                _events[i].mMutex = true;
                _events[i].Dispose();
                _events[i] = null;
            }
            _events = null;
        }
	}
}
