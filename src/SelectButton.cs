/*
 * Toggle button that keeps a selected flag and an enabled flag, and picks its sprite and text
 * color from both.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectButton : MonoBehaviour
{

    public Image image;
    public Sprite normalImage;
    public Sprite downImage;
    public Sprite disableImage;

    public Text buttonText;
    
    public bool selected;
    private bool able = true;

    /// <summary>
    /// The flag flips even while the button is disabled, but the look changes only when it is
    /// enabled. A later Enable(true) then shows the flipped state.
    /// </summary>
    public void Select()
    {
        selected = !selected;
        if (able)
        {
            if (selected)
            {
                image.sprite = downImage;
                buttonText.color = new Color32(17, 17, 17, 255);
            }
            else
            {
                image.sprite = normalImage;
                buttonText.color = new Color32(240, 240, 240, 255);
            }
        }
    }

    /// <summary>
    /// Disabling always shows disableImage with dark text, whatever selected is. Enabling restores
    /// the down or normal look from selected.
    /// </summary>
    public void Enable(bool data)
    {
        able = data;
        if (data)
        {
            if (selected)
            {
                image.sprite = downImage;
                buttonText.color = new Color32(17, 17, 17, 255);
            }
            else
            {
                image.sprite = normalImage;
                buttonText.color = new Color32(240, 240, 240, 255);
            }
        }
        else
        {
            image.sprite = disableImage;
            buttonText.color = new Color32(17, 17, 17, 255);
        }
    }

}
