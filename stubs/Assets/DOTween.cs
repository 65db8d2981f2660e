// Stand-in for DOTween (DG.Tweening): DOScale really tweens localScale over the duration in scaled game time,
// run by a small component on the target's object that removes itself when done.
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, OutQuad, OutBack }

    public class Tweener : MonoBehaviour
    {
        internal Vector3 from, to;
        internal float duration, elapsed;
        Ease ease = Ease.OutQuad; // DOTween's default ease

        // Jumps to the given end value and tweens back to the value the target had.
        public Tweener From()
        {
            (from, to) = (to, from);
            transform.localScale = from;
            return this;
        }

        public Tweener SetEase(Ease e) { ease = e == Ease.Unset ? Ease.OutQuad : e; return this; }

        float Eval(float k) => ease == Ease.OutBack
            ? 1 + 2.70158f * (k - 1) * (k - 1) * (k - 1) + 1.70158f * (k - 1) * (k - 1)
            : 1 - (1 - k) * (1 - k); // OutQuad

        void Update()
        {
            elapsed += Time.deltaTime;
            float k = duration > 0 ? Mathf.Min(elapsed / duration, 1f) : 1f;
            float e = Eval(k);
            transform.localScale = from + (to - from) * e;
            if (k >= 1f) Destroy(this);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Tweener t = target.gameObject.AddComponent<Tweener>();
            t.from = target.localScale;
            t.to = endValue;
            t.duration = duration;
            return t;
        }
    }
}
