/*
 * Represents an emoticon in chat, parsed from server text of the form <q>/name</q> or built from a
 * name. It counts as a fixed 4 display units and 2 units, and shows in the input box as "/b". It
 * renders as one placeholder character carrying a sprite from the emotion atlas.
 */
using System.Text.RegularExpressions;
using CommonUI.Display.Text;
using CommonUI.Display;

public class ChatEmotion : ChatBase
{
    private string originStr = null;  //接收到的服务器端协议
    private string emotionName = null;

    private AttributedString attr;

    private ChatEmotion(string str, int flag = -1)
    {
        originStr = str;
        // Group 1 is the text after the slash, matched without regard to case; e.g.
        // "<q>/smile</q>" gives "smile".
        Match match = reg.Match(originStr);
        emotionName = match.Groups[1].Value;
    }

    public ChatEmotion(string emotionName)
    {
        this.emotionName = emotionName;
    }

    static string pattern = @"<q>/([\S]*)</q>";
    static Regex reg = new Regex(pattern, RegexOptions.IgnoreCase);

    /// <summary>
    /// Instances made by the name-only constructor have no originStr and are cloned by name.
    /// </summary>
    public override ChatBase Clone()
    {
        if (originStr == null)
        {
            return new ChatEmotion(emotionName);
        }
        return new ChatEmotion(originStr, -1);
    }

    public override int GetLength()
    {
        return 4;
    }

    public override int GetUnitNum()
    {
        return 2;
    }

    public override string GetInputStr()
    {
        return "/b";
    }

    public override string Encode()
    {
        // Re-encodes from the name alone, wrapped in pipe delimiters.
        return string.Format("|<q>/{0}</q>|", emotionName);
    }

    public override AttributedString GetAttr()
    {
        if (attr == null)
        {
            attr = new AttributedString();
            RichTextLabelData labelData = new RichTextLabelData();
            labelData.text = "a";
            // The sprite reference is the atlas path, a comma, then the emotion name.
            labelData.attribute.resSprite = "/static/liaotian/emotion/output/emotion.xml," + emotionName;
            attr.Append(labelData.text, new TextAttribute(labelData.attribute));
        }

        return attr;
    }

    public override bool IsEqual(ChatBase element)
    {
        ChatEmotion emotion = element as ChatEmotion;

        if (emotion == null)
        {
            return false;
        }

        // Two emoticons are equal when their names match, whatever source text they came from.
        return emotionName == emotion.emotionName;
    }

    public static ChatEmotion ParseServerResponse(string str)
    {
        if (str != null && reg.IsMatch(str))
        {
            return new ChatEmotion(str, -1);
        }

        return null;
    }
}
