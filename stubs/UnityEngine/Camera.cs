// Stand-in for UnityEngine.Camera (Unity engine): an orthographic 2-D camera. The host gives the mouse position
// in world units, so ScreenToWorldPoint hands it back as a world point on the z = 0 plane.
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

		public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, 0);
	}
}
