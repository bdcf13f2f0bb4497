/*
 * A guide command step that, on start, stores the daily activity system's CheckActivityGeted
 * result in canReward, sets mMutex and mExecuted, and ends itself in the same call.
 */
namespace Assets.Scripts.Game.Guide.Action
{
    public class DailyActiveAction : GuideAction
    {
        public DailyActiveAction()
        {
            mInstructionType = InstructionType.Command;
        }

        public bool canReward;

        public override void onStart(GuidePlayer gp)
        {
            canReward = GameSystem.GetInstance().GetDailyActivitySystem().CheckActivityGeted();
            mMutex    = true;
            mExecuted = true;
            setComplete(gp);
        }
    }
}
