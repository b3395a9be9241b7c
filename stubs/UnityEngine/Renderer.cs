// Stand-in for UnityEngine.Renderer and SpriteRenderer (Unity engine): what a 2-D object draws and how.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material ownMaterial;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		// As in Unity, reading gives the renderer's own material, made on first use.
		public Material material
		{
			get => ownMaterial ??= new Material { name = "Default (Instance)" };
			set => ownMaterial = value;
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
}
