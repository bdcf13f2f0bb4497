/// <summary>
/// Animation layers of a region character.
/// </summary>
public enum PLAYANIMATIONLAYER
{
    LAYER_IDLE = 0,
    LAYER_RUN,
    LAYER_WAIT,
}
