/*
 * Holds one PVE level. Static values are parsed once from its LevelCsv row when the object is
 * built. Server-driven state (level state, stars, remaining attempts, resets, task flags) arrives
 * later through the two InitNet overloads, InitTask and InitNotTask. UpdateBuy and UpdateSweep
 * adjust the counts locally after a purchase or a sweep. The getters format these values for
 * display.
 */
using System.Collections.Generic;
using System;

public class BSD_PVE_Level
{
    public int LevelId { get; private set; }
    private LevelCsv mCsv;
    private BSD_PVE_Enum.LevelType mType = BSD_PVE_Enum.LevelType.PuTong;
    private BSD_PVE_Enum.LevelState mState = BSD_PVE_Enum.LevelState.WeiKaiQi;
    private int mIndex;
    private int mStar;
    private short mTiaoZhan;
    private short mChongZhi;
    private short mVip;
    private List<int> mItems;
    private int mBpNeed;
    private int mSpCost;
    private int mRoleExp;
    private bool IsShowRenwu = false;
    private bool IsNotShowRenwu = false;
    public BSD_PVE_Level(LevelCsv csv)
    {
        mCsv = csv;
        Init();
    }

    private void Init()
    {
        LevelId = mCsv.levelId;
        // Zero-based position used to pick this level's entry from the comma lists below;
        // levelGrade 1 selects the first entry.
        mIndex = mCsv.levelGrade - 1;
        // When the CSV type number is not a defined LevelType value, mType keeps its PuTong
        // default.
        if (Enum.IsDefined(typeof(BSD_PVE_Enum.LevelType), mCsv.levelType))
        {
            mType = (BSD_PVE_Enum.LevelType)mCsv.levelType;
        }
        // A null or empty levelRewardShow leaves mItems null rather than empty, so RewardShow can
        // return null; entries that fail to parse are skipped.
        if (!string.IsNullOrEmpty(mCsv.levelRewardShow))
        {
            mItems = new List<int>();
            string[] ss = mCsv.levelRewardShow.Split(',');
            foreach (string s in ss)
            {
                int i = 0;
                if (int.TryParse(s, out i))
                {
                    mItems.Add(i);
                }
            }
        }
        // Keeps only the entry at position mIndex. The index advances even for an entry that fails
        // to parse, so positions stay aligned. With levelGrade 2, "10,20,30" gives 20, "10,x,30"
        // leaves 0, and a list shorter than the grade also leaves 0.
        if (!string.IsNullOrEmpty(mCsv.levelRoleExp))
        {
            int index = 0;
            string[] ss = mCsv.levelRoleExp.Split(',');
            foreach (string s in ss)
            {
                int i = 0;
                if (int.TryParse(s, out i))
                {
                    if (mIndex == index)
                    {
                        mRoleExp = i;
                    }
                }
                index++;
            }
        }
        // Same positional pick as levelRoleExp, applied to levelBpNeed.
        if (!string.IsNullOrEmpty(mCsv.levelBpNeed))
        {
            int index = 0;
            string[] ss = mCsv.levelBpNeed.Split(',');
            foreach (string s in ss)
            {
                int i = 0;
                if (int.TryParse(s, out i))
                {
                    if (mIndex == index)
                    {
                        mBpNeed = i;
                    }
                }
                index++;
            }
        }
        // Same positional pick again, for levelSpCost.
        if (!string.IsNullOrEmpty(mCsv.levelSpCost))
        {
            int index = 0;
            string[] ss = mCsv.levelSpCost.Split(',');
            foreach (string s in ss)
            {
                int i = 0;
                if (int.TryParse(s, out i))
                {
                    if (mIndex == index)
                    {
                        mSpCost = i;
                    }
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Resets both task flags, so InitTask or InitNotTask must be called after this overload or the
    /// flag they set is lost.
    /// </summary>
    public void InitNet(BSS_PVE_Response_LevelList.LevelState data)
    {
        mState = data.State;
        mStar = data.LevelStar;
        IsShowRenwu = false;
        IsNotShowRenwu = false;
    }

    public void InitTask() {
        IsShowRenwu = true;
    }

    public void InitNotTask() {
        IsNotShowRenwu = true;
    }

    /// <summary>
    /// Copies remaining attempts, resets left and the VIP figure from a LevelInfo response.
    /// </summary>
    public void InitNet(BSS_PVE_Response_LevelInfo data)
    {
        mTiaoZhan = data.TiaoZhan;
        mChongZhi = data.ChongZhi;
        mVip = data.VipCount;
    }

    /// <summary>
    /// Refills attempts to the CSV maximum and uses up one reset.
    /// </summary>
    public void UpdateBuy()
    {
        mTiaoZhan = (short)mCsv.levelCount;
        mChongZhi--;
    }

    /// <summary>
    /// Subtracts only while attempts remain and clamps the result at zero: 3 attempts swept 5 times
    /// gives -2, stored as 0.
    /// </summary>
    public void UpdateSweep(int count)
    {
        if (mTiaoZhan > 0)
        {
            mTiaoZhan -= (short)count;
            mTiaoZhan = mTiaoZhan < 0 ? (short)0 : mTiaoZhan;
        }
    }

    public BSD_PVE_Enum.LevelType LevelType
    {
        get { return mType; }
    }

    public BSD_PVE_Enum.LevelState LevelState
    {
        get { return mState; }
    }

    /// <summary>
    /// Relies on enum declaration order: any state declared before TongJiNo counts as shown.
    /// </summary>
    public bool IsShow
    {
        get { return mState < BSD_PVE_Enum.LevelState.TongJiNo; }
    }

    public string LevelName
    {
        get { return mCsv.levelNameLang; }
    }

    public string LevelOpenTip
    {
        get { return mCsv.levelDescLang; }
    }

    public int LevelPropose
    {
        get { return mBpNeed; }
    }

    public int LevelExp
    {
        get { return mRoleExp; }
    }

    public int LevelSp
    {
        get { return mSpCost; }
    }

    public int LevelStar
    {
        get { return mStar; }
    }

    public int CiShu_Int
    {
        get { return mTiaoZhan; }
    }

    /// <summary>
    /// Remaining attempts over the CSV maximum, e.g. "2/5".
    /// </summary>
    public string CiShu_String
    {
        get { return mTiaoZhan + "/" + mCsv.levelCount; }
    }

    public string Price_String
    {
        get { return mCsv.levelPrice + ""; }
    }

    public bool IsCanBuy()
    {
        return mChongZhi > 0;
    }

    /// <summary>
    /// Resets left over mVip, both taken from the LevelInfo response.
    /// </summary>
    public string BuyCiShu
    {
        get { return mChongZhi + "/" + mVip; }
    }

    public List<int> RewardShow
    {
        get { return mItems; }
    }

    public bool IsTask {
        get { return IsShowRenwu; }
    }

    public bool IsNotTask { get { return IsNotShowRenwu; } }

    public string LevelIcon
    {
        get { return mCsv.levelRes; }
    }
}
