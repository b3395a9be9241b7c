// Stand-in for UnityEngine.UI.Scrollbar (Unity engine): a bar whose value runs from 0 to 1; a change of value calls
// onValueChanged, whether a drag or the code sets it.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float>
		{
		}

		float current;

		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

		public float value
		{
			get => current;
			set
			{
				float input = Mathf.Clamp01(value);
				if (current == input) return;
				current = input;
				onValueChanged.Invoke(current);
			}
		}
	}
}
