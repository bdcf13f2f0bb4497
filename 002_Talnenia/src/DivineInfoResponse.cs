/*
 * Holds the divination status. When Opt() is 0 it reads, in order, the free-use count, gold free
 * status, gold cooldown, diamond free status, diamond cooldown and ten-draw tip flag; other Opt
 * values read nothing. DivineSystem caches the last instance for its free-status queries.
 */
using Talnenia.Net;

/// <summary>
/// 占卜信息返回
/// </summary>
public class DivineInfoResponse : Protocol
{
    public int g1UseFreeTime; //金币免费占卜次数
    public byte g1FreeStatus; //金币免费占卜状态-1：不可用 2：可用 3：已使用
    public long g1CDTime; //金币免费冷却时间
    public byte d1FreeStaus; //钻石免费占卜状态-1：不可用 2：可用 3：已使用
    public long d1CDTime; // 钻石免费冷却时间
    private byte isTenDiomondTips;//是否提示10次抽卡消耗钻石；1 已提示 0未提示

    public DivineInfoResponse()
    {
    }

    public bool isCoinFree()
    {
        // True only when the status byte is exactly 1.
        return g1FreeStatus == 1;
    }

    public bool isDiamondFree()
    {
        return d1FreeStaus == 1;
    }

    public bool isShowFirstDiamon()
    {
        // True when the tip flag byte is 0.
        return isTenDiomondTips == 0;
    }

    public override ushort MessageId()
    {
        return GameProtocol.DIVINE_INFO_RESPONSE;
    }


    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream reader = new FieldStream(bytes);

        if (Opt() == 0) //主响应
        {
            g1UseFreeTime = reader.readInt();
            g1FreeStatus = reader.readByte();
            g1CDTime = reader.readLong();
            d1FreeStaus = reader.readByte();
            d1CDTime = reader.readLong();
            isTenDiomondTips = reader.readByte();
        }
        else if (Opt() == 1) // 错误码
        {
        }


        return reader.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        return stream.toBytes();
    }


}
