/*
 * Sets iOSDeviceInfo.formFactor from the current screen resolution height when the object awakes,
 * choosing one of four factors by height bands at 480, 960 and 1024.
 */
using UnityEngine;

public class UIRootAdjust : MonoBehaviour
{
    public UIRootModify uiRoot;

	// Use this for initialization
	void Awake ()
    {
        //通过分辨率判断UIRoot的适配方案
        if (Screen.currentResolution.height <= 480)
        {
            // Heights up to 480 fall in this band.
            iOSDeviceInfo.formFactor = iOSDeviceInfo.FormFactor.iPhone;
        }
        else if (Screen.currentResolution.height <= 960)
        {
            // For example, a height of 768 is above 480 and at most 960, so it lands here.
            iOSDeviceInfo.formFactor = iOSDeviceInfo.FormFactor.iPad;
        }
        else if (Screen.currentResolution.height <= 1024)
        {
            iOSDeviceInfo.formFactor = iOSDeviceInfo.FormFactor.iPhone4;
        }
        else
        {
            // Any height above 1024 falls in this branch.
            iOSDeviceInfo.formFactor = iOSDeviceInfo.FormFactor.IPhone5;
        }

        // In the Windows or macOS editor the method returns here, after the form factor has been
        // set.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            return;
        }
	}
	
}
