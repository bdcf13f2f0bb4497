/*
 * Pairs a name with a model object whose visibility UpdateActive switches, ignoring a null model.
 */
using UnityEngine;

public class ItemPick : MonoBehaviour
{
	public GameObject PickObj;//特效显现模型，在（Rescource/ItemPick）预制路径下
	public string PickName;
	
	public void UpdateActive(bool active)
	{
		if(PickObj!=null)
		{
			PickObj.SetActive(active);
		}
	}
}
