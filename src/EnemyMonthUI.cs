/*
 * Fills a small banner for one faction: it empties the flag and portrait slots, loads the flag by
 * colorStyle and the small leader head by leader number, and sets the acting line with the
 * faction's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyMonthUI : MonoBehaviour {
    public RectTransform flagBack, headBack;
    public Text actingText;

    public void Show(int factionId) {
        Faction faction = Informations.Instance.GetFaction(factionId);

        //清理
        for (int i = flagBack.childCount - 1; i >= 0; i--) {
            Destroy(flagBack.GetChild(i).gameObject);
        }
        for (int i = headBack.childCount - 1; i >= 0; i--) {
            Destroy(headBack.GetChild(i).gameObject);
        }

        //显示
        GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Flag/flag" + faction.colorStyle));
        gameObject.transform.SetParent(flagBack, false);

        GameObject gameObject2 = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadSmall/heroHeadSmall" + faction.leader));
        gameObject2.transform.SetParent(headBack, false);

        actingText.text = LanguageCollect.Instance.GetMenuName(2150, LanguageCollect.Instance.GetMenuName(faction.name));
    }
}
