/*
 * Shows a commander tactic's localized description, wrapped by a fixed menu-text key, in a panel
 * sized to the text. The panel is placed by the placement code like the other description tips.
 */
using UnityEngine;
using UnityEngine.UI;

public class TacticsTip : BaseHoveTip
{
    public Text descText;
    public RectTransform back;
    Canvas canvas;

    public override void Show(int id, int dir)
    {
        CommanderTactics t = Informations.Instance.GetCommanderTactics(id);

        // Uses the two-argument GetMenuName with key 2394, passing the already localized tactic
        // text as the second argument. How the two combine is decided by LanguageCollect.
        descText.text = LanguageCollect.Instance.GetMenuName(2394, LanguageCollect.Instance.GetMenuName(t.info));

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
        // Width is fixed at 180 and height follows the text plus 30 px of padding, e.g. 45 becomes
        // 75.
        back.sizeDelta = new Vector2(180, descText.preferredHeight + 30);


        //设置位置
        back.anchoredPosition = new Vector2(0, 0);

    }
}
