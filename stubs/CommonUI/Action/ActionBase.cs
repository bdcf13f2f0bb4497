// Stand-in for CommonUI's actions (CommonUI.Action): ActionBase and the timed actions (scale, move, fade, delay); they advance with each frame of the stage.
using System;

namespace CommonUI.Action
{
    /// <summary>What an action works on (a display node).</summary>
    public partial interface IActionCompment
    {
        float X { get; set; }
        float Y { get; set; }
        float ScaleX { get; set; }
        float ScaleY { get; set; }
        float Alpha { get; set; }
        void AddAction(ActionBase action);
        bool HasAction(string actionType);
        bool HasAction(ActionBase action);
        string ToString();
    }

    /// <summary>What a node runs each frame (every action is an ActionBase).</summary>
    public partial interface IAction
    {
        string GetActionType();
    }

    /// <summary>
    /// An action on a node. The node calls onStart when it is added, onUpdate each frame until the
    /// action sets mIsEnd, then onStop(unit, true), which calls ActionFinishCallBack.
    /// </summary>
    public partial class ActionBase : IAction
    {
        public delegate void ActionFinishHandler(IActionCompment sender);

        public ActionFinishHandler ActionFinishCallBack;

        protected bool mIsEnd;

        public bool IsEnd
        {
            get { return mIsEnd; }
        }

        public virtual string GetActionType()
        {
            return GetType().Name;
        }

        internal void Start(IActionCompment unit)
        {
            mIsEnd = false;
            onStart(unit);
        }

        public virtual void onStart(IActionCompment unit)
        {
        }

        public virtual void onUpdate(IActionCompment unit, float deltaTime)
        {
        }

        public virtual void onStop(IActionCompment unit, bool sendCallBack)
        {
            mIsEnd = true;
            if (sendCallBack && ActionFinishCallBack != null)
            {
                ActionFinishHandler cb = ActionFinishCallBack;
                cb(unit);
            }
        }
    }

    /// <summary>An action that runs Duration seconds along an easing curve (TransitionsType).</summary>
    public partial class TimedAction : ActionBase
    {
        protected float mElapsed;

        /// <summary>Length in seconds.</summary>
        public float Duration { get; set; }

        /// <summary>Easing curve, a CommonUI.Action.TransitionsType value.</summary>
        public int TransitionsType { get; set; }

        public override void onStart(IActionCompment unit)
        {
            mElapsed = 0f;
            Begin(unit);
        }

        public override void onUpdate(IActionCompment unit, float deltaTime)
        {
            mElapsed += deltaTime;
            float t = Duration <= 0f ? 1f : Math.Min(1f, mElapsed / Duration);
            Apply(unit, Transitions.GetTransitionValue(TransitionsType, t));
            if (t >= 1f)
            {
                Apply(unit, 1f);
                mIsEnd = true;
            }
        }

        /// <summary>Takes the start values from the unit.</summary>
        protected virtual void Begin(IActionCompment unit)
        {
        }

        /// <summary>Sets the unit's values for the eased ratio v (1 = target).</summary>
        protected virtual void Apply(IActionCompment unit, float v)
        {
        }
    }

    public partial class ScaleAction : TimedAction
    {
        public const string ACTIONTYPE = "ScaleAction";

        private float mFromX;
        private float mFromY;

        /// <summary>Target scale.</summary>
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }

        public ScaleAction()
        {
            ScaleX = 1f;
            ScaleY = 1f;
        }

        public override string GetActionType()
        {
            return ACTIONTYPE;
        }

        protected override void Begin(IActionCompment unit)
        {
            mFromX = unit.ScaleX;
            mFromY = unit.ScaleY;
        }

        protected override void Apply(IActionCompment unit, float v)
        {
            unit.ScaleX = mFromX + (ScaleX - mFromX) * v;
            unit.ScaleY = mFromY + (ScaleY - mFromY) * v;
        }
    }

    public partial class MoveAction : TimedAction
    {
        public const string ACTIONTYPE = "MoveAction";

        private float mFromX;
        private float mFromY;

        public float TargetX { get; set; }
        public float TargetY { get; set; }

        public override string GetActionType()
        {
            return ACTIONTYPE;
        }

        protected override void Begin(IActionCompment unit)
        {
            mFromX = unit.X;
            mFromY = unit.Y;
        }

        protected override void Apply(IActionCompment unit, float v)
        {
            unit.X = mFromX + (TargetX - mFromX) * v;
            unit.Y = mFromY + (TargetY - mFromY) * v;
        }
    }

    public partial class FadeAction : TimedAction
    {
        public const string ACTIONTYPE = "FadeAction";

        private float mFrom;

        public float TargetAlpha { get; set; }

        public override string GetActionType()
        {
            return ACTIONTYPE;
        }

        protected override void Begin(IActionCompment unit)
        {
            mFrom = unit.Alpha;
        }

        protected override void Apply(IActionCompment unit, float v)
        {
            unit.Alpha = mFrom + (TargetAlpha - mFrom) * v;
        }
    }

    /// <summary>Waits Duration seconds, then finishes.</summary>
    public partial class DelayAction : TimedAction
    {
        public const string ACTIONTYPE = "DelayAction";

        public override string GetActionType()
        {
            return ACTIONTYPE;
        }
    }
}
