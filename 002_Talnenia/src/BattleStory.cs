/*
 * Scripted battle cutscenes are driven from here: the constructor builds a camera helper, a unit
 * helper and an effect helper, and creates a BattleLuaManager for each script name in the init
 * data. Scripts call the public methods, which mostly pass straight through to one of those
 * helpers. Completion events from the camera and from added units come back through FinishAction,
 * which passes them to the registered IStoryHandler only while BattleAPI reports a story in
 * progress. UpDate must run every frame to advance camera and unit motion. After Clear nulls the
 * helpers, methods that forward without a null check would throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Game.Story.Base;
using CommonAI.Zone.ZoneEditor;
using CommonUI.UI;
using CommonAI.ZoneClient;
using CommonUI.Editor.UI;
using CommonLang;

public class BattleStory : IStoryManager
{
    /// <summary>
    /// Signature shared by the camera helper and AddUnit for reporting that a timed action has
    /// ended; FinishAction is the only target passed in here.
    /// </summary>
    public delegate void ActionFinished(FinishType type, int id);

    /// <summary>
    /// Each member maps to exactly one IStoryHandler callback in FinishAction; a new member needs a
    /// matching case there or its completion is silently dropped.
    /// </summary>
    public enum FinishType
    {
        NPCAdd,
        NPCMove,
        NPCAction,
        NPCSkill,
        CameraMove,
        CamreaZoom,
        CameraRotate,
        CameraLook,
        CameraShake,
    }

    private BattleAchieve mBattleControl;
    private BattleInit mBattleInit;
    /// <summary>
    /// Static handle that every constructor overwrites, so getInstance returns the most recently
    /// built story; Clear does not reset it.
    /// </summary>
    private static BattleStory mBattleStory;
    private BattleStoryCamera mBattleStoryCam;
    private BattleStoryUnit mBattleStoryUnit;
    private BattleStoryEffect mBattleStoryEffect;
    /// <summary>
    /// Script started by the latest DoScriptEvent; EnterStory does nothing until this is set.
    /// </summary>
    private BattleLuaManager mBattleLuaManager;
    /// <summary>
    /// Script managers created in advance and keyed by script file name; DoScriptEvent takes
    /// entries out of this map, and Clear disposes whatever is still in it.
    /// </summary>
    private HashMap<string, BattleLuaManager> mLuas = new HashMap<string, BattleLuaManager>();
    private IStoryHandler mStoryHandler;


    public BattleStory(BattleAchieve bc, FieldManager mgr, BattleInit init)
    {
        mBattleControl = bc;
        mBattleInit = init;
        mBattleStory = this;
        // The camera helper keeps FinishAction for all its actions, while units get it per call in
        // AddUnit.
        mBattleStoryCam = new BattleStoryCamera(FinishAction);
        mBattleStoryUnit = new BattleStoryUnit(mgr);
        mBattleStoryEffect = new BattleStoryEffect(mgr);
        // A null or empty script list leaves the map empty, and blank names are skipped, so every
        // key is a non-empty string.
        if (init.Scripts != null && init.Scripts.Count>0)
        {
            foreach (string str in init.Scripts)
            {
                if (!string.IsNullOrEmpty(str))
                {
                    mLuas.Put(str, new BattleLuaManager(str, this));
                }
            }
        }
    }

    public static BattleStory getInstance()
    {
        return mBattleStory;
    }

    public void SetHandler(IStoryHandler handler)
    {
        this.mStoryHandler = handler;
    }

    public void UpDate()
    {
        mBattleStoryCam.Update();
        mBattleStoryUnit.Update();
    }

    /// <summary>
    /// Each part is disposed and then set to null, and the null checks let a second Clear call pass
    /// harmlessly; the map itself becomes null, which DoScriptEvent handles by creating managers on
    /// demand.
    /// </summary>
    public void Clear()
    {
        if (mLuas != null)
        {
            foreach (BattleLuaManager b in mLuas.Values)
            {
                b.Dispose();
            }
            mLuas.Clear();
            mLuas = null;
        }

        if (mBattleStoryCam != null)
        {
            mBattleStoryCam.Clear();
            mBattleStoryCam = null;
        }

        if (mBattleStoryUnit != null)
        {
            mBattleStoryUnit.Clear();
            mBattleStoryUnit = null;
        }

        if (mBattleStoryEffect != null)
        {
            mBattleStoryEffect.Clear();
            mBattleStoryEffect = null;
        }
    }

    /// <summary>
    /// A preloaded manager is removed from the map before it starts, so it is used only once. With
    /// Scripts = ["a"], the first DoScriptEvent("a") starts the prepared manager and a second call
    /// builds a new one. Names never preloaded, or any name after Clear, always get a fresh
    /// manager.
    /// </summary>
    public void DoScriptEvent(string fileName)
    {
        if (!string.IsNullOrEmpty(fileName))
        {
            if (mLuas != null && mLuas.TryGetValue(fileName,out mBattleLuaManager))
            {
                mLuas.Remove(fileName);
            }
            else
            {
                mBattleLuaManager = new BattleLuaManager(fileName, this);
            }
            mBattleLuaManager.startStory((TemplateBase)null);
        }
    }

    /// <summary>
    /// Disposes and forgets the current script; managers still in the map are unaffected.
    /// </summary>
    private void DoScriptDispose()
    {
        if (mBattleLuaManager != null)
        {
            mBattleLuaManager.Dispose();
            mBattleLuaManager = null;
        }
    }

    /// <summary>
    /// Besides entering story mode, pending skill clicks are cleared when the script's ActiveUI
    /// flag is set.
    /// </summary>
    public void EnterStory()
    {
        if (mBattleLuaManager != null)
        {
            BattleAPI.EnterStory();
            if (mBattleLuaManager.ActiveUI)
            {
                this.mBattleControl.ClearSkillClick();
            }
        }
    }

    /// <summary>
    /// Only acts while a story is running. It restores the camera, removes story units, re-shows
    /// the HUD if the story hid it, and finally leaves story mode and unpauses the battle.
    /// </summary>
    public void ExitStory()
    {
        if (BattleAPI.IsInStory)
        {
            if (this.mBattleStoryCam != null)
            {
                this.mBattleStoryCam.CameraReset();
            }
            if (this.mBattleStoryUnit != null)
            {
                this.mBattleStoryUnit.ClearUnit();
            }
            if (BattleAPI.IsHideHud)
            {
                BattleAPI.ShowHud(true);
            }
            BattleAPI.LeaveStory();
            BattleAPI.BattlePause(false);
        }
    }

    public UnitCell GetPlayer()
    {
        if (this.mBattleControl != null)
        {
            return this.mBattleControl.getActor();
        }
        return null;
    }

    /// <summary>
    /// NPCs are looked up by numeric id held as a string. "12" looks up monster 12, while "boss",
    /// null or an out-of-range number makes int.Parse throw, and the catch turns that into null.
    /// </summary>
    public ImitateUnit GetNPC(string name)
    {
        if (this.mBattleStoryUnit != null)
        {
            int result = -1;
            try
            {
                result = int.Parse(name);
            }
            catch (Exception)
            {
                return null;
            }
            return mBattleStoryUnit.getMonster(result);
        }
        return null;
    }

    public GameObject GetPlayerModel()
    {
        if (GetPlayer() != null)
        {
            return GetPlayer().Root;
        }
        return null;
    }

    public GameObject GetNPCModel(string name)
    {
        ImitateUnit e = GetNPC(name);
        if (e != null)
        {
            return e.Root;
        }
        return null;
    }

    /// <summary>
    /// Returns 0 when there is no player actor, so callers cannot tell that apart from a profession
    /// value of 0.
    /// </summary>
    public byte GetPlayerProf()
    {
        if (GetPlayer() != null)
        {
            return GetPlayer().netData.UnitProf;
        }
        return 0;
    }

    public string GetPlayerName()
    {
        if (GetPlayer() != null)
        {
            return GetPlayer().netData.UnitName;
        }
        return string.Empty;
    }

    public string GetMapName()
    {
        if (mBattleInit != null && mBattleInit.LoadSceneData != null)
        {
            return mBattleInit.LoadSceneData.Name;
        }
        return string.Empty;
    }

    public void InitCamera(BattleStoryCamera.CamerChange cc)
    {
        if (mBattleStoryCam != null)
        {
            mBattleStoryCam.InitChange(cc);
        }
    }

    /// <summary>
    /// Unlike most camera wrappers, this and the ones below it have no null check on the camera
    /// helper, so they throw after Clear.
    /// </summary>
    public void Feature(GameObject obj, UECanvas canvas, float size)
    {
        this.mBattleStoryCam.CameraFeature(obj, canvas, size);
    }

    /// <summary>
    /// The target's x and y are treated as unit-cell coordinates and converted to a Unity position;
    /// z is ignored and speed is fixed at 0. The overload below uses the target as a world
    /// position.
    /// </summary>
    public void CameraMove(Vector3 target, float time)
    {
        Vector3 pos = this.mBattleControl.GetU3DPosByUnitCell(target.x, target.y);
        this.mBattleStoryCam.CameraMove(pos, time, 0f);
    }

    public void CameraMove(Vector3 target, float time, float speed)
    {
        this.mBattleStoryCam.CameraMove(target, time, speed);
    }

    public void CameraMoveAndLookAt(Transform target, float time)
    {
        mBattleStoryCam.CameraFocus(target, time);
    }

    public void CameraMoveAndLookAt(Transform target)
    {
        mBattleStoryCam.CameraFocus(target);
    }

    public void CameraLookAt(Vector3 target, float time)
    {
        mBattleStoryCam.CameraFocus(target, time);
    }

    public void CameraZoom(float distance, float speed)
    {
        this.mBattleStoryCam.CameraZoom(distance, speed);
    }

    public void CameraShake(Vector3 rate, float time)
    {
        mBattleStoryCam.CameraShake(rate, time);
    }

    public void CameraAnimation(string name)
    {
        mBattleStoryCam.PlayAnimation(name);
    }

    public void PauseCameraAction(bool pause)
    {
        mBattleStoryCam.PauseCameraAction(pause);
    }

    public void CameraRotate(Vector3 pos, float angle, float speed)
    {
        mBattleStoryCam.CameraRotate(pos, angle, speed);
    }

    /// <summary>
    /// The rotation pivots on the player's world position; nothing happens if there is no player
    /// actor.
    /// </summary>
    public void CameraRotate(float angleX, float angleY, float angleZ, float time)
    {
        if (mBattleControl != null && mBattleControl.getActor() != null)
        {
            Vector3 pos = mBattleControl.getActor().Root.transform.position;
            mBattleStoryCam.CameraRotate(pos, angleX, angleY, angleZ, time);
        }
    }

    public void RestoreCamera()
    {
        this.mBattleStoryCam.CameraReset();
    }

    public void CopyCamera(bool look)
    {
        this.mBattleStoryCam.CopyStory(look);
    }

    /// <summary>
    /// Passing FinishAction lets the unit helper report NPCAdd, NPCMove and similar events for this
    /// unit later.
    /// </summary>
    public void AddUnit(int unitId, float x, float y, float d, int id)
    {
        mBattleStoryUnit.AddUnit(unitId, x, y, d, id, FinishAction);
    }

    public void DeleteUnit(int unitId)
    {
        mBattleStoryUnit.DeleteUnit(unitId);
    }

    public void PlayAnimation(int id, string name)
    {
        mBattleStoryUnit.PlayAnimation(id, name);
    }

    public void DoSkill(int id, int skill)
    {
        mBattleStoryUnit.DoSkill(id, skill);
    }

    public void MoveTo(int id, float x, float y, float time)
    {
        mBattleStoryUnit.MoveTo(id, x, y, time);
    }

    public void PlayEffect(string name, float x, float y, float d = 0)
    {
        this.mBattleStoryEffect.PlayEffect(name, x, y, d);
    }

    public void PlaySound(string name)
    {
        this.mBattleStoryEffect.PlaySound(name);
    }

    /// <summary>
    /// Events are dropped when no story is active or no handler is set. NPC cases pass the unit id
    /// on, and camera cases ignore id because their callbacks take no arguments.
    /// </summary>
    public void FinishAction(FinishType type, int id)
    {
        if (BattleAPI.IsInStory && this.mStoryHandler != null)
        {
            switch (type)
            {
                case FinishType.NPCAdd:
                {
                    this.mStoryHandler.OnNpcFinishAdd(id);
                    return;
                }
                case FinishType.NPCMove:
                {
                    this.mStoryHandler.OnNpcFinishMove(id);
                    return;
                }
                case FinishType.NPCAction:
                {
                    this.mStoryHandler.OnNpcFinishAction(id);
                    return;
                }
                case FinishType.NPCSkill:
                {
                    this.mStoryHandler.OnNpcFinishSkill(id);
                    return;
                }
                case FinishType.CameraMove:
                {
                    mStoryHandler.OnCameraFinishMove();
                    return;
                }
                case FinishType.CamreaZoom:
                {
                    mStoryHandler.OnCameraFinishZoom();
                    return;
                }
                case FinishType.CameraRotate:
                {
                    this.mStoryHandler.OnCameraFinishRotate();
                    return;
                }
                case FinishType.CameraLook:
                {
                    this.mStoryHandler.OnCameraFinishLook();
                    return;
                }
                case FinishType.CameraShake:
                {
                    mStoryHandler.OnCameraFinishShake();
                    return;
                }
            }
        }
    }

    public Rect GetNGUIScreenPos(string name)
    {
        if (this.mBattleControl != null)
        {
            return this.mBattleControl.GetNGUIScreenPos(name);
        }
        // When no battle control exists, a fixed placeholder rectangle is returned instead of a
        // real screen rectangle.
        return new Rect(0f, 0f, 500f, 0f);
    }

    public UICompment GetMFUI(string name)
    {
        return this.mBattleControl.GetMFUI(name);
    }

    public void ShowAutoType(bool show)
    {
        if (mBattleControl != null)
        {
            mBattleControl.ShowAutoType(show);
        }
    }
}
