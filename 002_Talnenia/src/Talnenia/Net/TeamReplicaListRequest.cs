/*
 * Message 8480, which carries one int, openFunId. TeamReplicaSystem.TeamReplicaListRequest fills
 * it in and sends it. parseBytes reads nothing.
 */
using System;

namespace Talnenia.Net 
{
    /*!
     * 组队副本列表请求 enum = 8480
     */
    [Serializable]
    public class TeamReplicaListRequest : Talnenia.Net.Protocol
    {
        public int openFunId;

        public TeamReplicaListRequest()
        {
        }

        public override ushort MessageId()
        {
            return (ushort)8480;
        }

        public override byte[] toBytes()
        {
          	FieldStream fs = new FieldStream();
            // The only field sent.
            fs.writeInt(openFunId);
            return fs.toBytes();
        }

        public override int parseBytes(byte[] bytes, int begin) 
        {
            if (bytes == null) return 0;
		  	FieldStream fs = new FieldStream(bytes, 0);
          	return fs.currentPos();
        }
    }
}
