/*
 * Parses reply 4419 into bookPowerDataMap, a map of BookPowerData records keyed by gameHelpId.
 * BookPowerResponse reads a count byte, then has each BookPowerData read its own fields from the
 * shared FieldStream, so the read order in parserBytes must match the wire layout.
 * BookPowerItemInfo reads an id and status pair. The toBytes methods write nothing.
 */
using System.Collections.Generic;
using CommonUI.Node;
using Talnenia.Net;

public class BookPowerItemInfo:Parserable
{
    public int itemId;

    public byte status;

    public override void toBytes(FieldStream stream)
    {
       
    }

    public override void parserBytes(FieldStream stream)
    {
        itemId = stream.readInt();
        status = stream.readByte();
    }
}

public class BookPowerData:Parserable
{

    public int gameHelpId;

    public int fightPont;

    public List<BookPowerItemInfo> itemInfos = new List<BookPowerItemInfo>();

    public byte size;

    public byte isCanUp;

    public int[] itemId;

    public byte[] status;
    
    
    
    public override void toBytes(FieldStream stream)
    {
        
    }

    public override void parserBytes(FieldStream stream)
    {
        gameHelpId = stream.readInt();

        fightPont = stream.readInt();

        // isCanUp is read before size, although the fields are declared the other way round.
        isCanUp = stream.readByte();

        size = stream.readByte();
        itemInfos.Clear();
        // Item ids and statuses alternate per item on the wire. With size 0 the arrays keep their
        // previous contents, and itemInfos is emptied here but not filled.
        if (size > 0)
        {
            itemId = new int[size];
            status = new byte[size];
            for (int jj = 0; jj < size; jj++)
            {
                itemId[jj] = stream.readInt();
                status[jj] = stream.readByte();
            }
        }
    }
}

public class BookPowerResponse:Protocol
{
    public Message msgData;

    public byte num;

    public ADictionary<int,BookPowerData> bookPowerDataMap = new ADictionary<int, BookPowerData>();

    public class StoreLabel
    {
        public byte labelID;
        public string labelName;
    }

    public override ushort MessageId()
    {
        return (ushort) 4419;
    }

    

    public override int parseBytes(byte[] bytes, int begin)
    {  

        if (bytes == null)
            return 0;
        
        FieldStream stream = new FieldStream(bytes,0);
        if (Opt() == 0)
        {
            num = stream.readByte();
            // Cleared before filling so that records from an earlier parse do not remain.
            bookPowerDataMap.Clear();
            for (int ii = 0; ii < num; ii++)
            {
                BookPowerData bpData = new BookPowerData();
                bpData.parserBytes(stream);
                bookPowerDataMap.Add(bpData.gameHelpId,bpData);
            }
        }

        else if (Opt() == 2)
        {
            // When Opt() returns 2 the body is a Message instead of records; for other values
            // nothing is read.
            msgData = new Message();
            msgData.parserBytes(stream);
        }

        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

       
        return stream.toBytes();
    }
}
