/// <summary>
/// Axis along which AnimatedTexture scrolls its frames.
/// </summary>
public enum WorkDirection
{
    X = 0,
    Y,
    Both,
}
