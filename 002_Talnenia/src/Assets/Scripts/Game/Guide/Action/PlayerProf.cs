namespace Assets.Scripts.Game.Guide.Action
{
    /// <summary>
    /// Command step that records the player's profession and marks itself mutex. It never sets
    /// mExecuted or completes.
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
        }
    }
}
