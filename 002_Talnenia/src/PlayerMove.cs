/*
 * Moves a player object over the navmesh and keeps its entity state machine, route markers and
 * animations in step. Start adds and configures a NavMeshAgent, then creates a PlayerEntity,
 * registers it and puts it in the idle state. StartMove sets a destination, switches the entity to
 * the move state, copies the route corners for gizmo drawing and subscribes a global click handler
 * that stops navigation. Arrived removes that handler, and PosTo teleports the object and returns
 * it to idle. Speed, run and stand requests are passed on to whichever avatar and riding animation
 * components are attached.
 */
using System;
using UnityEngine;
using CommonUI.Events;

public class PlayerMove : MonoBehaviour {
  public Transform myTransform;
  public Vector3   _targetPoint;

  public PlayerAnimation m_PA;
  public PlayerEntity m_PE;

  private RidingAnimation m_RA = null;

  protected internal float STOP_DISTANCE = 0.1f;
  protected internal float STOP_OFFSET = 3.0f;

  /// <summary>
  /// Refreshed from the entity's state machine in every Update.
  /// </summary>
  [SerializeField]
  public State<PlayerEntity> mState;

  public NavMeshAgent mNavMeshAgent;
  public NavMeshPath mNavMeshPath = new NavMeshPath();
  /// <summary>
  /// Copy of the last route from CalculatePath, drawn by OnDrawGizmos; null until
  /// StartMove(Vector3) first succeeds.
  /// </summary>
  private Vector3[] mCorners;

  /// <summary>
  /// Snapshots taken by StartMove(Vector3) at the moment of the request; nothing else in this class
  /// updates them.
  /// </summary>
  public float mRemainingDistance;
  public float mRemainingVel;

  public Vector3 msteeringTarget;

  public NavMeshPathStatus mNavMeshPathStatus;

  public NavMeshPath mPath;

  public static float DEFAULT_SPEED = 6.0f;

  // Use this for initialization
  void Start() {
    // The agent is created here, so until Start has run mNavMeshAgent is null and both StartMove
    // overloads return false.
    mNavMeshAgent = this.gameObject.AddComponent<NavMeshAgent>();
    mNavMeshAgent.walkableMask = GameNavSetting.NAV_DEFAULT;
    mNavMeshAgent.height = 2f;
    mNavMeshAgent.baseOffset = 0f;
    mNavMeshAgent.radius = 0.25f;

    // Very high acceleration and turn rate let the agent reach full speed and face its heading
    // almost at once.
    mNavMeshAgent.acceleration = 1000.0f;
    mNavMeshAgent.speed = DEFAULT_SPEED;
    mNavMeshAgent.angularSpeed = 1000.0f;

    mNavMeshAgent.enabled = true;

    myTransform = transform;

    // The entity id is the GameObject's instance id.
    m_PE = new PlayerEntity(gameObject.GetInstanceID(), gameObject);
    EntityManager.Instance().RegisterEntity(m_PE);
    m_PE.GetFSM().ChangeState(PEIdleState.Instance());

    // Target starts at the current position, so no move is pending.
    _targetPoint = transform.position;
  }

  /// <summary>
  /// Null only clears the reference and does not destroy the component. A non-null avatar gets a
  /// PlayerAnimation only when none is held yet.
  /// </summary>
  public void AttachAvatar(GameObject avatar) {
    if (avatar == null) {
      m_PA = null;
      return;
    }

    if (m_PA == null) {
      m_PA = avatar.AddComponent<PlayerAnimation>();
    }
  }


  /// <summary>
  /// Null destroys the current riding animation immediately. Otherwise a RidingAnimation already on
  /// the riding object is reused, or a new one is added.
  /// </summary>
  public void AttachRiding(GameObject riding) {
    if (riding == null) {
      if (m_RA != null) {
        DestroyImmediate(m_RA);
        m_RA = null;
      }
      return;
    }

    m_RA = riding.GetComponent<RidingAnimation>();
    if (m_RA == null) {
      m_RA = riding.AddComponent<RidingAnimation>();
    }
  }

  /// <summary>
  /// Movement speed and animation playback speed are set separately, so SetSpeed(6, 1) keeps
  /// DEFAULT_SPEED with clips at normal rate.
  /// </summary>
  public void SetSpeed(float speed, float animationspeed) {
    mNavMeshAgent.speed = speed;
    if (m_PA != null) m_PA.SetSpeed(animationspeed);
    if (m_RA != null) m_RA.SetSpeed(animationspeed);
  }

  // Update is called once per frame
  void Update() {
    // Ticks the entity first, then copies its state and the agent's path data into public fields.
    if (m_PE != null) m_PE.Update();
    mState = m_PE.GetFSM().CurrentState();
    mNavMeshPathStatus = mNavMeshAgent.pathStatus;
    mPath = mNavMeshAgent.path;
  }

  void OnDrawGizmos() {
    if (mCorners != null) {
      Gizmos.color = Color.red;
      if (mCorners.Length == 2) {
        Gizmos.DrawLine(mCorners[0], mCorners[1]);
      } else {
        // Each consecutive pair of corners forms one segment, so 4 corners give 3 red lines and
        // fewer than 2 corners give none.
        for (int i = 0; i < mCorners.Length - 1; i++) {
          Gizmos.DrawLine(mCorners[i], mCorners[i + 1]);
        }
      }
    }
  }

