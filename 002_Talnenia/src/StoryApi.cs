/*
 * Runs scripted story scenes in a region. The StoryApi constructor finds or creates a
 * "RegionStoryMgr" GameObject, makes sure it has a StoryMgr component, and gives that component
 * the story handler. Every later call goes to that manager or to RegionAPI. EnterStory calls Init,
 * which registers the manager with RegionAPI for region and cell events and clones the region
 * camera into a separate story camera. It must run before any camera call. NPCs and effects
 * spawned here are kept in lists so QuitStory or Uninit can destroy them. Camera tweens and NPC
 * idle events report back to the handler through callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using CommonUI.Editor.UI;

public class StoryApi
{
    private StoryMgr mStoryMgr;
    private IStoryHandler mHandler;

    /// <summary>
    /// An existing "RegionStoryMgr" object and component are reused, so several StoryApi instances
    /// share one StoryMgr, and each new constructor replaces the manager's listener with its own
    /// handler.
    /// </summary>
    public StoryApi(IStoryHandler handler)
    {
        GameObject obj = GameObject.Find("RegionStoryMgr");
        if(obj == null)
        {
            obj = new GameObject("RegionStoryMgr");
        }
        mStoryMgr = obj.GetComponent<StoryMgr>();
        if(mStoryMgr == null)
        {
            mStoryMgr = obj.AddComponent<StoryMgr>();
        }

        mStoryMgr.SetListener(handler);

        mHandler = handler;
    }

    public RPlayerCell Player()
    {
        return RegionAPI.GetPlayer();
    }

    /// <summary>
    /// NPCs spawned by the story are searched first, then RegionAPI is asked.
    /// </summary>
    public RNpcCell NpcGet(string name)
    {
        return mStoryMgr.NpcGet(name);
    }

    public RNpcCell NPCAdd(string name, string modelname, Vector3 pos, float angle)
    {
        return mStoryMgr.NPCAdd(name, modelname, pos, angle);
    }

    public void NPCRemove(string name)
    {
        mStoryMgr.NPCRemove(name);
    }

    public REffectCell EffectAdd(string name, string modelname, Vector3 pos, float angle)
    {
        return mStoryMgr.EffectAdd(name, modelname, pos, angle);
    }

    public void EffectRemove(string name)
    {
        mStoryMgr.EffectRemove(name);
    }

    public void SoundPlay(string name)
    {
        RegionAPI.SoundPlay(name);
    }

    public void WeatherSet(int type)
    {
        // The int is cast straight to WeatherType, so callers pass that enum's numeric value.
        RegionAPI.WeatherSet((WeatherType)type);
    }

    public void CameraMove(Vector3 target, float time)
    {
        mStoryMgr.CameraMove(target, time);
    }

    public void CameraMoveAndLookAt(Transform target, float time)
    {
        mStoryMgr.CameraMoveAndLookAt(target, time);
    }

    public void CameraShake(Vector3 rate, float time)
    {
        mStoryMgr.CameraShake(rate, time);
    }

    public void RestoreCamera()
    {
        mStoryMgr.RestoreCamera();
    }

    /// <summary>
    /// Init creates the story camera, and the handler is told only after that setup.
    /// </summary>
    public void EnterStory()
    {
		Debuger.Log ("RegionStory.EnterStory");

        mStoryMgr.Init();
        mHandler.OnEnterStory();
    }

    public void QuitStory()
    {
        Debuger.Log("RegionStory.QuitStory");

        mStoryMgr.Uninit();
        mHandler.OnQuitStroy();
    }

    /// <summary>
    /// Unlike QuitStory, this also destroys the manager's GameObject and does not notify the
    /// handler; the field is set to null, so a second call does nothing.
    /// </summary>
    public void Uninit()
    {
        if (mStoryMgr != null)
        {
            mStoryMgr.Uninit();
            GameObject.Destroy(mStoryMgr.gameObject);
            mStoryMgr = null;
        }
    }
}


/// <summary>
/// Being a MonoBehaviour lets iTween deliver its oncomplete messages to this object's GameObject.
/// </summary>
public class StoryMgr : MonoBehaviour,  IRegionCellHandler, IRegionHandler
{
    private IStoryHandler mHandler;
    /// <summary>
    /// The region camera, which stays disabled while the story camera exists.
    /// </summary>
    protected RegionCamera mDefaultCamera;
    protected Camera mStoryCamera;
    /// <summary>
    /// Follow offset copied from the region camera so CameraMove can frame a point the way the
    /// follow camera frames the player.
    /// </summary>
    protected Vector3 mStoryOffSet;

    /// <summary>
    /// Only cells created through this manager are listed; NPCs found through RegionAPI are never
    /// added or destroyed here.
    /// </summary>
    private List<RNpcCell> listNpcs = new List<RNpcCell>();
    private List<REffectCell> listEffect = new List<REffectCell>();

    public void SetListener(IStoryHandler handler)
    {
        mHandler = handler;
    }

    public void Init()
    {
        RegionAPI.AddHandler(this);
        RegionAPI.AddCellHandler(this);

        CopyCamera(RegionAPI.GetRegionCamera());
    }

    /// <summary>
    /// The camera is restored first, then the spawned cells are destroyed, and only then do event
    /// handlers stop being registered.
    /// </summary>
    public void Uninit()
    {
        DisableStoryCamera();

        NPCClear();
        EffectClear();

        RegionAPI.RemoveHandler(this);
        RegionAPI.RemoveCellHandler(this);
    }

    public void FeatureCameraFocus(GameObject obj, UECanvas canvas, float size)
    {
        RegionAPI.FeatureCameraFocus(obj, canvas, size);
    }

    public void FeatureCameraUnFocus()
    {
        RegionAPI.FeatureCameraUnFocus();
    }

    public void CopyCamera(RegionCamera camera)
    {
        // With no region camera, mStoryCamera stays unset and the default camera stays enabled.
        if (camera == null)
            return;

        mDefaultCamera = camera;

        GameObject ob = new GameObject("mStoryCamera", typeof(Camera));
        // The clone takes the region camera's settings, and the region camera is switched off
        // afterwards so only the story camera renders.
        ob.camera.CopyFrom(camera.GetCamera());
        mStoryCamera = ob.camera;

        CameraFollow follow = camera.GetCameraFollow();
        mStoryOffSet = follow.initOffsetToPlayer;

        mDefaultCamera.EnableCamera(false);
    }

    public void DisableStoryCamera()
    {
        if(mStoryCamera != null)
        {
            GameObject.Destroy(mStoryCamera.gameObject);
        }

        if (mDefaultCamera != null)
            mDefaultCamera.EnableCamera(true);
    }

    public virtual void CameraMoveAndLookAt(Transform trans, float time)
    {
        // For a target at the origin facing +Z with up +Y, the camera goes to (0,10,10).
        Vector3 cameraPos = trans.position + trans.up * 10 + trans.forward * 10;

        mStoryCamera.gameObject.transform.LookAt(trans);
        // iTween sends "OnCameraMoveComplete" by name to this GameObject, so the string must match
        // the method below.
        iTween.MoveTo(mStoryCamera.gameObject, iTween.Hash("position", cameraPos, "looktarget", trans, "looktime", 0.5f, 
            "time", time, "easetype", "linear", "oncomplete", "OnCameraMoveComplete", "onCompleteTarget", gameObject));
    }

    public virtual void CameraMove(Vector3 target, float time)
    {
        // With an offset of (0,8,-6) and a target of (5,0,5), the camera goes to (5,8,-1) and
        // keeps its current rotation.
        Vector3 pos = mStoryOffSet + target;

        iTween.MoveTo(mStoryCamera.gameObject, iTween.Hash("position", pos, "time", time,
            "easetype", "linear", "oncomplete", "OnCameraMoveComplete", "onCompleteTarget", gameObject));
    }

    void OnCameraMoveComplete()
    {
        mHandler.OnCameraMoved();
    }

    public virtual void RestoreCamera()
    {
        // Over one second the camera returns to the region camera's position while turning toward
        // the player's root. The story camera itself is destroyed only in Uninit.
        iTween.MoveTo(mStoryCamera.gameObject, iTween.Hash("position", mDefaultCamera.GetCamera().transform.position, "looktarget", RegionAPI.GetPlayer().GetRoot().transform, "time", 1, "easetype", "linear", "oncomplete", "OnRestoreCameraComplete", "onCompleteTarget", this.gameObject));
    }

    void OnRestoreCameraComplete()
    {
        mHandler.OnRestoreCamera();
    }

    public virtual void CameraShake(Vector3 rate, float time)
    {
        // The rate gives the shake amount for each rotation axis.
        iTween.ShakeRotation(mStoryCamera.gameObject, iTween.Hash("amount", rate, "time", time, "oncomplete", "OnCameraShakeCompleted", "onCompleteTarget", this.gameObject));
    }

    void OnCameraShakeCompleted()
    {
        mHandler.OnCameraShakeCompleted();
    }

    public RNpcCell NPCAdd(string name, string modelname, Vector3 pos, float angle)
    {
        Debuger.Log("StoryMgr.NPCAdd " + name);
        // The angle is a yaw in degrees around the Y axis.
        RNpcCell npc = RegionAPI.NPCAdd(name, modelname, pos, Quaternion.Euler(new Vector3(0, angle, 0)));
        listNpcs.Add(npc);
        return npc;
    }

    public RNpcCell NpcGet(string name)
    {
        for(int i =0; i<listNpcs.Count; ++i)
        {
            RNpcCell cell = listNpcs[i];
            Debuger.Log(cell.GetName());
            if (cell.GetName() == name )
            {
                return cell;
            }
        }
        return RegionAPI.NpcGet(name);
    }

    /// <summary>
    /// Only the first NPC with a matching name is destroyed and removed; with no match nothing
    /// changes.
    /// </summary>
    public void NPCRemove(string name)
    {
        Debuger.Log("StoryMgr.NPCRemove " + name);
        RNpcCell remove = null;
        for (int i = 0; i < listNpcs.Count; ++i)
        {
            RNpcCell cell = listNpcs[i];
            Debuger.Log(cell.GetName());
            if (cell.GetName() == name)
            {
                cell.Destroy();
                remove = cell;
                break;
            }
        }
        if (remove != null)
            listNpcs.Remove(remove);
    }

    /// <summary>
    /// Every tracked NPC is destroyed before the list is emptied, so none is left in the region.
    /// </summary>
    void NPCClear()
    {
        for(int i=0; i<listNpcs.Count; ++i)
        {
            RNpcCell cell = listNpcs[i];
            cell.Destroy();
        }
        listNpcs.Clear();
    }

    public void OnCellIdled(IRegionData data, Vector3 target)
    {
        // The player is matched by reference. Any NPC is matched by name against the story list,
        // so NPCs the story did not spawn never reach OnNpcMoved.
        if(data == RegionAPI.GetPlayer())
        {
            mHandler.OnPlayerMoved(target);
        }
        else if(data is RNpcCell)
        {
            RNpcCell npc = null;
            for (int i = 0; i < listNpcs.Count; ++i)
            {
                RNpcCell cell = listNpcs[i];
                Debuger.Log(cell.GetName());
                if (cell.GetName() == data.GetName())
                {
                    npc = cell;
                    break;
                }
            }

            if(npc != null)
            {
                mHandler.OnNpcMoved(npc.GetName(), target);
            }
        }
    }

    /// <summary>
    /// The other interface callbacks below either return false or do nothing; they exist only to
    /// satisfy the interfaces.
    /// </summary>
    public bool OnCellIdled(IRegionData data, IRegionData target)
    {
        return false;
    }

    public bool OnCellSelected(IRegionData data)
    {
        return false;
    }

    public void OnRegionLoaded(int mapid)
    {
    }

    public void OnRegionUnloaded()
    {
    }

    public void OnCellCreate(IRegionData data)
    {

    }

    public void OnCellDestroy(IRegionData data)
    {

    }



    public REffectCell EffectAdd(string name, string modelname, Vector3 pos, float angle)
    {
        Debuger.Log("StoryMgr.EffectAdd " + name);
        REffectCell effect = RegionAPI.EffectAdd(name, modelname, pos, Quaternion.Euler(new Vector3(0, angle, 0)));
        listEffect.Add(effect);
        return effect;
    }

    /// <summary>
    /// Same lookup as NPCRemove: the first effect whose name matches is destroyed and dropped from
    /// the list.
    /// </summary>
    public void EffectRemove(string name)
    {
        Debuger.Log("StoryMgr.EffectRemove " + name);
        REffectCell remove = null;
        for (int i = 0; i < listEffect.Count; ++i)
        {
            REffectCell cell = listEffect[i];
            Debuger.Log(cell.GetName());
            if (cell.GetName() == name)
            {
                cell.Destroy();
                remove = cell;
                break;
            }
        }
        if (remove != null)
            listEffect.Remove(remove);
    }

    /// <summary>
    /// Called from Uninit, so every effect spawned during the story is destroyed when it ends.
    /// </summary>
    void EffectClear()
    {
        for (int i = 0; i < listEffect.Count; ++i)
        {
            REffectCell cell = listEffect[i];
            cell.Destroy();
        }
        listEffect.Clear();
    }

    public void OnCellEnter(IRegionData data){}
    public void OnCellQuit(IRegionData data){}
    public void OnNavigateCancel(IRegionData data){}
}
