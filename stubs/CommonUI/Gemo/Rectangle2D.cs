// Stand-in for CommonUI's Rectangle2D (CommonUI.Gemo): a plain rectangle, y downwards.
namespace CommonUI.Gemo
{
    public partial class Rectangle2D
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rectangle2D()
        {
        }

        public Rectangle2D(float w, float h)
        {
            width = w;
            height = h;
        }

        public Rectangle2D(float x, float y, float w, float h)
        {
            this.x = x;
            this.y = y;
            width = w;
            height = h;
        }

        public Rectangle2D(Rectangle2D other)
        {
            if (other != null)
            {
                x = other.x;
                y = other.y;
                width = other.width;
                height = other.height;
            }
        }

        public float X { get { return x; } set { x = value; } }
        public float Y { get { return y; } set { y = value; } }
        public float Width { get { return width; } set { width = value; } }
        public float Height { get { return height; } set { height = value; } }
        public float right { get { return x + width; } }
        public float bottom { get { return y + height; } }

        public bool contains(float px, float py)
        {
            return px >= x && py >= y && px < x + width && py < y + height;
        }

        public bool contains(Point2D p)
        {
            return p != null && contains(p.x, p.y);
        }

        public bool intersects(Rectangle2D r)
        {
            return r != null && r.x < x + width && x < r.x + r.width && r.y < y + height && y < r.y + r.height;
        }

        public Rectangle2D clone()
        {
            return new Rectangle2D(this);
        }

        public override string ToString()
        {
            return "[" + x + "," + y + "," + width + "," + height + "]";
        }
    }
}
