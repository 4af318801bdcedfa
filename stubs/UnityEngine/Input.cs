// Stand-in for the Unity engine's Input: mouse button 0 and touches, as the host sets them.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		static bool pressed, downPending, upPending, down, up;
		internal static Vector2[] touches = new Vector2[0];

		internal static void setPointer(Vector3 pos, bool press)
		{
			mousePosition = pos;
			if (press == pressed) return;
			pressed = press;
			if (press) downPending = true; else upPending = true;
		}
		internal static void beginFrame() { down = downPending; up = upPending; downPending = upPending = false; }
		internal static void endFrame() { down = up = false; }
		internal static void reset() { mousePosition = Vector3.zero; pressed = downPending = upPending = down = up = false; touches = new Vector2[0]; }

		/// <summary>
		/// Only button 0 exists in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && pressed;
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => new Touch { position = touches[index] };
	}
}
