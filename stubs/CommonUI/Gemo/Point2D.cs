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

        public Point2D(Point2D other)
        {
            if (other != null)
            {
                x = other.x;
                y = other.y;
            }
        }

        public float X { get { return x; } set { x = value; } }
        public float Y { get { return y; } set { y = value; } }

        public override string ToString()
        {
            return "(" + x + "," + y + ")";
        }
    }

    /// <summary>Stand-in for CommonUI's Size2D: a width and a height.</summary>
    public partial class Size2D
    {
        public float width;
        public float height;

        public Size2D()
        {
        }

        public Size2D(float w, float h)
        {
            width = w;
            height = h;
        }
    }

    /// <summary>Stand-in for CommonUI's AffineTransform2D: translation and scale only.</summary>
    public partial class AffineTransform2D
    {
        public float X;
        public float Y;
        public float ScaleX = 1f;
        public float ScaleY = 1f;
    }
}
