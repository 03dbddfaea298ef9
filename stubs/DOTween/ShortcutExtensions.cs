// Stand-in for DOTween's DG.Tweening shortcut extensions (DOScale, DOMove ... DOFade) on Transform and Text.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each tween starts from the current value and ends at endValue, linearly.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            // Moves linearly from the value read when the tween is made; DOTween eases with
            // OutQuad by default, and the other shortcuts here differ from it in the same way.
            return new Tweener(target, duration, t => target.localScale = Lerp(start, endValue, t));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return new Tweener(target, duration, t => target.localPosition = Lerp(start, endValue, t));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.y;
            return new Tweener(target, duration, t =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, start + (endValue - start) * t, p.z);
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tweener(target, duration, t => target.position = Lerp(start, endValue, t));
        }

        /// <summary>
        /// snapping rounds the value to whole numbers.
        /// </summary>
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping)
        {
            float start = target.position.y;
            return new Tweener(target, duration, t =>
            {
                Vector3 p = target.position;
                float y = start + (endValue - start) * t;
                target.position = new Vector3(p.x, snapping ? (float)System.Math.Round(y) : y, p.z);
            });
        }

        /// <summary>
        /// Swings the scale out by punch and back, ending at the start scale.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration)
        {
            Vector3 start = target.localScale;
            return new Tweener(target, duration, t =>
            {
                // Makes one swing out that fades back to the start scale, while DOTween's punch,
                // with its default vibrato, oscillates several times before it settles.
                float swing = t >= 1 ? 0 : (float)System.Math.Sin(t * System.Math.PI) * (1 - t);
                target.localScale = start + punch * swing;
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localEulerAngles;
            return new Tweener(target, duration, t => target.localEulerAngles = Lerp(start, endValue, t));
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            float start = target.alpha;
            return new Tweener(target, duration, t => target.alpha = start + (endValue - start) * t);
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }
    }
}
