/*
 * Reply to GetRedPacketRequest. Whatever Opt() reports, the body is only a Message, which
 * RankingListSystem shows as a prompt. The return value is the read position after it, or 0 when
 * bytes is null.
 */
using System;
using Talnenia.Net;

public class GetRedPacketResponse:Protocol {

    public Message messageTip = new Message();	//消息

    public GetRedPacketResponse():base() {
    }

    public override UInt16 MessageId() {
        return 13575;
    }

    public  override int parseBytes(byte[] bytes,int begin ) {
        if(bytes == null) {
            return 0;
        }
        FieldStream _os = new FieldStream(bytes,0);


        if(Opt() == 0) {
        }
        messageTip.parserBytes(_os);

        return _os.currentPos();
    }

    public override byte[] toBytes() {
        FieldStream _os = new FieldStream();


        return _os.toBytes();
    }
}
