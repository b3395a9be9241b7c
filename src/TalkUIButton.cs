/*
 * Dialogue button built on BaseButton that swaps its sprite and text colour for the pressed and
 * disabled states and plays a short press animation on each click.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TalkUIButton : BaseButton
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
			image.sprite       = downImage;
		}
	}

	public override void PressUpDo()
	{
		base.PressUpDo();
		if (able)
		{
			image.sprite       = normalImage;
			buttonText.color = new Color32(0xF0, 0xF0, 0xF0, 0xFF);
		}
	}

	/// <summary>
	/// Sets the enabled or disabled look from the argument, whatever able was before.
	/// </summary>
	public override void Enable(bool curbuttonauto)
	{
		base.Enable(curbuttonauto);
		if (curbuttonauto)
		{
			image.sprite = normalImage;
			buttonText.color = new Color32(0xF0, 0xF0, 0xF0, 0xFF);
		}
		else
		{
			image.sprite = disableImage;
			buttonText.color = new Color32(0x11, 0x11, 0x11, 0xFF);
		}
	}

	/// <summary>
	/// Only when the button is able does a click run the base click and then show the pressed look
	/// for 0.2 seconds.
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
