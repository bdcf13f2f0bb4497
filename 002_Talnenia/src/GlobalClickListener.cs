/*
 * Passes each touch-up it receives to one optional callback and returns null from PushEvent for
 * every touch; the most recently constructed instance becomes the static Instance.
 */
using CommonUI.Node;
using CommonUI.Events;
using System;

/// <summary>
/// 全局点击侦听，一般用作点击UI后，相关逻辑(如联动动画)。
/// </summary>
public class GlobalClickListener : DisplayNode
{
    public static GlobalClickListener Instance { get; private set; }

    /// <summary>
    /// Plain delegate field, so assignment replaces any earlier handler; Dispose clears it before
    /// base disposal.
    /// </summary>
    public Action<TouchEvent> OnClickCallback;

    public GlobalClickListener()
        : base(string.Empty)
    {
        GlobalClickListener.Instance = this;
    }

    protected override DisplayNode PushEvent(TouchEvent touchData, bool forTouch = true)
    {
        if (touchData.TouchType == TouchEvent.TouchEnum.TouchUp)
        {
            if (OnClickCallback != null)
            {
                OnClickCallback(touchData);
            }
        }
        return null;
    }

    public override void Dispose()
    {
        OnClickCallback = null;
        base.Dispose();
    }
}
