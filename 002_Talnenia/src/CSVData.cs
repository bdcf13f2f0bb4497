using UnityEngine;

/// <summary>
/// Holds no state, and both methods are empty.
/// </summary>
public class CSVData : MonoBehaviour {

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
