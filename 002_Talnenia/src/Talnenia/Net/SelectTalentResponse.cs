/*
 * Server notice with message id 5137 that carries no payload: toBytes writes an empty stream, and
 * parseBytes reads nothing and returns the position of a fresh stream.
 */
using System;
using UnityEngine;

namespace Talnenia.Net
{
    [Serializable]
    public class SelectTalentResponse : Protocol
    {
        //通用的通知选择天赋		Soul_switch	-> 响应下行	
        //协议号:5137
        //data:null

        public SelectTalentResponse () { }

        public override ushort MessageId() {
            //协议号
            return 5137;
        }

        public override byte[] toBytes ()
        {
            FieldStream stream = new FieldStream ();

            return stream.toBytes ();
        }

        public override int parseBytes (byte[] bytes, int begin)
        {
            // A null buffer reports 0 bytes consumed.
            if (bytes == null) {
                return 0;
            }

            FieldStream stream = new FieldStream (bytes, 0);

            return stream.currentPos ();
        }
    }
}
