/*
 * Represents a link to a battle record, parsed from <a> markup whose third and fourth fields hold
 * the record id and name. It shows as the name in square brackets and carries a link made of the
 * id byte and the name. Two records compare equal by name only.
 */
using System.Text.RegularExpressions;
using CommonUI.Display.Text;

public class ChatLinkBattleRecord : ChatBase
{
    public const byte LinkID = 0x2;
    private int battleId;
    private string battleRecordName;
    private AttributedString attr;

    private ChatLinkBattleRecord(string str)
    {
        Match match = reg.Match(str);

        int.TryParse(match.Groups[3].Value, out battleId);
        battleRecordName = match.Groups[4].Value;
    }
 
    /// <summary>
    /// The '*' after the id byte lets it repeat or be absent, and the trailing comma is optional.
    /// </summary>
    static string pattern = @"<a>" + LinkID + @"*,([^,]*),([^,]*),([^,]*),([^,]*),?</a>";
    static Regex reg = new Regex(pattern, RegexOptions.IgnoreCase) ;

    public override int GetLength()
    {
        int length = 0;
        // The brackets count toward width; e.g. name "ab" gives "[ab]" of width 4.
        string tempStr = "[" + battleRecordName + "]";
        foreach (var c in tempStr)
        {
            length += (c > 255 ? 2 : 1);
        }

        return length;
    }

    public override int GetUnitNum()
    {
        // Adds 2 for the brackets around the name.
        return battleRecordName.Length + 2;
    }

    public override string GetInputStr()
    {
        return "[" + battleRecordName + "]";
    }

    public override string Encode()
    {
        // The first two fields are written empty, so only the id and name carry through Encode and
        // a later parse.
        return string.Format("|<a>{0},{1},{2},{3},{4}</a>|", LinkID, string.Empty, string.Empty, battleId, battleRecordName);
    }

    public override string EncodeToSendFormat()
    {
        return Encode();
    }

    public override AttributedString GetAttr()
    {
        if (attr == null)
        {
            attr = new AttributedString();
            RichTextLabelData labelData = new RichTextLabelData();
            labelData.text = string.Format("[{0}]", battleRecordName);
            labelData.attribute.link = string.Format("{0},{1}", LinkID, battleRecordName);
            attr.Append(labelData.text, new TextAttribute(labelData.attribute));
        }

        return attr;
    }

    public override bool IsEqual(ChatBase element)
    {
        ChatLinkBattleRecord record = element as ChatLinkBattleRecord;

        if (record == null)
        {
            return false;
        }

        return battleRecordName == record.battleRecordName;
    }

    public static ChatLinkBattleRecord ParseServerResponse(string str)
    {
        if (str != null && reg.IsMatch(str))
        {
            return new ChatLinkBattleRecord(str);
        }

        return null;
    }
}
