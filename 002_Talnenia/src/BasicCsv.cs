using System;

/// <summary>
/// 场景
/// </summary>
public class SceneCsv : SceneCsvRaw
{
}

/// <summary>
/// 签到表解析(根据CSV自动生成)
/// </summary>
public class SignInCsv
{
    public int signId;                                             //签到ID
    public int signSort;                                 //排序
    public string signReward;                                  //钱币物品数量
    public int signVipDouble;
    private bool isFirst = true;
    /// <summary>
    /// Fixed at two slots and filled by init, so GetRewardItem returns zeros until init has run.
    /// </summary>
    private int[] rewardItems = new int[2];
    /// <summary>
    /// Returns the live array, not a copy, so writes by a caller change this record's reward.
    /// </summary>
    public int[] GetRewardItem()
    {
        return rewardItems;
    }

    /// <summary>
    /// 解析
    /// </summary>
    public void init()
    {
        if (isFirst)
        {
            //钱币
            string[] objArr = signReward.Split(';');
            for (int i = 0; i < objArr.Length; ++i)
            {
                string str = objArr[i];
                // The group needs at least two comma fields; with fewer, indexing innerArr throws.
                // An empty signReward also throws here, because Split gives one empty string that
                // Int32.Parse rejects.
                string[] innerArr = str.Split(',');
                rewardItems[0] = Int32.Parse(innerArr[0]);
                rewardItems[1] = Int32.Parse(innerArr[1]);
                break;
            }
            // Clearing the flag makes later calls a no-op, so the reward is parsed once per
            // record.
            isFirst = false;
        }
    }
}
/// <summary>
/// 游戏设置
/// </summary>
public class SettingsCsv : SettingsCsvRaw
{
    public SettingsCsv()
    { 
    }
    /// <summary>
    /// Copies every field of the settings row one by one. A field added to SettingsCsvRaw must also
    /// be added here, or copies will leave it at its default.
    /// </summary>
    public SettingsCsv(SettingsCsv item)
    {
        settingId = item.settingId;
        settingTabEnum = item.settingTabEnum;
        settingType = item.settingType;
        settingParas = item.settingParas;
        settingTexts = item.settingTexts;
        settingDefault = item.settingDefault;
    }
}
