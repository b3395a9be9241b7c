using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收集品商品栏按钮脚本
/// </summary>
public class CollectUnitButton : MonoBehaviour {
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
    /// 商品小图标的父节点
    /// </summary>
    public RectTransform iconBack;
    /// <summary>
    /// 序列文本
    /// </summary>
    public Text collectNum;
    /// <summary>
    /// 商品序列
    /// </summary>
    public int order;

    /// <summary>
    /// 显示对应的商品小图标
    /// </summary>
    /// <param name="id">商品序列id</param>
    public void Show(int id)
    {
        //记录序列id
        order = id;
        //摧毁所有子节点
        for (int i = iconBack.childCount - 1; i >= 0; i--)
        {
            // Clears the previous icon so re-showing a button does not stack icons.
            Destroy(iconBack.GetChild(i).gameObject);
        }
        //设置序列文本
        int modelNum = order + 1;
        // Three-digit padded number, e.g. order 0 shows "001" and order 99 shows "100".
        if (modelNum < 10)
            collectNum.text = "00" + modelNum;
        else if (modelNum < 100)
            collectNum.text = "0" + modelNum;
        else
            collectNum.text = modelNum.ToString();
        //显示商品小图标
        GameObject obj = Instantiate(Resources.Load("Prefabs/UI/Collection/CollectUnits/unit" + order)) as GameObject;
        // false keeps the icon's prefab-local layout inside iconBack.
        obj.transform.SetParent(iconBack, false);

        // Only the root Image is greyed here, unlike event icons, where every child Image is.
        Image image = obj.GetComponent<Image>();
        //修复or灰化商品小图标
        if (Controller.unitCollections[order])
        {
            // Restores colour explicitly in case this button was greyed by an earlier Show.
            UIGray.Recovery(image);
        }
        else
        {
            UIGray.SetUIGray(image);
        }
    }

    /// <summary>
    /// 按钮选择状态切换
    /// </summary>
    /// <param name="select">是否选择</param>
    public void Select(bool select)
    {
        // Background and marker always switch together between their selected and normal sprites.
        if (select)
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
