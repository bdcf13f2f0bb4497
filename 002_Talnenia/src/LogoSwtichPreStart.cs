/*
 * Spawns the fade overlay from the "GoPlayMovieNGUI" resource at Start. When ShowSwtichPreStart is
 * called, it hooks HandleFinshLogo onto the LogoPlayMovie callback and starts playback, so the
 * PreStart scene loads once the logo sequence ends. Awake publishes the instance for GetInstance,
 * and OnDestroy unhooks the callback and clears the instance.
 */
using UnityEngine;

public class LogoSwtichPreStart : MonoBehaviour
{
	public GameObject _LogoTexGo;
	public GameObject _LogoTexGoInits;
	public LogoPlayMovie mlogoPalyMovie;
	private static LogoSwtichPreStart mInstance = null;
	public static LogoSwtichPreStart GetInstance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void Start()
	{
		//initial logo nguiTex
		_LogoTexGoInits = (GameObject)Instantiate(Resources.Load("GoPlayMovieNGUI"));
		// The name must match the string that LogoPlayMovie and RegistScene pass to
		// GameObject.Find. The reference is dropped right after, so the overlay keeps itself alive
		// through its own DontDestroyOnLoad.
		_LogoTexGoInits.name = "GoPlayMovieNGUI";
		_LogoTexGoInits = null;
	}

	void OnDestroy()
	{
		if(_LogoTexGoInits != null)
		{
			_LogoTexGoInits = null;
		}
		
		if(_LogoTexGo != null)
		{
			Destroy(_LogoTexGo);
			_LogoTexGo = null;
		}

		if(mlogoPalyMovie != null)
		{
			mlogoPalyMovie.CurrentPlayMovCB -= HandleFinshLogo;
			mlogoPalyMovie = null;
		}

		mInstance = null;
	}

	void OnApplicationQuit() 
	{
		if(_LogoTexGoInits != null)
		{
			Destroy(_LogoTexGoInits);
			_LogoTexGoInits = null;
		}
	}

	private void InitMovieAttribute()
	{
		//InitCB
		mlogoPalyMovie.CurrentPlayMovCB += HandleFinshLogo;
		mlogoPalyMovie.Play();
	}

	//加载场景
	void LoadScene(string name)
	{
		//缓存下地区信息 
		ProjectSystem.UPDATE_DEFAULT_RESNAME = PlayerProfile.GetResName(); //pacs 更新到新的普通pac

		// The scene loaded comes from ESCENE.PreStart, not from the name argument.
		Application.LoadLevel(ESCENE.PreStart.ToString());
	}

	public void ShowSwtichPreStart()
	{
		InitMovieAttribute();
	}

	public void HandleFinshLogo()
	{
		Debuger.Log("LogoSwtichPreStart.HandleFinshLogo");
		LoadScene("PreStart");
	}
}
