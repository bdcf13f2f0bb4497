/*
 * Reply 13573 to ShakedOverRequest. The role id is read first in every case. Only with status 0 is
 * the item list rebuilt from a one-byte count of ItemNetData entries, followed by the isSendMail
 * byte.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;

public class ShakedOverResponse:Protocol {

    public long	 roleId		;	//玩家id
    public byte	 count			;
    public byte		isSendMail	;	//是否发送奖励  0 没发送，1发送(邮件奖励)
    public List<ItemNetData>    itemDataList = new List<ItemNetData>();

    public ShakedOverResponse():base() {
    }

    public override UInt16 MessageId() {
        return 13573;
    }

    public  override int parseBytes(byte[] bytes,int begin ) {
        if(bytes == null) {
            return 0;
        }
        FieldStream _os = new FieldStream(bytes,0);

        roleId = _os.readLong();
        if(Opt() == 0) {
            // The list is cleared before filling, so a reparsed object does not mix in old items.
            itemDataList.Clear ();
            count = _os.readByte();
            for(int i = 0; i < count; i++) {
                ItemNetData data1 = new ItemNetData();
                data1.parserBytes(_os);
                itemDataList.Add(data1);
            }
            isSendMail = _os.readByte();
        }
        return _os.currentPos();
    }

    public override byte[] toBytes() {
        FieldStream _os = new FieldStream();


        return _os.toBytes();
    }
}
