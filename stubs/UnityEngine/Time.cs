// Stand-in for UnityEngine.Time (Unity engine): simulated time, advanced by a fixed step each frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.time;

		public static float deltaTime => Engine.Step;
	}
}
