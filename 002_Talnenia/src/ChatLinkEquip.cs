/*
 * Represents an equipment link in chat, built either from server <a> markup (role id, item id,
 * name, quality) or from local item fields. The name is shown between two configured bracket
 * texts, tinted by quality, and carries a link in the parse format. Encode writes that parse
 * format. EncodeToSendFormat instead writes role id, equip type, pack index, name and quality,
 * without the link id. Measuring and trimming act on the bracketed display name.
 */
using System;
using CommonUI.Display.Text;
using System.Text.RegularExpressions;

public class ChatLinkEquip : ChatBase
{
    public const byte LinkID = 0x1;
    private int equipType;
    private long roleId;
    private long itemId;
    private short packIndex;
    private string equipName;            //接收到的服务器端协议
    private string displayName;                //显示在输入框中的协议,将equipName左右两边添加特殊符号
    private byte equipQuality;

    private AttributedString attr;

    private ChatLinkEquip(string str)
    {
        // Groups 1 to 4 are role id, item id, name and quality; a failed number parse leaves that
        // field at 0.
        Match match = reg.Match(str);

        long.TryParse(match.Groups[1].Value, out roleId);
        long.TryParse(match.Groups[2].Value, out itemId);
        equipName = match.Groups[3].Value;
        byte.TryParse(match.Groups[4].Value, out equipQuality);

        displayName = string.Format(TextConstant.GetValue(TextConstantName.CHAT_ITEM_L) + "{0}" + TextConstant.GetValue(TextConstantName.CHAT_ITEM_R), equipName);
    }

    public ChatLinkEquip(long roleID, int equipType, short packIndex, string equipName, byte quality)
    {
        roleId = roleID;
        this.equipType = equipType;
        this.packIndex = packIndex;
        this.equipName = equipName;
        equipQuality = quality;
        displayName = string.Format(TextConstant.GetValue(TextConstantName.CHAT_ITEM_L) + "{0}" + TextConstant.GetValue(TextConstantName.CHAT_ITEM_R), equipName);
    }

    /// <summary>
    /// Requires the exact id byte, a comma, then four fields with an optional trailing comma.
    /// </summary>
    static string pattern = @"<a>" + LinkID + @",([^,]*),([^,]*),([^,]*),([^,]*),?</a>"; 
    static Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);

    public override ChatBase Clone()
    {
        // Copies go through the public constructor, so a trimmed display name comes back in full.
        return new ChatLinkEquip(roleId, equipType, packIndex, equipName, equipQuality);
    }

    public override int GetLength()
    {
        int length = 0;
        foreach (var c in displayName)
        {
            length += (c > 255 ? 2 : 1);
        }

        return length;
    }

    public override int GetUnitNum()
    {
        return displayName.Length;
    }

    public override string Encode()
    {
        return string.Format("|<a>{0},{1},{2},{3},{4}</a>|", LinkID, roleId, itemId, equipName, equipQuality);
    }

    public override string EncodeToSendFormat()
    {
        return string.Format("|<a>{0},{1},{2},{3},{4}</a>|", roleId, equipType, packIndex, equipName, equipQuality);
    }

    public override string GetInputStr()
    {
        return "/w";
    }

    public override bool ResizeUnit(int size)
    {
        if (size > 0 && size <= displayName.Length)
        {
            // Keeps the last size characters of the display name, so the left bracket text is cut
            // first; equipName and the encoded forms are untouched.
            displayName = displayName.Substring(displayName.Length - size);
            attr = null;
            attr = GetAttr();
            return true;
        }

        return false;
    }

    public override bool ResizeDisplay(int size)
    {
        int displaySize = 0;
        int correctEnd = 0;

        // Same backward width walk as the plain-text piece: characters above 255 count 2, and the
        // tail whose width stays within size is kept, except that a last character wider than size
        // is kept alone.
        for (int i = displayName.Length - 1; i >= 0; i--)
        {
            displaySize += (displayName[i] > 255 ? 2 : 1);
            if (displaySize > size)
            {
                correctEnd = i;
                if (i < displayName.Length - 1)
                {
                    correctEnd = i + 1;
                }
                break;
            }
        }
        displayName = displayName.Substring(correctEnd);
        attr = null;
        attr = GetAttr();
        return true;
    }

    public override AttributedString GetAttr()
    {
        if (attr == null)
        {
            attr = new AttributedString();
            RichTextLabelData labelData = new RichTextLabelData();
            labelData.text = displayName;

            // The quality level maps to a color string that is parsed as hexadecimal into the
            // 32-bit font color.
            labelData.attribute.fontColor = Convert.ToUInt32(TextConstant.GetColorStringByItemLv(equipQuality), 16);
            labelData.attribute.link = string.Format("{0},{1},{2},{3},{4}", LinkID, roleId, itemId, equipName, equipQuality);
            attr.Append(labelData.text, new TextAttribute(labelData.attribute));
        }

        return attr;
    }

    public override bool IsEqual(ChatBase element)
    {
        ChatLinkEquip equip = element as ChatLinkEquip;

        if (equip == null)
        {
            return false;
        }

        return equipName == equip.equipName;
    }

    public static ChatLinkEquip ParseServerResponse(string str)
    {
        if (str != null && reg.IsMatch(str))
        {
            return new ChatLinkEquip(str);
        }

        return null;
    }
}
