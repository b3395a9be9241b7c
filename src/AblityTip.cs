/*
 * Fills and positions the hover tip for one unit ability looked up by id: its name, a type line,
 * an optional energy cost and the description. After filling the text, it anchors the background
 * to one side of its parent and sizes it to fit the layout it chose.
 */
using UnityEngine;
using UnityEngine.UI;

public class AblityTip : BaseHoveTip
{
	public Text nameText;
	public Text typeText;
	public Text infoText;
	public Text energyText;
	public Text info2Text;

	public RectTransform back;

	private Canvas canvas;

	public override void Show(int id, int dir)
	{
		UnitAbility ability = Informations.Instance.GetUnitAbility(id);
		
		nameText.text    = LanguageCollect.Instance.GetMenuName(ability.name);
		// dir picks the parent edge the tip hangs from, and the pivot sets which corner or edge
		// centre lands on that anchor once anchoredPosition is zeroed at the end; any other dir
		// keeps the previous placement.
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
		// Active abilities get one type suffix and passive ones another; only active abilities can
		// show a cost line.
		if (ability.isAct)
		{
			// A positive energy moves the description into info2Text and clears infoText so the
			// cost line fits; for example, energy 5 gives menu text 2391 followed by "5" and a
			// 170-high box instead of 155.
			if (ability.energy > 0)
			{
				typeText.text   = LanguageCollect.Instance.GetMenuName(2389) + LanguageCollect.Instance.GetMenuName(2393);
				energyText.text = LanguageCollect.Instance.GetMenuName(2391) + ability.energy;
				info2Text.text    = LanguageCollect.Instance.GetMenuName(2390) + LanguageCollect.Instance.GetMenuName(ability.info);
				infoText.text  = "";
				back.sizeDelta  = new Vector2(160, 170);
			}
			else
			{
				typeText.text   = LanguageCollect.Instance.GetMenuName(2389) + LanguageCollect.Instance.GetMenuName(2393);
				energyText.text = "";
				infoText.text    = LanguageCollect.Instance.GetMenuName(2390) + LanguageCollect.Instance.GetMenuName(ability.info);
				info2Text.text  = "";
				back.sizeDelta  = new Vector2(160, 155);
			}
		}
		else
		{
			typeText.text   = LanguageCollect.Instance.GetMenuName(2389) + LanguageCollect.Instance.GetMenuName(2392);
			energyText.text = "";
			infoText.text    = LanguageCollect.Instance.GetMenuName(2390) + LanguageCollect.Instance.GetMenuName(ability.info);
			info2Text.text  = "";
			back.sizeDelta  = new Vector2(160, 155);
		}

		// The Canvas is added once and then cached, so the tip sorts at order 1 on its own instead
		// of with its parent canvas.
		if (!canvas)
		{
			canvas = gameObject.AddComponent<Canvas>();
			canvas.overrideSorting = true;
			canvas.sortingOrder = 1;
		}
		back.anchoredPosition = new Vector2(0, 0);
	}
}
