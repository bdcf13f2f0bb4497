/*
 * Wraps one legacy Animation clip so callers can init, play, stop, pause and resume it by name.
 * InitAnimation must succeed before Play does anything, because it stores the controller and clip
 * name and sets isInit. Stop, Pause and Regain skip the isInit check: they test that the stored
 * clip exists and, for Pause and Regain, the pause flag. Pause and Regain share pauseSpeed and
 * isPaused, so the speed set at init survives a pause.
 */
using UnityEngine;

public class AnimationFrameMono : MonoBehaviour
{
    private bool isInit = false;
    private bool isPaused = false;
    private float pauseSpeed = 1f;

    public string ActionName = string.Empty;
    
    public string AnimationName { get; private set; }
    public Animation Animations { get; private set; }

	void Update()
	{
		// Copies the clip name into the public field every frame, so it mirrors whatever
		// InitAnimation last stored.
		ActionName = AnimationName;
	}
	

    public void InitAnimation(Animation controller, string name, WrapMode mode = WrapMode.Once,float speed = 1)
    {
        if (controller != null && !string.IsNullOrEmpty(name))
        {
            this.Animations = controller;
            this.AnimationName = name;

            AnimationState state = Animations[AnimationName];
            if (state == null)
            {
                Debuger.LogWarning("Error Animation: " + Animations.name + "  " + AnimationName);
                isInit = false;
                return;
            }

            // Rewinds to the start and clears any earlier pause; pauseSpeed is not reset here, but
            // Regain cannot use it until a new Pause stores a fresh value.
            state.time = 0;
            state.speed = speed;
            isPaused = false;
            state.wrapMode = mode;
            state.layer = 1;
            isInit = true;
        }
        else
        {
            isInit = false;
        }
    }

    public int GetFrameCount(string name)
    {
        // The named clip's length in milliseconds, for example 1.25 s gives 1250.
        AnimationState state = Animations[name];
        if (state == null)
            return 0;

        return (int)(state.length * 1000);
    }

    public bool IsCanPlay(string name)
    {
        if (!string.IsNullOrEmpty(name) && Animations != null && Animations[name] != null)
        {
            return true;
        }

        return false;
    }

    public void Play()
    {
        if (isInit && IsCanPlay(AnimationName))
        {
            // StopAll stops every other clip on the same Animation component before this one
            // starts.
            Animations.Play(AnimationName, PlayMode.StopAll);
        }
    }

    public void Stop()
    {
        if (IsCanPlay(AnimationName))
        {
            Animations.Stop(AnimationName);
        }
    }

    /// <summary>
    /// The current speed is saved so Regain can bring it back; calling Pause again while paused
    /// does nothing.
    /// </summary>
    public void Pause()
    {
        if (IsCanPlay(AnimationName) && !isPaused)
        {
            pauseSpeed = Animations[AnimationName].speed;
            Animations[AnimationName].speed = 0;
            isPaused = true;
        }
    }

    public void Regain()
    {
        if (IsCanPlay(AnimationName) && isPaused)
        {
            Animations[AnimationName].speed = pauseSpeed;
            isPaused = false;
        }
    }
}
