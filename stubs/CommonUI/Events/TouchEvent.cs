// Stand-in for CommonUI's touch data (CommonUI.Events): TouchEvent (what the stage receives) and MFTouch (what a node gets).
namespace CommonUI.Events
{
    public partial class TouchEvent
    {
        /// <summary>Touch phases; the aliases are other spellings the callers use.</summary>
        public enum TouchEnum
        {
            TOUCHBEGIN = 0,
            TOUCH_BEGIN = 0,
            TouchBegin = 0,
            TOUCHMOVE = 1,
            TOUCH_MOVE = 1,
            TouchMove = 1,
            TOUCHEND = 2,
            TOUCH_END = 2,
            TouchUp = 2,
            TET_TOUCH_UP = 2,
        }

        public float GlobalX;
        public float GlobalY;
        public TouchEnum TouchType;
        public int TouchIndex;

        public TouchEvent()
        {
        }
    }

    public partial class MFTouch
    {
        public float GlobalX;
        public float GlobalY;
        public int TouchIndex;

        public MFTouch()
        {
        }

        public MFTouch(float gx, float gy)
        {
            GlobalX = gx;
            GlobalY = gy;
        }
    }
}
