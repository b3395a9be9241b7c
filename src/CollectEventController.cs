/*
 * Fills the detail panel for one event entry. It empties picBack, instantiates the prefab whose
 * resource path ends in the entry index, and fills the name, type and description fields from the
 * record Informations returns for that index. The Controller.eventCollections flag for the same
 * index picks which title and description pair is shown, and whether the new prefab's images are
 * restored or grayed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收集品好感度请求界面脚本
/// </summary>
public class CollectEventController : MonoBehaviour {

    /// <summary>
    /// 展示背景
    /// </summary>
	public RectTransform picBack;
    /// <summary>
    /// 好感度请求名称
    /// </summary>
    public Text eventName;
    /// <summary>
    /// 标签类型
    /// </summary>
    public Text eventType;
    /// <summary>
    /// 说明标题
    /// </summary>
    public Text descTitle;
    /// <summary>
    /// 好感度请求说明
    /// </summary>
    public Text eventDesc;

    /// <summary>
    /// 加载对应好感度请求
    /// </summary>
    /// <param name="order">序列id</param>
    public void Show(int order)
    {
        //摧毁所有子节点
        for (int i = picBack.childCount - 1; i >= 0; i--)
        {
            // The loop runs from the last child down, so each GetChild index still points at a
            // child that has not been visited yet.
            Destroy(picBack.GetChild(i).gameObject);
        }

        //显示好感度请求图片
        GameObject obj = Instantiate(Resources.Load("Prefabs/UI/Collection/CollectEvents/event" + order)) as GameObject;
        // With worldPositionStays set to false, the prefab keeps its own local layout values under
        // picBack.
        obj.transform.SetParent(picBack, false);

        // By default GetComponentsInChildren includes the root object but skips inactive children,
        // so inactive images are neither grayed nor restored.
        Image[] images = obj.GetComponentsInChildren<Image>();

        //获取好感度请求数据
        CollectionEvent collection = Informations.Instance.GetCollectionEvent(order);

        //显示数据
        eventName.text = LanguageCollect.Instance.GetMenuName(collection.name);
        // The type label id is collection.type plus 4111, so type 0 reads entry 4111 and type 2
        // reads entry 4113.
        eventType.text = LanguageCollect.Instance.GetMenuName(collection.type + 4111);

        //设定CN版说明文本的行距
        if (Controller.languageSelect == "CN" || Controller.languageSelect == "TC")
        {
            // Only "CN" and "TC" get 1.0 line spacing. Every other language value gets 0.8.
            eventDesc.lineSpacing = 1.0f;
        }
        else
        {
            eventDesc.lineSpacing = 0.8f;
        }
        //对应显示
        if (Controller.eventCollections[order])
        {
            // A true flag pairs title entry 4377 with the record's info id and restores colour to
            // every collected image.
            descTitle.text = LanguageCollect.Instance.GetMenuName(4377);
            eventDesc.text = LanguageCollect.Instance.GetMenuName(collection.info);
            for (int i = images.Length - 1; i >= 0; i--)
            {
                UIGray.Recovery(images[i]);
            }
        }
        else
        {
            // A false flag pairs title entry 4108 with the record's need id and grays every
            // collected image instead.
            descTitle.text = LanguageCollect.Instance.GetMenuName(4108);
            eventDesc.text = LanguageCollect.Instance.GetMenuName(collection.need);
            for (int i = images.Length - 1; i >= 0; i--)
            {
                UIGray.SetUIGray(images[i]);
            }
        }
    }
}
