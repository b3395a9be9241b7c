/*
 * Fills one governor candidate entry: Show takes a faction id and a commander id, stores the
 * commander as candidate, and shows the portrait, administer value, the planet the commander
 * governs and a status text; Select swaps the background sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class GovernorButton : MonoBehaviour
{
    public Image image;
    public Sprite buttonSelected;
    public Sprite buttonNone;
    public RectTransform headBack;
    public Text adminsterName;
    public Text adminsterCount;
    public Text ruleName;
    public Text rulePlace;
    public Text statusName;
    public Text statusText;
    public int candidate;//总督候选人

    public void Show(int fa,int co)
    {
        for (int i = headBack.childCount - 1; i >= 0; i--)
            Destroy(headBack.GetChild(i).gameObject);
        candidate = co;
        GameObject headObj = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/FleetHead/fleetHead" + co.ToString()));
        headObj.transform.SetParent(headBack, false);

        adminsterName.text = LanguageCollect.Instance.GetMenuName(1895);
        ruleName.text = LanguageCollect.Instance.GetMenuName(2824);
        statusName.text = LanguageCollect.Instance.GetMenuName(2839);
        Commander c = Informations.Instance.GetCommander(co);
        adminsterCount.text = c.administer.ToString();
        Faction f = Informations.Instance.GetFaction(fa);
        int ruled = 0;
        // Scans the faction's planets for one governed by co; if several match the last one wins,
        // and a result of 0 shows the no-planet text.
        foreach(int flt in f.planets)
        {
            if(Informations.Instance.GetPlanet(flt).governor == co)
            {
                ruled = flt;
            }
        }
        if(ruled == 0)
        {
            rulePlace.text = LanguageCollect.Instance.GetMenuName(2420);
        }
        else
        {
            rulePlace.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(ruled).name);
        }

        bool busy = false;
        // Only the first fleet led by co is examined: a lost value above zero marks the commander
        // busy, otherwise the search stops with busy false.
        foreach(Fleet fl in f.fleets)
        {
            if(fl.commander == co)
            {
                if(fl.lost <= 0)
                {
                    break;
                }
                else
                {
                    busy = true;
                    break;
                }
            }
        }
        // Status priority: busy from a fleet first, then the commander's own busying flag, then
        // the available text in the normal color.
        if(busy == true)
        {
            statusText.text = LanguageCollect.Instance.GetMenuName(2377);
            statusText.color = new Color32(173, 41, 11, 255);
        }
        else if (c.busying == true)
        {
            statusText.text = LanguageCollect.Instance.GetMenuName(2825);
            statusText.color = new Color32(173, 41, 11, 255);
        }
        else
        {
            statusText.text = LanguageCollect.Instance.GetMenuName(2836);
            statusText.color = new Color32(17, 17, 17, 255);
        }

    }

    public void Select(bool select)
    {
        if (select)
        {
            image.sprite = buttonSelected;
        }
        else
        {
            image.sprite = buttonNone;
        }
    }
}
