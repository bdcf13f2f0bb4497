/*
 * Vip holds the role's VIP level and experience and caches the recharge and privilege panel data
 * until setVipInfo clears them. It also keeps a per-type count table parsed from the current
 * level's row. Other helpers read pay reward config to build images, description text and the
 * distance to the next reward. MoneyLadyInfo and SpInfo pick their price row by the next use
 * count. ProductInfo and PowerInfo compute the experience still needed for the next level, capped
 * at the max level, and list every pay package or every VIP level.
 */
using Talnenia.Net;
using System;
using System.Collections.Generic;

public class Vip
{
    public int vipLevel { get; private set; }
    public int vipExp { get; private set; }
    private Dictionary<int, int> levelTimesMap =new Dictionary<int,int>();
    public ProductInfo productInfo { get; private set; }  //充值界面所用数据
    public PowerInfo powerInfo { get; private set; }      //特权所用数据

    /// <summary>
    /// Must run before getLevelTimes or getLevelAutoState, because both read vipLevel. Clearing the
    /// two caches forces the next panel getter to rebuild them.
    /// </summary>
    public void setVipInfo(int _vipLevel, int _vipExp)
    {
        vipLevel = _vipLevel;
        vipExp = _vipExp;
        productInfo = null;
        powerInfo = null;
        InitLevelTimes(vipLevel);
    }

    /// <summary>
    /// 获取点金手信息
    /// </summary>
    /// <param name="_times">当前点金手使用次数</param>
    /// <returns>点金手信息</returns>
    public MoneyLadyInfo getMoneyLadyInfo(int _times)
    {
        // The row key is _times + 1, so zero uses so far reads row 1.
        return new MoneyLadyInfo(_times);
    }

