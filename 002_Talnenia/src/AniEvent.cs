/*
 * Relays animation event calls to subscribers. DoShake and PlaySound raise DoMethod with their tag
 * constant as the first argument and the event's string as the second, and nothing happens when
 * there are no subscribers.
 */
using UnityEngine;

public class AniEvent : MonoBehaviour
{
    public const string SHAKE = "shake";
    public const string SOUND = "sound";

    public delegate void DoEvent(string Parameter, string Method);
    public event DoEvent DoMethod;

    public void DoShake(string s)
    {
        if (DoMethod != null) DoMethod(SHAKE, s);
    }

    public void PlaySound(string s)
    {
        if (DoMethod != null) DoMethod(SOUND, s);
    }
}
