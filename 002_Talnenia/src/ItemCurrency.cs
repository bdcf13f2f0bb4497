/// <summary>
/// Currency item with no extra behaviour; both constructors defer fully to ItemBase.
/// </summary>
class ItemCurrency : ItemBase
{
    /// <summary>
    /// 道具数据初始化
    /// </summary>
    /// <param name="_itemBaseNet">物品网络数据</param>
    public ItemCurrency(ItemBaseNetData _itemBaseNet) 
        : base(_itemBaseNet)
    {
    }

    /// <summary>
    /// 道具数据初始化
    /// </summary>
    /// <param name="_itemId">物品Id</param>
    public ItemCurrency(int _itemId)
        : base(_itemId)
    {
    }
}
