/*
 * Team replica settlement. Every field is read regardless of result: the result byte, four ints, a
 * byte-counted GoodProp list, and a byte-counted list of ReplicaTeamInfo members. toBytes writes
 * the same layout from the stored counts.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net 
{
    /*!
     * 结算副本 enum = 0x2127 (10035 is AcceptRobotMatchResponse)
     */

    [Serializable]
    public class TeamReplicaBalanceResponse : Talnenia.Net.Protocol
    {
        //0-成功 1-失败
        public byte result;

        public int gold;

        public int exp;

        public int mount;

        public int fragment;

        /// <summary>
        /// The stored count drives serialization, so it must not exceed itemList.Count.
        /// </summary>
        public byte itemCount;
        public List<GoodProp> itemList = new List<GoodProp>();

        /// <summary>
        /// As with itemCount, teamList needs at least teamCount entries before toBytes runs.
        /// </summary>
        public byte teamCount;
        public List<ReplicaTeamInfo> teamList = new List<ReplicaTeamInfo>();

        public TeamReplicaBalanceResponse()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)0x2127;
        }

        public override byte[] toBytes()
        {
          	FieldStream fs = new FieldStream();
            fs.writeByte(result);
            fs.writeInt(gold);
            fs.writeInt(exp);
            fs.writeInt(mount);
            fs.writeInt(fragment);
            fs.writeByte(itemCount);
            for(int i = 0; i < itemCount; i++)
            {
                itemList[i].toBytes(fs);
            }
            fs.writeByte(teamCount);
            // Each member writes its own nested item list through ReplicaTeamInfo.toBytes.
            for(int i = 0; i < teamCount; i++)
            {
                teamList[i].toBytes(fs);
            }
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) return 0;
		  	FieldStream fs = new FieldStream(bytes, 0);
            // Unlike ReplicaResultResponse, the body is read even when result is non-zero.
            result = fs.readByte();
            gold = fs.readInt();
            exp = fs.readInt();
            mount = fs.readInt();
            fragment = fs.readInt();
            itemCount = fs.readByte();
            for(int i = 0; i < itemCount; i++)
            {
                GoodProp gp = new GoodProp();
                gp.parserBytes(fs);
                itemList.Add(gp);
            }
            teamCount = fs.readByte();
            // Lists are appended without clearing, so parsing once per instance keeps them
            // accurate.
            for(int i = 0; i < teamCount; i++)
            {
                ReplicaTeamInfo info = new ReplicaTeamInfo();
                info.parserBytes(fs);
                teamList.Add(info);
            }
          	return fs.currentPos();
        }
    }
}
