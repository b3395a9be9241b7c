// Stand-in for UnityEngine.Camera (Unity engine): an orthographic 2-D camera whose position is the screen's centre
// and whose orthographicSize is half the screen's height in world units.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.Objects)
				{
					if (g.destroyed || !g.CompareTag("MainCamera") || !g.activeInHierarchy) continue;
					foreach (Camera c in g.GetComponents<Camera>())
					{
						if (c.enabled) return c;
					}
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x - Screen.width / 2f) * unit, centre.y + (position.y - Screen.height / 2f) * unit, 0);
		}
	}
}
