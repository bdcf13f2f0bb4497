/// <summary>
/// When a bundle is loaded: with the common resources or before the scene.
/// </summary>
public enum ResType
{
    Common = 0,
    Before,
}
