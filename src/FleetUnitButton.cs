/*
 * Draws one unit entry in the fleet lists: Show picks the unit's icon from a sprite sheet by type
 * and faction color, adds a level badge and flagship marker, and sets the power and energy bars;
 * Select swaps the background sprite to mark the chosen entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class FleetUnitButton : MonoBehaviour
{
    public Image icon;//必填
    public RectTransform levelBack;//必填
    public GameObject flagShip;//必填
    public Image powerLength;//必填
    public Image energyLength;//必填
    public Image buttonBack;//必填
    public Sprite lightSprite;//必填
    public Sprite darkSprite;//必填

    public void Show(Unit unit)
    {
        for (int i = levelBack.childCount - 1; i >= 0; i--)
            Destroy(levelBack.GetChild(i).gameObject);

        // Mold is zero-padded to three digits to form the sheet name, e.g. 7 becomes "007", 42
        // becomes "042", 123 stays "123".
        string moldStr = unit.Mold.ToString();
        if (unit.Mold < 10)
        {
            moldStr = "00" + moldStr;
        }
        else if (unit.Mold < 100)
        {
            moldStr = "0" + moldStr;
        }
        // Each color style takes four sprites in the sheet, so the index is style times 4; results
        // above 79 fall back to 0, e.g. style 20 gives 80 and uses index 0.
        int colorStyle = Informations.Instance.GetFaction(unit.Faction).colorStyle * 4;
        if (colorStyle > 79)
            colorStyle = 0;
        string textureName = "MapUnits/mapUnit" + moldStr + "Color";
        Object[] textures = Resources.LoadAll<Sprite>(textureName);
        icon.sprite = (Sprite)textures[colorStyle];
        icon.gameObject.AddComponent<HoverTipController>().SetData(TipType.UnitData, unit);

        if (unit.Level > 0)
        {
            GameObject level = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Level/level" + unit.Level.ToString()));
            level.transform.SetParent(levelBack, false);
        }
        flagShip.SetActive(unit.flagShip);

        powerLength.fillAmount = (unit.power + 0.0f) / unit.PowerMax;
        // An EnergyMax of zero shows an empty bar instead of dividing by zero.
        if (unit.EnergyMax == 0)
        {
            energyLength.fillAmount = 0;
        }
        else
        {
            energyLength.fillAmount = (unit.energy + 0.0f) / unit.EnergyMax;
        }
    }

    public void Select(bool s)
    {
        if (s)
        {
            GetComponent<Image>().sprite = lightSprite;
        }
        else
        {
            GetComponent<Image>().sprite = darkSprite;
        }
    }
}
