// Stand-in for the iTween library (global class iTween); a component on the Unity stand-in that runs its tween each frame and calls its callbacks.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// iTween: MoveTo / ScaleTo / ShakePosition / ShakeRotation / ValueTo add an iTween component to the target that
/// runs over "time" (or "speed") after "delay" with "easetype", then sends "oncomplete" (with
/// "oncompleteparams") to "oncompletetarget" (default: the target); "onstart"/"onupdate" likewise.
/// Hash keys are case-insensitive, as in iTween. Stop(go) removes the tweens without callbacks.
/// </summary>
public partial class iTween : MonoBehaviour
{
    /// <summary>
    /// Only three ease types exist here, out of the many iTween defines. ToEase turns any other
    /// name given as a string into Defaults_easeType.
    /// </summary>
    public enum EaseType
    {
        easeInOutCubic,
        easeOutExpo,
        linear
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    public static EaseType Defaults_easeType = EaseType.easeOutExpo;

    public string type;
    public string method;
    public EaseType easeType = Defaults_easeType;
    public LoopType loopType = LoopType.none;
    public float time = 1f;
    public float delay;
    public bool isRunning;
    public bool isPaused;

    private Hashtable mArgs;
    private float mElapsed;
    private bool mStarted;
    private bool mStopped;
    private bool mReverse;
    private Vector3 mFromVector;
    private Vector3 mToVector;
    private Vector3[] mPath;
    private Vector3 mShakeOrigin;
    private object mFromValue;
    private object mToValue;
    private Transform mLookTarget;
    private float mLookTime;
    private Quaternion mLookFrom;
    private bool mIsLocal;

    // ================= static API =================

