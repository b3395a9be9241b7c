/*
 * Fills a unit summary tip with fixed stat rows, then one extra row per applicable item: assault,
 * bombing, each filled weapon slot, a shield and every ability. The back panel is sized from the
 * fixed block plus those rows and placed by the placement code.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnitDataTip : BaseHoveTip
{
    public Text nameText;
    public Text power;
    public Text powerCount;
    public Text energy;
    public Text energyCount;
    public Text agile;
    public Text agileount;
    public Text move;
    public Text moveCount;
    public Text cost;
    public Text costCount;
    public Text limit;
    public Text limitCount;
    public Text upkeep;
    public Text upkeepeCount;
    public RectTransform datasBack;
    public RectTransform back;
    Canvas canvas;


    public override void Show(Unit unit,int dir)
    {
        nameText.text = unit.Name;

        power.text = LanguageCollect.Instance.GetMenuName(1884);
        energy.text = LanguageCollect.Instance.GetMenuName(1885);
        agile.text = LanguageCollect.Instance.GetMenuName(1887);
        move.text = LanguageCollect.Instance.GetMenuName(1886);
        cost.text = LanguageCollect.Instance.GetMenuName(1880);
        limit.text = LanguageCollect.Instance.GetMenuName(1960);
        upkeep.text = LanguageCollect.Instance.GetMenuName(1888);

        // Power and energy show current over maximum, e.g. 40/60.
        powerCount.text = unit.power + "/" + unit.PowerMax;
        energyCount.text = unit.energy + "/" + unit.EnergyMax;
        agileount.text = unit.Agile.ToString();
        moveCount.text = unit.Move.ToString();
        costCount.text = unit.Cost.ToString();
        // A limit of zero or less shows as "--".
        if (unit.Limit > 0)
        {
            limitCount.text = unit.Limit.ToString();
        }
        else
        {
            limitCount.text = "--";
        }
        upkeepeCount.text = unit.Upkeep.ToString();

        // Removes rows from an earlier Show before adding new ones.
        for (int i = this.datasBack.childCount - 1; i >= 0; i--)
        {
            Destroy(this.datasBack.GetChild(i).gameObject);
        }

        // Assault and bombing rows appear only for positive values. Each row is a tipData prefab
        // whose TipData gets a label and a value.
        if (unit.Assault > 0)
        {
            GameObject g = Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData")) as GameObject;
            g.transform.SetParent(this.datasBack, false);
            g.GetComponent<TipData>().Show(LanguageCollect.Instance.GetMenuName(1891), unit.Assault.ToString());
        }
        if (unit.Bombing > 0)
        {
            GameObject g = Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData")) as GameObject;
            g.transform.SetParent(this.datasBack, false);
            g.GetComponent<TipData>().Show(LanguageCollect.Instance.GetMenuName(1890), unit.Bombing.ToString());
        }
        // Exactly two weapon slots are read, so Weapons and WeaponCounts need at least two
        // entries. An empty slot must be null to be skipped.
        if (unit.Weapons[0] != null)
        {
            GameObject g = Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData")) as GameObject;
            g.transform.SetParent(this.datasBack, false);
            g.GetComponent<TipData>().Show(LanguageCollect.Instance.GetMenuName(unit.Weapons[0].name), "× " +unit.WeaponCounts[0]);
        }
        if (unit.Weapons[1] != null)
        {
            GameObject g = Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData")) as GameObject;
            g.transform.SetParent(this.datasBack, false);
            g.GetComponent<TipData>().Show(LanguageCollect.Instance.GetMenuName(unit.Weapons[1].name), "× " + unit.WeaponCounts[1]);
        }
        // Shield and ability rows carry only a name, with an empty value.
        if (unit.Shield != null)
        {
            GameObject g = Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData")) as GameObject;
            g.transform.SetParent(this.datasBack, false);
            string text1 = LanguageCollect.Instance.GetMenuName(unit.Shield.name);
            g.GetComponent<TipData>().Show(text1, "");
        }
        foreach(var a in unit.Ablitys)
        {
            GameObject g = Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData")) as GameObject;
            g.transform.SetParent(this.datasBack, false);
            string text1 = LanguageCollect.Instance.GetMenuName(a.name);
            g.GetComponent<TipData>().Show(text1, "");
        }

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
            // Anchoring happens after the rows exist, but only the final size depends on them.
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

        // Height is 165 for the fixed block plus 20 per row: two weapons, a shield and one ability
        // make 4 rows and a height of 245.
        back.sizeDelta = new Vector2(160, 165+20 * datasBack.childCount);

        //设置位置
        back.anchoredPosition = new Vector2(0, 0);

    }
}
