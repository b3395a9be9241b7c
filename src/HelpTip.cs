/*
 * Shows free help text in a hover tip that widens for long text and grows in height to fit, then
 * anchors it to a parent edge chosen by dir.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpTip : BaseHoveTip
{
	public Text           descText;
	public RectTransform back;

	private Canvas canvas;

	public override void Show(string helpText, int dir)
	{
		descText.text = helpText;
		char[] ss = helpText.ToCharArray();
		// Texts longer than 200 characters get a 288-wide text area instead of 168; the background
		// below follows, staying 32 wider in each case.
		if (helpText.Length > 200)
		{
			descText.rectTransform.sizeDelta = new Vector2(288, 29);
		}
		else
		{
			descText.rectTransform.sizeDelta = new Vector2(168, 29);
		}
		// Applies the vertical fit right away instead of waiting for the next layout pass.
		descText.GetComponent<ContentSizeFitter>().SetLayoutVertical();
		if (!canvas)
		{
			canvas                 = gameObject.AddComponent<Canvas>();
			canvas.overrideSorting = true;
			canvas.sortingOrder    = 1;
		}

		switch (dir)
		{
			case 0:
				back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right,0,0.5f);
				back.pivot = new Vector2(0, 0);
				break;
			case 1:
				back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left,0,0.5f);
				back.pivot = new Vector2(1, 0);
				break;
			case 2:
				back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom,0,1);
				back.pivot = new Vector2(0.5f, 0);
				break;
			case 3:
				back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top,0,1);
				back.pivot = new Vector2(0.5f, 1);
				break;
		}
		// The background is 30 taller than the text's preferred height, so a preferred height of
		// 58 gives 88.
		if (helpText.Length > 200)
		{
			back.sizeDelta = new Vector2(320, descText.preferredHeight + 30);
		}
		else
		{
			back.sizeDelta = new Vector2(200, descText.preferredHeight + 30);
		}

		back.anchoredPosition = new Vector2(0, 0);
	}

	/// <summary>
	/// Adds up the advance width of every character at the text's font size and style; the
	/// characters are requested into the font texture first so GetCharacterInfo can find them.
	/// </summary>
	private int CalculateLengthOfText(string message,Text tex)
	{
		int totalLength = 0;

		Font myFont = tex.font;

		myFont.RequestCharactersInTexture(message,tex.fontSize,tex.fontStyle);
		CharacterInfo characterInfo = new CharacterInfo();

		foreach(char letter in message.ToCharArray()) {
			myFont.GetCharacterInfo(letter,out characterInfo, tex.fontSize);
			totalLength += characterInfo.advance;
		}
		return totalLength;
	}
}
