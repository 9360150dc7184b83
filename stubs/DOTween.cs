// Stand-in for the DOTween tweening plug-in (DG.Tweening): linear moves of transforms; written for this project.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public delegate void TweenCallback();

    public class Tweener
    {
        internal Transform target;
        internal bool local;
        internal int axes;
        internal Vector3 from, to;
        internal float duration, elapsed;
        internal TweenCallback onComplete;

        /// <summary>
        /// The ease is ignored, so every tween here moves linearly, unlike DOTween, which applies
        /// the chosen ease and whose default ease is not linear.
        /// </summary>
        public Tweener SetEase(Ease ease) => this;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal bool Step(float dt)
        {
            if (target == null) return true;
            elapsed += dt;
            float k = elapsed >= duration ? 1f : elapsed / duration;
            Vector3 v = local ? target.localPosition : target.position;
            if ((axes & 1) != 0) v.x = from.x + (to.x - from.x) * k;
            if ((axes & 2) != 0) v.y = from.y + (to.y - from.y) * k;
            if ((axes & 4) != 0) v.z = from.z + (to.z - from.z) * k;
            if (local) target.localPosition = v; else target.position = v;
            if (k < 1f) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(Transform t, bool local, int axes, Vector3 to, float duration)
        {
            if (runner == null) runner = new GameObject("DOTween").AddComponent<TweenRunner>();
            var tw = new Tweener { target = t, local = local, axes = axes, to = to, duration = duration };
            tw.from = local ? t.localPosition : t.position;
            runner.tweens.Add(tw);
            return tw;
        }

        void Update()
        {
            foreach (Tweener tw in tweens.ToArray())
            {
                if (tw.Step(Time.deltaTime)) tweens.Remove(tw);
            }
        }
    }

    public static class TweenExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float duration) =>
            TweenRunner.Add(t, false, 7, to, duration);

        public static Tweener DOMoveX(this Transform t, float x, float duration) =>
            TweenRunner.Add(t, false, 1, new Vector3(x, 0f, 0f), duration);

        public static Tweener DOMoveY(this Transform t, float y, float duration) =>
            TweenRunner.Add(t, false, 2, new Vector3(0f, y, 0f), duration);

        public static Tweener DOLocalMoveY(this Transform t, float y, float duration) =>
            TweenRunner.Add(t, true, 2, new Vector3(0f, y, 0f), duration);
    }
}
