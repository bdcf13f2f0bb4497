/// <summary>
/// Decodes one item record from the network stream: a shared header into mItemBase, then its prop
/// list, then a tail whose layout depends on ptype. parserBytes dispatches by ptype to one OnXProp
/// method. That method builds the matching typed item, seeds it from mItemBase through Copy, and
/// fills it from a type-specific record parsed off the same stream. GetItemBaseByType later uses
/// the same ptype to hand back that typed item, so both switches must keep the same number-to-type
/// mapping.
/// </summary>
public class GoodProp : global::Talnenia.Net.Parserable
{
    public GEquipItem mGEquipItem;//装备
    public GMiscItem mGMiscItem;//非功能道具
    public GChestItem mGChestItem;//宝箱
    public GFashionItem mGFashionItem;//时装
    public GRuneItem mGRuneItem;//符文
    public GGoodItem mGGoodItem;//物品
    public GCoinItem mGCoinItem;//金币

    /// <summary>
    /// Holds the header fields shared by every item type. Each typed item is seeded from it, and it
    /// is returned as-is when ptype matches no known type.
    /// </summary>
    public GoodItemBase mItemBase = new GoodItemBase();

    public GoodProp() {}

    public override void parserBytes(global::Talnenia.Net.FieldStream stream)
    {
        // Emptied first so that parsing again into this instance does not append onto props left
        // from an earlier record.
        mItemBase.propList.Clear();

        // Fields are read in wire order; reordering or skipping a read shifts every later field.
        mItemBase.source = stream.readByte();
        mItemBase.code = stream.readInt();
        mItemBase.name = stream.readString();
        mItemBase.sell = stream.readByte();
        mItemBase.canUse = stream.readByte();
        mItemBase.desc = stream.readString();
        mItemBase.price = stream.readInt();
        mItemBase.iconFile = stream.readString();
        mItemBase.packNum = stream.readShort();
        mItemBase.ptype = stream.readByte();
        mItemBase.ctype = stream.readByte();
        mItemBase.qLvl = stream.readByte();
        // propNum is a single byte, so 0 to 255 Prop records follow. With propNum 2, two Prop
        // records are read here before any type-specific tail.
        mItemBase.propNum = stream.readByte();
        for (int i = 0; i < mItemBase.propNum; ++i)
        {
            global::Talnenia.Net.Prop item = new global::Talnenia.Net.Prop();
            item.parserBytes(stream);

            mItemBase.propList.Add(item);
        }
        // ptype selects the tail: 0 equip, 1 fashion, 2 rune, 3 misc, 4 chest, 5 goods, 6 coin.
        // Any other value reads no further bytes and leaves every typed field as it was.
        switch (mItemBase.ptype)
        {
            default:
                break;
            case 0:
                OnEquipProp(stream);
                break;
            case 3:
                OnMiscProp(stream);
                break;
            case 4:
                OnChestProp(stream);
                break;
            case 1:
                OnFashionProp(stream);
                break;
            case 2:
                OnRuneProp(stream);
                break;
            case 5:
                OnGoodsProp(stream);
                break;
            case 6:
                OnCoinProp(stream);
                break;
        }
    }

    public override void toBytes(global::Talnenia.Net.FieldStream stream)
    {

    }

    private void OnEquipProp(global::Talnenia.Net.FieldStream stream)
    {
        mGEquipItem = new GEquipItem();
        // Copy runs after the header and propList are filled, so the typed item starts from the
        // complete shared data before its own fields are set.
        mGEquipItem.Copy(mItemBase);
        global::Talnenia.Net.EquipProp oEquipProp = new global::Talnenia.Net.EquipProp();
        oEquipProp.parserBytes(stream);
        mGEquipItem.level = oEquipProp.level;
        mGEquipItem.prof = oEquipProp.prof;
        mGEquipItem.combatEffect = oEquipProp.combatEffect;
        mGEquipItem.effect3DName = oEquipProp.effect3DName;
        mGEquipItem.texture = oEquipProp.chartlet;
        mGEquipItem.bindStatus = oEquipProp.bindStatus;
        mGEquipItem.isIdentify = oEquipProp.isIdentify;
        mGEquipItem.identifyCostType = oEquipProp.identifyCostType;
        mGEquipItem.identifyPrice = oEquipProp.identifyPrice;
        mGEquipItem.extraPropList = oEquipProp.extraPropList;
        mGEquipItem.AdditionalPropList = oEquipProp.propList;
        mGEquipItem.suitId = oEquipProp.suitId;
    }

