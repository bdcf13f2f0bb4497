using System.Collections.Generic;
using CommonUI.Sound;

/// <summary>
/// The game's UI sound manager, the one CommonUI asks for button and panel sounds. MFUISystem
/// makes it at start; it keeps the clips the UI has asked for in the current scene, and
/// CleanByScene lets go of them when a scene is left.
/// </summary>
public class MFUISoundManager : SoundManager
{
    private static MFUISoundManager mInstance;

    /// <summary>
    /// Sound names asked for since the last scene change, in order, once each.
    /// </summary>
    private readonly List<string> mSceneSounds = new List<string>();

    private MFUISoundManager()
    {
    }

    /// <summary>
    /// Makes the manager the UI uses; a second call keeps the first one.
    /// </summary>
    public static void Init()
    {
        if (mInstance == null)
        {
            mInstance = new MFUISoundManager();
        }
    }

    /// <summary>
    /// Forgets the sounds of the scene being left.
    /// </summary>
    public static void CleanByScene()
    {
        if (mInstance != null)
        {
            mInstance.mSceneSounds.Clear();
        }
    }

    /// <summary>
    /// The sounds of the current scene.
    /// </summary>
    public static IList<string> SceneSounds
    {
        get { return mInstance == null ? (IList<string>)new string[0] : mInstance.mSceneSounds.AsReadOnly(); }
    }

    public override void PlaySound(string name)
    {
        base.PlaySound(name);
        if (!string.IsNullOrEmpty(name) && !mSceneSounds.Contains(name))
        {
            mSceneSounds.Add(name);
        }
    }
}
