/*
 * Defines the messages for the physical purchase prompt, the purchase and the recovery tip. Each
 * is a Protocol subclass that reports its message id and converts to and from bytes through
 * FieldStream. Requests write nothing into the stream, so only their id identifies them. Responses
 * read their fields in declaration order. Ids pair request N with response N+1: 4384/4385,
 * 4386/4387 and 4424/4425. Every parseBytes reads from offset 0 of the buffer rather than from
 * begin, and returns the stream position reached.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Talnenia.Net
{
    /// <summary>
    /// 购买挑战点提示请求
    /// </summary>
    [Serializable]
    public class BuyPhysicalPromptRequest : Protocol
    {
        public BuyPhysicalPromptRequest() : base()
        {

        }

        public override ushort MessageId()
        {
            return 4384;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            // A null buffer yields 0 and leaves the object's fields unchanged.
            if (bytes == null)
                return 0;

            FieldStream fs = new FieldStream(bytes, 0);

            return fs.currentPos();
        }
    }


    /// <summary>
    /// 购买挑战点提示响应
    /// </summary>
    [System.Serializable]
    public class BuyPhysicalPromptResponse : Protocol
    {
        //当前挑战点
        public int curNum;
        //最大次数
        public int maxNum;
        //此次回复时间
        public int surplusTime;
        //回复时间
        public int needTime;


        public BuyPhysicalPromptResponse() : base()
        {

        }

        public override ushort MessageId()
        {
            return 4385;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream fs = new FieldStream(bytes, 0);

            // The server must send these four ints in exactly this order; reordering the reads
            // would shift every value into the wrong field.
            curNum = fs.readInt();
            maxNum = fs.readInt();
            surplusTime = fs.readInt();
            needTime = fs.readInt();

            return fs.currentPos();
        }
    }

    /// <summary>
    /// 购买体力请求
    /// </summary>
    [Serializable]
    public class BuyPhysicalRequest : Protocol
    {
        public BuyPhysicalRequest() : base()
        {

        }

        public override ushort MessageId()
        {
            return 4386;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream fs = new FieldStream(bytes, 0);

            return fs.currentPos();
        }
    }

    /// <summary>
    /// 购买体力响应
    /// </summary>
    [System.Serializable]
    public class BuyPhysicalResponse : Protocol
    {
        //当前挑战点
        public int curNum;
        //最大次数
        public int maxNum;
        //此次回复时间
        public int surplusTime;
        //回复时间
        public int needTime;

        /// <summary>
        /// Result message parsed ahead of the numeric values.
        /// </summary>
        public Message message;


        public BuyPhysicalResponse() : base()
        {

        }

        public override ushort MessageId()
        {
            return 4387;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream fs = new FieldStream(bytes, 0);

            // The message is read first because Success is checked right after it. When Success is
            // false, no ints are read and the four fields keep their default 0.
            message = new Message();
            message.parserBytes(fs);

            if (Success)
            {
                curNum = fs.readInt();
                maxNum = fs.readInt();
                surplusTime = fs.readInt();
                needTime = fs.readInt();
            }


            return fs.currentPos();
        }
    }

    /// <summary>
    /// Unlike the other responses, this type reports message id 0, a case PhysicalSystem's switch
    /// does not handle.
    /// </summary>
    [System.Serializable]
    public class GetPhysicalTipsResponse : Protocol
    {
        public short messageCode;
        public string message;
        public byte paramCount;
        public string[] param;

        public GetPhysicalTipsResponse() : base()
        {

        }

        public override ushort MessageId()
        {
            return 0;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            fs.writeShort(messageCode);

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream fs = new FieldStream(bytes, 0);

            messageCode = fs.readShort();

            // The count is a byte, so at most 255 strings follow. A count of 0 gives an empty
            // array.
            paramCount = fs.readByte();
            param = new string[paramCount];
            for (int j = 0; j < paramCount; j++)
            {
                param[j] = fs.readString();
            }

            // The display text is not read from the stream; it is built after parsing from the
            // code and its parameters.
            message = HerosComAny.ComCodeAppendParamArray(messageCode, param);

            return fs.currentPos();
        }
    }

    /// <summary>
    /// 请求挑战点提示
    /// </summary>
    [Serializable]
    public class ReplyPhysicalTipsRequest : Protocol
    {
        public ReplyPhysicalTipsRequest() : base()
        {

        }

        public override ushort MessageId()
        {
            return 4424;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream fs = new FieldStream(bytes, 0);

            return fs.currentPos();
        }
    }

    /// <summary>
    /// 挑战点提示响应
    /// </summary>
    [System.Serializable]
    public class ReplyPhysicalTipsResponse : Protocol
    {
        public int replyTime;

        public ReplyPhysicalTipsResponse() : base()
        {

        }

        public override ushort MessageId()
        {
            return 4425;
        }

        public override byte[] toBytes()
        {
            FieldStream fs = new FieldStream();

            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;

            FieldStream fs = new FieldStream(bytes, 0);

            // A single int, which PhysicalSystem passes to the tip widget's SetReplyTime.
            replyTime = fs.readInt();

            return fs.currentPos();
        }
    }
}
