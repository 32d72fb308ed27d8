// Stand-in for the DOTween library (DG.Tweening): a small working replacement with linear tweens,
// advanced each frame by a script that it adds to the scene itself.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        /// <summary>
        /// Runs once, when the tween reaches its end.
        /// </summary>
        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.position.x;
            // Progress maps straight to position, so moves run at constant speed, unlike DOTween,
            // whose tweens ease out (OutQuad) by default.
            return TweenRunner.Add(target, duration, share => target.position = new Vector3(Lerp(from, endValue, share), target.position.y, target.position.z));
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.position.y;
            return TweenRunner.Add(target, duration, share => target.position = new Vector3(target.position.x, Lerp(from, endValue, share), target.position.z));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return TweenRunner.Add(target, duration, share => target.localScale = from + (endValue - from) * share);
        }

        public static Tween DOColor(this Material target, Color endValue, float duration)
        {
            Color from = target.color;
            return TweenRunner.Add(target, duration, share => target.color = new Color(Lerp(from.r, endValue.r, share), Lerp(from.g, endValue.g, share), Lerp(from.b, endValue.b, share), Lerp(from.a, endValue.a, share)));
        }

        /// <summary>
        /// Stops every tween of this transform; nothing here resumes them.
        /// </summary>
        public static void DOPause(this Transform target)
        {
            TweenRunner.current?.tweens.RemoveAll(tween => tween.target == target);
        }

        /// <summary>
        /// Stops every tween of this material where it stands.
        /// </summary>
        public static void DOKill(this Material target)
        {
            TweenRunner.current?.tweens.RemoveAll(tween => tween.target == target);
        }

        static float Lerp(float from, float to, float share)
        {
            return from + (to - from) * share;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        internal static TweenRunner current;
        internal List<Tween> tweens = new List<Tween>();

        internal static Tween Add(object target, float duration, Action<float> apply)
        {
            if (current == null || current.gameObject.destroyed)
            {
                current = new GameObject("DOTween").AddComponent<TweenRunner>();
            }
            Tween tween = new Tween { target = target, duration = duration, apply = apply };
            current.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToList())
            {
                if (tween.target is Transform transform && transform.gameObject.destroyed)
                {
                    tweens.Remove(tween);
                }
                else if (tweens.Contains(tween))
                {
                    tween.elapsed += Time.deltaTime;
                    tween.apply(Math.Min(tween.elapsed / tween.duration, 1));
                    if (tween.elapsed >= tween.duration - 0.0001f)
                    {
                        tweens.Remove(tween);
                        tween.onComplete?.Invoke();
                    }
                }
            }
        }
    }
}
