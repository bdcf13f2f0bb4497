/*
 * Stands in for the scene itself among the region's IRegionData objects, so most interface members
 * return fixed values: a null root, ID -1 and always visible. SceneLoad goes straight to
 * SceneLoadDone, which applies the music and sound options, saves the options once after the first
 * login, and then tells the manager that entering is done. If a scene bundle is held, Setting also
 * turns the colliders under its navigation object into triggers on layer 13. Destroy disposes that
 * bundle and destroys the low, mid and high objects and the root.
 */
using UnityEngine;

public class RSceneData : IRegionData
{
    protected GameObject root;
    protected SceneCsvCell mRegionData;
    protected RegionMapMgr mMgr;
    protected ABDataScene dataScene;
    RegionMapMono mRegionMapMono;
    AudioSource audioBgm;
    GameObject low;
    GameObject mid;
    GameObject high;
    SceneCsvCell cell;
    SceneManagerBgm bgSound;
	public RSceneData(RegionMapMgr mgr)
	{
        mMgr = mgr;
		// A root object is created even though GetRoot returns null; Destroy removes it.
		root = new GameObject("RSceneData");
	}
    
    public void Destroy()
    {
        // The bundle is disposed before the scene objects are destroyed.
        if (dataScene != null)
        {
            dataScene.Dispose();
        }
        dataScene = null;
        if (bgSound != null)
        {
            bgSound = null;
        }
        if (low != null)
        {
            GameObject.Destroy(low);
            low = null;
        }
        if (mid != null)
        {
            GameObject.Destroy(mid);
            mid = null;
        }
        if (high != null)
        {
            GameObject.Destroy(high);
            high = null;
        }
        if (root != null)
        {
            GameObject.Destroy(root);
        }
        root = null;
        bgSound = null;
    }

    public IRegionData GetDlgCell()
    {
        return null;
    }

    public float GetHeight()
    {
        return 10.0f;
    }

    public long GetID()
    {
        return -1;
    }

    public string GetName()
    {
        return "RegionData";
    }

    public string GetRichName()
    {
        return "RegionData";
    }

    public GameObject GetRoot()
    {
        return null;
    }

    public float GetSize()
    {
        return 100;
    }

    public bool IsVisible()
    {
        return true;
    }

    public bool PlayAnimation(string name)
    {
        return false;
    }

    public void PlayBehavior(RBehaivor rb)
    {
    }

    public int Sexy()
    {
        return -1;
    }

    public void Sound()
    {
    }
    
    /// <summary>
    /// EnterDone is called once, in SceneLoadDone.
    /// </summary>
    public void SceneLoad(SceneCsvCell RegionData)
    {
        SceneLoadDone();
    }

    private void SceneLoadDone()
    {
        Setting();
        mMgr.EnterDone();
    }

    public void Setting()
    {
        //bg Music
        bgSound = GameObject.FindObjectOfType<SceneManagerBgm>();
        if (bgSound != null)
        {
            // Music is muted when the music option is off; nothing happens if the scene has no
            // SceneManagerBgm.
            bgSound.Mute(!OptionsSystem.Option.Music);
        }
        RegionMapMgr.EnableSoundEffect(OptionsSystem.Option.Sound, OptionsSystem.Option.IsFirstLogin);

        // The first-login flag is cleared and saved, so this branch runs only until the saved
        // options record it.
        if (OptionsSystem.Option.IsFirstLogin)
        {
            OptionsSystem.Option.IsFirstLogin = false;
            OptionsSystem op = GameSystem.GetGameSystem<OptionsSystem>();
            if (op != null)
            {
                op.Save(OptionsSystem.Option, true, false);
            }
        }
        // Without a loaded bundle, the collider pass is skipped.
        if (dataScene == null)
        {
            return;
        }

        //trigger
        Collider[] colliders = dataScene.nav.GetComponentsInChildren<Collider>();
        // GetComponentsInChildren without true returns only active colliders; each becomes a
        // trigger on layer 13 and reports overlaps instead of blocking movement.
        for (int i = 0; i < colliders.Length; ++i)
        {
            colliders[i].gameObject.layer = 13;
            colliders[i].isTrigger = true;
        }

    }
}
