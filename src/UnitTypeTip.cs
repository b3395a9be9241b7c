/*
 * Builds a hover tip for a unit type looked up by id. The fixed stat rows get localized titles and
 * numbers. A variable list of rows (assault, bombardment, weapon slots, shield, abilities) is then
 * rebuilt under datasBack from a prefab. The background is docked to one side of the parent, and
 * its height grows with the number of children under datasBack.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 单位类型提示面板
/// </summary>
public class UnitTypeTip : BaseHoveTip {
    /// <summary>
    /// 名字
    /// </summary>
    public Text nameText;
    /// <summary>
    /// 攻击标题文本
    /// </summary>
    public Text power;
    /// <summary>
    /// 攻击个数文本
    /// </summary>
    public Text powerCount;
    /// <summary>
    /// 精神标题文本
    /// </summary>
    public Text energy;
    /// <summary>
    /// 精神个数文本
    /// </summary>
    public Text energyCount;
    /// <summary>
    /// 敏捷标题文本
    /// </summary>
    public Text agile;
    /// <summary>
    /// 敏捷个数文本
    /// </summary>
    public Text agileount;
    /// <summary>
    /// 移动标题文本
    /// </summary>
    public Text move;

    /// <summary>
    /// 移动个数文本
    /// </summary>
    public Text moveCount;
    /// <summary>
    /// 费用标题
    /// </summary>
    public Text cost;

    /// <summary>
    /// 费用个数文本
    /// </summary>
    public Text costCount;
    /// <summary>
    /// 限制数量标题文本
    /// </summary>
    public Text limit;

    /// <summary>
    /// 限制数量个数文本
    /// </summary>
    public Text limitCount;
    /// <summary>
    /// 支援文本
    /// </summary>
    public Text upkeep;

    /// <summary>
    /// 支援个数
    /// </summary>
    public Text upkeepeCount;
    /// <summary>
    /// 组件内容背景
    /// </summary>
    public RectTransform datasBack;

    /// <summary>
    /// 背景
    /// </summary>
    public RectTransform back;

    private Canvas canvas;

    /// <summary>
    /// 显示单位类型信息
    /// </summary>
    public override void Show(int id, int dir)
    {
        UnitTypeData typeData = Informations.Instance.GetUnitTypeData(id);
        nameText.text = LanguageCollect.Instance.GetMenuName(typeData.name);

        power.text = LanguageCollect.Instance.GetMenuName(1884);
        energy.text = LanguageCollect.Instance.GetMenuName(1885);
        agile.text = LanguageCollect.Instance.GetMenuName(1887);
        move.text = LanguageCollect.Instance.GetMenuName(1886);
        cost.text = LanguageCollect.Instance.GetMenuName(1880);
        limit.text = LanguageCollect.Instance.GetMenuName(1960);
        upkeep.text = LanguageCollect.Instance.GetMenuName(1888);

        powerCount.text = typeData.power.ToString();
        energyCount.text = typeData.energy.ToString();
        agileount.text = typeData.agile.ToString();
        moveCount.text = typeData.move.ToString();
        costCount.text = typeData.cost.ToString();
        // A limit of zero or less shows "--" instead of a number.
        limitCount.text = typeData.limit > 0 ? typeData.limit.ToString() : "--";
        upkeepeCount.text = typeData.maintenance.ToString();

        // 清除旧的组件条目
        for (int i = datasBack.childCount - 1; i >= 0; i--)
        {
            Destroy(datasBack.GetChild(i).gameObject);
        }

        // Each optional row is a fresh tipData prefab instance loaded from Resources. Rows appear
        // in the order assault, bombardment, weapons, shield, abilities.
        if (typeData.assault > 0)
        {
            GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData"));
            // Passing false keeps the prefab's local layout values under the new parent instead of
            // preserving its world position.
            item.transform.SetParent(datasBack, false);
            item.GetComponent<TipData>().Show(LanguageCollect.Instance.GetMenuName(1891), typeData.assault.ToString());
        }
        if (typeData.bombardment > 0)
        {
            GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData"));
            item.transform.SetParent(datasBack, false);
            item.GetComponent<TipData>().Show(LanguageCollect.Instance.GetMenuName(1890), typeData.bombardment.ToString());
        }
        // weapons is read as two slots. Column 0 holds a weapon id and column 1 the count shown as
        // "× n"; an id of 0 or less leaves the slot out.
        for (int slot = 0; slot < 2; slot++)
        {
            if (typeData.weapons[slot, 0] > 0)
            {
                GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData"));
                item.transform.SetParent(datasBack, false);
                UnitWeapon weapon = Informations.Instance.GetUnitWeapon(typeData.weapons[slot, 0]);
                item.GetComponent<TipData>().Show(LanguageCollect.Instance.GetMenuName(weapon.name), "× " + typeData.weapons[slot, 1]);
            }
        }
        if (typeData.shield > 0)
        {
            GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData"));
            item.transform.SetParent(datasBack, false);
            UnitWeapon shield = Informations.Instance.GetUnitWeapon(typeData.shield);
            // The shield row has an empty value and shows only its name.
            item.GetComponent<TipData>().Show(LanguageCollect.Instance.GetMenuName(shield.name), "");
        }
        // There are up to three abilities, and each is skipped when its id is 0 or less, so at
        // most eight rows are added in total.
        for (int i = 0; i < 3; i++)
        {
            if (typeData.ablitys[i] > 0)
            {
                GameObject item = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData"));
                item.transform.SetParent(datasBack, false);
                UnitAbility ability = Informations.Instance.GetUnitAbility(typeData.ablitys[i]);
                item.GetComponent<TipData>().Show(LanguageCollect.Instance.GetMenuName(ability.name), "");
            }
        }

        // The Canvas is created once and cached; overrideSorting with order 1 draws the tip above
        // canvases of lower order.
        if (canvas == null)
        {
            canvas = gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 1;
        }

        // dir 0 docks to the right edge, 1 to the left, 2 to the top and 3 to the bottom. The
        // pivot sits on the side facing that edge, and any other value keeps the last layout.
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
        // The height is 165 plus 20 per child of datasBack, so three children give 165 + 60 = 225.
        // Width and height overwrite what the switch wrote.
        back.sizeDelta = new Vector2(160f, 165 + 20 * datasBack.childCount);
        back.anchoredPosition = Vector2.zero;
    }
}
