// Stand-in for UnityEngine.Cursor and CursorMode (Unity engine): there is no pointer to draw, so SetCursor does nothing.
namespace UnityEngine
{
	public enum CursorMode
	{
		Auto = 0,
		ForceSoftware = 1
	}

	public sealed class Cursor
	{
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
		}
	}
}
