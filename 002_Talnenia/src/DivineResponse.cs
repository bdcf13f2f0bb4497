/*
 * Parses the result of a divination. On Opt 0 it reads a draw-count byte, that many int IDs, the
 * divine type byte and the free-use count; on Opt 1 it reads only the error message into
 * messageTip.
 */
using Talnenia.Net;
using System.Collections.Generic;

/// <summary>
/// 占卜返回
/// </summary>
public class DivineResponse : Protocol
{
    public byte drawNum; //抽到的根数
    public List<int> drawoffIds = new List<int>(); //抽到的签文ID
    public byte mDivineType;
    public int useFreeTimes = 0;
    public Message messageTip = new Message(); //错误码

    public DivineResponse()
    {
    }


    public override ushort MessageId()
    {
        return GameProtocol.DIVINE_RESPONSE;
    }


    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;
        FieldStream reader = new FieldStream(bytes);

        if (Opt() == 0) //主响应
        {
            // Cleared first so a reparse does not keep old IDs. drawNum is a byte, so at most 255
            // IDs follow; for example, drawNum 3 reads three ints before mDivineType.
            drawoffIds.Clear();
            drawNum = reader.readByte();
            for (int i = 0; i < drawNum; ++i)
            {
                int id = reader.readInt();
                drawoffIds.Add(id);
            }
            mDivineType = reader.readByte();
            useFreeTimes = reader.readInt();
        }
        else if (Opt() == 1) // 错误码
        {
            messageTip.parserBytes(reader);
        }


        return reader.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        return stream.toBytes();
    }
}
