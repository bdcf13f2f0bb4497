/*
 * Defines the concrete steps a story queue holds. Most scene steps (camera, NPCs, player, effects)
 * start by calling through StoryEngine.Instance.eventHandler, so they need a live StoryEngine when
 * they begin. Dialogue steps push themselves onto the story system under a string key, then either
 * open the story panel with a TalkMode or ask the open panel to show them. Steps that override
 * isEnd report the isEnded flag. That flag is set at start for instant steps, or by setComplete
 * for steps that finish later. Wait instead ends on a tick count, another action's end, or no
 * running actions.
 */
using System.Collections.Generic;
using Assets.Scripts.Game.Story.Base;
using LuaInterface;
using UnityEngine;

public class StoryCameraMove : StoryAction
{
    private Vector3 targetPostion;

    private float time;

    /// <summary>
    /// When non-empty, onStart frames this NPC and ignores targetPostion. When empty, onStart uses
    /// the fixed-position move.
    /// </summary>
    private string mNpcname = string.Empty;

    public StoryCameraMove(float x, float y, float z, float time)
    {
        this.time = time;

        targetPostion = new Vector3(x, y, z);
    }

    public StoryCameraMove(string npcname, float time)
    {
        this.time = time;
        this.mNpcname = npcname;
    }

    public override void onStart(StoryPlayer sp)
    {
        // With no handler on the engine, nothing moves and the panel is not locked.
        StoryEventHandler handler = Assets.Scripts.Game.Story.Impl.StoryEngine.Instance.eventHandler;

        if (handler != null)
        {
            if (!string.IsNullOrEmpty(mNpcname))
            {
                Debuger.Log(mNpcname);
                RNpcCell npc = handler.GetStoryAPI().NpcGet(mNpcname);

                var role = npc.GetRoot();
                handler.CameraMoveAndLookAt(role.transform, 1);
            }
            else
            {
                handler.CameraMove(targetPostion, time);

            }
            
            // The story panel is locked for the move and stays locked until setComplete unlocks
            // it.
            if (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) != null)
                (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) as MFUIStoryPanel).LockStory(true);
        }
    }

    public override void setComplete(StoryPlayer sp)
    {
        isEnded = true;

        if (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) != null)
            ((MFUIStoryPanel) MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel)).LockStory(false);
    }

    public override bool isEnd()
    {
        return isEnded;
    }
}


public class StoryCameraRestore : StoryAction
{
    public StoryCameraRestore()
    {
    }

    public override void onStart(StoryPlayer sp)
    {
        // Restores the camera at once, and the step is marked ended only when setComplete runs.
        Assets.Scripts.Game.Story.Impl.StoryEngine.Instance.eventHandler.RestoreCamera();
    }

    public override void setComplete(StoryPlayer sp)
    {
        base.setComplete(sp);
        isEnded = true;
    }
}


public class StoryCameraShake : StoryAction
{
    public Vector3 rate;
    public float time;

    public StoryCameraShake()
    {
    }

    public override void onStart(StoryPlayer sp)
    {
        // Passes the shake straight to the handler. This class overrides neither isEnd nor
        // setComplete.
        Assets.Scripts.Game.Story.Impl.StoryEngine.Instance.eventHandler.CameraShake(rate, time);
    }
}


public class StoryAddNPC : StoryAction
{
    private string name;
    private string modelName;
    private Vector3 postion;
    private float angle;

    public StoryAddNPC(string name, string modelname, float x, float y,
        float z, float angle)
    {
        this.name = name;
        this.modelName = modelname;
        postion = new Vector3(x, y, z);
        this.angle = angle;
    }

    public override void onStart(StoryPlayer sp)
    {
        // Adds the NPC under name, the key that PlayNpc, MoveNpc and StoryRemoveNPC use to find
        // it.
        Assets.Scripts.Game.Story.Impl.StoryEngine.Instance.eventHandler.GetStoryAPI().NPCAdd(this.name, this.modelName, this.postion, this.angle);
    }
}

public class StoryRemoveNPC : StoryAction
{
    private string name;

    public StoryRemoveNPC(string name)
    {
        this.name = name;
    }

