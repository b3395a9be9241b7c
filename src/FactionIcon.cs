/*
 * Map flag button for one faction: Show stores the id, swaps in a round flag prefab chosen by
 * colorStyle with a faction hover tip, and tints the backing by the player's stance; Select
 * toggles its highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class FactionIcon : MonoBehaviour {
    public RectTransform spriteBack;
    public GameObject selected;
    public Image flagBack;

    public int id;

    public void Show(int factionId) {
        id = factionId;

        for (int i = spriteBack.childCount - 1; i >= 0; i--) {
            Destroy(spriteBack.GetChild(i).gameObject);
        }
        int colorID = Informations.Instance.GetFaction(id).colorStyle;
        GameObject gameObject2 = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/FlagRound/flagRound" + colorID.ToString()));
        gameObject2.transform.SetParent(spriteBack, false);
        gameObject2.gameObject.AddComponent<HoverTipController>().SetData(TipType.Faction, id);

        Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);
        // Friend is checked before enemy, so a faction passing CheckFriend gets the green tint
        // even if it is also in Enemies; other factions get red or grey.
        if (playerFaction.CheckFriend(id)) {
            flagBack.color = new Color32(128, 192, 128, 255);
        }
        else if (playerFaction.Enemies.Contains(id)) {
            flagBack.color = new Color32(200, 60, 30, 255);
        }
        else {
            flagBack.color = new Color32(128, 128, 128, 255);
        }
    }

    /// <summary>
    /// Called by DiplomacyController.SelectTarget with true only for the chosen faction's flag.
    /// </summary>
    public void Select(bool s) {
        selected.SetActive(s);
    }
}
