/*
 * Animates a progress bar by moving a mask texture offset and a follower object.
 * SetProgressPercentage sets the target rate and the percentage label. Update calls PaintProgress
 * every frame, which moves current.x toward the target at one unit per second. The mask offset x
 * is set to 1 minus current.x, so 1 shows an empty bar and 0 a full one. InitProgress captures the
 * follower's start position, so it must run before painting.
 */
using UnityEngine;

public class UILoadingProgress : MonoBehaviour
{
    private string mStrLblTips = string.Empty;

    public UIPanel mProgress;

    public UILabel mTips;

    public UILabel mPros;

    public GameObject m64Material;

    public Material m64Mat
    {
        get
        {
            // Unity's renderer.material gives a per-object material instance, so offset changes do
            // not reach other renderers.
            return m64Material.renderer.material;
        }
    }    
    public GameObject mGoFollow;

    /// <summary>
    /// Distance in local units that the follower travels between 0 and 100 percent.
    /// </summary>
    private float mSpBgScaleX = 785f;

    private Vector4 mClipRange = Vector4.one;

    private Vector3 mFollowPosition = Vector3.one;

    public Vector2 m64MatVec2 = Vector2.zero;

    /// <summary>
    /// Public so UIGameLoading can check whether current.x has reached 1.
    /// </summary>
    public Vector3 current = Vector3.zero;

    private Vector3 target = Vector3.zero;

    private float m_Rate;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        this.PaintProgress(false);
    }

    void OnDestroy()
    {
        mGoFollow = null;
    }
    /// <summary>
    /// 初始化 进度条
    /// </summary>
    public void InitProgress()
    {
        if (mGoFollow != null)
        {
            mFollowPosition = mGoFollow.transform.localPosition;
        }
        m_Rate = 0f;
        current = Vector3.zero;
        target = Vector3.zero;
        m64MatVec2 = new Vector2(1f, 0f);
        m64Mat.SetTextureOffset("_Mask", m64MatVec2);
    }

    public void Reset()
    {
        current = Vector3.zero;
        target = Vector3.zero;
        m64MatVec2 = new Vector2(1f, 0f);
        m64Mat.SetTextureOffset("_Mask", m64MatVec2);
    }

    public void Full()
    {
        current = Vector3.one;
        target = Vector3.one;
        m64MatVec2 = new Vector2(0f, 0f);
        m64Mat.SetTextureOffset("_Mask", m64MatVec2);
    }
    /// <summary>
    /// 设置百分比
    /// </summary>
    /// <param name="rate"></param>
    public void SetProgressPercentage(float rate, string ratetip, bool immi = false)
    {

        m_Rate = rate;
        mPros.text = ratetip;

        // Only x is used as the bar fraction; with immi the bar jumps there instead of animating.
        target = new Vector3(rate, 0f, 0f);
        if (immi)
        {
            current = target;
        }
    }
    /// <summary>
    /// 设置提示
    /// </summary>
    /// <param name="tips"></param>
    public void SetTips(string tips)
    {
        mStrLblTips = tips;
        mTips.text = tips;
    }
    /// <summary>
    /// 进度条动画
    /// </summary>
    /// <param name="immediate"></param>
    public void PaintProgress(bool immediate = false)
    {
        // A rate above 1 returns without painting anything.
        float num = m_Rate;
        if (num > 1f)
        {
            num = 1f;
            return;
        }
        float num2 = mSpBgScaleX * m_Rate;
        // Example: with target 0.5, current 0.2 and deltaTime 0.1, current becomes 0.3, the
        // follower sits 235.5 units right of its start and the mask offset is 0.7.
        if (current.x <= target.x)
        {
            current = Vector3.MoveTowards(current, target, Time.deltaTime);
            num2 = mSpBgScaleX * current.x;
        }
        else
        {
            // When the target moves backward, current snaps to it, and the follower uses m_Rate.
            current.x = target.x;
        }
        if (immediate)
        {
            current.x = target.x;
        }
        if (mGoFollow != null)
        {
            mGoFollow.transform.localPosition = new Vector3(num2 + mFollowPosition.x, mFollowPosition.y, mFollowPosition.z);
        }
        // 1 minus the fill fraction: offset 1 hides the bar and 0 shows it fully.
        m64MatVec2 = new Vector2(1f - current.x, 0f);
        m64Mat.SetTextureOffset("_Mask", m64MatVec2);
    }
}
