/*
 * Decodes the PVE level list reply. When Opt() is 0 it reads a one-byte count and that many level
 * records into Levels. When Opt() is 1 it hands the stream to msgData instead.
 */
using System;
using System.Collections.Generic;
using Talnenia.Net;
public class BSS_PVE_Response_LevelList : Protocol
{
    public Byte LevelCount;
        public List<LevelState> Levels = new List<LevelState>();
    public class LevelState
    {
        public Int32 LevelId;
        public Byte LevelStar;
        /// <summary>
        /// State keeps this default when the received state byte is not a defined member of the
        /// enum, because the constructor only assigns bytes that Enum.IsDefined accepts.
        /// </summary>
        public BSD_PVE_Enum.LevelState State = BSD_PVE_Enum.LevelState.WeiKaiQi;
        public LevelState( Int32 id, Byte state, Byte star)
        {
            LevelId = id;
            LevelStar = star;
            if (Enum.IsDefined(typeof(BSD_PVE_Enum.LevelState), (int)state))
            {
                State = (BSD_PVE_Enum.LevelState)state;
            }
        }
    }
        
    public Message msgData = new Message();
    public override UInt16 MessageId()
    {
        return 8451;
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
            LevelCount = fs.readByte();
            // The count is a single byte, so at most 255 records are read. Each record is an Int32
            // id, then a state byte, then a star byte, passed to LevelState in that order.
            for (Byte i = 0; i < LevelCount; i++)
            {
            var _li_Levels = fs.readInt();
            var _lc_LevelState = fs.readByte();
            var _l_LevelStar = fs.readByte();
            Levels.Add(new LevelState(_li_Levels,_lc_LevelState,_l_LevelStar));
            }
        }
        else if(this.Opt() == 1)
        {
            msgData.parserBytes(fs);
        }
        // Reports how far the stream advanced while reading.
        return fs.currentPos();
        
    }
}
