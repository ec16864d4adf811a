// Small working replacement for DOTween's path plugin (DG.Tweening.Plugins): a path runs from the
// target's position through the waypoints, straight (Linear) or smooth (CatmullRom), open or closed.
// Waypoint k of OnWaypointChange and Path.wpLengths is the k-th given waypoint: wpLengths[k] is the
// length of the segment that ends there (from the start position for k = 0), and a closed path adds
// one more segment back to the start.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        public float[] wpLengths;
        public float length;
        internal readonly List<Vector3> samples = new List<Vector3>();
        internal readonly List<float> distances = new List<float>();

        internal Path(Vector3 start, Vector3[] waypoints, PathType type, bool closed, int resolution)
        {
            var points = new List<Vector3> { start };
            points.AddRange(waypoints);
            if (closed) points.Add(start);
            int steps = type == PathType.Linear ? 1 : Math.Max(resolution, 1);
            wpLengths = new float[points.Count - 1];
            samples.Add(start);
            distances.Add(0);
            for (int k = 0; k < wpLengths.Length; k++)
            {
                for (int s = 1; s <= steps; s++)
                {
                    var p = type == PathType.Linear ? points[k + 1] : CatmullRom(points, k, s / (float)steps, closed);
                    float d = Vector3.Distance(samples[samples.Count - 1], p);
                    wpLengths[k] += d;
                    length += d;
                    samples.Add(p);
                    distances.Add(length);
                }
            }
        }

        static Vector3 CatmullRom(List<Vector3> p, int k, float t, bool closed)
        {
            int last = p.Count - 1;
            Vector3 p0 = k > 0 ? p[k - 1] : closed && last > 1 ? p[last - 1] : p[k];
            Vector3 p3 = k + 2 <= last ? p[k + 2] : closed && last > 1 ? p[1] : p[k + 1];
            Vector3 p1 = p[k], p2 = p[k + 1];
            float t2 = t * t, t3 = t2 * t;
            return (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
        }

        /// <summary>The point at a distance along the path.</summary>
        internal Vector3 PointAt(float distance)
        {
            if (distance <= 0 || samples.Count == 1) return samples[0];
            for (int i = 1; i < samples.Count; i++)
            {
                if (distance <= distances[i])
                {
                    float span = distances[i] - distances[i - 1];
                    return Vector3.Lerp(samples[i - 1], samples[i], span > 0 ? (distance - distances[i - 1]) / span : 1);
                }
            }
            return samples[samples.Count - 1];
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct PathOptions
    {
        public bool isClosedPath, hasLookAhead;
        public AxisConstraint lockPositionAxis, lockRotationAxis;
        public float lookAhead;
        public Vector3 up;
        public PathMode mode;
    }
}

namespace DG.Tweening.Plugins
{
    using DG.Tweening.Core;
    using DG.Tweening.Plugins.Core.PathCore;
    using DG.Tweening.Plugins.Options;

    internal sealed class PathTweener : TweenerCore<Vector3, Path, PathOptions>
    {
        readonly Func<Vector3> getPosition;
        readonly Action<Vector3> setPosition;
        readonly Func<Quaternion> getRotation;
        readonly Action<Quaternion> setRotation;
        readonly Vector3[] waypoints;
        readonly PathType type;
        readonly int resolution;
        Vector3 startPosition;
        Quaternion startRotation;
        int lastWaypoint = -1;
        float distance;

        public PathTweener(Func<Vector3> getPosition, Action<Vector3> setPosition, Func<Quaternion> getRotation, Action<Quaternion> setRotation,
            Vector3[] waypoints, float duration, PathType type, PathMode mode, int resolution) : base(duration)
        {
            this.getPosition = getPosition; this.setPosition = setPosition; this.getRotation = getRotation; this.setRotation = setRotation;
            this.waypoints = waypoints; this.type = type; this.resolution = resolution;
            plugOptions.mode = mode;
            ease = Ease.Linear;
        }

        protected override void OnStartup()
        {
            startPosition = getPosition();
            startRotation = getRotation();
            changeValue = new Path(startPosition, waypoints, type, plugOptions.isClosedPath, resolution);
            if (speedBased && parent == null && duration > 0) duration = changeValue.length / duration;
        }

        internal override void Rewind() { base.Rewind(); lastWaypoint = -1; distance = 0; }

        internal override void AfterUpdate() => Reached(distance);

        /// <summary>Calls the waypoint change for each waypoint up to this distance not yet reached.</summary>
        void Reached(float upTo)
        {
            float reached = 0;
            for (int k = 0; k < changeValue.wpLengths.Length; k++)
            {
                reached += changeValue.wpLengths[k];
                if (reached > upTo + 1e-4f) break;
                if (k > lastWaypoint) { lastWaypoint = k; onWaypointChange?.Invoke(k); }
            }
        }

        /// <summary>Goes to the point at the eased distance; waypoints at the start are reached before
        /// the first move, the others after each update (see Reached).</summary>
        internal override void Apply(float eased, int loop)
        {
            var path = changeValue;
            if (lastWaypoint == -1) Reached(0);
            distance = eased * path.length;
            var point = Lock(path.PointAt(distance), startPosition, plugOptions.lockPositionAxis);
            setPosition(point);
            // Only PathMode.Ignore changes anything in this stub. In DOTween, TopDown2D and
            // Sidescroller2D also change how the target is turned along the path.
            if (plugOptions.hasLookAhead && plugOptions.mode != PathMode.Ignore)
            {
                float ahead = distance + plugOptions.lookAhead * path.length;
                var target = path.PointAt(plugOptions.isClosedPath ? ahead % Math.Max(path.length, 1e-5f) : Math.Min(ahead, path.length));
                if (Vector3.Distance(target, point) > 1e-4f)
                {
                    var look = Quaternion.LookRotation(target - point, plugOptions.up);
                    setRotation(Quaternion.Euler(Lock(look.eulerAngles, startRotation.eulerAngles, plugOptions.lockRotationAxis)));
                }
            }
        }

        static Vector3 Lock(Vector3 value, Vector3 locked, AxisConstraint axes) => new Vector3(
            (axes & AxisConstraint.X) != 0 ? locked.x : value.x,
            (axes & AxisConstraint.Y) != 0 ? locked.y : value.y,
            (axes & AxisConstraint.Z) != 0 ? locked.z : value.z);
    }

}

namespace DG.Tweening
{
    using DG.Tweening.Core;
    using DG.Tweening.Plugins.Core.PathCore;
    using DG.Tweening.Plugins.Options;

    public static class PathExtensions
    {
        public static TweenerCore<Vector3, Path, PathOptions> SetOptions(this TweenerCore<Vector3, Path, PathOptions> t, bool closePath,
            AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            t.plugOptions.isClosedPath = closePath;
            t.plugOptions.lockPositionAxis = lockPosition;
            t.plugOptions.lockRotationAxis = lockRotation;
            return t;
        }

        /// <summary>Turns the target toward the point lookAhead (a share of the path) further on.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> SetLookAt(this TweenerCore<Vector3, Path, PathOptions> t, float lookAhead,
            Vector3? forwardDirection = null, Vector3? up = null)
        {
            // forwardDirection is ignored in this stub. In DOTween it sets which direction of the
            // target counts as forward when it turns.
            t.plugOptions.hasLookAhead = true;
            t.plugOptions.lookAhead = lookAhead;
            t.plugOptions.up = up ?? Vector3.up;
            return t;
        }
    }
}
