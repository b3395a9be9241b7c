// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): answers whether the host has put the pointer over a UI object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		void OnEnable()
		{
			current = this;
		}

		void OnDisable()
		{
			if (current == this) current = null;
		}

		public bool IsPointerOverGameObject()
		{
			return Engine.pointerOver != null;
		}

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			if (Engine.pointerOver != null) raycastResults.Add(new RaycastResult { gameObject = Engine.pointerOver });
		}
	}
}
