/*
 * Wraps an image in an inner action node that, while playing, adds a fixed step to an accumulated
 * angle on each Visit and rotates the graphics before drawing its children. SetImg centres the
 * image on the node's origin so it spins about its middle; StartRotate sets the step and starts,
 * and StopRotate freezes it at the current angle.
 */
using CommonUI.Action;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.Node;
using CommonUI.UI;

/// <summary>
/// 能自旋转的DisplayNode
/// </summary>
public class RotateNode : DisplayNode
{


    RotateBaseNode mBaseNode;
    UIImageBox mImg;



    public RotateNode()
        : base(string.Empty)
    {
        mBaseNode = new RotateBaseNode();
        this.mBaseNode.Enable = false;
        mImg = new UIImageBox();
        mImg.Layout.Style = CommonUI.Layout.UILayoutStyle.Style.CENTER;
        mBaseNode.AddChild(mImg);
        this.AddChild(mBaseNode);
    }

    public override void Dispose()
    {
        this.mBaseNode = null;
        this.mImg = null;
        base.Dispose();
    }

    public void SetImg(Image img)
    {
        if (img == null)
        {
            return;
        }
        mImg.SetImage(img, new Rectangle2D(0, 0, (float)img.Width, (float)img.Height));
        // A 64x32 image sits at (-32,-16), putting its centre on the pivot.
        this.mImg.X = -mImg.Width * 0.5f;
        this.mImg.Y = -mImg.Height * 0.5f;
    }


    /// <summary>
    /// 开始旋转节点
    /// </summary>
    /// <param name="degree"></param>
    public void StartRotate(int degree)
    {
        // The inner node is null after Dispose, so these calls do nothing then.
        if(this.mBaseNode != null)
        {
            this.mBaseNode.SetDelataDegree(degree);
            this.mBaseNode.Play(true);
        }
    }

    /// <summary>
    /// 停止旋转节点
    /// </summary>
    public void StopRotate()
    {
        if (this.mBaseNode != null)
        {
            this.mBaseNode.Play(false);
        }
    }

    /// <summary>
    /// visit方法中增加旋转角度,使节点能旋转
    /// </summary>
    internal class RotateBaseNode : ActionNode
    {
        private const int DEGREE = 360;

        bool isStart = false;
        int deltaD = 0;
        int currentD = 0;
        int d = 0;

        public RotateBaseNode()
            : base()
        {

        }

        public void Play(bool flag)
        {
            this.isStart = flag;
        }

        public void SetDelataDegree(int degree)
        {
            deltaD = degree;
        }

        public override void Visit(Graphics g)
        {
            if (this.isStart)
            {
                // With a step of 10, currentD reaches 370, draws at 10 degrees, then drops back to
                // 10; exactly 360 draws at 0 and is kept.
                currentD += deltaD;
                d = currentD % DEGREE;
                g.rotate((float)d);


                if (currentD > DEGREE)
                {
                    currentD = currentD - DEGREE;
                }
            }
            base.Visit(g);
        }
    }
}
