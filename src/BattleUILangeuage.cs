/*
 * Fills the fixed labels of the battle screen with localized text. Each public Text is wired to a
 * label in the Unity editor, and MainMenuShow looks up one string per label from
 * LanguageCollect.Instance by numeric menu id and writes it into that label's text. Nothing is
 * read back or cached, so calling MainMenuShow again rewrites every label with whatever
 * GetMenuName returns at that moment. Many ids are reused across panels, so one table entry feeds
 * several labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleUILangeuage : MonoBehaviour {
	/// <summary>
	/// Labels of the command menu; the first five are filled with the consecutive ids 2288 to 2292,
	/// while turnEnd takes 2296.
	/// </summary>
	public Text command;
	public Text commandMission;
	public Text commandInfo;
	public Text commandOption;
	public Text commandRetreat;
	public Text turnEnd;
	/// <summary>
	/// Tile and troop stat captions share ids: tilePower, troopPower, leftPower and rightPower all
	/// read 1884, and the Energy and Morale labels likewise read 1885 and 1904, so one text entry
	/// changes all of them together.
	/// </summary>
	public Text tilePower;
	public Text tileEnergy;
	public Text tileMorale;
	public Text troopWeapon;
	public Text troopShield;
	public Text troopAblity;
	public Text troopPower;
	public Text troopEnergy;
	public Text troopMorale;
	public Text troopAgile;
	public Text troopMove;
	public Text troopBack;
	public Text storyButtonName;
	public Text skillButtonName;
	/// <summary>
	/// Commander info panel captions; needExp reads 2378, not the 4108 used by the collection
	/// screen's experience label.
	/// </summary>
	public Text commanderInfoTitle;
	public Text commander;
	public Text military;
	public Text adminster;
	public Text nextExp;
	public Text needExp;
	public Text talentName;		
	public Text tacticsName;
	public Text storyName;
	public Text skillName;
	public Text commanderBack;
	/// <summary>
	/// Battle-end summary captions, filled from the consecutive ids 2319 to 2327.
	/// </summary>
	public Text battleEndTitle;
	public Text turnCount;
	public Text playerLost;
	public Text enemyLost;
	public Text allyLost;
	public Text commanderStar;
	public Text refight;
	public Text exit;
	public Text retreat;
	public Text missionTitle;
	public Text missionBack;
	public Text victory;
	public Text fail;
	/// <summary>
	/// Option panel: both on/off pairs, fightView and battleGrid, read the same ids 19 and 20, so
	/// only the captions 24 and 25 tell them apart.
	/// </summary>
	public Text battleOptionTitle;
	public Text battleOptionBack;
	public Text fightView;
	public Text fightViewOn;
	public Text fightViewOff;
	public Text battleGrid;
	public Text battleGridOn;
	public Text battleGridOff;
	/// <summary>
	/// The left and right combat preview columns mirror each other field for field and are given
	/// identical ids, so relabelling one side alone means changing its assignments without touching
	/// the other's.
	/// </summary>
	public Text leftWeaponType;
	public Text leftDamage;
	public Text leftHit;
	public Text leftPower;
	public Text leftEnergy;
	public Text leftMorale;
	public Text leftAgile;
	public Text rightWeaponType;
	public Text rightDamage;
	public Text rightHit;
	public Text rightPower;
	public Text rightEnergy;
	public Text rightMorale;
	public Text rightAgile;
	public Text rightFightView;
	public Text rightFightViewOn;
	public Text rightFightViewOff;
	public Text rightFight;
	public Text rightCancel;
	public Text rightCounter;


    /// <summary>
    /// Must run after LanguageCollect.Instance is available and after every field has been
    /// assigned; an unassigned Text or a missing instance throws a NullReferenceException at the
    /// first line that touches it, leaving the labels after that point unchanged.
    /// </summary>
    public void MainMenuShow() {
        command.text = LanguageCollect.Instance.GetMenuName(2288);
        commandMission.text = LanguageCollect.Instance.GetMenuName(2289);
        commandInfo.text = LanguageCollect.Instance.GetMenuName(2290);
        commandOption.text = LanguageCollect.Instance.GetMenuName(2291);
        commandRetreat.text = LanguageCollect.Instance.GetMenuName(2292);
        turnEnd.text = LanguageCollect.Instance.GetMenuName(2296);
        tilePower.text = LanguageCollect.Instance.GetMenuName(1884);
        tileEnergy.text = LanguageCollect.Instance.GetMenuName(1885);
        tileMorale.text = LanguageCollect.Instance.GetMenuName(1904);
        troopWeapon.text = LanguageCollect.Instance.GetMenuName(1881);
        troopShield.text = LanguageCollect.Instance.GetMenuName(1882);
        troopAblity.text = LanguageCollect.Instance.GetMenuName(1883);
        troopPower.text = LanguageCollect.Instance.GetMenuName(1884);
        troopEnergy.text = LanguageCollect.Instance.GetMenuName(1885);
        troopMorale.text = LanguageCollect.Instance.GetMenuName(1904);
        troopAgile.text = LanguageCollect.Instance.GetMenuName(1887);
        troopMove.text = LanguageCollect.Instance.GetMenuName(1886);
        // Id 9 is shared by troopBack, commanderBack, missionBack and battleOptionBack.
        troopBack.text = LanguageCollect.Instance.GetMenuName(9);
        storyButtonName.text = LanguageCollect.Instance.GetMenuName(1902);
        skillButtonName.text = LanguageCollect.Instance.GetMenuName(1901);
        commanderInfoTitle.text = LanguageCollect.Instance.GetMenuName(1892);
        commander.text = LanguageCollect.Instance.GetMenuName(1893);
        military.text = LanguageCollect.Instance.GetMenuName(1894);
        adminster.text = LanguageCollect.Instance.GetMenuName(1895);
        nextExp.text = LanguageCollect.Instance.GetMenuName(1896);
        needExp.text = LanguageCollect.Instance.GetMenuName(2378);
        talentName.text = LanguageCollect.Instance.GetMenuName(1897);
        tacticsName.text = LanguageCollect.Instance.GetMenuName(1898);
        storyName.text = LanguageCollect.Instance.GetMenuName(1900);
        skillName.text = LanguageCollect.Instance.GetMenuName(1899);
        commanderBack.text = LanguageCollect.Instance.GetMenuName(9);
        battleEndTitle.text = LanguageCollect.Instance.GetMenuName(2319);
        turnCount.text = LanguageCollect.Instance.GetMenuName(2320);
        playerLost.text = LanguageCollect.Instance.GetMenuName(2321);
        enemyLost.text = LanguageCollect.Instance.GetMenuName(2322);
        allyLost.text = LanguageCollect.Instance.GetMenuName(2323);
        commanderStar.text = LanguageCollect.Instance.GetMenuName(2324);
        refight.text = LanguageCollect.Instance.GetMenuName(2325);
        exit.text = LanguageCollect.Instance.GetMenuName(2326);
        retreat.text = LanguageCollect.Instance.GetMenuName(2327);
        missionTitle.text = LanguageCollect.Instance.GetMenuName(2331);
        missionBack.text = LanguageCollect.Instance.GetMenuName(9);
        victory.text = LanguageCollect.Instance.GetMenuName(2332);
        fail.text = LanguageCollect.Instance.GetMenuName(2333);
        // battleOptionTitle reads id 8; its back label reads 9 like every other back label in this
        // method and on the collection screen.
        battleOptionTitle.text = LanguageCollect.Instance.GetMenuName(8);
        battleOptionBack.text = LanguageCollect.Instance.GetMenuName(9);
        fightView.text = LanguageCollect.Instance.GetMenuName(24);
        fightViewOn.text = LanguageCollect.Instance.GetMenuName(19);
        fightViewOff.text = LanguageCollect.Instance.GetMenuName(20);
        battleGrid.text = LanguageCollect.Instance.GetMenuName(25);
        battleGridOn.text = LanguageCollect.Instance.GetMenuName(19);
        battleGridOff.text = LanguageCollect.Instance.GetMenuName(20);
        // Each column reads 2340, 4386 and 2341 for its first three captions and then reuses the
        // troop stat ids 1884, 1885, 1904 and 1887.
        leftWeaponType.text = LanguageCollect.Instance.GetMenuName(2340);
        leftDamage.text = LanguageCollect.Instance.GetMenuName(4386);
        leftHit.text = LanguageCollect.Instance.GetMenuName(2341);
        leftPower.text = LanguageCollect.Instance.GetMenuName(1884);
        leftEnergy.text = LanguageCollect.Instance.GetMenuName(1885);
        leftMorale.text = LanguageCollect.Instance.GetMenuName(1904);
        leftAgile.text = LanguageCollect.Instance.GetMenuName(1887);
        rightWeaponType.text = LanguageCollect.Instance.GetMenuName(2340);
        rightDamage.text = LanguageCollect.Instance.GetMenuName(4386);
        rightHit.text = LanguageCollect.Instance.GetMenuName(2341);
        rightPower.text = LanguageCollect.Instance.GetMenuName(1884);
        rightEnergy.text = LanguageCollect.Instance.GetMenuName(1885);
        rightMorale.text = LanguageCollect.Instance.GetMenuName(1904);
        rightAgile.text = LanguageCollect.Instance.GetMenuName(1887);
        // The right column also carries its own copy of the fight-view toggle, fed by the same ids
        // 24, 19 and 20 as the option panel.
        rightFightView.text = LanguageCollect.Instance.GetMenuName(24);
        rightFightViewOn.text = LanguageCollect.Instance.GetMenuName(19);
        rightFightViewOff.text = LanguageCollect.Instance.GetMenuName(20);
        rightFight.text = LanguageCollect.Instance.GetMenuName(2350);
        rightCounter.text = LanguageCollect.Instance.GetMenuName(2350);
        rightCancel.text = LanguageCollect.Instance.GetMenuName(1830);

    }
}
