/*
 * Shows the battle name for two seconds and then hides itself. The text stays fully opaque for the
 * first second, then its alpha follows the remaining time down to 0, and once the timer reaches 0
 * the object is deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleName : MonoBehaviour
{

    public BattleController bCtrl;

    public Text battleName;

    private float timeTick;

    private void Start()
    {
        battleName.text = bCtrl.BattleName();
        timeTick = 2f;
        battleName.color = new Color(battleName.color.r, battleName.color.g, battleName.color.b, 1f);
    }

    private void Update()
    {
        if (timeTick > 0f)
        {
            timeTick -= Time.deltaTime;
            timeTick = Mathf.Clamp(timeTick, 0f, 2f);
            if (timeTick > 1f)
            {
                battleName.color = new Color(battleName.color.r, battleName.color.g, battleName.color.b, 1f);
            }
            else
            {
                // For example, with 0.25 seconds left the alpha is 0.25.
                battleName.color = new Color(battleName.color.r, battleName.color.g, battleName.color.b, timeTick);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

}
