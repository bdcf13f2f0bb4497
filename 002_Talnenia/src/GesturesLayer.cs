	/*
	 * Detects horizontal finger swipes over an 800 by 534 area and reports them through
	 * OnFingerSwipe. PushEvent ignores every touch until the guide player reports it has ended. It
	 * records the local x of a touch that begins inside Bounds, then passes that start and the
	 * current x to Check on each move and at the end. Once the finger has moved at least 100
	 * units, Check raises Right or Left and moves the start up to the current x, so one long drag
	 * can raise several swipes.
	 */
	using UnityEngine;
	using System;
	using Talnenia;
	using Talnenia.Net;
	using CommonUI;
	using CommonUI.Display;
	using CommonUI.UI;
	using CommonUI.Editor.UI;
	using CommonUI.Layout;
	using CommonLang;
	using CommonUI.Action;
	using CommonUI.Node;
	using CommonUI.Events;
	using CommonUI.Gemo;

	public class GesturesLayer : DisplayNode
	{
		public enum GesturesLayerSwipeDirection
		{
			None = 0,
			Right = 1,
			Left = 2,
			Up = 4,
			Down = 8
		}

		public delegate void FingerEventHandler(GesturesLayer.GesturesLayerSwipeDirection direction);

		public GesturesLayer.FingerEventHandler OnFingerSwipe;
		
		private MFTouch mTouchData = new MFTouch();

		private float mBeginX;

		private bool hasBegin ;

		private DisplayStage.TouchType touchType;

		internal GesturesLayer() : base(string.Empty)
		{
			this.Bounds = new Rectangle2D(0f, 0f, 800f, 534f);
			this.TouchPassHere = true;
		}

		protected override DisplayNode PushEvent(TouchEvent touchData, bool forTouch = true)
		{
			if(!GuidePlayer.getInstance().isEnd()){
				return null;
			}
			if (!this.Enable)
				return null;
			if (forTouch && !base.HasVisibleArea())
			{
				return null;
			}
			Point2D point2D = base.GlobalToLocal(new Point2D(touchData.GlobalX, touchData.GlobalY));
			// A begin outside Bounds leaves both mBeginX and hasBegin unchanged.
			if (touchData.TouchType == TouchEvent.TouchEnum.TOUCH_BEGIN && this.Bounds.contains(point2D.x, point2D.y))
			{
				this.mBeginX = point2D.x;
				this.hasBegin = true;
			}
			else if (touchData.TouchType == TouchEvent.TouchEnum.TOUCH_MOVE)
			{
				if (this.hasBegin)
				{
					this.Check(this.mBeginX, point2D.x);
				}
			}
			else if (touchData.TouchType == TouchEvent.TouchEnum.TOUCH_END)
			{
				if (this.hasBegin)
				{
					// Cleared before the last Check, so moves that arrive after the end are
					// ignored until a new begin lands inside Bounds.
					this.hasBegin = false;
					this.Check(this.mBeginX, point2D.x);
				}
			}
			return null;
		}

		private void Check(float beginX, float endX)
		{
		
			// For example, a start at 50 and a current x of 140 differ by 90, so nothing is
			// raised; at 160 the difference is 110, Right fires and the start becomes 160.
			if (Math.Abs(endX - beginX) < 100f)
			{
				return;
			}
			if (endX - beginX > 0f)
			{
				if (this.OnFingerSwipe != null)
				{
					this.OnFingerSwipe(GesturesLayer.GesturesLayerSwipeDirection.Right);
					this.mBeginX = endX;
				}
			}
			else if (endX - beginX < 0f && this.OnFingerSwipe != null)
			{
				this.OnFingerSwipe(GesturesLayer.GesturesLayerSwipeDirection.Left);
				this.mBeginX = endX;
			}
		}

		public override void Dispose()
		{
			this.OnFingerSwipe = null;
			this.mTouchData = null;
			base.Dispose();
		}
	}
