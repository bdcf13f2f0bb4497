/// <summary>
/// Every half second, casts a line from mCamera to this object. When anything on another layer
/// blocks that line, the object's renderers switch to the "iPhone/Back" shader, and they switch
/// back to "iPhone/Simple" once the line is clear. _culling holds the current state, so materials
/// are replaced only when it changes.
/// </summary>
public class CellProperty : MFMonoBehaviour
{
    public UnityEngine.Camera mCamera;

    private float _time;

    private UnityEngine.RaycastHit hit;

    public UnityEngine.Vector3 start;
    public UnityEngine.Vector3 end;
    public UnityEngine.LayerMask layerMask;

    public UnityEngine.GameObject obj;

    public bool _culling;

    public int layerMarsk = 1;

    protected override void  MFStart()
    {
        base.MFStart();

        // Mask of every layer except this object's own, so the linecast ignores the object itself;
        // for layer 9 it is ~(1 << 9), all bits set but bit 9.
        layerMarsk = ~(1 << gameObject.layer);

    }

    protected override void MFOnDestroy()
    {
        base.MFOnDestroy();

        mCamera = null;
    }

    void Update()
    {
        UnityEngine.Debug.DrawLine(start, end);
        if (_time > 0)
        {
            _time -= UnityEngine.Time.deltaTime;
        }
        else
        {
            Culling();

            // The first Update finds _time at 0 and culls at once; after that a check runs every
            // 0.5 seconds of elapsed time.
            _time = 0.5f;
        }
    }

    void Culling()
    {
        // mCamera must be assigned before the first Update, since it is read with no null check.
        start = mCamera.transform.position;
        end = this.transform.position;

        if (UnityEngine.Physics.Linecast(start, end, out hit, layerMarsk))
        {
            obj = hit.collider.gameObject;

            if (!_culling)
            {
                _culling = true;
                DecoCell.ChangMaterial(this.gameObject, UnityEngine.Shader.Find("iPhone/Back"));
            }
        }
        else
        {
            obj = null;
            if (_culling)
            {
                _culling = false;
                DecoCell.ChangMaterial(this.gameObject, UnityEngine.Shader.Find("iPhone/Simple"));
            }
        }
    }
}
