/*
 * Serializes an enhance response of a message, an int level, a name and an EnhanceInfo block, in
 * that order, with FieldStream. Both directions handle the body only when Success is true;
 * otherwise nothing is read or written.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	//装备强化响应数据
	[Serializable]
	public class EquipEnhanceResponse : Protocol
	{
		public string msg;
		public int enhanceLvl;
		public string equipName;
		/// <summary>
		/// Created up front so parseBytes can fill it in place through parserBytes.
		/// </summary>
		public EnhanceInfo enhanceInfo = new EnhanceInfo();
		
		public EquipEnhanceResponse()
		{
		}
		
		public override ushort MessageId()
		{
			return 39315;
		}
		
		public override byte[] toBytes()
		{
			FieldStream fs=new FieldStream();
			if(Success)
			{
				fs.writeString(msg);
				fs.writeInt(enhanceLvl);
				fs.writeString(equipName);
				enhanceInfo.toBytes(fs);
			}
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
			{
				return 0;
			}
			
			FieldStream fs=new FieldStream(bytes);
			// No bytes are read before this check, so Success must already be set when parseBytes
			// is called.
			if (Success) 
			{
				msg = fs.readString();
				enhanceLvl = fs.readInt();
				equipName = fs.readString();
				enhanceInfo.parserBytes(fs);
				DEBUG.LogTracer("EquipEnhanceResponse: " + msg);
				DEBUG.LogTracer("EquipEnhanceResponse: " + equipName);
			}
			return fs.currentPos();
		}
	}
}
