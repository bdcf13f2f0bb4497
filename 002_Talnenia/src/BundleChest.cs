/*
 * Drives a treasure chest in battle. A loaded chest model is kept as an off-screen template and
 * copies of it are placed in the scene. Selecting one plays its open animation and calls DoNext
 * once that clip's length has elapsed. The ani field follows the most recently set model, so
 * SelectChest animates the last chest added. Only the latest copy is tracked in chestTemp, and
 * EndChest and Clear hand objects to BattlePool.Destroy.
 */
using UnityEngine;

public class BundleChest : MonoBehaviour
{
    public delegate void ItemEnd();
    public ItemEnd DoNext;                      // 当宝箱动画完成时

    // 宝箱大模型
    private GameObject chest;

    // 刷出的临时宝箱
    private GameObject chestTemp;

    // 宝箱的动绘
    private Animation ani;

    // 宝箱打开动画的剩余时间
    private float openTime;
    private bool isOpening = false;

    private BattleRes res = null;

    // Use this for initialization
    void Start()
    {

    }

    public void Init(BattleRes _res)
    {
    }

    private void ChestOK(Object o, BundleParameters p)
    {
        if (o != null && o is GameObject)
        {
            chest = o as GameObject;
            chest.transform.parent = this.transform;
            // 显示在摄像机外
            chest.transform.position = new Vector3(-1000, 0, 0);
            chest.transform.localScale = Vector3.one;
            // Copies made by AddChest are cloned from this object, so they carry this 2x5x2
            // collider too.
            BoxCollider bc = chest.AddComponent<BoxCollider>();
            bc.size = new Vector3(2, 5, 2);

            ani = chest.GetComponentInChildren<Animation>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isOpening)
        {
            // Counts down the open clip's length. DoNext fires on the first frame the remainder
            // drops below zero, and isOpening is cleared first so it fires once.
            openTime -= Time.deltaTime;
            if (openTime < 0)
            {
                isOpening = false;
                if (DoNext != null)
                {
                    DoNext();
                }
            }
        }
    }

    // 从chest复制一个refresh
    public void AddChest(Vector3 pos)
    {
        if (chest != null)
        {
            // A new copy replaces chestTemp without destroying the previous one.
            chestTemp = (GameObject)Object.Instantiate(chest);
            chestTemp.transform.parent = this.transform;
            chestTemp.transform.position = pos;
            chestTemp.SetActive(true);

            ani = chestTemp.GetComponentInChildren<Animation>();
            if (ani != null)
            {
                ani.CrossFade("idle");
            }
        }
    }

    public void SelectChest()
    {
        if (ani != null)
        {
            ani.CrossFade("open");
            // Reads the clip length in seconds, so an "open" clip must exist on the model.
            openTime = ani["open"].length;
            isOpening = true;
        }

        // 释放资源
        if (res != null)
        {
            res.StopEffect("/Region/ef_baoxiang_idlt.assetBundles", -1);
        }
    }

    public void EndChest()
    {
        if (chestTemp != null)
        {
            BattlePool.Destroy(chestTemp);
        }
    }

    public Vector3 GetPos()
    {
        if (chestTemp != null)
        {
            return chestTemp.transform.position;
        }

        return Vector3.zero;
    }

    public void Clear()
    {
        if (chestTemp != null)
        {
            BattlePool.Destroy(chestTemp);
            chestTemp = null;
        }

        if (chest != null)
        {
            BattlePool.Destroy(chest);
            chest = null;
        }

        DoNext = null;
        res = null;
    }
}
