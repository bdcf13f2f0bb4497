/*
 * Drives a loading progress bar. The progress widget is initialised when the view appears and
 * repainted every frame. Callers feed it a fraction and tip text through PaintUag, while Reset,
 * Full and PaintTip pass straight through to it.
 */
using UnityEngine;

public class LoginEarthLoad : BaseUI
{
    /// <summary>
    /// 进度条
    /// </summary>
    public UILoadingProgress mUILoadingProgress;
    public GameObject m64Progress;

    private Camera m_camera;
    private float m_CameraDepth;
    private Vector3 InitLoadPos = new Vector3(-10000, -10000, -10000);
    private ESCENE m_id;
    private float m_Rate;

    public ESCENE ID { get { return m_id; } }

    void OnGUI()
    {
    }

    public override uint GetID()
    {
        return 524288u; //UI ID
    }

    protected override void ViewDidAppear()
    {
        mUILoadingProgress.InitProgress();
    }

    protected override void ViewWillDisappear()
    {
    }

    void Update()
    {
        mUILoadingProgress.PaintProgress(false);
    }
    public void Reset()
    {
        mUILoadingProgress.Reset();
    }

    public void Full()
    {
        mUILoadingProgress.Full();
    }

    /// <summary>
    /// Turns an amount done and a total into a 0–1 fraction, e.g. 30 of 120 gives 0.25. A total
    /// under 0.001 yields 0, so the division never runs on zero.
    /// </summary>
    public void PaintUag(float currentUage, float TotalUage, string currentUagetip)
    {
        if (TotalUage < 0.001f)
        {
            m_Rate = 0;
        }
        else
        {
            m_Rate = currentUage / TotalUage;
        }
        mUILoadingProgress.SetProgressPercentage(m_Rate, currentUagetip, false);
    }

    public void PaintTip(string tips)
    {
        mUILoadingProgress.SetTips(tips);
    }
}
