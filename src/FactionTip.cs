using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a faction's localized name in a fixed 160 by 40 hover tip, anchored to a parent edge
/// chosen by dir.
/// </summary>
public class FactionTip : BaseHoveTip
{
	public Text descText;

	public RectTransform back;

	private Canvas canvas;
	
	public override void Show(int id, int dir)
	{
		Faction info = Informations.Instance.GetFaction(id);
		descText.text        = LanguageCollect.Instance.GetMenuName(info.name);
		
		// Adds the sorting Canvas only once, so the tip draws at order 1 regardless of its parent
		// canvas.
		if (!canvas)
		{
			canvas = gameObject.AddComponent<Canvas>();
			canvas.overrideSorting = true;
			canvas.sortingOrder = 1;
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
		back.sizeDelta       = new Vector2(160, 40);
		back.anchoredPosition = new Vector2(0, 0);
	}
}
