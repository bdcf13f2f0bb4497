/*
 * Parses reply 4421 into gameHelpId_List, where each entry has a gameHelpId and, for type 1, also
 * a fight point; alternatively it parses a Message. BookPowerSystem reads type and the list right
 * after parsing.
 */
using System.Collections.Generic;
using CommonUI.Node;
using Talnenia.Net;

public class BookPowerMiniResponse: Protocol
{
    public Message msgData;

    public byte num;

    public byte type;

    public List<BookPowerMiniData> gameHelpId_List = new List<BookPowerMiniData>();

    public class BookPowerMiniData
    {
        public int gameHelpId;
        public int fightPoint;
    }

    public class StoreLabel
    {
        public byte labelID;
        public string labelName;
    }

    public override ushort MessageId()
    {
        return (ushort) 4421;
    }

    public override int parseBytes(byte[] bytes, int begin)
    {  

        if (bytes == null)
            return 0;

        // The list field is reused across parses, so it is emptied before new entries are read;
        // BookPowerSystem keeps this same list object after handling.
        if (gameHelpId_List.Count > 0)
        {
            gameHelpId_List.Clear();
        }

        FieldStream stream = new FieldStream(bytes,0);
        if (Opt() == 0)
        {
            num = stream.readByte();
            type = stream.readByte();
            for (int ii = 0; ii < num; ii++)
            {
                BookPowerMiniData bpData = new BookPowerMiniData();
                bpData.gameHelpId = stream.readInt();
                // fightPoint is on the wire only when type is 1; for any other type each entry
                // carries just its gameHelpId and fightPoint stays 0.
                if (type == 1)
                {
                    bpData.fightPoint = stream.readInt();
                }
                gameHelpId_List.Add(bpData);
            }
        }

        else if (Opt() == 2)
        {
            msgData = new Message();
            msgData.parserBytes(stream);
        }

        // The returned count is the stream position after reading, counted from offset 0 of bytes.
        return stream.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

       
        return stream.toBytes();
    }  

}
