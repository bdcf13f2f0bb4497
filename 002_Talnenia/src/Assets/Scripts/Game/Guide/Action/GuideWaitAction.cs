/*
 * A wait-type guide step that lowers second by one per real-time second, but only while onStart
 * keeps being called. Once second is zero, the next tick sets mExecuted, so second = 2 needs three
 * ticks. The step never calls setComplete.
 */
using UnityEngine;

namespace Assets.Scripts.Game.Guide.Action
{
    public class GuideWaitAction : GuideAction
    {
        float mlastTime;
        float mUpdateInterval = 1f;

        public int second;
        public GuideWaitAction()
        {
            mInstructionType = InstructionType.Wait;
        }

        public override void onStart(GuidePlayer gp)
        {
            float currentTime = Time.realtimeSinceStartup;
            if (currentTime > mlastTime + mUpdateInterval)
            {
                TimeTick();
                mlastTime = currentTime;
            }
        }

        private void TimeTick()
        {
            if (second > 0)
            {
                second--;
            }
            else
            {
                mExecuted = true;
            }
        }
    }
}
