/*
 * Fills the battle info panel for one troop. ShowTroop first destroys the icons and effect rows
 * left from the previous troop, then writes the name, type and current/max stats. It loads the
 * unit sprite with faction recolouring and creates weapon, shield, ability and visible
 * status-effect icons with hover tips. Because every call rebuilds the panel from scratch, it can
 * be called again for each newly selected troop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TroopDataController : MonoBehaviour {

	public Button backButton;
	public Image selectUnitSprite;
	public Text selectUnitName;
	public Text selectUnitType;
	public GameObject flag;
	public RectTransform[] weapons;
	public RectTransform shield;
	public RectTransform[] ablitys;
	public Text power;
	public Text energy;
	public Text morale;
	public Text moblity;
	public Text move;
	public RectTransform troopBuffList;

	public Text powerTitle;
	public Text energyTitle;
	public Text moraleTitle;
	public Text moblityTitle;
	public Text moveTitle;

	////   顯示作戰單位資料   ////
	public void ShowTroop(Troop troop){
		//清除武器與裝甲圖示
		for(int i = 0;i < 2;i++){
			// Children are destroyed from the last index down. The panel has two weapon slots and
			// three ability slots, which the clearing loops cover.
			for(int j = weapons[i].childCount - 1;j >= 0;j--){
				Destroy(weapons[i].GetChild(j).gameObject);
			}
		}
		for(int i = shield.childCount - 1;i >= 0;i--){
			Destroy(shield.GetChild(i).gameObject);
		}
		//清除特性圖示
		for(int i = 0;i < 3;i++){
			for(int j = ablitys[i].childCount - 1;j >= 0;j--){
				Destroy(ablitys[i].GetChild(j).gameObject);
			}
		}
		//清除狀態效果
		for(int i = troopBuffList.childCount - 1;i >= 0;i--){
			Destroy(troopBuffList.transform.GetChild(i).gameObject);
		}
		// The buff list is reset to its empty height of 15 before shown effects are counted.
		troopBuffList.sizeDelta = new Vector2(108, 15);

		flag.SetActive(troop.unit.flagShip);
		selectUnitName.text = troop.Name;
		// Type names start at menu entry 1961, so Type 2 reads entry 1963.
		selectUnitType.text = LanguageCollect.Instance.GetMenuName(1961 + troop.unit.Type);
		power.text = troop.currentPower + "/" + troop.MaxPower;
		energy.text = troop.currentEnergy + "/" + troop.MaxEnergy;
		morale.text = troop.currentMorale + "/" + troop.MaxMorale;
		moblity.text = troop.Agile.ToString();
		move.text = troop.MaxMove.ToString();
		//顯示戰艦影像
		string unitSpriteName = troop.unit.Mold.ToString();
		string unitSpritePath = "UnitSprites/unit" + unitSpriteName;
		if(troop.unit.Type == 1){
			// Type 1 sprites are loaded as a sliced sheet and the first sub-sprite is used; other
			// types load a single sprite from the same path.
			selectUnitSprite.sprite = Resources.LoadAll<Sprite>(unitSpritePath)[0];
		}else{
			selectUnitSprite.sprite = Resources.Load<Sprite>(unitSpritePath);
		}
		selectUnitSprite.SetNativeSize();
		//顯示國家色彩替換
		int factionColor = Informations.Instance.GetFaction(troop.Faction).colorStyle;
		// The faction's colorStyle picks which colour texture goes into the material's _SwapTex.
		selectUnitSprite.material.SetTexture("_SwapTex", Informations.factionTextures[factionColor]);
		//顯示單位武裝
		for(int i = 0;i < 2;i++){
			// An empty weapon slot gets no icon; otherwise the icon prefab is chosen by the weapon
			// ability's id.
			if(troop.Weapons[i] != null){
				GameObject weaponObject = Instantiate(Resources.Load("Prefabs/UI/UnitWeaponIcon/unitWeapon" + troop.Weapons[i].ability.id)) as GameObject;
				weaponObject.transform.SetParent(weapons[i], false);
				weaponObject.AddComponent<HoverTipController>().SetData(TipType.UnitWeapon, troop.unit, i);
			}
		}
		if(troop.Shield != null){
			GameObject shieldObject = Instantiate(Resources.Load("Prefabs/UI/UnitWeaponIcon/unitWeapon" + troop.Shield.id)) as GameObject;
			shieldObject.transform.SetParent(shield, false);
			shieldObject.AddComponent<HoverTipController>().SetData(TipType.UnitShield, troop.unit);
		}
		//顯示單位特性
		for(int i = 0;i < troop.unit.AblityIds.Count;i++){
			GameObject ablityObject = Instantiate(Resources.Load("Prefabs/UI/UnitAblityIcon/unitAblityIcon" + troop.unit.AblityIds[i])) as GameObject;
			// Ability i goes into slot i, so icons follow the order of AblityIds.
			ablityObject.transform.SetParent(ablitys[i], false);
			ablityObject.AddComponent<HoverTipController>().SetData(TipType.UnitAblity, troop.unit, i);
		}
		//顯示狀態效果
		int showCount = 0;
		List<TroopEffect> showTroopEffects = new List<TroopEffect>();
		// Only effects flagged showInBattle are listed. They are collected from the end and then
		// instantiated from the end again, so the rows appear in effectList order.
		for(int i = troop.effectList.Count - 1;i >= 0;i--){
			TroopEffect troopEffect = troop.effectList[i];
			if(troopEffect.effect.showInBattle){
				showCount++;
				showTroopEffects.Add(troopEffect);
			}
		}
		// The height is 15 plus 20 per shown effect, so 3 shown effects give a height of 75.
		int listHeight = 15 + showCount * 20;
		troopBuffList.sizeDelta = new Vector2(108, listHeight);
		for(int i = showTroopEffects.Count - 1;i >= 0;i--){
			GameObject troopBuffObject = Instantiate(Resources.Load("Prefabs/UI/Battle/buffShow")) as GameObject;
			troopBuffObject.GetComponent<BuffShow>().Show(showTroopEffects[i], false);
			troopBuffObject.transform.SetParent(troopBuffList, false);
		}
		//屬性標題說明
		flag.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4487));
		powerTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4476));
		energyTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4477));
		moraleTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4556));
		moblityTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4488));
		moveTitle.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4489));
	}

}
