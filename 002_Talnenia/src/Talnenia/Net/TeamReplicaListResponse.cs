/*
 * The team replica list reply (8481) and its per-replica entry type. ReplicaNetInfo reads id,
 * grade, num and resetNum in that order and writes nothing. The reply reads isOpen, curNum and
 * maxNum, then a byte count and that many entries, and then the price and the purchase and reset
 * limits. TeamReplicaSystem passes every parsed field to OnReplicaList.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net 
{
    [Serializable]
    public class ReplicaNetInfo : Talnenia.Net.Parserable
    {
        public int id;

        public byte grade;

        public byte num;

        public byte resetNum;

        public ReplicaNetInfo()
        {
        }

        /// <summary>
        /// The field order must match the server's entry layout exactly, because entries are read
        /// back to back.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            id = stream.readInt();
            grade = stream.readByte();
            num = stream.readByte();
            resetNum = stream.readByte();
        }

        public override void toBytes(FieldStream stream) 
        {
        }
    }
    
    /*!
     * 组队副本列表回复 enum = 8481
     */
    [Serializable]
    public class TeamReplicaListResponse : Talnenia.Net.Protocol
    {
        /*!
         * 是否火热开放 0-不开放 1-开放
         */
        public byte isOpen;

        /*!
         * 当前队伍人数
         */
        public short curNum;

        /*!
         * 最大队伍人数
         */
        public short maxNum;

        /// <summary>
        /// Appended by parseBytes and never cleared.
        /// </summary>
        public List<ReplicaNetInfo> infoList = new List<ReplicaNetInfo>();

        /*!
         * 重置花费钻石
         */
        public int price;

        /*!
         * 购买的挑战次数
         */
        public byte buyNum;

        /*!
         * 最大可购买次数
         */
        public byte maxBuyNum;

        /*!
         * 最大重置次数
         */
        public byte maxResetNum;

        public TeamReplicaListResponse()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)8481;
        }

        public override byte[] toBytes()
        {
          	FieldStream fs = new FieldStream();
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) return 0;
		  	FieldStream fs = new FieldStream(bytes, 0);
            isOpen = fs.readByte();
            curNum = fs.readShort();
            maxNum = fs.readShort();
            // The entry count comes before the fixed trailing fields. With len 3, three entries
            // are read before price, so one misread entry shifts everything after it.
            byte len = fs.readByte();
            for(int i = 0; i < len; i++)
            {
                ReplicaNetInfo info = new ReplicaNetInfo();
                info.parserBytes(fs);
                infoList.Add(info);
            }
            price = fs.readInt();
            buyNum = fs.readByte();
            maxBuyNum = fs.readByte();
            maxResetNum = fs.readByte();
          	return fs.currentPos();
        }
    }
}
