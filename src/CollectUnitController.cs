using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gallery panel of an unlocked unit: its picture and the stats of its unit type.
/// </summary>
public class CollectUnitController : MonoBehaviour
{
    public RectTransform unitBack;
    public Text unitName;
    public Text weapon;
    public Text shield;
    public Text ablity;
    public Text power;
    public Text energy;
    public Text agile;
    public Text move;
    public Text cost;
    public Text upkeep;
    public Text disband;
    public Text bombing;
    public Text assault;

    /// <summary>
    /// Order is zero-based; the unit type id is order + 1, so order 0 shows unit type 1.
    /// </summary>
    public void Show(int order)
    {
        UnitTypeData typeData = Informations.Instance.GetUnitTypeData(order + 1);
        for (int i = unitBack.childCount - 1; i >= 0; i--)
        {
            Destroy(unitBack.GetChild(i).gameObject);
        }
        GameObject obj = Instantiate(Resources.Load("Prefabs/UI/Collection/CollectUnits/unit" + order)) as GameObject;
        obj.transform.SetParent(unitBack, false);

        unitName.text = LanguageCollect.Instance.GetMenuName(typeData.name);
        power.text = typeData.power.ToString();
        energy.text = typeData.energy.ToString();
        agile.text = typeData.agile.ToString();
        move.text = typeData.move.ToString();
        cost.text = typeData.cost.ToString();
        upkeep.text = typeData.maintenance.ToString();
        disband.text = typeData.disbandSupply.ToString();
        bombing.text = typeData.bombardment.ToString();
        assault.text = typeData.assault.ToString();

        // One line per weapon slot, shield and ability; a zero id adds nothing and an empty list
        // shows "--".
        string weapons = "";
        for (int slot = 0; slot < 2; slot++)
        {
            if (typeData.weapons[slot, 0] > 0)
            {
                UnitWeapon w = Informations.Instance.GetUnitWeapon(typeData.weapons[slot, 0]);
                weapons += LanguageCollect.Instance.GetMenuName(w.name) + " × " + typeData.weapons[slot, 1] + "\r\n";
            }
        }
        weapon.text = weapons == "" ? "--" : weapons;
        shield.text = typeData.shield > 0 ? LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitWeapon(typeData.shield).name) : "--";
        string ablitys = "";
        for (int i = 0; i < 3; i++)
        {
            if (typeData.ablitys[i] > 0)
            {
                ablitys += LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitAbility(typeData.ablitys[i]).name) + "\r\n";
            }
        }
        ablity.text = ablitys == "" ? "--" : ablitys;
    }
}
