// Stand-in for UnityEngine.UI.Selectable and Button (Unity engine): a clickable UI element. The host presses a
// button by calling onClick.Invoke() when it is interactable (Unity's Button.Press).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		Image targetImage;

		public bool interactable { get; set; } = true;

		// Unity's target graphic: the Image on the same object unless another is set.
		public Image image
		{
			get => targetImage ?? GetComponent<Image>();
			set => targetImage = value;
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}
