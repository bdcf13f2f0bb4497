/*
 * Reply 13571 to WorshipGodRequest. With status 0 it reads popularity, triggerType and the target
 * role id. In every case it then reads the trailing Message, which RankingListSystem prompts
 * whether or not the worship succeeded.
 */
using System;
using Talnenia.Net;

public class WorshipGodResponse:Protocol {

    public Int32	popularity	;	//当前玩家操作后人气
    public byte		triggerType	;	//触发类型 0 没触发 1暴击 2超暴击
    public long roleId;//当前操作对象的id

    public Message	messageTip	=new Message();	//消息

    public WorshipGodResponse():base() {
    }

    public override UInt16 MessageId() {
        return 13571;
    }

    public  override int parseBytes(byte[] bytes,int begin ) {
        if(bytes == null) {
            return 0;
        }
        FieldStream _os = new FieldStream(bytes,0);

        // On a nonzero status, the three fields keep their earlier values.
        if(Opt() == 0) {
            this.popularity = _os.readInt();
            this.triggerType = _os.readByte();
            roleId = _os.readLong();
        }
        else
        {

        }
        messageTip.parserBytes(_os);

        return _os.currentPos();
    }

    public override byte[] toBytes() {
        FieldStream _os = new FieldStream();


        return _os.toBytes();
    }
}
