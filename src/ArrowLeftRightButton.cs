/*
 * Arrow button visuals on top of BaseButton. While enabled, pointer presses show the down sprite
 * and releases show the normal sprite, and Enable picks the normal or disabled sprite. Click
 * replays a short press from code, so other scripts can show a press without pointer input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ArrowLeftRightButton : BaseButton
{
    public Image image;
    public Sprite normalImage;
    public Sprite downImage;
    public Sprite disableImage;
    /// <summary>
    /// Reaching the long-press threshold applies the pressed sprite again.
    /// </summary>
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

    private IEnumerator ClickShow()
    {
        PressDownDo();
        yield return new WaitForSeconds(0.2f);
        PressUpDo();
    }
}
