/*
 * Turns the assigned LoginFingerGesture component on or off, which enables or disables drag-based
 * role selection.
 */
using UnityEngine;

public class LoginFGSwitch : MonoBehaviour {

    public LoginFingerGesture mLoginFingerGesture;

	void Start () {	
	}
	
	void Update () {
	}

    void OnDestroy()
    {
        mLoginFingerGesture = null;
    }

    public void EnableFG()
    {
        mLoginFingerGesture.enabled = true;
    }

    public void DisEnableFG()
    {
        mLoginFingerGesture.enabled = false;
    }
}
