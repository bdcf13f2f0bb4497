/// <summary>
/// 战斗相关的枚举
/// </summary>
public class BattleEnum
{
    // 战斗类型
    public enum BattleType
    {
        XinShou = 0,                   // 新手副本
        PuTong = 1,                    // 普通副本
        JIngYing = 2,                  // 精英副本
        ZuDui = 3,                     // 组队副本
        WuJin = 4,                     // 无尽副本
        YuRen = 5,                     // 魔兽出没(羽人)副本
        TianTi = 6 ,                   // 天梯战斗
        YiVSYi = 7,                    // PVP一对一战斗
        /// <summary>
        /// Numbers jump from 7 to 10 and to 98; table values in the gaps fail IsDefined and leave
        /// the default.
        /// </summary>
        HuanShou = 10,                 // 幻兽副本
        GongHui = 11,                  // 公会福利副本
        PaiWei = 98,                   // 排位赛
        QieCuo = 99,                   // 切磋
    }

    // 时间类型
    public enum TimeType
    { 
        ZhengJi = 1,                   // 正计时 
        DaoJi = 2,                     // 倒计时 
    }

    // 自动战斗
    public enum AutoType
    { 
        GuanBi = 0,                    // 关闭
        KaiQi = 1,                     // 开启
        YinDao = 2,                    // 引导状态开启(战斗里表现和'开启'一样，UI上不一样)
        Vip = 3,                       // VIP限定只有挂机副本可以自动
    }

    // 退出规则
    public enum QuitType
    { 
        BuKeYi = 0,                   // 不可以退出战斗
        KeYi = 1,                     // 可以退出战斗
    }

    // 结算规则
    public enum ResultType
    { 
        BuJieSuan = 0,                // 不结算
        ShengLi = 1,                  // 失败可通过
        ShiBai = 2,                   // 失败不可通过
    }

    // 战斗中宠物的形态
    public enum PetType
    { 
        CanZhan = 1,		          // 带宠物参战
        BuCanZhan = 2,		          // 不带宠物参战
        QiCheng = 3,		          // 战斗中骑乘宠物
    }

    // 平铺形态
    public enum AvatarType
    {
        Chuan = 1,                    // 穿台阶
        ZiChuan = 2,                  // 自穿戴
        BuChuan = 3,                  // 不穿台阶
    }
}
