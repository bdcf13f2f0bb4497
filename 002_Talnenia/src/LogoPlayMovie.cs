/*
 * Waits MovieLength seconds after Play and asks the object named "GoPlayMovieNGUI" to run Light.
 * It then waits MovieLength again and invokes the registered callback once, clearing it so it
 * cannot fire twice.
 */
using UnityEngine;
using System.Collections;

public class LogoPlayMovie: MonoBehaviour
{
	public float MovieLength;
	private PlayerMovCB _PlayMovCB;
	public GameObject _LogoTexGo;

	public PlayerMovCB CurrentPlayMovCB
	{
		get { return _PlayMovCB; }
		set { _PlayMovCB = value; }
	}

	void Start()
	{		
	}

	public void Play()
	{
		StartCoroutine("PlayMov");
	}

	void Update()
	{
	}

	IEnumerator PlayMov()
	{
		yield return new WaitForSeconds(MovieLength);

		GameObject objNGUI = GameObject.Find("GoPlayMovieNGUI");
		if(objNGUI != null)
		{
			objNGUI.SendMessage("Light");
		}
		objNGUI = null;
	
		yield return new WaitForSeconds(MovieLength);

		if(_PlayMovCB != null)
		{
			_PlayMovCB();
			_PlayMovCB = null;
		}
	}

	void OnDestroy()
	{
		_PlayMovCB = null;
	}
}
