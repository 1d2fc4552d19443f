// Replacement of the DOTween plug-in for this build: the tween types the game's scripts hold and chain.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // OutQuad is the plug-in's ease for tweens that set none; the scripts only ever ask for Linear.
    public enum Ease { Linear, OutQuad }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D }
    public enum AxisConstraint { None }

    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onStepComplete;

        /// <summary>
        /// Advances by dt seconds. Returns the time left over once the tween is done (or its target
        /// is destroyed), -1 while it still runs.
        /// </summary>
        internal abstract float Tick(float dt);

        internal abstract void Rewind();

        /// <summary>
        /// Back to the start value and plays again from the beginning, delay included.
        /// </summary>
        public void Restart()
        {
            Rewind();
            DOTween.Play(this);
        }
    }

    /// <summary>
    /// One value of one object, from the value it has once the delay is over to the end value.
    /// </summary>
    public class Tweener : Tween
    {
        private UnityEngine.Object target;
        private float duration;
        private float time;     // into the current loop leg; negative while the delay runs
        private int leg;
        private bool begun;
        // Reads the start value and returns the setter for an eased fraction 0..1.
        internal Func<Action<float>> begin;
        private Action<float> apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override float Tick(float dt)
        {
            if (target == null)
            {
                return dt;
            }
            if (!begun)
            {
                begun = true;
                time = -delay;
            }
            time += dt;
            if (time < 0)
            {
                return -1;
            }
            if (apply == null)
            {
                apply = begin();
            }
            // Frame times add up with rounding errors: a leg within 0.1 ms of its end is over.
            while (time >= duration - 1e-4f)
            {
                time = Math.Max(time - duration, 0);
                leg++;
                apply(Eased(leg - 1, 1));
                if (onStepComplete != null)
                {
                    onStepComplete();
                }
                if (loops >= 0 && leg >= loops)
                {
                    if (onComplete != null)
                    {
                        onComplete();
                    }
                    return time;
                }
            }
            apply(Eased(leg, time / duration));
            return -1;
        }

        private float Eased(int leg, float k)
        {
            if (loopType == LoopType.Yoyo && leg % 2 == 1)
            {
                k = 1 - k;
            }
            return ease == Ease.Linear ? k : k * (2 - k);
        }

        internal override void Rewind()
        {
            begun = false;
            leg = 0;
            if (apply != null && target != null)
            {
                apply(0);
            }
        }
    }

    /// <summary>
    /// DOPath: through the object's position and then the given points, at an even speed.
    /// </summary>
    public class PathTweener : Tweener
    {
        private bool closePath;
        private float lookAhead;

        internal PathTweener(Transform t, Vector3[] path, float duration, PathType type, int resolution)
            : base(t, duration, null)
        {
            begin = () => Build(t, path, type == PathType.CatmullRom ? resolution : 1);
        }

        /// <summary>
        /// closePath comes back to the start; the axis constraints are only ever None.
        /// </summary>
        public PathTweener SetOptions(bool closePath, AxisConstraint lockPosition = AxisConstraint.None, AxisConstraint lockRotation = AxisConstraint.None)
        {
            this.closePath = closePath;
            return this;
        }

        /// <summary>
        /// Turns the object toward the point lookAhead (a fraction of the path) further on.
        /// </summary>
        public PathTweener SetLookAt(float lookAhead)
        {
            this.lookAhead = lookAhead;
            return this;
        }

        private Action<float> Build(Transform t, Vector3[] path, int steps)
        {
            List<Vector3> p = new List<Vector3>();
            p.Add(t.position);
            p.AddRange(path);
            if (closePath)
            {
                p.Add(t.position);
            }
            // The curve sampled into a polyline; its running lengths turn a fraction into a point.
            List<Vector3> pts = new List<Vector3>();
            pts.Add(p[0]);
            for (int i = 0; i < p.Count - 1; i++)
            {
                for (int s = 1; s <= steps; s++)
                {
                    pts.Add(CatmullRom(Point(p, i - 1), p[i], p[i + 1], Point(p, i + 2), s / (float)steps));
                }
            }
            float[] len = new float[pts.Count];
            for (int i = 1; i < pts.Count; i++)
            {
                len[i] = len[i - 1] + (pts[i] - pts[i - 1]).magnitude;
            }
            Func<float, Vector3> at = k =>
            {
                float d = k * len[len.Length - 1];
                int i = 1;
                while (i < len.Length - 1 && len[i] < d)
                {
                    i++;
                }
                float seg = len[i] - len[i - 1];
                return seg > 0 ? Vector3.Lerp(pts[i - 1], pts[i], (d - len[i - 1]) / seg) : pts[i];
            };
            return k =>
            {
                Vector3 pos = at(k);
                if (lookAhead > 0)
                {
                    Vector3 dir = at(Mathf.Min(k + lookAhead, 1)) - pos;
                    if (dir.sqrMagnitude > 0)
                    {
                        t.rotation = Quaternion.LookRotation(dir);
                    }
                }
                t.position = pos;
            };
        }

        // The neighbour points of a segment: wrapped round a closed path, the end point repeated
        // on an open one.
        private Vector3 Point(List<Vector3> p, int i)
        {
            if (closePath)
            {
                return i < 0 ? p[p.Count - 2] : i >= p.Count ? p[1] : p[i];
            }
            return p[Math.Clamp(i, 0, p.Count - 1)];
        }

        private static Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t)
        {
            return 0.5f * (2 * b + (c - a) * t + (2 * a - 5 * b + 4 * c - d) * (t * t) + (3 * b - a - 3 * c + d) * (t * t * t));
        }
    }

    /// <summary>
    /// Plays its appended tweens one after another, then calls OnComplete (the scripts give it no
    /// loops, delay or ease of its own).
    /// </summary>
    public class Sequence : Tween
    {
        private List<Tween> tweens = new List<Tween>();
        private int cur;

        public Sequence Append(Tween t)
        {
            DOTween.Stop(t);
            tweens.Add(t);
            return this;
        }

        internal override float Tick(float dt)
        {
            while (cur < tweens.Count)
            {
                dt = tweens[cur].Tick(dt);
                if (dt < 0)
                {
                    return -1;
                }
                cur++;
            }
            if (onComplete != null)
            {
                onComplete();
            }
            return dt;
        }

        internal override void Rewind()
        {
            for (int i = tweens.Count - 1; i >= 0; i--)
            {
                tweens[i].Rewind();
            }
            cur = 0;
        }
    }
}
