/*
 * Turns parameterless messages into events. BattleStoryCamera names these methods as oncomplete
 * handlers of its tweens, and the events forward to its own callbacks.
 */
using UnityEngine;

public class CameraCallBack : MonoBehaviour
{
    public delegate void MoveCall();
    public event MoveCall Move = null;

    public delegate void ZoomCall();
    public event ZoomCall Zoom = null;

    public delegate void LookCall();
    public event LookCall Look = null;

    public delegate void ShakeCall();
    public event ShakeCall Shake = null;

    public void MoveCallBack()
    {
        if (Move != null)
        {
            Move();
        }
    }

    public void ZoomCallBack()
    {
        if (Zoom != null)
        {
            Zoom();
        }
    }

    public void LookCallBack()
    {
        if (Look != null)
        {
            Look();
        }
    }

    public void ShakeCallBack()
    {
        if (Shake != null)
        {
            Shake();
        }
    }

    /// <summary>
    /// Drops all subscribers, so the component stops calling back into the camera.
    /// </summary>
    public void Clear()
    {
        Move = null;
        Zoom = null;
        Look = null;
        Shake = null;
    }
}
