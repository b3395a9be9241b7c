// Stand-in for UnityEngine.MonoBehaviour (Unity engine): base of the game's scripts; its messages (Awake, Start, Update...) are found by name.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}
	}
}
