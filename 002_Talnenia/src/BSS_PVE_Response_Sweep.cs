/*
 * Decodes the PVE sweep reply into Results, one SweepResult per sweep, each holding the items it
 * dropped. When Opt() is 1 the stream is read into msgData instead and Results stays empty.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
public class BSS_PVE_Response_Sweep : Protocol
{
    public Int16 SweepCount;
            public class SweepResult
    {
        public Byte ItemCount;
                public List<SweepItem> Items;
                public Int32 Exp;
        public SweepResult( Byte count)
        {
            ItemCount = count;
            Items = new List<SweepItem>();
        }
    }
    public class SweepItem
    {
        public Int32 ItemId;
        public Int16 ItemNum;
        public SweepItem( Int32 id, Int16 num)
        {
            ItemId = id;
            ItemNum = num;
        }
    }
        
    public List<SweepResult> Results = new List<SweepResult>();
        
    public Message msgData = new Message();
    public override UInt16 MessageId()
    {
        return 8457;
    }

    public override Byte[] toBytes()
    {
        FieldStream fs = new FieldStream();
        return fs.toBytes();
    }
    
    public override int parseBytes(Byte[] bytes, int begin)
    {
        if(bytes == null) { return 0; }
        FieldStream fs = new FieldStream(bytes);
        if(this.Opt() == 0)
        {
            // The layout is an Int16 sweep count, then for each sweep a byte item count followed
            // by that many pairs of Int32 item id and Int16 amount. For example, a count of 2 with
            // item counts 1 and 0 yields two results, and the second has an empty Items list.
            SweepCount = fs.readShort();
            for (Int16 i = 0; i < SweepCount; i++)
            {
            var _l_ItemCount = fs.readByte();
            // A fresh SweepResult is built per sweep, so items from one sweep never mix into
            // another.
            SweepResult _ls_Items = new SweepResult(_l_ItemCount);
            for (Byte j = 0; j < _l_ItemCount; j++)
            {
            var _li_Items = fs.readInt();
            var _ls_ItemNum = fs.readShort();
            _ls_Items.Items.Add(new SweepItem(_li_Items,_ls_ItemNum));
            }
                        Results.Add(_ls_Items);
            }
        }
        else if(this.Opt() == 1)
        {
            msgData.parserBytes(fs);
        }
        return fs.currentPos();
        
    }
}
