/*
 * Flowers gathers the IFlower components on its go objects at Start and, once setPlayer has
 * supplied a player, passes that player's position to each of them every frame. Each flower
 * compares that position with its own distance radius. FlowerLoop switches between looping f_run
 * and f_idle clips as the player enters or leaves the radius. FlowerMono plays f_run once on the
 * first approach and destroys its object after that clip's length.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 循环播放
/// </summary>
public class FlowerLoop : IFlower
{
    /// <summary>
    /// The two flags are always opposite, so each branch of updatePos runs only when the player
    /// crosses the radius, not every frame.
    /// </summary>
    private bool isIdle;
    private bool isRun;
    void Start()
    {
        isIdle = true;
        isRun = false;
    }
    public override void updatePos(Vector3 pos)
    {
        if (Vector3.Distance(gameObject.transform.position, pos) < distance && isIdle)
        {
            gameObject.animation["f_run"].wrapMode = WrapMode.Loop;
            gameObject.animation.Play("f_run");
            isIdle = false;
            isRun = true;
        }

        if (Vector3.Distance(gameObject.transform.position, pos) >= distance && isRun)
        {
            gameObject.animation["f_idle"].wrapMode = WrapMode.Loop;
            gameObject.animation.Play("f_idle");
            isIdle = true;
            isRun = false;
        }
    }
}

/// <summary>
/// 播放一次后消失
/// </summary>
public class FlowerMono : IFlower
{
    private bool isPalyered;
    private float time;
    void Start()
    {
        isPalyered = false;
        time = 0;
    }

    void Update()
    {
        if (isPalyered)
        {
            time += Time.deltaTime;
            if (time > gameObject.animation["f_run"].length)
            {
                Destroy(gameObject);
            }
        }
    }
    public override void updatePos(Vector3 pos)
    {
        if (Vector3.Distance(gameObject.transform.position, pos) < distance && !isPalyered)
        {
            gameObject.animation["f_run"].wrapMode = WrapMode.Once;
            gameObject.animation.Play("f_run");
            isPalyered = true;
        }
    }
}


public class Flowers : MonoBehaviour
{
    public GameObject[] go;
    private ArrayList flower = new ArrayList();
    private GameObject m_Player;
    void Start()
    {
        foreach (GameObject f in go)
        {
            IFlower fs = f.GetComponent<IFlower>();
            if (fs != null)
            {
                flower.Add(fs);
            }
        }
    }
    void Update()
    {
        if (m_Player != null)
        {
            foreach (IFlower f in flower)
            {
                // Unity's equality treats a destroyed component as null, so a FlowerMono that has
                // removed itself is skipped even though it stays in the list.
                if (f != null)
                {
                    f.updatePos(m_Player.transform.position);
                }
            }
        }
    }
    public void setPlayer(GameObject p)
    {
        m_Player = p;
    }
}

public class IFlower : MonoBehaviour
{
    public float distance = 5f;
    public virtual void updatePos(Vector3 pos)
    {

    }
}
