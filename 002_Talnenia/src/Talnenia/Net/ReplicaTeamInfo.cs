/*
 * One member's entry in a team replica settlement. parserBytes and toBytes use the same field
 * order: isMVP, name, lv, getHit, exportHit, bossNum, score, then itemCount followed by that many
 * GoodProp entries.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net 
{
    /*!
     * 组队副本玩家信息 
     */
    [Serializable]
    public class ReplicaTeamInfo : Talnenia.Net.Parserable
    {
        //是否MVP 0-否 1-是
        public byte isMVP;

        //玩家姓名
        public string name;

        //玩家等级
        public short lv;

        //损血量
        public long getHit;

        //输出量
        public long exportHit;

        //击杀BOSS个数
        public short bossNum;

        //副本积分
        public long score;

        /// <summary>
        /// itemCount, not itemList.Count, controls both loops, so the two must agree before toBytes
        /// is called.
        /// </summary>
        public byte itemCount;
        public List<GoodProp> itemList = new List<GoodProp>();

        public ReplicaTeamInfo()
        {
        }

        public override void parserBytes(FieldStream stream) 
        {
            isMVP  = stream.readByte();
            name = stream.readString();
            lv = stream.readShort();
            getHit = stream.readLong();
            exportHit = stream.readLong();
            bossNum = stream.readShort();
            score = stream.readLong();
            itemCount = stream.readByte();
            // Entries are appended to itemList, so an instance parsed twice holds both sets of
            // entries.
            for(int i = 0; i < itemCount; i++)
            {
                GoodProp gp = new GoodProp();
                gp.parserBytes(stream);
                itemList.Add(gp);
            }
        }

        public override void toBytes(FieldStream stream) 
        {
            stream.writeByte(isMVP);
            stream.writeString(name);
            stream.writeShort(lv);
            stream.writeLong(getHit);
            stream.writeLong(exportHit);
            stream.writeShort(bossNum);
            stream.writeLong(score);
            stream.writeByte(itemCount);
            // Indexes itemList up to itemCount, so itemList needs at least itemCount entries.
            for(int i = 0; i < itemCount; i++)
            {
                itemList[i].toBytes(stream);
            }
        }
    }
}