    public override void onStart(StoryPlayer sp)
    {
        Assets.Scripts.Game.Story.Impl.StoryEngine.Instance.eventHandler.GetStoryAPI().NPCRemove(name);
    }
}

public class PlayNpc : StoryAction
{
    private string npcName;
    
    private string animatename;

    /// <summary>
    /// Stays negative until onStart, so onUpdate does nothing before the animation begins.
    /// </summary>
    private float _time = -1;

    public PlayNpc(string npcname, string animatename)
    {
        npcName = npcname;
        this.animatename = animatename;
    }

    public override void onStart(StoryPlayer sp)
    {
        Assets.Scripts.Game.Story.Impl.StoryEngine.Instance.eventHandler.GetStoryAPI().NpcGet(this.npcName).PlayAnimation(this.animatename);
        // Completion is timed rather than tied to the clip: the step ends about one second after
        // start, whatever the animation's length.
        _time = 1;
    }

    public override void onUpdate(StoryPlayer sp)
    {
        base.onUpdate(sp);

        if (_time > 0)
        {
            // Counts down by frame time and completes on the frame where it drops below zero.
            // After that _time stays negative, so setComplete is not called again. With 0.3 s
            // frames it goes 1 to 0.7 to 0.4 to 0.1 to -0.2 and completes on the fourth update.
            _time -= Time.deltaTime;
            if (_time < 0)
                setComplete(sp);
        }
    }

    public override void setComplete(StoryPlayer sp)
    {
        base.setComplete(sp);
        isEnded = true;
    }

    public override bool isEnd()
    {
        return isEnded;
    }
}


public class MoveNpc : StoryAction
{
    private string npcName;
    private Vector3 target;

    public MoveNpc(string npcname, Vector3 target)
    {
        npcName = npcname;
        this.target = target;
    }

    public override void onStart(StoryPlayer sp)
    {
        // Starts nothing itself; it only marks the step unfinished, and it ends only when
        // setComplete is called. The NPC name is available through GetName.
        isEnded = false;
    }

    public override void setComplete(StoryPlayer sp)
    {
        base.setComplete(sp);
        isEnded = true;
    }

    public override bool isEnd()
    {
        return isEnded;
    }

    public string GetName()
    {
        return npcName;
    }
}

public class MovePlayer : StoryAction
{
    private Vector3 target;

    public MovePlayer(Vector3 target)
    {
        this.target = target;
    }

    public override void onStart(StoryPlayer sp)
    {
        Assets.Scripts.Game.Story.Impl.StoryEngine.Instance.eventHandler.GetStoryAPI().Player().MoveTo(this.target);
        // The move is issued, and the step then stays unfinished until setComplete is called.
        // MoveTo's own finish is not checked here.
        isEnded = false;
    }

    public override void setComplete(StoryPlayer sp)
    {
        base.setComplete(sp);
        isEnded = true;
    }

    public override bool isEnd()
    {
        return isEnded;
    }
}


public class EffectAdd : StoryAction
{
    private string name;
    private string modelName;
    private Vector3 postion;
    private float angle;

    public EffectAdd(string name, string modelname, float x, float y,
        float z, float angle)
    {
        this.name = name;
        this.modelName = modelname;
        postion = new Vector3(x, y, z);
        this.angle = angle;
    }

    public override void onStart(StoryPlayer sp)
    {
        Assets.Scripts.Game.Story.Impl.StoryEngine.Instance.eventHandler.GetStoryAPI().EffectAdd(this.name, this.modelName, this.postion, this.angle);
    }
}


public class RemoveEffect : StoryAction
{
    private string name;


    public RemoveEffect(string name)
    {
        this.name = name;
    }

    public override void onStart(StoryPlayer sp)
    {
        Assets.Scripts.Game.Story.Impl.StoryEngine.Instance.eventHandler.GetStoryAPI().EffectRemove(this.name);
    }
}


public class TalkStart : StoryAction
{
    public TalkStart()
    {
    }

    public override void onStart(StoryPlayer sp)
    {
        // Calls the story handler's EnterStory and is finished within the same call.
        sp.storyHandler.EnterStory();

        isEnded = true;
    }
}


public class Talk : StoryAction
{
    private StoryTalkSingle storyTalkSingle;

