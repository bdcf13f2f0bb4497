/*
 * Holds one line of guide dialogue: a talk type, two head strings, a name and the content. Each
 * value is exposed through a plain IStoryTalkSingle property with no checks or conversion.
 * DrawAction keeps a list of these in TalkData, and each instance also keeps the DrawAction it was
 * built with.
 */
using Assets.Scripts.Game.Story.Base;

namespace Game.Guide.Action
{
    public class TalkActionData : IAction, IStoryTalkSingle
    {
        StoryConfiguration.TalkType type;

        string head1;

        string head2;

        string name;

        string content;

        DrawAction action;

        public TalkActionData(DrawAction action)
        {
            this.action = action;
        }

        /// <summary>
        /// Satisfies IAction with an empty body, so completing a talk line changes no state in this
        /// class.
        /// </summary>
        public void setComplete()
        {
            
        }

        #region IStoryTalkSingle implementation

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                this.name = value;
            }
        }

        public string Content
        {
            get
            {
                return content;
            }

            set
            {
                this.content = value;
            }
        }

        public string Head1
        {
            get
            {
                return head1;
            }

            set
            {
                this.head1 = value;
            }
        }

        public string Head2
        {
            get
            {
                return head2;
            }

            set
            {
                this.head2 = value;
            }
        }

        public StoryConfiguration.TalkType Type
        {
            get
            {
                return type;
            }

            set
            {
                this.type = value;
            }
        }
        #endregion
    }
}
