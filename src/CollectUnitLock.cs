using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel for a unit not yet unlocked: a grey picture, the name and the text telling how to unlock
/// it.
/// </summary>
public class CollectUnitLock : MonoBehaviour
{
    public RectTransform unitBack;
    public Text unitName;
    public Text unitDesc;

    public void Show(int order)
    {
        for (int i = unitBack.childCount - 1; i >= 0; i--)
        {
            Destroy(unitBack.GetChild(i).gameObject);
        }
        GameObject obj = Instantiate(Resources.Load("Prefabs/UI/Collection/CollectUnits/unit" + order)) as GameObject;
        obj.transform.SetParent(unitBack, false);
        UIGray.SetUIGray(obj.GetComponent<Image>());

        CollectionUnit collectionUnit = Informations.Instance.GetCollectionUnit(order);
        unitName.text = LanguageCollect.Instance.GetMenuName(collectionUnit.name);
        unitDesc.text = LanguageCollect.Instance.GetMenuName(collectionUnit.need);
    }
}
