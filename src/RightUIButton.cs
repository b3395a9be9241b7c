/*
 * Text button for the right-hand menus that styles both its image and its label. Pressed and
 * disabled looks use dark text (17,17,17) with the ToJOutline component switched off. Normal and
 * enabled looks use light text (240,240,240) with the outline back on. Click plays the press for
 * 0.2 seconds; the strategy states use this to animate their back button when the right mouse
 * button is released.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RightUIButton : BaseButton
{
    public Image image;
    public Sprite normalImage;
    public Sprite downImage;
    public Sprite disableImage;
    public Text buttonText;

    public override void LongPressDo()
    {
        base.LongPressDo();
        PressDownDo();
    }

    public override void PressDownDo()
    {
        base.PressDownDo();
        if (able)
        {
            buttonText.color = new Color32(17, 17, 17, 255);
            // The label's GameObject must carry a ToJOutline component for this line to work.
            buttonText.GetComponent<ToJOutline>().enabled = false;
            image.sprite = downImage;
        }
    }

    public override void PressUpDo()
    {
        base.PressUpDo();
        if (able)
        {
            image.sprite = normalImage;
            buttonText.color = new Color32(240, 240, 240, 255);
            buttonText.GetComponent<ToJOutline>().enabled = true;
        }
    }

    public override void Enable(bool data)
    {
        base.Enable(data);
        if (data)
        {
            image.sprite = normalImage;
            buttonText.color = new Color32(240, 240, 240, 255);
            buttonText.GetComponent<ToJOutline>().enabled = true;
        }
        else
        {
            image.sprite = disableImage;
            buttonText.color = new Color32(17, 17, 17, 255);
            buttonText.GetComponent<ToJOutline>().enabled = false;
        }
    }

    public override void Click()
    {
        if (able)
        {
            base.Click();
            StartCoroutine(ClickShow());
        }
    }

    private IEnumerator ClickShow()
    {
        PressDownDo();
        yield return new WaitForSeconds(0.2f);
        PressUpDo();
    }
}
