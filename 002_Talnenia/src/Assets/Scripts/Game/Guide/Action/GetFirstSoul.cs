/*
 * A guide command step that reads the first spirit from FightingSpiritSystem into itemId and
 * completes only when that value is nonzero. When it is zero, onStart changes nothing, so the step
 * stays unexecuted and isEnd stays false.
 */
namespace Assets.Scripts.Game.Guide.Action
{
    public class GetFirstSoul : GuideAction
    {
        public int itemId;

        public GetFirstSoul()
        {
            mInstructionType = InstructionType.Command;
        }

        public override void onStart(GuidePlayer gp)
        {
            FightingSpiritSystem soulSystem = GameSystem.GetGameSystem<FightingSpiritSystem>();
            if (soulSystem.GetFirstSpirit() != 0)
            {
                itemId = soulSystem.GetFirstSpirit();
                mMutex    = true;
                mExecuted = true;
                setComplete(gp);
            }
        }
    }
}
