/*
 * One player's entry in a replica result. It is read from a shared stream in this order: isMVP,
 * online, id, name, lv, exportScore, orderScore.
 */
using System;

namespace Talnenia.Net 
{
    [Serializable]
    public class ReplicaPlayerInfo : Talnenia.Net.Parserable
    {
        //是否MVP 0-否 1-是
        public byte isMVP;

        /*!
         * 0-不在线 1-在线 2-离线
         */
        public byte online;

        //玩家logic类型ID
        public long id;

        //玩家姓名
        public string name;

        //玩家等级
        public short lv;

        //输出评分
        public int exportScore;

        //操控评分
        public int orderScore;

        public ReplicaPlayerInfo()
        {
        }

        /// <summary>
        /// ReplicaResultResponse calls this mid-stream, so reading fields out of order would shift
        /// every entry after this one.
        /// </summary>
        public override void parserBytes(FieldStream stream) 
        {
            isMVP = stream.readByte();
            online = stream.readByte();
            id = stream.readLong();
            name = stream.readString();
            lv = stream.readShort();
            exportScore = stream.readInt();
            orderScore = stream.readInt();
        }

        /// <summary>
        /// Writes nothing, so serializing this type produces no bytes.
        /// </summary>
        public override void toBytes(FieldStream stream) 
        {
        }
    }
}
