/*
 * Shows one of a unit's weapons in a hover tip. count indexes both unit.Weapons and
 * unit.WeaponCounts, and energy and damage are printed with that count as a multiplier. Titles are
 * reset first on each call, the damage range and effect rows are picked from the weapon's fields,
 * and the background height depends on whether the effect row is shown.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 单位武器提示面板
/// </summary>
public class UnitWeaponTip : BaseHoveTip {
    /// <summary>
    /// 名字
    /// </summary>
    public Text nameText;
    /// <summary>
    /// 伤害类型标题文本
    /// </summary>
    public Text damageType;
    /// <summary>
    /// 伤害类型文本
    /// </summary>
    public Text damageTypeCount;
    /// <summary>
    /// 攻击类型标题文本
    /// </summary>
    public Text attackType;
    /// <summary>
    /// 攻击类型文本
    /// </summary>
    public Text attackTypeCount;
    /// <summary>
    /// 射程标题文本
    /// </summary>
    public Text range;
    /// <summary>
    /// 射程文本
    /// </summary>
    public Text rangeCount;
    /// <summary>
    /// 能量标题文本
    /// </summary>
    public Text energy;

    /// <summary>
    /// 能量文本
    /// </summary>
    public Text energyCount;
    /// <summary>
    /// 伤害范围标题文本
    /// </summary>
    public Text damageRange;

    /// <summary>
    /// 伤害范围文本
    /// </summary>
    public Text damageRangeCount;
    /// <summary>
    /// 命中标题文本
    /// </summary>
    public Text hit;
    /// <summary>
    /// 命中文本
    /// </summary>
    public Text hitCount;
    /// <summary>
    /// 伤害标题文本
    /// </summary>
    public Text damage;

    /// <summary>
    /// 伤害文本
    /// </summary>
    public Text damageCount;
    /// <summary>
    /// 效果标题文本
    /// </summary>
    public Text effect;
    /// <summary>
    /// 效果文本
    /// </summary>
    public Text effectCount;

    /// <summary>
    /// 背景
    /// </summary>
    public RectTransform back;

    private Canvas canvas;

    /// <summary>
    /// 显示单位某个武器的信息
    /// </summary>
    public override void Show(Unit unit, int count, int dir)
    {
        // Titles are written on every call because the no-effect branch blanks the effect title.
        // Without this, a weapon shown after one with no effect would keep that title empty.
        damageType.text = LanguageCollect.Instance.GetMenuName(2404);
        energy.text = LanguageCollect.Instance.GetMenuName(2407);
        attackType.text = LanguageCollect.Instance.GetMenuName(2402);
        range.text = LanguageCollect.Instance.GetMenuName(2409);
        damageRange.text = LanguageCollect.Instance.GetMenuName(2408);
        hit.text = LanguageCollect.Instance.GetMenuName(2403);
        damage.text = LanguageCollect.Instance.GetMenuName(2405);
        effect.text = LanguageCollect.Instance.GetMenuName(2406);

        // count must be a valid index into both Weapons and WeaponCounts.
        UnitWeapon weapon = unit.Weapons[count];
        int weaponCount = unit.WeaponCounts[count];
        // A count of 2 appends " ×2" to the localized name.
        nameText.text = LanguageCollect.Instance.GetMenuName(weapon.name) + " ×" + weaponCount;
        // These type fields map to text ids by fixed offsets: damageType 1 reads text 2344, and
        // rangeType 4 reads text 2414.
        damageTypeCount.text = LanguageCollect.Instance.GetMenuName(weapon.damageType + 2343);
        attackTypeCount.text = LanguageCollect.Instance.GetMenuName(weapon.rangeType + 2410);
        rangeCount.text = weapon.range.ToString();
        energyCount.text = weapon.energy + " ×" + weaponCount;

        // rangeType 4 is checked first, so it wins over effectRange. Otherwise effectRange 1 picks
        // one text and every other value picks the third.
        if (weapon.rangeType == 4)
        {
            damageRangeCount.text = LanguageCollect.Instance.GetMenuName(2415);
        }
        else if (weapon.effectRange == 1)
        {
            damageRangeCount.text = LanguageCollect.Instance.GetMenuName(2416);
        }
        else
        {
            damageRangeCount.text = LanguageCollect.Instance.GetMenuName(2417);
        }

        // The hit value gets a percent sign, so 75 shows as "75%".
        hitCount.text = weapon.hit + "%";
        damageCount.text = weapon.damage + " ×" + weaponCount;

        if (weapon.effect > 0)
        {
            string effectName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitEffect(weapon.effect).name);
            // This overload passes the effect's localized name into text 2418.
            effectCount.text = LanguageCollect.Instance.GetMenuName(2418, effectName);
        }
        else
        {
            effect.text = "";
            effectCount.text = "";
        }

        // The Canvas is created once and cached; overrideSorting with order 1 draws the tip above
        // canvases of lower order.
        if (canvas == null)
        {
            canvas = gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 1;
        }

        // dir 0 docks to the right edge, 1 to the left, 2 to the top and 3 to the bottom. Any
        // other value keeps the previous layout.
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
        // The extra 20 units of height fit the effect row, which is blanked when effect is 0 or
        // less.
        back.sizeDelta = new Vector2(160f, weapon.effect > 0 ? 205f : 185f);
        back.anchoredPosition = Vector2.zero;
    }
}
