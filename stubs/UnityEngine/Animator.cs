// Stand-in for UnityEngine.Animator (Unity engine): no clips are played; Play records the state entered.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// The last state passed to Play (not a Unity member: the stand-in's record of it).
		public string currentStateName { get; private set; }

		public void Play(string stateName)
		{
			currentStateName = stateName;
		}
	}
}