    /// <summary>
    /// 获取购买体力信息
    /// </summary>
    /// <param name="_times">当前购买体力使用次数</param>
    /// <returns>购买体力信息</returns>
    public SpInfo getBuySpInfo(int _times)
    {
        // Any exception while building, such as a use count past the end of the table, gives null,
        // which callers must handle.
        try
        {
            return new SpInfo(_times);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// 获取充值界面所需数据
    /// </summary>
    /// <param name="_vipLevel"></param>
    /// <param name="_vipExp"></param>
    /// <returns></returns>
    public ProductInfo getPayProductInfo(List<PackageInfo> info,int _vipLevel, int _vipExp)
    {
        // Once built, the cache is returned as is and later arguments are ignored until setVipInfo
        // clears it.
        if (productInfo == null)
        {
            productInfo = new ProductInfo(info,_vipLevel, _vipExp);
        }
        return productInfo;
    }

    /// <summary>
    /// 获取特权面板数据
    /// </summary>
    /// <param name="_vipLevel"></param>
    /// <param name="_vipExp"></param>
    /// <returns></returns>
    public PowerInfo getPowerInfo(int _vipLevel, int _vipExp) {
        // Cached the same way as the product data. Only setVipInfo resets it.
        if (powerInfo == null) {
            powerInfo = new PowerInfo(_vipLevel, _vipExp);
        }
        return powerInfo;
    }

    /// <summary>
    /// 获取充值奖励信息
    /// </summary>
    /// <param name="_payRewardId">充值奖励索引</param>
    /// <param name="_payTotalPay">累计充值</param>
    /// <returns>充值奖励信息(个数固定为3)(0：OnOff,1：图片,2：描述)</returns>
    public string[] getPayRewardInfo(int _payRewardId,int _payTotalPay,int _status)
    {
        // Entries 0 and 1 are the first two comma-separated pieces of payRewardPic. Entry 2 is the
        // description template chosen by _status.
        string[] result = new string[3];
        foreach (PayRewardCsv payRewardCsv in ItemManager.getInstance.payRewardList)
        {
            if (payRewardCsv.payRewardId == _payRewardId)
            {
                result[0] = payRewardCsv.payRewardPic.Split(',')[0];
                result[1] = payRewardCsv.payRewardPic.Split(',')[1];
                result[2] = ItemManager.getInstance.gameDictMap.getValue("payRewardDesc", "gameDictMap1").getValue(_status, "gameDictMap2");
                // A positive status fills the template with the total only. Otherwise the template
                // also gets the shortfall; for example, a need of 1000 with 600 paid gives "400".
                if (_status > 0)
                {//累计充值大于等于所需
                    result[2] = string.Format(result[2], _payTotalPay.ToString());
                }
                else
                {//累计充值小于所需
                    result[2] = string.Format(result[2], _payTotalPay.ToString(), (payRewardCsv.payTotalPay - _payTotalPay).ToString());
                }
                return result;
            }
        }
        // Null means no reward row has that id.
        return null;
    }

    /// <summary>
    /// 获取指定充值奖励的图片
    /// </summary>
    /// <param name="_payRewardId">充值奖励Id</param>
    /// <returns>图片表(0：未激活图片，1：激活图片)</returns>
    public string[] getPayRewardPic(int _payRewardId) {
        foreach (PayRewardCsv payRewardCsv in ItemManager.getInstance.payRewardList)
        {
            if (payRewardCsv.payRewardId == _payRewardId)
            {
                return payRewardCsv.payRewardPic.Split(',');
            }
        }
        return null;
    }

    /// <summary>
    /// 获取充值奖励差值
    /// </summary>
    /// <param name="_payTotalPay">当前累计充值钻石数</param>
    /// <returns>离下个充值奖励达到阈值需要的钻石数</returns>
    public int getPayRewardTarget(int _payTotalPay)
    {
        // The search below relies on a non-empty list sorted ascending by payTotalPay.
        List<PayRewardCsv> list = ItemManager.getInstance.payRewardList;
        // At or beyond the last threshold there is nothing left to reach, so the result is 0.
        if (_payTotalPay >= list[list.Count - 1].payTotalPay)
        {
            return 0;
        }
        if (_payTotalPay < list[0].payTotalPay)
        {
            return (list[0].payTotalPay - _payTotalPay);
        }
        // Walks down to the bracket that holds the total. For example, with thresholds 100, 500
        // and 1000 and a total of 600, i = 2 matches and the result is 400.
        for (int i = list.Count - 1; i > 0; i--)
        {//从大到小查就可实现最近一次小于差值查找
            if (_payTotalPay < list[i].payTotalPay && _payTotalPay >= list[i-1].payTotalPay)
            {
                return (list[i].payTotalPay - _payTotalPay);
            }
        }
        // -1 is reached only when no bracket matched, which the earlier checks rule out for an
        // ascending list.
        return -1;
    }

    /// <summary>
    /// Reads the vipLevel field rather than the argument. The row text "type,count;type,count"
    /// parses as, for example, "1,3;2,5" into {1:3, 2:5}. A repeated type makes Dictionary.Add
    /// throw ArgumentException.
    /// </summary>
    private void InitLevelTimes(int vipLv)
    {
        levelTimesMap.Clear();
        string[] tiems = ItemManager.getInstance.vipMap[vipLevel].vipLevelTypeTimes.Split(';');
        for (int i = 0; i < tiems.Length; i++)
        {
            string[] tiem = tiems[i].Split(',');
            levelTimesMap.Add(int.Parse(tiem[0]), int.Parse(tiem[1]));
        }
    }

    public int getLevelTimes(int levelType)
    {
        // A type with no configured entry gives 0.
        if (levelTimesMap.ContainsKey(levelType))
        {
            return levelTimesMap[levelType];
        }
        return 0;
    }

    public int getLevelAutoState(int levelType)
    {
        // Re-parsed on every call from the current level's row, in the same "type,state;…" format.
        // The first matching type wins, and no match gives 0.
        string[] auto = ItemManager.getInstance.vipMap[vipLevel].vipBattleAuto.Split(';');
        for (int i = 0; i < auto.Length; i++)
        {
            string[] onoff = auto[i].Split(',');
            int li = int.Parse(onoff[0]);
            if (li == levelType)
            {
                int state = int.Parse(onoff[1]);
                return state;
            }
        }
        return 0;
    }
}

/// <summary>
/// 点金手数据
/// </summary>
public class MoneyLadyInfo
{
    public MoneyLadyInfo(int _times)
    {
        // Price and amount come from the row for the next use.
        MoneyLadyCsv moneyLadyCsv = ItemManager.getInstance.moneyLadyMap[_times + 1];
        needDiamond = moneyLadyCsv.moneyLadyPrice;
        addMondy = moneyLadyCsv.moneyLadyBase;
    }

    /// <summary>
    /// 使用所需绑钻
    /// </summary>
    public int needDiamond { get; private set; }

    /// <summary>
    /// 获得银两数量
    /// </summary>
    public int addMondy { get; private set; }
}

/// <summary>
/// 购买体力数据
/// </summary>
public class SpInfo
{
    public SpInfo(int _times)
    {
        // The next purchase's row, keyed the same way as the money lady table.
        SpShopCsv spShopCsv = ItemManager.getInstance.spShopMap[_times + 1];
        needDiamond = spShopCsv.spPayPrice;
        addSp = spShopCsv.spGetNum;
    }

    /// <summary>
    /// 使用所需绑钻
    /// </summary>
    public int needDiamond { get; private set; }

    /// <summary>
    /// 获得体力数量
    /// </summary>
    public int addSp { get; private set; }
}

/// <summary>
/// 充值界面数据
/// </summary>
public class ProductInfo
{
    public int vipLevel { get; private set; }
    public int vipExp { get; private set; }
    public int levelUpExp { get; private set; }
    public int needDiamond { get; private set; }
    public List<Product> productList = new List<Product>();
    /// <summary>
    /// The field initializer runs before the constructor body, so the max level is captured when
    /// the object is built.
    /// </summary>
    public int maxVipLv = ItemManager.getInstance.maxVipLv;

    public ProductInfo(List<PackageInfo> _packageList, int _vipLevel, int _vipExp)
    {
        vipLevel = _vipLevel;
        vipExp = _vipExp;
        // Shows the next level's requirement unless already at max. For example, level 3 with exp
        // 250, where level 4 needs 400, gives needDiamond 150. At max the current row is used, so
        // needDiamond can be zero or negative.
        int vipDisLv = _vipLevel >= ItemManager.getInstance.maxVipLv ? _vipLevel : _vipLevel + 1;
        levelUpExp = ItemManager.getInstance.vipMap[vipDisLv].vipExpNeed;
        needDiamond = levelUpExp - vipExp;
        foreach (PayCsv payCsv in ItemManager.getInstance.payMap.Values)
        {
            productList.Add(new Product(payCsv,_packageList));
        }
    }

    public class Product
    {
        public int productId { get; private set; }
        public string appProductId { get; private set; }
        public string nameLang { get; private set; }
        public string icon { get; private set; }
        public int amount { get; private set; }
        public int tag { get; private set; }
        public string descLang { get; private set; }
        public int diamond { get; private set; }
        public DateTime lastTime { get; private set; }


        public Product(PayCsv _payCsv, List<PackageInfo> _productList)
        {
            productId = _payCsv.packageId;
            nameLang = _payCsv.packageNameLang;
            icon = _payCsv.packageIcon;
            amount = _payCsv.payMoneyAmount;
            appProductId = _payCsv.appProductId;
            descLang = _payCsv.packageDescFirstLang;
            // Defaults to tag 1 with first-purchase text and diamonds. A matching package switches
            // to tag 0 with regular text and diamonds and a lastTime of now plus info.time
            // seconds. Package type 2 then forces tag 2 but keeps lastTime.
            tag = 1;
            diamond = _payCsv.payBindDiamondFirst;
            lastTime = DateTime.Now.AddSeconds((double)0);
            foreach (PackageInfo info in _productList)
            {
                if (info.id == _payCsv.packageId)
                {
                    tag = 0;
                    descLang = _payCsv.packageDescLang;
                    diamond = _payCsv.payBindDiamond;
                    lastTime = DateTime.Now.AddSeconds((double)info.time);
                }
            }

            if (_payCsv.packageType == 2)
            {
                tag = 2;
                descLang = _payCsv.packageDescLang;
                diamond = _payCsv.payBindDiamond;
            }
        }

    }
}

/// <summary>
/// 特权界面数据
/// </summary>
public class PowerInfo
{
    public int vipLevel { get; private set; }
    public int vipExp { get; private set; }
    public int levelUpExp { get; private set; }
    public int needDiamond { get; private set; }
    public List<Power> powerList = new List<Power>();
    public int maxVipLv = ItemManager.getInstance.maxVipLv;

    public PowerInfo(int _vipLevel, int _vipExp)
    {
        vipLevel = _vipLevel;
        vipExp = _vipExp;
        int vipDisLv = _vipLevel >= ItemManager.getInstance.maxVipLv ? _vipLevel : _vipLevel + 1;
        levelUpExp = ItemManager.getInstance.vipMap[vipDisLv].vipExpNeed;
        needDiamond = levelUpExp - vipExp;
        // One entry per vipMap row, in the map's enumeration order.
        foreach (VipCsv vipCsv in ItemManager.getInstance.vipMap.Values)
        {
            powerList.Add(new Power(vipCsv));
        }
    }

    public class Power
    {
        public int totalPay { get; private set; }
        public int level { get; private set; }
        public string descLang { get; private set; }
        public int needNum { get; private set; }

        public Power(VipCsv _vipCsv)
        {
            // totalPay is always 0 here; the requirement is carried in needNum.
            totalPay = 0;
            level = _vipCsv.vipLv;
            descLang = _vipCsv.vipDescLang;
            needNum = _vipCsv.vipExpNeed;
        }
    }
}
