/*
 * Binds a task's Lua script and XML config to a StoryEngine and hands them to the shared
 * StoryPlayer. The constructor sets the script path, loads file.lua and file.xml, and builds the
 * event handler and engine. startStory picks a Lua entry function from the task's status and
 * starts the player with this object as its story manager, so the player's StopAndEndCallback
 * leads back to ExitStory. ExitStory runs exit handling on the handler, the outer manager ix and
 * the ok callback. It then closes the UITYPE_NPCTALK panel if it is active and disposes this
 * manager.
 */
using UnityEngine;
using LuaInterface;
using MuGame;
using Talnenia;
using Assets.Scripts.Game.Story.Base;
using Assets.Scripts.Game.Story.Impl;
using System;

public class TaskLuaManager : LuaManager
{
	public StoryEventHandler eventHandler;
	public OkHandle okHandle;

    public delegate void OkHandle();
    
    private const uint UITYPE_NPCTALK = 570490879u;

    private string autoAcceptTask = "autoAcceptTask";
    private string onRequestAcceptTableEvent = "onRequestAcceptTableEvent";
    private string onRequestActiveEvent = "onRequestActiveEvent";
    private string onRequestSubmitedEvent = "onRequestSubmitedEvent";
    private string onRequestFailedEvent = "onRequestFailedEvent";
    private string onRequestAchievedEvent = "onRequestAchievedEvent";

    public TaskLuaManager(string file, string xmlNode, IStoryManager storyManager, OkHandle _okHandle)
    {
        ix = storyManager;
        // 加载脚本
        mMpq_ScriptPath = "/script/story/";
        loadLua(file+ ".lua");
		loadXML( file + ".xml", xmlNode);
        eventHandler = new StoryEventHandler();
        engine = new StoryEngine(eventHandler);
        this.okHandle = _okHandle;
    }

    /// <summary>
    /// 自动接取任务
    /// </summary>
    public bool AutoAcceptTask
    { 
        get
        {
            return GetBool(autoAcceptTask);
        }
    }


    /// <summary>
    /// 根据任务状态开始故事线
    /// </summary>
    /// <param name="template"></param>
	public override void startStory(TemplateBase template)
	{
		if (luaScript == null || template == null || !(template is TaskTemplate))
		{
			throw new Exception("luaScript is null or TemplateBase is not implements.");
		}
        TaskTemplate taskTemplate = template as TaskTemplate;
        // Statuses 2 to 6 each select one entry function, for example 4 selects
        // onRequestAchievedEvent. Any other status returns without starting a story.
        LuaFunction func =null;


        //请求接取任务
        switch (taskTemplate.status)
        {
            case 2:
                func = luaScript.GetFunction(onRequestAcceptTableEvent);
                break;
            case 3:
                func = luaScript.GetFunction(onRequestActiveEvent);
                break;
            case 4:
                func = luaScript.GetFunction(onRequestAchievedEvent);
                break;
            case 6:
                func = luaScript.GetFunction(onRequestFailedEvent);
                break;
            case 5:
                func = luaScript.GetFunction(onRequestSubmitedEvent);
                break;
            default:
                return;

        }
        // Engine must be set before enterStory, because the thread that enterStory starts checks
        // it.
        StoryPlayer.getInstance().Engine = engine;
        StoryPlayer.getInstance().enterStory(func, taskTemplate, this);
    }

	public override void EnterStory()
	{
		base.EnterStory();
		this.eventHandler.EnterStory();
        
		if (ix != null)
		{
			ix.EnterStory();
		}
    }

	public override void ExitStory()
	{
        base.ExitStory();
        if (this.eventHandler != null)
		{			
            this.eventHandler.QuitStory();
		}

        if (ix != null)
        {
            ix.ExitStory();
        }

        if (okHandle != null)
        {
            okHandle();
        }

        if (MFUIMgr.GetInstance() != null)
		{
            if (MFUIMgr.GetInstance().IsActive(UITYPE_NPCTALK))
            {
                MFUIMgr.CloseUIPanel(UITYPE_NPCTALK);
            }
		}

        // Dispose runs last because it clears ix and okHandle, which the steps above still use.
        Dispose();
    }

	public override void Dispose()
	{
        if (eventHandler != null)
        {
            eventHandler.Dispose();
            eventHandler = null;
        }

        ix = null;
        okHandle = null;

        base.Dispose();
	}
}
