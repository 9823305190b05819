using UnityEngine;

public static class VectorHelper {
    // The signed angle in degrees that turns `from` to `to` about `up`, both seen along `up`.
    public static float Angle(Vector3 from, Vector3 to, Vector3 up) {
        // Both vectors are flattened onto the plane normal to up, and the result lies in
        // -180..180. From x to z about y gives -90.
        Vector3 f = Vector3.Exclude(up, from), t = Vector3.Exclude(up, to);
        return Mathf.Atan2(Vector3.Dot(up.normalized, Vector3.Cross(f, t)), Vector3.Dot(f, t)) * Mathf.Rad2Deg;
    }

    // The part of q that turns about axis (the twist of its swing-twist decomposition).
    public static Quaternion AlignedComponent(this Quaternion q, Vector3 axis) {
        Vector3 a = axis.normalized;
        float d = q.x * a.x + q.y * a.y + q.z * a.z;
        float n = Mathf.Sqrt(d * d + q.w * q.w);
        // A turn with no part about axis, such as a half turn about a perpendicular, leaves d and
        // w near 0; identity avoids dividing by that.
        if (n < 1e-6f)
            return Quaternion.identity;
        // Dividing by n gives a unit quaternion.
        return new Quaternion(a.x * d / n, a.y * d / n, a.z * d / n, q.w / n);
    }
}
