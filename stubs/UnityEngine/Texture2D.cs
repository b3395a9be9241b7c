// Stand-in for UnityEngine.Texture and Texture2D (Unity engine): image assets known by their names.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
	}
}
