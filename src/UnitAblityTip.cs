/*
 * Fills a tip for one of a unit's abilities, chosen by index, with its name, a type line and
 * either an energy line plus description or a description alone. Panel height depends on which of
 * the three layouts applies.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitAblityTip : BaseHoveTip
{
    public Text nameText;
    public Text typeText;
    public Text infoText;
    public Text energyText;
    public Text info2Text;
    public RectTransform back;
    Canvas canvas;


    public override void Show(Unit unit, int count, int dir)
    {
        // The index comes from HoverTipController and must be in range for Ablitys.
        UnitAbility u = unit.Ablitys[count];

        nameText.text = LanguageCollect.Instance.GetMenuName(u.name);
        //anchors
        switch (dir)
        {
            case 0:
                //LeftDown
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0f, 0.5f);
                back.pivot = new Vector2(0, 0);
                break;
            case 1:
                //Right
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, 0.5f);
                back.pivot = new Vector2(1, 0);
                break;
            case 2:
                //Down
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 1f);
                back.pivot = new Vector2(0.5f, 0);
                break;
            case 3:
                //Up
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0f, 1f);
                back.pivot = new Vector2(0.5f, 1);
                break;
        }

        // Active abilities and passive ones differ only in the second key of the type line, 2393
        // versus 2392.
        if (u.isAct)
        {
            // With a positive energy cost the description moves to info2Text below the energy line
            // and the panel grows from 155 to 170. Otherwise infoText holds it.
            if (u.energy > 0)
            {
                typeText.text = LanguageCollect.Instance.GetMenuName(2389) +
                    LanguageCollect.Instance.GetMenuName(2393);
                energyText.text = LanguageCollect.Instance.GetMenuName(2391) + u.energy;
                info2Text.text = LanguageCollect.Instance.GetMenuName(2390) +
                    LanguageCollect.Instance.GetMenuName(u.info);
                infoText.text = "";
                back.sizeDelta = new Vector2(160, 170);
            }
            else
            {
                typeText.text = LanguageCollect.Instance.GetMenuName(2389) +
                    LanguageCollect.Instance.GetMenuName(2393);
                energyText.text = "";
                infoText.text = LanguageCollect.Instance.GetMenuName(2390) +
                    LanguageCollect.Instance.GetMenuName(u.info);
                info2Text.text = "";
                back.sizeDelta = new Vector2(160, 155);
            }
        }
        else
        {
            // Unused text fields are set to empty strings rather than hidden, so they take no
            // visible space but stay in the layout.
            typeText.text = LanguageCollect.Instance.GetMenuName(2389) +
                    LanguageCollect.Instance.GetMenuName(2392);
            energyText.text = "";
            infoText.text = LanguageCollect.Instance.GetMenuName(2390) +
                    LanguageCollect.Instance.GetMenuName(u.info);
            info2Text.text = "";
            back.sizeDelta = new Vector2(160, 155);
        }


        //设置遮罩
        if (!canvas)
        {
            // Added after the panel is sized, unlike most tips, which makes no difference since
            // nothing between depends on it.
            canvas = this.gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 1;
        }

        //设置位置
        back.anchoredPosition = new Vector2(0, 0);

    }
}
