/*
 * Shows a weapon looked up by id in a hover tip. The caller supplies count as the multiplier for
 * name, energy and damage instead of reading it from a unit. The steps match the unit weapon tip:
 * reset titles, fill values, choose the damage range and effect rows, add a sorting Canvas once,
 * then dock and size the background.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponTip : BaseHoveTip
{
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
    /// 根据武器编号与数量显示武器信息
    /// </summary>
    public override void Show(int id, int count, int dir)
    {
        // Titles are set on every call because the no-effect branch below blanks the effect title,
        // and a later weapon with an effect needs it back.
        damageType.text = LanguageCollect.Instance.GetMenuName(2404);
        energy.text = LanguageCollect.Instance.GetMenuName(2407);
        attackType.text = LanguageCollect.Instance.GetMenuName(2402);
        range.text = LanguageCollect.Instance.GetMenuName(2409);
        damageRange.text = LanguageCollect.Instance.GetMenuName(2408);
        hit.text = LanguageCollect.Instance.GetMenuName(2403);
        damage.text = LanguageCollect.Instance.GetMenuName(2405);
        effect.text = LanguageCollect.Instance.GetMenuName(2406);

        // count only appears in the text and no value is multiplied, so a count of 3 shows damage
        // 10 as "10 ×3".
        UnitWeapon weapon = Informations.Instance.GetUnitWeapon(id);
        nameText.text = LanguageCollect.Instance.GetMenuName(weapon.name) + " ×" + count;
        // damageType and rangeType become text ids by fixed offsets; for example, rangeType 2
        // reads text 2412.
        damageTypeCount.text = LanguageCollect.Instance.GetMenuName(weapon.damageType + 2343);
        attackTypeCount.text = LanguageCollect.Instance.GetMenuName(weapon.rangeType + 2410);
        rangeCount.text = weapon.range.ToString();
        energyCount.text = weapon.energy + " ×" + count;

        // A rangeType of 4 takes precedence over effectRange when the damage range text is chosen.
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

        hitCount.text = weapon.hit + "%";
        damageCount.text = weapon.damage + " ×" + count;

        if (weapon.effect > 0)
        {
            string effectName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitEffect(weapon.effect).name);
            // The effect's localized name is passed as an argument to text 2418.
            effectCount.text = LanguageCollect.Instance.GetMenuName(2418, effectName);
        }
        else
        {
            effectCount.text = "";
            effect.text = "";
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
        // A height of 205 leaves room for the effect row, and 185 is used when that row is
        // blanked. Both overwrite the size the switch wrote.
        back.sizeDelta = new Vector2(160f, weapon.effect > 0 ? 205f : 185f);
        back.anchoredPosition = Vector2.zero;
    }
}
