// Stand-in for the A* Pathfinding Project (namespaces Pathfinding, Pathfinding.RVO): the Seeker,
// Path, AstarPath and NNInfo members the AI calls. There is no graph: a path is the straight line
// from start to end, and the nearest node is the nearest child of the AstarPath object's "Root".
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public List<Vector3> vectorPath = new List<Vector3>();
        public bool error;
        // Paths are not pooled, so claiming and releasing keep nothing.
        public void Claim(object o) { }
        public void Release(object o) { }
    }

    public struct NNInfo
    {
        public Vector3 position;
    }

    // Searches run one at a time; the result is handed to the callback on the next frame.
    public class Seeker : MonoBehaviour
    {
        Path mPending;
        OnPathDelegate mCallback;

        public bool IsDone() => mPending == null;

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            mPending = new Path();
            mPending.vectorPath.Add(start);
            mPending.vectorPath.Add(end);
            mCallback = callback;
            return mPending;
        }

        void Update()
        {
            if (mPending == null) return;
            Path p = mPending;
            OnPathDelegate cb = mCallback;
            mPending = null;
            mCallback = null;
            cb?.Invoke(p);
        }
    }
}

namespace Pathfinding.RVO
{
    // Local avoidance agent; present so the namespace the code imports exists.
    public class RVOController : MonoBehaviour { }
}

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    void Awake() => active = this;

    // The nearest node under "Root"; with no nodes the point itself.
    public Pathfinding.NNInfo GetNearest(Vector3 position)
    {
        var info = new Pathfinding.NNInfo { position = position };
        Transform root = transform.Find("Root");
        float best = float.MaxValue;
        for (int i = 0; root != null && i < root.childCount; i++)
        {
            float d = Vector3.Distance(position, root.GetChild(i).position);
            if (d < best) { best = d; info.position = root.GetChild(i).position; }
        }
        return info;
    }
}
