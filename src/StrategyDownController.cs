/*
 * Drives the lower strip of the strategy screen: a paged list of the player faction's fleet
 * buttons, a detail panel for one chosen fleet, and the end-of-month button's highlight. Show is
 * the full refresh; it rebuilds the buttons through ShowFleetList before CheckFleetHead indexes
 * fleetButtons. currentPage, the arrow states and fleetListBack's x offset are kept in step by
 * Show, CheckFleetHead and the two paging coroutines, all paging nine fleets at a time.
 * CheckTurnEnd reruns after each selection check so the end-month button reflects whether anything
 * is left to do.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StrategyDownController : MonoBehaviour {
    public RectTransform fleetListBack;
    public RectTransform selectFleetDataBack;
    public GameObject link;
    public Button leftArrow;
    public Button rightArrow;
    public Button endMonthButton;
    public RectTransform selectFleetBoxBack;
    public RectTransform selectFleetHeadBack;
    public Text selectFleetStatus;
    public Text power;
    public Text energy;
    public Text assault;
    public Text bombing;
    public Text powerTitle;
    public Text energyTitle;
    public Text assaultTitle;
    public Text bombingTitle;

    /// <summary>
    /// One button per player fleet, in the same order as faction.fleets, so an index here is also a
    /// fleet index.
    /// </summary>
    public Button[] fleetButtons;
    /// <summary>
    /// Index of the selected player fleet in fleetButtons, or -1 when none is selected.
    /// </summary>
    public int selectPlayerFleet = -1;
    /// <summary>
    /// 1-based page of nine fleets; page p sits at x = (1 - p) * 486, so page 3 is at -972.
    /// </summary>
    public int currentPage = 1;
    public StrategyController sCtrl;

    /// <summary>
    /// Rebuilds the buttons before CheckFleetHead, which reads fleetButtons by fleet index, then
    /// hides the detail panel and sets both arrows for the current page.
    /// </summary>
    public void Show() {
        if (currentPage <= 0) {
            currentPage = 1;
        }
        ShowFleetList();
        CheckFleetHead();
        link.SetActive(false);
        selectFleetDataBack.gameObject.SetActive(false);
        CheckTurnEnd();
        SetTipData();
        leftArrow.GetComponent<ArrowLeftRightButton>().Enable(currentPage > 1);
        rightArrow.GetComponent<ArrowLeftRightButton>().Enable(currentPage < FleetPageCount());
    }

    private void SetTipData() {
        endMonthButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4418));
        powerTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4419));
        energyTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4420));
        assaultTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4421));
        bombingTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4422));
    }

    /// <summary>
    /// Ceiling of fleet count over nine: 18 fleets give 2 pages, 19 give 3, and no fleets give 0,
    /// which leaves both arrows disabled.
    /// </summary>
    int FleetPageCount() {
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        int total = faction.fleets.Count / 9;
        if (faction.fleets.Count % 9 > 0) {
            total++;
        }
        return total;
    }

    /// <summary>
    /// Clears the old buttons and creates one prefab per fleet. Destroy takes effect at frame end,
    /// so old children briefly coexist with the new ones.
    /// </summary>
    public void ShowFleetList() {
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        for (int i = fleetListBack.childCount - 1; i >= 0; i--) {
            Destroy(fleetListBack.GetChild(i).gameObject);
        }
        int fleetCount = faction.fleets.Count;
        fleetButtons = new Button[fleetCount];
        for (int i = 0; i < fleetCount; i++) {
            GameObject fleetButtonObj = (GameObject)(GameObject.Instantiate(Resources.Load("Prefabs/UI/Strategy/fleetHeadButton")));
            fleetButtons[i] = fleetButtonObj.GetComponent<Button>();
            fleetButtons[i].GetComponent<FleetHeadButton>().SetFleet(faction.fleets[i]);
            fleetButtonObj.transform.SetParent(fleetListBack, false);
        }
    }

    /// <summary>
    /// Selects the button whose fleet has the same commander as the fleet on the map's selected
    /// point and scrolls to its page. With no fleet there, it clears every highlight and restores
    /// the stored page offset.
    /// </summary>
    public void CheckFleetHead() {
        StrategyPoint sPoint = sCtrl.GetStrategyPoint(sCtrl.selectPoint);
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        int fleetCount = faction.fleets.Count;
        if (sPoint != null && sPoint.fleet != null) {
            // Reset first, so a fleet on the point that is not the player's leaves the index at
            // -1.
            selectPlayerFleet = -1;
            bool canAct = false;
            // The selected fleet can act only if it is the player's, its moveBackPoint passes
            // CheckPoint, and it has not finished acting.
            if (sPoint.fleet.faction == Controller.playFaction && sCtrl.CheckPoint(sPoint.fleet.moveBackPoint) && !sPoint.fleet.actOver) {
                canAct = true;
            }
            for (int i = 0; i < fleetCount; i++) {
                bool isThis = faction.fleets[i].commander == sPoint.fleet.commander;
                fleetButtons[i].GetComponent<FleetHeadButton>().Select(isThis, canAct);
                if (isThis) {
                    selectPlayerFleet = i;
                }
            }
            if (selectPlayerFleet > -1) {
                // Fleet index 12 gives page 1 + 12 / 9 = 2. The offset jumps here without
                // animating.
                int p = 1 + (selectPlayerFleet / 9);
                if (currentPage != p) {
                    currentPage = p;
                    fleetListBack.anchoredPosition = new Vector3((1 - p) * 486, 0, 0);
                    leftArrow.GetComponent<ArrowLeftRightButton>().Enable(currentPage > 1);
                    rightArrow.GetComponent<ArrowLeftRightButton>().Enable(currentPage < FleetPageCount());
                }
            }
        }
        else {
            selectPlayerFleet = -1;
            for (int i = 0; i < fleetCount; i++) {
                fleetButtons[i].GetComponent<FleetHeadButton>().Select(false, false);
            }
            fleetListBack.anchoredPosition = new Vector3((1 - currentPage) * 486, 0, 0);
        }
        // Selection changes can change what remains to do this month, so the end-month highlight
        // is re-evaluated.
        CheckTurnEnd();
    }

    /// <summary>
    /// Moves one page back, updates the arrows and animates the list to the new offset over 0.1
    /// seconds. On page 1 it does nothing.
    /// </summary>
    public IEnumerator IPageUp() {
        if (currentPage > 1) {
            currentPage--;
            leftArrow.GetComponent<ArrowLeftRightButton>().Enable(currentPage > 1);
            rightArrow.GetComponent<ArrowLeftRightButton>().Enable(currentPage < FleetPageCount());
            Vector3 ap = new Vector3((1 - currentPage) * 486, 0, 0);
            fleetListBack.AnchorTo(ap, 0.1f);
            yield return 0.1f;
        }
    }

    /// <summary>
    /// Mirror of IPageUp. It stops at FleetPageCount, so it never advances with no fleets.
    /// </summary>
    public IEnumerator IPageDown() {
        if (currentPage < FleetPageCount()) {
            currentPage++;
            leftArrow.GetComponent<ArrowLeftRightButton>().Enable(currentPage > 1);
            rightArrow.GetComponent<ArrowLeftRightButton>().Enable(currentPage < FleetPageCount());
            Vector3 ap = new Vector3((1 - currentPage) * 486, 0, 0);
            fleetListBack.AnchorTo(ap, 0.1f);
            yield return 0.1f;
        }
    }

    /// <summary>
    /// Fills the detail panel for any fleet, the player's or not. The box prefab is chosen by the
    /// owner's colorStyle and the portrait by the commander, then the four totals are written as
    /// text.
    /// </summary>
    public void ShowSelectFleet(Fleet fleet) {
        for (int i = selectFleetBoxBack.childCount - 1; i >= 0; i--) {
            Destroy(selectFleetBoxBack.GetChild(i).gameObject);
        }
        for (int i = selectFleetHeadBack.childCount - 1; i >= 0; i--) {
            Destroy(selectFleetHeadBack.GetChild(i).gameObject);
        }
        Faction faction = Informations.Instance.GetFaction(fleet.faction);
        GameObject fleetBoxObj = (GameObject)(GameObject.Instantiate(Resources.Load("Prefabs/UI/Strategy/FleetBox/fleetBox" + faction.colorStyle)));
        fleetBoxObj.transform.SetParent(selectFleetBoxBack, false);
        GameObject fleetHeadObj = (GameObject)(GameObject.Instantiate(Resources.Load("Prefabs/UI/Strategy/FleetHead/fleetHead" + fleet.commander)));
        fleetHeadObj.transform.SetParent(selectFleetHeadBack, false);

        power.text = fleet.TotalPower.ToString();
        energy.text = fleet.TotalEnergy.ToString();
        assault.text = fleet.TotalAssault.ToString();
        bombing.text = fleet.TotalBombing.ToString();

        Faction ctrlFaction = Informations.Instance.GetFaction(Controller.playFaction);
        // For the player's own fleets, the status shows one of two menu strings, depending on
        // actOver. For other fleets it shows the owner's faction name.
        if (fleet.faction == Controller.playFaction) {
            if (fleet.actOver) {
                selectFleetStatus.text = LanguageCollect.Instance.GetMenuName(1934);
            }
            else {
                selectFleetStatus.text = LanguageCollect.Instance.GetMenuName(1933);
            }
        }
        else {
            selectFleetStatus.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(fleet.faction).name);
        }
        // The status colour is checked in order: own faction, then friend, then enemy, with a
        // fourth colour for everyone else. A faction both friend and enemy gets the friend colour.
        if (fleet.faction == Controller.playFaction) {
            selectFleetStatus.color = new Color32(87, 138, 254, 255);
        }
        else if (ctrlFaction.CheckFriend(fleet.faction)) {
            selectFleetStatus.color = new Color32(141, 234, 102, 255);
        }
        else if (ctrlFaction.Enemies.Contains(fleet.faction)) {
            selectFleetStatus.color = new Color32(242, 75, 37, 255);
        }
        else {
            selectFleetStatus.color = new Color32(252, 199, 61, 255);
        }
    }

    /// <summary>
    /// Turns on the end-month animation only when no live fleet can still act and no policy can be
    /// learned now.
    /// </summary>
    private void CheckTurnEnd() {
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        bool hasPolicy = false;
        // Scans policy slots 0 to 29. Learning a new policy is only considered when none of them
        // is marked learned.
        for (int i = 0; i < 30; i++) {
            if (faction.policyStatus[i].learned == 1) {
                hasPolicy = true;
                break;
            }
        }
        bool canLearnPolicy = false;
        if (!hasPolicy && faction.GetAblePolicy().Count > 0) {
            for (int i = faction.GetAblePolicy().Count - 1; i >= 0; i--) {
                int lv = faction.GetAblePolicy()[i];
                // Any single available policy whose gold cost the faction can meet is enough.
                if (faction.gold >= faction.GetPolicyNeedGold(lv)) {
                    canLearnPolicy = true;
                    break;
                }
            }
        }
        bool canAct = false;
        foreach (Fleet fleet in faction.fleets) {
            // Fleets with a nonzero lost value are ignored, even when actOver is false.
            if (fleet.lost == 0 && !fleet.actOver) {
                canAct = true;
                break;
            }
        }
        if (!canAct && !canLearnPolicy) {
            endMonthButton.GetComponent<Animator>().enabled = true;
        }
        else {
            // Disabling the Animator freezes the button at whatever scale it reached, so the scale
            // is reset to 1 explicitly.
            endMonthButton.GetComponent<Animator>().enabled = false;
            endMonthButton.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
    }
}
