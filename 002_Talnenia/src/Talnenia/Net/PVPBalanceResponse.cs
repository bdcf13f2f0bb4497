/*
 * Match settlement reply. On success the body is a BattleBalanceData holding the result, honor,
 * time and both team scores, followed by a red team list and a blue team list of per-player
 * reports. Each team list is a one-byte count and then that many PVPPlayerInfo records, so one
 * team holds at most 255 records. The response sets the battle type before parsing because every
 * player record is constructed with it.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    [System.Serializable]
    public class BattleBalanceData : Parserable
    {
        /// <summary>
        /// Passed into every PVPPlayerInfo created while parsing, so it must be set before
        /// parserBytes runs.
        /// </summary>
        public byte battleType;


        public byte type = 1;//0 组队 1 单排
        public long playerId;
        public long reportId;
        public byte state;
        public byte result;//0 平 满足条件显示 胜利，失败，平
        public byte camp;//红队蓝队
        public int honor;//获得功勋
        public int mvpHonor;//mvp额外获得
        public int integral;//积分
        public int time;//所用时间
        public int selfScore;//本队分数
        public int otherScore;//对方队分数

        public byte itemCount;
        public List<GoodProp> itemList = new List<GoodProp>();

        public byte redCount;
        public List<PVPPlayerInfo> redList = new List<PVPPlayerInfo>();
        public byte blueCount;
        public List<PVPPlayerInfo> blueList = new List<PVPPlayerInfo>();


        public BattleBalanceData() { }



        /// <summary>
        /// Read order: the result byte; then honor, time, selfScore and otherScore as ints; then
        /// the red team; then the blue team. Any change to this order must match the layout the
        /// sender writes.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            result = stream.readByte();
            honor = stream.readInt();
            time = stream.readInt();
            selfScore = stream.readInt();
            otherScore = stream.readInt();


            // Records are appended rather than replaced, so parsing twice into the same instance
            // keeps the earlier players as well.
            redCount = stream.readByte();
            for (int i = 0; i < redCount; i++)
            {
                PVPPlayerInfo info = new PVPPlayerInfo(battleType);
                info.parserBytes(stream);
                redList.Add(info);
            }

            blueCount = stream.readByte();
            for (int i = 0; i < blueCount; i++)
            {
                PVPPlayerInfo info = new PVPPlayerInfo(battleType);
                info.parserBytes(stream);
                blueList.Add(info);
            }
        }

        public override void toBytes(FieldStream stream)
        {

        }
    }

    #region 玩家战报
    /// <summary>
    /// 玩家战报
    /// </summary>
    [System.Serializable]
    public class PVPPlayerInfo : Parserable
    {
        public long id;
        public byte line;
        public string name;
        public short lv;
        public short killPlayer;
        public short deadNum;
        public short killSoldier;
        public short killMonster;
        public short destroyBuild;
        public byte isMvp = 0;

        private byte mType;
        /// <summary>
        /// Keeps the battle type handed in by BattleBalanceData for this record.
        /// </summary>
        public PVPPlayerInfo(byte mType)
        {
            this.mType = mType;
        }

        /// <summary>
        /// Each record is a long id, a line byte, a string name, then a short level and five short
        /// counters in the order below.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            id = stream.readLong();
            line = stream.readByte();
            name = stream.readString();
            lv = stream.readShort();
            killPlayer = stream.readShort();
            deadNum = stream.readShort();
            killSoldier = stream.readShort();
            killMonster = stream.readShort();
            destroyBuild = stream.readShort();

        }


        public override void toBytes(FieldStream stream)
        {
            stream.writeLong(id);
            stream.writeByte(line);
            stream.writeByte(isMvp);
            stream.writeString(name);
            stream.writeShort(lv);
            stream.writeShort(killPlayer);
            stream.writeShort(deadNum);
            stream.writeShort(killSoldier);
            stream.writeShort(killMonster);
            stream.writeShort(destroyBuild);
        }
    }

    #endregion

    /// <summary>
    /// 对局结算
    /// </summary>
    [Serializable]
    public class PVPBalanceResponse : Protocol
    {
        /// <summary>
        /// The id MessageId() returns, as a constant for switch labels.
        /// </summary>
        public const ushort MessageID = 9993;
        public string message;
        public short messageCode;
        public BattleBalanceData balanceInfo = new BattleBalanceData();

        public PVPBalanceResponse()
            : base()
        {

        }

        public override ushort MessageId()
        {
            return MessageID;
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

            // On failure nothing is read and balanceInfo stays empty.
            if (Success)
            {
                // Battle type 1 is set before parsing so that each player record is created with
                // it.
                balanceInfo.battleType = 1;
                balanceInfo.parserBytes(fs);
            }
            else//协议失败
            {
            }

            return fs.currentPos();
        }
    }
}
