/*
 * Display data for a guild replica, filled once in the constructor from the level table and the
 * guild level table. Both tables are looked up with the same level id. Image fields come from
 * comma pairs. Rewards and opening costs come from ';'-separated "itemId,count" lists, turned into
 * items with their counts set.
 */
using Talnenia.Net;
using System.Collections.Generic;

public class GuideReplica
{
    public int replicId;            //副本Id
    public string replicName;       //副本名称
    public int roleNum;        //副本人数限制
    public int time;           //副本通关时间(单位:分)
    public string noOpenBigImg;     //副本未开启大图
    public string haveOpenBigImg;   //副本开启大图
    public string noOpenSmallImg;   //副本未开启小图
    public string haveOpenSmallImg; //副本开启小图
    public int needLv;         //副本要求等级
    public string openDesc;    //副本描述
    public List<ItemBase> itemList = new List<ItemBase>();   //副本开启消耗
    public byte openState;          //副本开启状态

    public List<ItemBase> challengeReward = new List<ItemBase>();
    public List<ItemBase> extraReward = new List<ItemBase>();
    public ItemBase MVPReward=new ItemBase();

    public GuideReplica(int levelId)
    {
        LevelCsv lev = ItemManager.getInstance.levelMap[levelId];
        replicName = lev.levelNameLang;
        // levelLimitTime is divided by 60 with integer division, so 1800 gives 30 and 90 gives 1.
        time = int.Parse(lev.levelLimitTime)/60;
        openDesc = lev.levelDescLang;

        GuildLevelCsv gui = ItemManager.getInstance.guildLevelMap[levelId];
        replicId = gui.guildLevelId;
        roleNum = gui.guildLevelEnterLimit;
        // Each image field holds two names, the first for the locked state and the second for the
        // opened state.
        string[] bigImg = gui.guildLevelResBig.Split(',');
        noOpenBigImg = bigImg[0];
        haveOpenBigImg = bigImg[1];
        string[] smallImg = gui.guildLevelResSmall.Split(',');
        noOpenSmallImg = smallImg[0];
        haveOpenSmallImg = smallImg[1];
        needLv = gui.guildLevelGuildLvNeed;
        // guildLevelRewardTop fills extraReward, and guildLevelOpenCost below fills itemList.
        string[] rewardArr = gui.guildLevelRewardTop.Split(';');

        for (int i = 0; i < rewardArr.Length; i++)
        {
            string[] strArr = rewardArr[i].Split(',');
            ItemBase temp = ItemManager.getInstance.getItem(int.Parse(strArr[0]));
            temp.setItemNum(int.Parse(strArr[1]));
            extraReward.Add(temp);
        }
        string[] costArr = gui.guildLevelOpenCost.Split(';');
        for (int i = 0; i < costArr.Length; i++)
        {
            string[] strArr = costArr[i].Split(',');
            ItemBase temp = ItemManager.getInstance.getItem(int.Parse(strArr[0]));
            temp.setItemNum(int.Parse(strArr[1]));
            itemList.Add(temp);
        }


    }
}
