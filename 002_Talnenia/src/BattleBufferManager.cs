/*
 * Shows timed status icons in a row under this object and expires them on a one-second tick.
 * AddBuffer either refreshes the entry that has the same id or clones the template into a new
 * icon. While any icon exists, Update counts every entry down once per second, starts its fade
 * tween at three seconds left and removes it at zero. Three lists stay index-aligned: icon
 * objects, their data and their tweens.
 */
using UnityEngine;
using System.Collections.Generic;


public class BufferInfo 
{
    public int id;
    public string icon;
    /// <summary>
    /// Remaining seconds; each tick of UpdateBuffer subtracts 1.
    /// </summary>
    public int lastTime;
}
public class BattleBufferManager : MonoBehaviour {
    
    public GameObject mBuffer;

    private List<GameObject> mBufferList=new List<GameObject>();
    private List<BufferInfo> mBufferInfoList = new List<BufferInfo>();
    private List<TweenAlpha> mBufferAlpha = new List<TweenAlpha>();
    private float mTime = 0f;
    private bool isBuffer = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!isBuffer)
        {
            return;
        }
        // Any time past one second is dropped when mTime resets to 0, so ticks come at least one
        // second apart.
        mTime += Time.deltaTime;
        if (mTime > 1)
        {
            UpdateBuffer();
            mTime = 0;
        }
	
	}

    public void AddBuffer(BufferInfo info)
    {
        for (int i = 0; i < mBufferInfoList.Count; i++)
        {
            // A repeated id only takes the new lastTime; its icon and slot stay as they were.
            if (info.id == mBufferInfoList[i].id)
            {
                mBufferInfoList[i].lastTime = info.lastTime;
                return;
            }
        }
        GameObject buffer=Instantiate(mBuffer) as GameObject;
        buffer.SetActive(true);
        buffer.name = "Buffer" +info.id;
        buffer.GetComponent<UISprite>().spriteName = info.icon;
        buffer.transform.parent =this.gameObject.transform;
        buffer.transform.localScale = new Vector3(28, 28, 0);
        TweenAlpha tweenAlpha = buffer.GetComponent<TweenAlpha>();
        tweenAlpha.enabled = false;
        mBufferList.Add(buffer);
        mBufferAlpha.Add(tweenAlpha);
        mBufferInfoList.Add(info);
        isBuffer = true;
        SetBufferPos();
    }
    private void SetBufferPos()
    {
        for (int i = 0; i < mBufferList.Count; i++)
        {
            // Icons step 32 units right from x = -113: indices 0, 1 and 2 sit at -113, -81 and
            // -49, all at y = 15.
            float x = i * 32 - 113;
            float y = mBufferList[i].transform.localPosition.y;
            mBufferList[i].transform.localPosition = new Vector3(x, 15, 0);
        }
    }
    private void UpdateBuffer()
    {
        if (mBufferList.Count == 0)
        {
            isBuffer = false;
        }
        for (int i = 0; i < mBufferInfoList.Count; i++)
        {
            mBufferInfoList[i].lastTime -= 1;
            // Example: lastTime 5 reaches 3 on the second tick, which starts the fade, and reaches
            // 0 on the fifth, which removes the icon.
            if (mBufferInfoList[i].lastTime==3)
            {
                PlayAin(mBufferAlpha[i]);
            }
            if (mBufferInfoList[i].lastTime <= 0)
            {
                mBufferInfoList.RemoveAt(i);
                mBufferAlpha.RemoveAt(i);
                DestroyObject(mBufferList[i]);
                mBufferList.RemoveAt(i);
                SetBufferPos();
                // Stepping back keeps the next entry, now shifted into slot i, from being skipped.
                i--;
            }
        }
    }

    public void ClearBuffer()
    {
        for (int i = 0; i < mBufferList.Count; i++)
        {
            DestroyObject(mBufferList[i]);
        }
        mBufferList.Clear();
        mBufferInfoList.Clear();
        mBufferAlpha.Clear();
    }

    private void PlayAin(TweenAlpha alpha)
    {
        alpha.enabled = true;
        alpha.Play(true);
        alpha.Reset();
    }
}
