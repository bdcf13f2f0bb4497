/*
 * Moves this camera, in its parent's local space, toward targetPosition while looking at follow,
 * and tells an ICameraDlgHandler when a move in or out is done. Call SetHandler and Pre, then
 * Begin to swing close to faceto and End to return to the local origin Pre set, looking at root.
 * Pre must run again before each Begin, because follow is cleared when a move arrives.
 */
using UnityEngine;
using System.Collections;

public class ThirdPersonCamera : MonoBehaviour
{
    public float distanceAway;
    public float distanceUp;

    private GameObject hovercraft;
    public float smooth = 3f;

    public Vector3 targetPosition;
    public Transform follow;

    public enum IOType
    {
        Null,
        In,
        Out
    }

    private IOType type = IOType.Null;

    public GameObject root;
    public GameObject faceto;
    public Vector3 prePosition;

    public float farestDistance;

    public bool mInOut = true;

    public float NEAR_DISTANCE_AWAY = 6;
    public float NEAR_DISTANCE_UP = 8;

    private ICameraDlgHandler mICameraDlgHandler;

    void Start()
    {
    }

    void Update()
    {
        if (mInOut == false)
        {
            return;
        }

        // Lerp by deltaTime*smooth closes a fixed share of the gap each frame: at 60 fps with
        // smooth 3 that is 5% per frame, so the approach slows near the end.
        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, Time.deltaTime * smooth);
        if (follow != null)
        {
            transform.LookAt(follow);
        }

        // Within 0.1 units the move counts as finished and updates stop; the callback fires here
        // only if it did not already fire below.
        if (Vector3.Distance(targetPosition, transform.localPosition) < 0.1f)
        {
            mInOut = false;
            follow = null;
            switch (type)
            {
                case IOType.In:
                BeginCallBack();
                break;
                case IOType.Out:
                EndCallBack();
                break;
                default:
                break;
            }
            return;
        }

        // The callback can fire early, once the remaining distance drops under farestDistance; it
        // resets type to Null, so it fires once per move.
        if (Vector3.Distance(targetPosition, transform.localPosition) < farestDistance)
        {
            switch (type)
            {
                case IOType.In:
                BeginCallBack();
                break;
                case IOType.Out:
                EndCallBack();
                break;
                default:
                break;
            }
        }
    }

    public void Pre(GameObject root, GameObject faceto)
    {
        this.root = root;
        this.faceto = faceto;

        transform.localPosition = Vector3.zero;
        prePosition = Vector3.zero;
        follow = faceto.transform;

        // World distance between root and faceto, used as the early-callback threshold in Update.
        farestDistance = Vector3.Distance(root.transform.position, faceto.transform.position);
    }

    public void Begin()
    {
        StartCoroutine(_Begin());
    }

    IEnumerator _Begin()
    {
        yield return new WaitForEndOfFrame();
        distanceAway = NEAR_DISTANCE_AWAY;
        distanceUp = NEAR_DISTANCE_UP;

        // With the defaults the near spot is 8 up, 6 along follow's forward and 8 along its right
        // from faceto; targetPosition is local, so the point is converted through the parent.
        Vector3 pos = faceto.transform.position + Vector3.up * NEAR_DISTANCE_UP + follow.forward * NEAR_DISTANCE_AWAY + follow.right * NEAR_DISTANCE_UP;

        targetPosition = transform.parent.InverseTransformPoint(pos);
        mInOut = true;

        type = IOType.In;
    }

    private void BeginCallBack()
    {
        type = IOType.Null;
        if (mICameraDlgHandler != null)
        {
            mICameraDlgHandler.OnBeginCallback();
        }
    }

    public void End()
    {
        StartCoroutine(_End());
    }

    IEnumerator _End()
    {
        yield return new WaitForEndOfFrame();
        targetPosition = prePosition;

        if (root != null)
        {
            follow = root.transform;
        }

        mInOut = true;
        type = IOType.Out;
    }

    private void EndCallBack()
    {
        type = IOType.Null;
        if (mICameraDlgHandler != null)
        {
            mICameraDlgHandler.OnEndCallback();
        }
    }

    public void SetHandler(ICameraDlgHandler handler)
    {
        mICameraDlgHandler = handler;
    }

    public void Stop()
    {
        // Freezes the camera where it is without firing any callback.
        targetPosition = transform.localPosition;
        mInOut = false;
        type = IOType.Null;
    }
}
