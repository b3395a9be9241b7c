// Stand-in for UnityEngine.Sprite (Unity engine): an image asset known by its name; Resources makes blank ones.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
	}
}
