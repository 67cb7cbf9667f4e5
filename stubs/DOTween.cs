// Stand-in for DOTween (DG.Tweening), the tween library: each tween moves its value over its duration, frame by frame,
// driven by a persistent updater object as DOTween's is, and drops itself when its target is destroyed.
// Only the shortcuts and settings that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Any ease other than OutQuad runs linearly here, so Flash moves evenly, unlike DOTween's
    /// flashing curve.
    /// </summary>
    public enum Ease { OutQuad, Flash }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal Action<float> apply;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>-1 loops for ever.</summary>
        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        /// <summary>Moves on by dt; false once the tween is complete.</summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            int loop = (int)(elapsed / duration);
            bool complete = loops >= 0 && loop >= loops;
            float t = complete ? 1 : elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && (complete ? loops - 1 : loop) % 2 == 1)
            {
                t = 1 - t;
            }
            apply(ease == Ease.OutQuad ? 1 - (1 - t) * (1 - t) : t);
            return !complete;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent updater;

        public static void KillAll() => tweens.Clear();

        internal static Tween To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (!updater)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (!t.target || !t.Advance(dt))
                {
                    tweens.Remove(t);
                }
            }
        }
    }

    /// <summary>The persistent object whose Update moves every tween.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update() => DOTween.Update(Time.deltaTime);
    }

    public static class ShortcutExtensions
    {
        public static void DOKill(this Component target) => DOTween.tweens.RemoveAll(t => ReferenceEquals(t.target, target));

        public static Tween DOFieldOfView(this Camera target, float endValue, float duration)
        {
            float start = target.fieldOfView;
            return DOTween.To(target, duration, t => target.fieldOfView = start + (endValue - start) * t);
        }

        /// <summary>
        /// snapping is ignored here; in DOTween, true rounds the value to whole numbers.
        /// </summary>
        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.localPosition.y;
            return DOTween.To(target, duration, t => target.localPosition.y = start + (endValue - start) * t);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = target.rotation, end = Quaternion.Euler(endValue.x, endValue.y, endValue.z);
            return DOTween.To(target, duration, t => target.rotation = Quaternion.Slerp(start, end, t));
        }

        /// <summary>The scale shakes about its start, fading out as the tween ends.</summary>
        public static Tween DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            Vector3 start = target.localScale;
            return DOTween.To(target, duration, t => target.localScale = start + new Vector3(1, 1, 1) * (UnityEngine.Random.Range(-strength, strength) * (1 - t)));
        }

        public static Tween DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector2 start = target.anchoredPosition;
            return DOTween.To(target, duration, t => target.anchoredPosition = new Vector2(
                start.x + (endValue.x - start.x) * t,
                start.y + (endValue.y - start.y) * t + jumpPower * MathF.Abs(MathF.Sin(t * numJumps * MathF.PI))));
        }

        public static Tween DOFade(this Text target, float endValue, float duration)
        {
            float start = target.color.a;
            return DOTween.To(target, duration, t => target.color.a = start + (endValue - start) * t);
        }
    }
}
