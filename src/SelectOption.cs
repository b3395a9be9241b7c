using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu option that shows normal, selected or disabled looks through its sprite, arrow and text
/// colour.
/// </summary>
public class SelectOption : MonoBehaviour
{
	public Image image;
	public Sprite normalImage;
	public Sprite selectImage;
	public Sprite disableImage;
	public Text buttonText;
	public GameObject arrow;

	private bool able = true;

	/// <summary>
	/// A disabled option always shows the disabled look, whatever select says; selected and
	/// disabled both use dark text, and normal uses light text.
	/// </summary>
	public void Select(bool select)
	{
		if (!able)
		{
			image.sprite          = disableImage;
			if (arrow)
			{
				arrow.SetActive(false);
			}
			buttonText.color      = new Color32(0x11, 0x11, 0x11, 0xFF);
		}
		else
		{
			if (select)
			{
				image.sprite          = selectImage;
				if (arrow)
				{
					arrow.SetActive(true);
				}
				buttonText.color      = new Color32(0x11, 0x11, 0x11, 0xFF);
			}
			else
			{
				image.sprite          = normalImage;
				if (arrow)
				{
					arrow.SetActive(false);
				}
				buttonText.color      = new Color32(0xF0, 0xF0, 0xF0, 0xFF);
			}
		}
	}

	/// <summary>
	/// Turning the option off also disables its Button and applies the disabled look at once.
	/// Turning it back on changes no visuals, so a later Select call must restore them.
	/// </summary>
	public void Enable(bool enable)
	{
		able                       = enable;
		GetComponent<Button>().enabled = able;
		if (!able)
		{
			image.sprite          = disableImage;
			if (arrow)
			{
				arrow.SetActive(false);
			}
			buttonText.color      = new Color32(0x11, 0x11, 0x11, 0xFF);

		}
	}
}
