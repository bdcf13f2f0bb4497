/*
 * Animates an integer from a start value toward a final value over time. Start records the start
 * time, both values and a constant rate per time unit. GetCurNumber is then polled with the
 * current time and returns the interpolated value, clamped at the final value, switching the
 * helper inactive once it arrives. Clear resets every field so the next Start begins fresh.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Soul
{
    public class NumberIncHelper
    {
        bool bActive;
        int mStartNumber;
        int mFinalNumber;
        float mIncSpiritSpeed;
        float mStartTime;

        public NumberIncHelper()
        {
        }

        public bool Acitive
        {
            get { return bActive; }
        }

        public void Clear()
        {
            bActive = false;
            mStartNumber = 0;
            mFinalNumber = 0;
            mIncSpiritSpeed = 0;
            mStartTime = 0;
        }

        /// <summary>
        /// Equal start and final values return at once and leave all state unchanged. Rate example:
        /// 100 to 400 over a time of 2 gives 150 per unit.
        /// </summary>
        public void Start(float fStartTime, int startNum, int finalNum, float time = 1f)
        {
            if (startNum == finalNum)
                return;

            bActive = true;
            mStartTime = fStartTime;
            mStartNumber = startNum;
            mFinalNumber = finalNum;
            mIncSpiritSpeed = (finalNum - startNum)/time;
        }

        public int GetCurNumber(float t)
        {
            int result = mFinalNumber;
            if (!bActive)
                return result;

            // A time earlier than the start time stops the animation and jumps straight to the
            // final value.
            if (t < mStartTime)
            {
                bActive = false;
                return result;
            }
            // Example: start 100, rate 150, and t 1.5 past the start gives 325. The int cast
            // truncates toward zero, so 325.9 would show as 325.
            float fNewNumber = (t - mStartTime)*mIncSpiritSpeed + mStartNumber;
            result = (int)fNewNumber;
            if (mFinalNumber > mStartNumber)
            {
                if (result > mFinalNumber)
                {
                    result = mFinalNumber;
                    bActive = false;
                }
            }
            else if (mFinalNumber < mStartNumber)
            {
                if (result < mFinalNumber)
                {
                    result = mFinalNumber;
                    bActive = false;
                }
            }
            else
                bActive = false;

            return result;
        }
    }
}
