/*
 * Midpoint helpers: each overload averages two vectors component by component, in 2D or 3D.
 */
using UnityEngine;

public static class MathUtil {
	static public Vector2 getCenterPoint(Vector2 val1, Vector2 val2) {
		return new Vector2((val1.x + val2.x) / 2, (val1.y + val2.y) / 2);
	}
	
	static public Vector3 getCenterPoint(Vector3 val1, Vector3 val2) {
		return new Vector3((val1.x + val2.x) / 2, (val1.y + val2.y) / 2, (val1.z + val2.z) / 2);
	}
};
