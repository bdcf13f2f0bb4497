/*
 * Represents a player name link in chat, parsed from <a>0,roleId,name</a> or built from id, name
 * and VIP level. Length and units measure the name alone, and the input box shows the name itself.
 * GetAttr draws an optional VIP icon, then the name in color 0xFFFFFFFF, linked and underlined
 * unless the role is the local player's.
 */
using CommonUI.Display.Text;
using System.Text.RegularExpressions;

public class ChatLinkRole : ChatBase
{
    public const byte LinkID = 0x0;
    public long RoleId
    { get; private set; }
    public string PlayerName
    {
        get;
        private set;
    }
    public int Vip
    {
        get;
        set;
    }

    private AttributedString attr;

    private ChatLinkRole(string str)
    {
        // A parsed role keeps Vip at 0, so it renders without a VIP icon; an unparsable id becomes
        // 0.
        Match match = reg.Match(str);
        long roleId = 0;
        long.TryParse(match.Groups[1].Value, out roleId);
        RoleId = roleId;
        PlayerName = match.Groups[2].Value;
    }

    public ChatLinkRole(long roleId, string name,int vip)
    {
        RoleId = roleId;
        PlayerName = name;
        this.Vip = vip;
    }

    static string pattern = @"<a>" + LinkID + @",([^,]*),([^,]*),?</a>";
    static Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);

    public override int GetLength()
    {
        int length = 0;
        foreach (var c in PlayerName)
        {
            length += (c > 255 ? 2 : 1);
        }

        return length;
    }

    public override int GetUnitNum()
    {
        return PlayerName.Length;
    }

    public override string Encode()
    {
        return string.Format("|<a>{0},{1},{2}</a>|", LinkID, RoleId, PlayerName);
    }

    public override string EncodeToSendFormat()
    {
        return Encode();
    }

    public override string GetInputStr()
    {
        return PlayerName;
    }

    public override string GetLinkData()
    {
        // Example: role 42 named Ann gives "0,42,Ann", which GetAttr attaches as the link.
        return string.Format("{0},{1},{2}",LinkID,RoleId , PlayerName);
    }

    
    public override AttributedString GetAttr()
    {
        if (attr == null)
        {
            RichTextLabelData labelData = new RichTextLabelData();
            if (this.Vip > 0)
            {
                // The VIP level is embedded in the icon tag, converted and decoded, and that
                // result becomes the start of the cached text.
                string tempStr = string.Format("<font><ICO_3_{0}_36_20/></font>", this.Vip);
                tempStr = RichTextHtml.RichTextHtmlInstents.transString(tempStr, false);
                attr = DecodeAttributedString.Instance.DecodeString(tempStr);
            }
            else
            {
                attr = new AttributedString();
            }
            labelData = new RichTextLabelData();
            labelData.text = PlayerName;
            labelData.attribute.fontColor = uint.MaxValue;
            // The local player's own name gets no link or underline. The check runs only on the
            // first render, so the cache keeps whichever result it produced then.
            if (RoleDataManager.getInstance().characterInfo.roleID != RoleId)
            {
                labelData.attribute.link = GetLinkData();
                labelData.attribute.fontStyle = CommonUI.Display.FontStyle.Underline_Small;
            }
            attr.Append(labelData.text, new TextAttribute(labelData.attribute));
        }

        return attr;
    }

    public override bool IsEqual(ChatBase element)
    {
        ChatLinkRole tempRole = element as ChatLinkRole;

        if (tempRole == null)
        {
            return false;
        }

        // Equality is by role id only; names and VIP level are ignored.
        return RoleId == tempRole.RoleId;
    }

    public static ChatLinkRole ParseServerResponse(string str)
    {
        if (str != null && reg.IsMatch(str))
        {
            return new ChatLinkRole(str);
        }

        return null;
    }
}
