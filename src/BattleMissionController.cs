/*
 * Fills the mission panel's victory and failure lines according to whether the player is
 * attacking. Entry 2335 is the first failure line on both sides. Entry 2336 is a second failure
 * line for the attacker and a second victory line for the defender.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleMissionController : MonoBehaviour
{

    public Text victroyDesc1;

    public Text victroyDesc2;

    public Text failDesc1;

    public Text failDesc2;

    public Button backButton;

    public BattleController bCtrl;

    public void Show()
    {
        if (bCtrl.playerAttack)
        {
            victroyDesc1.text = LanguageCollect.Instance.GetMenuName(2334);
            victroyDesc2.text = "";
            failDesc1.text = LanguageCollect.Instance.GetMenuName(2335);
            failDesc2.text = LanguageCollect.Instance.GetMenuName(2336);
        }
        else
        {
            victroyDesc1.text = LanguageCollect.Instance.GetMenuName(2337);
            victroyDesc2.text = LanguageCollect.Instance.GetMenuName(2336);
            failDesc1.text = LanguageCollect.Instance.GetMenuName(2335);
            failDesc2.text = "";
        }
    }

}
