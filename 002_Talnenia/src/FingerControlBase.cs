using UnityEngine;

/// <summary>
/// Base of the touch and keyboard input of a scene (login, region, battle). Pointer events come in
/// through PointerDown/PointerMove/PointerUp (one finger, index 0) and are turned into the
/// FingerGestures_* calls: down, up, tap (a short press that did not move), double tap, drag
/// begin/move/end and swipe (a fast drag). Update turns the arrow keys into Up/Down/Left/Right and
/// passes each key to KeyDown. Subclasses override the calls they need; picking helpers cast rays
/// from currentCamera.
/// </summary>
public class FingerControlBase : MonoBehaviour
{
    /// <summary>Pixels a finger must move before a press becomes a drag.</summary>
    public const float DRAG_THRESHOLD = 8f;
    /// <summary>Longest press, in seconds, that still counts as a tap.</summary>
    public const float TAP_TIME = 0.3f;
    /// <summary>Longest gap, in seconds, between two taps of a double tap.</summary>
    public const float DOUBLE_TAP_TIME = 0.3f;
    /// <summary>Speed, in pixels a second, above which a drag's end is a swipe.</summary>
    public const float SWIPE_SPEED = 1000f;
    /// <summary>Layer of the UI objects (NGUI).</summary>
    public const int UI_LAYER = 31;

    private static readonly KeyCode[] m_WatchedKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Space, KeyCode.Escape };

    /// <summary>Camera the picking rays are cast from.</summary>
    public Camera currentCamera;

    private bool m_Down = false;
    private bool m_Dragging = false;
    private Vector2 m_StartPos;
    private Vector2 m_LastPos;
    private float m_DownTime;
    private float m_LastTapTime = -10f;

    /// <summary>
    /// Polls the keys: arrows call Up/Down/Left/Right, and every watched key calls KeyDown.
    /// </summary>
    public virtual void Update()
    {
        foreach (KeyCode kc in m_WatchedKeys)
        {
            if (Input.GetKeyDown(kc))
            {
                KeyDown(kc);
                switch (kc)
                {
                    case KeyCode.UpArrow:
                        Up();
                        break;
                    case KeyCode.DownArrow:
                        Down();
                        break;
                    case KeyCode.LeftArrow:
                        Left();
                        break;
                    case KeyCode.RightArrow:
                        Right();
                        break;
                }
            }
        }
    }

    /// <summary>A finger touched the screen at pos.</summary>
    public void PointerDown(Vector2 pos)
    {
        m_Down = true;
        m_Dragging = false;
        m_StartPos = pos;
        m_LastPos = pos;
        m_DownTime = Time.realtimeSinceStartup;
        OnBeginCallBack();
        FingerGestures_OnFingerDown(0, pos);
    }

    /// <summary>The finger moved to pos.</summary>
    public void PointerMove(Vector2 pos)
    {
        if (!m_Down)
        {
            return;
        }
        if (!m_Dragging)
        {
            if ((pos - m_StartPos).magnitude < DRAG_THRESHOLD)
            {
                OnStationaryCallBack();
                return;
            }
            m_Dragging = true;
            FingerGestures_OnFingerDragBegin(0, pos, m_StartPos);
        }
        FingerGestures_OnFingerDragMove(0, pos, pos - m_LastPos);
        m_LastPos = pos;
    }

    /// <summary>The finger left the screen at pos.</summary>
    public void PointerUp(Vector2 pos)
    {
        if (!m_Down)
        {
            return;
        }
        m_Down = false;
        float now = Time.realtimeSinceStartup;
        float held = now - m_DownTime;
        FingerGestures_OnFingerUp(0, pos, held);
        if (m_Dragging)
        {
            FingerGestures_OnFingerDragEnd(0, pos);
            Vector2 move = pos - m_StartPos;
            float speed = held > 0f ? move.magnitude / held : 0f;
            if (speed >= SWIPE_SPEED)
            {
                FingerGestures_OnFingerSwipe(0, m_StartPos, ToDirection(move), speed);
            }
            return;
        }
        if (held <= TAP_TIME)
        {
            OnClickCallBack();
            if (now - m_LastTapTime <= DOUBLE_TAP_TIME)
            {
                FingerGestures_OnFingerDoubleTap(0, pos);
                m_LastTapTime = -10f;
            }
            else
            {
                FingerGestures_OnFingerTap(0, pos);
                m_LastTapTime = now;
            }
        }
    }

    /// <summary>
    /// Main direction of a move: the larger of its horizontal and vertical parts.
    /// </summary>
    public static FingerGestures.SwipeDirection ToDirection(Vector2 move)
    {
        if (move.x == 0f && move.y == 0f)
        {
            return FingerGestures.SwipeDirection.None;
        }
        if (Mathf.Abs(move.x) >= Mathf.Abs(move.y))
        {
            return move.x > 0f ? FingerGestures.SwipeDirection.Right : FingerGestures.SwipeDirection.Left;
        }
        return move.y > 0f ? FingerGestures.SwipeDirection.Up : FingerGestures.SwipeDirection.Down;
    }

    /// <summary>
    /// True when the pointer is over a UI object (a ray from the UI camera hits the UI layer).
    /// </summary>
    public virtual bool IsUILayer()
    {
        Camera uiCamera = UICamera.currentCamera;
        if (uiCamera == null)
        {
            return false;
        }
        RaycastHit hit;
        Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
        return Physics.Raycast(ray, out hit, float.MaxValue, 1 << UI_LAYER);
    }

    /// <summary>
    /// True when pos lies on the screen.
    /// </summary>
    public bool IsInScreen(Vector2 pos)
    {
        return pos.x >= 0f && pos.y >= 0f && pos.x <= Screen.width && pos.y <= Screen.height;
    }

    /// <summary>
    /// The object under the screen position, or null (also without a camera).
    /// </summary>
    public GameObject PickObject(Vector2 screenPos)
    {
        if (currentCamera == null)
        {
            return null;
        }
        RaycastHit hit;
        Ray ray = currentCamera.ScreenPointToRay((Vector3)screenPos);
        if (Physics.Raycast(ray, out hit, float.MaxValue, ~(1 << UI_LAYER)))
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// The world point under the screen position, or Vector3.zero when nothing is hit.
    /// </summary>
    public Vector3 PickObjectPos(Vector2 screenPos)
    {
        if (currentCamera == null)
        {
            return Vector3.zero;
        }
        RaycastHit hit;
        Ray ray = currentCamera.ScreenPointToRay((Vector3)screenPos);
        if (Physics.Raycast(ray, out hit, float.MaxValue, ~(1 << UI_LAYER)))
        {
            return hit.point;
        }
        return Vector3.zero;
    }

    public virtual void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
    }

    public virtual void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
    }

    public virtual void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
    }

    public virtual void FingerGestures_OnFingerDoubleTap(int fingerIndex, Vector2 fingerPos)
    {
    }

    public virtual void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
    }

    public virtual void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
    }

    public virtual void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
    }

    public virtual void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
    }

    public virtual void Up()
    {
    }

    public virtual void Down()
    {
    }

    public virtual void Left()
    {
    }

    public virtual void Right()
    {
    }

    public virtual void KeyDown(KeyCode kc)
    {
    }

    public virtual void KeyUp(KeyCode kc)
    {
    }

    /// <summary>A press began (before its down event).</summary>
    public virtual void OnBeginCallBack()
    {
    }

    /// <summary>A short press ended without moving.</summary>
    public virtual void OnClickCallBack()
    {
    }

    /// <summary>A press is held without moving.</summary>
    public virtual void OnStationaryCallBack()
    {
    }
}
