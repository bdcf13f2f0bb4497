using Assets.Scripts.Game.CSVPROPERTY;
using System.Collections.Generic;

/// <summary>
/// 通用物品属性表，服务端道具base配置简洁的精华
/// 列表(以后如有新增属性，可直接在此表追加属性列表)：
/// itemId 物品编号
/// itemNumber 物品数量
/// itemLv  物品等级
/// itemColor 物品品质
/// gemList  宝石列表，宝石类型：格式+等级
/// 
///
/// </summary>
namespace Assets.Scripts.Game.CSVPROPERTY {
    /// <summary>
    /// Only itemId is set; the other fields stay at their default values, and both lists stay null.
    /// </summary>
    class ItemProperty {
        public int itemId;
        public int itemNumber;
        public int itemLv;
        public int itemColor;
        public List<int> gemList;
        public List<int> extraList;

        public ItemProperty(int _itemId) {
            itemId = _itemId;
        }
    }
   
}
