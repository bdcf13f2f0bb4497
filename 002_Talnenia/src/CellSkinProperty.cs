/// <summary>
/// Tracks whether the renderer on this object is seen by any camera, using Unity's OnBecameVisible
/// and OnBecameInvisible messages; it reads true at start and false after destruction.
/// </summary>
public class CellSkinProperty : MFMonoBehaviour
{
    public bool _visible = true;

    public bool IsVisible
    {
        get
        { return _visible; }
    }

    protected override void MFStart()
    {
        base.MFStart();

        _visible = true;
    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();

        _visible = false;
    }

    void OnBecameVisible()
    {
        _visible = true;
    }

    void OnBecameInvisible()
    {
        _visible = false;
    }
}
