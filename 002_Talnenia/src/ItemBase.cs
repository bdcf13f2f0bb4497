/*
 * Wraps one inventory item: either the server's item data or a bare item id is resolved through
 * ItemManager's itemBaseMap into a table record, and per-instance state (count, color, bind state,
 * period, combat power, data source) is copied beside it. Most getters read straight from that
 * record, so it must be set, through setNetData or the id constructor, before any getter or
 * initLanguage runs. Nested classes build display snapshots (tips, simple info) and synthesis
 * requirements for equipment parts from the part table and the player's owned counts, and the
 * enums hold item type, currency and bind codes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemBase
{
    #region MemberProperty
    /// <summary>
    /// 道具数量，初始化为-1
    /// </summary>
    private int itemNum { get; set; }
    /// <summary>
    /// 道具颜色，初始化(其实就是加载到内存了)会修改，数据来自Item.csv，
    /// 装备则会根据客户端强化等级修改，数据来自Equip.csv里的equip_color,
    /// 服务端只需要传base_id,再由客户端根据base_id修改item_color
    /// </summary>
    protected int itemColor { get; set; }
    /// <summary>
    /// 道具是否为商品,−1为非限时道具，大于0为限制道具，就是这个时间后道具不可使用
    /// </summary>
    private int itemPeriod { get; set; }
    /// <summary>
    /// 道具期限,将itemPeriod转成DateTime
    /// </summary>
    private DateTime itemLastTime { get; set; }
    /// <summary>
    /// 道具具体战力
    /// </summary>
    private int itemCombat { get; set; }

    /// <summary>
    /// 服务端标识绑定状态
    /// </summary>
    private int serverBind { get; set; }

    /// <summary>
    /// 出场士兵携带装备数据来源：false为服务器，true为本地
    /// </summary>
    private bool itemLocal { get; set; }
    #endregion
    #region Property
    /// <summary>
    /// Table record for this item id; only setNetData and the id constructor assign it, so after
    /// the parameterless constructor alone any getter that reads it throws NullReferenceException.
    /// </summary>
    protected ItemBaseCsv itemBaseCsv;
    /// <summary>
    /// Raw server data; assigned only by setNetData, so it stays null for items built from an id.
    /// </summary>
    protected ItemBaseNetData itemBaseNet;
#endregion

#region api_Property
    /// <summary>
    /// 获取道具id
    /// </summary>
    /// <returns>道具id</returns>
    public int getItemId()
    {
        return itemBaseCsv.itemId;
    }
    /// <summary>
    /// 获取道具表示
    /// </summary>
    /// <returns>道具标识</returns>
    public string getItemIcon()
    {
        return itemBaseCsv.itemIcon;
    }
    /// <summary>
    /// 获取道具名额的唯一标识
    /// </summary>
    /// <returns>道具的唯一标识</returns>
    public string getItemNameLang()
    {
        return itemBaseCsv.itemNameLang;
    }
    /// <summary>
    /// 获取道具系统类型
    /// </summary>
    /// <returns>道具类型</returns>
    public int getItemType()
    {
        return itemBaseCsv.itemType;
    }
    /// <summary>
    /// 获取道具类型的唯一标识
    /// </summary>
    /// <returns>道具类型的唯一标识</returns>
    public string getItemTypeLang()
    {
        return itemBaseCsv.itemTypeLang;
    }
    /// <summary>
    /// 获取道具颜色
    /// </summary>
    /// <returns>道具颜色</returns>
    public int getItemColor()
    {
        // Starts as the table color, but the field is protected so a subclass can replace it after
        // construction.
        return itemColor;
    }
    /// <summary>
    /// 出售道具的价格
    /// </summary>
    public int getItemPrice()
    {
        return itemBaseCsv.itemPrice;
    }
    /// <summary>
    /// 获取道具描述的唯一标识
    /// </summary>
    /// <returns>道具描述的唯一标识</returns>
    public string getItemDesc()
    {
        return itemBaseCsv.itemDescLang;
    }
    /// <summary>
    /// 获取道具捆绑状态
    /// </summary>
    /// <returns>道具捆绑状态</returns>
    public int getItemBind()
    {
        // Table bind setting, whereas getServerBind returns this instance's actual state: UNBIND
        // for id-built items and the server's value for net-built ones.
        return itemBaseCsv.itemBind;
    }
    /// <summary>
    /// 当前道具实际服务器绑定情况
    /// </summary>
    public int getServerBind()
    {
        return serverBind;
    }
    /// <summary>
    /// 返回道具的堆叠数量
    /// </summary>
    /// <returns>道具堆放数量</returns>
    public int getStackNum()
    {
        return itemBaseCsv.stackNum;
    }
    /// <summary>
    /// 设置道具数量
    /// </summary>
    /// <param name="_itemNum">道具数量</param>
    public void setItemNum(int _itemNum)
    {
        itemNum = _itemNum;
    }
    /// <summary>
    /// 获取道具数量
    /// </summary>
    /// <returns>道具数量</returns>
    public int getItemNum()
    {
        // -1 for items built from an id; the server's count for net-built items until setItemNum
        // overwrites it.
        return itemNum;
    }
    /// <summary>
    /// 获取道具是否为服务器或本地数据
    /// </summary>
    /// <returns>true：本地  false：服务器</returns>
    public bool getItemSource()
    {
        return itemLocal;
    }
    /// <summary>
    /// 设置是否显示时装按钮
    /// </summary>
    public void SetFahionBtn(bool isShow)
    {
        // Writes the same flag that getItemSource returns.
        itemLocal = isShow;
    }
    /// <summary>
    /// 获得道具的小图标等级标识
    /// </summary>
    /// <returns>小图标标识</returns>
    public string getItemMiniIcon()
    {
        return itemBaseCsv.itemMiniIcon;
    }
    /// <summary>
    /// 返回道具是否为有时间限制的道具，-1为不限时，大于0为有时间限制
    /// </summary>
    /// <returns>道具期限</returns>
    public int getItemPeriod()
    {
        return itemPeriod;
    }
    /// <summary>
    /// 设置道具期限，主要用于限时道具期限的转换，itemPeriod为秒数，需要转换
    /// </summary>
    public void setItemPeriod(int time)
    {
        // Stores the raw seconds, and only a positive value also recomputes the expiry from the
        // current clock, e.g. 3600 gives now plus one hour; zero or negative leaves itemLastTime
        // as it was.
        itemPeriod = time;
        if (itemPeriod > 0) {
            itemLastTime = System.DateTime.Now.AddSeconds(itemPeriod);
        }
    }
    /// <summary>
    /// 直接返回道具的期限结束时间
    /// </summary>
    /// <returns>期限限制时间</returns>
    public DateTime getItemLastTime()
    {
        // default(DateTime) if no expiry has ever been computed for this instance.
        return itemLastTime;
    }
    /// <summary>
    /// 返回道具具体的战力
    /// </summary>
    /// <returns>道具战力</returns>
    public int getItemCombat()
    {
        return itemCombat;
    }
    /// <summary>
    /// 返回道具数据对象
    /// </summary>
    private ItemBaseCsv getItemBaseCsv()
    {
        return itemBaseCsv;
    }
    /// <summary>
    /// 返回道具数据对象
    /// </summary>
    private ItemBaseNetData getItemBaseNetData()
    {
        return itemBaseNet;
    }
    #endregion

    #region Tips
    /// <summary>
    /// Built lazily and cached by getTips.
    /// </summary>
    private ItemTips itemTips;
    /// <summary>
    /// Assigned only in setNetData, so it is null for items built from an id.
    /// </summary>
    public ItemSimpleInfo simpleInfo;
    public bool showMask;
    public bool isRecommond;
    public int recommondTempPower;
    #endregion
    #region 初始化
    /// <summary>
    /// Leaves every field at its default; a subclass using it must call setNetData before anything
    /// reads itemBaseCsv.
    /// </summary>
    public ItemBase()
    {
        
    }

    public ItemBase(ItemBaseNetData _itemBaseNet)
    {
        setNetData(_itemBaseNet);
        // Must follow setNetData, because it reads and writes the record that setNetData looks up.
        initLanguage();
    }
    public ItemBase(int _itemId)
    {
        // Resolves the id against the item table; the string is passed to the lookup along with
        // the id.
        itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(_itemId, "itemBaseMap");
        itemColor = itemBaseCsv.itemColor;
        serverBind = (int)BindType.UNBIND;
        itemPeriod = itemBaseCsv.itemPeriod;
        // -1 marks a count that did not come from the server.
        itemNum = -1;
        // Marks the data as local; setNetData sets false instead.
        itemLocal = true;
        initLanguage();
    }
    /// <summary>
    /// 初始化货币名称，itemName是存储唯一标识的，客户端的语言的切换要调用这个来初始化当前的语言
    /// </summary>
    private void initLanguage()
    {
        // Replaces the language key with the current language's text on the record object, which
        // is where getItemNameLang and getItemDesc read it.
        itemBaseCsv.itemNameLang = ItemManager.getInstance.getLanguageText(itemBaseCsv.itemName);
        itemBaseCsv.itemDescLang = ItemManager.getInstance.getLanguageText(itemBaseCsv.itemDesc);
    }
    /// <summary>
    /// 设置道具必要的NetData
    /// </summary>
    protected void setNetData(ItemBaseNetData _itemBaseNet)
    {
        itemBaseNet = _itemBaseNet;
        itemBaseCsv = ItemManager.getInstance.itemBaseMap.getValue(_itemBaseNet.itemId, "itemBaseMap");
        itemColor = itemBaseCsv.itemColor;
        itemNum = _itemBaseNet.itemNum;
        serverBind = _itemBaseNet.itemBind;
        itemPeriod = _itemBaseNet.itemPeriod;
        itemCombat = _itemBaseNet.itemCombat;
        itemLocal = false;
        // Any nonzero period sets an expiry that many seconds from now, e.g. 600 gives now plus
        // ten minutes.
        if (itemPeriod != 0) {
            itemLastTime = System.DateTime.Now.AddSeconds(itemPeriod);
        }
        // number1 carries the server count and number2 is 0; the name is read from the record at
        // this point, before the net constructor calls initLanguage.
        simpleInfo = new ItemSimpleInfo(_itemBaseNet.itemId, itemBaseCsv.itemNameLang, itemBaseCsv.itemIcon, itemColor, itemBaseNet.itemNum, 0);
    }
    #endregion
    #region 提示方式的一切
    public ItemTips getTips()
    {
        // Created on first call only, so later changes to itemColor are not reflected in the
        // cached tips.
        if (itemTips == null)
        {
            itemTips = new ItemTips(itemBaseCsv, itemColor);
        }
        return itemTips;
    }
    #endregion
    #region 装备系统相关
    /// <summary>
    /// The argument is a part id and is passed straight through; every call builds a new object, so
    /// owned counts are read fresh each time.
    /// </summary>
    public ItemComposeInfo getItemComposeInfo(int _partId)
    {
        return new ItemComposeInfo(_partId);
    }
    #endregion
    #region parts For Equip
    public class ItemComposeInfo
    {
        public ItemComposeInfo(int _itemId)
        {
            PartCsv partCsv = ItemManager.getInstance.partMap.getValue(_itemId, "partMap");
            itemId = partCsv.partId;
            type = partCsv.synthType;
            // Type 1 needs only the part itself: one entry with synthCostNum as the required count
            // and the player's owned count.
            if (type == 1) {
                needStuffList.Add(new ItemSimpleInfo(itemId, partCsv.synthCostNum, RoleDataManager.getInstance().getItemCount(itemId)));
            }
            else {
                // Any other type parses synthCostAnnex as id,count pairs separated by semicolons;
                // "30001,4;30002,2" gives two entries, and a non-numeric field makes int.Parse
                // throw.
                string[] needStuffStrs = partCsv.synthCostAnnex.Split(';');
                foreach (string ope in needStuffStrs) {
                    string[] values = ope.Split(',');
                    needStuffList.Add(new ItemSimpleInfo(int.Parse(values[0]), int.Parse(values[1]), RoleDataManager.getInstance().getItemCount(int.Parse(values[0]))));
                }
            }
            // A type 2 part with a single cost entry halves its required count with integer
            // division (5 becomes 2) and adds that same object again, so both list slots refer to
            // one instance.
            if (type == 2 && needStuffList.Count < 2) {
                ItemSimpleInfo temp = needStuffList[0];
                temp.number1 = temp.number1 / 2;
                needStuffList.Add(temp);
            }
            // Outputs use the same id,count format, and each pair becomes a new EquipItem key
            // mapped to its quantity.
            string[] outStuffStrs = partCsv.synthOutput.Split(';');
            foreach (string ope in outStuffStrs) {
                string[] values = ope.Split(',');
                outItemMap.Add(new EquipItem(int.Parse(values[0])), int.Parse(values[1]));
            }
        }

        /// <summary>
        /// Holds partCsv.partId from the looked-up record, not the argument directly.
        /// </summary>
        public int itemId;
        public int type;
        /// <summary>
        /// In each entry number1 is the required count and number2 the count the player currently
        /// owns.
        /// </summary>
        public List<ItemSimpleInfo> needStuffList = new List<ItemSimpleInfo>();
        public Dictionary<ItemBase, int>outItemMap = new Dictionary<ItemBase,int>();
    }
    #endregion
    #region Tips
    public class ItemSimpleInfo
    {
        /// <summary>
        /// The meaning of number1 and number2 depends on the caller: required and owned counts for
        /// synthesis, or item count and 0 from setNetData; itemName, itemIcon and itemColor stay
        /// null or 0 here.
        /// </summary>
        public ItemSimpleInfo(int _itemId, int _number1, int _number2)
        {
            itemId = _itemId;
            number1 = _number1;
            number2 = _number2;
            itemBase = ItemManager.getInstance.getItem(_itemId);
        }
        public ItemSimpleInfo(int _itemId, string _itemName, string _itemIcon, int _itemColor, int _number1, int _number2)
        {
            itemId = _itemId;
            itemName = _itemName;
            itemIcon = _itemIcon;
            itemColor = _itemColor;
            number1 = _number1;
            number2 = _number2;
            itemBase = ItemManager.getInstance.getItem(_itemId);
        }

        public int itemId;
        public string itemName;
        public string itemIcon;
        public int itemColor;
        public int number1;
        public int number2;
        public ItemBase itemBase;
    }
    public class ItemTips
    {
        /// <summary>
        /// Copies the record's values at construction time, so later changes to the record do not
        /// reach an existing tips object.
        /// </summary>
        public ItemTips(ItemBaseCsv _itemBaseCsv, int _color)
        {
            name = _itemBaseCsv.itemNameLang;
            icon = _itemBaseCsv.itemIcon;
            color = _color;
            type = _itemBaseCsv.itemType;
            typeLang = _itemBaseCsv.itemTypeLang;
            price = _itemBaseCsv.itemPrice;
            descLang = _itemBaseCsv.itemDescLang;
        }
        public string name { get; set; }
        public string icon { get; set; }
        public int color { get; set; }

        /// <summary>
        /// type 类型描述
        /// </summary>
        public int type { get; set; }

        /// <summary>
        /// type latType
        /// </summary>
        public string typeLang { get; set; }

        /// <summary>
        /// price 出售价格
        /// </summary>
        public int price { get; set; }

        /// <summary>
        /// desc 描述 
        /// </summary>
        public string descLang { get; set; }
    }
    /// <summary>
    /// 道具基础属性的详细
    /// </summary>
    public class BaseProperty
    {
        public BaseProperty(string _name, int _pId, int _baseP)
        {
            // The display name is the language text looked up by the property id.
            name = ItemManager.getInstance.getLanguageText(_pId);
            pId = _pId;
            baseP = _baseP;
        }
        /// <summary>
        /// Same as the three-argument form but also sets advP, which otherwise stays 0.
        /// </summary>
        public BaseProperty(string _name, int _pId, int _baseP, int _advP)
        {
            name = ItemManager.getInstance.getLanguageText(_pId);
            pId = _pId;
            baseP = _baseP;
            advP = _advP;
        }
        /// <summary>
        /// 属性的名称，用唯一标识获取其LANG
        /// </summary>
        public string name;
        /// <summary>
        /// 属性的唯一标识
        /// </summary>
        public int pId;
        /// <summary>
        /// 属性的基础值
        /// </summary>
        public int baseP;
        /// <summary>
        /// 属性的高级值
        /// </summary>
        public int advP;
        /// <summary>
        /// 属性当前的基础值
        /// </summary>
        public int nowBaseP;
        /// <summary>
        /// 属性当前的高级值
        /// </summary>
        public int nowAdvP;
        /// <summary>
        /// 属性下一个等级的高级值
        /// </summary>
        public int nextAdvP;
    }
    #endregion
    #region 道具类型
    /// <summary>
    /// 道具类型
    /// </summary>
    public enum ItemType {
        /// <summary>
        /// 基础道具
        /// </summary>
        BASIC,
        /// <summary>
        /// 资源
        /// </summary>
        RES,
        /// <summary>
        /// 装备
        /// </summary>
        EQUIP,
        /// <summary>
        /// 时装
        /// </summary>
        DRESS,
        /// <summary>
        /// 提升兵种
        /// </summary>
        STUFF,
        /// <summary>
        /// 宝石
        /// </summary>
        GEM,
        /// <summary>
        /// 道具
        /// </summary>
        PROP,
        /// <summary>
        /// 补给品
        /// </summary>
        SUPPLY,
        /// <summary>
        /// 任务道具
        /// </summary>
        TASK,
        /// <summary>
        /// 装备部件，没有使用接口，特殊处理
        /// </summary>
        PART,
        /// <summary>
        /// 装备让魂魄
        /// </summary>
        SOUL,

        /// <summary>
        /// Takes the implicit value 11, one after SOUL, because BASIC starts at 0 and every member
        /// in between is implicit.
        /// </summary>
        MOUNTCHIP
    }
    /// <summary>
    /// 货币兑换代码
    /// </summary>
    public enum CurrencyCode {
        /// <summary>
        /// 钻石代码(充值)
        /// </summary>
        DIAMOND = 20100001,
        /// <summary>
        /// 绑定钻石代码
        /// </summary>
        BINDDIAMOND = 20100002,
        /// <summary>
        /// 金币代码
        /// </summary>
        COIN = 20100003,
        /// <summary>
        /// 体力值
        /// </summary>
        SP = 20100004,
        /// <summary>
        /// 技能点
        /// </summary>
        SKILLPOINT = 20100005,
        /// <summary>
        /// 荣誉值
        /// </summary>
        HONOR = 20100008,
        /// <summary>
        /// 公共碎片。数量为0时，不可显示
        /// </summary>
        COMMONSPALLID = 21100099, //英雄通用碎片
        /// <summary>
        /// 用户俗称：普通玩家徽章
        /// </summary>
        USERBADGE = 20001007,
    }

    /// <summary>
    /// 道具绑定类型
    /// </summary>
    public enum BindType {
        /// <summary>
        /// 未绑定
        /// </summary>
        UNBIND = 0,
        /// <summary>
        /// 绑定
        /// </summary>
        BIND = 1,
        /// <summary>
        /// 未知
        /// </summary>
        UNKNOWN = 2,
    }
    #endregion
}
