/*
 * Holds the client-side PVE progress model. At construction it builds one chapter object per
 * chapter table row and one level object per level table row, keyed by their table ids. Server
 * responses passed to InitChapter, InitLevel and InitStar then fill in their state, and the Update
 * calls apply single changes the same way. Any id missing from the maps is silently ignored. It
 * also tracks the current chapter and the current JingYing chapter, and exposes a sweep label and
 * an item count.
 */
using CommonLang;

public class BSD_PVE
{
    private const string SWEEPNUM = "sweepNum";
    private const int SAODANGJUAN = 20001002;

    private HashMap<int, BSD_PVE_Chapter> mChapters;

    private HashMap<int, BSD_PVE_Level> mLevels;

    /// <summary>
    /// Set only by InitChapter(data), so it stays 0 until a server chapter list arrives.
    /// </summary>
    private int mCurrateChapter;

    private int mCurrateJingYing;

    public BSD_PVE()
    {
        InitChapter();
        InitLevels();
        InitString();
    }

    private void InitChapter()
    {
        mChapters = new HashMap<int, BSD_PVE_Chapter>();
        foreach (ChapterCsv csv in ItemManager.getInstance.chapterMap.Values)
        {
            mChapters.Add(csv.chapterId, new BSD_PVE_Chapter(csv));
        }
    }

    private void InitLevels()
    {
        mLevels = new HashMap<int, BSD_PVE_Level>();
        foreach (LevelCsv csv in ItemManager.getInstance.levelMap.Values)
        {
            mLevels.Add(csv.levelId, new BSD_PVE_Level(csv));
        }
    }

    /// <summary>
    /// Every chapter whose state after InitNet is RenWu or YiKaiQi overwrites the current chapter,
    /// so the last such entry in data.Chapters wins. The JingYing current chapter moves only when
    /// that chapter reports JingYing content; otherwise it keeps its earlier value. The winning
    /// chapter is then forced to the RenWu state through InitTask.
    /// </summary>
    public void InitChapter(BSS_PVE_Response_ChapterList data)
    {
        if (data != null)
        {
            foreach (BSS_PVE_Response_ChapterList.ChapterState state in data.Chapters)
            {
                BSD_PVE_Chapter c = null;
                if (mChapters.TryGetValue(state.ChaterId, out c))
                {
                    c.InitNet(state);
                    if (c.IsShowLv2)
                    {
                        mCurrateChapter = c.ChapterId;
                        if (c.IsHaveJingYing)
                        {
                            mCurrateJingYing = mCurrateChapter;
                        }
                    }
                }
            }
            BSD_PVE_Chapter cur = null;
            if (mChapters.TryGetValue(mCurrateChapter, out cur))
            {
                cur.InitTask();
            }
        }
    }

    public void InitLevel(BSS_PVE_Response_LevelList data)
    {
        if (data != null)
        {
            foreach (BSS_PVE_Response_LevelList.LevelState state in data.Levels)
            {
                BSD_PVE_Level l = null;
                if (mLevels.TryGetValue(state.LevelId, out l))
                {
                    l.InitNet(state);
                }
            }
        }
    }

    /// <summary>
    /// The loop runs after the single-level call and tests each level's state as it stands then,
    /// including the level just marked.
    /// </summary>
    public void InitTask(int id)
    {
        BSD_PVE_Level l1 = null;
        if (mLevels.TryGetValue(id, out l1))
        {
            l1.InitTask();
        }
        foreach (BSD_PVE_Level l2 in mLevels.Values)
        {
            if (l2.LevelState == BSD_PVE_Enum.LevelState.JinXingZhong)
            {
                l2.InitNotTask();
            }
        }
    }

    public void InitLevel(BSS_PVE_Response_LevelInfo data)
    {
        if (data != null)
        {
            BSD_PVE_Level l = null;
            if(mLevels.TryGetValue(data.LevelId, out l))
            {
                l.InitNet(data);
            }
        }
    }

    public void InitStar(BSS_PVE_Response_BaoXiang data)
    {
        if (data != null)
        {
            BSD_PVE_Chapter c =null;
            if (mChapters.TryGetValue(data.ChapterId, out c))
            {
                c.InitStar(data);
            }
        }
    }

    public void UpdateStar(int id, byte type, short star)
    {
        BSD_PVE_Chapter c = null;
        if (mChapters.TryGetValue(id, out c))
        {
            c.UpdateStar(type, star);
        }
    }

    public void UpdateLevelBuy(int l)
    {
        BSD_PVE_Level le = null;
        if (mLevels.TryGetValue(l, out le))
        {

            le.UpdateBuy();
        }
    }

    public void UpdateLevelSweep(int l, int count)
    {
        BSD_PVE_Level le = null;
        if (mLevels.TryGetValue(l, out le))
        {
            le.UpdateSweep(count);
        }
    }

    /// <summary>
    /// True only for a known id whose chapter state is RenWu or YiKaiQi.
    /// </summary>
    public bool IsChapterOpen(int id)
    {
        BSD_PVE_Chapter c = null;
        if (mChapters.TryGetValue(id, out c))
        {
            return c.IsShowLv2;
        }
        return false;
    }

    /// <summary>
    /// Returns the internal map itself, so changes made by callers alter this model.
    /// </summary>
    public HashMap<int, BSD_PVE_Chapter> Chapters
    {
        get{
            return mChapters;
        }
    }

    public int CurrateChapter 
    {
        get {
            return mCurrateChapter;
        }
    }

    public int CurrateJingYing {
        get {
            return mCurrateJingYing;
        }
    }

    public HashMap<int, BSD_PVE_Level> Levels
    {
        get {
            return mLevels;
        }
    }

    public string SweepNumString { get; private set; }
    private void InitString()
    {
        // Reads entry 1 of the sweepNum dictionary row once, at construction.
        SweepNumString = ItemManager.getInstance.gameDictMap.getValue(SWEEPNUM, "gameDictMap1").getValue(1, "gameDictMap2");
    }

    public int GetSaoDangJuan()
    {
        return RoleDataManager.getInstance().getItemCount(SAODANGJUAN);
    }

}
