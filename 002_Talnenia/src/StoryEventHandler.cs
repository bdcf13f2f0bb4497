/*
 * Links the story framework to a StoryApi that is built with this handler. The command methods
 * forward to the API, and the On… callbacks finish running story actions. Each of these callbacks
 * scans the StoryPlayer's running list and completes actions of the matching type, so the story
 * can move past camera, NPC and player moves. Dispose uninitializes the API and releases the
 * player reference.
 */
using UnityEngine;

public class StoryEventHandler:IStoryHandler
{
	private StoryApi regionStory;
	private StoryPlayer _sp;
	
	public StoryEventHandler()
	{
        _sp = StoryPlayer.getInstance();
        // The API gets this handler so it can report back through the callbacks below.
        regionStory = new StoryApi(this);
	}

	public StoryApi GetStoryAPI()
	{
		return regionStory;
	}

	/// <summary>
	/// 进入剧情(任何剧情应当先调用)
	/// </summary>
	public  void EnterStory () {
		regionStory.EnterStory ();
	}
	
	/// <summary>
	/// 获取玩家名
	/// </summary>
	/// <returns>The player name.</returns>
	public string getPlayerName()
	{
		return regionStory.Player ().GetName ();
	}
	
	
	/// <summary>
	/// 退出剧情(任何剧情都可以直接调用.内部仅一次)
	/// </summary>
	public  void QuitStory () {
		regionStory.QuitStory ();
	}

	//-------------------EventHandler回调（框架内部运行逻辑）-------------------
	public  void OnEnterStory () {
	}
	
	public  void OnQuitStroy () {
	}

	/// <summary>
	/// 移动镜头，每次只作用最新摄像机位置
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="time">Time.</param>
	public  void CameraMove(Vector3 target, float time)
	{
		regionStory.CameraMove (target, time);
	}

	public  void CameraMoveAndLookAt(Transform target, float time)
	{
		regionStory.CameraMoveAndLookAt (target, time);
	}

	public  void OnCameraMoved()
	{
		// Every running camera move is completed, not only the latest.
		foreach(StoryAction i in _sp._running)
		{
			if(i is StoryCameraMove)
			{
				i.setComplete(_sp);
			}
		}
	}

	public  void RestoreCamera()
	{
		regionStory.RestoreCamera ();
	}
	
	public  void CameraShake(Vector3 rate, float time)
	{
		regionStory.CameraShake (rate, time);
	}

	public  void OnRestoreCamera()
	{
		foreach(StoryAction i in _sp._running)
		{
			if(i is StoryCameraRestore)
			{
                i.setComplete(_sp);
			}
		}
	}
	
	public  void OnNpcMoved(string name, Vector3 pos)
	{
		foreach(StoryAction i in _sp._running)
		{
			if(i is MoveNpc)
			{
				MoveNpc action = (MoveNpc)i;
				// Only the first running MoveNpc with this name completes; the loop stops there.
				if(action.GetName()==name)
				{
					action.setComplete(_sp);
					break;
				}
			}
		}
	}

	public  void OnPlayerMoved(Vector3 pos)
	{
		foreach(StoryAction i in _sp._running)
		{
			if(i is MovePlayer)
			{
				i.setComplete(_sp);
			}
		}
	}
	
	public  void OnCameraShakeCompleted()
	{
		foreach(StoryAction i in _sp._running)
		{
			if(i is StoryCameraShake)
			{
				// Shake actions are completed through the setComplete overload that takes no
				// argument, while the other callbacks pass the player.
				i.setComplete();
			}
		}
	}
	
	public  void OnNpcFinishAdd(int id)
    {
    }

    public  void OnNpcFinishMove(int id)
    {
    }

    public  void OnNpcFinishAction(int id)
    {
    }

    public  void OnNpcFinishSkill(int id)
    {
    }

    public  void OnCameraFinishMove()
    {
    }

    public  void OnCameraFinishRotate()
    {
    }

    public  void OnCameraFinishZoom()
    {
    }

    public  void OnCameraFinishLook()
    {
    }

    public  void OnCameraFinishShake()
    {
    }
    
    public void Dispose()
    {
		// The null check makes any later call skip Uninit.
		if(this.regionStory != null)
		{
			this.regionStory.Uninit();
			this.regionStory = null;
        }
		_sp = null;
	}
}
