/*
 * Builds request 13574, whose body is the role id written as a single long. parseBytes reads
 * nothing, and the reply is GetRedPacketResponse (13575).
 */
using System;
using Talnenia.Net;

public class GetRedPacketRequest:Protocol {

    public Int64 roleId	;	//玩家 id

    public GetRedPacketRequest():base() {
    }

    public override UInt16 MessageId() {
        return 13574;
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
