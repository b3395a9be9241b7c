/*
 * Fills the panel for a commander not yet collected: a grayed portrait, the entry's name and
 * requirement text, and a help icon shown only while Controller.needHelp is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectCommanderLock : MonoBehaviour
{
    public RectTransform commanderHeadBack;
    public Text coName;
    public Text coDesc;
    public Text commanderHelp;

    public void Show(int order)
    {
        commanderHelp.gameObject.SetActive(Controller.needHelp);
        // The help tip joins three menu strings with CRLF line breaks.
        string content = LanguageCollect.Instance.GetMenuName(4583) + "\r\n" + LanguageCollect.Instance.GetMenuName(4584) + "\r\n" + LanguageCollect.Instance.GetMenuName(4585);
        commanderHelp.GetComponent<HoverTipController>().SetData(TipType.Help, content);
        int man_id = order + 1;
        for (int i = commanderHeadBack.childCount - 1; i >= 0; i--)
        {
            Destroy(commanderHeadBack.GetChild(i).gameObject);
        }
        GameObject head = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + man_id));
        head.transform.SetParent(commanderHeadBack, false);
        UIGray.SetUIGray(head.transform.GetChild(0).GetComponent<Image>());
        
        // The collection record is fetched by the zero-based order, while the portrait uses order
        // + 1.
        CollectionCommander collectionCommander = Informations.Instance.GetCollectionCommander(order);
        coName.text = LanguageCollect.Instance.GetMenuName(collectionCommander.name);
        coDesc.text = LanguageCollect.Instance.GetMenuName(collectionCommander.need);
    }

}
