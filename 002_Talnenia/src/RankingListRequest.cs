/*
 * Asks for one ranking list with message id 13568, writing the range byte before the rank-type
 * byte. RankingListSystem.RequestRankingList takes the two values in the opposite order, with
 * rankType first.
 */
using System;
using Talnenia.Net;

public class RankingListRequest:Protocol {

    public byte	rangType;	//范围
    public byte	rankType;	//排行榜类型


    public RankingListRequest():base() {
    }


    public override UInt16 MessageId() {
        return 13568;
    }

    public override byte[] toBytes() {
        FieldStream _os = new FieldStream();


        _os.writeByte(rangType);
        _os.writeByte(rankType);

        return _os.toBytes();
    }

    public  override int parseBytes(byte[] bytes,int begin ) {
        return 0;
    }
}
