/*
 * Shows one report line as an icon, a title and a count. ShowGold and ShowSupply differ only in
 * which sprite they set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReportEntry : MonoBehaviour
{
    public Image image;
    public Text reportTitle;
    public Text reportCount;

    public Sprite goldSprite;
    public Sprite supplySprite;

    public void ShowGold(string reportText, int count)
    {
        image.sprite = goldSprite;
        reportTitle.text = reportText;
        reportCount.text = count.ToString();
    }

    public void ShowSupply(string reportText, int count)
    {
        image.sprite = supplySprite;
        reportTitle.text = reportText;
        reportCount.text = count.ToString();
    }

}
