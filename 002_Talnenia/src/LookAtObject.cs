/*
 * Keeps two arrows on its own object that point toward an off-screen target, one toward a monster
 * position and one toward a flag position. Init loads both arrows through the resource manager,
 * and Look sets the target and the mode. Each frame, Update asks isShow whether the current arrow
 * should be visible and turns it toward its target. Reaching a flag switches back to monster mode
 * and stops looking.
 */
using UnityEngine;

public class LookAtObject : MonoBehaviour {
    /// <summary>
    /// A flag closer than this distance counts as reached, and flag mode ends.
    /// </summary>
    public float distanece = 10;
    public GameObject jianTouMonster;
    public GameObject jianTouFlag;
    public Vector3 targetFlag;
    public Vector3 targetMonster;               // 头顶箭头的监视目标位置
    private bool isLook;                        // 是否监视中
    private LookType lookType;                  // 监视类型
    private BattleRes res;                      // 资源管理器
    private Camera mainCam;                     // 相机
    void Start () {
        // Camera.main is captured once. Without it a monster arrow never shows, while a flag arrow
        // shows whenever the flag is far enough away.
        mainCam = Camera.main;
	}
    public void Init(BattleRes _res)
    {
        res = _res;
        // Both arrows are loaded from the same bundle path, one per callback. Each stays null
        // until its load succeeds, and Update skips a null arrow.
        res.LoadGameObject("/Region/jiantou.assetBundles", LoadMonsterOK);
        res.LoadGameObject("/Region/jiantou.assetBundles", LoadFlagOK);
    }
    // 怪物头顶箭头预设加载完成
    void LoadMonsterOK(UnityEngine.Object o, BundleParameters p)
    {
        if (o != null && o is GameObject)
        {
            // Parents the arrow to this object with zero local offset and rotation and unit scale,
            // and hides it until Update decides to show it.
            jianTouMonster = o as GameObject;
            jianTouMonster.transform.parent = gameObject.transform;
            jianTouMonster.transform.localPosition = Vector3.zero;
            jianTouMonster.transform.localEulerAngles = Vector3.zero;
            jianTouMonster.transform.localScale = Vector3.one;
            jianTouMonster.SetActive(false);
        }
    }
    // 玩家头顶箭头预设加载完成
    void LoadFlagOK(UnityEngine.Object o, BundleParameters p)
    {
        if (o != null && o is GameObject)
        {
            jianTouFlag = o as GameObject;
            jianTouFlag.transform.parent = gameObject.transform;
            jianTouFlag.transform.localPosition = Vector3.zero;
            jianTouFlag.transform.localEulerAngles = Vector3.zero;
            jianTouFlag.transform.localScale = Vector3.one;
            jianTouFlag.SetActive(false);
        }
    }
    /// <summary>
    /// 每帧刷新头顶箭头
    /// </summary>
    void Update()
    {
        if (lookType == LookType.Monster)
        {
            if (jianTouMonster != null)
            {
                if (isShow())
                {
                    jianTouMonster.SetActive(true);
                    jianTouMonster.transform.LookAt(targetMonster);
                }
                else
                {
                    jianTouMonster.SetActive(false);
                }
            }
        }
        else
        {
            // Flag mode needs both arrows loaded because it also hides the monster arrow; when the
            // flag arrow is not shown, only it is hidden.
            if (jianTouFlag != null && jianTouMonster != null)
            {
                if (isShow())
                {
                    jianTouMonster.SetActive(false);
                    jianTouFlag.SetActive(true);
                    jianTouFlag.transform.LookAt(targetFlag);
                }
                else
                {
                    jianTouFlag.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 箭头监视目标
    /// </summary>
    /// <param name="tf">监视目标位置</param>
    /// <param name="type">监视目标类型：0 怪物,非0 旗子目标</param>
    public void Look(Vector3 tf, LookType type)
    {
        // A monster target turns looking on only while already in monster mode, and the zero
        // vector turns it off; in flag mode the monster target is just stored for later. Any other
        // type stores the flag target, turns looking on and switches the mode.
        if (type == LookType.Monster)
        {
            if (lookType == LookType.Monster)
            {
                targetMonster = tf;
                isLook = true;
                if (tf == Vector3.zero)
                {
                    isLook = false;
                }
            }
            else
            {
                targetMonster = tf;
            }
        }
        else
        {
            targetFlag = tf;
            isLook = true;
            lookType = type;
        }
    }
    /// <summary>
    /// 判断箭头是否显示
    /// </summary>
    /// <returns></returns>
    private bool isShow()
    {
        if (isLook)
        {
            if (lookType == LookType.Flag)
            {

                // With distanece 10, a flag 12 away that projects outside the screen shows the
                // arrow, and one on screen hides it. A flag 8 away ends flag mode, and looking
                // stays off until Look is called again.
                if (Vector3.Distance(gameObject.transform.position, targetFlag) > distanece)
                {
                    if (mainCam != null)
                    {
                        Vector3 p = mainCam.WorldToScreenPoint(targetFlag);
                        // Only points strictly inside the screen rectangle count as on screen.
                        if (p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    isLook = false;
                    lookType = LookType.Monster;
                    return false;
                }
            }
            else
            {
                if (LookType.Monster == lookType)
                {
                    if (mainCam != null)
                    {
                        Vector3 p = mainCam.WorldToScreenPoint(targetMonster);
                        if (p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height)
                        {
                            return false;
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {
        // Detaches both arrows from this object and drops the resource manager; the arrows
        // themselves are not destroyed here.
        if (jianTouMonster != null)
        {
            jianTouMonster.transform.parent = null;
        }
        if (jianTouFlag != null)
        {
            jianTouFlag.transform.parent = null;
        }
        res = null;
    }
}
