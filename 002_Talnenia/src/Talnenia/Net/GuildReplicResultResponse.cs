/*
 * Parses message 10001, the instance settlement, branching on the leading resultType byte. Type 2
 * gives the damage dealt and a counted list of reward items. Any other type gives a ranking of
 * GuildResultHurt rows, the player's rank, damage and battle time, then an MVP name for type 0 or
 * a boss HP string otherwise, and finally a counted reward list. Each reward entry is decoded as
 * ItemNetData and stored as the ItemBaseNetData returned by GetItemBaseByType().
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    [System.Serializable]
    public class GuildResultHurt : Parserable
    {
        public long roleId;
        public string roleName;
        public int roleHurt;

        /// <summary>
        /// A row is read as a long role id, then the name, then the damage as an int.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            roleId = stream.readLong();
            roleName = stream.readString();
            roleHurt = stream.readInt();
        }

        public override void toBytes(FieldStream stream)
        {
            
        }
    }
    public class GuildReplicResultResponse : Protocol
    {
        public override ushort MessageId()
        {
            return 10001;
        }

        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes==null)
            {
                return 0;
            }

            FieldStream stream = new FieldStream(bytes, 0);
            resultType = stream.readByte();
            if (resultType == 2)         //死亡结算
            {
                hurt = stream.readInt();
                byte deathItemNum = stream.readByte();
                for (int i = 0; i < deathItemNum; i++)
                {
                    ItemNetData rewardItem = new ItemNetData();
                    rewardItem.parserBytes(stream);
                    // Only the converted item is kept; the ItemNetData wrapper is dropped after
                    // each read.
                    deathRewardItem.Add(rewardItem.GetItemBaseByType());
                }
            }
            else
            {
                byte rankNum = stream.readByte();
                for (int i = 0; i < rankNum; i++)
                {
                    GuildResultHurt hurt = new GuildResultHurt();
                    hurt.parserBytes(stream);
                    mRoleHurt.Add(hurt);
                }
                selfRank = stream.readShort();
                selfHurt = stream.readInt();
                battleTime = stream.readInt();
                // Any resultType other than 0 and 2, not only 1, takes the boss HP branch.
                if (resultType == 0)          //胜利结算
                {
                    mvpName = stream.readString();
                }
                else                          //失败结算
                {
                    bossHp = stream.readString();
                }
                // In both the win and loss layouts, the reward count comes after the
                // branch-specific string.
                byte rewardNum = stream.readByte();
                for (int i = 0; i < rewardNum; i++)
                {
                    ItemNetData rewardItem = new ItemNetData();
                    rewardItem.parserBytes(stream);
                    resultRewardItem.Add(rewardItem.GetItemBaseByType());
                }
            }
           

            return stream.currentPos();
        }

        public byte resultType;
        public int hurt;
        public List<ItemBaseNetData> deathRewardItem = new List<ItemBaseNetData>();

        public List<GuildResultHurt> mRoleHurt = new List<GuildResultHurt>();
        public short selfRank;
        public int selfHurt;
        public int battleTime;
        public string mvpName;
        public string bossHp;
        public List<ItemBaseNetData> resultRewardItem = new List<ItemBaseNetData>();
    }
}
