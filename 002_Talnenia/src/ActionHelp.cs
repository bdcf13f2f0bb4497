/*
 * Holds a flag that flips to true once ActionEnd is called.
 */
using UnityEngine;

public class ActionHelp : MonoBehaviour {

	bool mIsEnd = false;

	public bool IsEnd {
		get { return mIsEnd; }
	}

	public void ActionEnd ()
	{
		mIsEnd = true;
	}

}
