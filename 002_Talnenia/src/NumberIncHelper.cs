/*
 * Animates an integer counter from a start value to a final value over a set duration, deriving
 * the shown value from elapsed time rather than per-frame steps. Start fixes the rate, and
 * GetCurNumber is called with the current time to return the interpolated value. It clamps that
 * value to the target and deactivates once the target is reached.
 */
using UnityEngine;

public class NumberIncHelper
{
    private bool bActive = false;     // 是否激活
    private int mStartNumber = 0;	  // 起始数量
    private int mFinalNumber = 0;     // 最终数量

    private float mIncSpiritSpeed = 0;  // 每单位时间增加的数量
    private float mStartTime = 0;		// 开始增值时间

    public bool Acitive
    {
        get
        {
            return bActive;
        }
    }

    public void Clear()
    {
        bActive = false;
        mStartNumber = 0;
        mFinalNumber = 0;
        mIncSpiritSpeed = 0;
        mStartTime = 0;
    }

    public void Start(float fStartTime,
                      int startNum, int finalNum,
                      float time)
    {
        if (startNum == finalNum)
        {
            return;
        }

        bActive = true;

        mStartTime = fStartTime;
        mStartNumber = startNum;
        mFinalNumber = finalNum;
        // Example: going from 100 to 250 over 3 seconds gives 50 per second, so at start plus 1.2
        // seconds the value is 160; a lower final value gives a negative rate that counts down.
        mIncSpiritSpeed = (finalNum - startNum) / time;
    }

    public int GetCurNumber(float t)
    {
        int curNumber = mFinalNumber;
        if (bActive == false)
        {
            return curNumber;
        }
        // A time earlier than the start stops the animation and jumps straight to the final value.
        if (t < mStartTime)
        {
            bActive = false;
            return curNumber;
        }
        float sValue = (t - mStartTime) * mIncSpiritSpeed + mStartNumber;
        // The cast truncates toward zero, and the checks below clamp any overshoot to the target
        // and end the animation.
        curNumber = (int)sValue;
        if (mFinalNumber > mStartNumber)
        {
            if (curNumber > mFinalNumber)
            {
                curNumber = mFinalNumber;
                bActive = false;
            }
        }
        else if (mFinalNumber < mStartNumber)
        {
            if (curNumber < mFinalNumber)
            {
                curNumber = mFinalNumber;
                bActive = false;
            }
        }
        else
        {
            bActive = false;
        }

        return curNumber;
    }
}
