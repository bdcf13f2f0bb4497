/*
 * Copies characterInfo.prof from RoleDataManager into the public prof byte, then sets mMutex and
 * mExecuted before completing, so the value is in place before isEnd turns true.
 */
namespace Assets.Scripts.Game.Guide.Action
{
    /// <summary>
    /// Reads the player's profession, then completes at once.
    /// </summary>
    public class PlayerProf : GuideAction
    {
        public byte prof;
        public PlayerProf()
        {
            mInstructionType = InstructionType.Command;
        }
        public override void onStart(GuidePlayer gp)
        {
            prof = RoleDataManager.getInstance().characterInfo.prof;
            mMutex    = true;
            mExecuted = true;
            setComplete(gp);
        }
    }
}
