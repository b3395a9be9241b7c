// Stand-in for UnityEngine.EventSystems.UIBehaviour (Unity engine): the base of the UI components and EventSystem.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
	}
}
