/*
 * Shows the turn banner by replacing the round flag with the player faction's colour version. It
 * names the player fleet's commander, or commander playFaction + 100 when there is no fleet,
 * followed by a suffix text. It then prints the turn label, four spaces and bCtrl.turnCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnShowController : MonoBehaviour {

	public RectTransform flagBack;

	public Text fleetName;
	public Text turnNum;

	public BattleController bCtrl;

	////   顯示   ////
	public void Show(){
		for(int i = flagBack.childCount - 1;i >= 0;i--){
			Destroy(flagBack.GetChild(i).gameObject);
		}
		int flagFaction = Informations.Instance.GetFaction(Controller.playFaction).colorStyle;
		GameObject flagObject = Instantiate(Resources.Load("Prefabs/UI/Strategy/FlagRound/flagRound" + flagFaction)) as GameObject;
		flagObject.transform.SetParent(flagBack, false);

		int commanderID = 0;
		if(bCtrl.playerFleet != null){
			commanderID = bCtrl.playerFleet.commander;
		}else{
			commanderID = Controller.playFaction + 100;
		}
		fleetName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(commanderID).name) + LanguageCollect.Instance.GetMenuName(2339);
		turnNum.text = LanguageCollect.Instance.GetMenuName(2338) + "    " + bCtrl.turnCount.ToString();
	}

}
