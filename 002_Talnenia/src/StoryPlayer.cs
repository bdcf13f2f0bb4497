/*
 * Runs a story in two halves. enterStory starts a background thread that calls the Lua entry
 * function with the engine and template. Meanwhile Update, on the main thread, drains
 * engine._events. Each non-Wait action is started and kept in _running until it reports it has
 * ended. A Wait becomes the current instruction and holds back further draining until it ends.
 * Engine must be set before enterStory, and Update does nothing until start sets _is_running. stop
 * disposes running actions and clears the engine, script and thread references, and
 * StopAndEndCallback also lets the story manager exit.
 */
using System.Security;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;
using LuaInterface;
using Assets.Scripts.Game.Story.Base;

public class StoryPlayer : MonoBehaviour
{
    internal Assets.Scripts.Game.Story.Base.EngineBase engine;
    bool isStart = false;
    internal bool _is_running;
    internal Wait _instruction;
    internal List<StoryAction> _running = new List<StoryAction>();
    private string classTag = "StoryPlayer | ";
    internal LuaFunction luaFunc;
    internal Assets.Scripts.Game.Story.Base.TemplateBase template;
    internal Thread engineThread;

    internal IStoryManager storyHandler;

    /// <summary>
    /// 故事线脚本
    /// </summary>
    private static StoryPlayer instance = null;

    /// <summary>
    /// Registers this component as the shared instance returned by getInstance; a later component's
    /// Awake replaces it.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Keeps the player object alive across scene loads, so a running story is not destroyed
        // with the scene.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 得到故事线脚本
    /// </summary>
    /// <returns></returns>
    public static StoryPlayer getInstance()
    {
        return instance;
    }

