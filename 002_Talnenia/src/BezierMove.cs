/*
 * Moves a UI unit along a path of points by tweening a helper GameObject with iTween and copying
 * its position back on each update. onStart creates the helper with an ActionHelp component and
 * starts MoveTo with the points, duration and ease type, naming ActionEnd as the completion
 * message. onUpdate copies x and y to the unit until ActionHelp reports IsEnd.
 */
using System.Collections.Generic;

using UnityEngine;

using CommonUI.Action;


public class BezierMove : ActionBase
{
	public const string ACTIONTYPE = "BezierMove";
	protected GameObject mGameObject = null;

	protected List<Vector3> mPathPoints = new List<Vector3>();

	protected iTween.EaseType mTransitions = iTween.EaseType.linear;

	private float mTotalTime;

	public BezierMove ()
	{
	}

	public iTween.EaseType TransitionsType
	{
		get{ return mTransitions;}
		set{ mTransitions = value;}
	}

	public float Duration
	{
		get{ return mTotalTime;}
		set{ mTotalTime = value;}
	}

	public void AddPathPoint (Vector2 pos)
	{
		mPathPoints.Add (new Vector3 (pos.x, pos.y, 0.0f));
	}

	public override string GetActionType ()
	{
		return ACTIONTYPE;
	}

	public override void onStart (IActionCompment unit)
	{
		mGameObject = new GameObject (unit.ToString ());
		mGameObject.AddComponent<ActionHelp> ();

		// A path needs at least two points; with fewer, no tween is started.
		if (mPathPoints.Count < 2) {
			return;
		}
            
		// Places the helper on the first point so the tween starts there.
		mGameObject.transform.position = mPathPoints [0];

		iTween.MoveTo (mGameObject, iTween.Hash (
			"path", mPathPoints.ToArray (),
			"time", mTotalTime,
			"easetype", mTransitions,
			"oncomplete", "ActionEnd"));
	}

	public override void onStop (IActionCompment unit, bool sendCallBack)
	{
		base.onStop (unit, sendCallBack);

		GameObject.DestroyImmediate (mGameObject);
		mGameObject = null;

		// The point list is set to null, so this instance cannot be started again afterwards.
		if (mPathPoints != null) {
			mPathPoints.Clear ();
			mPathPoints = null;
		}
	}

	public override void onUpdate (IActionCompment unit, float deltaTime)
	{
		if (mGameObject == null || unit == null) {
			return;
		}
		ActionHelp gameObj = (ActionHelp)mGameObject.GetComponent<ActionHelp> ();
		if (gameObj == null) {
			return;
		}

		if (gameObj.IsEnd) {
			mIsEnd = true;
			return;
		}
        
		unit.X = mGameObject.transform.position.x;
		unit.Y = mGameObject.transform.position.y;
	}
}
