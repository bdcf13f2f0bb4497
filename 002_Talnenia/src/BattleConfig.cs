/*
 * Builds the battle rules for one level from two table rows: the level row found by levelId and
 * the level-type row found by that row's levelType. The constructor runs InitData only when both
 * lookups succeed; otherwise every property keeps its default and the lists stay empty. InitData
 * parses comma- and semicolon-separated strings into enums, lists and numbers, and copies several
 * results into static BattleAPI fields, so building a config changes state shared with the rest of
 * the battle code. Clear drops the rows and nulls the lists, so the object must not be read
 * afterwards.
 */
using System.Collections.Generic;

public class BattleConfig
{
    private LevelCsv mCsv;
    private LevelTypeCsv mConfig;

    public BattleEnum.BattleType Type { get; private set; }
    public BattleEnum.TimeType TimeType { get; private set; }
    public BattleEnum.AutoType AutoType { get; private set; }
    public BattleEnum.QuitType QuitType { get; private set; }
    public BattleEnum.ResultType ResultType { get; private set; }
    public BattleEnum.PetType PetType { get; private set; }
    public BattleEnum.AvatarType AvatarType { get; private set; }

    public List<int> TimeCount = new List<int>();              // 副本的限制时间

    public int FuHuoCount = 0;                           // 副本的服务器传过来的复活费的个数
    public List<int> HuFuo_Type = new List<int>();       // 复活费1:道具，2:元宝，3:金币
    public List<int> HuFuo_Num = new List<int>();        // 复活费花费

    public int MaxScore = 0;                             // 最大的得分

    public GetValue GuaedRebirth = null;                 // 挂机复活周期

    public int BossHpCount = 0;                          // Boss血条分割个数

    public BattleConfig(int levelId, int levelGrade)
    {
        if (ItemManager.getInstance.levelMap != null && ItemManager.getInstance.levelMap.TryGetValue(levelId, out mCsv))
        {
            if (ItemManager.getInstance.levelTypeMap.TryGetValue(mCsv.levelType, out mConfig))
            {
                InitData(levelGrade);
            }
        }
    }

    /// <summary>
    /// The lists are set to null, so any later read of TimeCount or the revive lists throws; build
    /// a new config instead of reusing this one.
    /// </summary>
    public void Clear()
    {
        mCsv = null;
        mConfig = null;
        HuFuo_Type.Clear();
        HuFuo_Type = null;
        HuFuo_Num.Clear();
        HuFuo_Num = null;
        TimeCount.Clear();
        TimeCount = null;
    }

