/*
 * onStart opens the UI panel numbered panelId through MFUIMgr; the step never sets mExecuted or
 * completes itself.
 */
namespace Game.Guide.Action
{
    public class UIControlAction : GuideAction
    {
        public uint panelId;
        
        public UIControlAction()
        {
           
        }
        public override void onStart(GuidePlayer gp)
        {
            MFUIMgr.OpenUIPanel(panelId);
        }
    }
}
