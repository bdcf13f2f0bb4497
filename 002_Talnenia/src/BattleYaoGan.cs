/*
 * Implements a floating on-screen joystick. GetYaoGanPos takes a touch position in screen pixels
 * and returns the stick's offset from the background centre divided by DIS, so each component
 * stays within -1 to 1. Start must have found a UI camera, or every call returns zero. Type 0
 * places stick and background at the touch on the left half of the screen, while other types
 * except 4 drag the stick within DIS of that centre. A zero position snaps both back to their
 * resting place, and type 4 moves the whole object by a given normalised offset.
 */
using UnityEngine;

public class BattleYaoGan : MonoBehaviour
{
    public GameObject mGan;
    public GameObject mBg;

    private bool isInit = false;
    private Camera UiCamera;

    /// <summary>
    /// Maximum stick travel in screen pixels from the background centre; Start replaces the initial
    /// value with half the width difference between background and stick.
    /// </summary>
    private int DIS = 121;

    private float mScreenW;
    private float mScreenH;
    /// <summary>
    /// Background and stick sizes taken from their x scale and used as widths in pixels for
    /// clamping.
    /// </summary>
    private float mBgW;
    private float mGanW;

    /// <summary>
    /// DefaultPos becomes the background's resting screen position in Start. MiddlePos is the
    /// centre set by the last type-0 call, and later drags are measured from it.
    /// </summary>
    Vector3 DefaultPos = Vector3.zero;
    Vector3 MiddlePos = Vector3.zero;
    Vector3 TempPos = Vector3.zero;
    Vector3 TempBgPos = Vector3.zero;

