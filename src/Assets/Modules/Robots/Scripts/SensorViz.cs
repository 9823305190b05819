using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Draws what the sensors see.
public class SensorViz {
    // Each line is a run of points; Debug.DrawLine has no width, so width is not drawn.
    public void DrawLines(IEnumerable<IEnumerable<Vector3>> lines, Color color, float width) {
        foreach (var line in lines) {
            var points = line.ToList();
            for (int i = 1; i < points.Count; i++)
                Debug.DrawLine(points[i - 1], points[i], color);
        }
    }
}
