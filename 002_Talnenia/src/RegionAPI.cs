/*
 * Static access point to the one RegionMapMgr held in mMapMgr, plus two static handler lists. Each
 * method first checks that the manager and the sub-module it needs exist, then delegates to it.
 * When they are missing it returns null, false or -1, or does nothing, so callers can use these
 * methods while no region is loaded. The navigation methods act only when the destination is an
 * RNpcCell. They route to that cell's dialog cell and close the main-city HUD toggle when routing
 * succeeds. Two scene checks compare GameLogic.CurrentScene with a single value each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonUI.Editor.UI;

public class RegionAPI {
  /// <summary>
  /// Assigned outside this class; null means no region map is available, and every accessor below
  /// checks it.
  /// </summary>
  public static RegionMapMgr mMapMgr = null;

  /// <summary>
  /// Both handler lists are changed only through the Add and Remove methods here. Adding a handler
  /// already present is ignored, and removing one that is absent changes nothing.
  /// </summary>
  public static List<IRegionHandler> regionlist = new List<IRegionHandler>();

  public static List<IRegionCellHandler> regioncelllist = new List<IRegionCellHandler>();

  public static RegionInput GetRegionInput() {
    if (mMapMgr == null || mMapMgr.mRRegionInput == null) {
      return null;
    }
    return mMapMgr.mRRegionInput.GetRegionInputHandler();
  }

  /// <summary>
  /// Also returns null while the region player reports it is not prepared. PlayerMove's
  /// cancelNavigate reads mRRegionPlayer directly and skips this check.
  /// </summary>
  public static RPlayerCell GetPlayer() {
    if (mMapMgr == null || mMapMgr.mRRegionPlayer == null) {
      return null;
    }
    if (!mMapMgr.mRRegionPlayer.IsPrepared()) {
      return null;
    }

    return mMapMgr.mRRegionPlayer.GetPlayer();
  }

  /// <summary>
  /// The decision, including how mindistance is used, belongs to the navigate module; without it
  /// the answer is false.
  /// </summary>
  public static bool IsNavigate(IRegionData begin, IRegionData end, float mindistance) {
    if (mMapMgr == null || mMapMgr.mRRegionNavigate == null) {
      return false;
    }
    return mMapMgr.mRRegionNavigate.IsNeedNavigate(begin, end, mindistance);
  }

  /// <summary>
  /// The route goes to the NPC's dialog cell, not to the NPC cell itself, with NaviType.Navigate.
  /// Any other destination type returns false without navigating.
  /// </summary>
  public static bool Navigate(IRegionData begin, IRegionData end, IRegionCellHandler sys) {
    //处理导航
    if (mMapMgr == null || mMapMgr.mRRegionNavigate == null) {
      return false;
    }
    if (end is RNpcCell) {
      RNpcCell rNpcCell = (RNpcCell)end;
      bool baseState = mMapMgr.mRRegionNavigate.NavigateTo(begin, rNpcCell.GetDlgCell(), NaviType.Navigate, sys);
      //自动寻径成功关闭菜单
      if (baseState)
        MFUIMainCityHUD.Instance.CloseToggle();
      return baseState;
    }
    return false;
  }

  /// <summary>
  /// Same routing as Navigate but with NaviType.Dlg, and a null begin or end is rejected first.
  /// </summary>
  public static bool NavigateDlg(IRegionData begin, IRegionData end, IRegionCellHandler sys) {
    //处理导航
    if (mMapMgr == null || mMapMgr.mRRegionNavigate == null) {
      return false;
    }
    if (begin == null || end == null) {
      return false;
    }
    if (end is RNpcCell || end is RNpcCell) {
      RNpcCell rNpcCell = (RNpcCell)end;
      bool baseState = mMapMgr.mRRegionNavigate.NavigateTo(begin, rNpcCell.GetDlgCell(), NaviType.Dlg, sys);
      //自动寻径成功关闭菜单
      if (baseState)
        MFUIMainCityHUD.Instance.CloseToggle();
      return baseState;
    }
    return false;
  }

  /// <summary>
  /// The guard checks mRRegionNavigate, but the call goes to mMapMgr.NavigateStop, so stopping also
  /// needs the navigate module to be present.
  /// </summary>
  public static void NavigateStop(IRegionData begin)  {
    if (mMapMgr == null || mMapMgr.mRRegionNavigate == null)
    {
      return;
    }
    mMapMgr.NavigateStop(begin);
  }

  public static void AddHandler(IRegionHandler handler) {
    if (regionlist.Contains(handler)) {
      return;
    }
    regionlist.Add(handler);
  }

  public static void RemoveHandler(IRegionHandler handler) {
    regionlist.Remove(handler);
  }

  public static void AddCellHandler(IRegionCellHandler handler) {
    if (regioncelllist.Contains(handler)) {
      return;
    }
    regioncelllist.Add(handler);
  }

  public static void RemoveCellHandler(IRegionCellHandler handler) {
    regioncelllist.Remove(handler);
  }

  /// <summary>
  /// The sub-module builds the NPC from the given name, model name, position and rotation. Null
  /// means no NPC module.
  /// </summary>
  public static RNpcCell NPCAdd(string name, string modelname, Vector3 pos, Quaternion qua) {
    if (mMapMgr == null || mMapMgr.mRRegionNpc == null) {
      return null;
    }
    return mMapMgr.mRRegionNpc.AddNPC(name, modelname, pos, qua);
  }

  public static RNpcCell NpcGet(string name) {
    if (mMapMgr == null || mMapMgr.mRRegionNpc == null) {
      return null;
    }
    return mMapMgr.mRRegionNpc.GetNpc(name);
  }

  /// <summary>
  /// NPCs are looked up first and gateways second, so when an NPC and a gateway share an id the NPC
  /// wins. Gateways come back typed as RNpcCell.
  /// </summary>
  public static RNpcCell NpcGet(int id) {
    if (mMapMgr == null || mMapMgr.mRRegionNpc == null) {
      return null;
    }
    RNpcCell npcCell = null;
    npcCell = mMapMgr.mRRegionNpc.GetNpc(id);
    if (npcCell != null) {
      return npcCell;
    }
    npcCell = mMapMgr.mRRegionGateway.GetGateway(id);
    if (npcCell != null) {
      return npcCell;
    }

    return null;
  }

  /// <summary>
  /// Null when the effect module is missing; otherwise the created effect cell.
  /// </summary>
  public static REffectCell EffectAdd(string name, string modelname, Vector3 pos, Quaternion qua) {
    if (mMapMgr == null || mMapMgr.mRRegionEffect == null) {
      return null;
    }
    return mMapMgr.mRRegionEffect.AddEffect(name, modelname, pos, qua);
  }
  /// <summary>
  /// The destroy flag is passed through unchanged to the effect module.
  /// </summary>
  public static void SpawnEffect(string name,bool bEndDestory)
  {
      if (mMapMgr == null || mMapMgr.mRRegionEffect == null) {
        return;
      }
      mMapMgr.mRRegionEffect.SpawnEffect(name,bEndDestory);
  }

  /// <summary>
  /// Does nothing without a sound module, so a sound requested before the region loads is dropped
  /// rather than queued.
  /// </summary>
  public static void SoundPlay(string name) {
    if (mMapMgr == null || mMapMgr.mRRegionSound == null) {
        return;
    }

    mMapMgr.mRRegionSound.PlaySound(name);
  }

  public static void StopSound() {
    if (mMapMgr == null || mMapMgr.mRRegionSound == null) {
        return;
    }

    mMapMgr.mRRegionSound.StopSound();
  }

  public static void EnableSound() {
    if (mMapMgr == null) {
      return;
    }
  }

  public static void EnableMusic() {
    if (mMapMgr == null) {
      return;
    }
  }

  /// <summary>
  /// Weather changes are dropped while no weather module exists.
  /// </summary>
  public static void WeatherSet(WeatherType type) {
    if (mMapMgr == null || mMapMgr.mRRegionWeather == null) {
      return;
    }
    mMapMgr.mRRegionWeather.WeatherSet(type);
  }

  /// <summary>
  /// The focus, unfocus and sync methods share one guard on mRFeatureCamera. Each call does nothing
  /// while that camera is missing.
  /// </summary>
  public static void FeatureCameraFocus(UnityEngine.GameObject obj, UECanvas canvas, float size) {
    if (mMapMgr == null || mMapMgr.mRFeatureCamera == null) {
      return;
    }
    mMapMgr.mRFeatureCamera.FeatureCameraFocus(obj, canvas, size);
  }

  public static void FeatureCameraUnFocus() {
    if (mMapMgr == null || mMapMgr.mRFeatureCamera == null) {
      return;
    }
    mMapMgr.mRFeatureCamera.FeatureCameraUnFocus();
  }

  public static void SyncFeatureCamera() {
    if (mMapMgr == null || mMapMgr.mRFeatureCamera == null) {
      return;
    }
    mMapMgr.mRFeatureCamera.SyncFeatureCamera();
  }

  public static UnityEngine.Camera GetFeatureCamera() {
    if (mMapMgr == null || mMapMgr.mRFeatureCamera == null) {
      return null;
    }

    return mMapMgr.mRFeatureCamera.GetFeatureCamera();
  }

  public static RegionCamera GetRegionCamera() {
    if (mMapMgr == null || mMapMgr.mRRegionCamera == null) {
      return null;
    }

    return mMapMgr.mRRegionCamera.GetRegionCamera();
  }

  /// <summary>
  /// False means either no camera module or a refusal from Open. The callback is what DlgClose
  /// later passes to Close.
  /// </summary>
  public static bool DlgOpen(IRegionData begin, IRegionData end, CameraDlgCallBack call) {
    if (mMapMgr == null || mMapMgr.mRRegionCamera == null) {
      return false;
    }
    return mMapMgr.mRRegionCamera.Open(begin, end, call);
  }

  public static void DlgClose(CameraDlgCallBack call) {
    if (mMapMgr == null || mMapMgr.mRRegionCamera == null) {
      return;
    }
    mMapMgr.mRRegionCamera.Close(call);
  }

  /// <summary>
  /// RidingEffect requests its bone effect resources through this container.
  /// </summary>
  public static RegionResContainer GetRegionRes() {
    if (mMapMgr == null) {
      return null;
    }
    return mMapMgr.RegionRes;
  }

  /// <summary>
  /// IsRegion and IsBattle each test one scene value, so in any other scene both return false.
  /// </summary>
  public static bool IsRegion() {
    if (GameLogic.CurrentScene == ESCENE.Region) {
      return true;
    }
    return false;
  }

  public static bool IsBattle() {
    if (GameLogic.CurrentScene == ESCENE.Stage) {
      return true;
    }
    return false;
  }

  // 获取物体交互管理器
  public static RegionEventMgr GetEventMgr() {
    if (mMapMgr == null || mMapMgr.mRRegionEvent == null) {
      return null;
    }

    return mMapMgr.mRRegionEvent.GetRegionEventMgr();
  }

  /// <summary>
  /// -1 means no region map is loaded; other values come from the map module.
  /// </summary>
  public static int GetNextNpcIdFor(int npcid) {
    if (mMapMgr == null || mMapMgr.mRRegionMap == null)
    {
      return -1;
    }

    return mMapMgr.mRRegionMap.GetNextNpcIdFor(npcid);
  }  
}
