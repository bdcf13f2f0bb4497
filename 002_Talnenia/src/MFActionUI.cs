/*
 * A UI component that animates itself in and out by scale. Show grows it from 0.1 to full size,
 * and Hide shrinks it to 0.1 and then removes it from its parent through HideCallBack.
 * ShowCallBack re-enables input; for form subclasses, while a guide is running, it also starts the
 * tutorial for that form's id.
 */
using CommonUI.Action;
using CommonUI.UI;
//
//  负责处理ui动画
public class MFActionUI : CommonUI.UI.UICompment
{
    protected float showDuration = 0.35f;
    protected float hideDuration = 0.2f;

    public MFActionUI()
        : base()
    {
        
    }

    public virtual void Show()
    {
        ScaleX = ScaleY = 0.1f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 1.0f;
        action.ScaleY = 1.0f;
        action.Duration = 0.4f;
        action.TransitionsType = 6;
        AddAction(action);
    }
    public virtual void Hide()
    {
        ScaleX = ScaleY = 1.0f;
        ScaleAction action = new ScaleAction();
        action.ScaleX = 0.1f;
        action.ScaleY = 0.1f;
        // Removal waits for the shrink action to finish, so the component stays in the tree during
        // its 0.3 s animation.
        action.ActionFinishCallBack = HideCallBack;
        action.Duration = 0.3f;
        action.TransitionsType = 5;
        AddAction(action);
    }

    protected virtual void  HideCallBack(IActionCompment sender)
    {
        RemoveFromParent(false);
    }

    protected virtual void ShowCallBack(IActionCompment sender)
    {
        Enable = true;
        //引导相关
        if (GetType().IsSubclassOf(typeof(MFUIFormBase)) && GuidePlayer.getInstance()._is_running)
        {
            UETutoialSystem.GetInstance().BeginTutoial(this, (this as MFUIFormBase).GetID());
        }

    }
}
