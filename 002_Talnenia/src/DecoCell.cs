/// <summary>
/// Static helpers that walk every SkinnedMeshRenderer and MeshRenderer under a root, inactive
/// children included, to attach a visibility tracker, swap shaders or toggle shadows.
/// DecoCellProperty first removes old CellSkinProperty components, then puts a single new one on
/// the first renderer found, preferring skinned meshes. The material helpers build a fresh Material
/// for each renderer and copy only the main texture from the current one.
/// </summary>
public class DecoCell
{
    public static CellSkinProperty DecoCellProperty(UnityEngine.GameObject root)
    {
        // Passing true includes inactive children, so hidden parts of the model also lose their
        // old tracker.
        UnityEngine.SkinnedMeshRenderer[] _smra = root.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>(true);
        foreach (UnityEngine.SkinnedMeshRenderer _s in _smra)
        {
            CellSkinProperty csp = _s.gameObject.GetComponent<CellSkinProperty>();
            if (csp != null)
            {
                UnityEngine.Object.DestroyImmediate(csp);
            }
        }

        UnityEngine.MeshRenderer[] _m = root.GetComponentsInChildren<UnityEngine.MeshRenderer>(true);
        foreach (UnityEngine.MeshRenderer m in _m)
        {
            CellSkinProperty csp = m.gameObject.GetComponent<CellSkinProperty>();

            if (csp != null)
            {
                UnityEngine.Object.DestroyImmediate(csp);
            }
        }

        // Old components are destroyed immediately, so GetComponent no longer finds them and the
        // first renderer receives the new one.
        foreach (UnityEngine.SkinnedMeshRenderer _s in _smra)
        {
            CellSkinProperty csp = _s.gameObject.GetComponent<CellSkinProperty>();
            if (csp == null)
            {
                return _s.gameObject.AddComponent<CellSkinProperty>();
            }
        }

        foreach (UnityEngine.MeshRenderer m in _m)
        {
            CellSkinProperty csp = m.gameObject.GetComponent<CellSkinProperty>();

            if (csp == null)
            {
                return m.gameObject.AddComponent<CellSkinProperty>();
            }
        }

        // Reached only when root has no renderer of either kind; RSyncPlayerCell.IsVisible then
        // falls back to the camera layer check alone.
        return null;
    }

    public static void ChangMaterial(UnityEngine.GameObject root, UnityEngine.Shader shader)
    {
        if (root == null)
            return;

        UnityEngine.SkinnedMeshRenderer[] _smra = root.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>(true);

        foreach (UnityEngine.SkinnedMeshRenderer _s in _smra)
        {
            // Each renderer gets a new material of its own; properties of the old material other
            // than the main texture are not carried over.
            UnityEngine.Material material = new UnityEngine.Material(shader);
            material.mainTexture = _s.renderer.material.mainTexture;
            _s.renderer.sharedMaterial = material;
        }

        UnityEngine.MeshRenderer[] _m = root.GetComponentsInChildren<UnityEngine.MeshRenderer>(true);
        foreach (UnityEngine.MeshRenderer m in _m)
        {
            UnityEngine.Material material = new UnityEngine.Material(shader);
            material.mainTexture = m.renderer.material.mainTexture;
            m.renderer.sharedMaterial = material;
        }
    }

    /// <summary>
    /// Like ChangMaterial, but it changes only renderers whose current shader name equals oldshader
    /// exactly; for example, with oldshader "iPhone/Simple", a renderer already using "iPhone/Back"
    /// is skipped and keeps its material.
    /// </summary>
    public static void RelpaceMaterial(UnityEngine.GameObject root, UnityEngine.Shader replaceshader, string oldshader)
    {
        if (root == null)
            return;

        UnityEngine.SkinnedMeshRenderer[] _smra = root.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>(true);

        foreach (UnityEngine.SkinnedMeshRenderer _s in _smra)
        {
            UnityEngine.Shader cuts = _s.renderer.material.shader;

            if (cuts.name != oldshader)
                continue;

            UnityEngine.Material material = new UnityEngine.Material(replaceshader);
            material.mainTexture = _s.renderer.material.mainTexture;
            _s.renderer.sharedMaterial = material;
        }

        UnityEngine.MeshRenderer[] _m = root.GetComponentsInChildren<UnityEngine.MeshRenderer>(true);
        foreach (UnityEngine.MeshRenderer m in _m)
        {
            UnityEngine.Shader cuts = m.renderer.material.shader;

            if (cuts.name != oldshader)
                continue;

            UnityEngine.Material material = new UnityEngine.Material(replaceshader);
            material.mainTexture = m.renderer.material.mainTexture;
            m.renderer.sharedMaterial = material;
        }
    }

    public static void EnableShadow(UnityEngine.GameObject root, bool flag)
    {
        // root must not be null here; casting and receiving shadows both follow flag, so this
        // method cannot set them separately.
        UnityEngine.SkinnedMeshRenderer[] _smra = root.GetComponentsInChildren<UnityEngine.SkinnedMeshRenderer>(true);

        foreach (UnityEngine.SkinnedMeshRenderer _s in _smra)
        {
            _s.renderer.castShadows = flag;
            _s.renderer.receiveShadows = flag;
        }

        UnityEngine.MeshRenderer[] _m = root.GetComponentsInChildren<UnityEngine.MeshRenderer>(true);
        foreach (UnityEngine.MeshRenderer m in _m)
        {
            m.renderer.castShadows = flag;
            m.renderer.receiveShadows = flag;
        }
    }
}
