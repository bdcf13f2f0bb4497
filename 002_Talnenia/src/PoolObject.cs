/*
 * A pooled effect instance. Init or Copy prepares it parked at StartPos, and DoUse activates it
 * under a caller id and starts its effect and trail one frame later. Destory returns it to the
 * pool when the effect reports that it has stopped, or when it is asked to. UsingCount goes up on
 * each Init or Copy and down when the object is destroyed.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 特效对象管理
/// 1）特效命名为 identity:ResName 形式，identity 为唯一标识，加上ResName方便获取
/// </summary>
public class PoolObject : MFMonoBehaviour
{
    #region 属性
    public static Vector3 StartPos = new Vector3(-999, -999, -999);

    /// <summary>
    /// Shared across all instances; it counts prepared objects, not the objects currently in use.
    /// </summary>
    public static int UsingCount = 0;

    public int UsingId { get; private set; }
    public bool IsUsing { get; private set; }
    public string ResName { get; private set; }

    public UnitEffectMono Effect { get; private set; }
    private TrailRenderer Trail = null;
    //因为拷贝一个对象后，对象的值为0
    private float TrailTime = 0f;
    #endregion

    #region Unity
    protected override void MFOnDestroy()
    {
        --UsingCount;
        base.MFOnDestroy();
    }
    #endregion

    #region 函数操作
    public void Init(string name)
    {
        ResName = name;
        IsUsing = false;
        ++UsingCount;
        Effect = gameObject.GetComponent<UnitEffectMono>();
        Trail = gameObject.GetComponentInChildren<TrailRenderer>();
        gameObject.transform.position = StartPos;

        if (Effect != null)
        {
            Effect.Init();
        }

        if (Trail != null)
        {
            // The trail time is saved here because DoDestory sets it to 0 and PlayTrail restores
            // it on each use.
            TrailTime = Trail.time;
        }

        gameObject.SetActive(false);
    }

    public void Copy(string name)
    {
        gameObject.SetActive(true);
        ResName = name;
        IsUsing = false;
        ++UsingCount;
        Effect = gameObject.GetComponent<UnitEffectMono>();
        Trail = gameObject.GetComponentInChildren<TrailRenderer>();
        gameObject.transform.position = StartPos;

        if (Effect != null)
        {
            Effect.Init();
        }

        if (Trail != null)
        {
            TrailTime = Trail.time;
        }
    }

    public void DoUse(int id)
    {
        IsUsing = true;
        UsingId = id;
        gameObject.SetActive(true);

        // The effect and the trail start after yield return 1, one frame after activation.
        if (Effect != null)
            StartCoroutine(PlayEffect());

        if (Trail != null)
            StartCoroutine(PlayTrail());
    }

    void Update()
    {
        if (Effect != null)
        {
            if (Effect.IsStop)
            {
                // Returns the object to the pool once the effect reports IsStop; IsUsing turns
                // false and GetObj may reuse it.
                Destory();
            }
        }
    }

    IEnumerator PlayEffect()
    {
        yield return 1;
        Effect.Play(UsingId);
    }

    IEnumerator PlayTrail()
    {
        yield return 1;
        Trail.time = TrailTime;
    }

    public void Destory()
    {
        // Detaches from any parent before parking, so the pooled object is not moved or destroyed
        // along with whatever it was attached to.
        gameObject.transform.parent = null;
        DoDestory();
    }

    private void DoDestory()
    {
        if (Trail != null)
        {
            Trail.time = 0f;
        }

        if (Effect != null)
        {
            Effect.DisableAll(false);
        }
        IsUsing = false;
        gameObject.transform.position = StartPos;

        gameObject.SetActive(false);
    }

    public void Clear()
    {
        // Effect and Trail are cleared first, and any exception from Destroy is swallowed.
        try
        {
            Effect = null;
            Trail = null;

            GameObject.Destroy(gameObject);
        }
        catch (System.Exception)
        {
        }
    }

    public void PauseEffect()
    {
        if (Effect != null)
        {
            Effect.PauseEffect();
        }
    }

    public void RegainEffect()
    {
        if (Effect != null)
        {
            Effect.RegainEffect();
        }
    }
    #endregion
}
