/*
 * A guide command step whose onStart stores EquipPromoteSystem's GetStarCasName result in
 * editName, sets mMutex and mExecuted, and completes at once, leaving the name in the public
 * field.
 */
namespace Assets.Scripts.Game.Guide.Action
{
    public class GetUpgradeStarEquip : GuideAction
    {
        public string editName;

        public GetUpgradeStarEquip()
        {
            mInstructionType = InstructionType.Command;
        }

        public override void onStart(GuidePlayer gp)
        {
            EquipPromoteSystem equipPromoteSystem = GameSystem.GetGameSystem<EquipPromoteSystem>();
            editName                              = equipPromoteSystem.GetStarCasName();
            mMutex    = true;
            mExecuted = true;
            setComplete(gp);
        }
    }
}
