/*
 * Static wrapper named Debug in the global namespace, so unqualified Debug calls in
 * global-namespace files resolve here rather than to UnityEngine.Debug. Each method forwards to
 * the Unity method of the same name only while GameSettings.DEBUG_LOG is true, and otherwise does
 * nothing.
 */
using System;
using UnityEngine;


public static class Debug
{
	// Break
	public static void Break() {
		if (GameSettings.DEBUG_LOG) {
			// Pauses the editor only when logging is on; with DEBUG_LOG false, execution carries
			// on without stopping.
			UnityEngine.Debug.Break();
		}
	}

	// Log
	public static void Log(object message) {
		if (GameSettings.DEBUG_LOG) {
			UnityEngine.Debug.Log(message);
		}
	}
	
	public static void Log(object message, UnityEngine.Object context) {
		if (GameSettings.DEBUG_LOG) {
			UnityEngine.Debug.Log(message, context);
		}
	}
	
	// LogError
	public static void LogError(object message) {
		if (GameSettings.DEBUG_LOG) {
			UnityEngine.Debug.LogError(message);
		}
	}
	
	public static void LogError(object message, UnityEngine.Object context) {
		if (GameSettings.DEBUG_LOG) {
			UnityEngine.Debug.LogError(message, context);
		}
	}
	
	// LogWarning
	public static void LogWarning(object message) {
		if (GameSettings.DEBUG_LOG) {
			UnityEngine.Debug.LogWarning(message);
		}
	}
	
	public static void LogWarning(object message, UnityEngine.Object context) {
		if (GameSettings.DEBUG_LOG) {
			UnityEngine.Debug.LogWarning(message, context);
		}
	}
	
	// DrawLine
	public static void DrawLine(Vector3 start, Vector3 end, Color color) {
		if (GameSettings.DEBUG_LOG) {
			UnityEngine.Debug.DrawLine(start, end, color);
		}
	}
}
