/*
 * Has an empty body: toBytes writes nothing and parseBytes consumes nothing, so the message id
 * alone identifies the request.
 */
using System;
using Talnenia.Net;

namespace Talnenia.Net
{
	[Serializable]
	public class OrganizeInventoryRequest : Protocol
	{
		public OrganizeInventoryRequest()
		{
		}

        public override ushort MessageId()
        {
            return 4872;
        }

		public override byte[] toBytes()
		{
			FieldStream fs = new FieldStream();
			return fs.toBytes();
		}
		
		public override int parseBytes(byte[] bytes,int begin)
		{
			if(bytes==null)
				return 0;

			FieldStream fs=new FieldStream(bytes);

			return fs.currentPos();
		}
	}
}
