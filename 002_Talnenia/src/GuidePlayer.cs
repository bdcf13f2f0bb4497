/*
 * Runs queued guide actions one at a time on the main thread as a singleton, and receives
 * UETutoialSystem callbacks. nextAction moves the head of GuideAPI._events into _running as
 * mInstruction; Update either fetches the next action or advances the current one, feeding its
 * tutorial data to UETutoialSystem and setting mMutex so the blocked Lua call returns. Tutorial
 * events set mBegining, finish a step or stop the guide. stop clears tutorial state, releases the
 * running actions and calls GuideLuaManager.Callback, which disposes the API. When no action is
 * left, the player stops itself after an idle delay.
 */
using System;
using System.Collections.Generic;
using CommonUI.UI;
using Game.Guide.Action;
using Assets.Scripts.Game.Guide.Action;

public class GuidePlayer : UETutoialSystem.ITutoialCommunicateInterface
{
    /// <summary>
    /// Set through engineAPI by GuideLuaManager.Update and cleared by stop; Update returns early
    /// while it is null.
    /// </summary>
    private GuideAPI engine = null;
    private GuideLuaManager GM = null;
    /// <summary>
    /// True once the tutorial has begun on the current action's form; OnUpdateStep and
    /// GetCurrentTutoialData only act on the current action while it is set.
    /// </summary>
    private bool mBegining = false;
    internal bool _is_running = false;
    private string classTag = "GuidePlayer | ";
    /// <summary>
    /// Counts OnUpdateStep passes in which onStart leaves a display action unexecuted; at this
    /// count GetCurrentTutoialData is forced.
    /// </summary>
    private int mFailureMax = 60;//how many times should record failure
    private int mFailureCount = 0;
    /// <summary>
    /// Actions taken from the queue and not yet finished; stop completes and releases each one
    /// still listed.
    /// </summary>
    internal List<GuideAction> _running = new List<GuideAction>();

    internal GuideAction mInstruction = null;
    /// <summary>
    /// Form id of the last action taken from the queue; OnTutoialBegin and GetCurrentTutoialData
    /// only act when ids match it.
    /// </summary>
    internal uint mCurrentUIID = 0;
    /// <summary>
    /// Zero means the idle timer has not started; nextAction resets it for each new action.
    /// </summary>
    private float mlastTime = 0;
    private float mUpdateInterval = 2f;

    public GuidePlayer()
    {
        
    }

    private static GuidePlayer instance = null;
    /// <summary>
    /// Created on first use and shared by every guide; stop resets its state so the same instance
    /// runs the next script.
    /// </summary>
    public static GuidePlayer getInstance()
    {
        if (instance == null) instance = new GuidePlayer();
        return instance;
    }

    public void startScript(GuideLuaManager GM)
    {
        this.GM = GM;
		start();
    }

	public void start()
	{
        // Guards against a second start; takes the first action and runs one Update immediately.
        if (!_is_running)
        {
            _is_running = true;
            UETutoialSystem.GetInstance().SetCommunicateInterface(this);
            mInstruction = nextAction();
            Update();
        }
	}

	/// <summary>
	/// The manager callback runs even if the player was not running, so GuideLuaManager is still
	/// disposed in that case.
	/// </summary>
	public void stop(bool isDispose = false)
	{
        if (_is_running)
        {
            UETutoialSystem.GetInstance().CleanTutoial();
            UETutoialSystem.GetInstance().SetCommunicateInterface(null);
            UETutoialSystem.GetInstance().EndTutoial();
            _is_running = false;
            mBegining = false;

            foreach (GuideAction act in _running)
            {
                // Completing each action and then setting mMutex releases any Lua call still
                // waiting on it.
                act.setComplete(this);
                act.mMutex = true;// call message Action
            }
            _running.Clear();

            engine = null;
            mInstruction = null;
            mCurrentUIID = 0;
            mFailureCount = 0; 
            mlastTime = 0;
        }

        if (GM != null)
        {
            GM.Callback(isDispose);
            GM = null;
        }
	}

    public void OnHUDShow()
    {
        if (_is_running)
        {
            Continue();
        }
    }

    /// <summary>
    /// Hiding the HUD while running ends the guide; isDispose is false, so the guide manager's
    /// EndGuide is still called.
    /// </summary>
    public void OnHUDHide()
    {
        if (_is_running)
        {
             stop();            
        }
    }

