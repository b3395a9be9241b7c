using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One fleet's head in the player's fleet list at the bottom of the strategy map.
/// </summary>
public class FleetHeadButton : MonoBehaviour
{
    public Image image;
    public Sprite buttonSelected;
    public Sprite buttonNone;
    public RectTransform headBack;
    public GameObject actOver;
    public GameObject moveBack;
    public GameObject lost;

    private Fleet fleet;

    public void SetFleet(Fleet setFleet)
    {
        fleet = setFleet;
        for (int j = headBack.childCount - 1; j >= 0; j--)
        {
            Destroy(headBack.GetChild(j).gameObject);
        }
        GameObject headLoad = Instantiate(Resources.Load("Prefabs/UI/Strategy/FleetHead/fleetHead" + fleet.commander)) as GameObject;
        headLoad.transform.SetParent(headBack, false);
        lost.SetActive(fleet.lost > 0);
    }

    /// <summary>
    /// showMoveBack is set while the selected fleet has moved and not yet acted; the selected head
    /// then marks that its move can still be undone.
    /// </summary>
    public void Select(bool isThis, bool showMoveBack)
    {
        if (isThis)
        {
            image.sprite = buttonSelected;
        }
        else
        {
            image.sprite = buttonNone;
        }
        moveBack.SetActive(isThis && showMoveBack);
        actOver.SetActive(fleet.actOver);
    }
}
