/*
 * Parses daily-activity data from the server. ActivityTreasureInfo reads one chest record and
 * derives two flags from its status byte. GetDailyActivityInfoRequest sends an empty body.
 * GetDailyActivityInfoResponse branches on the inherited Success flag: on success it reads the
 * current activity, then a byte-counted list of chests, then a byte-counted list of tasks decoded
 * through TaskData; on failure it reads only a Message.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using Talnenia.Net;

#region TDataInfoo
namespace Talnenia.Net
{
    /// <summary>
    /// 宝箱信息
    /// </summary>
    public class ActivityTreasureInfo : Parserable
    {
        /// <summary>
        /// Values start at 1, so eDisable=1, eActivie=2 and eReceived=3.
        /// </summary>
        public enum TreasureStatus : int
        {
            eDisable=1,//不可领取
            eActivie,//可领取
            eReceived,//已领取
        }
        public int rewardID;
        public byte treasureStatus;
        public string packetName;//宝箱名称
        public string packetIcon;//宝箱图片
        public Int16 needPoint;//需要的活跃值
        public bool isActive;
        public bool isReceived;
        public GoodItemBase itemData;
        /// <summary>
        /// Read order is rewardID (int), status (byte), name and icon (strings), needPoint (short),
        /// then a GoodProp block turned into itemData.
        /// </summary>
        public override void parserBytes(FieldStream stream)
        {
            rewardID = stream.readInt();
            treasureStatus = stream.readByte();
            packetName = stream.readString();
            packetIcon = stream.readString();
            needPoint = stream.readShort();
            GoodProp prop = new GoodProp();
            prop.parserBytes(stream);
            itemData = prop.GetItemBaseByType();

            // Status 1 gives inactive and not received, 2 gives active and not received, and 3
            // gives active and received. Any other value, such as 0, counts as active and not
            // received.
            isActive = treasureStatus == (byte) TreasureStatus.eDisable ? false : true;
            if (isActive)
            {
                isReceived = treasureStatus == (byte)TreasureStatus.eReceived ? true : false;
            }
            else
            {
                isReceived = false;

            }
        }
        public override void toBytes(FieldStream stream)
        {
        }
    }

}
#endregion


namespace Talnenia.Net
{
    public class GetDailyActivityInfoRequest : Protocol
    {

        public GetDailyActivityInfoRequest()
        {
            
        }
        public override ushort MessageId()
        {
            return 5652;
        }
        /// <summary>
        /// The request carries no fields, so the body is an empty stream.
        /// </summary>
        public override byte[] toBytes()
        {
            return new FieldStream().toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }



    public class GetDailyActivityInfoResponse : Protocol
    {
        public int currentActive;//当前活跃
        public int totalActive;//总的活跃
        /// <summary>
        /// Maps a chest's activity id to its status byte; a repeated id overwrites the earlier
        /// status.
        /// </summary>
        public Dictionary<int, byte> mList = new Dictionary<int, byte>();
        /// <summary>
        /// Filled in the same order as the chests arrive, one dictionary per chest. A repeated id
        /// adds another entry here while mList keeps only one.
        /// </summary>
        public List<Dictionary<int, int>> treasureRewardList = new List<Dictionary<int, int>>();//宝箱领取状态
        public List<BaseTask> mNodeInfoList = new List<BaseTask>();
        public Message messageTips = new Message();


        public override ushort MessageId()
        {
            return 5653;
        }
        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();
            return stream.toBytes();
        }
        public override int parseBytes(byte[] bytes, int begin)
        {
            if (null == bytes)
            {
                return 0;
            }
            FieldStream stream = new FieldStream(bytes, 0);
            if (Success)
            {
                currentActive = stream.readInt();

                //日常宝箱信息
                byte treasureRewardCount = stream.readByte();
                // The counts are single bytes, so each list holds at most 255 entries, and the
                // byte loop variables cannot wrap before reaching them.
                if (treasureRewardCount > 0)
                {
                    for (byte j = 0; j < treasureRewardCount; j++)
                    {
                        int activityID = stream.readInt();
                        byte treasureReward = stream.readByte();
                        mList[activityID] = treasureReward;
                        // totalActive becomes the largest activity id seen. For example, ids 30,
                        // 60 and 100 give 100.
                        if (activityID > totalActive)
                        {
                            //求服务器给的最大活跃值
                            totalActive = activityID;
                        }
                        byte rewardCount = stream.readByte();
                        Dictionary<int, int> tempReward = new Dictionary<int, int>();
                        for (byte i = 0; i < rewardCount; i++)
                        {
                            // The key is read before the value; a repeated key keeps the last
                            // value.
                            tempReward[stream.readInt()] = stream.readInt();
                        }
                        treasureRewardList.Add(tempReward);
                    }
                }
                // The same variable is reused to hold the task count for the second list.
                treasureRewardCount = stream.readByte();
                if (treasureRewardCount > 0)
                {
                    for (byte j = 0; j < treasureRewardCount; j++)
                    {
                        TaskData task = new TaskData();
                        task.parserBytes(stream);
                        mNodeInfoList.Add(task.task);
                    }
                }
            }
            else
            {
                // On failure no activity data is read; only the message is parsed.
                messageTips.parserBytes(stream);
            }
            return 0;
        }
    }
}
