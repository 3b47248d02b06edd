// Stand-in for the racing asset's spline helper (RacingGameKit.Helpers.SplineInterpolator, eWrapMode):
// Hermite interpolation with Catmull-Rom tangents through timed points; SetAutoCloseMode joins
// the last point back to the first. Points are read with GetHermiteAtTime; nothing is moved.
using System.Collections.Generic;
using UnityEngine;

namespace RacingGameKit.Helpers
{
    public enum eWrapMode { ONCE }

    public delegate void OnEndCallback();

    public class SplineInterpolator : MonoBehaviour
    {
        readonly List<Vector3> points = new List<Vector3>();
        readonly List<Quaternion> rotations = new List<Quaternion>();
        readonly List<float> times = new List<float>();
        bool closed;

        public void Reset()
        {
            points.Clear(); rotations.Clear(); times.Clear();
            closed = false;
        }

        /// <summary>Adds a point reached at the given time; easeInOut is kept by the asset for its easing and unused here.</summary>
        public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
        {
            points.Add(pos); rotations.Add(quat); times.Add(timeInSeconds);
        }

        /// <summary>Joins the last point back to the first, reached at joiningPointTime.</summary>
        public void SetAutoCloseMode(float joiningPointTime)
        {
            if (points.Count == 0 || closed) return;
            closed = true;
            AddPoint(points[0], rotations[0], joiningPointTime, Vector2.zero);
        }

        public void StartInterpolation(OnEndCallback endCallback, bool bRotations, eWrapMode mode) { }

        public Vector3 GetHermiteAtTime(float timeParam)
        {
            int n = points.Count;
            if (n == 0) return Vector3.zero;
            if (n == 1) return points[0];
            timeParam = Mathf.Clamp(timeParam, times[0], times[n - 1]);

            int i = 0;
            while (i < n - 2 && timeParam >= times[i + 1]) i++;
            float span = times[i + 1] - times[i];
            float u = span > 0 ? Mathf.Clamp01((timeParam - times[i]) / span) : 0;

            Vector3 p1 = points[i], p2 = points[i + 1];
            Vector3 p0 = i > 0 ? points[i - 1] : closed && n > 2 ? points[n - 2] : p1;
            Vector3 p3 = i + 2 < n ? points[i + 2] : closed && n > 2 ? points[1] : p2;
            Vector3 m1 = (p2 - p0) * 0.5f, m2 = (p3 - p1) * 0.5f;

            float u2 = u * u, u3 = u2 * u;
            return p1 * (2 * u3 - 3 * u2 + 1) + m1 * (u3 - 2 * u2 + u) + p2 * (-2 * u3 + 3 * u2) + m2 * (u3 - u2);
        }
    }
}
