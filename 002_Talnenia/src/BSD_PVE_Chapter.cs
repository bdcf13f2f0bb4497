/*
 * Models one chapter. Its fixed data comes from its table row: titles, resources, the chapters
 * before and after it, and comma-separated lists of PuTong and JingYing level ids. Server state is
 * applied by InitNet, InitStar, UpdateStar and InitTask. Star progress and reward boxes are kept
 * separately for the two level types, chosen by a type code of 1 or 2 from the server or by
 * LevelType from callers. Visibility flags compare the numeric chapter state, which starts at
 * WeiKaiQi, so nothing shows until InitNet runs.
 */
using System;
using System.Collections.Generic;

using CommonUI.Display;

public class BSD_PVE_Chapter
{
    #region Param for Child

    /// <summary>
    /// One star-reward box, built from a server StarState entry.
    /// </summary>
    public class StarReward
    {
        public int StarNum;

        public BSD_PVE_Enum.StarState State = BSD_PVE_Enum.StarState.YiLing;

        public List<BSS_PVE_Response_BaoXiang.StarItem> Items = new List<BSS_PVE_Response_BaoXiang.StarItem>();

        public StarReward(BSS_PVE_Response_BaoXiang.StarState data)
        {
            StarNum = data.NeedStar;
            // A server value that is not a defined StarState leaves State at its YiLing default.
            if (Enum.IsDefined(typeof(BSD_PVE_Enum.StarState), (int)data.State))
            {
                State = (BSD_PVE_Enum.StarState)data.State;
            }
            // Replaces the empty starting list with the server's list.
            Items = data.Items;
        }

        public void Dispose()
        {

        }
    }

    #endregion

    private ChapterCsv mCsv;

    private List<int> mPuTongLevels;

    private List<int> mJingYingLevels;

    private bool mIsHave_PuTong;

    private bool mIsHave_JingYing;

    private int mStarHave_PuTong;

    private int mStarHave_JingYing;

    /// <summary>
    /// Highest NeedStar among the reward boxes, used as the denominator in StarProcess.
    /// </summary>
    private int mStarCount_PuTong;

    private int mStarCount_JingYing;

    private List<StarReward> mRewards_PuTong;

    private List<StarReward> mRewards_JingYing;

    private BSD_PVE_Enum.ChapterState mState = BSD_PVE_Enum.ChapterState.WeiKaiQi;

    public BSD_PVE_Chapter(ChapterCsv csv)
    {
        mCsv = csv;
        ChapterId = mCsv.chapterId;
        InitLast();
        InitLevels();
    }

    public int ChapterId { get; private set; }

    public int LastId { get; private set; }

    public int NextId { get; private set; }

    /// <summary>
    /// Overwrites the state and both content flags on each server chapter list.
    /// </summary>
    public void InitNet(BSS_PVE_Response_ChapterList.ChapterState data)
    {
        mState = data.State;
        mIsHave_PuTong = data.HavePuTong;
        mIsHave_JingYing = data.HaveJingYing;
    }

    /// <summary>
    /// Type 1 fills the PuTong fields, type 2 fills the JingYing fields, and any other type changes
    /// nothing. The reward list is rebuilt on each call, but the star total only grows, because it
    /// keeps the largest NeedStar seen across earlier calls too. For boxes needing 5, 10 and 15
    /// stars, the total becomes 15.
    /// </summary>
    public void InitStar(BSS_PVE_Response_BaoXiang data)
    {
        if (data.ChapterType == 1)
        {
            mStarHave_PuTong = data.StarCount;
            mRewards_PuTong = new List<StarReward>();
            foreach (BSS_PVE_Response_BaoXiang.StarState state in data.Stars)
            {
                if (state.NeedStar > mStarCount_PuTong)
                {
                    mStarCount_PuTong = state.NeedStar;
                }
                mRewards_PuTong.Add(new StarReward(state));
            }
        }
        else if (data.ChapterType == 2)
        {
            mStarHave_JingYing = data.StarCount;
            mRewards_JingYing = new List<StarReward>();
            foreach (BSS_PVE_Response_BaoXiang.StarState state in data.Stars)
            {
                if (state.NeedStar > mStarCount_JingYing)
                {
                    mStarCount_JingYing = state.NeedStar;
                }
                mRewards_JingYing.Add(new StarReward(state));
            }
        }
    }

    /// <summary>
    /// InitStar for the same type must have run first, since the reward list iterated here is
    /// created there. Every box whose StarNum equals star is marked YiLing.
    /// </summary>
    public void UpdateStar(byte type, short star)
    {
        if (type == 1)
        {
            foreach (StarReward sr in mRewards_PuTong)
            {
                if (sr.StarNum == star)
                {
                    sr.State = BSD_PVE_Enum.StarState.YiLing;
                }
            }
        }
        if (type == 2)
        {
            foreach (StarReward sr in mRewards_JingYing)
            {
                if (sr.StarNum == star)
                {
                    sr.State = BSD_PVE_Enum.StarState.YiLing;
                }
            }
        }
    }

