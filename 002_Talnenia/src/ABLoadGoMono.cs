using UnityEngine;

/// <summary>
/// Placed on a model loaded from a bundle: its skinned meshes, so hit and death effects can swap
/// their materials.
/// </summary>
public class ABLoadGoMono : MonoBehaviour
{
    public SkinnedMeshRenderer[] mSkinnedMeshRenderers;
}
