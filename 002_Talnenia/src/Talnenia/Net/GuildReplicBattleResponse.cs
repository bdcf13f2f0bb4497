/*
 * Parses message 9991, a battle update, without checking Opt() or Success. It reads curRoleNum and
 * totalRoleNum, then selfRank and selfHurt, then a one-byte count of ranking rows. GuildBattleHurt
 * decodes each row as a name and a damage value.
 */
using System.Collections.Generic;

namespace Talnenia.Net
{
    [System.Serializable]
   public class GuildBattleHurt : Parserable
   {
       public string roleName;
       public string hurt;
       /// <summary>
       /// Reads the name first, then the damage, which arrives as a string rather than a number.
       /// </summary>
       public override void parserBytes(FieldStream stream)
       {
           roleName = stream.readString();
           hurt = stream.readString();
       }
       public override void toBytes(FieldStream stream)
       {
           
       }
   }
    public class  GuildReplicBattleResponse :Protocol
    {
        public override ushort MessageId()
        {
            return 9991;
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
            curRoleNum = stream.readShort();
            totalRoleNum = stream.readShort();
            selfRank = stream.readShort();
            selfHurt = stream.readString();
            // rankNum is one byte, so there are at most 255 rows. With a count of 0 the loop is
            // skipped and nothing is read after selfHurt.
            byte rankNum = stream.readByte();     //伤害排行榜
            for (int i = 0; i < rankNum; i++)
            {
                GuildBattleHurt hurt = new GuildBattleHurt();
                hurt.parserBytes(stream);
                mRoleHurt.Add(hurt);
            }

            return stream.currentPos();
        }

        public short curRoleNum;
        public short totalRoleNum;
        public List<GuildBattleHurt> mRoleHurt = new List<GuildBattleHurt>();
        public short selfRank;
        public string selfHurt;
    }
}
