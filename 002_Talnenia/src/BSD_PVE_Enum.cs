public class BSD_PVE_Enum {

    public enum LevelType
    {
        XinShou = 0,
        PuTong = 1,
        JingYing = 2,
        ZuDui = 3,
    }

    /// <summary>
    /// The numeric order matters: IsShowLv1 and IsShowLv2 compare against these values.
    /// </summary>
    public enum ChapterState {
        RenWu = 0, //能选择
        YiKaiQi = 1, //已开启
        DaiKaiQi = 2, //待开启
        WeiKaiQi = 3, //未开启
        KeKaiQi = 4, //可开启
    }

    public enum LevelState
    {
        YiTongGuan = 1, //已通关
        JinXingZhong = 2, //进行中
        DaiKaiQi = 3, //待开启
        WeiKaiQi = 4,  //未开启
        TongJiNo = 5, //不统计: states before it are shown
    }

    /// <summary>
    /// YiLing is both the default value and the state given to claimed rewards.
    /// </summary>
    public enum StarState {
        YiLing = 1,
        YiKaiQi = 2,
        WeiKaiQi = 3,
    }

}
