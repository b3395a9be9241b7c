/*
 * Close button with the same press behaviour as the arrow button. While enabled, presses show the
 * down sprite and releases the normal one, and Enable chooses the normal or disabled sprite.
 * Click, when enabled, plays the press for 0.2 seconds through a coroutine, so code-triggered
 * closes look like clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CloseButton : BaseButton
{
    public Image image;
    public Sprite normalImage;
    public Sprite downImage;
    public Sprite disableImage;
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
            image.sprite = downImage;
        }
    }

    public override void PressUpDo()
    {
        base.PressUpDo();
        if (able)
        {
            image.sprite = normalImage;
        }
    }

    public override void Enable(bool data)
    {
        base.Enable(data);
        if (data)
        {
            image.sprite = normalImage;
        }
        else
        {
            image.sprite = disableImage;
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

    /// <summary>
    /// Started by Click through StartCoroutine, which needs this component's GameObject to be
    /// active.
    /// </summary>
    private IEnumerator ClickShow()
    {
        PressDownDo();
        yield return new WaitForSeconds(0.2f);
        PressUpDo();
    }
}