    /// <summary>
    /// Misc items carry no tail, so nothing more is read from the stream.
    /// </summary>
    private void OnMiscProp(global::Talnenia.Net.FieldStream stream)
    {
        mGMiscItem = new GMiscItem();
        mGMiscItem.Copy(mItemBase);
    }

    private void OnChestProp(global::Talnenia.Net.FieldStream stream)
    {
        mGChestItem = new GChestItem();
        mGChestItem.Copy(mItemBase);
        global::Talnenia.Net.ChestProp oChestProp = new global::Talnenia.Net.ChestProp();
        oChestProp.parserBytes(stream);
        mGChestItem.level = oChestProp.level;
        mGChestItem.prof = oChestProp.prof;
    }

    private void OnFashionProp(global::Talnenia.Net.FieldStream stream)
    {
        mGFashionItem = new GFashionItem();
        mGFashionItem.Copy(mItemBase);
        global::Talnenia.Net.AvatarProp oAvatarProp = new global::Talnenia.Net.AvatarProp();
        oAvatarProp.parserBytes(stream);
        mGFashionItem.level = oAvatarProp.level;
        mGFashionItem.prof = oAvatarProp.prof;
        mGFashionItem.timeLimitByMin = oAvatarProp.timeLimitByMin;
        mGFashionItem.effect3D = oAvatarProp.effect3D;
        mGFashionItem.chartlet = oAvatarProp.chartlet;
        mGFashionItem.combatEffect = oAvatarProp.combatEffect;
        mGFashionItem.limitDateTime = oAvatarProp.limitDateTime;
    }

    private void OnRuneProp(global::Talnenia.Net.FieldStream stream)
    {
        mGRuneItem = new GRuneItem();
        mGRuneItem.Copy(mItemBase);
        global::Talnenia.Net.RuneProp oRuneProp = new global::Talnenia.Net.RuneProp();
        oRuneProp.parserBytes(stream);
        mGRuneItem.level = oRuneProp.level;
        mGRuneItem.combatEffect = oRuneProp.combatEffect;
        mGRuneItem.synthesisCnt = oRuneProp.synthesisCnt;
    }

    private void OnGoodsProp(global::Talnenia.Net.FieldStream stream)
    {
        mGGoodItem = new GGoodItem();
        mGGoodItem.Copy(mItemBase);
        global::Talnenia.Net.CellProp oCellProp = new global::Talnenia.Net.CellProp();
        oCellProp.parserBytes(stream);
        mGGoodItem.useLevel = oCellProp.useLevel;
    }

    private void OnCoinProp(global::Talnenia.Net.FieldStream stream)
    {
        mGCoinItem = new GCoinItem();
        mGCoinItem.Copy(mItemBase);
        global::Talnenia.Net.CoinProp oCoinProp = new global::Talnenia.Net.CoinProp();
        oCoinProp.parserBytes(stream);
        mGCoinItem.denomination = oCoinProp.denomination;
    }


    /// <summary>
    /// Picks the typed item using the same ptype mapping as parserBytes. It returns whatever that
    /// field holds, which is the object built by the most recent parse that had that ptype.
    /// </summary>
    public GoodItemBase GetItemBaseByType()
    {
        switch (mItemBase.ptype)
        {
            case 0:
                return mGEquipItem;

            case 1:
                return mGFashionItem;

            case 2:
                return mGRuneItem;

            case 3:
                return mGMiscItem;

            case 4:
                return mGChestItem;

            case 5:
                return mGGoodItem;

            case 6:
                return mGCoinItem;

            default:
                // An unknown ptype is only logged; control then falls through to return the bare
                // header object.
                Debuger.Log("GoodProp.GetItemBaseByType parse Error mItemBase.ptype: " + mItemBase.ptype);
                break;
        }
        return mItemBase;
    }
}
