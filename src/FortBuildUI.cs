/*
 * Shows the fort types the player's faction can build in one fort slot of a planet and applies a
 * build. Show stores the planet id and slot index, then fills one UI slot per buildable fort type
 * with its model, cost, a cost breakdown tip and a build button enabled only when gold suffices,
 * the slot doesn't already hold that type and the planet passes the siege check. Build later reads
 * the stored planet and slot, so it acts on whatever Show last displayed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FortBuildUI : MonoBehaviour
{
    public StrategyController sCtrl;
    /// <summary>
    /// These arrays are indexed in parallel with the faction's buildableForts list, so each needs
    /// at least as many entries as that list.
    /// </summary>
    public RectTransform[] fortBack;
    public Text[] fortCost;
    public Button[] buildButton;
    public Text[] buildText;
    int planetId;//建造要塞的星系的id
    int order;//建造要塞的顺序

    void Awake()
    {
        sCtrl = GameObject.Find("StrategyController").GetComponent<StrategyController>();
    }

    public void Show(int pId,int id)
    {
        for (int k = 0; k < fortBack.Length; k++)
        {
            for (int i = fortBack[k].childCount - 1; i >= 0; i--)
                Destroy(fortBack[k].GetChild(i).gameObject);
        }
        planetId = pId;
        order = id;
        // Fort type currently in the slot; zero or less means the slot is empty.
        int forts = Informations.Instance.GetPlanet(planetId).forts[id];
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        List<int> buildable = faction.buildableForts;
        for (int i = 0; i < buildable.Count; i++)
        {
            GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/fort"+buildable[i].ToString()));
            fort.transform.SetParent(fortBack[i], false);

            int cost = faction.GetFortCost(buildable[i]);
            fortCost[i].text = cost.ToString();

            bool c = false;
            bool n = false;
            bool fup = false;
            if (faction.gold >= cost)
            {
                fortCost[i].color = new Color32(17, 17, 17, 255);
                c = true;
            }
            else
            {
                fortCost[i].color = new Color32(173, 41, 11, 255);
            }

            // A slot holding a fort can still be rebuilt as a different type; only the type
            // already there stays disabled.
            if (forts > 0)//已经建造了要塞
            {
                buildText[i].text = LanguageCollect.Instance.GetMenuName(1968);
                if (forts != buildable[i])
                {
                    n = true;
                }
            }
            else//没有建造要塞
            {
                n = true;
                buildText[i].text = LanguageCollect.Instance.GetMenuName(1967);
            }

            // Only a result of -1 from CheckSeige allows building.
            if (sCtrl.CheckSeige(Informations.Instance.GetPlanet(planetId)) == -1)
            {
                fup = true;
            }

            buildButton[i].GetComponent<TalkUIButton>().Enable(c & n & fup);

            // The tip gives the first reason that applies: siege, then the same fort already
            // built, and otherwise lacking gold.
            if (c & n & fup)
            {
                string unitName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitTypeData(buildable[i]).name);
                buildButton[i].GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4527, cost.ToString(), unitName));
            }
            else if(!fup)
            {
                buildButton[i].GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4533));
            }
            else if(!n)
            {
                buildButton[i].GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4532));
            }
            else
            {
                buildButton[i].GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4531));
            }

            Dictionary<string, string> costTips = new Dictionary<string, string>();
            costTips.Add(LanguageCollect.Instance.GetMenuName(4534), cost.ToString());
            int baseCost = Informations.Instance.GetUnitTypeData(buildable[i]).buildGold;
            // When the faction's cost is below the base gold cost, the tip lists the base cost and
            // any discount lines matching the playing faction and a learned policy; each discount
            // is a share of the base truncated to an integer, e.g. base 500 at 0.2 shows "- 100".
            if (baseCost > cost)
            {
                costTips.Add(LanguageCollect.Instance.GetMenuName(4535), baseCost.ToString());
                if (Controller.playFaction == 2 && faction.policyStatus[4].learned == 2)
                {
                    costTips.Add(LanguageCollect.Instance.GetMenuName(608), "- " + (int)(baseCost * 0.2));
                }
                if (Controller.playFaction == 6 && faction.policyStatus[5].learned == 2)
                {
                    costTips.Add(LanguageCollect.Instance.GetMenuName(729), "- " + (int)(baseCost * 0.2));
                }
                if (Controller.playFaction == 8 && faction.policyStatus[12].learned == 2)
                {
                    costTips.Add(LanguageCollect.Instance.GetMenuName(796), "- " + (int)(baseCost * 0.2));
                }
                if (Controller.playFaction == 9 && faction.policyStatus[0].learned == 2)
                {
                    costTips.Add(LanguageCollect.Instance.GetMenuName(814), "- " + (int)(baseCost * 0.15));
                }
                if (Controller.playFaction == 14 && faction.policyStatus[18].learned == 2)
                {
                    costTips.Add(LanguageCollect.Instance.GetMenuName(982), "- " + (int)(baseCost * 0.2));
                }
            }
            fortCost[i].GetComponent<HoverTipController>().SetData(TipType.TextList, costTips);
        }
    }

    /// <summary>
    /// Deducts the faction's fort cost and writes fortId into the slot recorded by the last Show;
    /// it checks neither gold nor siege itself and relies on the button state Show set.
    /// </summary>
    public void Build(int fortId)
    {
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        Planet planet = Informations.Instance.GetPlanet(planetId);
        faction.gold -= faction.GetFortCost(fortId);
        planet.forts[order] = fortId;
    }
}
