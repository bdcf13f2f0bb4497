/*
 * Moves a networked player along a queue of waypoints pushed in from outside. AddPathPoint
 * enqueues under a lock and refreshes a snapshot array used only for gizmo drawing; DoNext pops
 * the next point, aims at it and starts running if stopped. Update steps toward the current target
 * each frame and, within 0.01 units, chains to the next point or goes idle. A coroutine started in
 * Start retries DoNext while stopped, so points that arrive during idle are picked up after a
 * delay. Idle, run and speed changes go to an attached PlayerAnimation and riding animation when
 * present.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class NetPlayer : MonoBehaviour
{
    private Transform myTransform;
    private float destinationDistance;

    /////////////////////////////////////
    public static float DEFAULT_SPEED = 6;
    public PlayerAnimation m_PA = null;

    /// <summary>
    /// Speed applied when movement starts from rest; SetSpeed changes it, but a player already
    /// moving keeps _fCurrentSpeed until it stops and starts again.
    /// </summary>
    private float SyncSpeed = DEFAULT_SPEED;
    /// <summary>
    /// Zero means stopped; Update, AutoNav and DoNext all test it against zero to choose between
    /// idle and moving.
    /// </summary>
    public float _fCurrentSpeed = 0;
    private CellRidingAnimationMono mCellRidingAnimationMono = null;

    /////////////////////////////////////
    public Vector3 _targetPoint = Vector3.zero;
    public Quaternion _targetRotation = Quaternion.identity;
    public Vector3 _targetLocalEulerAngles = Vector3.zero;

    public PlayerStatus CurPlayerStatus = PlayerStatus.Normal;
    public GameObject riding = null;
    public GameObject player = null;
    public PlayerBehavior CurPlayerBehavior = PlayerBehavior.Idle;

    /// <summary>
    /// Pending waypoints, read and written only inside m_MsgLock.
    /// </summary>
    private Queue<PathPoint> Path = new Queue<PathPoint>();
    private object m_MsgLock = new object();

    [System.Serializable]
    public struct PathPoint
    {
        public Vector3 _point;
        public Vector3 _dir;
    }

    /// <summary>
    /// Copy of the queue taken at each push; pops and clears leave it unchanged, so gizmos show the
    /// path as of the last AddPathPoint.
    /// </summary>
    public PathPoint[] mCorners = null;

    private void Start()
    {
        myTransform = transform;
        Idle();
        StartCoroutine(AutoNav());
    }

    private void Update()
    {
        if (_fCurrentSpeed != 0)
        {
            CurPlayerBehavior = PlayerBehavior.Run;
            myTransform.position = Vector3.MoveTowards(myTransform.position, _targetPoint, _fCurrentSpeed * Time.deltaTime);
            // 1000 degrees per second makes the turn almost instant.
            myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, _targetRotation, Time.deltaTime * 1000);
            destinationDistance = Vector3.Distance(_targetPoint, myTransform.position);
            // Arrival threshold; DoNext uses the same 0.01 to skip points already reached.
            if (destinationDistance < 0.01f)
            {
                if (!DoNext())
                    Idle();
            }
        }
    }

    private IEnumerator AutoNav()
    {
        while (true)
        {
            // Yielding a non-null value waits one frame, so the loop cannot spin within a single
            // frame.
            yield return 1;
            if (_fCurrentSpeed == 0)
            {
                // Waits twice RRegionPlayer.SYNC_INTERVAL before pulling the next point; for an
                // interval of 0.5 the pause after stopping is one second.
                yield return new WaitForSeconds(RRegionPlayer.SYNC_INTERVAL * 2.0f);
                DoNext();
            }
        }
    }

    public void Idle()   //停止
    {
        _fCurrentSpeed = 0;
        CurPlayerBehavior = PlayerBehavior.Idle;
        if (m_PA != null)
            m_PA.DoStand();
        if (mCellRidingAnimationMono != null)
            mCellRidingAnimationMono.Idle(CurPlayerStatus);
    }

    public void Death()
    {
        Idle();
        ClearPathPoint();
    }

    public void AttachAvatar(GameObject avatar)
    {
        if (avatar == null)
            return;
        if (m_PA == null)
            m_PA = avatar.AddComponent<PlayerAnimation>();
    }

    public void AttachRiding(GameObject riding)
    {
        if (riding == null)
            mCellRidingAnimationMono = null;
        else
            mCellRidingAnimationMono = riding.GetComponent<CellRidingAnimationMono>();
    }

    public void SetSpeed(float speed, float animationspeed)
    {
        SyncSpeed = speed;
        if (m_PA != null)
            m_PA.SetSpeed(animationspeed);
        if (mCellRidingAnimationMono != null)
            mCellRidingAnimationMono.SetSpeed(animationspeed);
    }

    private bool DoNext()
    {
        Vector3 dir1 = Vector3.zero;
        Vector3 dir2 = Vector3.zero;
        if (Pop(out dir1, out dir2))
        {
            destinationDistance = Vector3.Distance(dir1, myTransform.position);
            // A point within 0.01 of the current position is dropped and the next one tried, which
            // also keeps LookRotation from getting a near-zero direction; the recursion ends when
            // the queue is empty.
            if (destinationDistance < 0.01f)
            {
                return DoNext();//重寻下个点
            }
            _targetPoint = dir1;
            _targetRotation = Quaternion.LookRotation(dir1 - myTransform.position);
            // Only a start from rest copies SyncSpeed and switches the animations to running;
            // mid-path, just the target and rotation change.
            if (_fCurrentSpeed == 0f)
            {
                _fCurrentSpeed = SyncSpeed;
                if (m_PA != null)
                    m_PA.DoRun();
                if (mCellRidingAnimationMono != null)
                    mCellRidingAnimationMono.Run(CurPlayerStatus);
            }
            return true;
        }
        return false;
    }

    private void ClearPathPoint()
    {
        lock (m_MsgLock)
        {
            Path.Clear();
        }
    }

    public void AddPathPoint(Vector3 p, Vector3 d, int imm)
    {
        PathPoint temppp = new PathPoint();
        temppp._point = p;
        temppp._dir = d;
        Push(temppp);
    }

    private void Push(PathPoint pos)
    {
        lock (m_MsgLock)
        {
            Path.Enqueue(pos);
            mCorners = null;
            mCorners = new PathPoint[Path.Count];
            Path.CopyTo(mCorners, 0);
            mCorners = Path.ToArray();
        }
    }

    private bool Pop(out Vector3 p, out Vector3 d)
    {
        p = Vector3.zero;
        d = Vector3.zero;
        lock (m_MsgLock)
        {
            if (Path.Count == 0)
                return false;
            PathPoint temppp = Path.Dequeue();
            p = temppp._point;
            d = temppp._dir;
            return true;
        }
    }

    private void OnDrawGizmos()
    {
        if (mCorners == null)
        {
            return;
        }
        else if (mCorners.Length == 1)
        {
            Gizmos.DrawRay(mCorners[0]._point, Vector3.up);
        }
        else if (mCorners.Length > 1)
        {
            for (int i = 0; i < mCorners.Length - 1; ++i)
            {
                Gizmos.DrawLine(mCorners[i]._point, mCorners[i + 1]._point);
            }
        }
    }
}