    public Talk(string name,
           string content,
           int focusType,
           string head1,
           string head2)
    {
        storyTalkSingle = new StoryTalkSingle(
                 name,
                 content,
                 focusType,
                 head1,
                 head2);
    }

    public override void onStart(StoryPlayer sp)
    {
        // Starts the inner talk only if it has not already ended, so a finished talk is not shown
        // again.
        if (null != storyTalkSingle && !storyTalkSingle.isEnded)
        {
            storyTalkSingle.start();
        }
    }

    public override void onUpdate(StoryPlayer sp)
    {
        if (null != storyTalkSingle)
        {
            storyTalkSingle.onUpdate(sp);
        }
    }

    public override void onStop(StoryPlayer sp)
    {
        if (null != storyTalkSingle)
        {
            storyTalkSingle.onStop(sp);
        }
    }



    public override bool isEnd()
    {
        if (null != storyTalkSingle)
        {

            return storyTalkSingle.isEnded;
        }

        // With no inner talk, as after Dispose, the step counts as finished, so a Wait on it does
        // not hang.
        return true;
    }

    public override void Dispose()
    {
        storyTalkSingle = null;
        base.Dispose();
    }

}

public class NavigateTalk : StoryAction, IAction, INavigateTalk
{
    public StoryTalkSingle storyTalkSingle;
    public int result;
    public Dictionary<string, LuaMenu> luaMenuList = new Dictionary<string, LuaMenu>();

    public NavigateTalk(string name,
        string desc,
        int type,
        string head,
        object o)
    {
        storyTalkSingle = new StoryTalkSingle(name, desc, type, head, string.Empty);
        LuaTable t = o as LuaInterface.LuaTable;
        // Menu entries come from keys button1 to buttonN, where N is the table's total key count.
        // For example, {button1="Yes", button2="No"} gives two entries. Any extra key that is not
        // a button key raises N, and the added lookup stores an entry with null text.
        for (int i = 1; i <= t.Keys.Count; i++) {
            string _key = string.Format("button{0}", i.ToString());
            string _text = t[_key] as string;
            LuaMenu m = new LuaMenu(_key, _text);
            luaMenuList.Add(_key, m);
        }
    }

    public override void onStart(StoryPlayer sp)
    {
        // Registers itself, then calls navigateTalk on the story panel, which must already be open
        // here. StoryTalkSingle.start is the path that can open it.
        GameSystem.GetInstance().GetStorySystem().push("StoryNavigateTalk", this);
        (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) as MFUIStoryPanel).navigateTalk();
    }

    public int Result
    {
        get { return result; }
        set { result = value; }
    }

    public IStoryTalkSingle StoryTalkSingle
    {
        get { return storyTalkSingle; }
    }

    public Dictionary<string, LuaMenu> LuaMenuList
    {
        get { return luaMenuList; }
    }
}
public class LuaMenu
{
    public string m_Key;
    public string m_Text;
    public LuaMenu(string mKey, string mText)
    {
        m_Key = mKey;
        m_Text = mText;
    }
}

public class StoryTalkSingle : StoryAction, IAction, IStoryTalkSingle
{
    private string name;
    private StoryConfiguration.TalkType type;
    private string content;
    private string head1;
    private string head2;

    public StoryTalkSingle(string name,
         string content,
         int type,
         string head1,
         string head2)
    {
        this.name = name;
        this.content = content;
        // The int is cast straight to TalkType with no range check, so an undefined number is kept
        // as it is.
        this.type = (StoryConfiguration.TalkType)type;
        this.head1 = head1;
        this.head2 = head2;
    }

    public void start()
    {
        // The push comes first. Then a closed panel is opened with TalkMode 1, or an open panel is
        // told to show the talk box. TalkTitleShow and TalkShowTips follow the same pattern with
        // modes 0 and 2.
        GameSystem.GetInstance().GetStorySystem().push("StoryTalkSingle", this);
        if (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) == null)
        {
            GameSystem.GetInstance().GetStorySystem().TalkMode = 1u;
            MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_StoryPanel);
        }
        else {
            (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) as MFUIStoryPanel).showStoryTalkBox();
        }
    }

    public string Name
    {
        get { return name; }
    }

    public string Content
    {
        get { return content; }
    }

    public string Head1
    {
        get { return head1; }
    }

    public string Head2
    {
        get { return head2; }
    }

    public StoryConfiguration.TalkType Type
    {
        get { return type; }
    }
}

