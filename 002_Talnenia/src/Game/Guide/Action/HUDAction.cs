/*
 * Finds a HUD component by compmentName and anchor through GuidePlayer and fills the tutorial
 * entries from it. Rect entries get its global bounds plus their offsets, and object entries get
 * the component object. A missing component marks the step Invalid and puts the name in mResult.
 * For YZB1, a HUD state other than hudType overrides all of this with an executed Skip, even when
 * mTutoialData is null.
 */
using CommonUI.Gemo;
using CommonUI.UI;
using UnityEngine;

namespace Game.Guide.Action
{
    /// <summary>
    /// HUD行为,动作为定位HUD界面
    /// </summary>
    public class HUDAction : GuideAction
    {
        public string compmentName;

        public int anchor;

        public byte hudType;

        public HUDAction()
        {

        }

        public override void onStart(GuidePlayer gp)
        {
            if (mTutoialData != null)
            {
                UICompment comp = gp.GetHUDCompment(compmentName, anchor);
                if (comp != null)
                {
                    mInstructionType = InstructionType.Executed;

                    Rectangle2D rect=null;
                    foreach (var item in mTutoialData)
                    {
                        if (item.mDataType == UETutoialSystem.TutoialData.DataType.eRect)
                        {
                            rect = new Rectangle2D(comp.X,comp.Y,comp.Width,comp.Height) ;
                            rect.x += item.offsetX;
                            rect.y += item.offsetY;
                            // The component's X and Y are in its parent's coordinates, so the
                            // parent converts the rect. For example, a component at (10, 20) with
                            // offset (5, -3) becomes local (15, 17) before conversion.
                            item.golbalRect = comp.Parent.LocalToGlobal(rect);
                            mExecuted = true;
                        }
                        else if (item.mDataType == UETutoialSystem.TutoialData.DataType.eObject)
                        {
                            item.obj = gp.engineAPI.GetCompmentObject(compmentName, anchor);
                            mExecuted = item.obj != null;
                        }
                    }
                }
                else
                {
                    mInstructionType = InstructionType.Invalid;
                    mResult = compmentName;
                }
            }

            if (compmentName=="YZB1")
            {
                if (gp.GetHUDState() != hudType)
                {
                    mExecuted = true;
                    mInstructionType = InstructionType.Skip;
                }
            }
            
        }
    }
}
