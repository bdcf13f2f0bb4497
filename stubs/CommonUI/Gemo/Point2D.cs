// Stand-in for CommonUI's Point2D (CommonUI.Gemo): a plain 2D point.
namespace CommonUI.Gemo
{
    public partial class Point2D
    {
        public float x;
        public float y;

        public Point2D()
        {
        }

        public Point2D(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return "(" + x + "," + y + ")";
        }
    }

    /// <summary>Stand-in for CommonUI's Size2D: a width and a height.</summary>
    public partial class Size2D
    {
        public Size2D()
        {
        }
    }

    /// <summary>Stand-in for CommonUI's AffineTransform2D: translation and scale only.</summary>
    public partial class AffineTransform2D
    {
        public float X;
        public float Y;
    }
}