    /// <summary>Key/value pairs to a Hashtable (keys lower-cased).</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        // Keys are lower-cased and set through the indexer, so a repeated key keeps its last
        // value. iTween's Hash adds the keys as given with Hashtable.Add, which throws on a
        // duplicate.
        for (int i = 0; i < args.Length - 1; i += 2)
        {
            h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        }
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "move", "to");
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "scale", "to");
    }

    public static void ShakePosition(GameObject target, Hashtable args)
    {
        Launch(target, args, "shake", "position");
    }

    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        ShakeRotation(target, Hash("amount", amount, "time", time));
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, args, "shake", "rotation");
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, "value", "to");
    }

    /// <summary>Stops and removes every tween on the object (no callbacks).</summary>
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>())
        {
            t.Halt();
        }
    }

    private static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        if (target == null || args == null) return;
        Hashtable lowered = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            lowered[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        // Each launch just adds another component, and tweens already on the object keep running
        // beside it. iTween instead checks running tweens of the same type and method when one
        // starts. It disposes the older one, or the new one if their arguments are identical.
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.method = method;
        tween.Setup(lowered);
    }

    // ================= one tween =================

    private void Setup(Hashtable args)
    {
        mArgs = args;
        if (args.Contains("time")) time = ToFloat(args["time"]);
        if (args.Contains("delay")) delay = ToFloat(args["delay"]);
        if (args.Contains("easetype")) easeType = ToEase(args["easetype"]);
        else if (type == "shake") easeType = EaseType.linear;
        if (args.Contains("looptype")) loopType = ToLoop(args["looptype"]);
        mIsLocal = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
        isRunning = true;
    }

    private void Halt()
    {
        mStopped = true;
        isRunning = false;
        Destroy(this);
    }

    private void Update()
    {
        if (mStopped || isPaused) return;
        mElapsed += Time.deltaTime;
        if (mElapsed < delay) return;
        if (!mStarted)
        {
            mStarted = true;
            Begin();
            Callback("onstart", null);
            if (mStopped) return;
        }
        float t = time <= 0f ? 1f : Mathf.Clamp01((mElapsed - delay) / time);
        float eased = Ease(easeType, mReverse ? 1f - t : t);
        Apply(eased, t);
        if (t < 1f) return;

        if (loopType == LoopType.loop)
        {
            mElapsed = delay;
            return;
        }
        if (loopType == LoopType.pingPong)
        {
            mElapsed = delay;
            mReverse = !mReverse;
            return;
        }
        if (type == "shake")
        {
            if (method == "position") SetPosition(mShakeOrigin);
            else SetEuler(mShakeOrigin);
        }
        isRunning = false;
        mStopped = true;
        Callback("oncomplete", mArgs.Contains("oncompleteparams") ? mArgs["oncompleteparams"] : null);
        Destroy(this);
    }

    private void Begin()
    {
        Transform tr = transform;
        switch (type)
        {
            case "move":
                mFromVector = mIsLocal ? tr.localPosition : tr.position;
                if (mArgs.Contains("path"))
                {
                    mPath = ToPath(mArgs["path"]);
                    mToVector = mPath.Length > 0 ? mPath[mPath.Length - 1] : mFromVector;
                }
                else if (method == "by")
                {
                    mToVector = mFromVector + ToVector(mArgs["amount"], Vector3.zero);
                }
                else
                {
                    mToVector = TargetVector("position", mFromVector, true);
                }
                if (mArgs.Contains("speed"))
                {
                    float dist = mPath != null ? PathLength(mFromVector, mPath) : Vector3.Distance(mFromVector, mToVector);
                    float speed = ToFloat(mArgs["speed"]);
                    time = speed > 0f ? dist / speed : 0f;
                }
                if (mArgs.Contains("looktarget"))
                {
                    object lt = mArgs["looktarget"];
                    mLookTarget = lt as Transform;
                    if (mLookTarget == null && lt is GameObject) mLookTarget = ((GameObject)lt).transform;
                    mLookTime = mArgs.Contains("looktime") ? ToFloat(mArgs["looktime"]) : 0f;
                    mLookFrom = tr.rotation;
                }
                break;
            case "scale":
                mFromVector = tr.localScale;
                mToVector = TargetVector("scale", mFromVector, false);
                if (mArgs.Contains("speed"))
                {
                    float speed = ToFloat(mArgs["speed"]);
                    time = speed > 0f ? Vector3.Distance(mFromVector, mToVector) / speed : 0f;
                }
                break;
            case "rotate":
                mFromVector = mIsLocal ? tr.localEulerAngles : tr.eulerAngles;
                mToVector = ToVector(mArgs["rotation"], mFromVector);
                break;
            case "shake":
                mShakeOrigin = method == "position" ? (mIsLocal ? tr.localPosition : tr.position) : tr.localEulerAngles;
                mToVector = ToVector(mArgs["amount"], Vector3.zero);
                if (mArgs.Contains("x")) mToVector.x = ToFloat(mArgs["x"]);
                if (mArgs.Contains("y")) mToVector.y = ToFloat(mArgs["y"]);
                if (mArgs.Contains("z")) mToVector.z = ToFloat(mArgs["z"]);
                break;
            case "value":
                mFromValue = mArgs["from"];
                mToValue = mArgs["to"];
                break;
        }
    }

    private Vector3 TargetVector(string key, Vector3 current, bool world)
    {
        Vector3 v = current;
        if (mArgs.Contains(key))
        {
            object o = mArgs[key];
            if (o is Transform) v = world && !mIsLocal ? ((Transform)o).position : (key == "scale" ? ((Transform)o).localScale : ((Transform)o).localPosition);
            else v = ToVector(o, current);
        }
        if (mArgs.Contains("x")) v.x = ToFloat(mArgs["x"]);
        if (mArgs.Contains("y")) v.y = ToFloat(mArgs["y"]);
        if (mArgs.Contains("z")) v.z = ToFloat(mArgs["z"]);
        return v;
    }

    private void Apply(float eased, float linearT)
    {
        Transform tr = transform;
        switch (type)
        {
            case "move":
                SetPosition(mPath != null ? PointOnPath(mFromVector, mPath, eased) : Vector3.LerpUnclamped(mFromVector, mToVector, eased));
                if (mLookTarget != null)
                {
                    Vector3 dir = mLookTarget.position - tr.position;
                    if (dir.sqrMagnitude > 0f)
                    {
                        Quaternion look = Quaternion.LookRotation(dir);
                        float lt = mLookTime > 0f ? Mathf.Clamp01((mElapsed - delay) / mLookTime) : 1f;
                        tr.rotation = Quaternion.Slerp(mLookFrom, look, lt);
                    }
                }
                break;
            case "scale":
                tr.localScale = Vector3.LerpUnclamped(mFromVector, mToVector, eased);
                break;
            case "rotate":
                Vector3 e = new Vector3(
                    Mathf.LerpAngle(mFromVector.x, mToVector.x, eased),
                    Mathf.LerpAngle(mFromVector.y, mToVector.y, eased),
                    Mathf.LerpAngle(mFromVector.z, mToVector.z, eased));
                SetEuler(e);
                break;
            case "shake":
                float decay = 1f - linearT;
                Vector3 offset = new Vector3(
                    UnityEngine.Random.Range(-mToVector.x, mToVector.x) * decay,
                    UnityEngine.Random.Range(-mToVector.y, mToVector.y) * decay,
                    UnityEngine.Random.Range(-mToVector.z, mToVector.z) * decay);
                if (method == "position") SetPosition(mShakeOrigin + offset);
                else SetEuler(mShakeOrigin + offset);
                break;
            case "value":
                Callback("onupdate", Interpolate(mFromValue, mToValue, eased));
                return;
        }
        if (mArgs.Contains("onupdate")) Callback("onupdate", mArgs.Contains("onupdateparams") ? mArgs["onupdateparams"] : null);
    }

    private void SetPosition(Vector3 p)
    {
        if (mIsLocal) transform.localPosition = p;
        else transform.position = p;
    }

    private void SetEuler(Vector3 e)
    {
        if (mIsLocal || type == "shake") transform.localEulerAngles = e;
        else transform.eulerAngles = e;
    }

    private static object Interpolate(object from, object to, float t)
    {
        if (from is Vector3 || to is Vector3) return Vector3.LerpUnclamped(ToVector(from, Vector3.zero), ToVector(to, Vector3.zero), t);
        if (from is Vector2 && to is Vector2)
        {
            Vector2 a = (Vector2)from;
            Vector2 b = (Vector2)to;
            return a + (b - a) * t;
        }
        if (from is Color && to is Color)
        {
            Color a = (Color)from;
            Color b = (Color)to;
            return a + (b - a) * t;
        }
        if (from is Rect && to is Rect)
        {
            Rect a = (Rect)from;
            Rect b = (Rect)to;
            return new Rect(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.width + (b.width - a.width) * t, a.height + (b.height - a.height) * t);
        }
        float fa = ToFloat(from);
        float fb = ToFloat(to);
        return fa + (fb - fa) * t;
    }

    /// <summary>Sends the callback named under key to its target ("key"+"target", default this object), or calls a delegate.</summary>
    private void Callback(string key, object param)
    {
        if (mArgs == null || !mArgs.Contains(key)) return;
        object cb = mArgs[key];
        if (cb is Action<object>)
        {
            ((Action<object>)cb)(param);
            return;
        }
        if (cb is Action)
        {
            ((Action)cb)();
            return;
        }
        string name = cb as string;
        if (string.IsNullOrEmpty(name)) return;
        GameObject target = gameObject;
        if (mArgs.Contains(key + "target"))
        {
            object t = mArgs[key + "target"];
            if (t is GameObject) target = (GameObject)t;
            else if (t is Component) target = ((Component)t).gameObject;
        }
        if (target == null) return;
        target.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
    }

    // ================= conversions and easing =================

    private static float ToFloat(object o)
    {
        if (o == null) return 0f;
        return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static Vector3 ToVector(object o, Vector3 fallback)
    {
        if (o is Vector3) return (Vector3)o;
        if (o is Vector2) return (Vector2)o;
        if (o is Transform) return ((Transform)o).position;
        return fallback;
    }

    private static Vector3[] ToPath(object o)
    {
        if (o is Vector3[]) return (Vector3[])o;
        if (o is Transform[])
        {
            Transform[] ts = (Transform[])o;
            Vector3[] p = new Vector3[ts.Length];
            for (int i = 0; i < ts.Length; i++) p[i] = ts[i].position;
            return p;
        }
        if (o is List<Vector3>) return ((List<Vector3>)o).ToArray();
        return new Vector3[0];
    }

    private static float PathLength(Vector3 start, Vector3[] path)
    {
        float len = 0f;
        Vector3 prev = start;
        foreach (Vector3 p in path)
        {
            len += Vector3.Distance(prev, p);
            prev = p;
        }
        return len;
    }

    /// <summary>The point at fraction t of the polyline start → path[0] → ... (by length).</summary>
    private static Vector3 PointOnPath(Vector3 start, Vector3[] path, float t)
    {
        // Moves along straight segments by arc length, with the current position as the first
        // point. iTween bends its paths through the points as a Catmull-Rom spline, so both the
        // route and the time derived from "speed" differ from it.
        if (path.Length == 0) return start;
        float total = PathLength(start, path);
        if (total <= 0f) return path[path.Length - 1];
        float want = Mathf.Clamp01(t) * total;
        Vector3 prev = start;
        foreach (Vector3 p in path)
        {
            float seg = Vector3.Distance(prev, p);
            if (want <= seg && seg > 0f) return Vector3.Lerp(prev, p, want / seg);
            want -= seg;
            prev = p;
        }
        return path[path.Length - 1];
    }

    private static EaseType ToEase(object o)
    {
        if (o is EaseType) return (EaseType)o;
        EaseType e;
        if (o != null && Enum.TryParse(o.ToString(), true, out e)) return e;
        return Defaults_easeType;
    }

    private static LoopType ToLoop(object o)
    {
        if (o is LoopType) return (LoopType)o;
        LoopType l;
        if (o != null && Enum.TryParse(o.ToString(), true, out l)) return l;
        return LoopType.none;
    }

    private static float Ease(EaseType type, float t)
    {
        string name = type.ToString();
        if (type == EaseType.linear) return t;
        if (name.StartsWith("easeInOut")) return t < 0.5f ? EaseIn(name.Substring(9), t * 2f) * 0.5f : 1f - EaseIn(name.Substring(9), (1f - t) * 2f) * 0.5f;
        if (name.StartsWith("easeOut")) return 1f - EaseIn(name.Substring(7), 1f - t);
        return EaseIn(name.Substring(6), t);
    }

    private static float EaseIn(string kind, float t)
    {
        switch (kind)
        {
            case "Cubic": return t * t * t;
            case "Expo": return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            default: return t;
        }
    }
}
