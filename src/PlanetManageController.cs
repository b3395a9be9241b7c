/*
 * Fills a planet management panel from the shared game data. It shows the owning faction's flag,
 * the planet's name and feature, and four stat rows (trade, industry, loyalty, defence), each with
 * its current value, per-day change, cap and a hover breakdown of where the change comes from. It
 * also shows five fort slots and the governor portrait, and, only for the player's own planets, a
 * paged list of those planets and the four improvement commands with their costs. Show is the
 * entry point: it clears each container it fills, then calls ShowPlanetManage, CheckPlanetSelect
 * and ShowCommand in that order, because the later two read the button list and page count the
 * first one builds. currentPage and planetPageCount are shared by those methods and the two paging
 * coroutines, which all scroll planetsBack by 234 units per page of six planets.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds references to the panel's widgets and rebuilds their contents on each Show call. Nothing
/// is cached between planets except the page state and the current fort build menu.
/// </summary>
public class PlanetManageController : MonoBehaviour
{
    /// <summary>
    /// Container for the faction flag; Show destroys its children before adding a new flag so flags
    /// do not stack across calls.
    /// </summary>
    public RectTransform flagBack;
    public Button backButton;
    public Text planetName;
    public Text tradeCount;
    public Text tradeChange;
    public Text tradeMax;
    public Text industryCount;
    public Text industryChange;
    public Text industryMax;
    public Text discontentCount;
    public Text discontentChange;
    public Text discontentMax;
    public Text defenceCount;
    public Text defenceChange;
    public Text defenceMax;

    public GameObject planetListUI;

    public Button pageUpButton;
    public Button pageDownButton;
    public Text pageText;
    public RectTransform planetsBack;

    /// <summary>
    /// One-based page of the planet list. CheckPlanetSelect recomputes it from the selected
    /// planet's position, and IPageUp and IPageDown step it by one within 1..planetPageCount.
    /// </summary>
    public int currentPage = 1;
    /// <summary>
    /// Number of six-planet pages. It is set by ShowPlanetManage and only read elsewhere, so until
    /// that method runs it keeps its initial 1.
    /// </summary>
    private int planetPageCount = 1;
    /// <summary>
    /// Buttons for the player's planets in the same order as faction.planets. CheckPlanetSelect
    /// indexes both lists with the same i, so they must have been built from the same faction
    /// state.
    /// </summary>
    public List<Button> planets;
    public GameObject commandBack;
    public Button tradeButton;
    public Button industryButton;
    public Button discontentButton;
    public Button defenceButton;

    public Text tradeCost;
    public Text industryCost;
    public Text discontentCost;
    public Text defenceCost;

    /// <summary>
    /// The five fort slot arrays (buttons, highlight objects, fort containers, menu containers) are
    /// read at indices 0 to 4 by Show and SelectFort, so each needs at least five entries.
    /// </summary>
    public Button[] fortButtons;
    public GameObject[] fortSelects;
    public RectTransform[] fortBacks;
    public RectTransform[] fortMenuBacks;
    /// <summary>
    /// Points at the build menu most recently opened by SelectFort and is replaced on every call.
    /// </summary>
    public FortBuildUI fortBuildCtrl;
    public Text featureName;
    public RectTransform governorHeadBack;

    public GameObject noGovUI;
    public GameObject govUI;
    public Button appointButton;
    public Button replaceButton;
    public Button displaceButton;

    public Text tradeTitle;
    public Text industryTitle;
    public Text loyaltyTitle;
    public Text defenceTitle;
    public Text fortTitle;

    /// <summary>
    /// CheckSeige is read as "besieged" whenever it returns more than -1; the command checks in
    /// ShowCommand require exactly -1 to allow an action.
    /// </summary>
    public StrategyController sCtrl;
    public int recordPlanetId;

    /// <summary>
    /// Rebuilds the whole panel for planetId. Each stat row is built the same way: the count, the
    /// per-day change (forced to 0 under siege), the cap, then a labelled breakdown for the hover
    /// tip. Fort slots, governor head and list or command areas follow, gated on whether the player
    /// owns the planet.
    /// </summary>
    public void Show(int planetId)
    {
        Planet planetData = Informations.Instance.GetPlanet(planetId);
        // Walks the children from the last index down so every index stays valid while the
        // children are destroyed.
        for (int i = flagBack.childCount - 1; i >= 0; i--)
        {
            Destroy(flagBack.GetChild(i).gameObject);
        }
        for (int i = governorHeadBack.childCount - 1; i >= 0; i--)
        {
            Destroy(governorHeadBack.GetChild(i).gameObject);
        }
        int colorStyle = Informations.Instance.GetFaction(planetData.faction).colorStyle;
        // The flag prefab is picked by the faction's colorStyle; for example, colorStyle 3 loads
        // "flag3". If Resources.Load finds nothing it returns null and Instantiate throws.
        GameObject flag = Instantiate(Resources.Load("Prefabs/UI/Strategy/Flag/flag" + colorStyle.ToString())) as GameObject;
        flag.transform.SetParent(flagBack, false);
        // The faction tip is attached to the flag prefab's first child, so each flag prefab needs
        // at least one child.
        flag.transform.GetChild(0).gameObject.AddComponent<HoverTipController>().SetData(TipType.Faction, planetData.faction);

        planetName.text = LanguageCollect.Instance.GetMenuName(planetData.name);


        PlanetFeature featureData = Informations.Instance.GetPlanetFeature(planetData.feature);
        featureName.text = LanguageCollect.Instance.GetMenuName(featureData.name);
        featureName.GetComponent<HoverTipController>().SetData(TipType.PlanetFeature, planetData.feature);

        // A governor id of 0 means the planet has no governor; the breakdowns test > 0 and the
        // portrait code tests != 0.
        int governorId = planetData.governor;
        Faction faction = Informations.Instance.GetFaction(planetData.faction);

        // These dictionaries are keyed by localized label, so Add throws if the same label is
        // added twice. The fleet loops below assign by key instead, so several fleet commanders
        // with the matching talent share one entry that holds their sum.
        Dictionary<string, string> tradeSourceData = new Dictionary<string, string>();
        Dictionary<string, string> industrySourceData = new Dictionary<string, string>();
        Dictionary<string, string> loyaltySourceData = new Dictionary<string, string>();
        Dictionary<string, string> defenceSourceData = new Dictionary<string, string>();

        tradeCount.text = planetData.trade.ToString();
        // The displayed change comes from GetTradeChange; the breakdown below is built separately
        // as labelled text and is not summed into this figure.
        int tradePerDay = planetData.GetTradeChange();
        // Under siege the displayed change is 0 whatever GetTradeChange returned.
        if (sCtrl.CheckSeige(planetData) > -1)
        {
            tradePerDay = 0;
        }
        // Zero and positive values get an explicit "+", so 0 shows "+0". Negative values already
        // carry "-" from ToString, so -3 shows "-3".
        if (tradePerDay >= 0)
        {
            tradeChange.text = "+" + tradePerDay.ToString();
        }
        else
        {
            tradeChange.text = tradePerDay.ToString();
        }

        // Cap row: a localized prefix followed by the planet's tradeMax.
        tradeMax.text = LanguageCollect.Instance.GetMenuName(1969) + planetData.tradeMax.ToString();

        // The breakdown takes the first matching case: siege shows one siege row, feature 0 shows
        // only the feature name, and any other planet gets the full list. Siege therefore wins
        // even on a feature-0 planet.
        if (sCtrl.CheckSeige(planetData) > -1)
        {
            tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(4540), "");
        }
        else if (planetData.feature == 0)
        {
            tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(featureData.name), "");
        }
        else
        {
            // The first row repeats the net figure shown in tradeChange. The rows after it are the
            // contributions, each stored as preformatted text such as "+ 5".
            tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(4536), tradeChange.text);
            tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(4416), "+ 5");

            if (governorId > 0)
            {
                Commander governorData = Informations.Instance.GetCommander(governorId);
                // The governor adds a tenth of administer, rounded by Mathf.RoundToInt, which
                // rounds halves to even. Administer 75 gives 7.5, shown as + 8; administer 85
                // gives 8.5, shown as + 8.
                tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(4537), "+ " + Mathf.RoundToInt(governorData.administer * 0.1f));

                // Policy bonuses apply only when the planet's faction has the given id and that
                // faction's policyStatus entry at the given index has learned == 2. These two sit
                // inside the governor branch, so they appear only when a governor is set.
                if (planetData.faction == 3 && faction.policyStatus[4].learned == 2)
                {
                    tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(638), "+ 3");
                }
                if (planetData.faction == 7 && faction.policyStatus[20].learned == 2)
                {
                    tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(774), "+ 5");
                }

                if (governorData.SkillsContain(21))
                {
                    tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(220), "+ 2");
                }
            }

            // This policy bonus sits outside the governor branch and applies with or without a
            // governor.
            if (planetData.faction == 6 && faction.policyStatus[4].learned == 2)
            {
                tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(728), "+ 1");
            }
            // Adds an entry when any fleet commander has talent 4. Further matches add their 2 to
            // the same key.
            int talentTrade = 0;
            foreach (Fleet fleetData in faction.fleets)
            {
                Commander commanderData = Informations.Instance.GetCommander(fleetData.commander);
                if (commanderData.talent == 4)
                {
                    talentTrade += 2;
                    tradeSourceData[LanguageCollect.Instance.GetMenuName(99)] = "+ " + talentTrade;
                }
            }

            // After the trade action has been used, its bonus is 10 plus half the governor's
            // administer, rounded. Administer 60 gives 10 + 30 = 40. Without a governor the bonus
            // stays at 10 under a different label.
            if (planetData.tradeActOver)
            {
                int tradeActionChange = 10;
                if (governorId > 0)
                {
                    tradeActionChange += Mathf.RoundToInt(Informations.Instance.GetCommander(governorId).administer * 0.5f);
                    tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(4541), "+ " + tradeActionChange);
                }
                else
                {
                    tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(1923), "+ " + tradeActionChange);
                }

                if (planetData.faction == 1 && faction.policyStatus[12].learned == 2)
                {
                    // Percentage bonuses are taken from the action bonus and truncated by the int
                    // cast. An action bonus of 40 at 0.2 gives 8; 10 at 0.2 gives 2.
                    tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(586), "+ " + (int)(tradeActionChange * 0.2));
                }

                if (planetData.faction == 6 && faction.policyStatus[18].learned == 2)
                {
                    tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(742), "+ " + (int)(tradeActionChange * 0.3));
                }

                // A planet with feature 2 gets another 20% of the trade action bonus.
                if (planetData.feature == 2)
                {
                    tradeSourceData.Add(LanguageCollect.Instance.GetMenuName(2765), "+ " + (int)(tradeActionChange * 0.2));
                }
            }
        }
        // The finished label/value dictionary becomes the hover list on the change text.
        tradeChange.GetComponent<HoverTipController>().SetData(TipType.TextList, tradeSourceData);

        industryCount.text = planetData.industry.ToString();
        // Industry follows the trade pattern with its own base (+ 5), governor weight (0.1),
        // talents, skills and policies.
        int industryPerDay = planetData.GetIndustryChange();
        if (sCtrl.CheckSeige(planetData) > -1)
        {
            industryPerDay = 0;
        }
        if (industryPerDay >= 0)
        {
            industryChange.text = "+" + industryPerDay.ToString();
        }
        else
        {
            industryChange.text = industryPerDay.ToString();
        }

        industryMax.text = LanguageCollect.Instance.GetMenuName(1969) + planetData.industryMax.ToString();

        if (sCtrl.CheckSeige(planetData) > -1)
        {
            industrySourceData.Add(LanguageCollect.Instance.GetMenuName(4540), "");
        }
        else if (planetData.feature == 0)
        {
            industrySourceData.Add(LanguageCollect.Instance.GetMenuName(featureData.name), "");
        }
        else
        {
            industrySourceData.Add(LanguageCollect.Instance.GetMenuName(4536), industryChange.text);
            industrySourceData.Add(LanguageCollect.Instance.GetMenuName(4416), "+ 5");

            if (governorId > 0)
            {
                Commander governorData = Informations.Instance.GetCommander(governorId);
                industrySourceData.Add(LanguageCollect.Instance.GetMenuName(4537), "+ " + Mathf.RoundToInt(governorData.administer * 0.1f));

                // A governor with talent 13 adds + 5 on top of the administer share.
                if (governorData.talent == 13)
                {
                    industrySourceData.Add(LanguageCollect.Instance.GetMenuName(108), "+ 5");
                }
                if (governorData.SkillsContain(20))
                {
                    industrySourceData.Add(LanguageCollect.Instance.GetMenuName(219), "+ 2");
                }
            }

            if (planetData.faction == 1 && faction.policyStatus[0].learned == 2)
            {
                industrySourceData.Add(LanguageCollect.Instance.GetMenuName(574), "+ 1");
            }
            if (planetData.faction == 3 && faction.policyStatus[0].learned == 2)
            {
                industrySourceData.Add(LanguageCollect.Instance.GetMenuName(634), "+ 1");
            }
            if (planetData.faction == 9 && faction.policyStatus[3].learned == 2)
            {
                industrySourceData.Add(LanguageCollect.Instance.GetMenuName(817), "+ 1");
            }
            if (planetData.faction == 15 && faction.policyStatus[12].learned == 2)
            {
                industrySourceData.Add(LanguageCollect.Instance.GetMenuName(1006), "+ 2");
            }
            // Same accumulation as the trade fleet loop, here for talent 6 under its own label,
            // adding 2 per matching commander.
            int talentIndustry = 0;
            foreach (Fleet fleetData in faction.fleets)
            {
                Commander commanderData = Informations.Instance.GetCommander(fleetData.commander);
                if (commanderData.talent == 6)
                {
                    talentIndustry += 2;
                    industrySourceData[LanguageCollect.Instance.GetMenuName(101)] = "+ " + talentIndustry;
                }
            }

            // The industry action bonus is 10 plus half the governor's administer, rounded, the
            // same formula as trade.
            if (planetData.industryActOver)
            {
                int industryActionChange = 10;
                if (governorId > 0)
                {
                    industryActionChange += Mathf.RoundToInt(Informations.Instance.GetCommander(governorId).administer * 0.5f);
                    industrySourceData.Add(LanguageCollect.Instance.GetMenuName(4542), "+ " + industryActionChange);
                }
                else
                {
                    industrySourceData.Add(LanguageCollect.Instance.GetMenuName(1924), "+ " + industryActionChange);
                }

                if (planetData.faction == 3 && faction.policyStatus[12].learned == 2)
                {
                    industrySourceData.Add(LanguageCollect.Instance.GetMenuName(646), "+ " + (int)(industryActionChange * 0.2));
                }

                // A planet with feature 3 gets another 20% of the industry action bonus,
                // truncated.
                if (planetData.feature == 3)
                {
                    industrySourceData.Add(LanguageCollect.Instance.GetMenuName(2766), "+ " + (int)(industryActionChange * 0.2));
                }
            }
        }
        industryChange.GetComponent<HoverTipController>().SetData(TipType.TextList, industrySourceData);

        // The discontent widgets display the planet's loyalty value and its per-day change.
        discontentCount.text = planetData.loyalty.ToString();
        int loyaltyChange = planetData.GetLoyaltyChange();
        if (sCtrl.CheckSeige(planetData) > -1)
        {
            loyaltyChange = 0;
        }
        if (loyaltyChange >= 0)
        {
            discontentChange.text = "+" + loyaltyChange.ToString();
        }
        else
        {
            discontentChange.text = loyaltyChange.ToString();
        }

        // The loyalty cap is a fixed 100 rather than a planet field; ShowCommand uses the same 100
        // limit to allow the action.
        discontentMax.text = LanguageCollect.Instance.GetMenuName(1969) + "100";

        if (sCtrl.CheckSeige(planetData) > -1)
        {
            loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(4540), "");
        }
        else if (planetData.feature == 0)
        {
            loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(featureData.name), "");
        }
        else
        {
            loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(4536), discontentChange.text);
            // Loyalty's base contribution is + 1, smaller than the other stats' bases.
            loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(4416), "+ 1");

            if (governorId > 0)
            {
                Commander governorData = Informations.Instance.GetCommander(governorId);
                // The governor adds a twentieth of administer with half-to-even rounding.
                // Administer 70 gives 3.5, shown as + 4; administer 50 gives 2.5, shown as + 2.
                loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(4537), "+ " + Mathf.RoundToInt(governorData.administer * 0.05f));

                if (planetData.faction == 9 && faction.policyStatus[20].learned == 2)
                {
                    loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(834), "+ 2");
                }
                if (planetData.faction == 10 && faction.policyStatus[27].learned == 2)
                {
                    loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(871), "+ 3");
                }
                if (governorData.SkillsContain(23))
                {
                    loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(222), "+ 1");
                }
            }

            // Faction prestige adds one per full hundred; prestige 250 gives + 2. This row is
            // added with or without a governor.
            loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(4538), "+ " + Mathf.FloorToInt(faction.prestige / 100));

            if (planetData.faction == 1 && faction.policyStatus[11].learned == 2)
            {
                loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(585), "+ 1");
            }
            if (planetData.faction == 2 && faction.policyStatus[5].learned == 2)
            {
                loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(609), "+ 1");
            }
            // Some policy rows carry negative values, written as "- 1" in the same text format.
            if (planetData.faction == 4 && faction.policyStatus[0].learned == 2)
            {
                loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(664), "- 1");
            }
            if (planetData.faction == 6 && faction.policyStatus[11].learned == 2)
            {
                loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(735), "+ 1");
            }
            if (planetData.faction == 7 && faction.policyStatus[0].learned == 2)
            {
                loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(754), "- 1");
            }
            if (planetData.faction == 12 && faction.policyStatus[5].learned == 2)
            {
                loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(909), "+ 1");
            }
            if (planetData.faction == 13 && faction.policyStatus[0].learned == 2)
            {
                loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(934), "+ 1");
            }

            // Fleet commanders with talent 3 add 1 each to a single shared entry, rather than the
            // 2 used for trade and industry.
            int talentLoyalty = 0;
            foreach (Fleet fleetData in faction.fleets)
            {
                Commander commanderData = Informations.Instance.GetCommander(fleetData.commander);
                if (commanderData.talent == 3)
                {
                    talentLoyalty++;
                    loyaltySourceData[LanguageCollect.Instance.GetMenuName(98)] = "+ " + talentLoyalty;
                }
            }

            // The discontent action bonus is 5 plus an eighth of the governor's administer,
            // rounded. Administer 80 gives 5 + 10 = 15.
            int discontentActionChange = 0;
            if (planetData.discontentActOver)
            {
                discontentActionChange = 5;
                if (governorId > 0)
                {
                    discontentActionChange += Mathf.RoundToInt(Informations.Instance.GetCommander(governorId).administer * 0.125f);
                    loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(4543), "+ " + discontentActionChange);
                }
                else
                {
                    loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(1925), "+ " + discontentActionChange);
                }

                if (planetData.faction == 6 && faction.policyStatus[17].learned == 2)
                {
                    // Percentage policy bonuses are truncated; an action bonus of 15 at 0.2 gives
                    // 3.
                    loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(741), "+ " + (int)(discontentActionChange * 0.2));
                }

                if (planetData.faction == 9 && faction.policyStatus[13].learned == 2)
                {
                    loyaltySourceData.Add(LanguageCollect.Instance.GetMenuName(827), "+ " + (int)(discontentActionChange * 0.2));
                }
            }

        }
        discontentChange.GetComponent<HoverTipController>().SetData(TipType.TextList, loyaltySourceData);

        // Defence follows the same layout, with a base of + 10 and the governor weighted at 0.2.
        defenceCount.text = planetData.defence.ToString();
        int defencePerDay = planetData.GetDefenceChange();
        if (sCtrl.CheckSeige(planetData) > -1)
        {
            defencePerDay = 0;
        }
        if (defencePerDay >= 0)
        {
            defenceChange.text = "+" + defencePerDay.ToString();
        }
        else
        {
            defenceChange.text = defencePerDay.ToString();
        }

        defenceMax.text = LanguageCollect.Instance.GetMenuName(1969) + planetData.defenceMax.ToString();

        if (sCtrl.CheckSeige(planetData) > -1)
        {
            defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(4540), "");
        }
        else if (planetData.feature == 0)
        {
            defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(featureData.name), "");
        }
        else
        {
            defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(4536), defenceChange.text);
            defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(4416), "+ 10");

            if (governorId > 0)
            {
                Commander governorData = Informations.Instance.GetCommander(governorId);
                // Administer 62 gives 12.4, shown as + 12.
                defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(4537), "+ " + Mathf.RoundToInt(governorData.administer * 0.2f));


                if (planetData.faction == 13 && faction.policyStatus[5].learned == 2)
                {
                    defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(939), "+ 5");
                }
                // A governor with talent 45 adds + 10, and skill 22 below adds + 4.
                if (governorData.talent == 45)
                {
                    defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(140), "+ 10");
                }

                if (governorData.SkillsContain(22))
                {
                    defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(221), "+ 4");
                }
            }

            if (planetData.faction == 1 && faction.policyStatus[5].learned == 2)
            {
                defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(579), "+ 2");
            }
            if (planetData.faction == 2 && faction.policyStatus[11].learned == 2)
            {
                defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(615), "+ 3");
            }
            if (planetData.faction == 5 && faction.policyStatus[18].learned == 2)
            {
                defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(712), "+ 5");
            }
            if (planetData.faction == 9 && faction.policyStatus[5].learned == 2)
            {
                defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(819), "+ 2");
            }
            if (planetData.faction == 12 && faction.policyStatus[12].learned == 2)
            {
                defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(916), "+ 3");
            }
            if (planetData.faction == 15 && faction.policyStatus[5].learned == 2)
            {
                defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(999), "+ 2");
            }



            // The defence action bonus is 15 plus the governor's full administer. Administer 40
            // gives 55, and a 0.15 policy share of 55 is 8.25, truncated to 8.
            int defenceActionChange = 0;
            if (planetData.defenceActOver)
            {
                defenceActionChange = 15;
                if (governorId > 0)
                {
                    defenceActionChange += Mathf.RoundToInt(Informations.Instance.GetCommander(governorId).administer * 1);
                    defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(4544), "+ " + defenceActionChange);
                }
                else
                {
                    defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(1926), "+ " + defenceActionChange);
                }


                if (planetData.faction == 2 && faction.policyStatus[12].learned == 2)
                {
                    defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(616), "+ " + (int)(defenceActionChange * 0.3));
                }

                if (planetData.faction == 5 && faction.policyStatus[4].learned == 2)
                {
                    defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(698), "+ " + (int)(defenceActionChange * 0.15));
                }

                if (planetData.faction == 14 && faction.policyStatus[0].learned == 2)
                {
                    defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(964), "+ " + (int)(defenceActionChange * 0.15));
                }


                if (planetData.feature == 4)
                {
                    defenceSourceData.Add(LanguageCollect.Instance.GetMenuName(2767), "+ " + (int)(defenceActionChange * 0.2));
                }
            }

        }
        defenceChange.GetComponent<HoverTipController>().SetData(TipType.TextList, defenceSourceData);

        // Set only when the planet belongs to the player's faction. It gates the fort buttons, the
        // planet list, the command area and the governor panels.
        bool flag2 = planetData.faction == Controller.playFaction;

        // Each of the five slots is reset: its button is enabled only for the player, its
        // highlight is hidden, and both its fort and menu containers are emptied. planetData.forts
        // must therefore have at least five entries.
        for (int i = 0; i < 5; i++)
        {
            fortButtons[i].enabled = flag2;
            fortSelects[i].SetActive(false);
            for (int j = fortBacks[i].childCount - 1; j >= 0; j--)
            {
                Destroy(fortBacks[i].GetChild(j).gameObject);
            }
            for (int j = fortMenuBacks[i].childCount - 1; j >= 0; j--)
            {
                Destroy(fortMenuBacks[i].GetChild(j).gameObject);
            }
            // A fort id above 0 loads the matching prefab (id 2 loads "fort2"); 0 leaves the slot
            // empty.
            if (planetData.forts[i] > 0)
            {
                GameObject fortUI = Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/fort" + planetData.forts[i])) as GameObject;
                fortUI.transform.SetParent(fortBacks[i], false);
            }
        }


        planetListUI.SetActive(flag2);
        commandBack.SetActive(flag2);

        // The governor portrait is shown for any owner and loaded by governor id, so governor 12
        // loads "heroHeadSmall12".
        if (planetData.governor != 0)
        {
            governorHeadBack.gameObject.SetActive(true);
            GameObject heroHeadUI = Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + planetData.governor)) as GameObject;
            heroHeadUI.transform.SetParent(governorHeadBack, false);
        }
        else
        {
            governorHeadBack.gameObject.SetActive(false);
        }


        // For the player's planet the list must be built before CheckPlanetSelect, which reads
        // planets[i] and planetPageCount, and ShowCommand then sets up the action buttons.
        if (flag2)
        {
            ShowPlanetManage();
            CheckPlanetSelect(planetId);
            ShowCommand(planetId);
            // Exactly one of noGovUI and govUI is active, depending on whether a governor is set.
            if (planetData.governor == 0)
            {
                noGovUI.SetActive(true);
                govUI.SetActive(false);
            }
            else
            {
                noGovUI.SetActive(false);
                govUI.SetActive(true);
            }
        }
        else
        {
            // For other factions' planets both governor panels are hidden.
            noGovUI.SetActive(false);
            govUI.SetActive(false);
        }

        // The help tips do not depend on the planet and are reapplied on every Show.
        SetTipData();
    }

    /// <summary>
    /// Attaches fixed localized help texts to the three governor buttons and the five section
    /// titles.
    /// </summary>
    void SetTipData()
    {
        appointButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4515));
        replaceButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4516));
        displaceButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4517));
        tradeTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4518));
        industryTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4519));
        loyaltyTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4520));
        defenceTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4521));
        fortTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4526));
    }

    /// <summary>
    /// Rebuilds the button list of the player's planets. All buttons go into one container and
    /// paging works by moving that container, not by creating only the visible six.
    /// </summary>
    public void ShowPlanetManage()
    {
        for (int i = planetsBack.childCount - 1; i >= 0; i--)
        {
            Destroy(planetsBack.GetChild(i).gameObject);
        }

        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);

        // Ceiling division by six: 13 planets give 2 full pages plus a remainder, so 3 pages,
        // while 12 give 2. With no planets the count is 0, the label reads "1 / 0" and both arrows
        // are disabled.
        planetPageCount = faction.planets.Count / 6;
        if (faction.planets.Count % 6 > 0)
        {
            planetPageCount++;
        }

        pageText.text = LanguageCollect.Instance.GetMenuName(1841, currentPage.ToString() + " / " + planetPageCount.ToString());

        // Each arrow is enabled only when a page exists in its direction.
        pageUpButton.GetComponent<ArrowLeftRightButton>().Enable(currentPage > 1);
        pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(currentPage < planetPageCount);

        // A new list replaces the old one because the old buttons were destroyed above; the list
        // ends up parallel to faction.planets.
        planets = new List<Button>();
        int planetCount = faction.planets.Count;

        // Sets the offset directly, with no AnchorTo call, at 234 units per page, so page 3 sits
        // at y = 468.
        planetsBack.anchoredPosition = new Vector3(0, 234 * (currentPage - 1), 0);

        for (int i = 0; i < planetCount; i++)
        {
            int planetId = faction.planets[i];
            GameObject planetUI = Instantiate(Resources.Load("Prefabs/UI/Strategy/planetButton")) as GameObject;
            planetUI.transform.SetParent(planetsBack, false);
            planetUI.GetComponent<PlanetButton>().Show(planetId);
            planets.Add(planetUI.GetComponent<Button>());
        }
    }

    /// <summary>
    /// Highlights the button whose planet id equals id and moves the list to the page that holds
    /// it. It needs planets built from the same faction.planets, or planets[i] goes out of range.
    /// </summary>
    public void CheckPlanetSelect(int id)
    {
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        int planetCount = faction.planets.Count;
        int pageIndex = 0;
        for (int i = 0; i < planetCount; i++)
        {
            if (faction.planets[i] == id)
            {
                // If id is not found, pageIndex stays 0, page 1 is shown and no button is
                // selected. If id appears twice, the later position wins.
                pageIndex = i;
            }
            planets[i].GetComponent<PlanetButton>().Select(faction.planets[i] == id);
        }
        // Index 7 gives 7 / 6 + 1 = page 2, at offset 234.
        currentPage = pageIndex / 6 + 1;
        // Moves the list with AnchorTo, unlike the direct assignment in ShowPlanetManage.
        planetsBack.AnchorTo(new Vector3(0, 234 * (currentPage - 1), 0), 0.1f);

        pageText.text = LanguageCollect.Instance.GetMenuName(1841, currentPage.ToString() + " / " + planetPageCount.ToString());

        pageUpButton.GetComponent<ArrowLeftRightButton>().Enable(currentPage > 1);
        pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(currentPage < planetPageCount);
    }

    /// <summary>
    /// Shows the four action costs and sets which action and governor buttons can be pressed, with
    /// tips that give the reason when an action is blocked. Costs are colored by affordability
    /// alone, separately from the other checks.
    /// </summary>
    public void ShowCommand(int planetId)
    {
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        Planet planet = Informations.Instance.GetPlanet(planetId);

        tradeCost.text = planet.GetTradeCost().ToString();
        industryCost.text = planet.GetIndustryCost().ToString();
        discontentCost.text = planet.GetLoyaltyCost().ToString();
        defenceCost.text = planet.GetDefenceCost().ToString();

        // Replace and displace are disabled only when a governor exists and is busy; with no
        // governor both stay enabled.
        if (planet.governor > 0 && Informations.Instance.GetCommander(planet.governor).busying)
        {
            replaceButton.GetComponent<TalkUIButton>().Enable(false);
            displaceButton.GetComponent<TalkUIButton>().Enable(false);
        }
        else
        {
            replaceButton.GetComponent<TalkUIButton>().Enable(true);
            displaceButton.GetComponent<TalkUIButton>().Enable(true);
        }

        //贸易
        if (faction.gold >= planet.GetTradeCost() && !planet.tradeActOver
            && planet.trade < planet.tradeMax
            && sCtrl.CheckSeige(planet) == -1
            && planet.feature != 0)
        {
            // Reached only when the faction can pay, the trade action is unused, trade is below
            // its cap, there is no siege and the feature is not 0.
            tradeButton.GetComponent<TalkUIButton>().Enable(true);
            tradeButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4522));
        }
        else
        {
            // The reasons are tested in a fixed order (feature 0, siege, action used, cap reached,
            // gold) and the first match sets the tip. A maxed planet that is also unaffordable
            // therefore shows the cap tip.
            tradeButton.GetComponent<TalkUIButton>().Enable(false);
            if (planet.feature == 0)
            {
                tradeButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(2763));
            }
            else if (sCtrl.CheckSeige(planet) > 0)
            {
                tradeButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4602));
            }
            else if (planet.tradeActOver)
            {
                tradeButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4600));
            }
            else if (planet.trade >= planet.tradeMax)
            {
                tradeButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4601));
            }
            else if (faction.gold < planet.GetTradeCost())
            {
                tradeButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4599));
            }
        }

        //商业
        if (faction.gold >= planet.GetIndustryCost() && !planet.industryActOver
            && planet.industry < planet.industryMax
            && sCtrl.CheckSeige(planet) == -1
            && planet.feature != 0)
        {
            // Same five conditions as trade, applied to the industry action, its cost and
            // industryMax.
            industryButton.GetComponent<TalkUIButton>().Enable(true);
            industryButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4523));
        }
        else
        {
            // Same reason order as trade, using industry's fields.
            industryButton.GetComponent<TalkUIButton>().Enable(false);
            if (planet.feature == 0)
            {
                industryButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(2763));
            }
            else if (sCtrl.CheckSeige(planet) > 0)
            {
                industryButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4602));
            }
            else if (planet.industryActOver)
            {
                industryButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4600));
            }
            else if (planet.industry >= planet.industryMax)
            {
                industryButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4601));
            }
            else if (faction.gold < planet.GetIndustryCost())
            {
                industryButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4599));
            }
        }

        //安抚
        if (faction.gold >= planet.GetLoyaltyCost() && !planet.discontentActOver
            && planet.loyalty < 100
            && sCtrl.CheckSeige(planet) == -1
            && planet.feature != 0)
        {
            // For loyalty the cap check uses the fixed 100 also shown in discontentMax.
            discontentButton.GetComponent<TalkUIButton>().Enable(true);
            discontentButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4524));
        }
        else
        {
            // Same reason order, with loyalty >= 100 as the cap case.
            discontentButton.GetComponent<TalkUIButton>().Enable(false);
            if (planet.feature == 0)
            {
                discontentButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(2763));
            }
            else if (sCtrl.CheckSeige(planet) > 0)
            {
                discontentButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4602));
            }
            else if (planet.discontentActOver)
            {
                discontentButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4600));
            }
            else if (planet.loyalty >= 100)
            {
                discontentButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4601));
            }
            else if (faction.gold < planet.GetLoyaltyCost())
            {
                discontentButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4599));
            }
        }

        //防御
        if (faction.gold >= planet.GetDefenceCost() && !planet.defenceActOver
            && planet.defence < planet.defenceMax
            && sCtrl.CheckSeige(planet) == -1
            && planet.feature != 0)
        {
            // Same five conditions applied to defence, its cost and defenceMax.
            defenceButton.GetComponent<TalkUIButton>().Enable(true);
            defenceButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4525));
        }
        else
        {
            // Same reason order as the other actions, using the defence fields.
            defenceButton.GetComponent<TalkUIButton>().Enable(false);
            if (planet.feature == 0)
            {
                defenceButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(2763));
            }
            else if (sCtrl.CheckSeige(planet) > 0)
            {
                defenceButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4602));
            }
            else if (planet.defenceActOver)
            {
                defenceButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4600));
            }
            else if (planet.defence >= planet.defenceMax)
            {
                defenceButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4601));
            }
            else if (faction.gold < planet.GetDefenceCost())
            {
                defenceButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4599));
            }
        }

        // Each cost text uses the dark color (17,17,17) when gold covers the cost and the reddish
        // one otherwise, whether or not the action is blocked for another reason.
        if (faction.gold >= planet.GetTradeCost())
        {
            tradeCost.color = new Color32(17, 17, 17, 255);
        }
        else
        {
            tradeCost.color = new Color32(173, 41, 11, 255);
        }
        if (faction.gold >= planet.GetIndustryCost())
        {
            industryCost.color = new Color32(17, 17, 17, 255);
        }
        else
        {
            industryCost.color = new Color32(173, 41, 11, 255);
        }
        if (faction.gold >= planet.GetLoyaltyCost())
        {
            discontentCost.color = new Color32(17, 17, 17, 255);
        }
        else
        {
            discontentCost.color = new Color32(173, 41, 11, 255);
        }
        if (faction.gold >= planet.GetDefenceCost())
        {
            defenceCost.color = new Color32(17, 17, 17, 255);
        }
        else
        {
            defenceCost.color = new Color32(173, 41, 11, 255);
        }
    }

    /// <summary>
    /// Moves the list back one page when not on page 1: it plays the click, updates the label and
    /// arrows, and moves the container. On page 1 it does nothing and ends without yielding.
    /// </summary>
    public IEnumerator IPageUp()
    {
        if (currentPage > 1)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            this.currentPage--;
            pageText.text = LanguageCollect.Instance.GetMenuName(1841, currentPage.ToString() + " / " + planetPageCount.ToString());
            // Page 2 gives x = 234, the same per-page step used by ShowPlanetManage and
            // CheckPlanetSelect.
            int x = 234 * (currentPage - 1);
            pageUpButton.GetComponent<ArrowLeftRightButton>().Enable(currentPage > 1);
            pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(currentPage < planetPageCount);
            planetsBack.AnchorTo(new Vector3(0, x, 0), 0.1f);
            yield return 0.1f;
        }
    }

    /// <summary>
    /// Mirror of IPageUp, bounded by planetPageCount, so it never moves past the last page built by
    /// ShowPlanetManage.
    /// </summary>
    public IEnumerator IPageDown()
    {
        if (currentPage < planetPageCount)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            this.currentPage++;
            pageText.text = LanguageCollect.Instance.GetMenuName(1841, currentPage.ToString() + " / " + planetPageCount.ToString());
            int x = 234 * (currentPage - 1);
            pageUpButton.GetComponent<ArrowLeftRightButton>().Enable(currentPage > 1);
            pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(currentPage < planetPageCount);
            planetsBack.AnchorTo(new Vector3(0, x, 0), 0.1f);
            yield return 0.1f;
        }
    }

    /// <summary>
    /// Opens the build menu under fort slot id, which must be 0 to 4. Every slot's menu container
    /// is emptied first so only one menu exists at a time, and only slot id keeps its highlight.
    /// </summary>
    public void SelectFort(int planetId, int id)
    {
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        Planet planet = Informations.Instance.GetPlanet(planetId);
        for (int i = 0; i < 5; i++)
        {
            for (int j = fortMenuBacks[i].childCount - 1; j >= 0; j--)
            {
                Destroy(fortMenuBacks[i].GetChild(j).gameObject);
            }
        }
        for (int i = 0; i < 5; i++)
        {
            fortSelects[i].SetActive(id == i);
        }

        // The menu prefab is chosen by how many forts the player's faction can build; 3 buildable
        // forts load "fortUIBack3".
        GameObject fortBuildUI = Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/fortUIBack" + faction.buildableForts.Count)) as GameObject;
        fortBuildUI.transform.SetParent(fortMenuBacks[id], false);
        fortBuildCtrl = fortBuildUI.GetComponent<FortBuildUI>();
        // The new menu's FortBuildUI is kept in fortBuildCtrl and given the planet and slot.
        fortBuildCtrl.Show(planetId, id);
    }
}
