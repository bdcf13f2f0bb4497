/*
 * Wraps a plain chat text piece, keeping the raw string and measuring it in display units where
 * any character above code 255 counts as two. Trimming cuts from the front so the tail survives,
 * then rebuilds the rich text that GetAttr caches.
 */
using CommonUI.Display.Text;

public class ChatDefault : ChatBase
{
    private string originStr = null;      //接收到的服务器端协议

    private AttributedString attr;

    public ChatDefault(string str)
    {
        originStr = str ?? string.Empty;
    }

    private static string pattern = @"\s*<\s*a\s*>([\s\S]*)<\s*/\s*a\s*>\s*";

    public override int GetLength()
    {
        // Example: "ab中" gives 1 + 1 + 2 = 4.
        int length = 0;
        foreach (var c in originStr)
        {
            length += (c > 255 ? 2 : 1);
        }

        return length;
    }

    public override int GetUnitNum()
    {
        return originStr.Length;
    }

    public override ChatBase Clone()
    {
        return new ChatDefault(originStr);
    }

    public override bool ResizeUnit(int size)
    {
        // Keeps the last size characters and clears the cache so GetAttr rebuilds from the trimmed
        // text. For example, "hello" with size 2 becomes "lo". Other sizes change nothing and
        // return false.
        if (size > 0 && size <= originStr.Length)
        {
            originStr = originStr.Substring(originStr.Length - size);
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

        // Walks back from the end, summing widths until the total passes size, then keeps only
        // what follows that character. Example: "a中b" with size 2 passes at '中' (1 + 2 = 3),
        // leaving "b". A last character that alone passes size is kept anyway. If the total never
        // passes, correctEnd stays 0 and nothing is cut.
        for (int i = originStr.Length - 1; i >= 0; i--)
        {
            displaySize += (originStr[i] > 255 ? 2 : 1);
            if (displaySize > size)
            {
                correctEnd = i;
                if (i < originStr.Length - 1)
                {
                    correctEnd = i + 1;
                }
                break;
            }
        }
        originStr = originStr.Substring(correctEnd);
        attr = null;
        attr = GetAttr();
        return true;
    }

    public override string Encode()
    {
        return originStr;
    }

    public override string GetInputStr()
    {
        return originStr;
    }

    public override AttributedString GetAttr()
    {
        if (attr == null)
        {
            attr = new AttributedString();

            // The raw text gets a size 20 font tag, goes through the HTML converter and is
            // decoded; the result stays cached until a resize clears it.
            string tempStr = "<font size='20' color='ffffffff'>" + originStr + "</font>";

            tempStr = RichTextHtml.RichTextHtmlInstents.transString(tempStr, false);
            attr.Append(DecodeAttributedString.Instance.DecodeString(tempStr));
        }

        return attr;
    }

    public override bool IsEqual(ChatBase element)
    {
        ChatDefault templement = element as ChatDefault;

        if (templement == null)
        {
            return false;
        }

        if (templement.originStr.Length != originStr.Length)
        {
            return false;
        }

        // A '*' in the other piece's text matches any character, so a.IsEqual(b) may differ from
        // b.IsEqual(a).
        for (int i = 0; i < templement.originStr.Length; i++)
        {
            if (templement.originStr[i] == '*')
            {
                continue;
            }

            if (templement.originStr[i] != originStr[i])
            {
                return false;
            }
        }

        return true;
    }

    public static ChatDefault ParseServerResponse(string str)
    {
        if (str != null && str != string.Empty)
        {
            return new ChatDefault(str);
        }

        return null;
    }
}
