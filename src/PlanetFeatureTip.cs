/*
 * Fills a hover tip with the localized description of a planet feature looked up by id. It sizes
 * the back panel to that text and places it beside the hovered element according to the placement
 * code from HoverTipController.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetFeatureTip : BaseHoveTip
{
    public Text descText;
    public RectTransform back;
    Canvas canvas;

    public override void Show(int id , int dir)
    {
        PlanetFeature c = Informations.Instance.GetPlanetFeature(id);

        descText.text = LanguageCollect.Instance.GetMenuName(c.info);

        // Forces the fitter to size the text now, rather than at the next layout pass, before its
        // height is used for the panel.
        descText.GetComponent<ContentSizeFitter>().SetLayoutVertical();

        //设置遮罩
        if (!canvas)
        {
            // A nested canvas with override sorting draws the tip by its own order 1 instead of by
            // hierarchy position. The cached field stops a second Canvas from being added.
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
        // Worked size: preferredHeight 60 gives a 180 by 90 panel. This overrides the size that
        // SetInsetAndSizeFromParentEdge set above.
        back.sizeDelta = new Vector2(180, descText.preferredHeight + 30);


        //设置位置
        back.anchoredPosition = new Vector2(0, 0);

    }
}
