/*
 * Attaches named effect objects to bones of a riding model. UpdateBones records the object and
 * every active child transform as a BoneCell. UpdateEffect looks up the effect's entries through
 * PetEffectMgr and matches each entry to a bone by name. It then requests that entry's resource,
 * and UpdateEffectDone parents the loaded object only if the request is still current. An empty
 * effect name removes every attached effect. Once bDestroyed is set on destroy, both methods drop
 * their work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class RidingEffect : MFMonoBehaviour {
  public PetEffectMgr.PetEffect[] mPetEffect;
  private string mEffect = string.Empty;

  private bool bDestroyed = false;

  // Use this for initialization
  protected override void MFStart() {
    base.MFStart();
  }

  protected override void MFOnDestroy() {
    base.MFOnDestroy();
    bDestroyed = true;
  }

  public BoneCell[] mBones;

  public void UpdateEffect(string effect) {
    if (bDestroyed) {
      return;
    }

    // Bones are collected lazily on the first call; later hierarchy changes are seen only if
    // UpdateBones is called again.
    if (mBones == null) {
      UpdateBones();
    }

    if (effect == mEffect) {
      return;
    }

    if (mBones == null) {
      return;
    }

    // The name is stored before the lookup, so if the lookup finds no entries, repeating the same
    // name still returns early above.
    mEffect = effect;
    
    if (string.IsNullOrEmpty(mEffect)) {
      for (int i = 0; i < mBones.Length; ++i) {
        mBones[i].effectname = string.Empty;
        if (mBones[i].effectobj != null) {
          MonoBehaviour.Destroy(mBones[i].effectobj);
          mBones[i].effectobj = null;
        }
      }
    } else {
      List<PetEffectMgr.PetEffect> effects = PetEffectMgr.GetPetEffect(effect);
      if (effects.Count == 0) {
        return;
      }

      mPetEffect = effects.ToArray();

      for (int u = 0; u < effects.Count; ++u) {
        bool bBoneExist = false;
        for (int i = 0; i < mBones.Length; ++i) {

          // Any bone with the matching name counts as found, even one that already shows this
          // effect.
          if (mBones[i].bone.name == mPetEffect[u].parent) {
            bBoneExist = true;
          }

          // Writing effectname before loading marks the pending request. The loop stops at the
          // first matching bone that needed a change.
          if (mBones[i].bone.name == mPetEffect[u].parent && mBones[i].effectname != mPetEffect[u].effect) {
            mBones[i].effectname = mPetEffect[u].effect;
            // Copies keep this iteration's values for the asynchronous callback.
            int bone = i;
            string effectname = mPetEffect[u].effect;
            RegionAPI.GetRegionRes().GetRidinEffectRes(effectname, loaded => UpdateEffectDone(loaded, bone, effectname));
            break;
          }
        }
        if (!bBoneExist) {
          Debuger.Log("RidingEffect.UpdateEffect Bone:" + mPetEffect[u].parent + " Can't Find ");
        }
      }
    }

  }



  /// <summary>
  /// The loaded object goes to the bone it was requested for, if that bone still wants this effect.
  /// Any effect already on that bone is destroyed first; otherwise the loaded object is destroyed.
  /// </summary>
  private void UpdateEffectDone(UnityEngine.Object obj, int bone, string effectname) {
    if (obj == null) return;
    // Drops stale loads: if a bone asks for "A" and then "B", the "A" object arrives while
    // effectname is already "B" and is destroyed.
    if (bDestroyed || mBones[bone].effectname != effectname) {
      GameObject.Destroy(obj);
      return;
    }
    GameObject gameObj = (GameObject)obj;
    if (mBones[bone].bone == null) {
      Debuger.LogError("RidingEffect.UpdateEffectDone mBones[j].bone is " + mBones[bone].bone);
      GameObject.Destroy(gameObj);
      return;
    }
    if (mBones[bone].effectobj != null) {
      GameObject.Destroy(mBones[bone].effectobj);
    }
    mBones[bone].effectobj = gameObj;
    gameObj.transform.parent = mBones[bone].bone.transform;
    gameObj.transform.position = mBones[bone].bone.transform.position;
    gameObj.transform.localRotation = mBones[bone].bone.transform.localRotation;
    // Every child of the effect takes the bone's layer, so it is drawn with the same layer masks
    // as the model.
    foreach (Transform transform in gameObj.GetComponentsInChildren<Transform>()) {
      transform.gameObject.layer = mBones[bone].bone.transform.gameObject.layer;
    }
  }


  public void UpdateBones() {

    System.Collections.ArrayList siblings = new System.Collections.ArrayList();
    // Includes the object itself, so the root can also host an effect.
    Transform[] transformArray = gameObject.GetComponentsInChildren<Transform>();
    foreach (Transform transform in transformArray) {
      siblings.Add(transform.gameObject);
    }

    if (siblings.Count == 0) {
      return;
    }

    // The new array replaces the old one, dropping references to effect objects attached earlier
    // without destroying them.
    mBones = new BoneCell[siblings.Count];
    for (int i = 0; i < siblings.Count; ++i) {
      mBones[i] = new BoneCell();
      mBones[i].bone = (GameObject)siblings[i];
    }

    siblings.Clear(); siblings = null;
  }
}
