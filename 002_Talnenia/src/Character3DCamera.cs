/*
 * Forwards the camera's post-render callback to the assigned controller, if any.
 */
using UnityEngine;

public class Character3DCamera : MonoBehaviour
{
    public Character3DController mController;

    void OnPostRender()
    {
        if (mController != null)
        {
            mController.OnPostRender();
        }
    }

}
