/*
 * onStart only logs a step-complete message; the step never sets mExecuted or calls setComplete.
 */
using System;
using UnityEngine;

namespace Game.Guide.Action
{
   public class FinishAction : GuideAction
    {
        public FinishAction()
        {
            
        }
        public override void onStart(GuidePlayer gp)
       {
           Debuger.Log("步骤完成");
       }
    }
}
