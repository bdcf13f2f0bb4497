/*
 * A guide command step that sets hasSoulSpirit to whether FightingSpiritSystem's GetFirstSpirit
 * returns a nonzero value, then sets mMutex and mExecuted and completes in the same call.
 */
namespace Assets.Scripts.Game.Guide.Action
{
    public class HasSoulSpirit : GuideAction
    {
        public bool hasSoulSpirit;

        public HasSoulSpirit()
        {
            mInstructionType = InstructionType.Command;
        }

        public override void onStart(GuidePlayer gp)
        {
            FightingSpiritSystem soulSystem = GameSystem.GetGameSystem<FightingSpiritSystem>();
            hasSoulSpirit = soulSystem.GetFirstSpirit() == 0 ? false : true;
            mMutex    = true;
            mExecuted = true;
            setComplete(gp);
        }
    }
}
