/*
 * Show rebuilds the whole panel from one fleet on every call: the commander goes to coCtrl, one
 * fleetUnitButton is made per unit, and the totals come from the fleet's own properties.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fleet information panel: the commander (coCtrl), the fleet's units and its fleet-wide values.
/// </summary>
public class FleetInfoController : MonoBehaviour
{
    public Button backButton;
    public CommanderInfoController coCtrl;
    public RectTransform unitList;
    public Text leadCount;
    public Text movementCount;
    public Text upkeepCount;
    public Text recoveryRateCount;
    public Text assaultCount;
    public Text bombingCount;
    public GameObject nuclear;
    public GameObject plague;

    public void Show(Fleet fleet)
    {
        coCtrl.Show(fleet.commander);
        // Old buttons are destroyed first, so calling Show again does not stack a second list.
        for (int i = unitList.childCount - 1; i >= 0; i--)
        {
            Destroy(unitList.GetChild(i).gameObject);
        }
        foreach (Unit unit in fleet.units)
        {
            GameObject unitButton = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/fleetUnitButton"));
            unitButton.GetComponent<FleetUnitButton>().Show(unit);
            unitButton.transform.SetParent(unitList, false);
        }
        // Lead used against the commander's limit, e.g. units costing 35 under a commander with
        // military 50 show "35 / 50".
        leadCount.text = fleet.TotalCost + " / " + Informations.Instance.GetCommander(fleet.commander).military;
        movementCount.text = fleet.Move.ToString();
        upkeepCount.text = fleet.TotalUpKeep.ToString();
        recoveryRateCount.text = fleet.RecoveryRate + "%";
        assaultCount.text = fleet.TotalAssault.ToString();
        bombingCount.text = fleet.TotalBombing.ToString();
        // Each icon shows only while the fleet has that ability.
        nuclear.SetActive(fleet.Nuclear);
        plague.SetActive(fleet.Plague);
    }
}
