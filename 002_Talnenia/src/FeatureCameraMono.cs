/// <summary>
/// Holds a screen rectangle and a 2D point as public fields; Start and Update do nothing.
/// </summary>
public class FeatureCameraMono : UnityEngine.MonoBehaviour
{
    public UnityEngine.Rect mRect = new UnityEngine.Rect(0, 0, 0, 0);

    public CommonUI.Gemo.Point2D dddd = new CommonUI.Gemo.Point2D(0.0f, 0.0f);

    void Start()
    {

    }

    void Update()
    {

    }
}
