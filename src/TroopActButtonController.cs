/*
 * Builds a list of action buttons, one per given name, and sizes the panel to fit them. It also
 * sets the close button's help tip.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;

/// <summary>
/// Holds references on the button prefab so the controller can set its label and collect its
/// Button.
/// </summary>
public class TroopActButton : MonoBehaviour
{
    public Button button;
    public Text nameText;
}

public class TroopActButtonController : MonoBehaviour
{
    public RectTransform buttonBack;
    public RectTransform uiBack;

    public Text title;

    /// <summary>
    /// Rebuilt by every Show call. Index i holds the button made for buttonNames[i], so callers can
    /// wire click handlers by position.
    /// </summary>
    [HideInInspector]
    public List<Button> buttons;

    public GameObject closeBack;
    public Button closeButton;


    public void Show(List<string> buttonNames)
    {
        // Buttons from the last Show are destroyed before the new set is made.
        for (int i = buttonBack.childCount - 1; i >= 0; i--)
        {
            Destroy(buttonBack.GetChild(i).gameObject);
        }

        int count = buttonNames.Count;

        buttons = new List<Button>();

        for (int i = 0; i < count; i++)
        {
            GameObject buttonObject = Instantiate(Resources.Load("Prefabs/UI/Battle/TroopActButton")) as GameObject;
            buttonObject.transform.SetParent(buttonBack, false);
            buttonObject.GetComponent<TroopActButton>().nameText.text = buttonNames[i];
            buttons.Add(buttonObject.GetComponent<TroopActButton>().button);
        }


        // 32 units per button plus 50 for the frame. For example, 3 names give a height of 146,
        // and an empty list gives 50.
        int height = buttonNames.Count * 32 + 50;
        uiBack.sizeDelta = new Vector2(140, height);

        closeButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4571));
    }
}
