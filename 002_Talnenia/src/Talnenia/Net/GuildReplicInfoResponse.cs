/*
 * Parses message 10599, whose layout depends on the leading int replicId. When replicId is 0, the
 * reply gives an open-time byte and then, per level, a ReplicReward with its level id, open state
 * and two item lists, each prefixed by a one-byte count. Any other replicId brings role counts,
 * boss HP as a string, two timers, queue fields, a ranking of ReplicRoleHurt rows and the player's
 * own rank and damage. Fields of the branch not taken keep their earlier values.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    /// <summary>
    /// One reward level. The MVP item list is read before the win item list, and each list has its
    /// own count byte.
    /// </summary>
    [System.Serializable]
    public class ReplicReward : Parserable
    {
        public int levelId;
        public byte openState;
        public List<ItemInfo> mvpItem = new List<ItemInfo>(); 
        public List<ItemInfo> winItem = new List<ItemInfo>(); 

        public override void parserBytes(FieldStream stream)
        {
            levelId = stream.readInt();
            openState = stream.readByte();
            // Both counts are single bytes, so each list holds at most 255 items.
            // ItemInfo.parserBytes must consume exactly one item so that the next count lines up.
            byte mvpNum = stream.readByte();
            for (int i = 0; i < mvpNum; i++)
            {
                ItemInfo item = new ItemInfo();
                item.parserBytes(stream);
                mvpItem.Add(item);
            }
            byte winNum = stream.readByte();
            for (int j = 0; j < winNum; j++)
            {
                ItemInfo item = new ItemInfo();
                item.parserBytes(stream);
                winItem.Add(item);
            }
        }

        public override void toBytes(FieldStream stream)
        {
           
        }
    }

    /// <summary>
    /// One ranking row, read as the name, the total damage as an int, then a damage string.
    /// </summary>
    public class ReplicRoleHurt : Parserable
    {
        public string roleName;
        public int totalHurt;
        public string hurt;
        public override void parserBytes(FieldStream stream)
        {
            roleName = stream.readString();
            totalHurt = stream.readInt();
            hurt = stream.readString();
        }
        public override void toBytes(FieldStream stream) { }
    }
    public class GuildReplicInfoResponse : Protocol
    {
        public override ushort MessageId()
        {
            return 10599;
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
            // replicId decides the layout of everything after it, so it has to be read first.
            replicId = stream.readInt();
            if (replicId == 0)           //副本活动奖励信息
            {
                openTime = stream.readByte();
                byte levelNum = stream.readByte();
                for (int i = 0; i < levelNum; i++)
                {
                    ReplicReward reward = new ReplicReward();
                    reward.parserBytes(stream);
                    rewardInfo.Add(reward);
                }
            }
            else                       //远古猎场信息
            {
                curRoleNum = stream.readShort();
                totalRoleNum = stream.readShort();
                bossHp = stream.readString();
                // replicTime is read before replicCdTime, and queueNum comes after isQueue,
                // although the fields are declared in a different order.
                replicTime = stream.readInt();
                replicCdTime = stream.readInt();
                isQueue = stream.readByte();
                queueNum = stream.readShort();
                byte rankNum = stream.readByte();     //伤害排行榜
                for (int i = 0; i < rankNum; i++)
                {
                    ReplicRoleHurt hurt = new ReplicRoleHurt();
                    hurt.parserBytes(stream);
                    rankHurt.Add(hurt);
                }
                // Here selfRank is an int, unlike the short in GuildReplicBattleResponse, so the
                // two layouts cannot share a reader.
                selfRank = stream.readInt();
                selfTotalHurt = stream.readInt();
                selfHurt = stream.readString();
            }
           
           
            return stream.currentPos();
        }

        public int replicId;
        public byte openTime;
        public List<ReplicReward> rewardInfo = new List<ReplicReward>();

        public short curRoleNum;
        public short totalRoleNum;
        public string bossHp;
        public int replicTime;
        public short queueNum;
        public int replicCdTime;
        public byte isQueue;
        public List<ReplicRoleHurt> rankHurt = new List<ReplicRoleHurt>();
        public int selfRank;
        public int selfTotalHurt;
        public string selfHurt;
    }
}
