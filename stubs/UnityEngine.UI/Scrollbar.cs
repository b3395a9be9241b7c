// Stand-in for UnityEngine.UI.Scrollbar (Unity engine): a bar whose value runs from 0 to 1.
namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		float current;

		public float value
		{
			get => current;
			set => current = Mathf.Clamp01(value);
		}
	}
}
