// Stand-in for UnityEngine.Screen and Resolution (Unity engine): a fixed list of display modes and the current window size.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }

		public override string ToString() => width + " x " + height;
	}

	public sealed class Screen
	{
		// The modes a common monitor offers, smallest first as Unity lists them.
		static readonly Resolution[] modes =
		{
			new Resolution { width = 1280, height = 720 },
			new Resolution { width = 1366, height = 768 },
			new Resolution { width = 1600, height = 900 },
			new Resolution { width = 1920, height = 1080 },
		};

		static int currentWidth = 1920;
		static int currentHeight = 1080;

		public static int width => currentWidth;
		public static int height => currentHeight;
		public static bool fullScreen { get; set; } = true;

		// The desktop's mode.
		public static Resolution currentResolution => modes[modes.Length - 1];

		public static Resolution[] resolutions => (Resolution[])modes.Clone();

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			currentWidth = width;
			currentHeight = height;
			fullScreen = fullscreen;
		}
	}
}