    /// <summary>
    /// NextId comes straight from chapterPost. LastId is the chapter whose chapterPost points here,
    /// with the last match met while iterating the table winning, and it stays 0 if none matches.
    /// </summary>
    private void InitLast()
    {
        NextId = mCsv.chapterPost;
        foreach (ChapterCsv csv in ItemManager.getInstance.chapterMap.Values)
        {
            if (csv.chapterPost == ChapterId)
            {
                LastId = csv.chapterId;
            }
        }
    }

    /// <summary>
    /// An empty field leaves that list null. Pieces that are not integers are skipped, so
    /// "1001,1002,,x" yields 1001 and 1002.
    /// </summary>
    public void InitLevels()
    {
        //普通关卡
        if (!string.IsNullOrEmpty(mCsv.chapterCommonLevels))
        {
            mPuTongLevels = new List<int>();
            string[] levels = mCsv.chapterCommonLevels.Split(new char[] { ',' });
            foreach (string lv in levels)
            {
                int l = 0;
                if (int.TryParse(lv, out l))
                {
                    mPuTongLevels.Add(l);
                }
            }
        }
        //精英关卡
        if (!string.IsNullOrEmpty(mCsv.chapterEliteLevels))
        {
            mJingYingLevels = new List<int>();
            string[] levels = mCsv.chapterEliteLevels.Split(new char[] { ',' });
            foreach (string lv in levels)
            {
                int l = 0;
                if (int.TryParse(lv, out l))
                {
                    mJingYingLevels.Add(l);
                }
            }
        }
    }

    /// <summary>
    /// Forces the state to RenWu, which makes both IsShowLv1 and IsShowLv2 true.
    /// </summary>
    public void InitTask()
    {
        mState = BSD_PVE_Enum.ChapterState.RenWu;
    }

    public BSD_PVE_Enum.ChapterState ChapterState
    {
        get {
            return mState;
        }
    }

    /// <summary>
    /// True for RenWu, YiKaiQi and DaiKaiQi; false for WeiKaiQi and KeKaiQi.
    /// </summary>
    public bool IsShowLv1
    {
        get {
            return (int)mState < 3;
        }
    }

    /// <summary>
    /// True only for RenWu and YiKaiQi.
    /// </summary>
    public bool IsShowLv2
    {
        get
        {
            return (int)mState < 2;
        }
    }

    public string ChapterTitle
    {
        get {
            return mCsv.chapterTitleLang;
        }
    }

    public string ChapterName
    {
        get
        {
            return mCsv.chapterNameLang;
        }
    }

    public string ChapterRes
    {
        get {
            return mCsv.chapterRes;
        }
    }

    public string ChapterOpenTip
    {
        get
        {
            return mCsv.chapterDescOpenLang;
        }
    }

    /// <summary>
    /// Null when the table row has no PuTong levels.
    /// </summary>
    public List<int> PuTongLevels
    {
        get {
            return mPuTongLevels;
        }
    }

    public List<int> JingYingLevels
    {
        get
        {
            return mJingYingLevels;
        }
    }

    public bool IsHavePuTong
    {
        get {
            return mIsHave_PuTong;
        }
    }

    public bool IsHaveJingYing
    {
        get {
            return mIsHave_JingYing;
        }
    }

    /// <summary>
    /// Returns the owned star count as text, or an empty string for XinShou, ZuDui or any other
    /// type.
    /// </summary>
    public string StarHave(BSD_PVE_Enum.LevelType type)
    {
        string ret = string.Empty;
        if (type == BSD_PVE_Enum.LevelType.PuTong)
        {
            ret = mStarHave_PuTong + string.Empty;
        }
        else if (type == BSD_PVE_Enum.LevelType.JingYing)
        {
            ret = mStarHave_JingYing + string.Empty;
        }
        return ret;
    }

    /// <summary>
    /// Divides owned stars by the largest NeedStar, giving 0 when that total is 0. For example, 10
    /// owned of 15 gives about 0.667.
    /// </summary>
    public float StarProcess(BSD_PVE_Enum.LevelType type)
    {
        float ret = 0f;
        if (type == BSD_PVE_Enum.LevelType.PuTong)
        {
            if (mStarCount_PuTong > 0)
            {
                ret = (float)mStarHave_PuTong / (float)mStarCount_PuTong;
            }
        }
        else if (type == BSD_PVE_Enum.LevelType.JingYing)
        {
            if (mStarCount_JingYing > 0)
            {
                ret = (float)mStarHave_JingYing / (float)mStarCount_JingYing;
            }
        }
        return ret;
    }

    /// <summary>
    /// Null for types other than PuTong and JingYing, and also before InitStar has run for that
    /// type.
    /// </summary>
    public List<StarReward> Rewards(BSD_PVE_Enum.LevelType type)
    {
        if (type == BSD_PVE_Enum.LevelType.PuTong)
        {
            return mRewards_PuTong;
        }
        else if (type == BSD_PVE_Enum.LevelType.JingYing)
        {
            return mRewards_JingYing;
        }
        return null;
    }

}
