/*
 * A rich text field with a fixed border and a default width of 810. Each touch click records its
 * global and local point before the base field handles it.
 */
using CommonUI.Display.Text;
using CommonUI.Events;
using CommonUI.Gemo;
using CommonUI.UI;

public class RichTextLabel : CommonUI.UI.UIRichTextField
{
    /// <summary>
    /// BORDERTIMES and BORDERCORLOR are passed to SetBorder in the constructor.
    /// </summary>
    private const int BORDERTIMES = 4;
    private const uint BORDERCORLOR = 0xff;
    private const int DEFAULTTEXTWIDTH = 810;
    //当前坐标
    private float cx;
    private float cy;
    private float cgx;
    private float cgy;
                                                                
    public RichTextLabel()
    {
        this.RichTextLayer.SetBorder(BORDERTIMES, BORDERCORLOR);
        this.RichTextLayer.SetWidth(DEFAULTTEXTWIDTH);
        this.Enable = true;
        // The field itself takes touches, while its children do not.
        this.EnableChildren = false;
    }

    public void SetWidth(int width)
    {
        this.RichTextLayer.SetWidth(width);
    }

    public override void TouchClick(MFTouch touch)
    {
        // The local point comes from GlobalToLocal on the touch's global coordinates. Both are
        // stored before base.TouchClick runs.
        Point2D ccPoint = this.GlobalToLocal(new Point2D(touch.GlobalX, touch.GlobalY));
        this.cgx = touch.GlobalX;
        this.cgy = touch.GlobalY;
        this.cx = ccPoint.x;
        this.cy = ccPoint.y;

        base.TouchClick(touch);
    }


}
