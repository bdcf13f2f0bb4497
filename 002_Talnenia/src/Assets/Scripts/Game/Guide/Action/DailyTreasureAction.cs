/*
 * A guide command step whose onStart stores the daily activity system's CheckTreasureGeted result
 * in canReward, sets mMutex and mExecuted, and completes in the same call.
 */
namespace Assets.Scripts.Game.Guide.Action
{
    public class DailyTreasureAction : GuideAction
    {
        public DailyTreasureAction()
        {
            mInstructionType = InstructionType.Command;
        }

        public bool canReward;

        public override void onStart(GuidePlayer gp)
        {
            canReward = GameSystem.GetInstance().GetDailyActivitySystem().CheckTreasureGeted();
            mMutex    = true;
            mExecuted = true;
            setComplete(gp);
        }
    }
}
