// Stand-in for UnityEngine.AudioClip (Unity engine): a sound asset known by its name; Resources makes blank ones.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
	}
}
