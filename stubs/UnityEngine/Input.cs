// Stand-in for UnityEngine.Input and KeyCode (Unity engine): buttons and keys the host sets for one frame; axes stay at rest.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		D = 100,
		E = 101,
		Q = 113,
		S = 115,
		W = 119,
		Keypad1 = 257,
		Keypad2 = 258,
		Keypad3 = 259,
		Keypad4 = 260,
		Keypad5 = 261,
		Keypad6 = 262,
		Keypad7 = 263,
		Keypad8 = 264,
		Keypad9 = 265,
		PageUp = 280,
		PageDown = 281
	}

	public static class Input
	{
		// This frame's mouse buttons (0 left, 1 right, 2 middle) and key.
		internal static readonly bool[] buttonDown = new bool[3], buttonUp = new bool[3], buttonHeld = new bool[3];
		internal static bool keyDown, keyUp;
		internal static KeyCode key;

		public static Vector3 mousePosition { get; internal set; } = Centre;

		internal static Vector3 Centre => new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

		/// <summary>
		/// Unlike Unity, where anyKey stays true while a key is held down, a key counts here only
		/// in the frame that sets keyDown.
		/// </summary>
		public static bool anyKey => keyDown || buttonHeld[0] || buttonHeld[1] || buttonHeld[2];

		public static bool anyKeyDown => keyDown || buttonDown[0] || buttonDown[1] || buttonDown[2];

		public static bool GetKeyDown(KeyCode key)
		{
			return keyDown && Input.key == key;
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keyUp && Input.key == key;
		}

		public static bool GetMouseButton(int button)
		{
			return buttonHeld[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttonDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return buttonUp[button];
		}

		/// <summary>
		/// Every axis reads 0 here, even for a name the project does not define, where Unity
		/// throws.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			return 0;
		}

		public static float GetAxisRaw(string axisName)
		{
			return 0;
		}

		internal static void Clear()
		{
			for (int i = 0; i < 3; i++)
			{
				buttonDown[i] = buttonUp[i] = buttonHeld[i] = false;
			}
			keyDown = keyUp = false;
		}
	}
}
