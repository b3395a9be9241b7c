// Stand-in for UnityEngine.UI.ContentSizeFitter (Unity engine): fitted vertically to the preferred size, it sets
// its rect's height to the preferred height of the Text on the same object.
namespace UnityEngine.UI
{
	public class ContentSizeFitter : EventSystems.UIBehaviour
	{
		public virtual void SetLayoutVertical()
		{
			Text text = GetComponent<Text>();
			RectTransform rect = transform as RectTransform;
			if (text != null && rect != null)
			{
				rect.sizeDelta = new Vector2(rect.sizeDelta.x, text.preferredHeight);
			}
		}
	}
}
