using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Save/load panel with seven slots, shared by the start menu (load) and the strategy menu (save and
/// load). The calling state checks which slot may be written or read.
/// </summary>
public class SaveLoadUIController : MonoBehaviour
{
    public Button backButton;
    public Button saveLoadButton;
    public Text titleText;
    public Text saveLoadText;
    public SaveLoadSlot[] slots;

    public int selectOrder = -1;

    /// <summary>
    /// Redraws every slot and starts with none selected.
    /// </summary>
    public void Show(bool isSave)
    {
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].Show(i);
        }
        int name = isSave ? 1857 : 1858;
        titleText.text = LanguageCollect.Instance.GetMenuName(name);
        saveLoadText.text = LanguageCollect.Instance.GetMenuName(name);
        SelectSlot(-1, isSave);
    }

    public void SelectSlot(int order, bool isSave)
    {
        selectOrder = order;
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].Select(i == order);
        }
    }
}
