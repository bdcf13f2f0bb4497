/*
 * Shows queued TipsBase nodes one at a time on a touch-through layer. PushTips only appends to the
 * queue. Each Update checks the current tip's IsEnd, and once that is true it removes the tip,
 * then adds and starts the next queued one. Whenever an Update finds no current tip and an empty
 * queue, including the very first Update, the layer removes itself from its parent.
 */
using System;
using System.Collections.Generic;
using CommonUI.Node;

/// <summary>
/// HUDTips作为浮层显示
/// </summary>
public class HUDTipsLayer : DisplayNode {

    List<TipsBase> mList = null;
    TipsBase mCurrentTips = null;

    public HUDTipsLayer():base(string.Empty) {
        mList = new List<TipsBase>();
        TouchPassHere = true;
    }

    public override void Dispose() {
        if (mCurrentTips != null) {
            mCurrentTips.RemoveFromParent(false);
            mCurrentTips.Dispose();
            mCurrentTips = null;
        }
        if (mList != null) {
            // Queued tips that were never started are disposed here too, not only the current one.
            for (int index = mList.Count, i = 0; i < index; i++) {
                mList[i].RemoveFromParent(false);
                mList[i].Dispose();
            }
            mList.Clear();
            mList = null;
        }
        base.Dispose();
    }

    //上层调用入口
    public void PushTips(TipsBase tips) {
        if (tips == null || tips.IsDispose) {
            throw new Exception("HUDTisLayer is null or isDispose");
        }
        mList.Add(tips);
    }

    //检测更新
    protected override void Update(float delatTime) {
        if (mCurrentTips != null) {
            if (mCurrentTips.IsEnd()) {
                mCurrentTips.RemoveFromParent(true);
                mCurrentTips = null;
                GetNextTips();
            }
        } else {
            GetNextTips();
        }
        base.Update(delatTime);
    }

    private void GetNextTips() {
        if (mList.Count > 0) {
            mCurrentTips = mList[0]; 
            mList.RemoveAt(0);
            this.AddChild(mCurrentTips);
            mCurrentTips.Start();
        } else {
            RemoveFromParent(false);
        }
    }
}
