/*
 * Sends message 13570, whose body is the target role id as one long. Parsing does nothing and
 * returns 0.
 */
using System;
using Talnenia.Net;

public class WorshipGodRequest:Protocol {

    public long	 roleId		;	//玩家id

    public WorshipGodRequest():base() {
    }

    public override UInt16 MessageId() {
        return 13570;
    }

    public override byte[] toBytes() {
        FieldStream _os = new FieldStream();


        _os.writeLong(roleId);

        return _os.toBytes();
    }

    public  override int parseBytes(byte[] bytes,int begin ) {
        return 0;
    }
}
