/// <summary>
/// Region Map Mono.
/// </summary>
using UnityEngine;

public class RegionMapMono : MonoBehaviour
{
    /// <summary>
    /// Animation.
    /// </summary>
    public Animation[] mAnimations;
    /// <summary>
    /// MeshRenderers.
    /// </summary>
    public MeshRenderer[] mMeshRenderers;
    /// <summary>
    /// SkinnedMeshRenderers.
    /// </summary>
    public SkinnedMeshRenderer[] mSkinnedMeshRenderers;
    /// <summary>
    /// TrailRenderers.
    /// </summary>
    public TrailRenderer[] mTrailRenderers;
    /// <summary>
    /// ParticleSystems.
    /// </summary>
    public ParticleSystem[] mParticleSystems;

    /// <summary>
    /// Filled only by GetString, with distinct values in first-seen order, and cleared in
    /// OnDestroy.
    /// </summary>
    public string[] mShader;

    /// <summary>
    /// The arrays stay null until this runs, and every Enable method below indexes them directly,
    /// so those calls need Start first. GetComponentsInChildren without its includeInactive flag
    /// collects from this object and its active descendants only. The two saved options then set
    /// the starting animation and particle state.
    /// </summary>
    void Start()
    {
        mAnimations = gameObject.GetComponentsInChildren<Animation>();
        mMeshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        mSkinnedMeshRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        mTrailRenderers = gameObject.GetComponentsInChildren<TrailRenderer>();
        mParticleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();

        EnableAnimation(OptionsSystem.Option.Region_Animation_Toogle);
        EnableParticleSystems(OptionsSystem.Option.Region_Particle_Toogle);
    }

    /// <summary>
    /// Removes duplicates with a linear IndexOf per element, keeping first occurrences: ["a", "b",
    /// "a"] gives ["a", "b"]. The result replaces mShader and that same array is returned.
    /// </summary>
    private string[] GetString(string[] values)
    {
        System.Collections.Generic.List<string> temp = new System.Collections.Generic.List<string>();
        for (int i = 0; i < values.Length; i++)
        {
            if (temp.IndexOf(values[i]) == -1)
                temp.Add(values[i]);
        }

        mShader = new string[temp.Count];
        int j = 0;
        foreach (string a in temp)
        {
            mShader[j] = a;
            j++;
        }

        return mShader;
    }

    #region
    /// <summary>
    /// Clears every slot and then every field so the arrays stop holding component references;
    /// arrays that Start never filled are passed over by the null checks.
    /// </summary>
    void OnDestroy()
    {
        if (mMeshRenderers != null)
        {
            for (int i = 0; i < mMeshRenderers.Length; i++)
                mMeshRenderers[i] = null;
        }
        if (mSkinnedMeshRenderers != null)
        {
            for (int i = 0; i < mSkinnedMeshRenderers.Length; i++)
                mSkinnedMeshRenderers[i] = null;
        }
        if (mTrailRenderers != null)
        {
            for (int i = 0; i < mTrailRenderers.Length; i++)
                mTrailRenderers[i] = null;
        }
        if (mParticleSystems != null)
        {
            for (int i = 0; i < mParticleSystems.Length; i++)
                mParticleSystems[i] = null;
        }
        if (mAnimations != null)
        {
            for (int i = 0; i < mAnimations.Length; i++)
                mAnimations[i] = null;
        }

        if (mShader != null)
        {
            for (int i = 0; i < mShader.Length; i++)
                mShader[i] = null;
        }
        mMeshRenderers = null;
        mSkinnedMeshRenderers = null;
        mTrailRenderers = null;
        mParticleSystems = null;
        mAnimations = null;
        mShader = null;
    }
    #endregion
    #region Renderers
    /// <summary>
    /// Enables the animation.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableAnimation(bool enable)
    {
        for (int i = 0; i < mAnimations.Length; i++)
        {
            // playAutomatically is set together with enabled, so a disabled Animation also stops
            // auto-playing its default clip when it starts.
            mAnimations[i].enabled = enable;
            mAnimations[i].playAutomatically = enable;
        }
    }

    /// <summary>
    /// Enables the mesh renderers.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableMeshRenderers(bool enable)
    {
        for (int i = 0; i < mMeshRenderers.Length; i++)
        {
            mMeshRenderers[i].enabled = enable;
        }
    }

    /// <summary>
    /// Enables the skinned mesh renderers.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableSkinnedMeshRenderers(bool enable)
    {
        for (int i = 0; i < mSkinnedMeshRenderers.Length; i++)
        {
            mSkinnedMeshRenderers[i].enabled = enable;
        }
    }

    /// <summary>
    /// Enables the trail renderers.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableTrailRenderers(bool enable)
    {
        for (int i = 0; i < mTrailRenderers.Length; i++)
        {
            mTrailRenderers[i].enabled = enable;
        }
    }

    /// <summary>
    /// Enables the particle systems.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableParticleSystems(bool enable)
    {
        for (int i = 0; i < mParticleSystems.Length; i++)
        {
            // Particle systems are switched by Stop and Play rather than an enabled flag; Play
            // also starts a system that was not playing.
            if (enable == false)
                mParticleSystems[i].Stop();
            else
                mParticleSystems[i].Play();
        }
    }

    /// <summary>
    /// Enables the fog.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void EnableFog(bool enable)
    {
        // Writes the global RenderSettings, so the change applies to the whole active scene, not
        // only to this object's children.
        RenderSettings.fog = enable;
    }
    #endregion

    /// <summary>
    /// Enables the shader.
    /// </summary>
    /// <param name="key">Key.</param>
    public void EnableShader(string key)
    {
        // Deactivates the GameObject of every mesh, skinned or trail renderer that has at least
        // one material whose shader name begins with key, and nothing in this class activates it
        // again. Example: key "Unlit" hides a renderer whose shader is "Unlit/Texture". Reading
        // materials yields the renderer's own material instances.
        for (int i = 0; i < mMeshRenderers.Length; i++)
        {
            for (int j = 0; j < mMeshRenderers[i].materials.Length; j++)
            {
                if (mMeshRenderers[i].materials[j].shader.name.StartsWith(key))
                {
                    // Deactivation also hides the object's children; the inner loop keeps checking
                    // the remaining materials after a match.
                    mMeshRenderers[i].gameObject.SetActive(false);
                }
            }
        }

        for (int i = 0; i < mSkinnedMeshRenderers.Length; i++)
        {
            for (int j = 0; j < mSkinnedMeshRenderers[i].materials.Length; j++)
            {
                if (mSkinnedMeshRenderers[i].materials[j].shader.name.StartsWith(key))
                {
                    mSkinnedMeshRenderers[i].gameObject.SetActive(false);
                }
            }
        }

        for (int i = 0; i < mTrailRenderers.Length; i++)
        {
            for (int j = 0; j < mTrailRenderers[i].materials.Length; j++)
            {
                if (mTrailRenderers[i].materials[j].shader.name.StartsWith(key))
                {
                    mTrailRenderers[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
