/*
 * Moves this object from mFrom to mTo with an iTween value tween. InitPosition snaps the object to
 * mFrom and arms a flag, and the next OnGUI call starts the tween once. iTween then calls
 * MoveButton by name with each interpolated position.
 */
using UnityEngine;

public class LoginSwitchAnim : MonoBehaviour
{
    public Vector3 mFrom;
    public Vector3 mTo;
    public iTween.EaseType mEaseType = iTween.EaseType.easeInOutCubic;
    public float mTime = 1.0f;
    private bool bShow = false;

    public void InitPosition()
    {
        this.gameObject.transform.localPosition = mFrom;
        bShow = true;
    }

    public void UnInitPosition()
    {
        bShow = false;
    }

    void OnGUI()
    {
        if (bShow)
        {

            iTween.ValueTo(this.gameObject, iTween.Hash(
            "from", mFrom,
            "to", mTo,
            "easetype", mEaseType,
            "onupdate", "MoveButton",
            "time", mTime
            ));

            bShow = false;
        }
    }

    void MoveButton(Vector3 newCoordinates)
    {
        this.gameObject.transform.localPosition = newCoordinates;
    }

}
