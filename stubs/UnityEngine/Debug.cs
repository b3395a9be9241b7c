// Stand-in for UnityEngine.Debug (Unity engine): messages go to the Engine's log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Log(message == null ? "Null" : message.ToString());
		}

		// One line and the first stack frame, as for an exception in a message or coroutine.
		public static void LogException(Exception exception)
		{
			Engine.Report(exception);
		}
	}
}
