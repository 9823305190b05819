// Stand-in for DOTween (DG.Tweening), which can't be had here: DOMove and DORotate move a transform
// toward a target over the frames that follow; SetSpeedBased makes the float a speed (units, or
// degrees, a second) instead of a duration in seconds.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : MonoBehaviour
    {
        internal Vector3 from, to;
        internal bool rotate, speedBased;
        internal float value, elapsed;

        public Tweener SetSpeedBased() { speedBased = true; return this; }

        void Update()
        {
            elapsed += Time.deltaTime;
            float total = Vector3.Distance(from, to);
            if (rotate) total = Quaternion.Angle(Quaternion.Euler(from), Quaternion.Euler(to));
            float duration = speedBased ? (value > 0 ? total / value : 0) : value;
            float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
            if (rotate) transform.rotation = Quaternion.Euler(from) * Slerp(Quaternion.Inverse(Quaternion.Euler(from)) * Quaternion.Euler(to), t);
            else transform.position = Vector3.Lerp(from, to, t);
            if (t >= 1) Destroy(this);
        }

        // The part t of a turn.
        static Quaternion Slerp(Quaternion q, float t)
        {
            if (q.w < 0) q = new Quaternion(-q.x, -q.y, -q.z, -q.w);
            float angle = 2 * Mathf.Acos(Mathf.Clamp(q.w, -1, 1)) * Mathf.Rad2Deg;
            var axis = new Vector3(q.x, q.y, q.z);
            return axis.magnitude < 1e-6f ? Quaternion.identity : Quaternion.AngleAxis(angle * t, axis);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Start(target, target.position, endValue, duration, false);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Start(target, target.eulerAngles, endValue, duration, true);
        }

        static Tweener Start(Transform target, Vector3 from, Vector3 to, float value, bool rotate)
        {
            var t = target.gameObject.AddComponent<Tweener>();
            t.from = from;
            t.to = to;
            t.value = value;
            t.rotate = rotate;
            return t;
        }
    }
}