  /// <summary>
  /// Runs on any global click while subscribed and stops navigation for the region player. The
  /// touch data is not read.
  /// </summary>
  void cancelNavigate(TouchEvent touchData) {
    if (RegionAPI.mMapMgr != null && RegionAPI.mMapMgr.mRRegionPlayer != null)
      RegionAPI.NavigateStop(RegionAPI.mMapMgr.mRRegionPlayer.GetPlayer());
  }

  /// <summary>
  /// Neither resets the old path nor changes the entity state. It returns true whenever the agent
  /// exists, whatever SetDestination reports.
  /// </summary>
  public bool StartMove(Vector3 target, Vector3 eulerAngles) {
    if (mNavMeshAgent == null) {
      return false;
    }

    mNavMeshAgent.enabled = true;
    if (mNavMeshAgent.SetDestination(target)) {
      _targetPoint = target;
      Debuger.Log("PlayerMove.StartMove " + _targetPoint + " nav: " + mNavMeshAgent.pathEndPosition);
    } else {
      Debuger.LogError("PlayerMove.StartMove  SetDestination Failed " + _targetPoint.ToString());
    }

    // 取消导航
    GlobalClickListener.Instance.OnClickCallback -= cancelNavigate;
    // Removing before adding keeps exactly one subscription, however often StartMove is called.
    GlobalClickListener.Instance.OnClickCallback += cancelNavigate;

    return true;
  }


  public bool StartMove(Vector3 target) {
    if (mNavMeshAgent == null) {
      return false;
    }

    try {
      mNavMeshAgent.enabled = true;

      // Clears any previous route before the new destination is set.
      mNavMeshAgent.ResetPath();

      if (mNavMeshAgent.SetDestination(target)) {
        _targetPoint = target;

        m_PE.GetFSM().ChangeState(PEMoveState.Instance());

        // A second path is computed into mNavMeshPath only so its corners can be copied for the
        // gizmo.
        if (mNavMeshAgent.CalculatePath(_targetPoint, mNavMeshPath))
        {
          mCorners = null;
          mCorners = new Vector3[mNavMeshPath.corners.Length];
          for (int index = 0; index < mNavMeshPath.corners.Length; index++)
          {
            mCorners[index] = mNavMeshPath.corners[index];
          }
          target = mNavMeshPath.corners [mNavMeshPath.corners.Length-1];
        }

        mRemainingDistance = mNavMeshAgent.remainingDistance;
        mRemainingVel = mNavMeshAgent.velocity.magnitude;
        msteeringTarget = mNavMeshAgent.steeringTarget;

        GlobalClickListener.Instance.OnClickCallback -= cancelNavigate;
        GlobalClickListener.Instance.OnClickCallback += cancelNavigate;

        return true;
      }
    }
    catch (Exception e) {

      // Any exception leaves the agent disabled and makes the method return false.
      mNavMeshAgent.enabled = false;
      Debuger.LogWarning(e);
    }
    return false;

  }

  /// <summary>
  /// The agent is enabled first because Stop only works on an active agent. It is then left
  /// disabled, so it cannot move the transform until StartMove enables it again.
  /// </summary>
  public void PosTo(Vector3 target, Vector3 eulerAngles) {
    if (mNavMeshAgent != null) {
      mNavMeshAgent.enabled = true;
      mNavMeshAgent.Stop();
    }

    gameObject.transform.position = target;
    gameObject.transform.eulerAngles = eulerAngles;

    if (mNavMeshAgent != null) mNavMeshAgent.enabled = false;
    if (m_PE != null) m_PE.GetFSM().ChangeState(PEIdleState.Instance());
  }

  /// <summary>
  /// Ends the click-to-cancel subscription and reports the current position through m_IPlayer.
  /// </summary>
  public void Arrived() {
    GlobalClickListener.Instance.OnClickCallback -= cancelNavigate;

    m_IPlayer.OnIdled(transform.position);
  }

  /// <summary>
  /// Returns 0 with no agent or a disabled agent, and float.MaxValue while a path exists or is
  /// pending. Otherwise it returns the straight-line distance to steeringTarget, so standing at
  /// (0,0,0) with target (3,0,4) gives 5.
  /// </summary>
  public float GetDis() {
    if (mNavMeshAgent == null) {
      return 0f;
    }

    if (!mNavMeshAgent.enabled) {
      return 0f;
    }

    if (mNavMeshAgent.hasPath) {
      return float.MaxValue;
    }

    if (mNavMeshAgent.pathPending) {
      return float.MaxValue;
    }

    return Vector3.Distance(transform.position, mNavMeshAgent.steeringTarget);
  }

  public IPlayer m_IPlayer = null;



  /// <summary>
  /// DoRun and DoStand drive both animation components together when both are attached.
  /// </summary>
  public void DoRun() {
    if (m_PA != null) {
      m_PA.DoRun();
    }

    if (m_RA != null) {
      m_RA.DoRun();
    }
  }

  public void DoStand() {
    if (m_PA != null) {
      m_PA.DoStand();
    }

    if (m_RA != null) {
      m_RA.DoStand();
    }
  }
}