    /// <summary>
    /// A begin event for a different form is ignored, leaving mBegining unchanged.
    /// </summary>
    public void OnTutoialBegin(uint UIID)
    {
        if (UIID == mCurrentUIID)
        {            
            mBegining = true;
        }
    }

    public void OnTutoialEnd()
    { 
    }

    public void OnTutoialAbort(CommonUI.Node.DisplayNode node)
    {
        if (mBegining && mInstruction != null)
        {
            if (mInstruction.mInstructionType == GuideAction.InstructionType.Wait)
            {
                return;
            }
            // Since && binds tighter than ||, this stops when (a HUD close action runs while the
            // HUD is open) or the action has a nonzero id; id-0 actions otherwise stop only when
            // the aborted node is not named DisplayStage.
            if (mInstruction.mActionName == GuideAPI.ACTION_HUD_CLOSE && GetHUDState() == 1 || mInstruction.mActionId != 0)
            {
                stop();
            }
            else if (node.Name != GuideAPI.DisplayStage && mInstruction.mActionId == 0)
            {
                stop();
            }
        }
    }
       

    /// <summary>
    /// Clearing mBegining makes the next action wait for a new OnTutoialBegin, unless
    /// CheckGuideContinuity finds it uses the same form.
    /// </summary>
    public void OnStepFinish()
    {          
        mBegining = false;        
        FinishInstruction();
    }    

    /// <summary>
    /// An unexecuted instruction stays current, so Update keeps stepping it; this path expects
    /// mInstruction to be non-null.
    /// </summary>
    private void FinishInstruction()
    {
        if (!mInstruction.mExecuted)
        {
            return;
        }
        mInstruction.setComplete(this);
        _running.Remove(mInstruction);
        mInstruction.Dispose();
        mInstruction = nextAction();
    }

    public void Update()
    {       
        if (_is_running)
        {
            // If there is no single instruction or all of the ops are completed  
            // or the instruction is end, then get a new one. 
            if (mInstruction == null || mInstruction.isEnd() || _running.Count == 0)
            {
                mInstruction = nextAction();
            }
            else
            {
                OnUpdateStep();
            }

            if (engine == null) return;

            // Idle trace: nextAction left mlastTime at 0, so with now at 100 the first check sets
            // mlastTime to 100 without stopping, and the next check past 102 stops; a newly queued
            // action resets mlastTime to 0 and restarts this delay.
            if (mInstruction == null && _running.Count == 0 && engine._events.Count == 0)
            {
                float now = UnityEngine.Time.realtimeSinceStartup;

                //If the script is completed, I need quicker response to shut it off.                 
                if (now > (mlastTime + mUpdateInterval))
                { 
                    ContinueAndStop();
                    mlastTime = now;
                }
            }
        }
    }   

    private void ContinueAndStop()
    { 
        if(mlastTime != 0) stop();
    }

    /// <summary>
    /// Skip, Command and Wait actions finish right after onStart; other types need tutorial data
    /// shown before they count as done.
    /// </summary>
    private bool InstructionFilter()
    {
        switch (mInstruction.mInstructionType)
        {
            case GuideAction.InstructionType.Skip:
                return true;
            case GuideAction.InstructionType.Command:
                return true;
            case GuideAction.InstructionType.Wait:
                return true;
            default:
                return false;
        }
    }

    private void OnUpdateStep()
    {
         //Executed  means those instructions require only one step; 
         //and mBegining  means there is instruction which required more 
         // than one step, and it had been executed in first step. 
        if (!mInstruction.mExecuted && mBegining)
        {
            // onStart is called again on each pass until the action reports itself executed.
            mInstruction.onStart(this);
            if (InstructionFilter())
            {
                FinishInstruction();
            }   
            // Only display actions still unexecuted are counted; after 60 such passes
            // GetCurrentTutoialData checks the type and either stops the guide or feeds the data.
            if (mInstruction != null && !mInstruction.mExecuted && !InstructionFilter())
            {
                mFailureCount++;
                if (mFailureCount >= mFailureMax)
                {
                    GetCurrentTutoialData();
                }
            }         
        }    
        else if (mBegining && mInstruction.mTutoial)
        {
            GetCurrentTutoialData();
        }        
    }


    private GuideAction nextAction()
    {

        // Returns on its first iteration, taking only the head of the queue; continuity is checked
        // before mCurrentUIID is overwritten so it compares against the previous action's form.
        while (engine._events.Count > 0)
        {             
            GuideAction next = engine._events[0];
            CheckGuideContinuity(next.mActionId);            
            mCurrentUIID = next.mActionId;
            mlastTime = 0;
            engine._events.RemoveAt(0);
            _running.Add(next);
            return next;
        }

        return null;
    }

