/*
 * Main-menu button built on BaseButton, using the inherited able flag. Pressing shows the down
 * sprite with dark text and no outline, hovering slides it left, and a click plays a short press
 * animation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartMainButton : BaseButton
{
	public Image  image;
	public Sprite normalImage;
	public Sprite downImage;
	public Sprite disableImage;

	public Text buttonText;

	/// <summary>
	/// A long press keeps the pressed look shown.
	/// </summary>
	public override void LongPressDo()
	{
		base.LongPressDo();
		PressDownDo();
	}

	public override void PressDownDo()
	{
		base.PressDownDo();
		if (able)
		{
			buttonText.color = new Color32(0x11, 0x11, 0x11, 0xFF);
			buttonText.GetComponent<ToJOutline>().enabled = false;
			image.sprite       = downImage;
		}
	}

	public override void PressUpDo()
	{
		base.PressUpDo();
		if (able)
		{
			buttonText.color = new Color32(0xF0, 0xF0, 0xF0, 0xFF);
			buttonText.GetComponent<ToJOutline>().enabled = true;
			image.sprite       = normalImage;
		}
	}

	/// <summary>
	/// Leaving puts x back at -110 and entering moves it to -135, so the two must pair up; only y
	/// is kept.
	/// </summary>
	public override void ExitDo()
	{
		base.ExitDo();
		if (able)
		{
			Vector3 temp = GetComponent<RectTransform>().anchoredPosition;
			GetComponent<RectTransform>().anchoredPosition = new Vector3(-110, temp.y, temp.z);
		}
	}

	public override void EnterDo()
	{
		base.EnterDo();
		if (able)
		{
			Vector3 temp = GetComponent<RectTransform>().anchoredPosition;
			GetComponent<RectTransform>().anchoredPosition = new Vector3(-135, temp.y, temp.z);
		}
	}

	/// <summary>
	/// Unlike the press handlers, this one sets the look from data even when the button is not
	/// able.
	/// </summary>
	public override void Enable(bool data)
	{
		base.Enable(data);
		if (data)
		{
			image.sprite = normalImage;

			buttonText.color = new Color32(0xF0, 0xF0, 0xF0, 0xFF);
			buttonText.GetComponent<ToJOutline>().enabled = true;
		}
		else
		{
			image.sprite = disableImage;

			buttonText.color = new Color32(0x11, 0x11, 0x11, 0xFF);
			buttonText.GetComponent<ToJOutline>().enabled = false;
		}
	}

	/// <summary>
	/// A click does nothing while the button is not able; otherwise the base click runs first, then
	/// the pressed look shows for 0.2 seconds.
	/// </summary>
	public override void Click()
	{
		if (able)
		{
			base.Click();
			StartCoroutine(ClickShow());
		}
	}

	private IEnumerator ClickShow()
	{
		PressDownDo();
		yield return new WaitForSeconds(0.2f);
		PressUpDo();
	}
}
