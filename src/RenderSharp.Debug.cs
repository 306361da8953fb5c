/*
 * Static logging calls under the RenderSharp namespace, each handing its message, and any context
 * object, straight to Unity's log at the same level.
 */
namespace RenderSharp
{
	/// <summary>The project's logging wrapper: passes each message to Unity's log.</summary>
	public static class Debug
	{
		/// <summary>
		/// Inside a class named Debug, a bare Debug would mean this class, so Unity's is fully
		/// qualified.
		/// </summary>
		public static void Log(object message) { UnityEngine.Debug.Log(message); }
		public static void LogWarning(object message) { UnityEngine.Debug.LogWarning(message); }
		public static void LogWarning(object message, UnityEngine.Object context) { UnityEngine.Debug.LogWarning(message, context); }
		public static void LogError(object message) { UnityEngine.Debug.LogError(message); }
		public static void LogError(object message, UnityEngine.Object context) { UnityEngine.Debug.LogError(message, context); }
	}
}
