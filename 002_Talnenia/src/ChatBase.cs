/*
 * Defines the base for chat message pieces. Each virtual member returns a neutral default: empty
 * text, zero length, no match, no resize, and encoding through Encode. Subclasses override these
 * to describe, measure, trim, compare and serialize one piece.
 */
using CommonUI.Display.Text;

public class ChatBase
{
    public ChatBase() { }

    public virtual AttributedString GetAttr()
    {
        return new AttributedString();
    }

    public virtual string GetInputStr()
    {
        return string.Empty;
    }

    public virtual int GetLength()
    {
        return 0;
    }

    public virtual void SetLabel(MFUIRichElement element)
    {

    }

    public virtual int GetUnitNum()
    {
        return 0;
    }

    public virtual string GetLinkData()
    {
        return string.Empty;
    }

    public virtual bool IsEqual(ChatBase element)
    {
        return false;
    }

    public virtual ChatBase Clone()
    {
        // The default clone returns the same instance, not a copy.
        return this;
    }

    public virtual bool ResizeDisplay(int size)
    {
        return false;
    }

    public virtual bool ResizeUnit(int size)
    {
        return false;
    }

    public virtual string Encode()
    {
        return string.Empty;
    }

    public virtual string EncodeToSendFormat()
    {
        return Encode();
    }

   
}
