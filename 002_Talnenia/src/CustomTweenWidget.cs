/*
 * Cycles the alpha of a set of widgets. It holds colorfrom's alpha for ShowHoldTime, blends
 * towards colorTo over TweenTime, then holds colorTo's alpha for HideHoldTime before the cycle
 * repeats.
 */
using UnityEngine;

public class CustomTweenWidget : MonoBehaviour
{
    public Color colorfrom;
    public Color colorTo;
    public float ShowHoldTime;
    public float HideHoldTime;
    public float TweenTime = 1f;
    public UIWidget[] mUIWidgets;

    private float mTime;

    void Awake()
    {
    }

    void Update()
    {
        float cycleTime = ShowHoldTime + HideHoldTime + TweenTime;
        mTime += Time.deltaTime;
        // Example: hold and tween times of 1 each give a 3-second cycle, so an mTime of 3.2
        // becomes 0.2. The loop also handles long frame gaps.
        while (mTime > cycleTime)
        {
            mTime -= cycleTime;
        }

        if (mTime < ShowHoldTime)
        {
            OnUpdate(0f);
        }
        else if (mTime > ShowHoldTime + TweenTime)
        {
            OnUpdate(1f);
        }
        else
        {
            // The factor rises linearly from 0 to 1 across the tween window.
            OnUpdate(Mathf.Clamp01((mTime - ShowHoldTime) / TweenTime));
        }
    }

    void OnUpdate(float factor)
    {
        // Only the alpha of the blend is used; each widget keeps its own RGB.
        Color blended = colorfrom * (1f - factor) + colorTo * factor;
        for (int i = 0; i < mUIWidgets.Length; i++)
        {
            Color widgetColor = mUIWidgets[i].color;
            widgetColor.a = blended.a;
            mUIWidgets[i].color = widgetColor;
        }
    }
}
