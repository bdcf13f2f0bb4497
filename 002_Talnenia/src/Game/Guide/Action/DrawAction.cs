/*
 * A guide step that prepares tutorial highlight entries. Init takes an item id from the first
 * entry and chooses the instruction type. Each onStart pass converts rect entries to global
 * coordinates and resolves text entries into display nodes through GuidePlayer. mExecuted is
 * overwritten for every entry, so after a pass it reflects the last rect or text entry handled.
 */
using System.Collections.Generic;

namespace Game.Guide.Action
{
    public class DrawAction : GuideAction
    {
        public List<TalkActionData> TalkData;
        private int                 mItemId;
        private readonly HashSet<UETutoialSystem.TutoialData> mConvertedRects = new HashSet<UETutoialSystem.TutoialData>();

        public DrawAction()
        {
        
        }

        public override void onStart(GuidePlayer gp)
        {
            if (mTutoialData !=null)
            {
                foreach (var item in mTutoialData)
                {
                    if (item.mDataType == UETutoialSystem.TutoialData.DataType.eRect)
                    {
                        // Converts the rectangle from the alert layer's local coordinates to
                        // global ones. Each rect is converted only once, so a retried step does not
                        // convert an already global rect again.
                        if (mConvertedRects.Add(item))
                            item.golbalRect = MFUISystem.UIStage.GetUIAlertLayer().LocalToGlobal(item.golbalRect);
                        mExecuted = true;
                    }
                    else if (item.mDataType == UETutoialSystem.TutoialData.DataType.eText)
                    {
                        // mItemId is zero when Init did not run, when the first entry was not
                        // text, or when its targetName did not parse; in those cases text entries
                        // count as done without a lookup.
                        if (mItemId != 0)
                        {
                            item.obj = gp.GetItemTargetDisplayNode(mActionId,mItemId);
                            if (item.obj == null)
                            {
                                // No node was found, so the step is marked Unknown and not
                                // executed. The entry keeps its text type, which means a later
                                // onStart looks it up again.
                                mInstructionType = InstructionType.Unknown;
                                mExecuted = false;
                            }
                            else
                            {
                                mInstructionType = InstructionType.Executed;
                                // Switching the entry to eObject takes it out of this loop's text
                                // branch, so a node that has been found is not looked up again.
                                item.mDataType = UETutoialSystem.TutoialData.DataType.eObject;
                                mExecuted = true;
                            }
                        }
                        else
                        {
                            mExecuted = true;
                        }
                    }
                }
            }
        }

        public void Init()
        {
            if (mTutoialData!=null&&mTutoialData.Count>0)
            {
                UETutoialSystem.TutoialData item = mTutoialData[0];
                if (item.mDataType == UETutoialSystem.TutoialData.DataType.eText)
                {
                    // Only the first entry is parsed, but the id is used for every text entry. For
                    // example, "1024" gives mItemId 1024 and a Command step, while "btn" fails,
                    // leaves mItemId at 0 and marks the step Executed.
                    if (int.TryParse(item.targetName,out mItemId))
                    {
                        mInstructionType = InstructionType.Command;
                    }
                    else
                    {
                        mInstructionType = InstructionType.Executed;
                    }
                }
            }
        }
    }
}
