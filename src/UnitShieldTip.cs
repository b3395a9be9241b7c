/*
 * Fills a hover tip with a unit's shield name, energy and description, then docks its background
 * on one side of its parent.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单位护盾提示面板
/// </summary>
public class UnitShieldTip : BaseHoveTip
{
    /// <summary>
    /// 名字文本
    /// </summary>
    public Text nameText;
    /// <summary>
    /// 能量标题文本
    /// </summary>
    public Text energyText;
    /// <summary>
    /// 信息文本
    /// </summary>
    public Text infoText;
    /// <summary>
    /// 背景
    /// </summary>
    public RectTransform back;

    private Canvas canvas;

    /// <summary>
    /// 显示单位护盾信息
    /// </summary>
    public override void Show(Unit unit, int dir)
    {
        UnitWeapon shield = unit.Shield;
        nameText.text = LanguageCollect.Instance.GetMenuName(shield.name);
        energyText.text = LanguageCollect.Instance.GetMenuName(2407) + shield.energy.ToString();
        // The description text id is the shield id plus 2378, so shield id 3 reads text 2381.
        infoText.text = LanguageCollect.Instance.GetMenuName(2419) + LanguageCollect.Instance.GetMenuName(unit.Shield.id + 2378);

        // The Canvas is created once and cached; overrideSorting with order 1 draws the tip above
        // canvases of lower order.
        if (canvas == null)
        {
            canvas = gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 1;
        }

        // dir 0 docks to the right edge, 1 to the left, 2 to the top and 3 to the bottom. The
        // pivot makes the panel grow outward from that edge, and any other value keeps the last
        // layout.
        switch (dir)
        {
            case 0:
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0f, 0.5f);
                back.pivot = new Vector2(0f, 0f);
                break;
            case 1:
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, 0.5f);
                back.pivot = new Vector2(1f, 0f);
                break;
            case 2:
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 1f);
                back.pivot = new Vector2(0.5f, 0f);
                break;
            case 3:
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0f, 1f);
                back.pivot = new Vector2(0.5f, 1f);
                break;
        }
        // These are set last, so they overwrite the size and inset that
        // SetInsetAndSizeFromParentEdge wrote.
        back.sizeDelta = new Vector2(160f, 155f);
        back.anchoredPosition = Vector2.zero;
    }
}
