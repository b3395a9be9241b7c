using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收集品好感度请求的按钮脚本
/// </summary>
public class CollectEventButton : MonoBehaviour {

    /// <summary>
    /// 按钮背景
    /// </summary>
	public Image buttonImage;
    /// <summary>
    /// 按钮选择后图片
    /// </summary>
    public Sprite buttonSelected;
    /// <summary>
    /// 按钮未选择后图片
    /// </summary>
    public Sprite buttonNone;
    /// <summary>
    /// 按钮标记
    /// </summary>
	public Image upImage;
    /// <summary>
    /// 标记选择后图片
    /// </summary>
    public Sprite upSelected;
    /// <summary>
    /// 标记未选择后图片
    /// </summary>
    public Sprite upNone;
    /// <summary>
    /// 好感度请求小图标的父节点
    /// </summary>
	public RectTransform imageBack;
    /// <summary>
    /// 序列文本
    /// </summary>
	public Text collectNum;
    /// <summary>
    /// 好感度请求序列
    /// </summary>
	public int order;

    /// <summary>
    /// 显示对应的好感度请求小图标
    /// </summary>
    /// <param name="id">好感度请求序列id</param>
	public void Show(int id)
	{
        //记录序列id
		order = id;
        //摧毁所有子节点
		for(int i=imageBack.childCount-1;i>=0;i--)
		{
			// Destroy is deferred to the end of the frame, so old icons still count as children
			// until then; iterating backwards keeps indices valid either way.
			Destroy (imageBack.GetChild(i).gameObject);
		}
        //设置序列文本
		int modelNum = order + 1;
		// Pads the 1-based number to three digits, e.g. order 6 shows "007", order 41 shows "042";
		// from 100 up the number is shown as is.
		if(modelNum<10)
			collectNum.text = "00"+modelNum;
		else if(modelNum<100)
			collectNum.text = "0"+modelNum;
		else 
			collectNum.text = modelNum.ToString();
        //显示好感度请求小图标
        GameObject obj = Instantiate(Resources.Load("Prefabs/UI/Collection/CollectEvents/event" + order)) as GameObject;
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the new parent.
        obj.transform.SetParent(imageBack, false);

		// Every Image in the prefab hierarchy is collected so a multi-part icon is greyed or
		// restored as a whole.
		Image[] images = obj.GetComponentsInChildren<Image>();
        //修复or灰化小图标
        if (Controller.eventCollections[order])
        {
            // Recovery is applied explicitly on unlocked entries because the same button can be
            // shown again after having been greyed.
            for (int i = images.Length - 1; i >= 0; i--)
            {
                UIGray.Recovery(images[i]);
            }
        }
        else
        {
            for (int i = images.Length - 1; i >= 0; i--)
            {
                UIGray.SetUIGray(images[i]);
            }
        }
    }

    /// <summary>
    /// 按钮选择状态切换
    /// </summary>
    /// <param name="select">是否选择</param>
	public void Select(bool select)
	{
		// Both the background and the marker sprite change together, so a selected button always
		// has both selected sprites.
		if (select) {
			buttonImage.sprite = buttonSelected;
			upImage.sprite = upSelected;
		} else {
			buttonImage.sprite = buttonNone;
			upImage.sprite = upNone;
		}
	}
}
