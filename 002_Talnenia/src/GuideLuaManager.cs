/*
 * Loads a guide Lua script with constant.lua in front of it, chooses the script's entry function
 * from a task status, and runs that function on a background thread with a GuideAPI. startGuide
 * registers the manager with the guide system so its Update runs each frame: once the script has
 * queued an action, Update hands the API to the GuidePlayer singleton and, if the first action's
 * form can be shown, forwards later frames to GuidePlayer.Update. GuidePlayer calls Callback when
 * it stops, which disposes the API to release a blocked script thread and unregisters this
 * manager.
 */
using System;
using System.Text;
using LuaInterface;
using Thread = System.Threading.Thread;


public class GuideLuaManager : LuaManager
{
    /// <summary>
    /// Shared between the script thread, which queues actions on it, and GuidePlayer on the main
    /// thread, which drains them.
    /// </summary>
    private GuideAPI guideAPI;    
    Thread mGuideThread;
    IGuideManager guideManager = null;
    LuaFunction luaFunc = null;
    private string scriptName = null;
    private TaskTemplate taskTemplate = null;
    /// <summary>
    /// Becomes true once GuidePlayer.Continue has started the tutorial; after that Update only
    /// forwards to the player.
    /// </summary>
    private bool mIsBegining;
   
    /// <summary>
    /// Global Lua function names that startGuide looks up by task status.
    /// </summary>
    private string onRequestAcceptTableEvent = "onRequestAcceptTableEvent";
    private string onRequestActiveEvent = "onRequestActiveEvent";
    private string onRequestSubmitedEvent = "onRequestSubmitedEvent";
    private string onRequestFailedEvent = "onRequestFailedEvent";
    private string onRequestAchievedEvent = "onRequestAchievedEvent";
    private string onRequestGuideEvent = "onRequestGuideEvent";

    public GuideLuaManager(string scriptName, IGuideManager guideManager = null)
    {
        this.scriptName = scriptName;
        this.guideManager = guideManager;
        guideAPI = new GuideAPI();
        mMpq_ScriptPath = "/script/guide/";
        loadLua(scriptName + ".lua");
    }

	protected override void loadLua(string luaFile)
	{
		// Both files run as one chunk with the constants first, so definitions from constant.lua
		// are in place before the action script's code runs.
		byte[] bytes = loadFileToByte("constant.lua");
		byte[] scriptAction = loadFileToByte(luaFile);

		if (scriptAction != null)
		{
			System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
			string constantScript = encoding.GetString(bytes);
			string actionScript = encoding.GetString(scriptAction);
			// The state is assigned before DoString, so it stays set even when loading throws and
			// the alert is shown; a missing script file leaves it unset and startGuide returns
			// early.
			luaScript = new LuaState();
			try
			{
				luaScript.DoString(constantScript + actionScript);
			}
			catch (LuaException e)
			{
				MFUIAlertManager.Instance.ShowAlert("Lua load failure!", e.Message + "\n located " + luaFile, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null, false);
			}
		}
	}

    /// <summary>
    /// Runs on mGuideThread and may block inside GuideAPI waits; any exception from the script is
    /// logged and disposes the manager, which also releases the API's waiting actions.
    /// </summary>
    protected void GuideThread()
    {        
        try
        {
            if (luaFunc != null)
            {
                luaFunc.Call(guideAPI);
            }
        }
        catch (Exception e)
        {
            DEBUG.LogError("GuideThread error " + e.Message);
            Dispose();
        }
    }

	public override void Update()
	{        
        if (mIsBegining)
        {
            GuidePlayer.getInstance().Update();
            return;
        }

        // Waits until the script has queued at least one action; when Continue finds no form,
        // GuidePlayer.Dispose stops the player and calls back into Callback, disposing this
        // manager.
        if (luaFunc != null && guideAPI._events.Count > 0)
        {
            GuidePlayer.getInstance().engineAPI = guideAPI;
            GuidePlayer.getInstance().startScript(this);
            if (GuidePlayer.getInstance().Continue())
            {
                mIsBegining = true;
            }
            else
            {
                GuidePlayer.getInstance().Dispose();
            }
        }        
	}

    public void startGuide(TaskTemplate template = null)
    {
        if (luaScript == null) return;        
        taskTemplate = template;
        // With no template, status 3 is used, which selects onRequestActiveEvent; statuses other
        // than 2 to 6 leave luaFunc unchanged (null on a first start), so the thread then calls
        // nothing.
        if (taskTemplate == null)
        {
            taskTemplate = new TaskTemplate(3);
        }

        try
        {
            switch (taskTemplate.status)
            {
                case 2:
                    luaFunc = luaScript.GetFunction(onRequestAcceptTableEvent);
                    break;
                case 3:
                    luaFunc = luaScript.GetFunction(onRequestActiveEvent);
                    break;
                case 4:
                    luaFunc = luaScript.GetFunction(onRequestAchievedEvent);
                    break;
                case 6:
                    luaFunc = luaScript.GetFunction(onRequestFailedEvent);
                    break;
                case 5:
                    luaFunc = luaScript.GetFunction(onRequestSubmitedEvent);
                    break;
            }
        }
        catch (LuaException e)
        {
            MFUIAlertManager.Instance.ShowAlert("onRequestGuideEvent failure!", e.Message + "\n located " + scriptName + ".lua", TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null, false);
        }
        // Registered before the thread starts so GuideSystem.Update is already driving Update when
        // the script queues its first action.
        GameSystem.GetInstance().GetGuideSystem().SetLuaInstance(this);
        mGuideThread = new Thread(GuideThread);
        mGuideThread.Start();
    }

    public string GetScriptName()
    {
        return scriptName;
    }

    /// <summary>
    /// isDispose is true on the GuidePlayer.Dispose path, which skips EndGuide; a normal stop
    /// notifies the guide manager first.
    /// </summary>
    public void Callback(bool isDispose)
    {
        if (guideManager != null && !isDispose)
        {
            guideManager.EndGuide();
        }
		Dispose();
    }

    public override void Dispose()
    {
        if (guideAPI != null)
        {
            guideAPI.Dispose();
            guideAPI = null;
        }

        if (luaFunc != null)
        {
            luaFunc.Dispose();
            luaScript = null;
        }
        // Unregistering stops GuideSystem.Update from calling this manager again.
        GameSystem.GetInstance().GetGuideSystem().SetLuaInstance(null);
        mGuideThread = null;
		guideManager = null;
        base.Dispose();
    }
}
