/// <summary>
/// Holds the story dialogue settings in one lazily created shared instance. GetDefaultConfiguration
/// creates it on first use and DestoryConfiguration drops it, so the next access returns fresh
/// defaults. The story panel reads the typing speed, auto-advance delay, skip visibility and tap
/// setting from it for each line.
/// </summary>
public class StoryConfiguration
{
    public enum TalkType
    {
        TalkLeft = 0,
        TalkRight,
    }
	private static StoryConfiguration instance;

	/// <summary>
	/// At 0.05 the panel waits (int)(33 × 0.05) = 1 extra Update between characters.
	/// </summary>
	private float typerSpeed = 0.05f;

	private float delayClosed = 1f;

	private bool skipButtonVisible = true;

	private bool touchEnable = true;
    

    public StoryConfiguration()
	{
        
	}
    public static StoryConfiguration GetDefaultConfiguration
	{
		get
		{
			if(instance == null)
			{
				instance = new StoryConfiguration();
			}
			return instance;
		}
	}
	public static void DestoryConfiguration()
	{
		instance = null;
	}

	public float TyperSpeed
	{
		get{
			return typerSpeed;
		}
		set{
			typerSpeed = value;
		}
	}

	public float DelayClosed
	{
		get{
			return delayClosed;
		}
		set{
			delayClosed = value;
		}
	}

	public bool SkipButtonVisible
	{
		get{
			return skipButtonVisible;
		}
		set{
			skipButtonVisible = value;
		}
	}

	public bool TouchEnable
	{
		get{
			return touchEnable;
		}
		set{
			touchEnable = value;
		}
	}
}
