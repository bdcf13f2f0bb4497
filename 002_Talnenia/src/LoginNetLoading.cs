/*
 * Spins a network-waiting indicator. On appear it saves the object's starting rotation, each frame
 * it lowers the Z angle by one degree, and on disappear it restores the saved rotation.
 */
using UnityEngine;

public class LoginNetLoading : BaseUI
{
    public GameObject mGoNetLoading;
    Vector3 mEulerAngles = Vector3.zero;
    private float mEulerAnglesZ;

    public LoginNetLoading()
    {
    }

    public override uint GetID()
    {
        return 589824u; //UI ID
    }

    protected override void ViewDidAppear()
    {
        mEulerAngles = mGoNetLoading.transform.localEulerAngles;
        mEulerAnglesZ = mEulerAngles.z;
    }

    protected override void ViewWillDisappear()
    {
        mGoNetLoading.transform.localEulerAngles = mEulerAngles;
        mEulerAnglesZ = 0;
    }

    void Update()
    {
        RoateNetLoading();
    }

    void RoateNetLoading()
    {
        // The step is per frame, not per second, so at 60 fps the indicator turns 60 degrees a
        // second.
        mEulerAnglesZ -= 1;
        mGoNetLoading.transform.localEulerAngles = new Vector3(mEulerAngles.x, mEulerAngles.y, mEulerAnglesZ);
    }
}
