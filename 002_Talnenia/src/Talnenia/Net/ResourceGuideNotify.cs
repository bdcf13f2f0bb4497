/*
 * A server notification sent when a resource runs short, telling the client how to guide the
 * player. parseBytes reads the guide type, the error code and the placeholder strings. For list
 * guidance it then reads a usable flag, an icon and a GuideTarget for each entry; for other types
 * it reads a single GuideTarget. FeedBackSystem reads the result from guideDataList. toBytes
 * writes only msg.
 */
using System;
using System.Collections.Generic;

namespace Talnenia.Net
{
    [Serializable]
    public class ResourceGuideNotify : Protocol
    {
        private const byte LIST_GUIDE = 2;

        public string message;

        public int failure = 0; // int   2-跨渠道登录失败

        public byte guideType = 0; // byte	提示类型：1（弹出自定义信息框）,2列表提示，3无提示

        public short msg = 0;  //该条消息的错误码
        public byte messageNum = 0; // byte	对话框json中的message占位参数个数
        public byte guideWayNum = 0; // byte	提示项个数，guideType=2时有效，guideType=1，3无该字段
        public List<string> parmValueList = new List<string>(); // String[]	提示信息对应的占位参数
        public List<string> guideIconList = new List<string>(); // String[]	提示信息图标索引，guideType=2时有效，guideType=1，3无该字段
        public List<byte> isUsableList = new List<byte>();      // byte[]	该提示项是否有效，guideType=2时有效，guideType=1，3无该字段，0，有效，1，无效
        public List<GuideTarget> guideDataList = new List<GuideTarget>();




        public ResourceGuideNotify() { Clear(); }
        public void Clear()
        {

        }

        private void AddGuideData(FieldStream stream)
        {
            GuideTarget _Target = new GuideTarget();
            _Target.parserBytes(stream);
            guideDataList.Add(_Target);
        }


        public override ushort MessageId()
        {
            return 4097;
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            if (bytes == null)
                return 0;
            FieldStream stream = new FieldStream(bytes, 0);


            // Layout: a guideType byte, a msg short, a messageNum byte, then messageNum strings.
            // With guideType 1 and messageNum 2, two strings are read, followed by one
            // GuideTarget.
            guideType = stream.readByte();
            msg = stream.readShort();
            messageNum = stream.readByte();

			DEBUG.GYMLog("messageNum"+messageNum);
			
            for (int i = 0; i < messageNum; i++)
            {
                string _ParmValue = stream.readString();
                parmValueList.Add(_ParmValue);
            }

            // For list guidance the three lists grow together, so index i in isUsableList,
            // guideIconList and guideDataList all describe the same entry.
            if (guideType == LIST_GUIDE)
            {
                guideWayNum = stream.readByte();
				DEBUG.GYMLog("guideWayNum"+guideWayNum);
				
                for (byte k = 0; k < guideWayNum; k++)
                {
                    byte _IsUsable = stream.readByte();
					DEBUG.GYMLog("isUsable"+_IsUsable);
					
                    isUsableList.Add(_IsUsable);

                    string _GuideIcon = stream.readString();
					
					DEBUG.GYMLog("guideIcon"+_GuideIcon);
					
                    guideIconList.Add(_GuideIcon);

                    AddGuideData(stream);
                }
            }
            else
            {
                // Every other guide type carries exactly one target, which FeedBackSystem reads as
                // guideDataList[0].
                AddGuideData(stream);
            }

            return stream.currentPos();
        }


        public override byte[] toBytes()
        {
            FieldStream stream = new FieldStream();

            // Only the error code is written; the other fields are not serialised.
            stream.writeShort(msg);

            return stream.toBytes();
        }
    }
}
