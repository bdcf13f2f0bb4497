/*
 * Defines the ranking-tips exchange. RankingTipsRequest (13576) sends an empty body.
 * RankingTipsResponse (13577) returns a type byte and a list of RankingTipsInfo entries, each a
 * player name string followed by an int value.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;

public class RankingTipsRequest:Protocol {

    public RankingTipsRequest():base() {
    }


    public override UInt16 MessageId() {
        return 13576;
    }

    public override byte[] toBytes() {
        FieldStream _os = new FieldStream();

        return _os.toBytes();
    }

    public  override int parseBytes(byte[] bytes,int begin ) {
        return 0;
    }
}


public class RankingTipsInfo:Parserable {
    public string	 name			;	//玩家姓名
    public Int32	 value			;	//玩家值
    public RankingTipsInfo():base() {
    }

    public override void parserBytes(FieldStream stream) {
        name = stream.readString();
        value = stream.readInt();
    }

    public override void toBytes(FieldStream stream) {
    }
}


public class RankingTipsResponse:Protocol {

    public Byte	type	;	//1 自己排行排名提升 消息 属性列表 2 自己排行排名消息 属性列表

    public List<RankingTipsInfo>	tipsInfo	=new List<RankingTipsInfo>();	//玩家排行榜信息
    public RankingTipsResponse():base() {
    }

    public override UInt16 MessageId() {
        return 13577;
    }

    public  override int parseBytes(byte[] bytes,int begin ) {
        if(bytes == null) {
            return 0;
        }
        FieldStream _os = new FieldStream(bytes,0);

        // Unlike the other replies here, this one makes no Opt() check, so the type byte and a
        // one-byte entry count are always read. At most 255 entries can arrive, and a count of 2
        // reads two name/value pairs.
        type = _os.readByte();
        byte infoAmount = _os.readByte();
        for(int i = 0; i < infoAmount; i++)
        {
            RankingTipsInfo info = new RankingTipsInfo();
            info.parserBytes(_os);
            tipsInfo.Add(info);
        }
        return _os.currentPos();
    }

    public override byte[] toBytes() {
        FieldStream _os = new FieldStream();


        return _os.toBytes();
    }
}
