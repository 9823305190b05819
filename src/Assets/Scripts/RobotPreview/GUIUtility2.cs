using UnityEngine;

public static class GUIUtility2 {
	// A screen point (y up) as a GUI point (y down).
	public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) {
		// For example, y 100 on a 600 high screen becomes 500.
		return new Vector2(screenPoint.x, Screen.height - screenPoint.y);
	}
}
