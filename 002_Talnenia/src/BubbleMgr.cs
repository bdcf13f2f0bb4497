/*
 * Plays a timed sequence of speech bubbles over units and reports them to an IBattleHandler. Talks
 * must be queued with AddTalk after InitBubbleMgr, because InitBubbleMgr clears the queue. UpDate
 * then advances a millisecond clock and reports each talk's start, per-frame screen position and
 * end through the handler. When as many talks have ended as were added, the session ends itself,
 * and a battle paused by InitBubbleMgr resumes. In a paused session, ShowNext skips ahead to the
 * next talk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CommonAI.Zone;

public class BubbleMgr
{
    public class BubbleTalk
    {
        public int talkId;//气泡Id
        public string talkContent;
        public bool isQiPao;
        UnitCell mUnit;
        int mDelayTime;
        int mKeepTime;
        bool IsStart;
        bool IsEnd;

        /// <summary>
        /// Delay and keep times come from the talk info in milliseconds and are measured on the
        /// session clock.
        /// </summary>
        public BubbleTalk(UnitCell unit, BubbleTalkEvent.TalkInfo info, bool qipao)
        {
            mUnit = unit;
            talkContent = info.TalkContent;
            mDelayTime = info.TalkDelayTimeMS;
            mKeepTime = info.TalkKeepTimeMS;
            isQiPao = qipao;
            IsStart = false;
            IsEnd = false;
        }

        public bool CheckStart(int t)
        {
            if (!IsStart)
            {
                // The comparison is strict, so a talk with a 500 ms delay starts on the first
                // update whose clock exceeds 500. It reports true only once.
                if (t > mDelayTime)
                {
                    IsStart = true;
                    return true;
                }
            }
            return false;
        }

        public bool CheckEnd(int t)
        {
            if (!IsEnd)
            {
                // The talk ends once the clock passes delay plus keep time, for example 500 + 2000
                // = 2500 ms. Like CheckStart, it reports true only once.
                if (t > (mDelayTime + mKeepTime))
                {
                    IsEnd = true;
                    return true;
                }
            }
            return false;
        }

        public bool CheckShowing()
        {
            return IsStart && !IsEnd;
        }

        public Vector3 GetPos()
        {
            Vector3 pos = Vector3.zero;
            if (IsStart && !IsEnd)
            {
                if (mUnit != null)
                {
                    pos = mUnit.GetHeadPos();
                }
            }
            return pos;
        }

        public void Clear()
        {
            mUnit = null;
        }
    }

    /// <summary>
    /// Source of bubble ids. Clear does not reset it, so ids keep increasing across sessions.
    /// </summary>
    private int TalkId;

    private List<BubbleTalk> mTalks = new List<BubbleTalk>();
    /// <summary>
    /// Each talk's delay in insertion order. ShowNext indexes this list by the number of talks
    /// started so far.
    /// </summary>
    private List<int> mTimes = new List<int>();
    private bool isStart = false;
    private bool isPause = false;

    private int mTimeMS = 0;
    private int mIndexS = 0;
    private int mIndexE = 0;
    private int mCount = 0;

    Camera mMainCam;
    IBattleHandler mUI;


    public BubbleMgr(IBattleHandler ui)
    {
        mUI = ui;
        mMainCam = Camera.main;
        TalkId = 0;
    }


    public void InitBubbleMgr(bool pause)
    {
        Clear();
        isStart = true;
        isPause = pause;
        if (isPause)
        {
            BattleAPI.BattlePause(true);
        }
    }

    public void EndBubbleMgr()
    {
        isStart = false;
        if (isPause)
        {
            BattleAPI.BattlePause(false);
        }
        Clear();
    }

    void Clear()
    {
        mTimeMS = 0;
        mIndexS = 0;
        mIndexE = 0;
        mCount = 0;
        foreach (var talk in mTalks)
        {
            if (mUI != null)
            {
                mUI.BubbleEnd(talk.talkId);
            }
        }
        mTalks.Clear();
        mTimes.Clear();
    }

    public void UpDate()
    {
        if (isStart)
        {
            // deltaTime is truncated to whole milliseconds, so a 16.7 ms frame adds 16.
            mTimeMS += (int)(Time.deltaTime * 1000);
            foreach (var talk in mTalks)
            {
                if (talk.CheckStart(mTimeMS))
                {
                    talk.talkId = TalkId++;//气泡Id
                    mIndexS++;
                    Vector3 spos = GetScreenPos(talk.GetPos());
                    mUI.BubbleStart(talk.talkId, spos, talk.talkContent, talk.isQiPao);
                }
                if (talk.CheckEnd(mTimeMS))
                {
                    mIndexE++;
                    mUI.BubbleEnd(talk.talkId);
                }
                if (talk.CheckShowing())
                {
                    Vector3 spos = GetScreenPos(talk.GetPos());
                    mUI.BubbleUpdate(talk.talkId, spos);
                }
            }

            // With no talks added, mCount is 0 and the session ends on its first update.
            if (mIndexE >= mCount)
            {
                EndBubbleMgr();
            }
        }
    }

    public void Dispose()
    {
        if (mTalks != null)
        {
            for (int i = 0; i < mTalks.Count; i++)
            {
                mTalks[i].Clear();
            }
            mTalks.Clear();
            mTalks = null;
        }
        mTimes = null;
        mUI = null;
    }

    public void AddTalk(UnitCell unit, BubbleTalkEvent.TalkInfo info, bool qipao)
    {
        mTalks.Add(new BubbleTalk(unit, info, qipao));
        mTimes.Add(info.TalkDelayTimeMS);
        mCount++;
    }

    //强制开始下一
    public void ShowNext()
    {
        if (isPause)
        {
            if (mIndexS < mCount)
            {
                // Jumping the clock to the next unstarted talk's delay makes that talk start on
                // the next update, because CheckStart needs the clock to exceed the delay. This
                // picks the intended talk only when talks were added in increasing delay order.
                mTimeMS = mTimes[mIndexS];
            }
            else
            {
                // Once every talk has started, the clock jumps far past all end times so the
                // remaining talks end on the next update. Using half of Int32.MaxValue leaves room
                // for the per-frame addition.
                mTimeMS = Int32.MaxValue / 2;
            }
        }
    }

    Vector3 GetScreenPos(Vector3 pos)
    {
        if (Camera.main != null)
        {
            Vector3 scrPos = Camera.main.WorldToScreenPoint(pos);
            // The y axis is flipped to count from the top of the screen: on a 720-pixel screen, y
            // 700 becomes 20.
            scrPos.y = Screen.height - scrPos.y;
            return scrPos;
        }
        return Vector3.zero;
    }
}
