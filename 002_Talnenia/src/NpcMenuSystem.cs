/*
 * A game system that registers itself with FeedBackSystem under the Npc type in Init and removes
 * that registration in Dispose. It exposes the current NPC id and menu data as settable
 * properties, and it is also the IFeedBack target for Npc feedback.
 */
using System.Collections.Generic;
using Talnenia;
using Talnenia.Net;
using UnityEngine;

public class NpcMenuSystem : GameSystemBase, IFeedBack
{
    #region 数据

    private int mNpcId;
    private NpcMenuData mNpcMenuData;
    public bool isShowTask = false;

    #endregion 

    #region 属性

    public int NpcId
    {
        get
        {
            return mNpcId;
        }
        set
        {
            mNpcId = value;
        }
    }

    public NpcMenuData NpcMenu
    {
        get
        {
            return mNpcMenuData;
        }
        set
        {
            this.mNpcMenuData = value;
        }
    }

    #endregion 属性

    #region 初始化

    public override void Init()
    {
        FeedBackSystem.Add(FeedBackSystem.FeedBackSysType.Npc, this);
        
        base.Init();
    }
    #endregion 初始化

    #region 退出时清理内存
    /// <summary>
    /// 退出时清理内存
    /// </summary>
    protected override void Dispose()
    {
        FeedBackSystem.Remove(FeedBackSystem.FeedBackSysType.Npc);
        base.Dispose();
    }
    #endregion 退出时清理内存

    /// <summary>
    /// Reports the same type it registered under in Init.
    /// </summary>
    public FeedBackSystem.FeedBackSysType FBT
    {
        get { return FeedBackSystem.FeedBackSysType.Npc; }
    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="type">传递协议类型</param>
    /// <param name="parmList">参数列表</param>
    public bool Open(FeedBackSystem.FeedBackSysType type, List<string> parmList)
    {
        // parmList[0] must be an integer string. An empty list or non-numeric text throws.
        int npcId = int.Parse(parmList[0]);
       
        // Returns true whenever the parse succeeds.
        return true;
    }

    /// <summary>
    /// Numbering starts at 1, so 0 matches no named menu type.
    /// </summary>
    public enum NpcMenuType
    {
        Shop = 1,       //NPC店
        Battlefield = 2,    //限时战场 
        HonorRank = 3,      //荣誉排行
        HonorShop = 4,      //荣誉商店
        Ranking = 5,            // 公会争霸排行榜
        Fight10v10 = 6,     //10v10竞技
        AuctionCompany = 7,  //拍卖行
        Baptize = 8,        //炼体
        Fight3v3 = 9,       //3v3竞技
        Guard = 10, //公会驻地守护
        Guild = 11, //公会
        RewardTask = 12, //悬赏任务
        MerrMan = 13,        //佣兵系统
        OperationActivity = 14, //运营活动
    }
}
