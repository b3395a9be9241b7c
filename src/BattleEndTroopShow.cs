/*
 * Fills one end-of-battle troop row: a unit icon in the faction's colour, a level lamp, power and
 * energy bars, and a kill count. The destroy mark stays hidden until CheckDestroy turns it on and
 * plays the kill sound for a destroyed troop.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleEndTroopShow : MonoBehaviour
{

    public Image icon;

    public RectTransform levelBack;

    public Image powerLength;

    public Image energyLength;

    public Text killCountText;

    public Text killCount;

    public GameObject destroyMark;

    #region DataSet
    public void Show(Troop troop)
    {
        for (int i = levelBack.childCount - 1; i >= 0; i--)
        {
            Destroy(levelBack.GetChild(i).gameObject);
        }
        // Mold is zero-padded to three digits to form the sprite name: 7 becomes 007, 42 becomes
        // 042 and 123 stays 123.
        string pic = "";
        pic = troop.unit.Mold.ToString();
        if (troop.unit.Mold < 10)
        {
            pic = "00" + pic;
        }
        else if (troop.unit.Mold < 100)
        {
            pic = "0" + pic;
        }
        // Each faction colour uses every fourth sprite of the sheet; for example, colorStyle 5
        // picks index 20. Products above 79 fall back to index 0.
        int colorStyle = Informations.Instance.GetFaction(troop.Faction).colorStyle * 4;
        if (colorStyle > 79)
        {
            colorStyle = 0;
        }
        string spriteName = "MapUnits/mapUnit" + pic + "Color";
        icon.sprite = Resources.LoadAll<Sprite>(spriteName)[colorStyle];
        if (troop.unit.Level > 0)
        {
            GameObject levelLamp = Instantiate(Resources.Load<GameObject>("Prefabs/UI/Strategy/Level/level" + troop.unit.Level.ToString()));
            levelLamp.transform.SetParent(levelBack, false);
        }
        powerLength.fillAmount = (float)troop.currentPower / (float)troop.MaxPower;
        energyLength.fillAmount = (float)troop.currentEnergy / (float)troop.MaxEnergy;
        killCountText.text = LanguageCollect.Instance.GetMenuName(2318);
        killCount.text = troop.killTroops.Count.ToString();
        destroyMark.SetActive(false);
    }
    #endregion

    public void CheckDestroy(Troop troop)
    {
        destroyMark.SetActive(troop.isDestory);
        if (troop.isDestory)
        {
            SoundController.Instance.PlaySound("Effect/UI/killTroop");
        }
    }

}
