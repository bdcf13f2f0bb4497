/// <summary>
/// Decodes an item snapshot: seven fixed header fields go into mItemBase, and for itemType 2 an
/// equipment tail goes into mEquip, which is first seeded from the header through Copy.
/// GetItemBaseByType returns mEquip for type 2 and mItemBase otherwise, logging for any type other
/// than 0 and 2. GemData reads one gem entry of the equipment tail, a place byte then an id.
/// </summary>
public class ItemNetData : global::Talnenia.Net.Parserable
{
    public ItemBaseNetData mItemBase = new ItemBaseNetData();
    public EquipNetData mEquip = new EquipNetData();

    public ItemNetData() { }

    public override void parserBytes(global::Talnenia.Net.FieldStream stream)
    {
        mItemBase.itemId = stream.readInt();
        mItemBase.itemType = stream.readByte();
        mItemBase.itemNum = stream.readInt();
        mItemBase.itemStar = stream.readByte();
        mItemBase.itemBind = stream.readByte();
        mItemBase.itemPeriod = stream.readInt();
        mItemBase.itemCombat = stream.readInt();

        // Only itemType 2 has a tail; every other type stops after the header.
        switch(mItemBase.itemType)
        {
            default: break;
            case 2: OnEquipData(stream); break;
        }
    }

    public override void toBytes(global::Talnenia.Net.FieldStream stream) { }

    /// <summary>
    /// The tail holds two counted lists. With extraNum 3, three ints are read, then the gemNum
    /// byte, then that many GemData entries.
    /// </summary>
    private void OnEquipData(global::Talnenia.Net.FieldStream stream)
    {
        mEquip.Copy(mItemBase);

        mEquip.isIdentify = stream.readByte();
        mEquip.strenLv = stream.readInt();
        mEquip.extraNum = stream.readByte();
        for (int i = 0; i < mEquip.extraNum; ++i)
            mEquip.extraProp.Add(stream.readInt());

        mEquip.gemNum = stream.readByte();
        for (int j = 0; j < mEquip.gemNum; ++j)
        {
            GemData item = new GemData();
            item.parserBytes(stream);
            mEquip.gemList.Add(item);
        }
    }

    public ItemBaseNetData GetItemBaseByType()
    {
      switch (mItemBase.itemType)
      {
        default:
          Debuger.Log("ItemNetData.GetItemBaseByType  Parse Error mItemBase.ptype: " + mItemBase.itemType);
          break;
        case 2:
          return (ItemBaseNetData) this.mEquip;
        case 0:
          return this.mItemBase;
      }
      return this.mItemBase;
    }
}

public class GemData : global::Talnenia.Net.Parserable
{
    public byte place;
    public int id;

    public GemData() { }

    public override void parserBytes(global::Talnenia.Net.FieldStream stream)
    {
        place = stream.readByte();
        id = stream.readInt();
    }

    public override void toBytes(global::Talnenia.Net.FieldStream stream) { }
}
