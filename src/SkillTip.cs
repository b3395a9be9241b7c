/*
 * Shows the localized description of a commander skill looked up by id, in a back panel 180 wide
 * and as tall as the text plus 30. The panel is placed beside the hovered element by the placement
 * code.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillTip : BaseHoveTip
{
    public Text descText;
    public RectTransform back;
    Canvas canvas;

    public override void Show(int id , int dir)
    {
        CommanderSkill t = Informations.Instance.GetCommanderSkill(id);

        descText.text = LanguageCollect.Instance.GetMenuName(t.info);

        // The text must be laid out before preferredHeight is read for the panel height.
        descText.GetComponent<ContentSizeFitter>().SetLayoutVertical();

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
            // Code 0 only changes the horizontal anchors, putting the panel's left edge on the
            // parent's right edge. The vertical anchors stay as in the prefab.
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
        // Set after the anchoring call, which would otherwise leave a width of 0.5.
        back.sizeDelta = new Vector2(180, descText.preferredHeight + 30);


        //设置位置
        back.anchoredPosition = new Vector2(0, 0);

    }
}
