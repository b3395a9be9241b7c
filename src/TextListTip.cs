/*
 * Rebuilds a list of label and value rows from a dictionary, one tipData prefab per entry. It
 * sizes the back panel to the row count and places it by the placement code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextListTip : BaseHoveTip
{
    public RectTransform datasBack;
    public RectTransform back;
    public GameObject line;
    Canvas canvas;


    public override void Show(Dictionary<string,string> texts,int dir)
    {
        // Clears rows from an earlier Show before adding the new ones.
        for (int i = this.datasBack.childCount - 1; i >= 0; i--)
        {
            Destroy(this.datasBack.GetChild(i).gameObject);
        }

        // Rows appear in the dictionary's enumeration order.
        foreach (var text in texts)
        {
            GameObject g = Instantiate(Resources.Load("Prefabs/UI/HoverTips/tipData")) as GameObject;
            g.transform.SetParent(this.datasBack, false);
            g.GetComponent<TipData>().Show(text.Key, text.Value);
        }

        //设置遮罩
        if (!canvas)
        {
            canvas = this.gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = 1;
        }

        //anchors
        switch (dir)
        {
            case 0:
                //LeftDown
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Right, 0f, 0.5f);
                back.pivot = new Vector2(0, 0);
                break;
            case 1:
                //Right
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, 0.5f);
                back.pivot = new Vector2(1, 0);
                break;
            case 2:
                //Down
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0f, 1f);
                back.pivot = new Vector2(0.5f, 0);
                break;
            case 3:
                //Up
                back.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0f, 1f);
                back.pivot = new Vector2(0.5f, 1);
                break;
        }


        // Height is 5 plus 20 per row: three entries give 65, and an empty dictionary gives 5.
        back.sizeDelta = new Vector2(160, 5+20 * datasBack.childCount);

        // The divider shows only when there are at least two entries.
        line.SetActive(texts.Count > 1);

        back.anchoredPosition = new Vector2(0, 0);
    }
}
