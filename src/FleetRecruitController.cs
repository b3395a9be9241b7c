using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Recruit panel for a fleet on its own planet: the faction's buildable units, six to a page, and
/// the fleet's units. The act button recruits or discards the last selection and is enabled only
/// when that is allowed.
/// </summary>
public class FleetRecruitController : MonoBehaviour
{
    public Button backButton;
    public Button actButton;
    public Button pageUp;
    public Button pageDown;
    public Text pageCount;
    public RectTransform recruitList;
    public RectTransform unitList;
    public Text leadText;

    public List<Button> recruitButtons = new List<Button>();
    public List<Button> unitButtons = new List<Button>();

    public int currentPage = 1;
    private int totalPageCount = 1;
    private int pageSize = 6;

    /// <summary>
    /// Rebuilds both lists. A recruit button index is the index in the faction's buildableUnits
    /// and a unit button index the index in fleet.units.
    /// </summary>
    public void Show(Fleet fleet, int page)
    {
        for (int i = recruitList.childCount - 1; i >= 0; i--)
        {
            Destroy(recruitList.GetChild(i).gameObject);
        }
        for (int i = unitList.childCount - 1; i >= 0; i--)
        {
            Destroy(unitList.GetChild(i).gameObject);
        }
        recruitButtons = new List<Button>();
        unitButtons = new List<Button>();

        List<int> buildable = Informations.Instance.GetFaction(Controller.playFaction).buildableUnits;
        for (int i = 0; i < buildable.Count; i++)
        {
            GameObject recruitButton = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/recruitButton"));
            recruitButton.GetComponent<RecruitButton>().Show(fleet, buildable[i]);
            recruitButton.transform.SetParent(recruitList, false);
            recruitButtons.Add(recruitButton.GetComponent<Button>());
        }
        for (int i = 0; i < fleet.units.Count; i++)
        {
            GameObject unitButton = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/fleetUnitButton"));
            unitButton.GetComponent<FleetUnitButton>().Show(fleet.units[i]);
            unitButton.transform.SetParent(unitList, false);
            unitButtons.Add(unitButton.GetComponent<Button>());
        }
        leadText.text = LanguageCollect.Instance.GetMenuName(1880) + "  " + fleet.TotalCost + " / " + Informations.Instance.GetCommander(fleet.commander).military;

        // Rounded up; e.g. 13 buildable units give 3 pages.
        totalPageCount = buildable.Count / pageSize;
        if (buildable.Count % pageSize > 0)
        {
            totalPageCount++;
        }
        currentPage = page;
        ShowPage();
    }

    /// <summary>
    /// Allowed only with enough gold and supply, lead points left for the unit's cost, fewer than
    /// ten units and fewer than the unit's limit of its type in the fleet.
    /// </summary>
    public void SelectRecruitUnit(Fleet fleet, int order)
    {
        for (int i = 0; i < recruitButtons.Count; i++)
        {
            recruitButtons[i].GetComponent<RecruitButton>().Select(i == order);
        }
        for (int i = 0; i < unitButtons.Count; i++)
        {
            unitButtons[i].GetComponent<FleetUnitButton>().Select(false);
        }
        Faction faction = Informations.Instance.GetFaction(Controller.playFaction);
        int id = faction.buildableUnits[order];
        UnitTypeData data = Informations.Instance.GetUnitTypeData(id);
        int count = 0;
        foreach (Unit u in fleet.units)
        {
            if (u.Mold == id)
            {
                count++;
            }
        }
        bool can = faction.gold >= data.BuildGold(fleet) && faction.supply >= data.BuildSupply(fleet)
            && fleet.TotalCost + data.cost <= Informations.Instance.GetCommander(fleet.commander).military
            && fleet.units.Count < 10 && (data.limit <= 0 || count < data.limit);
        actButton.GetComponent<RightUIButton>().Enable(can);
    }

    /// <summary>
    /// A negative order selects nothing; the flagship cannot be discarded.
    /// </summary>
    public void SelectFleetUnit(Fleet fleet, int order)
    {
        for (int i = 0; i < recruitButtons.Count; i++)
        {
            recruitButtons[i].GetComponent<RecruitButton>().Select(false);
        }
        for (int i = 0; i < unitButtons.Count; i++)
        {
            unitButtons[i].GetComponent<FleetUnitButton>().Select(i == order);
        }
        actButton.GetComponent<RightUIButton>().Enable(order >= 0 && !fleet.units[order].flagShip);
    }

    public IEnumerator IPageUp()
    {
        if (currentPage > 1)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            currentPage--;
            ShowPage();
            yield return 0.1f;
        }
    }

    public IEnumerator IPageDown()
    {
        if (currentPage < totalPageCount)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            currentPage++;
            ShowPage();
            yield return 0.1f;
        }
    }

    /// <summary>
    /// Shows only the recruit buttons of the current page.
    /// </summary>
    void ShowPage()
    {
        for (int i = 0; i < recruitButtons.Count; i++)
        {
            recruitButtons[i].gameObject.SetActive(i / pageSize == currentPage - 1);
        }
        pageUp.GetComponent<ArrowLeftRightButton>().Enable(currentPage > 1);
        pageDown.GetComponent<ArrowLeftRightButton>().Enable(currentPage < totalPageCount);
        pageCount.text = LanguageCollect.Instance.GetMenuName(1841, currentPage.ToString() + " / " + totalPageCount.ToString());
    }
}
