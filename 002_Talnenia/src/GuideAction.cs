/*
 * Base class for guide steps. The subclasses override onStart, set mExecuted and mInstructionType,
 * and may call setComplete, which sets isEnded so that isEnd reports true. Dispose disposes each
 * tutorial entry, nulls its slot, then drops the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuideAction
{
    public enum InstructionType
    {
        Executed, //没有指令,执行过后的步骤
        Unknown ,  //未知的指令 
        Skip, //命令为跳过
        Command,//命令类型等待驱动执行
        Wait,//等待返回体验证
        Invalid,//命令类型无效
        /// <summary>
        /// Normal shares Executed's value, so the two compare equal and cannot be told apart at run
        /// time.
        /// </summary>
        Normal = Executed,//普通步骤 (an executed step is the normal one the player is shown)
    }

    internal uint mActionId;

    internal bool mMutex;

    internal string mActionName;

    internal InstructionType mInstructionType;

    internal List<UETutoialSystem.TutoialData> mTutoialData;

    internal bool isEnded;

    internal string mResult;

    internal bool mExecuted;

    internal bool mTutoial = true;

    public GuideAction()
    {

    }

    public virtual void onStart(GuidePlayer gp)
    {
        
    }

    public virtual void onStop(GuidePlayer gp)
    {
        
    }

    public virtual void setComplete(GuidePlayer gp)
    {
        isEnded = true;
    }

    public virtual bool isEnd()
    {
        return isEnded;
    }

    public virtual void Dispose()
    {
        if (mTutoialData != null)
        {
            for (int i = 0; i < mTutoialData.Count; i++)
            {
                mTutoialData[i].Dispose();
                mTutoialData[i] = null;
            }
            mTutoialData = null;
        }
    }
}
