/*
 * Parses the reply that lists friends for divination help: a friend count, that many
 * HelpFreindInfo records, then an isHelp byte, all read only when Opt() is 0.
 */
using Talnenia.Net;
using System.Collections.Generic;

public class HelpFreindInfo : Parserable
{
    public long friendId;
    public int shLevel;
    public int favourValue;
    public string name = string.Empty;

    public HelpFreindInfo()
    {
    }

    /// <summary>
    /// Wire order is id, name, level, favour value. Reading in any other order would shift every
    /// later field.
    /// </summary>
    public override void parserBytes(FieldStream buffer)
    {
        friendId = buffer.readLong();
        name = buffer.readString();
        shLevel = buffer.readInt();
        favourValue = buffer.readInt();
    }

    public override void toBytes(FieldStream buffer)
    {
    }
}

public class DivineHelpInfoResponse : Protocol
{
    private const int DIVINE_HELP_INFO_RESPONSE = 0;

    public int helpFriendNum;
    public List<HelpFreindInfo> friendList = new List<HelpFreindInfo>();
    public byte isHelp;

    public DivineHelpInfoResponse()
    {
    }


    public override ushort MessageId()
    {
        return GameProtocol.DIVINE_HELP_INFO_RESPONSE;
    }


    public override int parseBytes(byte[] bytes, int begin)
    {
        if (bytes == null)
            return 0;

        FieldStream reader = new FieldStream(bytes);

        // For any other Opt value nothing is read, and the fields keep whatever they held before.
        if (Opt() == DIVINE_HELP_INFO_RESPONSE)
        {
            helpFriendNum = reader.readInt();

            // Cleared so a reparse of the same instance does not append to old entries. For
            // example, helpFriendNum 2 reads two records and then the isHelp byte; a count of 0 or
            // less reads no records.
            friendList.Clear();
            for (int i = 0; i < helpFriendNum; ++i)
            {
                HelpFreindInfo helpFriendInfo = new HelpFreindInfo();
                helpFriendInfo.parserBytes(reader);
                friendList.Add(helpFriendInfo);
            }

            isHelp = reader.readByte();
        }
        return reader.currentPos();
    }

    public override byte[] toBytes()
    {
        FieldStream stream = new FieldStream();

        return stream.toBytes();
    }
}
