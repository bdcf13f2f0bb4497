/*
 * Builds the list of experience and resource replicas (level type 3) by merging static level rows
 * with the player's server progress. The constructor walks every level row and keeps those of that
 * type. For each, it parses the daily limit and reward text and copies progress from the matching
 * server entry. It then adds one ReplicaListInfo per level, in levelMap's enumeration order.
 */
using Talnenia.Net;
using System.Collections.Generic;

public class Replica
{
    private const int LevelTypeResource = 3; //经验副本和资源副本

    public int totalNum; //每日可挑战次数
    public List<ReplicaListInfo> replicaList = new List<ReplicaListInfo>();

    public Replica(List<ReplicaNetInfo> infoList)
    {
        // The daily challenge count comes from the player's VIP data, not from the level table.
        totalNum = RoleDataManager.getInstance().getPlayer().vipData.getLevelTimes(LevelTypeResource);
        foreach (LevelCsv temp in ItemManager.getInstance.levelMap.Values)
        {
            if (temp.levelType == LevelTypeResource)  //经验副本和资源副本
            {
                byte curNum = 0, maxDifficulty = 0, isActive = 0;
                byte resetNum = 0;
                // levelDailyLimit is "count,resetPrice"; the count goes into the entry's own
                // totalNum, which is distinct from this class's totalNum.
                string[] minNumAndPrice = temp.levelDailyLimit.Split(',');
                string[] rewardStr = temp.levelRewardShow.Split(';');
                int resetPrice = int.Parse(minNumAndPrice[1]);
                int minNum = int.Parse(minNumAndPrice[0]);
                // Levels absent from infoList keep zero progress and isActive 0; if an id repeats,
                // the last entry wins.
                for (int i = 0; i < infoList.Count; i++)
                {
                    if (infoList[i].id == temp.levelId)
                    {
                        curNum = infoList[i].num;
                        maxDifficulty = infoList[i].grade;
                        isActive = 1;
                        resetNum = infoList[i].resetNum;
                    }
                }
                replicaList.Add(new ReplicaListInfo(temp.levelId, temp.levelType, temp.levelRoleLvNeed, curNum, minNum, maxDifficulty, isActive, resetPrice, rewardStr, resetNum));

            }
        }
    }

    //副本列表
    public class ReplicaListInfo
    {
        public int levelId;
        public int needLv;
        public int curNum;
        public int totalNum;
        public byte maxDifficulty;
        public byte isActive;
        public int roleNum;
        public int resetPrice;
        public int[] physical;
        public Dictionary<byte, List<ItemBase>> rewardItemDic = new Dictionary<byte, List<ItemBase>>();
        public Dictionary<byte, int> combatDic = new Dictionary<byte, int>();
        public byte resetNum; //重置次数
        public ReplicaListInfo(int levelId_, int type_, int needLv_, byte curNum_, int totalNum_, byte maxDifficulty_, byte isActive_, int resetPrice_, string[] strArr_, byte resetNum_)
        {
            levelId = levelId_;
            needLv = needLv_;
            curNum = curNum_;
            totalNum = totalNum_;
            maxDifficulty = maxDifficulty_;
            isActive = isActive_;
            resetPrice = resetPrice_;
            resetNum = resetNum_;
            // roleNum is the second comma field of the level type's enter mode.
            string[] member = ItemManager.getInstance.levelTypeMap[type_].levelEnterMode.Split(',');
            roleNum = int.Parse(member[1]);
            string[] physicalArr = ItemManager.getInstance.levelMap[levelId_].levelSpCost.Split(',');
            physical = new int[physicalArr.Length];
            for (byte p = 0; p < physicalArr.Length; p++)
            {
                physical[p] = int.Parse(physicalArr[p]);
            }
            // levelRewardShow segments are keyed by position and hold item ids only, so
            // "101,102;201" gives {0: [101, 102], 1: [201]}.
            for (byte i = 0; i < strArr_.Length; i++)
            {
                List<ItemBase> itemBaseList = new List<ItemBase>();
                string[] itemStr = strArr_[i].Split(',');
                for (int j = 0; j < itemStr.Length; j++)
                {
                    itemBaseList.Add(ItemManager.getInstance.getItem(int.Parse(itemStr[j])));
                }
                rewardItemDic.Add(i, itemBaseList);
            }
            // levelBpNeed is keyed the same way: "1000,2000" gives {0: 1000, 1: 2000}.
            string[] combatArr = ItemManager.getInstance.levelMap[levelId_].levelBpNeed.Split(',');
            for (byte i = 0; i < combatArr.Length; i++)
            {
                combatDic.Add(i, int.Parse(combatArr[i]));
            }
        }
    }

}
