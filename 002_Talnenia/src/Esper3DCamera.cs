/*
 * Forwards the camera's post-render callback to the assigned Esper3DController, and does nothing
 * while no controller is assigned.
 */
using UnityEngine;
using CommonUI.Editor.UI;
using CommonUI.UI;
using CommonUI.Display;
using CommonUI.Action;
using CommonUI.Gemo;
using CommonUI_Unity3D.Impl;

public class Esper3DCamera : MonoBehaviour
{
    public Esper3DController mController;

    void OnPostRender()
    {
        if (mController != null)
        {
            mController.OnPostRender();
        }
    }
}
