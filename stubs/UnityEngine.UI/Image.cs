// Stand-in for UnityEngine.UI.Image (Unity engine): a UI sprite with a fill amount.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get => fill;
			set => fill = Mathf.Clamp01(value);
		}

		// Blank sprites have no pixel size, so the rect keeps its size.
		public virtual void SetNativeSize()
		{
		}
	}
}
