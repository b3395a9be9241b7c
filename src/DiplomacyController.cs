/*
 * Drives a diplomacy screen: it rebuilds a minimap of planet markers and faction flag buttons,
 * then fills a detail panel and an action menu for the faction held in target, and slides in a
 * paged list of that faction's planets. Show must run ShowMap before SelectTarget, because
 * SelectTarget reads the planetIcons array and flagButtons list that ShowMap rebuilds.
 * SelectTarget only accepts factions that pass CheckTarget, and the paging coroutines read the
 * planet count of whatever faction target names. Faction and planet data come from
 * Informations.Instance and every visible string from LanguageCollect by menu id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiplomacyController : MonoBehaviour {
    /// <summary>
    /// Indexed by planet id minus one; ShowMap replaces it on each call and fills only the first
    /// Informations.planetNum slots.
    /// </summary>
    public PlanetIcon[] planetIcons;
    public RectTransform planetIconBack;

    public RectTransform flagButtonBack;
    public List<Button> flagButtons;

    public Button actButton;
    public Button backButton;

    public RectTransform leaderBack, flagBack, factionColorBack;

    public Text factionName, prestige, power, rich, relation;
    public Text prestigeTitle, powerTitle, richTitle, relationTitle;

    public GameObject optionMenu;
    public RectTransform optionBack;
    public List<Button> options;
    public Text detailText;

    /// <summary>
    /// Faction id shown in the detail panel; SelectTarget writes it only when the id passes
    /// CheckTarget, so a rejected pick keeps the previous value, and the Choose Planet coroutines
    /// read it.
    /// </summary>
    public int target;

    public GameObject choosePlanetBack;
    public Button choosePlanetUpButton, choosePlanetDownButton, choosePlanetCancelButton;
    public List<Button> choosePlanetButtons;
    public RectTransform choosePlanetPanel;
    /// <summary>
    /// Zero-based page of the planet list; each page holds five buttons and scrolls the panel by
    /// 160 units.
    /// </summary>
    public int choosePlanetPage;
    /// <summary>
    /// Anchored positions the planet chooser moves between: the left one before showing and after
    /// hiding, the right one while open.
    /// </summary>
    Vector3 choosePlanetUILeft = new Vector3(-640, 3, 0);
    Vector3 choosePlanetUIRight = new Vector3(75, 3, 0);

    #region Initiate
    /// <summary>
    /// Public entry point; ShowMap must come first since SelectTarget marks flags and scales planet
    /// icons built there.
    /// </summary>
    public void Show() {
        ShowMap();

        //判断目标
        SelectTarget(target);

        //数据提示
        SetTipData();
    }

    /// <summary>
    /// Called on every Show, so the tip data is set again on the same HoverTipController components
    /// found with GetComponent.
    /// </summary>
    void SetTipData() {
        prestigeTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4451));
        powerTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4452));
        richTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4453));
        relationTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4454));
        actButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4455));
    }


    /// <summary>
    /// Rejects the player's own faction and any faction whose active value is not 1; SelectTarget
    /// uses this to choose between the full panel and placeholder text.
    /// </summary>
    public bool CheckTarget(int id) {
        bool flag = true;
        if (id == Controller.playFaction) {
            flag = false;
        }
        else if (Informations.Instance.GetFaction(id).active != 1) {
            flag = false;
        }
        return flag;
    }

    #endregion

    #region Map
    void ShowMap() {
        //清理
        for (int i = planetIconBack.childCount - 1; i >= 0; i--) {
            Destroy(planetIconBack.GetChild(i).gameObject);
        }
        for (int i = flagButtonBack.childCount - 1; i >= 0; i--) {
            Destroy(flagButtonBack.GetChild(i).gameObject);
        }
        for (int i = choosePlanetPanel.childCount - 1; i >= 0; i--) {
            Destroy(choosePlanetPanel.GetChild(i).gameObject);
        }

        planetIcons = new PlanetIcon[70];
        flagButtons = new List<Button>();

        //添加星球标示
        for (int i = 1; i <= Informations.planetNum; i++) {
            Planet planet = Informations.Instance.GetPlanet(i);
            // One icon per planet, placed at the planet's stored minimap point and tagged with its
            // 1-based id.
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefabs/UI/MiniMap/planetIcon"));
            gameObject.transform.SetParent(planetIconBack, false);
            gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(planet.MiniMapPoint.x, planet.MiniMapPoint.y, 0);
            PlanetIcon planetIcon = gameObject.GetComponent<PlanetIcon>();
            planetIcon.id = i;

            // The prefab's default color children are removed and replaced with the prefab chosen
            // by the owning faction's colorStyle, e.g. colorStyle 3 loads planetIconColor3.
            for (int j = planetIcon.spriteBack.childCount - 1; j >= 0; j--) {
                Destroy(planetIcon.spriteBack.GetChild(j).gameObject);
            }
            int colorID = Informations.Instance.GetFaction(planet.faction).colorStyle;
            GameObject gameObject2 = (GameObject)Instantiate(Resources.Load("Prefabs/UI/MiniMap/PlanetIconColor/planetIconColor" + colorID.ToString()));
            gameObject2.transform.SetParent(planetIcon.spriteBack, false);

            // Planet ids start at 1, so planet i is stored at index i - 1; later loops use the
            // same offset.
            int id = i - 1;
            planetIcons[id] = planetIcon;
        }

        //自己星球标识
        List<int> ownPlanets = Informations.Instance.GetFaction(Controller.playFaction).planets;
        // The selected marker is switched on for planets the player owns and off for all others,
        // so a rebuild keeps no stale marker.
        for (int i = 0; i < Informations.planetNum; i++) {
            int id = i + 1;
            if (ownPlanets.Contains(id)) {
                planetIcons[i].selected.SetActive(true);
            }
            else {
                planetIcons[i].selected.SetActive(false);
            }
        }

        //添加势力图标
        for (int i = 1; i < Informations.factionNum; i++) {
            Faction faction = Informations.Instance.GetFaction(i);
            // A faction without a planet has no place on the map for its flag.
            if (i != Controller.playFaction && faction.active == 1 && faction.GetGreatestPlanet() > 0) {
                int greatestPlanet = faction.GetGreatestPlanet();
                GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefabs/UI/MiniMap/factionIcon"));
                gameObject.transform.SetParent(flagButtonBack, false);
                gameObject.GetComponent<FactionIcon>().Show(i);
                // The flag sits on the icon of the faction's greatest planet, found with the same
                // minus-one offset used when filling planetIcons.
                gameObject.GetComponent<RectTransform>().anchoredPosition = planetIcons[greatestPlanet - 1].GetComponent<RectTransform>().anchoredPosition;

                flagButtons.Add(gameObject.GetComponent<Button>());
            }
        }
    }

    /// <summary>
    /// Highlights the chosen flag, then either fills the panel and option menu for a faction that
    /// passes CheckTarget or shows placeholder text.
    /// </summary>
    public void SelectTarget(int factionId) {
        // Rebuilt on each call; it holds only the option buttons created further down.
        options = new List<Button>();
        Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);

        //标示为选中
        for (int i = flagButtons.Count - 1; i >= 0; i--) {
            // Every flag is compared with the id, so only the matching flag is selected and all
            // others are deselected; none is selected if the id has no flag.
            flagButtons[i].GetComponent<FactionIcon>().Select(flagButtons[i].GetComponent<FactionIcon>().id == factionId);
        }

        //清理
        for (int i = leaderBack.childCount - 1; i >= 0; i--) {
            Destroy(leaderBack.GetChild(i).gameObject);
        }
        for (int i = flagBack.childCount - 1; i >= 0; i--) {
            Destroy(flagBack.GetChild(i).gameObject);
        }
        for (int i = factionColorBack.childCount - 1; i >= 0; i--) {
            Destroy(factionColorBack.GetChild(i).gameObject);
        }

        if (CheckTarget(factionId)) {
            target = factionId;
            Faction faction = Informations.Instance.GetFaction(factionId);

            //清理
            for (int i = optionBack.childCount - 1; i >= 0; i--) {
                Destroy(optionBack.GetChild(i).gameObject);
            }


            //添加新的内容
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadBig/heroHeadBig" + faction.leader));
            gameObject.transform.SetParent(leaderBack, false);
            GameObject gameObject2 = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Flag/flag" + faction.colorStyle));
            gameObject2.transform.SetParent(flagBack, false);
            GameObject gameObject3 = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/FactionColorBack/factionColorBack" + faction.colorStyle));
            gameObject3.transform.SetParent(factionColorBack, false);

            //修改地图星球标记
            for (int i = 0; i < Informations.planetNum; i++) {
                int id = i + 1;
                if (faction.planets.Contains(id)) {
                    planetIcons[i].GetComponent<RectTransform>().localScale = new Vector3(1.4f, 1.4f, 1f);
                }
                else {
                    planetIcons[i].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                }
            }


            factionName.text = LanguageCollect.Instance.GetMenuName(faction.name);
            // Prestige bands are below 100, 100–299, 300–599, 600–899 and 900 or more; e.g. 450
            // takes the third text.
            if (faction.prestige < 100) {
                prestige.text = LanguageCollect.Instance.GetMenuName(3177);
            }
            else if (faction.prestige < 300) {
                prestige.text = LanguageCollect.Instance.GetMenuName(3178);
            }
            else if (faction.prestige < 600) {
                prestige.text = LanguageCollect.Instance.GetMenuName(3179);
            }
            else if (faction.prestige < 900) {
                prestige.text = LanguageCollect.Instance.GetMenuName(3180);
            }
            else {
                prestige.text = LanguageCollect.Instance.GetMenuName(3181);
            }

            // Power needs both a ratio to the player's total and an absolute floor: 60000 against
            // 15000 gives ratio 4 and the first text; 30000 against 20000 gives 1.5, fails the 3
            // and 2 checks and takes the third since 30000 is at least 10000; 4000 falls to the
            // last text whatever the ratio.
            float ratio1 = faction.TotalPower() / (float)playerFaction.TotalPower();
            if (ratio1 >= 3 && faction.TotalPower() >= 50000) {
                power.text = LanguageCollect.Instance.GetMenuName(1988);
            }
            else if (ratio1 >= 2 && faction.TotalPower() >= 20000) {
                power.text = LanguageCollect.Instance.GetMenuName(1989);
            }
            else if (ratio1 >= 0.5 && faction.TotalPower() >= 10000) {
                power.text = LanguageCollect.Instance.GetMenuName(1990);
            }
            else if (ratio1 >= 0.2 && faction.TotalPower() >= 5000) {
                power.text = LanguageCollect.Instance.GetMenuName(1991);
            }
            else {
                power.text = LanguageCollect.Instance.GetMenuName(1992);
            }

            // Same two-part test on resources, but the lower floors are 5000 and 3000; e.g. 6000
            // against 10000 gives ratio 0.6 and the third text.
            float ratio2 = faction.TotalResource() / (float)playerFaction.TotalResource();
            if (ratio2 >= 3 && faction.TotalResource() >= 50000) {
                rich.text = LanguageCollect.Instance.GetMenuName(1993);
            }
            else if (ratio2 >= 2 && faction.TotalResource() >= 20000) {
                rich.text = LanguageCollect.Instance.GetMenuName(1994);
            }
            else if (ratio2 >= 0.5 && faction.TotalResource() >= 5000) {
                rich.text = LanguageCollect.Instance.GetMenuName(1995);
            }
            else if (ratio2 >= 0.2 && faction.TotalResource() >= 3000) {
                rich.text = LanguageCollect.Instance.GetMenuName(1996);
            }
            else {
                rich.text = LanguageCollect.Instance.GetMenuName(1997);
            }

            // relationTable is indexed by faction id; bands are 90 and up, 70–89, 50–69, 30–49 and
            // below 30.
            int r = playerFaction.relationTable[factionId];
            if (r >= 90) {
                relation.text = LanguageCollect.Instance.GetMenuName(1998);
            }
            else if (r >= 70) {
                relation.text = LanguageCollect.Instance.GetMenuName(1999);
            }
            else if (r >= 50) {
                relation.text = LanguageCollect.Instance.GetMenuName(2000);
            }
            else if (r >= 30) {
                relation.text = LanguageCollect.Instance.GetMenuName(2001);
            }
            else {
                relation.text = LanguageCollect.Instance.GetMenuName(2002);
            }

            //可选内容
            int optionNum = 0;
            List<int> optionText = new List<int>();
            bool confuse = false;
            if (playerFaction.diplomacyOver[factionId]) {
                confuse = true;
                detailText.text = LanguageCollect.Instance.GetMenuName(2022, LanguageCollect.Instance.GetMenuName(faction.name));
            }
            else if (playerFaction.suzerain > 0) {
                if (playerFaction.suzerain == factionId) {
                    optionNum = 5;
                    optionText = new List<int> { 1975, 1976, 1977, 1978, 1979 };
                    detailText.text = LanguageCollect.Instance.GetMenuName(2003, LanguageCollect.Instance.GetMenuName(faction.name));
                }
                else {
                    confuse = true;
                    detailText.text = LanguageCollect.Instance.GetMenuName(2009, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(playerFaction.suzerain).name));
                }
            }
            else if (playerFaction.vassals.Contains(factionId)) {
                optionNum = 7;
                optionText = new List<int> { 1975, 1976, 1977, 1978, 2905, 1980, 1981 };
                detailText.text = LanguageCollect.Instance.GetMenuName(2004, LanguageCollect.Instance.GetMenuName(faction.name));
            }
            else if (playerFaction.allies.Contains(factionId)) {
                optionNum = 7;
                optionText = new List<int> { 1975, 1976, 1977, 1978, 1982, 1983, 1984 };
                detailText.text = LanguageCollect.Instance.GetMenuName(2005, LanguageCollect.Instance.GetMenuName(faction.name));
            }
            else if (faction.suzerain > 0 && faction.suzerain != Controller.playFaction) {
                confuse = true;
                detailText.text = LanguageCollect.Instance.GetMenuName(2006, LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(faction.suzerain).name));
            }
            else if (playerFaction.enemies.Contains(factionId)) {
                optionNum = 3;
                optionText = new List<int> { 1985, 1982, 1983 };
                detailText.text = LanguageCollect.Instance.GetMenuName(2007, LanguageCollect.Instance.GetMenuName(faction.name));
            }
            else {
                optionNum = 6;
                optionText = new List<int> { 1975, 1976, 1986, 1982, 1983, 1987 };
                // A peaceTime of 0, exactly 1, and anything else each pick their own message; the
                // last two also pass the number as text.
                if (playerFaction.peaceTime[factionId] == 0) {
                    detailText.text = LanguageCollect.Instance.GetMenuName(2008, LanguageCollect.Instance.GetMenuName(faction.name));
                }
                else if (playerFaction.peaceTime[factionId] == 1) {
                    detailText.text = LanguageCollect.Instance.GetMenuName(2446, LanguageCollect.Instance.GetMenuName(faction.name), playerFaction.peaceTime[factionId].ToString());
                }
                else {
                    detailText.text = LanguageCollect.Instance.GetMenuName(2445, LanguageCollect.Instance.GetMenuName(faction.name), playerFaction.peaceTime[factionId].ToString());
                }
            }

            // The menu stays hidden when confuse is set; otherwise its height is 30 plus 35 per
            // option, e.g. 7 options give 30 + 245 = 275.
            optionMenu.SetActive(!confuse);
            if (!confuse) {
                optionMenu.GetComponent<RectTransform>().sizeDelta = new Vector2(165, 30 + optionNum * 35);
                for (int i = 0; i < optionNum; i++) {
                    GameObject gameObject4 = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/selectOption"));
                    gameObject4.transform.SetParent(optionBack, false);
                    gameObject4.GetComponent<SelectOption>().buttonText.text = LanguageCollect.Instance.GetMenuName(optionText[i]);
                    options.Add(gameObject4.GetComponent<Button>());

                    // Each option id maps to its own help text, and every id placed in the lists
                    // above has a case here, so each option button gets a tip.
                    switch (optionText[i]) {
                    case 1975:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4456));
                        break;
                    case 1976:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4457));
                        break;
                    case 1977:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4458));
                        break;
                    case 1978:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4459));
                        break;
                    case 1979:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4460));
                        break;
                    case 1980:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4461));
                        break;
                    case 1981:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4462));
                        break;
                    case 1982:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4467));
                        break;
                    case 1983:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4464));
                        break;
                    case 1984:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4465));
                        break;
                    case 1985:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4466));
                        break;
                    case 1986:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4469));
                        break;
                    case 1987:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4468));
                        break;
                    case 2905:
                        gameObject4.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4463));
                        break;
                    }
                }
            }
        }
        else {
            // For a rejected id the menu is hidden, color backing 0 is loaded, and every stat
            // field gets menu text 1972, while the detail line uses the player's leaderTitle.
            optionMenu.SetActive(false);

            //添加主题色
            GameObject gameObject3 = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/FactionColorBack/factionColorBack0"));
            gameObject3.transform.SetParent(factionColorBack, false);

            factionName.text = LanguageCollect.Instance.GetMenuName(1972);
            prestige.text = LanguageCollect.Instance.GetMenuName(1972);
            power.text = LanguageCollect.Instance.GetMenuName(1972);
            rich.text = LanguageCollect.Instance.GetMenuName(1972);
            relation.text = LanguageCollect.Instance.GetMenuName(1972);
            detailText.text = LanguageCollect.Instance.GetMenuName(1973, LanguageCollect.Instance.GetMenuName(playerFaction.leaderTitle));
        }
    }
    #endregion

    #region Choose Planet
    /// <summary>
    /// Coroutine for StartCoroutine: it snaps the chooser to the left position, rebuilds one button
    /// per planet of target in list order, resets to page 0, then calls AnchorTo toward the right
    /// position with 0.2 and waits those 0.2 seconds.
    /// </summary>
    public IEnumerator ChoosePlanetIn() {
        choosePlanetBack.GetComponent<RectTransform>().anchoredPosition = choosePlanetUILeft;
        choosePlanetBack.SetActive(true);

        Faction faction = Informations.Instance.GetFaction(target);

        // Clearing the list together with the children keeps choosePlanetButtons matched to the
        // buttons created below.
        choosePlanetButtons.Clear();
        for (int i = choosePlanetPanel.childCount - 1; i >= 0; i--) {
            Destroy(choosePlanetPanel.GetChild(i).gameObject);
        }
        choosePlanetPanel.anchoredPosition = new Vector2(0, 0);
        choosePlanetPage = 0;

        int planetNum = faction.planets.Count;
        for (int i = 0; i < planetNum; i++) {
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/choosePlanetButton"));
            gameObject.transform.SetParent(choosePlanetPanel, false);
            int nameID = Informations.Instance.GetPlanet(faction.planets[i]).name;
            gameObject.GetComponent<ChooseOption>().buttonText.text = LanguageCollect.Instance.GetMenuName(nameID);
            choosePlanetButtons.Add(gameObject.GetComponent<Button>());
        }
        // On page 0 up is off, and down is on only with more than five planets, e.g. six planets
        // need a second page.
        choosePlanetUpButton.GetComponent<ArrowLeftRightButton>().Enable(false);
        choosePlanetDownButton.GetComponent<ArrowLeftRightButton>().Enable(planetNum > 5);

        choosePlanetBack.GetComponent<RectTransform>().AnchorTo(choosePlanetUIRight, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Steps one page back and does nothing on page 0; the panel's y offset is page × 160, e.g.
    /// page 1 gives 160.
    /// </summary>
    public IEnumerator ChoosePlanetUp() {
        if (choosePlanetPage > 0) {
            int planetNum = Informations.Instance.GetFaction(target).planets.Count;
            choosePlanetPage -= 1;
            // The last page index is count / 5, minus one when the count divides evenly: 12
            // planets give 2 (pages 0–2), 10 give 1.
            int maxPage = planetNum / 5;
            if (planetNum % 5 == 0) {
                maxPage -= 1;
            }

            Vector2 position = new Vector2(0, choosePlanetPage * 160);
            choosePlanetPanel.AnchorTo(position, 0.1f);
            yield return new WaitForSeconds(0.1f);
            // Arrows are updated only after the 0.1 second wait, from the new page and maxPage.
            choosePlanetUpButton.GetComponent<ArrowLeftRightButton>().Enable(choosePlanetPage > 0);
            choosePlanetDownButton.GetComponent<ArrowLeftRightButton>().Enable(choosePlanetPage < maxPage);
        }
    }

    /// <summary>
    /// Steps one page forward when one exists; with zero planets maxPage is -1, so nothing moves.
    /// </summary>
    public IEnumerator ChoosePlanetDown() {
        int planetNum = Informations.Instance.GetFaction(target).planets.Count;
        int maxPage = planetNum / 5;
        if (planetNum % 5 == 0) {
            maxPage -= 1;
        }
        if (choosePlanetPage < maxPage) {
            choosePlanetPage += 1;

            // This local Vector2 shadows the target field inside the block; the field is only read
            // above it.
            Vector2 target = new Vector2(0, choosePlanetPage * 160);
            choosePlanetPanel.AnchorTo(target, 0.1f);
            yield return new WaitForSeconds(0.1f);
            choosePlanetUpButton.GetComponent<ArrowLeftRightButton>().Enable(choosePlanetPage > 0);
            choosePlanetDownButton.GetComponent<ArrowLeftRightButton>().Enable(choosePlanetPage < maxPage);
        }
    }

    /// <summary>
    /// Moves the chooser toward the left position, waits 0.2 seconds, then deactivates it; its
    /// buttons remain until ChoosePlanetIn or ShowMap clears them.
    /// </summary>
    public IEnumerator ChoosePlanetOut() {
        choosePlanetBack.GetComponent<RectTransform>().AnchorTo(choosePlanetUILeft, 0.2f);
        yield return new WaitForSeconds(0.2f);

        choosePlanetBack.SetActive(false);
    }
    #endregion
}