    /// <summary>
    /// Id 0 never counts as continuing; a next action on the same form as the previous one is
    /// treated as already begun.
    /// </summary>
    private void CheckGuideContinuity(uint uuid)
    {
        if (uuid == 0) return;

        if (mCurrentUIID == uuid)
        {
            mBegining = true;
        }        
    }

    private void restart()
    { 
    
    }

    public void GetCurrentTutoialData()
    {
        // Acts only for the current form and an unfinished action; any type other than Normal logs
        // a reason and stops the whole guide through Dispose.
        if (mInstruction != null && mInstruction.mTutoialData != null && mInstruction.mActionId == mCurrentUIID && !mInstruction.isEnd())
        {
                if (mInstruction.mInstructionType != GuideAction.InstructionType.Normal)
                {
                    string log = string.Empty;
                    switch (mInstruction.mInstructionType)
                    {
                        case GuideAction.InstructionType.Unknown:
                            log = "Cannot find Item " + mInstruction.mTutoialData[0].targetName;
                            break;
                        case GuideAction.InstructionType.Invalid:
                            log = "Invalid HUDCompment " + mInstruction.mResult;
                            break;
                        default:
                            log = "Unknown Error";
                            break;
                    }
                    Debuger.LogWarning(GM.GetScriptName() + ".lua " + log);
                    Dispose();
                    return;
                }

                if (mBegining)
                {
                    try
                    {
                        UETutoialSystem.GetInstance().InputTutoialOrder(mInstruction.mTutoialData);

                        // Setting mMutex releases the Lua thread waiting in drawMultipleUIGuide;
                        // clearing mTutoial keeps OnUpdateStep from feeding the same data again.
                        mInstruction.mMutex = true;// call message Action
                        mInstruction.mTutoial = false;
                        mFailureCount = 0;
                    }
                    catch (Exception e)
                    {
                        Debuger.LogWarning(GM.GetScriptName() + ".lua " + e.Message);
                        Dispose();
                    }
                }
        }
    }

    public GuideAPI engineAPI
    {
        get { return engine; }
        set { engine = value; }
    }

    public bool isEnd()
    {
        return !_is_running;
    }

    public uint GetCurrentGuideId()
    {
        return mCurrentUIID;
    }

    public CommonUI.UI.UICompment GetHUDCompment(string name, int anchor)
    {
        UICompment compment = MFUIMainCityHUD.Instance.GetCompmentRect(name, anchor);
        if (compment != null)
        {
            return compment;            
        }
        return null;

    }

    public CommonUI.UI.UICompment GetItemTargetDisplayNode(uint uuid, int itemId)
    {
        MFUIFormBase form = GetMFUIFormBaseUI(uuid);
        if (form != null && form is IGuideComponent)
        {
           return (form as IGuideComponent).GetItemComponent(itemId);
        }
        return null;
    }

    public int GetHUDState()
    {        
        return MFUIMainCityHUD.Instance.isOpen() ? 1 : 0;        
    }

    public uint GetCurrentGuideProcessId()
    {
        if(mInstruction != null) return mInstruction.mActionId;
        return 0;
    }

    /// <summary>
    /// Id 0 is mapped to one fixed form; any other id is looked up directly.
    /// </summary>
    public MFUIFormBase GetMFUIFormBaseUI(uint uuid)
    {
        if (uuid == 0)
        {
            return MFUIMgr.GetMFUI(537001983u);
        }
        return MFUIMgr.GetMFUI(uuid);
    }    

    /// <summary>
    /// Returns false when not running, with no current action, or when the action's form is not
    /// found; GuideLuaManager.Update then disposes the player.
    /// </summary>
    public bool Continue()
    {
        if (_is_running && mInstruction != null)
        {
            MFUIFormBase form = GetMFUIFormBaseUI(mInstruction.mActionId);
            if (form != null)
            {
                UETutoialSystem.GetInstance().BeginTutoial(form, mInstruction.mActionId);
                form = null;
                return true;    
            }            
        }
        return false;
    }

    public string GetCurrentScriptName()
    {
        if (_is_running && GM != null)
        {
            return GM.GetScriptName();            
        }
        return string.Empty;
    }

    /// <summary>
    /// Stops with isDispose true, so the guide manager's EndGuide is skipped.
    /// </summary>
    public void Dispose()
    {
        stop(true);
    }
}
