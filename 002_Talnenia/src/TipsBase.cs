using CommonUI.Action;
using CommonUI.Node;

/// <summary>
/// HUDTips基类 
/// </summary>
public class TipsBase : DisplayNode {
        
    /// <summary>
    /// Set by subclasses when done. A subclass that never sets it stays as the current tip and
    /// blocks the queue.
    /// </summary>
    protected bool mIsEnd = false;

    public TipsBase()
        : base(string.Empty) {
    }

    /// <summary>
    /// 开始（开始入口）
    /// </summary>
    public virtual void Start() {
        
    }
    
    /// <summary>
    /// 结束（开始离开）
    /// </summary>
    public virtual void End() {

    }

    /// <summary>
    /// update检查是否结束 (HUDTipsLayer检测)
    /// </summary>
    /// <returns></returns>
    public virtual bool IsEnd() {
        return mIsEnd;
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public virtual void OnTipClick() {
    }
}