    /// <summary>
    /// lv is the level grade passed to the constructor; it is read only when picking the boss bar
    /// count at the end.
    /// </summary>
    private void InitData(int lv)
    {
        // 战斗类型
        if (System.Enum.IsDefined(typeof(BattleEnum.BattleType), mCsv.levelType))
        {
            // Each enum here is assigned only when the table value is a defined member; an unknown
            // value leaves the property at its default and BattleAPI untouched.
            Type = (BattleEnum.BattleType)mCsv.levelType;
            BattleAPI.CsvType = this.Type;
        }

        // 副本限制时间
        if (!string.IsNullOrEmpty(mCsv.levelLimitTime))
        {
            // Unparsable entries are skipped, so "60,x,90" gives TimeCount [60, 90].
            string[] times = mCsv.levelLimitTime.Split(',');
            foreach (var str in times)
            {
                int t = 0;
                if (int.TryParse(str, out t))
                {
                    TimeCount.Add(t);
                }
            }
        }

        // 是否自动战斗
        if (System.Enum.IsDefined(typeof(BattleEnum.AutoType), mConfig.levelBattleAuto))
        {
            AutoType = (BattleEnum.AutoType)mConfig.levelBattleAuto;
            BattleAPI.CsvAutoType = AutoType;
        }

        // 退出规则和结算类型
        if (!string.IsNullOrEmpty(mConfig.levelQuitMode))
        {
            // i counts successfully parsed values only: the first becomes QuitType, the second
            // ResultType, and any later values are ignored. For "1,2" that is KeYi and ShiBai.
            int i = 0;
            string[] quitModes = mConfig.levelQuitMode.Split(',');
            foreach (var str in quitModes)
            {
                int t = 0;
                if (int.TryParse(str, out t))
                {
                    if (i == 0)
                    {
                        // 退出规则类型
                        if (System.Enum.IsDefined(typeof(BattleEnum.QuitType), t))
                        {
                            QuitType = (BattleEnum.QuitType)t;
                            BattleAPI.CsvQuitType = QuitType;
                        }
                    }
                    else if (i == 1)
                    {
                        // 结算类型
                        if (System.Enum.IsDefined(typeof(BattleEnum.ResultType), t))
                        {
                            ResultType = (BattleEnum.ResultType)t;
                            BattleAPI.CsvResultType = ResultType;
                        }
                    }

                    i++;
                }
            }
        }
        
        // 复活费个数
        if (!string.IsNullOrEmpty(mConfig.levelReliveMode))
        {
            // The first ';' segment is the count; each later segment is 'type,cost', whose first
            // value goes to HuFuo_Type and every further value to HuFuo_Num. For "2;1,50;2,100"
            // that gives FuHuoCount 2, HuFuo_Type [1, 2] and HuFuo_Num [50, 100].
            int i = 0;
            string[] feiyong = mConfig.levelReliveMode.Split(';');
            foreach (var str in feiyong)
            {
                if (i == 0)
                {
                    int c = 0;
                    if (int.TryParse(str, out c))
                    {
                        FuHuoCount = c;
                    }
                }
                else
                {
                    int j = 0;
                    string[] number = str.Split(',');
                    foreach (var num in number)
                    {
                        if (j == 0)
                        {
                            int t = 0;
                            if (int.TryParse(num, out t))
                            {
                                HuFuo_Type.Add(t);
                            }
                        }
                        else
                        {
                            int n = 0;
                            if (int.TryParse(num, out n))
                            {
                                HuFuo_Num.Add(n);
                            }
                        }

                        // j advances even when a value fails to parse, so after a bad type the
                        // next value still counts as a cost.
                        j++;
                    }
                 }
                i++;
            }
        }
        else
        {
            FuHuoCount = 0;
        }
        
        // 副本得分
        if (!string.IsNullOrEmpty(mCsv.levelScore))
        {
            // MaxScore keeps the largest parsed value; because it starts at 0, a list of only
            // negative numbers leaves it at 0.
            string[] jifen = mCsv.levelScore.Split(',');
            foreach (var score in jifen)
            {
                int t = 0;
                if (int.TryParse(score, out t))
                {
                    if (MaxScore < t)
                    {
                        MaxScore = t;
                    }
                }
            }
        }

        // 副本中宠物的形态
        if (System.Enum.IsDefined(typeof(BattleEnum.PetType), mConfig.levelMountMode))
        {
            PetType = (BattleEnum.PetType)mConfig.levelMountMode;
        }

        // 副本中角色的平铺形态
        if (System.Enum.IsDefined(typeof(BattleEnum.AvatarType), mConfig.levelAvatarShow))
        {
            AvatarType = (BattleEnum.AvatarType)mConfig.levelAvatarShow;
            BattleAPI.CsvAvatarType = AvatarType;
        }

        // 挂机关卡复活倒计时、复活时间增加、复活时间增加值上限
        string guardeRebirthString = ItemManager.getInstance.gameConfigMap.getValue("everGuardReviveTime","gameConfigMap").gameConfigValue;
        // The game-config value is read as min, increment and cap. jsIndex counts parsed numbers
        // only, and GuaedRebirth is created when the third one is read. With fewer than three it
        // stays null, and extra numbers are ignored.
        if (!string.IsNullOrEmpty(guardeRebirthString))
        {
            int jsIndex = 0;
            int min = 0;
            int add = 0;
            int max = 0;
            string[] strss = guardeRebirthString.Split(',');
            foreach (var str in strss)
            {
                int v = 0;
                if (int.TryParse(str, out v))
                {
                    switch (jsIndex)
                    {
                        case 0:
                            min = v;
                            break;
                        case 1:
                            add = v;
                            break;
                        case 2:
                            max = v;
                            GuaedRebirth = new GetValue(min, add, max);
                            break;
                    }

                    jsIndex++;
                }
            }
        }

        if (!string.IsNullOrEmpty(mCsv.levelBossHpNum))
        {
            // Walks the parsed counts, keeping the latest in BossHpCount and stopping at position
            // lv. It picks the entry for this grade, or the last one if the list is shorter. For
            // "3,5,8", lv 1 gives 5 and lv 5 gives 8.
            int i = 0;
            string[] jifen = mCsv.levelBossHpNum.Split(',');
            foreach (var score in jifen)
            {
                int t = 0;
                if (int.TryParse(score, out t))
                {
                    BossHpCount = t;
                    if (i == lv)
                    {
                        break;
                    }
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Holds the three numbers parsed from the guard revive setting.
    /// </summary>
    public class GetValue
    {
        public float MinValue = 0;
        public float AddValue = 0;
        public float MaxValue = 0;

        public GetValue(float min ,float add ,float max)
        {
            MinValue = min;
            AddValue = add;
            MaxValue = max;
        }

        /// <summary>
        /// Returns MinValue plus AddValue per step, capped at MaxValue but not floored. With 10, 5
        /// and 30, index 3 gives 25 and index 5 gives 30.
        /// </summary>
        public float GetIndex(int index)
        {
            float retValue = MinValue + AddValue * index;

            if (retValue > MaxValue)
            {
                retValue = MaxValue;
            }

            return retValue;
        }
    }
}
