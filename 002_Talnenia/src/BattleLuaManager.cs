/*
 * Runs battle guide Lua scripts and serves as the tutorial system's callback target. loadLua
 * builds one Lua state from constant.lua followed by the given script. startStory creates a
 * BattleStoryEngine, registers this object with UETutoialSystem, and enters the story player with
 * the script's onRequestEvent function. When a tutorial step finishes, the running story action is
 * completed, which advances the script. Exit and Dispose close the guide panels and unregister
 * from the tutorial system.
 */
using UnityEngine;

using LuaInterface;


using System;
using System.Text;
using Assets.Scripts.Game.BattleGuide.Impl;


/// <summary>
/// Lua脚本加载管理器
/// </summary>
public class BattleLuaManager : LuaManager,UETutoialSystem.ITutoialCommunicateInterface
{
    private BattleStory storyManager;

    public BattleLuaManager(string file, BattleStory storyManager)
    {
        this.storyManager = storyManager;
		// The script path is set before loadLua, so both files are read from the battle script
		// folder.
		mMpq_ScriptPath = "/script/battle/";
        loadLua(file + ".lua");
        this.storyManager = storyManager;
    }  
    
    protected override void loadLua(string luaFile)
    {
		// Prepending the constants means that the script's own definitions run after them and can
		// use them.
		byte[] buffer = loadFileToByte("constant.lua");//从这加载constan，避免主资源覆盖
        byte[] luaScriptBuffer = loadFileToByte(luaFile);
        if (luaScriptBuffer != null)
        {
            UTF8Encoding utf8 = new UTF8Encoding();
			string constantString = utf8.GetString(buffer);
            string getlua = utf8.GetString(luaScriptBuffer);
			
			luaScript = new LuaState();
            try
            { 
                // Concatenated into a single chunk, so a syntax error in either file fails the
                // whole load.
                luaScript.DoString(constantString + getlua); //注意：此句会走init函数
            }
            catch (LuaInterface.LuaException error)
            {
                // On error only an alert is shown; luaScript stays set, so startStory still goes
                // ahead with a partly loaded state.
                MFUIAlertManager.Instance.ShowAlert("Lua load failure!", error.Message + "\n located " + luaFile, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
            }
        }
    }

    //请求播放剧情
    public override void startStory(Assets.Scripts.Game.Story.Base.TemplateBase template)
    {
        if (luaScript == null)
        {
            throw new Exception ("luaScript is null or TemplateBase is not implements.");
        }
        // A new engine is created on each start and bound to the same storyManager.
        engine = new BattleStoryEngine(storyManager);
        LuaFunction handler = luaScript.GetFunction("onRequestEvent");
		// Registered before the story is entered, so step callbacks reach this object from the
		// first guide step.
		UETutoialSystem.GetInstance ().SetCommunicateInterface (this);

        StoryPlayer.getInstance().Engine = engine;
        StoryPlayer.getInstance().enterStory(handler, null, this);
    }
	
	public override void EnterStory ()
	{
		base.EnterStory();

		if (this.storyManager!=null)
		{
			this.storyManager.EnterStory();
		}
	}
	
	public override void ExitStory ()
	{
		base.ExitStory();
		// Battle UI is restored before the story manager exits.
		RestoreBattleRes();
		if (this.storyManager!=null)
		{
			this.storyManager.ExitStory();
		}
	}

	public bool ActiveUI {
		get{
			// Both properties read Lua globals from the script state at each access.
			return GetBool ("mActiveUI");
		}
	}

	public int TargetQuantity {
		get{
			return GetInt ("mTargetQuantity");
		}
	}

    private void RestoreBattleRes()
    {
        if (MFUIMgr.GetInstance() != null)
        {
            if (MFUIMgr.GetInstance().IsActive(MFUIConstant.UI_ID_StoryPanel))
            {
                MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_StoryPanel);
            }
            if (MFUIMgr.GetInstance().IsActive(MFUIConstant.UI_ID_BattleGuidePanel))
            {
                MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_BattleGuidePanel);
            }
            if (MFUIMgr.GetInstance().IsActive(MFUIConstant.UI_ID_BattleNoticePanel))
            {
                MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_BattleNoticePanel);
            }
            // The black border panel is closed without an active check.
            MFUIMgr.CloseUIPanel(MFUIConstant.UI_ID_BlackBorderPanel);//强制关闭的面板
        }
        OnTutoialEnd();
    }

	private void Submit()
	{
		// Completing the running action lets the story player move to the next queued action.
		Assets.Scripts.Game.Story.Base.IAction action = StoryPlayer.getInstance ().GetRunningAction ();
		if (action != null) {
			action.setComplete ();
		}
	}


	/// <summary>
	/// 教学开始的时候调用
	/// </summary>
	public void OnTutoialBegin (uint UIID)
	{
	}

	/// <summary>
	/// 教学教学结束后调用
	/// </summary>
	public void OnTutoialEnd ()
	{
		UETutoialSystem.GetInstance ().CleanTutoial ();
		// Unregistering stops further step callbacks from reaching this manager after cleanup.
		UETutoialSystem.GetInstance ().SetCommunicateInterface (null);
	}

	/// <summary>
	/// 教学中断时候调用
	/// </summary>
	public void OnTutoialAbort (CommonUI.Node.DisplayNode node)
	{
	}

	/// <summary>
	/// 教学的此步骤结束后调用
	/// </summary>
	public void OnStepFinish ()
	{
		Submit ();
	}

    public override void Dispose()
    {
		// Tutorial cleanup runs before the player stops, so no step callback arrives while the
		// story is being torn down.
		OnTutoialEnd ();
        storyManager = null;
        StoryPlayer.getInstance().stop();
        base.Dispose();
    }
}
