// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (Unity engine): a drawn UI element's colour and material.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		static Material defaultGraphicMaterial;
		Material ownMaterial;

		public virtual Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;

		// With no material set, Unity's shared default UI material.
		public virtual Material material
		{
			get => ownMaterial ?? (defaultGraphicMaterial ??= new Material { name = "Default UI Material" });
			set => ownMaterial = value;
		}

		public RectTransform rectTransform => transform as RectTransform;

		public virtual void SetMaterialDirty()
		{
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}
}
