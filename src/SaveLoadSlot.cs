using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One save slot of the save/load panel. Slot 0 is the monthly autosave.
/// </summary>
public class SaveLoadSlot : MonoBehaviour
{
    public Button selectButton;
    public Image image;
    public Sprite buttonSelected;
    public Sprite buttonNone;
    public Text slotText;
    public Text infoText;

    /// <summary>
    /// Reads the faction and month from the slot's file, savedata{num}.cg; an empty slot shows
    /// "--".
    /// </summary>
    public void Show(int num)
    {
        slotText.text = num.ToString();
        string filename = "savedata" + num + ".cg";
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + filename))
        {
            int faction;
            int month;
            using (ES2Reader reader = ES2Reader.Create(filename))
            {
                faction = reader.Read<int>("PlayFaction");
                month = reader.Read<int>("playMonth");
            }
            // Same year and month rules as Controller.Year and LanguageCollect.ShowTime.
            int year = Informations.beginYear + month / 12;
            if (month % 12 == 0)
            {
                year -= 1;
            }
            int monthShow = month % 12;
            if (monthShow == 0)
                monthShow = 12;
            infoText.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(faction).name) + "  " + LanguageCollect.Instance.GetMenuName(1927, year.ToString(), monthShow.ToString());
        }
        else
        {
            infoText.text = "--";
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
