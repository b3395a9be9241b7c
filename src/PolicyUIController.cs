/*
 * Builds the policy-tree screen for the player faction and fills its detail panel. Show clears
 * policyBack and creates one PolicyButton prefab for each order from 1 to Informations.policyNum.
 * It places each button by its grid pos, stores the Button at index order-1 in policyButtons, and
 * then calls ShowLines to redraw the connectors under lineBack. SelectOrder reads that array, so
 * Show must run first. SelectOrder highlights one button, shows the chosen policy's icon, name,
 * effect and cost, and enables the action button only when the policy can be started now.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class PolicyUIController : MonoBehaviour 
{
    /// <summary>
    /// Grid step in UI units: one column is 50 to the right, and one row is 50 down because yGrid
    /// is negative.
    /// </summary>
    private readonly int xGrid = 50;
    private readonly int yGrid = -50;

    public Button actButton;
    public Button backButton;

    public RectTransform lineBack;
    public RectTransform policyBack;
    public RectTransform iconBack;
    public Text selectName;
    public Text leftMonth;
    public Text effectText;
    public Text needMonth;
    public Text needGood;

    public Button[] policyButtons;

    public void Show()
    {
        Faction playFaction = Informations.Instance.GetFaction(Controller.playFaction);

        for (int i = policyBack.childCount - 1; i >= 0; i--)
        {
            Destroy(policyBack.GetChild(i).gameObject);
        }

        // The array has 30 slots, and SelectOrder walks indices 0 to 29 of it.
        policyButtons = new Button[30];

        for (int i = 0; i < Informations.policyNum; i++)
        {
            int order = i + 1;
            Policy policy = Informations.Instance.GetPolicy(playFaction.policyId, order);

            GameObject buildingButtonObj = Instantiate(Resources.Load("Prefabs/UI/Policy/PolicyButton")) as GameObject;
            buildingButtonObj.transform.SetParent(policyBack, false);
            buildingButtonObj.GetComponent<PolicyButton>().Show(order);
            buildingButtonObj.GetComponent<RectTransform>().anchoredPosition = GetPolicyButtonPos(policy.pos);
            policyButtons[i] = buildingButtonObj.GetComponent<Button>();
        }

        ShowLines();
    }

    /// <summary>
    /// Lines are drawn in two passes. Root orders 1 to 4 link to those orders from 5 to 12 that sit
    /// in row 2 within one column of them. Orders 5 to 29 link to any higher order directly one row
    /// below in the same column. A line uses lineLight when the lower policy is in GetAblePolicy
    /// and lineDark otherwise; each segment is 4 wide.
    /// </summary>
    private void ShowLines()
    {
        Faction playFaction = Informations.Instance.GetFaction(Controller.playFaction);

        for (int i = lineBack.childCount - 1; i >= 0; i--)
        {
            Destroy(lineBack.GetChild(i).gameObject);
        }

        // Collects the orders from 5 to 12 that lie in row 2, which are the only candidates for
        // links from the roots.
        List<int> mheadOrders = new List<int>();

        for (int i = 5; i <= 12; i++)
        {
            Policy policy = Informations.Instance.GetPolicy(playFaction.policyId, i);
            if (policy.pos.y == 2)
            {
                mheadOrders.Add(i);
            }
        }

        for (int i = 1; i <= 4; i++)
        {
            Point p = Informations.Instance.GetPolicy(playFaction.policyId, i).pos;
            for (int j = 0; j < mheadOrders.Count; j++)
            {
                Policy m = Informations.Instance.GetPolicy(playFaction.policyId, mheadOrders[j]);
                // Only children in the same column or an adjacent one get a line. For example, a
                // root at x 3 links to row-2 policies at x 2, 3 or 4.
                if (Mathf.Abs(m.pos.x - p.x) <= 1)
                {
                    string path = "Prefabs/UI/Policy/";
                    if (playFaction.GetAblePolicy().Contains(mheadOrders[j]))
                    {
                        path += "lineLight";
                    }
                    else
                    {
                        path += "lineDark";
                    }

                    // Same column: one vertical segment, 50 long, starts at the root's cell and
                    // spans the single row down.
                    if (m.pos.x == p.x)
                    {
                        GameObject lineObj = Instantiate(Resources.Load(path)) as GameObject;
                        lineObj.transform.SetParent(lineBack, false);
                        lineObj.GetComponent<RectTransform>().anchoredPosition = GetPolicyButtonPos(p);
                        lineObj.GetComponent<RectTransform>().sizeDelta = new Vector2(4, -yGrid);
                        continue;
                    }
                    // Adjacent column: a segment 52 long (xGrid plus 2) is rotated a quarter turn
                    // to run sideways from the root, with the sign of the turn set by which side
                    // the child is on. A second vertical segment then drops from the child's
                    // column.
                    float angle = 90f;
                    if (m.pos.x < p.x)
                    {
                        angle = -90f;
                    }
                    GameObject line1Obj = Instantiate(Resources.Load(path)) as GameObject;
                    line1Obj.transform.SetParent(lineBack, false);
                    line1Obj.GetComponent<RectTransform>().anchoredPosition = GetPolicyButtonPos(p);
                    line1Obj.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, angle));
                    line1Obj.GetComponent<RectTransform>().sizeDelta = new Vector2(4, xGrid + 2);
                    // m2 keeps the child's column but uses row 1, so the drop starts level with
                    // the root row.
                    Point m2 = new Point(m.pos.x, 1);
                    GameObject line2Obj = Instantiate(Resources.Load(path)) as GameObject;
                    
                    line2Obj.transform.SetParent(lineBack, false);
                    line2Obj.GetComponent<RectTransform>().anchoredPosition = GetPolicyButtonPos(m2);
                    line2Obj.GetComponent<RectTransform>().sizeDelta = new Vector2(4, -yGrid);
                }
            }
        }

        for (int i = 5; i < 30; i++)
        {
            Point p = Informations.Instance.GetPolicy(playFaction.policyId, i).pos;
            for (int j = 6; j <= 30; j++)
            {
                Policy m = Informations.Instance.GetPolicy(playFaction.policyId, j);
                // The check j > i keeps each pair once and skips self-pairs. Only a policy exactly
                // one row below in the same column gets a link.
                if (j > i && m.pos.x == p.x && m.pos.y == p.y + 1)
                {
                    string path = "Prefabs/UI/Policy/";
                    if (playFaction.GetAblePolicy().Contains(j))
                    {
                        path += "lineLight";
                    }
                    else
                    {
                        path += "lineDark";
                    }
                    GameObject lineObj = Instantiate(Resources.Load(path)) as GameObject;
                    lineObj.transform.SetParent(lineBack, false);
                    lineObj.GetComponent<RectTransform>().anchoredPosition = GetPolicyButtonPos(p);
                    lineObj.GetComponent<RectTransform>().sizeDelta = new Vector2(4, -yGrid);
                }
            }
        }
    }

    /// <summary>
    /// Needs Show to have filled policyButtons. Order is 1-based, so order 5 highlights
    /// policyButtons[4] and reads policyStatus[4].
    /// </summary>
    public void SelectOrder(int order)
    {
        for (int i = iconBack.childCount - 1; i >= 0; i--)
        {
            Destroy(iconBack.GetChild(i).gameObject);
        }

        Faction playFaction = Informations.Instance.GetFaction(Controller.playFaction);
        // hasLearning becomes true if any of the first 30 policies has status 1, the status that
        // carries a learningTime. It disables starting this policy below.
        bool hasLearning = false;
        for (int i = 0; i < 30; i++)
        {
            if (i == order - 1)
            {
                policyButtons[i].GetComponent<PolicyButton>().Select(true);
            }
            else
            {
                policyButtons[i].GetComponent<PolicyButton>().Select(false);
            }

            if (playFaction.policyStatus[i].learned == 1)
            {
                hasLearning = true;
            }
        }

        Policy policy = Informations.Instance.GetPolicy(playFaction.policyId, order);
        GameObject icon = Instantiate(Resources.Load("Prefabs/UI/Policy/PolicyIcon/policyIcon" + policy.icon.ToString())) as GameObject;
        icon.transform.SetParent(iconBack, false);
        selectName.text = LanguageCollect.Instance.GetMenuName(policy.name);
        // The leftMonth text depends on status. Status 2 and status 0 pick fixed menu texts, with
        // status 0 split by availability. Status 1 shows learningTime, with a separate text for
        // exactly one remaining month. If learningTime is 0 or less, leftMonth keeps its earlier
        // text.
        if (playFaction.policyStatus[order - 1].learned == 2)
        {
            leftMonth.text = LanguageCollect.Instance.GetMenuName(2221);
        }
        else if (playFaction.policyStatus[order - 1].learned == 0)
        {
            if (playFaction.GetAblePolicy().Contains(order))
            {
                leftMonth.text = LanguageCollect.Instance.GetMenuName(2222);
            }
            else
            {
                leftMonth.text = LanguageCollect.Instance.GetMenuName(2223);
            }
        }
        else
        {
            int learningTime = playFaction.policyStatus[order - 1].learningTime;
            if (learningTime > 1)
            {
                leftMonth.text = LanguageCollect.Instance.GetMenuName(1970, learningTime.ToString());
            }
            else if (learningTime == 1)
            {
                leftMonth.text = LanguageCollect.Instance.GetMenuName(1971, learningTime.ToString());
            }
        }
        effectText.text = LanguageCollect.Instance.GetMenuName(policy.info);
        needMonth.text = LanguageCollect.Instance.GetMenuName(1931, playFaction.GetPolicyNeedMonth(order).ToString());
        needGood.text = playFaction.GetPolicyNeedGold(order).ToString();

        // The action button is disabled if this policy has status 2, any policy has status 1, gold
        // is below GetPolicyNeedGold, or the order is not available. The tooltip names the first
        // of these reasons in that order. Otherwise the button is enabled with a tip that includes
        // the policy name.
        if (playFaction.policyStatus[order - 1].learned == 2 | hasLearning || playFaction.gold < playFaction.GetPolicyNeedGold(order) || !playFaction.GetAblePolicy().Contains(order))
        {
            actButton.GetComponent<RightUIButton>().Enable(false);
            if (playFaction.policyStatus[order - 1].learned == 2)
            {
                actButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4471));
            }
            else if (hasLearning)
            {
                actButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4472));
            }
            else if (playFaction.gold < playFaction.GetPolicyNeedGold(order))
            {
                actButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4473));
            }
            else
            {
                actButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4474));
            }
        }
        else
        {
            actButton.GetComponent<RightUIButton>().Enable(true);
            actButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4470, LanguageCollect.Instance.GetMenuName(policy.name)));
        }

        // needGood turns a red tint when gold falls short, and a pale color otherwise.
        if (playFaction.gold < playFaction.GetPolicyNeedGold(order))
        {
            needGood.color = new Color32(242, 75, 37, 255);
        }
        else
        {
            needGood.color = new Color32(206, 214, 241, 255);
        }
    }

    /// <summary>
    /// Maps a 1-based grid point to a local anchored position. For example, pos (3, 2) gives
    /// ((3-1)*50, (2-1)*-50) = (100, -50), and (1, 1) gives the origin.
    /// </summary>
    private Vector3 GetPolicyButtonPos(Point policyPoint)
    {
        int x = (policyPoint.x - 1) * xGrid;
        int y = (policyPoint.y - 1) * yGrid;
        return new Vector3(x, y, 0);
    }
	
}
