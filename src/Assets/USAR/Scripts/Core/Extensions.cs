using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Extensions {
    // Every transform of that name under t, t included.
    public static IEnumerable<Transform> FindAllInChildren(this Transform t, string name) {
        // Passing true keeps inactive transforms in the search; names compare exactly, case
        // included.
        return t.GetComponentsInChildren<Transform>(true).Where(c => c.name == name);
    }

    // The components of type T (a class or an interface) on g and all its descendents, inactive ones included.
    public static IEnumerable<T> FindComponentsInDescendents<T>(this GameObject g) {
        return g.GetComponentsInChildren<T>(true);
    }

    public static IEnumerable<T> FindComponentsInDescendents<T>(this Component c) {
        return c.gameObject.FindComponentsInDescendents<T>();
    }

    public static T FindComponentInDescendents<T>(this Component c) {
        return c.FindComponentsInDescendents<T>().FirstOrDefault();
    }

    // World bounds of the enabled colliders under g.
    public static Bounds CalculateBounds(this GameObject g) {
        var colliders = g.FindComponentsInDescendents<Collider>().Where(c => c.enabled).ToList();
        // With no enabled collider, the result is a zero-size box at g's own position.
        if (!colliders.Any())
            return new Bounds(g.transform.position, Vector3.zero);
        // Starting from the first collider's box, not a default Bounds, keeps the world origin out
        // of the result.
        Bounds bounds = colliders[0].bounds;
        foreach (var c in colliders)
            bounds.Encapsulate(c.bounds);
        return bounds;
    }

    /// <summary>
    /// Index of the largest value. Ties keep the earliest index, and an empty array gives 0.
    /// </summary>
    public static int MaxIndex(this float[] values) {
        int best = 0;
        for (int i = 1; i < values.Length; i++)
            if (values[i] > values[best])
                best = i;
        return best;
    }

    // Moves each element n places toward the start; the emptied end is left empty.
    public static void ShiftLeft<T>(this T[] values, int n) {
        // n must lie in 0..Length or Array.Copy throws; the overlapping copy is handled. [1,2,3,4]
        // shifted by 1 gives [2,3,4,0].
        Array.Copy(values, n, values, 0, values.Length - n);
        Array.Clear(values, values.Length - n, n);
    }

    // Moves each element n places toward the end; the emptied start is left empty.
    public static void ShiftRight<T>(this T[] values, int n) {
        // Same range for n. [1,2,3,4] shifted by 1 gives [0,1,2,3], with default(T) filling the
        // start.
        Array.Copy(values, 0, values, n, values.Length - n);
        Array.Clear(values, 0, n);
    }
}
