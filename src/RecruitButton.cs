/*
 * Renders one recruit option for a unit type and a fleet. It shows the colored map icon, the name,
 * the gold and supply build costs for that fleet, the lead cost and the limit. Select swaps the
 * background sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecruitButton : MonoBehaviour {

    public Image icon;
    public Text unitName;
    public Text goldCount;
    public Text supplyCount;
    public Text leadText;
    public Text limitText;
    public Text leadCount;
    public Text limitCount;
    public Image image;

    public Sprite buttonSelected;
    public Sprite buttonNone;

    public void Show(Fleet fleet, int unitType)
    {
        UnitTypeData unit = Informations.Instance.GetUnitTypeData(unitType);
        string name = unitType.ToString();
        // Pads the type to three digits for the resource path: 7 becomes 007, 42 becomes 042, and
        // 123 stays as is.
        if (unitType < 10)
        {
            name = "00" + name;
        }
        else if (unitType < 100)
        {
            name = "0" + name;
        }
        // The sprite index is the faction's colorStyle times 4 within the sheet loaded from path.
        // A result above 79, for example colorStyle 20 giving 80, falls back to index 0.
        int order = Informations.Instance.GetFaction(fleet.faction).colorStyle * 4;
        if (order > 79)
        {
            order = 0;
        }
        string path = "MapUnits/mapUnit" + name + "Color";
        icon.sprite = Resources.LoadAll<Sprite>(path)[order];
        unitName.text = LanguageCollect.Instance.GetMenuName(unit.name);
        goldCount.text = unit.BuildGold(fleet).ToString();
        supplyCount.text = unit.BuildSupply(fleet).ToString();
        leadCount.text = unit.cost.ToString();
        limitCount.text = "--";
        // A limit of 0 or less keeps the text "--".
        if (unit.limit > 0)
        {
            limitCount.text = unit.limit.ToString();
        }
        leadText.text = LanguageCollect.Instance.GetMenuName(1880);
        limitText.text = LanguageCollect.Instance.GetMenuName(1960);
    }

    public void Select(bool select)
    {
        if (select)
        {
            image.sprite = buttonSelected;
        }
        else
        {
            image.sprite = buttonNone;
        }
    }

}
