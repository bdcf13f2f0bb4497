/*
 * Starts the named sound through StorySoundManager and marks the action complete right after.
 */
using Assets.Scripts.Game.Story;

public class SoundPlay : StoryAction
{
    private string soundName;
    public SoundPlay(string fileName)
    {
        soundName = fileName;
    }


    public override void onStart(StoryPlayer sp)
    {
        StorySoundManager.GetInstance().PlaySound(soundName);
        setComplete();
    }
}
