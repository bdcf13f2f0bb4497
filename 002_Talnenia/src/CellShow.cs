using UnityEngine;

public class CellShow
{
	public CellShow ()
	{
	}
	
	/// <summary>
	/// Adds the property to the first renderer that does not have one yet, trying skinned meshes
	/// before plain meshes; returns null if every renderer already has one.
	/// </summary>
	public static CellSkinProperty DecoCellProperty(GameObject root)
	{
		var list1 = root.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		foreach (SkinnedMeshRenderer mesh in list1) {
			if(mesh.gameObject.GetComponent<CellSkinProperty>() == null)
			{
				return mesh.gameObject.AddComponent<CellSkinProperty>();
			}
		}

		var list2 = root.GetComponentsInChildren<MeshRenderer>(true);
		foreach (MeshRenderer mesh in list2)
		{
			if(mesh.gameObject.GetComponent<CellSkinProperty>() == null)
			{
				return mesh.gameObject.AddComponent<CellSkinProperty>();
			}
		}
		
		return null;
	}
}
