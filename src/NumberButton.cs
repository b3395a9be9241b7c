/*
 * Number key with press feedback only. While enabled, presses show the down sprite and releases
 * the normal one, and Click fakes a 0.2-second press. It keeps BaseButton's Enable, so disabling
 * it changes no sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NumberButton : BaseButton
{
    public Image image;
    public Sprite normalImage;
    public Sprite downImage;
    /// <summary>
    /// Holding past the long-press time shows the pressed sprite again.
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
