using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Disband panel for a fleet away from its own planets: the fleet's units, one selectable at a
/// time. The act button disbands the selection and stays off for no selection or the flagship.
/// </summary>
public class FleetDisbandController : MonoBehaviour
{
    public Button backButton;
    public Button actButton;
    public RectTransform unitList;
    public Text leadText;

    public List<Button> unitButtons = new List<Button>();

    /// <summary>
    /// Rebuilds the unit list, so a button index is always the unit index in the fleet.
    /// </summary>
    public void Show(Fleet fleet)
    {
        for (int i = unitList.childCount - 1; i >= 0; i--)
        {
            Destroy(unitList.GetChild(i).gameObject);
        }
        unitButtons = new List<Button>();
        for (int i = 0; i < fleet.units.Count; i++)
        {
            GameObject unitButton = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/fleetUnitButton"));
            unitButton.GetComponent<FleetUnitButton>().Show(fleet.units[i]);
            unitButton.transform.SetParent(unitList, false);
            unitButtons.Add(unitButton.GetComponent<Button>());
        }
        leadText.text = LanguageCollect.Instance.GetMenuName(1880) + "  " + fleet.TotalCost + " / " + Informations.Instance.GetCommander(fleet.commander).military;
    }

    /// <summary>
    /// A negative order selects nothing.
    /// </summary>
    public void SelectFleetUnit(Fleet fleet, int order)
    {
        for (int i = 0; i < unitButtons.Count; i++)
        {
            unitButtons[i].GetComponent<FleetUnitButton>().Select(i == order);
        }
        actButton.GetComponent<RightUIButton>().Enable(order >= 0 && !fleet.units[order].flagShip);
    }
}
