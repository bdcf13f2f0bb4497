/*
 * Singleton that turns ladder reward table rows into reward data for a player's best and daily
 * ranking, and builds replica view objects on request. Both reward lookups read the row list
 * stored under one type key in ItemManager's ladderRewardMap. Each compares the ranking with each
 * row's ladderRankUp threshold to pick a row, then parses that row's ladderRewardList, a
 * ';'-separated list of "itemId,count" pairs.
 */
using System.Collections.Generic;
using Talnenia.Net;

public class ActivityLevelData
{
    /// <summary>
    /// Keys into ladderRewardMap; the highest-ranking key also becomes the status of the reward
    /// returned from the top-row branch.
    /// </summary>
    private const int LadderRewardTypeHighest = 1; //最高排名
    private const int LadderRewardTypeDaily = 2;   //每日奖励

    private ActivityLevelData() { }
    /// <summary>
    /// Created on the first GetInstance call; there is no locking.
    /// </summary>
    private static ActivityLevelData mInstance = null;

    public static ActivityLevelData GetInstance()
    {
        if (mInstance == null)
            mInstance = new ActivityLevelData();
        return mInstance;
    }

    /// <summary>
    /// 获取今日最高排名奖励
    /// </summary>
    /// <param name="_hightestRanking">今日最高排名</param>
    /// <returns></returns>
    public HighestRewardInfo getHighestReward(int _hightestRanking)
    {
        // A ranking at or above the first row's threshold returns that row with status 1.
        // Otherwise the scan runs from the last row backward and returns the first row whose
        // threshold exceeds the ranking, with status 0. With thresholds [100, 50, 10], ranking 150
        // gives row 0, 30 gives row 1 and 5 gives row 2.
        List<LadderRewardCsv> LadderRewardCsvList = ItemManager.getInstance.ladderRewardMap[LadderRewardTypeHighest];
        if (_hightestRanking >= LadderRewardCsvList[0].ladderRankUp)
        {
            List<ItemBase> itemBaseList = new List<ItemBase>();
            string[] res = LadderRewardCsvList[0].ladderRewardList.Split(';');
            foreach (string rewardStr in res)
            {
                string[] rewardArr = rewardStr.Split(',');
                itemBaseList.Add(ItemManager.getInstance.getItem(int.Parse(rewardArr[0])));
            }
            return new HighestRewardInfo(LadderRewardTypeHighest, itemBaseList, LadderRewardCsvList[0].ladderRankUp);
        }
        for (int i = LadderRewardCsvList.Count - 1; i >= 0; i--)
        {
            if (_hightestRanking < LadderRewardCsvList[i].ladderRankUp)
            {
                List<ItemBase> itemBaseList = new List<ItemBase>();
                string[] res = LadderRewardCsvList[i].ladderRewardList.Split(';');
                foreach (string rewardStr in res)
                {
                    string[] rewardArr = rewardStr.Split(',');
                    ItemBase temp = ItemManager.getInstance.getItem(int.Parse(rewardArr[0]));
                    // Only this branch sets each item's count from the pair's second field.
                    temp.setItemNum(int.Parse(rewardArr[1]));
                    itemBaseList.Add(temp);
                }
                return new HighestRewardInfo(0, itemBaseList, LadderRewardCsvList[i].ladderRankUp);
            }
        }
        return null;
    }

    //奖励信息
    public class HighestRewardInfo
    {
        /// <summary>
        /// 1 when the top-row branch matched, 0 otherwise; rank holds the chosen row's threshold.
        /// </summary>
        public int stauts;
        public List<ItemBase> list;
        public int rank;
        public HighestRewardInfo(int _stauts, List<ItemBase> _list, int _rank)
        {
            stauts = _stauts;
            list = _list;
            rank = _rank;
        }
    }

    /// <summary>
    /// 获取每日奖励
    /// </summary>
    /// <param name="_ranking">排名</param>
    /// <returns></returns>
    public Dictionary<string, string> getDailyReward(int _ranking)
    {
        // A ranking at or above the last row's threshold uses the last row. Otherwise the forward
        // scan picks the first row whose threshold is at least the ranking. With thresholds [1, 3,
        // 10, 50], ranking 2 picks row 1 and ranking 80 picks row 3.
        List<LadderRewardCsv> LadderRewardCsvList = ItemManager.getInstance.ladderRewardMap[LadderRewardTypeDaily];
        if (_ranking >= LadderRewardCsvList[LadderRewardCsvList.Count - 1].ladderRankUp)
        {
            Dictionary<string, string> rewardInfo = new Dictionary<string, string>();
            string[] rewards = LadderRewardCsvList[LadderRewardCsvList.Count - 1].ladderRewardList.Split(';');
            foreach (string reward in rewards)
            {
                string[] rewardArr = reward.Split(',');
                // Keys are item icons and values the raw count text, so two rewards sharing an
                // icon make Dictionary.Add throw.
                rewardInfo.Add(ItemManager.getInstance.getItem(int.Parse(rewardArr[0])).getItemIcon(), rewardArr[1]);
            }
            return rewardInfo;
        }
        for (int i = 0; i < LadderRewardCsvList.Count; i++)
        {
            if (_ranking <= LadderRewardCsvList[i].ladderRankUp)
            {
                Dictionary<string, string> rewardInfo = new Dictionary<string, string>();
                string[] rewards = LadderRewardCsvList[i].ladderRewardList.Split(';');
                foreach (string reward in rewards)
                {
                    string[] rewardArr = reward.Split(',');
                    rewardInfo.Add(ItemManager.getInstance.getItem(int.Parse(rewardArr[0])).getItemIcon(), rewardArr[1]);
                }
                return rewardInfo;
            }
        }
        return null;
    }

    /// <summary>
    /// 经验资源副本请求
    /// </summary>
    public Replica GetReplicaInfo(List<ReplicaNetInfo> infoList)
    {
        // Each call builds a new object from the given server list; nothing is cached here.
        return new Replica(infoList);
    }

    /// <summary>
    /// 公会副本请求
    /// </summary>
    public GuideReplica GetGuideReplicaInfo(int levelId)
    {
        return new GuideReplica(levelId);
    }
}
