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

        public bool contains(float px, float py)
        {
            return px >= x && py >= y && px < x + width && py < y + height;
        }

        public override string ToString()
        {
            return "[" + x + "," + y + "," + width + "," + height + "]";
        }
    }
}
