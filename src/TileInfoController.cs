/*
 * Shows details for the map tile at a given point. It centres the tile camera on the tile, picks
 * name and description texts from the tile's state, and, when a troop may be seen there, draws its
 * icon, level badge, flag and three stat bars. Help tips on the stat labels are set on every call.
 */
using UnityEngine;
using UnityEngine.UI;
public class TileInfoController : MonoBehaviour {
    public BattleController bCtrl;
    public GameObject troopBack;
    public GameObject tileMask;
    public Camera tileCamera;
    public Text tileName;
    public Text tileDesc1;
    public Text tileDesc2;
    public Image troopIcon;
    public RectTransform levelBack;
    public GameObject flag;
    public Text TroopName;

    public RectTransform powerMax;
    public RectTransform energyMax;
    public RectTransform moraleMax;
    public RectTransform power;
    public RectTransform energy;    
    public RectTransform morale;

    public Text powerHelp;
    public Text energyHelp;
    public Text moraleHelp;
    
    public void Show(Point point)
    {
        MapTile tile = bCtrl.GetTile(point);

        // Only x and y follow the tile. The camera keeps its own z so its depth stays the same.
        Vector3 end = BattleController.PointToPostion(tile.point);
        tileCamera.transform.localPosition = new Vector3(end.x, end.y, tileCamera.transform.localPosition.z);

        powerHelp.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4476));
        energyHelp.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4477));
        moraleHelp.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4556));

        // An undiscovered tile shows the mask and generic texts. Reef or orbit flags are then not
        // checked.
        if(!tile.discover)
        {
            tileName.text = LanguageCollect.Instance.GetMenuName(2305);
            tileDesc1.text = LanguageCollect.Instance.GetMenuName(2306);
            tileDesc2.text = "";
            tileMask.SetActive(true);
        }
        else
        {
            tileMask.SetActive(false);
            // Reef is checked before orbit, so a tile with both flags shows the reef texts.
            if(tile.isReef)
            {
                tileName.text = LanguageCollect.Instance.GetMenuName(2298);
                tileDesc1.text = LanguageCollect.Instance.GetMenuName(2301);
                tileDesc2.text = LanguageCollect.Instance.GetMenuName(2302);
            }
            else if(tile.orbit)
            {
                tileName.text = LanguageCollect.Instance.GetMenuName(2299);
                tileDesc1.text = LanguageCollect.Instance.GetMenuName(2303);
                tileDesc2.text = LanguageCollect.Instance.GetMenuName(2304);
            }
            else
            {
                tileName.text = LanguageCollect.Instance.GetMenuName(2297);
                tileDesc1.text = LanguageCollect.Instance.GetMenuName(2300);
                tileDesc2.text = "";
            }
        }

        // The troop panel is hidden on an undiscovered tile, an empty tile, or a tile holding an
        // enemy or enemy-aid troop with the DIVING effect. A player troop with DIVING still shows.
        if(!tile.discover || tile.troop == null || (tile.troop != null && (tile.troop.Side == Sides.Enemy || tile.troop.Side == Sides.EnemyAid) && tile.troop.EffectListContain(TroopEffect.DIVING)))
        {
            troopBack.SetActive(false);
        }
        else
        {
            troopBack.SetActive(true);
            // Old level badges are cleared so the single badge added below never stacks up.
            for (int i = levelBack.childCount - 1; i >= 0; i--)
            {
                Destroy(levelBack.GetChild(i).gameObject);
            }

            string fileNumber = tile.troop.unit.Mold.ToString();
            // Pads the mold number to three digits: 7 becomes "007", 42 becomes "042", and 123
            // stays "123".
            if(tile.troop.unit.Mold < 10)
            {
                fileNumber = "00" + fileNumber;
            }
            else if (tile.troop.unit.Mold < 100)
            {
                fileNumber = "0" + fileNumber;
            }

            // Four sprites for each colour style, offset by direction. For example, style 3 and
            // dir 2 give index 14. Any index above 79 falls back to 0.
            int colorIndex = Informations.Instance.GetFaction(tile.troop.Faction).colorStyle * 4+(int)tile.troop.dir;
            if (colorIndex > 79)
            {
                colorIndex = 0;
            }

            string spritePath = "MapUnits/mapUnit"+fileNumber+"Color";
            troopIcon.sprite = Resources.LoadAll<Sprite>(spritePath)[colorIndex];

            // Level 0 gets no badge. Any higher level loads the prefab named after the level.
            if(tile.troop.unit.Level> 0)
            {
                GameObject levelObject = Instantiate(Resources.Load("Prefabs/UI/Strategy/Level/level" + tile.troop.unit.Level.ToString())) as GameObject;
                levelObject.transform.SetParent(levelBack, false);
            }

            flag.SetActive(tile.troop.unit.flagShip);

            TroopName.text = tile.troop.Name;

            // The frame width is max/20 + 2, capped at 102. For example, MaxPower 1000 gives a
            // width of 52, and a current power of 500 gives a fill of (int)(52 × 0.5) − 2 = 24, so
            // the fill sits 2 units inside the frame at full.
            int pm = tile.troop.MaxPower / 20+2;
            if(pm > 102)
            {
                pm = 102;
            }
            int em = tile.troop.MaxEnergy / 20+2;
            if (em > 102)
            {
                em = 102;
            }
            // Morale uses a divisor of 1.2 in place of 20. For example, MaxMorale 60 gives (int)50
            // + 2 = 52.
            int mm = (int)(tile.troop.MaxMorale / 1.2f)+2;
            if (mm > 102)
            {
                mm = 102;
            }
            int p = (int)((float)pm * ((float)tile.troop.currentPower / (float)tile.troop.MaxPower))-2;
            int e = (int)((float)em * ((float)tile.troop.currentEnergy / (float)tile.troop.MaxEnergy))-2;
            int m = (int)((float)mm * ((float)tile.troop.currentMorale / (float)tile.troop.MaxMorale))-2;
            // A troop with no energy shows neither the energy frame nor its fill.
            if(tile.troop.MaxEnergy == 0)
            {
                em = 0;
                e = 0;
            }
            powerMax.sizeDelta = new Vector2(pm, 6);
            energyMax.sizeDelta = new Vector2(em, 6);
            moraleMax.sizeDelta = new Vector2(mm, 6);
            power.sizeDelta = new Vector2(p, 4);
            energy.sizeDelta = new Vector2(e, 4);
            morale.sizeDelta = new Vector2(m, 4);
        }


    }
}
