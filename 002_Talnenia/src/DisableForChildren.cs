/*
 * On Start, deactivates every active descendant GameObject; GetComponentsInChildren also returns
 * this object, so it is skipped.
 */
using UnityEngine;

public class DisableForChildren : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Transform[] ts = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform transform in ts)
		{
			if (transform.gameObject == this.gameObject)
			{
				continue;
			}
			transform.gameObject.SetActive(false);
		}
	}
}