    private void Start()
    {
        if (mBg != null)
        {
            DefaultPos = mBg.transform.position;
        }
        if (UiCamera == null)
        {
            UiCamera = UICamera.currentCamera;
        }
        if (UiCamera != null)
        {
            DefaultPos = UiCamera.WorldToScreenPoint(DefaultPos);
            mScreenW = Screen.width;
            mScreenH = Screen.height;
            // Scales are divided by UIRoot's pixel size adjustment to turn them into screen
            // pixels; an adjustment of zero or less leaves them unchanged.
            float bgscale = mBg.transform.localScale.x;
            float ganscale = mGan.transform.localScale.x;
            float cale = UIRoot.GetPixelSizeAdjustment(mGan);
            if (cale > 0)
            {
                bgscale /= cale;
                ganscale /= cale;
            }
            mBgW = bgscale;
            mGanW = ganscale;
            // The cast applies before the division, so the width difference is truncated and then
            // halved as integers, e.g. 242.6 and 80 give 162, then 81.
            DIS = (int)(mBgW - mGanW) / 2;
            isInit = true;
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// 摇杆逻辑
    /// </summary>
    /// <param name="pos2D"></param>
    public Vector2 GetYaoGanPos(Vector2 pos2D, int type)
    {
        if (isInit && gameObject.activeSelf)
        {
            if (type != 4)
            {
                float X1 = 0;
                float Y1 = 0;

                if (pos2D != Vector2.zero)
                {
                    if(type == 0)
                    {
                        // Touches on the right half of the screen are rejected without moving
                        // anything.
                        if (pos2D.x > mScreenW / 2) return Vector2.zero;
                        TempPos.x = pos2D.x;
                        TempPos.y = pos2D.y;

                        // The stick is clamped so its whole width stays within the left half and
                        // the screen height.
                        if (TempPos.x < mGanW / 2)
                        {
                            TempPos.x = mGanW / 2;
                        }
                        else if (TempPos.x > mScreenW / 2 - mGanW / 2)
                        {
                            TempPos.x = mScreenW / 2 - mGanW / 2;
                        }
                        if (TempPos.y < mGanW / 2)
                        {
                            TempPos.y = mGanW / 2;
                        }
                        else if (TempPos.y > mScreenH - mGanW / 2)
                        {
                            TempPos.y = mScreenH - mGanW / 2;
                        }
                        mGan.transform.position = UiCamera.ScreenToWorldPoint(TempPos);

                        TempBgPos.x = TempPos.x;
                        TempBgPos.y = TempPos.y;

                        // The background is clamped the same way with its own larger width. Near
                        // an edge its centre is pushed inward and the stick ends off-centre,
                        // giving a non-zero first offset.
                        if (TempBgPos.x < mBgW / 2)
                        {
                            TempBgPos.x = mBgW / 2;
                        }
                        else if (TempBgPos.x > mScreenW / 2 - mBgW / 2)
                        {
                            TempBgPos.x = mScreenW / 2 - mBgW / 2;
                        }
                        if (TempBgPos.y < mBgW / 2)
                        {
                            TempBgPos.y = mBgW / 2;
                        }
                        else if (TempBgPos.y > mScreenH - mBgW / 2)
                        {
                            TempBgPos.y = mScreenH - mBgW / 2;
                        }
                        mBg.transform.position = UiCamera.ScreenToWorldPoint(TempBgPos);
                        MiddlePos = TempBgPos;

                        // The offset is measured from the new centre.
                        X1 = (TempPos.x - MiddlePos.x) / DIS;
                        Y1 = (TempPos.y - MiddlePos.y) / DIS;
                    }
                    else
                    {
                        TempPos.x = pos2D.x;
                        TempPos.y = pos2D.y;

                        // Drags are clamped against the full screen width, not the half used for
                        // the first touch.
                        if (TempPos.x < mGanW / 2)
                        {
                            TempPos.x = mGanW / 2;
                        }
                        else if (TempPos.x > mScreenW - mGanW / 2)
                        {
                            TempPos.x = mScreenW - mGanW / 2;
                        }
                        if (TempPos.y < mGanW / 2)
                        {
                            TempPos.y = mGanW / 2;
                        }
                        else if (TempPos.y > mScreenH - mGanW / 2)
                        {
                            TempPos.y = mScreenH - mGanW / 2;
                        }

                        // Beyond DIS the point is pulled back along the same direction onto the
                        // circle; e.g. DIS 80 and a touch 160 pixels right of centre puts the
                        // stick 80 right, giving X1 = 1.
                        float tempDis = Vector3.Distance(TempPos, MiddlePos);
                        tempDis = Mathf.Abs(tempDis);
                        if (tempDis > DIS)
                        {
                            TempPos.x = MiddlePos.x + (TempPos.x - MiddlePos.x) * (DIS / tempDis);
                            TempPos.y = MiddlePos.y + (TempPos.y - MiddlePos.y) * (DIS / tempDis);
                        }
                        mGan.transform.position = UiCamera.ScreenToWorldPoint(TempPos);

                        X1 = (TempPos.x - MiddlePos.x) / DIS;
                        Y1 = (TempPos.y - MiddlePos.y) / DIS;
                    }
                }
                else
                {
                    // A zero position means no touch: both parts return to DefaultPos and the
                    // returned offset is zero.
                    mBg.transform.position = UiCamera.ScreenToWorldPoint(DefaultPos);
                    mGan.transform.position = UiCamera.ScreenToWorldPoint(DefaultPos);
                }
                return new Vector2(X1, Y1);
            }
            else
            {
                // Type 4 moves the whole object to DefaultPos plus pos2D times DIS, e.g. (0.5, 0)
                // with DIS 81 sits 40.5 pixels right of the default, and pos2D is returned
                // unchanged.
                TempPos.x = DefaultPos.x + pos2D.x * DIS;
                TempPos.y = DefaultPos.y + pos2D.y * DIS;
                gameObject.transform.position = UiCamera.ScreenToWorldPoint(TempPos);
                return pos2D;
            }
        }
        // Also returned before Start has found a camera or while the object is inactive.
        return Vector2.zero;
    }
}
