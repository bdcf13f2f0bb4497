/// <summary>
/// Forwards trigger and collision enter and exit events from this object's collider to the
/// RGatewayCell given to Init, passing the other object's GameObject. Gravity is turned off in
/// Start so that the required Rigidbody does not fall.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.Rigidbody))]
public class GatewayMono : UnityEngine.MonoBehaviour
{
    RGatewayCell mGatewayCell;

    void Start()
    {
        this.rigidbody.useGravity = false;
    }

    public void Init(RGatewayCell gm)
    {
        // Init must run before any contact, since every event handler calls mGatewayCell without a
        // null check.
        mGatewayCell = gm;
    }

    void OnTriggerEnter(UnityEngine.Collider other)
    {
        Debuger.Log("GatewayMono.OnTriggerEnter  " + other.gameObject.name);
        mGatewayCell.OnEnter(other.gameObject);
    }

    void OnTriggerExit(UnityEngine.Collider other)
    {
        Debuger.Log("GatewayMono.OnTriggerExit  " + other.gameObject.name);
        mGatewayCell.OnQuit(other.gameObject);
    }

    void OnCollisionEnter(UnityEngine.Collision collision)
    {
        Debuger.Log("GatewayMono.OnCollisionEnter  " + collision.gameObject.name);
        mGatewayCell.OnEnter(collision.gameObject);
    }

    void OnCollisionExit(UnityEngine.Collision collision)
    {
        Debuger.Log("GatewayMono.OnCollisionExit  " + collision.gameObject.name);
        mGatewayCell.OnQuit(collision.gameObject);
    }
}
