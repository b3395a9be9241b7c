/*
 * One commander slot in the collection list. Show fills it from a zero-based order, and Select
 * swaps the button and top images between their selected and plain sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectCommanderButton : MonoBehaviour
{
    public Image buttonImage;
    public Sprite buttonSelected;
    public Sprite buttonNone;
    public Image upImage;
    public Sprite upSelected;
    public Sprite upNone;

    public RectTransform headBack;
    public Text collectNum;

    public int order;

    public void Show(int id)
    {
        order = id;
        // Old portraits are destroyed first, so repeated Show calls don't stack heads.
        for (int i=headBack.childCount-1;i>=0;i--)
        {
            Destroy(headBack.GetChild(i).gameObject);
        }
        // Shown numbers are 1-based and padded to three digits. For example, order 6 gives "007",
        // order 41 gives "042" and order 119 gives "120".
        int man_id = order + 1;
        if(man_id<10)
        {
            collectNum.text = "00" + man_id;
        }
        else if(man_id<100)
        {
            collectNum.text = "0" + man_id;
        }
        else
        {
            collectNum.text = man_id.ToString();
        }
        GameObject head = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + man_id));
        head.transform.SetParent(headBack, false);
        Image headImage = head.transform.GetChild(0).GetComponent<Image>();

        // The portrait is grayed unless commanderCollections marks this order as collected.
        if (Controller.commanderCollections[order]) UIGray.Recovery(headImage);
        else UIGray.SetUIGray(headImage);
    }

    public void Select(bool select)
    {
        if(select)
        {
            buttonImage.sprite = buttonSelected;
            upImage.sprite = upSelected;
        }
        else
        {
            buttonImage.sprite = buttonNone;
            upImage.sprite = upNone;
        }
    }
}
