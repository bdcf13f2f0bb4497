/*
 * Request 10016, sent by LearnSystem.LearnSendInviteRequest. It writes roleId as a single long,
 * and LearnSystem handles 10017 as its reply.
 */
namespace Talnenia.Net
{
    public class LearnSendInviteRequest : Protocol
    {
		public long roleId;
		
		public override ushort MessageId ()
        {
            return 10016;
        }

        public override byte[] toBytes()
        {
		 	FieldStream stream = new FieldStream();
			
			stream.writeLong(roleId);
			
			return stream.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin)
        {
            return 0;
        }
    }
}
