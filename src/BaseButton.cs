/*
 * Pointer-driven button base that turns Unity UI pointer events into virtual hooks for subclasses.
 * A left press starts a long-press timer and calls PressDownDo. Update fires LongPressDo once
 * after Ping seconds of holding and counts down a 0.2-second lockout on further presses. A left
 * release while the timer runs stops it and calls PressUpDo.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    /// <summary>
    /// 长按计时
    /// </summary>
    public float Ping = 5;

    /// <summary>
    /// 点击间隔时间
    /// </summary>
    private float interval = 0.2f;

    /// <summary>
    /// 长按开关
    /// </summary>
    private bool IsStart;

    /// <summary>
    /// 长按时间
    /// </summary>
    private float LastTime;

    /// <summary>
    /// Subclasses read this to skip sprite changes while disabled; only Enable sets it.
    /// </summary>
    protected bool able = true;

    /// <summary>
    /// 间隔点击，需要点击的间距
    /// </summary>
    private float clickTime;

    void Update()
    {
        //长按计时
        if (IsStart && Time.time - LastTime > Ping)
        {
            IsStart = false;
            LongPressDo();
        }

        //计时清零
        if (clickTime > 0)
        {
            clickTime -= Time.deltaTime;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Any non-left button is ignored. So is a second left press within 0.2 seconds of the last
        // accepted one.
        if (clickTime <= 0 && eventData.button == PointerEventData.InputButton.Left)
        {
            clickTime = interval;
            LongPress(true);
            PressDownDo();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (IsStart && eventData.button == PointerEventData.InputButton.Left)
        {
            LongPress(false);
            PressUpDo();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ExitDo();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        EnterDo();
    }

    /// <summary>
    /// 长按开始或者关闭
    /// </summary>
    public void LongPress(bool bStart)
    {
        IsStart = bStart;
        LastTime = Time.time;
    }

    public virtual void LongPressDo()
    {
        return;
    }

    public virtual void PressDownDo()
    {
        return;
    }

    public virtual void PressUpDo()
    {
        return;
    }

    public virtual void ExitDo()
    {
        return;
    }

    public virtual void EnterDo()
    {
        return;
    }

    public virtual void Enable(bool data)
    {
        able = data;
        // Needs a Button component on the same GameObject.
        GetComponent<Button>().enabled = data;
    }

    public virtual void Click()
    {
        return;
    }
}