    /// <summary>
    /// 进入故事线
    /// </summary>
    /// <param name="luaFunc">脚本入口函数</param>
    /// <param name="template">脚本数据对象</param>
    /// <param name="storyManager">故事管理器</param>
    public void enterStory(LuaFunction luaFunc, TemplateBase template, IStoryManager storyManager)
    {
        this.luaFunc = luaFunc;
        this.template = template;
        this.storyHandler = storyManager;
        // With no entry function an alert is shown and no thread starts, though the template and
        // manager are already stored.
        if (this.luaFunc == null)
        {
            MFUIAlertManager.Instance.ShowAlert(string.Empty, "story script init failure!", TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
            return;
        }
        // The script runs on its own thread while Update consumes, on the main thread, the events
        // it queues.
        engineThread = new Thread(StoryEngineThread);
        engineThread.Start();

    }

    protected void StoryEngineThread()
    {
        try
        {
            // Without an engine set through the Engine property, the thread exits without running
            // the script.
            if (engine == null)
            {
                Debuger.LogWarning(classTag + "engine is null");
                return;
            }
            if (luaFunc != null)
            {
                if (engine != null)
                {
                    // The template is passed as a second argument only when one was given.
                    if (template != null)
                    {
                        luaFunc.Call(engine, template);

                    }
                    else
                    {
                        luaFunc.Call(engine);
                    }
                }

            }
        }
        catch (Exception ex)
        {
            // On a script exception the engine is told the story ended, and the empty-queue check
            // below is skipped.
            DEBUG.LogError("StoryEngineThread error " + ex.Message);
            engine.storyEnd();
            return;
        }

        // 如果一个事件都没有
        if (engine._events.Count == 0)
        {
            // When the script queued nothing, storyEnd runs and start lets Update poll until this
            // thread has ended, then stop the player.
            engine.storyEnd();
            start();
        }
    }

    public bool isEnd()
    {
        // True both before start and after stop.
        return this._is_running == false;
    }

    public int getRunningActionCount()
    {
        return _running.Count;
    }

    /// <summary>
    /// 开始执行故事线
    /// </summary>
    public void start()
    {
        // Repeated calls while already running have no effect.
        if (!_is_running)
        {
            isStart = true;
            this._is_running = true;
        }
    }

    /// <summary>
    /// 结束故事线
    /// </summary>
    public void stop()
    {
        // Only acts while running, so a call before start or a second call leaves the references
        // in place.
        if (_is_running)
        {
            isStart = false;
            _is_running = false;
            // 使所有的动作失效
            if (_running != null)
            {
                // Running actions are taken from the front, each given onStop and then Dispose,
                // until the list is empty.
                while (_running.Count > 0)
                {
                    StoryAction running_item = _running[0];
                    running_item.onStop(this);
                    running_item.Dispose();
                    _running.RemoveAt(0);
                }
            }
            this._instruction = null;
            this.engine = null;
            this.luaFunc = null;
            this.template = null;
            // Only the reference is dropped; the thread object itself is not interrupted.
            engineThread = null;

        }
    }

    public void StopAndEndCallback(bool isDispise = false)
    {
        // isDispise true skips the manager's ExitStory, so Dispose ends the story without exit
        // handling; the manager reference is cleared either way.
        stop();
        if (!isDispise && storyHandler != null)
        {
            storyHandler.ExitStory();
        }
        storyHandler = null;

    }

    private Wait nextInstruction()
    {
        try
        {
            // Events are taken in queue order. For example, a queue [A, B, Wait W, C] starts A and
            // B and adds them to _running, then starts W and returns it, while C stays queued
            // until W ends. Returns null once the queue is empty.
            while (engine._events.Count > 0)
            {
                // The script thread adds under the same lock while this takes the first event.
                StoryAction item;
                lock (engine._events)
                {
                    item = engine._events[0];
                    engine._events.RemoveAt(0);
                }
                if (item != null)
                {
                    if (item is Wait)
                    {
                        item.onStart(this);
                        return item as Wait;
                    }
                    else
                    {
                        item.onStart(this);
                        _running.Add(item);
                    }
                }
            }
        }
        catch (Exception)
        {
            // Any exception, such as engine being null after stop, ends the drain with a null
            // instruction.
            Debuger.Log("nextInstruction = null");
        }
        return null;
    }

    // Update is called once per frame
    public void Update()
    {
        if (_is_running)
        {
            // An engine cleared while running stops the player on this frame.
            if (engine == null)
            {
                stop();
                return;
            }
            if (_instruction != null)
            {
                _instruction.onUpdate(this);
                // When the current Wait ends, the queue is drained again in the same frame,
                // starting any actions up to the next Wait.
                if (_instruction.isEnd())
                {
                    _instruction.onStop(this);
                    _instruction = nextInstruction();
                }
            }
            else
            {
                _instruction = nextInstruction();
                // Stops only once nothing is waiting, nothing is running, nothing is queued and the
                // engine thread has ended. Otherwise it keeps polling, because the engine thread may
                // still be adding events.
                if (_instruction == null && _running.Count == 0 && engine._events.Count == 0 && (engineThread == null || !engineThread.IsAlive))
                {
                    stop();
                }
            }
            if (_running != null && _running.Count != 0)
            {
                // Ended actions are collected first and removed after the loop, because removing
                // from _running while enumerating it would throw.
                List<StoryAction> end_queue = null;
                foreach (StoryAction item in _running)
                {
                    item.onUpdate(this);
                    if (item.isEnd())
                    {
                        if (end_queue == null)
                        {
                            end_queue = new List<StoryAction>();
                        }
                        end_queue.Add(item);
                    }
                }
                if (end_queue != null)
                {
                    foreach (StoryAction item in end_queue)
                    {
                        item.onStop(this);
                        _running.RemoveAt(_running.IndexOf(item));
                    }
                }
            }
        }
    }

    public StoryAction GetRunningAction()
    {
        foreach (StoryAction item in _running)
        {
            // Returns the first running action not yet flagged isEnded, or null when there is
            // none.
            if (!item.isEnded)
            {
                return item;
            }
        }
        return null;
    }
    public Assets.Scripts.Game.Story.Base.EngineBase Engine
    {
        set
        {
            // Set-only; enterStory's thread reads it, and stop sets it back to null.
            engine = value;
        }
    }


    // 释放掉，在退出游戏主界面时释放掉storyplayer


    public void Dispose()
    {
        // Stops the story without calling the manager's ExitStory.
        StopAndEndCallback(true);
    }
}
