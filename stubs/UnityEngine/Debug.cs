// Stand-in for Unity's Debug: log lines go to Engine.Output; Break does nothing (there is no editor).
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Output(message == null ? "Null" : message.ToString());
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogWarning(object message)
		{
			Engine.Output("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Engine.Output("Error: " + message);
		}

		public static void LogError(object message, Object context)
		{
			Engine.Output("Error: " + message);
		}

		public static void Break()
		{
		}
	}
}
