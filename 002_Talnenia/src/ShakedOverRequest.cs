/*
 * Sends message 13572, whose body is one long role id. parseBytes reads nothing.
 */
using System;
using Talnenia.Net;

public class ShakedOverRequest:Protocol {

    public long	 roleId		;	//玩家id

    public ShakedOverRequest():base() {
    }

    public override UInt16 MessageId() {
        return 13572;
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
