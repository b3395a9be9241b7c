/*
 * Shows one troop effect's name, shows its remaining time only when that is 3 or less and not in a
 * fight, and sets a hover tip from the effect id and time.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffShow : MonoBehaviour
{

    public Text buffNameText;

    public Text buffLeftTime;


    public void Show(TroopEffect effect, bool fight)
    {
        buffNameText.text = LanguageCollect.Instance.GetMenuName(effect.effect.name);
        if (effect.time <= 3 && !fight)
        {
            buffLeftTime.text = effect.time.ToString();
        }
        else
        {
            buffLeftTime.text = "";
        }
        GetComponent<HoverTipController>().SetData(TipType.Effect, effect.effect.id, effect.time);
    }

}
