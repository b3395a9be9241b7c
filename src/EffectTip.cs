/*
 * Fills the hover tip for a unit effect with its description and an optional remaining-count line,
 * then anchors and sizes the background the same way the other tips do.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectTip : BaseHoveTip
{
	public Text infoText;
	public Text timeText;

	public RectTransform back;

	private Canvas canvas;
	
	public override void Show(int id, int count, int dir)
	{
		UnitEffect effect = Informations.Instance.GetUnitEffect(id);

		infoText.text    = LanguageCollect.Instance.GetMenuName(2395) + LanguageCollect.Instance.GetMenuName(effect.info);
			
		// A count of 0 or above 3 leaves the time line empty; a count of 1 uses suffix 2398's
		// sibling 2397, and a count of 2 gives menu text 2396, then "2", then menu text 2398.
		if (count == 0 || count > 3)
		{
			timeText.text  = "";
		}
		else if(count == 1)
		{
			timeText.text = LanguageCollect.Instance.GetMenuName(2396) + count + LanguageCollect.Instance.GetMenuName(2397);
		}
		else {
			timeText.text = LanguageCollect.Instance.GetMenuName(2396) + count + LanguageCollect.Instance.GetMenuName(2398);
		}
			
		if (!canvas)
		{
			canvas = gameObject.AddComponent<Canvas>();
			canvas.overrideSorting = true;
			canvas.sortingOrder = 1;
		}
		// The switch only picks the edge and pivot, because the size and offset it writes are
		// replaced by the fixed 160 by 100 size and zero position below.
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
		back.sizeDelta       = new Vector2(160, 100);
		back.anchoredPosition = new Vector2(0, 0);
	}
}
