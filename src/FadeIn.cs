/*
 * Holds an Image fully opaque for about two seconds after it is enabled, then fades its alpha to
 * zero over about two more seconds and deactivates the object. Re-enabling the object restarts the
 * cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{
    float timeTick;
    Color baseColor;

    void OnEnable()
    {
          
        timeTick = 2;
        baseColor = GetComponent<Image>().color;
        GetComponent<Image>().color = new Color(baseColor.r, baseColor.g, baseColor.b, 1);
    }

    void Update()
    {
        if (timeTick > 0)
        {
            // timeTick falls by 0.5 per second from 2. Above 1 the alpha stays at 1; from 1 down
            // to 0 the alpha equals timeTick.
            timeTick -= Time.deltaTime * 0.5f;
            timeTick = Mathf.Clamp(timeTick, 0, 2);
            if (timeTick > 1)
            {
                GetComponent<Image>().color = new Color(baseColor.r, baseColor.g, baseColor.b, 1);
            }
            else
            {
                GetComponent<Image>().color = new Color(baseColor.r, baseColor.g, baseColor.b, timeTick);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
