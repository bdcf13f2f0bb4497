/*
 * A guide command step whose onStart copies DivineSystem's GetD1IsFree result into canD1IsFree,
 * sets mMutex and mExecuted, and completes at once, so the flag is set before isEnd turns true.
 */
namespace Assets.Scripts.Game.Guide.Action
{
    public class GetD1IsFree : GuideAction
    {
        public bool canD1IsFree;

        public GetD1IsFree()
        {
            mInstructionType = InstructionType.Command;
        }

        public override void onStart(GuidePlayer gp)
        {
            DivineSystem divineSystem = GameSystem.GetGameSystem<DivineSystem>();
            canD1IsFree = divineSystem.GetD1IsFree();
            mMutex    = true;
            mExecuted = true;
            setComplete(gp);
        }
    }
}
