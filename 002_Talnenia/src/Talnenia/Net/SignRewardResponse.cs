/*
 * Reply to a sign-reward request, id 13857: when Opt() is 0 it carries the updated sign-in count,
 * and in every case it carries a Message that SignSystem shows as a prompt.
 */
using UnityEngine;

namespace Talnenia.Net
{
    public class SignRewardResponse : Protocol
    {
        //签到奖励  
        //服务器->客户端 
        //协议号:13857
        public byte signTimes;
        public Message messageTip = new Message ();

        public SignRewardResponse () { }

        public override ushort MessageId()
        {
            return 13857;
        }

        public override int parseBytes (byte[] bytes, int begin)
        {
            if (bytes == null) {
                return 0;
            }
            FieldStream stream = new FieldStream (bytes, 0);
            // The count byte is present only when Opt() is 0, so messageTip follows it in that
            // case and starts at the first byte otherwise.
            if (Opt () == 0) {
                signTimes = stream.readByte ();
            } else if (Opt () == 1) {
                
            }
            messageTip.parserBytes (stream);
            return stream.currentPos ();
        }

        public override byte[] toBytes ()
        {
            FieldStream stream = new FieldStream ();

            return stream.toBytes ();
        }
    }
}