public class TalkEnd : StoryAction
{
    public TalkEnd()
    {
    }

    public override void onStart(StoryPlayer sp)
    {
        // Closes the panel, calls the handler's ExitStory and finishes at once, pairing with
        // TalkStart.
        MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_StoryPanel);
        sp.storyHandler.ExitStory();

        isEnded = true;
    }
}

public class TalkTitleShow : StoryAction, IAction, ITalkTitleShow
{
    private string title;

    public TalkTitleShow(string title)
    {
        this.title = title;
    }

    public override void onStart(StoryPlayer sp)
    {
        GameSystem.GetInstance().GetStorySystem().push("TalkTitleShow", this);
        if (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) == null)
        {
            GameSystem.GetInstance().GetStorySystem().TalkMode = 0u;
            MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_StoryPanel);
        }
        else {
            (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) as MFUIStoryPanel).showStoryTitleEffect();
        }
    }

    public string Title
    {
        get { return title; }
        set { title = value; }
    }
}

public class TalkTitleHide : StoryAction, IAction, ITalkTitleHide
{

    public TalkTitleHide()
    {
    }

    public override void onStart(StoryPlayer sp)
    {
        // Pushes and hides only when a panel is open, and in that case this class does not end the
        // step itself. With no panel there is nothing to hide, so the step ends at once.
        if (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) != null)
        {
            GameSystem.GetInstance().GetStorySystem().push("TalkTitleHide", this);
            (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) as MFUIStoryPanel).hideStoryTitleEffect();
        }
        else {
            isEnded = true;
        }
    }
}

public class TalkShowTips : StoryAction, IAction, ITalkShowTips
{
    public string text_tips;

    public TalkShowTips(string tips)
    {
        text_tips = tips;
    }

    public override void onStart(StoryPlayer sp)
    {
        GameSystem.GetInstance().GetStorySystem().push("StoryTipsShow", this);
        if (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) == null)
        {
            GameSystem.GetInstance().GetStorySystem().TalkMode = 2u;
            MFUIMgr.OpenUIPanel(MFUIConstant.UI_ID_StoryPanel);
        }
        else {
            (MFUIMgr.GetMFUI(MFUIConstant.UI_ID_StoryPanel) as MFUIStoryPanel).showStoryTips();
        }
    }

    public string Text_tips
    {
        get { return text_tips; }
    }
}

public class Wait : StoryAction
{
    /// <summary>
    /// Mode codes for _type. TIME is also the default when no argument is set, so Wait(0, null,
    /// false) counts zero ticks and ends on its first update.
    /// </summary>
    private const int TIME = 0;
    private const int ACTION = 1;
    private const int ALL = 2;
    private int _type = 0;
    private bool _end = false;

    private uint time;
    private StoryAction action;
    private bool all;

    public Wait(uint time, StoryAction action, bool all)
    {
        this.time = time;
        this.action = action;
        this.all = all;
        // Checks time, then action, then all, so a positive time wins even when an action or all
        // is also given.
        if (time > 0)
        {
            _type = TIME;
        }
        else if (action != null)
        {
            _type = ACTION;
        }
        else if (all)
        {
            _type = ALL;
        }
    }

    public override void onUpdate(StoryPlayer unit)
    {
        switch (_type)
        {
            case TIME:
                {
                    // time counts onUpdate calls, not seconds. For example, time 2 goes from 2 to
                    // 1, then 1 to 0, and the third update ends the wait.
                    if (time == 0)
                    {
                        _end = true;
                    }
                    else
                    {
                        time--;
                    }

                    break;
                }
            case ACTION:
                {
                    // action is non-null here, because the constructor picks this mode only when
                    // an action is given.
                    if (action.isEnd())
                    {
                        _end = true;
                    }
                    break;
                }
            case ALL:
                {
                    // Ends once the story player reports no running actions.
                    if (unit.getRunningActionCount() == 0)
                    {
                        _end = true;
                    }
                    break;
                }
        }
    }

    public override bool isEnd()
    {
        return _end;
    }
}
