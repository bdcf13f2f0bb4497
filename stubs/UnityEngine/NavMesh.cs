// Stand-in for Unity's NavMeshAgent and NavMeshPath (UnityEngine, Unity 5 names); a placeholder that walks straight lines, not the engine.
namespace UnityEngine
{
    /// <summary>
    /// Keeps its settings; a destination gives a straight path (no navmesh here) along which the agent's
    /// object moves at its speed, once a frame, while the agent is enabled; on arrival the path ends.
    /// </summary>
    public partial class NavMeshAgent : Behaviour
    {
        private NavMeshPath m_Path = new NavMeshPath();
        private bool m_HasPath;
        private Vector3 m_Destination;
        private bool m_Stopped;
        private int m_LastFrame = -1;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public bool updatePosition { get; set; } = true;
        public int walkableMask { get; set; } = -1;
        /// <summary>
        /// Always false here because the path is made at once; in Unity it is true while a
        /// requested path is still being computed.
        /// </summary>
        public bool pathPending { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return m_Path.status; } }
        public Vector3 velocity { get; set; }

        public bool hasPath
        {
            get
            {
                // Reading hasPath or remainingDistance advances the agent, at most once a frame,
                // here; Unity's getters have no such side effect.
                Step();
                return m_HasPath;
            }
        }

        public Vector3 pathEndPosition { get { return m_Destination; } }

        public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : transform.position; } }

        public float remainingDistance
        {
            get
            {
                Step();
                return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;
            }
        }

        public NavMeshPath path
        {
            get { return m_Path; }
            set { SetPath(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            CalculatePath(target, m_Path);
            m_HasPath = true;
            m_Stopped = false;
            m_LastFrame = Time.frameCount;
            return true;
        }

        /// <summary>
        /// No navmesh is searched, unlike Unity: the path is always the straight line from the
        /// current position, marked complete, and the call returns true even for an unreachable
        /// target.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.m_Corners = new Vector3[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            if (path == null || path.corners.Length == 0) return false;
            m_Path = path;
            m_Destination = path.corners[path.corners.Length - 1];
            m_HasPath = true;
            m_LastFrame = Time.frameCount;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Path.ClearCorners();
            velocity = Vector3.zero;
        }

        public void Stop() { Stop(false); }

        /// <summary>
        /// stopUpdates is ignored here, whereas Unity uses it to decide whether position and
        /// rotation updates also stop.
        /// </summary>
        public void Stop(bool stopUpdates)
        {
            m_Stopped = true;
            velocity = Vector3.zero;
        }

        /// <summary>Moves the object toward the destination by the time passed since the last step.</summary>
        private void Step()
        {
            if (!m_HasPath || m_Stopped || !enabled || m_LastFrame == Time.frameCount) return;
            m_LastFrame = Time.frameCount;
            Vector3 pos = transform.position;
            // Moves at constant speed straight to the destination, unlike Unity's agent;
            // acceleration, angularSpeed, radius and the other settings are kept but never used.
            Vector3 next = Vector3.MoveTowards(pos, m_Destination, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0f ? (next - pos) / Time.deltaTime : Vector3.zero;
            if (updatePosition) transform.position = next;
            if (Vector3.Distance(next, m_Destination) <= Mathf.Max(stoppingDistance, 0.001f))
            {
                velocity = Vector3.zero;
                m_HasPath = false;
            }
        }

        private static readonly System.Collections.Generic.List<NavMeshAgent> s_Agents = new System.Collections.Generic.List<NavMeshAgent>();

        public NavMeshAgent()
        {
            s_Agents.Add(this);
        }

        /// <summary>Moves every live agent once (called by the frame loop after Update).</summary>
        internal static void StepAll()
        {
            foreach (NavMeshAgent a in s_Agents.ToArray())
            {
                if (a.m_Destroyed)
                {
                    s_Agents.Remove(a);
                    continue;
                }
                if (a.gameObject != null && a.gameObject.activeInHierarchy) a.Step();
            }
        }
    }

    /// <summary>The corners of a path.</summary>
    public sealed partial class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public Vector3[] corners { get { return m_Corners; } }

        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        public void ClearCorners()
        {
            m_Corners = new Vector3[0];
            status = NavMeshPathStatus.PathInvalid;
        }
    }

    public enum NavMeshPathStatus
    {
        /// <summary>
        /// Unity also defines PathPartial = 1, which this enum lacks.
        /// </summary>
        PathComplete = 0,
        PathInvalid = 2
    }
}
