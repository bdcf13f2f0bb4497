/*
 * Client notification with message id 4248 whose body is checkCount followed by region, written as
 * two ints by FieldStream; parseBytes reads nothing and returns 0.
 */
using System;

namespace Talnenia.Net
{
	
	[Serializable]
	class GameTickCheckNotify: Protocol
	{
        public int checkCount;
        public int region;

        public GameTickCheckNotify() {

		}

		public override ushort MessageId ()
		{
			return 4248;
		}

		public override byte[] toBytes ()
		{
			FieldStream fs = new FieldStream();
			fs.writeInt(checkCount);
			fs.writeInt(region);
			return fs.toBytes();
		}

		public override int parseBytes (byte[] bytes, int begin)
		{
			return 0;
		}



	}
}
