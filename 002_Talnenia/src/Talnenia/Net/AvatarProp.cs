/*
 * Reads and writes an avatar item as one fixed-order record on a FieldStream: level int, prof
 * byte, timed value int, two strings and a combat effect int. parserBytes also works out a local
 * expiry time from the timed value. toBytes writes back the six wire fields but not that derived
 * time.
 */
using System;

#region AvatarProp
namespace Talnenia.Net
{
	[Serializable]
    public class AvatarProp : Parserable
    {
        public int level;
        public byte prof;
        public int timeLimitByMin;
        public string effect3D;
        public string chartlet;
        public int combatEffect;
        /// <summary>
        /// 限时时间
        /// </summary>
        public DateTime limitDateTime;
        #region Parserable 成员
        /// <summary>
        /// 解析二进制流
        /// </summary>
        /// <param name="stream">二进制流</param>
        public override void parserBytes(FieldStream stream)
        {
            level = stream.readInt();
            prof = stream.readByte();
            timeLimitByMin = stream.readInt();
            effect3D = stream.readString();
            chartlet = stream.readString();
            combatEffect = stream.readInt();
            // A value of -1 means no time limit. limitDateTime then keeps its previous value,
            // which is default(DateTime) on a fresh object.
            if (timeLimitByMin != -1)
            {
                // The value is added as seconds from the moment of parsing. For example, 90 gives
                // a limit 90 seconds after this call.
                limitDateTime = System.DateTime.Now.AddSeconds(timeLimitByMin);
            }
        }
        /// <summary>
        /// 写二进制流
        /// </summary>
        /// <param name="stream">写入的二进制流</param>
        public override void toBytes(FieldStream stream)
        {
            stream.writeInt(level);
            stream.writeByte(prof);
            stream.writeInt(timeLimitByMin);
            stream.writeString(effect3D);
            stream.writeString(chartlet);
            stream.writeInt(combatEffect);
        }

        #endregion
    }//end of AvatarProp
}//end of package
#endregion
