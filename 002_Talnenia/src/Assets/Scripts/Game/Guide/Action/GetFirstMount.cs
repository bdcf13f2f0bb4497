/*
 * A guide command step that, on start, copies MountsSystem's CanGetFirstMount into
 * canGetFirstMount, sets mMutex and mExecuted, and completes within the same call, so the value is
 * set before isEnd turns true.
 */
namespace Assets.Scripts.Game.Guide.Action
{
    public class GetFirstMount : GuideAction
    {
        public bool canGetFirstMount;

        public GetFirstMount()
        {
            mInstructionType = InstructionType.Command;
        }

        public override void onStart(GuidePlayer gp)
        {
            MountsSystem mountSystem = GameSystem.GetGameSystem<MountsSystem>();
            canGetFirstMount         = mountSystem.CanGetFirstMount;
            mMutex    = true;
            mExecuted = true;
            setComplete(gp);
        }
    }
}
