/*
 * Drives a two-sided panel that moves units between two fleets, left and right. Show rebuilds both
 * unit lists and commander portraits from the left and right Fleet fields, which a caller must
 * assign first, then selects one unit on each side through SelectLeftButton and SelectRightButton.
 * Each select method fills that side's detail panel and decides whether the arrow that sends the
 * unit across is enabled, checking the receiving fleet's size, its commander's remaining military
 * capacity and the unit type's per-fleet limit. ToRight and ToLeft move the selected unit between
 * the fleets' lists and call Show again, so every transfer redraws the whole panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FleetTransferController : MonoBehaviour
{
    public Button toRightButton;//必填
    public Button toLeftButton;//必填
    public Text toRightText;//必填
    public Text toLeftText;//必填
    public Button actButton;//必填

    public RectTransform rightUnitsList;//必填
    public Text rightLeadText;//必填
    public RectTransform rightHeroHeadBack;//必填
    public Text rightHeroName;//必填
    public GameObject rightUnitDataBack;//必填
    public GameObject rightNoDataBack;//必填
    public Text rightUnitName;//必填
    public Text rightPowerCount;//必填
    public Text rightEnergyCount;//必填
    public Text rightLeadCount;//必填
    public Text rightLimitCount;//必填
    public Text rightNoDataText;//必填

    public Text rightPowerTitle;//必填
    public Text rightEnergyTitle;//必填
    public Text rightLeadTitle;//必填
    public Text rightLimitTitle;//必填

    public RectTransform leftUnitsList;//必填
    public Text leftLeadText;//必填
    public RectTransform leftHeroHeadBack;//必填
    public Text leftHeroName;//必填
    public GameObject leftUnitDataBack;//必填
    public GameObject leftNoDataBack;//必填
    public Text leftUnitName;//必填
    public Text leftPowerCount;//必填
    public Text leftEnergyCount;//必填
    public Text leftLeadCount;//必填
    public Text leftLimitCount;//必填
    public Text leftNoDataText;//必填

    public Text leftPowerTitle;//必填
    public Text leftEnergyTitle;//必填
    public Text leftLeadTitle;//必填
    public Text leftLimitTitle;//必填

    /// <summary>
    /// Rebuilt by Show in the same order as the fleet's units list, so index i of a button list
    /// matches units[i]; the select methods rely on this when they highlight by index.
    /// </summary>
    public List<Button> rightUnitButtons = new List<Button>();
    public List<Button> leftUnitButtons = new List<Button>();

    /// <summary>
    /// Index into right.units of the highlighted unit, or a negative value when nothing is
    /// selected; ToLeft reads it and hands it back to Show after a transfer.
    /// </summary>
    public int rightSelect = -1;
    public int leftSelect = -1;

    /// <summary>
    /// Must be assigned before Show, which reads both fleets' commander and units.
    /// </summary>
    [HideInInspector]
    public Fleet left;
    [HideInInspector]
    public Fleet right;

    /// <summary>
    /// Rebuilds the panel from scratch; leftOrder and rightOrder are unit indices to preselect,
    /// negative for none, and otherwise must be below the matching units count because the select
    /// methods index the lists with them.
    /// </summary>
    public void Show(int leftOrder, int rightOrder)
    {
        // Unity's Destroy takes effect at the end of the frame, so the old entries and portraits
        // disappear after this call while the new ones are added alongside them.
        for (int i = rightUnitsList.childCount - 1; i >= 0; i--)
            Destroy(rightUnitsList.GetChild(i).gameObject);
        for (int i = rightHeroHeadBack.childCount - 1; i >= 0; i--)
            Destroy(rightHeroHeadBack.GetChild(i).gameObject);
        for (int i = leftUnitsList.childCount - 1; i >= 0; i--)
            Destroy(leftUnitsList.GetChild(i).gameObject);
        for (int i = leftHeroHeadBack.childCount - 1; i >= 0; i--)
            Destroy(leftHeroHeadBack.GetChild(i).gameObject);

        // Fresh lists replace those holding the destroyed buttons, and they must be filled before
        // the select calls at the end, which index into them.
        rightUnitButtons = new List<Button>();
        leftUnitButtons = new List<Button>();

        // The portrait prefab path is built by appending the commander number, so each commander
        // needs a matching prefab under Resources.
        GameObject leftHero = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + left.commander));
        leftHero.transform.SetParent(leftHeroHeadBack, false);

        GameObject rightHero = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + right.commander));
        rightHero.transform.SetParent(rightHeroHeadBack, false);

        for (int i = 0; i < left.units.Count; i++)
        {
            GameObject unitButton = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/fleetUnitButton"));
            unitButton.GetComponent<FleetUnitButton>().Show(left.units[i]);
            unitButton.transform.SetParent(leftUnitsList, false);
            leftUnitButtons.Add(unitButton.GetComponent<Button>());
            // The loop variable is copied into a local so each listener captures its own index;
            // capturing i directly would give every button the value i has after the loop ends.
            int a = i;
            unitButton.GetComponent<Button>().onClick.AddListener(
                () => { SelectLeftButton(a); }
                );
        }
        for (int i = 0; i < right.units.Count; i++)
        {
            GameObject unitButton = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/fleetUnitButton"));
            unitButton.GetComponent<FleetUnitButton>().Show(right.units[i]);
            unitButton.transform.SetParent(rightUnitsList, false);
            rightUnitButtons.Add(unitButton.GetComponent<Button>());
            int a = i;
            unitButton.GetComponent<Button>().onClick.AddListener(
                () => { SelectRightButton(a); }
                );
        }

        Faction fa = Informations.Instance.GetFaction(Controller.playFaction);
        // le and ri supply the displayed names; the lead lines below fetch the same commanders
        // again for their military value.
        Commander le = Informations.Instance.GetCommander(left.commander);
        Commander ri = Informations.Instance.GetCommander(right.commander);
        // Shows the fleet's summed unit cost against its commander's military capacity, e.g. the
        // label then "25 / 30"; the select methods compare the same difference against a unit's
        // cost.
        leftLeadText.text = LanguageCollect.Instance.GetMenuName(1880) + "  " +left.TotalCost+" / "+ Informations.Instance.GetCommander(left.commander).military;
        rightLeadText.text = LanguageCollect.Instance.GetMenuName(1880) + "  " + right.TotalCost + " / " + Informations.Instance.GetCommander(right.commander).military;
        leftHeroName.text = LanguageCollect.Instance.GetMenuName(le.name);
        rightHeroName.text = LanguageCollect.Instance.GetMenuName(ri.name);

        // Selection runs only after the button lists are filled, since the select methods
        // highlight buttons by index.
        SelectLeftButton(leftOrder);
        SelectRightButton(rightOrder);

        //HoverText
        leftLeadText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4475));
        rightLeadText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4475));
        leftPowerTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4476));
        rightPowerTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4476));
        leftEnergyTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4477));
        rightEnergyTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4477));
        leftLeadTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4478));
        rightLeadTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4478));
        leftLimitTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4479));
        rightLimitTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4479));
        actButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4480));
    }

    /// <summary>
    /// Records the left selection and configures the left detail panel and the send-right arrow. A
    /// negative order shows the empty placeholder and disables the arrow; a flagship shows its own
    /// message and can't be sent; any other unit has its stats shown and the arrow enabled only
    /// when the right fleet can take it.
    /// </summary>
    void SelectLeftButton(int order)
    {
        leftSelect = order;
        if (order < 0)
        {
            leftUnitDataBack.SetActive(false);
            leftNoDataBack.SetActive(true);
            leftUnitName.text = LanguageCollect.Instance.GetMenuName(2506);
            leftNoDataText.text = LanguageCollect.Instance.GetMenuName(2507);

            toRightButton.GetComponent<ArrowLeftRightButton>().Enable(false);
            toRightText.text = LanguageCollect.Instance.GetMenuName(2510);
            toRightText.color = new Color32(173, 41, 11, 255);

            toRightText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4483));
            return;
        }

        Unit l = left.units[leftSelect];
        leftUnitName.text = l.Name;
        // Lights only the chosen button and darkens the rest; the bound uses the units count,
        // which equals the button count because Show built both from the same list.
        for (int i = left.units.Count - 1; i >= 0; i--)
        {
            leftUnitButtons[i].GetComponent<FleetUnitButton>().Select(i == order);
        }
        leftUnitButtons[order].GetComponent<FleetUnitButton>().Select(true);

        if (l.flagShip == true)
        {
            leftUnitDataBack.SetActive(false);
            leftNoDataBack.SetActive(true);
            leftNoDataText.text = LanguageCollect.Instance.GetMenuName(2508);

            toRightButton.GetComponent<ArrowLeftRightButton>().Enable(false);
            toRightText.text = LanguageCollect.Instance.GetMenuName(2509);
            toRightText.color = new Color32(173, 41, 11, 255);
            toRightText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4482));
        }
        else
        {
            leftUnitDataBack.SetActive(true);
            leftNoDataBack.SetActive(false);
            leftPowerCount.text = l.power.ToString() + "/" + l.PowerMax.ToString();
            leftEnergyCount.text = l.energy.ToString() + "/" + l.EnergyMax.ToString();
            leftLeadCount.text = l.Cost.ToString();
            leftLimitCount.text = l.Limit.ToString();

            // The receiving fleet is the right one, so its commander's capacity is what gets
            // checked.
            Commander r = Informations.Instance.GetCommander(right.commander);
            bool lim = false;//判断是否已达到数量上限
            int lCount = 0;
            // A Limit of zero or less means the type has no cap and the count is skipped;
            // otherwise same-Mold units already in the right fleet are counted, e.g. Limit 2 with
            // two matching units there sets lim.
            if (l.Limit > 0)
            {
                foreach (Unit t in right.units)
                {
                    if (t.Mold == l.Mold)
                    {
                        lCount++;
                    }
                }
                if (lCount >= l.Limit)
                {
                    lim = true;
                }
            }

            // Only the first failing check sets the message: a fleet of 10 or more units, then
            // capacity, then the type limit. Capacity example: military 30 and TotalCost 25 leave
            // 5, so a unit costing 8 is refused while one costing 5 passes.
            if (right.units.Count >= 10)
            {
                toRightButton.GetComponent<ArrowLeftRightButton>().Enable(false);
                toRightText.text = LanguageCollect.Instance.GetMenuName(2513);
                toRightText.color = new Color32(173, 41, 11, 255);
                toRightText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4486));
            }
            else if (r.military - right.TotalCost < l.Cost)
            {
                toRightButton.GetComponent<ArrowLeftRightButton>().Enable(false);
                toRightText.text = LanguageCollect.Instance.GetMenuName(2511);
                toRightText.color = new Color32(173, 41, 11, 255);

                toRightText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4484));
            }
            else if (lim)
            {
                toRightButton.GetComponent<ArrowLeftRightButton>().Enable(false);
                toRightText.text = LanguageCollect.Instance.GetMenuName(2512);
                toRightText.color = new Color32(173, 41, 11, 255);
                toRightText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4485));
            }
            else
            {
                // All checks passed: the arrow is enabled and the text switches from the reddish
                // warning color to the normal dark one.
                toRightButton.GetComponent<ArrowLeftRightButton>().Enable(true);
                toRightText.text = LanguageCollect.Instance.GetMenuName(2514);
                toRightText.color = new Color32(17, 17, 17, 255);
                toRightText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4481));
            }
        }
    }
    /// <summary>
    /// Mirror of SelectLeftButton for the right side: sets rightSelect, fills the right detail
    /// panel and sets the send-left arrow, checking the left fleet's unit count, its commander's
    /// remaining capacity and the unit's per-fleet limit in the same order.
    /// </summary>
    void SelectRightButton(int order)
    {
        rightSelect = order;
        if (order < 0)
        {
            rightUnitDataBack.SetActive(false);
            rightNoDataBack.SetActive(true);
            rightUnitName.text = LanguageCollect.Instance.GetMenuName(2506);
            rightNoDataText.text = LanguageCollect.Instance.GetMenuName(2507);

            toLeftButton.GetComponent<ArrowLeftRightButton>().Enable(false);
            toLeftText.text = LanguageCollect.Instance.GetMenuName(2510);
            toLeftText.color = new Color32(173, 41, 11, 255);
            toLeftText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4483));
            return;
        }
        Unit r = right.units[rightSelect];
        rightUnitName.text = r.Name;
        for (int i = right.units.Count - 1; i >= 0; i--)
        {
            rightUnitButtons[i].GetComponent<FleetUnitButton>().Select(i == order);
        }

        if (r.flagShip == true)
        {
            rightUnitDataBack.SetActive(false);
            rightNoDataBack.SetActive(true);
            rightNoDataText.text = LanguageCollect.Instance.GetMenuName(2508);

            toLeftButton.GetComponent<ArrowLeftRightButton>().Enable(false);
            toLeftText.text = LanguageCollect.Instance.GetMenuName(2509);
            toLeftText.color = new Color32(173, 41, 11, 255);
            toLeftText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4482));
        }
        else
        {
            rightUnitDataBack.SetActive(true);
            rightNoDataBack.SetActive(false);
            rightPowerCount.text = r.power.ToString() + "/" + r.PowerMax.ToString();
            rightEnergyCount.text = r.energy.ToString() + "/" + r.EnergyMax.ToString();
            rightLeadCount.text = r.Cost.ToString();
            rightLimitCount.text = r.Limit.ToString();

            Commander l = Informations.Instance.GetCommander(left.commander);
            bool lim = false;//判断是否已达到数量上限
            int lCount = 0;
            // Counts same-Mold units already in the left fleet; a Limit of zero or less skips the
            // count and leaves lim false.
            if (r.Limit > 0)
            {
                foreach (Unit t in left.units)
                {
                    if (t.Mold == r.Mold)
                    {
                        lCount++;
                    }
                }
                if (lCount >= r.Limit)
                {
                    lim = true;
                }
            }

            // Same priority as on the left: size cap first, then the left commander's capacity,
            // then the type limit.
            if (left.units.Count >= 10)
            {
                toLeftButton.GetComponent<ArrowLeftRightButton>().Enable(false);
                toLeftText.text = LanguageCollect.Instance.GetMenuName(2513);
                toLeftText.color = new Color32(173, 41, 11, 255);
                toLeftText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4486));
            }
            else if (l.military - left.TotalCost < r.Cost)
            {
                toLeftButton.GetComponent<ArrowLeftRightButton>().Enable(false);
                toLeftText.text = LanguageCollect.Instance.GetMenuName(2511);
                toLeftText.color = new Color32(173, 41, 11, 255);

                toLeftText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4484));
            }
            else if (lim)
            {
                toLeftButton.GetComponent<ArrowLeftRightButton>().Enable(false);
                toLeftText.text = LanguageCollect.Instance.GetMenuName(2512);
                toLeftText.color = new Color32(173, 41, 11, 255);
                toLeftText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4485));
            }
            else
            {
                toLeftButton.GetComponent<ArrowLeftRightButton>().Enable(true);
                toLeftText.text = LanguageCollect.Instance.GetMenuName(2514);
                toLeftText.color = new Color32(17, 17, 17, 255);
                toLeftText.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4481));
            }
        }
    }

    /// <summary>
    /// Moves the highlighted left unit to the end of the right fleet's list and reassigns it
    /// through SetFleet. Only indices above zero move, so index 0 and a negative selection are left
    /// alone. The size, capacity and limit checks live in SelectLeftButton, where they only set the
    /// arrow button's enabled state.
    /// </summary>
    public void ToRight()
    {
        if (leftSelect > 0)
        {
            Unit u = left.units[leftSelect];
            left.units.Remove(u);
            right.units.Add(u);
            u.SetFleet(right);
            // The selection steps back one place, e.g. moving index 3 leaves index 2 selected,
            // which exists because the index was at least 1; rightSelect passes unchanged while
            // the moved unit appears last in the right list.
            leftSelect--;
            Show(leftSelect, rightSelect);
        }
    }

    /// <summary>
    /// Mirror of ToRight: moves the highlighted right unit to the end of the left list, skipping
    /// index 0 and negative selections, then steps rightSelect back one and redraws through Show.
    /// </summary>
    public void ToLeft()
    {
        if (rightSelect > 0)
        {
            Unit u = right.units[rightSelect];
            right.units.Remove(u);
            left.units.Add(u);
            u.SetFleet(left);
            rightSelect--;
            Show(leftSelect, rightSelect);
        }
    }
}
