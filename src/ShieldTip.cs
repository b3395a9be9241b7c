/*
 * Fills a hover tip for a shield id, read through Informations.GetUnitWeapon, with its localized
 * name, an energy line and a description. It then places a fixed-size back panel by the placement
 * code.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShieldTip : BaseHoveTip
{
    public Text nameText;
    public Text energyText;
    public Text infoText;
    public RectTransform back;
    Canvas canvas;

    public override void Show(int id,int dir)
    {
        UnitWeapon b = Informations.Instance.GetUnitWeapon(id);

        nameText.text = LanguageCollect.Instance.GetMenuName(b.name);
        // A localized label from a fixed key, followed by the raw energy number.
        energyText.text = LanguageCollect.Instance.GetMenuName(2407) + b.energy;
        // The description key is the id plus 2378, so id 3 reads key 2381.
        infoText.text = LanguageCollect.Instance.GetMenuName(2419) +
            LanguageCollect.Instance.GetMenuName(id + 2378);

        //设置遮罩
        if (!canvas)
        {
            canvas = this.gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 1;
        }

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
        // Fixed at 160 by 155 whatever the text length, unlike the description tips that measure
        // their text.
        back.sizeDelta = new Vector2(160,155);

        //设置位置
        back.anchoredPosition = new Vector2(0, 0);

    }
}
