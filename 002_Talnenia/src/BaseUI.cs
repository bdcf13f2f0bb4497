/*
 * Base for UI panels that identify themselves by a uint ID, which maps to a resource path through
 * UIConstant. FireActiveEvent runs the ViewDidAppear hook, marks the panel initialized and raises
 * OnActive. FireDeactiveEvent does nothing unless activation ran first, so a second deactivation
 * in a row fires no hook and no event.
 */
using UnityEngine;

public class BaseUI : MFMonoBehaviour
{
	public delegate void UIEventHandler(BaseUI sender);
    public event UIEventHandler OnActive;
    public event UIEventHandler OnDeactive;

    protected bool initialized = false;

    //关闭时调用
    protected override void MFOnDestroy()
    {
        OnActive = null;
        OnDeactive = null;

        base.MFOnDestroy();
    }

    /// <summary>
    /// Subclasses override this. The default warns and returns UIID_WRONG_ID, for which GetResName
    /// gets an empty string from UIConstant.
    /// </summary>
    public virtual uint GetID()
    {
        Debuger.LogWarning("Get ID: UIConstant.UIID_WRONG_ID. Overwrite the GetID() function in subclass!");
        return UIConstant.UIID_WRONG_ID;
    }

    public virtual string GetResName()
    {
        return UIConstant.GetNameByUIID(this.GetID());
    }

    protected virtual void ViewDidAppear() { }
    protected virtual void ViewWillDisappear() { }

    protected virtual void CloseSelf() { NGUIApi.CloseUIPanel(this.GetID()); }

    //fire events

    public void FireActiveEvent()
    {
        // The hook runs before the flag is set and before any subscriber is notified.
        ViewDidAppear();
        initialized = true;
        if (OnActive != null)
        {
            OnActive(this);
        }
    }

    public void FireDeactiveEvent()
    {
        if (!initialized)
        {
            return;
        }

        initialized = false;
        ViewWillDisappear();
        if (OnDeactive != null)
        {
            OnDeactive(this);
        }
    }

    /// <summary>
    /// Projects the widget's world bounds through the current UI camera. The min corner gives x and
    /// y, and the difference between the corners gives width and height.
    /// </summary>
    protected Rect WidgetToScreen(Transform trans)
    {
        Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(trans);
        Vector3 leftbottom = UICamera.currentCamera.WorldToScreenPoint(bounds.min);
        Vector3 righttop = UICamera.currentCamera.WorldToScreenPoint(bounds.max);
        Debuger.Log("BattlePanelManager.GetYaogan min "+ leftbottom+ "max " +righttop);
        return new Rect(leftbottom.x, leftbottom.y, righttop.x - leftbottom.x, righttop.y - leftbottom.y);
    }
}
