/*
 * Shows a list option as selected or not by swapping its sprite. The label turns dark on the
 * selected sprite and light otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseOption : MonoBehaviour
{
    public Image image;
    public Sprite normalImage;
    public Sprite selectImage;
    public Text buttonText;

    public void Select(bool select)
    {
        if (select)
        {
            image.sprite = selectImage;
            buttonText.color = new Color32(17, 17, 17, 255);
        }
        else
        {
            image.sprite = normalImage;
            buttonText.color = new Color32(240, 240, 240, 255);
        }
    }
}
