/// <summary>
/// Names of the finger-gesture input: the direction of a swipe.
/// </summary>
public static class FingerGestures
{
    public enum SwipeDirection
    {
        None = 0,
        Right,
        Left,
        Up,
        Down,
    }
}
