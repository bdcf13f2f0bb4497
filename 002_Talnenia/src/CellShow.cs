/*
 * Attaches one CellSkinProperty to the first renderer under the root, inactive ones included, that
 * lacks one. Skinned meshes are tried before plain meshes, and null is returned when no renderer
 * is left without one.
 */
using UnityEngine;

public class CellShow
{
	public CellShow ()
	{
	}
	
	public static CellSkinProperty DecoCellProperty(GameObject root)
	{
		var skinnedRenderers = root.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		foreach (SkinnedMeshRenderer mesh in skinnedRenderers) {
			if(mesh.gameObject.GetComponent<CellSkinProperty>() == null)
			{
				return mesh.gameObject.AddComponent<CellSkinProperty>();
			}
		}

		var meshRenderers = root.GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer mesh in meshRenderers)
		{
			if(mesh.gameObject.GetComponent<CellSkinProperty>() == null)
			{
				return mesh.gameObject.AddComponent<CellSkinProperty>();
			}
		}
		
		return null;
	}
}
