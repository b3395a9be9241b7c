/*
 * Fills the labels of the strategy-map screen with localized text. Each UnityEngine.UI.Text field
 * of the class receives one string, which MainMenuShow looks up by integer ID through
 * LanguageCollect.Instance.GetMenuName. The fields are references wired in the Unity inspector,
 * and the method only writes their text and never reads it. Labels that repeat across panels, such
 * as stat names, paging buttons and back buttons, pass the same ID, so one text entry drives
 * several on-screen labels. The class defines no Unity message methods, so the labels keep their
 * authored text until MainMenuShow runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Must sit on a GameObject in the scene so the inspector can link the public Text fields below to
/// the UI components they label.
/// </summary>
public class StrategyUILanguage : MonoBehaviour {

    #region  菜单 和 按钮

    /// <summary>
    /// Each field must be assigned in the inspector. MainMenuShow dereferences every one of them in
    /// turn, so an unassigned field throws at its own assignment and leaves every label after it in
    /// the method with its old text.
    /// </summary>
    public Text policyLeft;
    public Text policyName;
    public Text diplomacyName;
    public Text manageName;
    public Text systemName;
    public Text endMonth;
    public Text saveGame;
    public Text loadGame;
    public Text exitGame;
    /// <summary>
    /// The six fleet command labels take the consecutive IDs 4096 to 4101 in declaration order, a
    /// block apart from the 18xx range most other labels use.
    /// </summary>
    public Text fleetCommand;
    public Text fleetCaptureCommand;
    public Text fleetOtherCommand;
    public Text fleetAttackCommand;
    public Text fleetTransferCommand;
    public Text fleetSelectCommand;
    public Text fleetAttack;
    public Text fleetCapture;
    public Text fleetTrain;
    public Text fleetRecruit;
    public Text fleetInfo;
    public Text fleetRest;
    /// <summary>
    /// moveBack receives entry 1955, not entry 9, which the eight panel back labels share.
    /// </summary>
    public Text moveBack;
    public Text otherFleetInfo;
    public Text attackCancel;
    /// <summary>
    /// The four capture options reuse the IDs of matching fleet and unit labels: 1891 also fills
    /// assault, fleetAssault, discardAssault and selectFleetAssault, and 1890 also fills the four
    /// matching bombing labels.
    /// </summary>
    public Text captureAssault;
    public Text captureBombing;
    public Text captureNuclear;
    public Text capturePlague;
    public Text selectFleet;
    public Text selectPlanet;
    public Text fiscalReport;
    public Text goldBalance;
    public Text supplyBalance;
    public Text surplus;
    /// <summary>
    /// diplomacyTitle and policyTitle repeat the IDs of the menu entries diplomacyName (1853) and
    /// policyName (1852), so each panel heading always matches the menu item's text.
    /// </summary>
    public Text diplomacyTitle;
    public Text prestige;
    public Text factionPower;
    public Text financial;
    public Text relation;
    public Text diplomacyActText;
    public Text diplomacyBackTex;
    public Text policyTitle;
    public Text policyEffect;
    public Text needMonth;
    public Text needGold;
    public Text introduce;
    public Text policyBack;
    /// <summary>
    /// The build-list fields label the unit stat panel with IDs from 1880 to 1891; cost takes 1880,
    /// which sits below the run starting at unitWeapon (1881).
    /// </summary>
    public Text BuildList;
    public Text buildListPageUp;
    public Text buildListPageDown;
    public Text unitWeapon;
    public Text unitShield;
    public Text unitAblity;
    public Text power;
    public Text energy;
    public Text movement;
    public Text mobility;
    public Text cost;
    public Text upkeep;
    public Text discard;
    public Text bombing;
    public Text assault;
    public Text buildBackText;
    /// <summary>
    /// This commander detail group shares its stat, experience, skill and story IDs (1894 to 1902
    /// and 2378) with the prisoner, candidate and personnel groups. Changing one of those entries
    /// therefore changes all four panels at once.
    /// </summary>
    public Text commanderInfo;
    public Text commanderName;
    public Text commanderMilitary;
    public Text commanderAdminister;
    public Text commanderNextExp;
    public Text commanderNeedExp;
    public Text titleSkill;
    public Text tacticsSkill;
    public Text skillLearned;
    public Text story;
    public Text skillsButtonText;
    public Text storyButtonText;
    public Text fleetMovement;
    public Text fleetMorale;
    public Text fleetUpkeep;
    public Text fleetRecoveryRate;
    public Text fleetAssault;
    public Text fleetBombing;
    public Text nuclearAnnihilation;
    public Text plagueExtinction;
    public Text commanderInfoBack;
    /// <summary>
    /// The level-up panel reuses the commander panel's name, military and administer IDs (1893 to
    /// 1895), so both panels show identical captions.
    /// </summary>
    public Text commanderLevelUp;
    public Text commanderLvUpName;
    public Text commanderLvUpMilitary;
    public Text commanderLvUpAdminister;
    public Text selectNewSkill;
    public Text commanderLvUpAccept;
    /// <summary>
    /// The prisoner name label takes 1912, the same ID used for candidateName and personnelName,
    /// whereas commanderName takes 1893.
    /// </summary>
    public Text prisonerName;
    public Text prisonerMilitary;
    public Text prisonerAdminister;
    public Text prisonerNextExp;
    public Text prisonerNeedExp;
    public Text prisonerTitleSkill;
    public Text prisonerTacticsSkill;
    public Text prisonerSkillLearned;
    public Text prisonerStory;
    public Text prisonerSkillsButtonText;
    public Text prisonerStoryButtonText;
    public Text planetList;
    public Text planetListPageUp;
    public Text planetListPageDown;
    public Text planetListBack;
    /// <summary>
    /// The "plaent" fields come in label/button pairs whose button ID is the label ID plus five.
    /// For example, plaentTrade takes 1918 and plaentTradeButtonName takes 1923, and the defence
    /// pair takes 1921 and 1926.
    /// </summary>
    public Text plaentTrade;
    public Text plaentTradeButtonName;
    public Text plaentIndustry;
    public Text plaentIndustryButtonName;
    public Text plaentDiscontent;
    public Text plaentDiscontentButtonName;
    public Text plaentDefence;
    public Text plaentDefenceButtonName;
    public Text fortTitle;
    /// <summary>
    /// The discard panel mirrors the build panel: each discard field takes the same ID as the unit
    /// field of matching suffix, from discardUnitWeapon (1881) through discardAssault (1891).
    /// discardBackText takes 9, like buildBackText.
    /// </summary>
    public Text discardUnitWeapon;
    public Text discardUnitShield;
    public Text discardUnitAblity;
    public Text discardPower;
    public Text discardEnergy;
    public Text discardMovement;
    public Text discardMobility;
    public Text discardCost;
    public Text discardUpkeep;
    public Text discardDiscard;
    public Text discardBombing;
    public Text discardAssault;
    public Text discardBackText;
    /// <summary>
    /// Only four stat captions are set for the fleet selection view, each reusing the build panel's
    /// ID for that stat.
    /// </summary>
    public Text selectFleetPower;
    public Text selectFleetEnergy;
    public Text selectFleetAssault;
    public Text selectFleetBombing;
    /// <summary>
    /// The small and full mission headings share one ID per mission kind: 1935 for both history
    /// labels and 1936 for both strategy labels.
    /// </summary>
    public Text historyMissionSamll;
    public Text strategyMissionSamll;
    public Text historyMissionTitle;
    public Text historyMissionTarget;
    public Text historyMissionSuccess;
    public Text historyMissionFail;
    public Text historyMissionOK;
    public Text strategyMissionTitle;
    public Text strategyMissionTarget;
    public Text strategyMissionSuccess;
    public Text strategyMissionFail;
    public Text strategyMissionOK;
    /// <summary>
    /// Both advise columns share target, success, fail and select IDs (1937, 1940, 1941, 2122) and
    /// differ only in their titles, 2120 on the left and 2121 on the right.
    /// </summary>
    public Text adviseLeftTitle;
    public Text adviseLeftTarget;
    public Text adviseLeftSuccess;
    public Text adviseLeftFail;
    public Text adviseLeftSelect;
    public Text adviseRightTitle;
    public Text adviseRightTarget;
    public Text adviseRightSuccess;
    public Text adviseRightFail;
    public Text adviseRightSelect;
    /// <summary>
    /// The three governor action labels take the consecutive IDs 2821 to 2823.
    /// </summary>
    public Text appointText;
    public Text replaceText;
    public Text displaceText;
    /// <summary>
    /// The candidate panel uses 1892 for its title, the same ID as commanderInfo and
    /// personnelTitle.
    /// </summary>
    public Text candidateTitle;
    public Text candidateName;
    public Text candidateMilitary;
    public Text candidateAdminister;
    public Text candidateNextExp;
    public Text candidateNeedExp;
    public Text candidateTitleSkill;
    public Text candidateTacticsSkill;
    public Text candidateSkillLearned;
    public Text candidateStory;
    public Text candidateSkillsButtonText;
    public Text candidateStoryButtonText;
    /// <summary>
    /// Besides its title (2819) and appoint button (2820), the governor list reuses the shared
    /// paging IDs 1843/1844 and the back ID 9.
    /// </summary>
    public Text selectGovTitle;
    public Text selectGovListPageUp;
    public Text selectGovListPageDown;
    public Text selectGovAppoint;
    public Text selectGovBack;
    public Text choosePlanetTitle;
    public Text choosePlanetCancel;
    /// <summary>
    /// The four personnel menu actions take 2451 to 2454 in order, and the personnel back label
    /// takes 9 like the other panel back labels.
    /// </summary>
    public Text personnelText;
    public Text banishText;
    public Text marshalText;
    public Text counsellorText;
    public Text personnelBackText;
    public Text personnelTitle;
    public Text personnelName;
    public Text personnelMilitary;
    public Text personnelAdminister;
    public Text personnelNextExp;
    public Text personnelNeedExp;
    public Text personnelTitleSkill;
    public Text personnelTacticsSkill;
    public Text personnelSkillLearned;
    public Text personnelStory;
    public Text personnelSkillsButtonText;
    public Text personnelStoryButtonText;
    public Text personnelListTitle;
    public Text personnelListPageUp;
    public Text personnelListPageDown;
    /// <summary>
    /// Left and right transfer sides receive identical captions: power 1884, energy 1885, lead 1880
    /// (the ID cost also uses) and limit 1960.
    /// </summary>
    public Text fleetTransferAct;
    public Text fleetTransferRightPower;
    public Text fleetTransferRightEnergy;
    public Text fleetTransferRightLead;
    public Text fleetTransferRightLimit;
    public Text fleetTransferLeftPower;
    public Text fleetTransferLeftEnergy;
    public Text fleetTransferLeftLead;
    public Text fleetTransferLeftLimit;
    public Text transferText;
    public Text transferCancelText;
    /// <summary>
    /// The help toggle pair uses the low IDs 19 and 20, while its caption takes 4401.
    /// </summary>
    public Text helpText;
    public Text helpOn;
    public Text helpOff;
    /// <summary>
    /// Both report labels are the last fields set in MainMenuShow, so any earlier unassigned field
    /// leaves them unchanged.
    /// </summary>
    public Text reportGold;
    public Text reportSupply;
    #endregion

    #region   函数

    /// <summary>
    /// Sets every label in one pass by calling GetMenuName once per field, with no caching, so each
    /// call repeats all lookups and overwrites any text set earlier. If LanguageCollect.Instance is
    /// null, the very first assignment throws and no label changes. The statements are independent,
    /// but a throw stops the ones after it.
    /// </summary>
    public void MainMenuShow()
    {
        // The top-level menu labels, policyLeft through loadGame, take the consecutive IDs 1851 to
        // 1858.
        policyLeft.text = LanguageCollect.Instance.GetMenuName(1851);
        policyName.text = LanguageCollect.Instance.GetMenuName(1852);
        diplomacyName.text = LanguageCollect.Instance.GetMenuName(1853);
        manageName.text = LanguageCollect.Instance.GetMenuName(1854);
        systemName.text = LanguageCollect.Instance.GetMenuName(1855);
        endMonth.text = LanguageCollect.Instance.GetMenuName(1856);
        saveGame.text = LanguageCollect.Instance.GetMenuName(1857);
        loadGame.text = LanguageCollect.Instance.GetMenuName(1858);
        // exitGame takes the low ID 4 instead of continuing the 1851 to 1858 run.
        exitGame.text = LanguageCollect.Instance.GetMenuName(4);
        // The fleet command group takes IDs 4096 to 4101 in the same order the fields are
        // declared.
        fleetCommand.text = LanguageCollect.Instance.GetMenuName(4096);
        fleetCaptureCommand.text = LanguageCollect.Instance.GetMenuName(4097);
        fleetOtherCommand.text = LanguageCollect.Instance.GetMenuName(4098);
        fleetAttackCommand.text = LanguageCollect.Instance.GetMenuName(4099);
        fleetTransferCommand.text = LanguageCollect.Instance.GetMenuName(4100);
        fleetSelectCommand.text = LanguageCollect.Instance.GetMenuName(4101);
        // The per-fleet action buttons use 1860 to 1864, except fleetTrain, which takes 2828.
        fleetAttack.text = LanguageCollect.Instance.GetMenuName(1860);       
        fleetCapture.text = LanguageCollect.Instance.GetMenuName(1861);
        fleetTrain.text = LanguageCollect.Instance.GetMenuName(2828);
        fleetRecruit.text = LanguageCollect.Instance.GetMenuName(1862);
        fleetInfo.text = LanguageCollect.Instance.GetMenuName(1863);
        fleetRest.text = LanguageCollect.Instance.GetMenuName(1864);
        // otherFleetInfo repeats fleetInfo's ID 1863, so both info buttons read the same.
        otherFleetInfo.text = LanguageCollect.Instance.GetMenuName(1863);
        moveBack.text = LanguageCollect.Instance.GetMenuName(1955);
        // attackCancel takes 1830, the same ID as choosePlanetCancel and transferCancelText.
        attackCancel.text = LanguageCollect.Instance.GetMenuName(1830);
        captureAssault.text = LanguageCollect.Instance.GetMenuName(1891);
        captureBombing.text = LanguageCollect.Instance.GetMenuName(1890);
        captureNuclear.text = LanguageCollect.Instance.GetMenuName(1907);
        capturePlague.text = LanguageCollect.Instance.GetMenuName(1908);
        selectFleet.text = LanguageCollect.Instance.GetMenuName(1865);
        selectPlanet.text = LanguageCollect.Instance.GetMenuName(1866);
        // The fiscal report labels take 1867 to 1870.
        fiscalReport.text = LanguageCollect.Instance.GetMenuName(1867);
        goldBalance.text = LanguageCollect.Instance.GetMenuName(1868);
        supplyBalance.text = LanguageCollect.Instance.GetMenuName(1869);
        surplus.text = LanguageCollect.Instance.GetMenuName(1870);
        // The diplomacy panel heading reuses the menu entry's ID 1853, while prestige takes 1837,
        // outside the 1872 to 1874 run of the other diplomacy captions.
        diplomacyTitle.text = LanguageCollect.Instance.GetMenuName(1853);
        prestige.text = LanguageCollect.Instance.GetMenuName(1837);
        factionPower.text = LanguageCollect.Instance.GetMenuName(1872);
        financial.text = LanguageCollect.Instance.GetMenuName(1873);
        relation.text = LanguageCollect.Instance.GetMenuName(1874);        
        diplomacyActText.text = LanguageCollect.Instance.GetMenuName(1974);
        // Entry 9 is shared by eight back labels in this method, from diplomacyBackTex here to
        // personnelBackText.
        diplomacyBackTex.text = LanguageCollect.Instance.GetMenuName(9);
        policyTitle.text = LanguageCollect.Instance.GetMenuName(1852);
        policyEffect.text = LanguageCollect.Instance.GetMenuName(1875);
        needMonth.text = LanguageCollect.Instance.GetMenuName(1876);
        needGold.text = LanguageCollect.Instance.GetMenuName(1877);
        introduce.text = LanguageCollect.Instance.GetMenuName(1878);
        policyBack.text = LanguageCollect.Instance.GetMenuName(9);
        // buildListPageUp and buildListPageDown take 1843 and 1844, the pair also used by the
        // planet, governor and personnel lists.
        BuildList.text = LanguageCollect.Instance.GetMenuName(1879);
        buildListPageUp.text = LanguageCollect.Instance.GetMenuName(1843);
        buildListPageDown.text = LanguageCollect.Instance.GetMenuName(1844);
        unitWeapon.text = LanguageCollect.Instance.GetMenuName(1881);
        unitShield.text = LanguageCollect.Instance.GetMenuName(1882);
        unitAblity.text = LanguageCollect.Instance.GetMenuName(1883);
        power.text = LanguageCollect.Instance.GetMenuName(1884);
        energy.text = LanguageCollect.Instance.GetMenuName(1885);
        movement.text = LanguageCollect.Instance.GetMenuName(1886);
        mobility.text = LanguageCollect.Instance.GetMenuName(1887);
        cost.text = LanguageCollect.Instance.GetMenuName(1880);
        upkeep.text = LanguageCollect.Instance.GetMenuName(1888);
        discard.text = LanguageCollect.Instance.GetMenuName(1889);
        bombing.text = LanguageCollect.Instance.GetMenuName(1890);
        assault.text = LanguageCollect.Instance.GetMenuName(1891);
        buildBackText.text = LanguageCollect.Instance.GetMenuName(9);
        // The commander panel's captions run mostly from 1892 to 1902, but commanderNeedExp takes
        // 2378, an ID shared with the three other detail panels.
        commanderInfo.text = LanguageCollect.Instance.GetMenuName(1892);
        commanderName.text = LanguageCollect.Instance.GetMenuName(1893);
        commanderMilitary.text = LanguageCollect.Instance.GetMenuName(1894);
        commanderAdminister.text = LanguageCollect.Instance.GetMenuName(1895);
        commanderNextExp.text = LanguageCollect.Instance.GetMenuName(1896);
        // 2378 lies outside the surrounding 1892 to 1902 run, so a new detail panel copied from
        // this group must keep this exception.
        commanderNeedExp.text = LanguageCollect.Instance.GetMenuName(2378);
        titleSkill.text = LanguageCollect.Instance.GetMenuName(1897);
        tacticsSkill.text = LanguageCollect.Instance.GetMenuName(1898);
        skillLearned.text = LanguageCollect.Instance.GetMenuName(1899);
        story.text = LanguageCollect.Instance.GetMenuName(1900);
        skillsButtonText.text = LanguageCollect.Instance.GetMenuName(1901);
        storyButtonText.text = LanguageCollect.Instance.GetMenuName(1902);
        // The fleet stat captions take 1903 to 1906, and their capture-method captions reuse 1890,
        // 1891, 1907 and 1908 from the capture buttons.
        fleetMovement.text = LanguageCollect.Instance.GetMenuName(1903);
        fleetMorale.text = LanguageCollect.Instance.GetMenuName(1904);
        fleetUpkeep.text = LanguageCollect.Instance.GetMenuName(1905);
        fleetRecoveryRate.text = LanguageCollect.Instance.GetMenuName(1906);        
        fleetAssault.text = LanguageCollect.Instance.GetMenuName(1891);
        fleetBombing.text = LanguageCollect.Instance.GetMenuName(1890);
        nuclearAnnihilation.text = LanguageCollect.Instance.GetMenuName(1907);
        plagueExtinction.text = LanguageCollect.Instance.GetMenuName(1908);
        commanderInfoBack.text = LanguageCollect.Instance.GetMenuName(9);
        // The level-up panel title takes 1909 and the skill prompt 1910, while its accept button
        // takes 1871.
        commanderLevelUp.text = LanguageCollect.Instance.GetMenuName(1909);
        commanderLvUpName.text = LanguageCollect.Instance.GetMenuName(1893);
        commanderLvUpMilitary.text = LanguageCollect.Instance.GetMenuName(1894);
        commanderLvUpAdminister.text = LanguageCollect.Instance.GetMenuName(1895);
        selectNewSkill.text = LanguageCollect.Instance.GetMenuName(1910);
        commanderLvUpAccept.text = LanguageCollect.Instance.GetMenuName(1871);
        // The prisoner group matches the commander group ID for ID, except for the name label,
        // which takes 1912.
        prisonerName.text = LanguageCollect.Instance.GetMenuName(1912);
        prisonerMilitary.text = LanguageCollect.Instance.GetMenuName(1894);
        prisonerAdminister.text = LanguageCollect.Instance.GetMenuName(1895);
        prisonerNextExp.text = LanguageCollect.Instance.GetMenuName(1896);
        prisonerNeedExp.text = LanguageCollect.Instance.GetMenuName(2378);
        prisonerTitleSkill.text = LanguageCollect.Instance.GetMenuName(1897);
        prisonerTacticsSkill.text = LanguageCollect.Instance.GetMenuName(1898);
        prisonerSkillLearned.text = LanguageCollect.Instance.GetMenuName(1899);
        prisonerStory.text = LanguageCollect.Instance.GetMenuName(1900);
        prisonerSkillsButtonText.text = LanguageCollect.Instance.GetMenuName(1901);
        prisonerStoryButtonText.text = LanguageCollect.Instance.GetMenuName(1902);
        // The planet list heading takes 1916 and reuses the shared paging pair and back ID.
        planetList.text = LanguageCollect.Instance.GetMenuName(1916);
        planetListPageUp.text = LanguageCollect.Instance.GetMenuName(1843);
        planetListPageDown.text = LanguageCollect.Instance.GetMenuName(1844);
        planetListBack.text = LanguageCollect.Instance.GetMenuName(9);
        // Each trade, industry, discontent and defence label is followed by its button, whose ID
        // is five higher (1918 to 1921 becomes 1923 to 1926).
        plaentTrade.text = LanguageCollect.Instance.GetMenuName(1918);
        plaentTradeButtonName.text = LanguageCollect.Instance.GetMenuName(1923);
        plaentIndustry.text = LanguageCollect.Instance.GetMenuName(1919);
        plaentIndustryButtonName.text = LanguageCollect.Instance.GetMenuName(1924);
        plaentDiscontent.text = LanguageCollect.Instance.GetMenuName(1920);
        plaentDiscontentButtonName.text = LanguageCollect.Instance.GetMenuName(1925);
        plaentDefence.text = LanguageCollect.Instance.GetMenuName(1921);
        plaentDefenceButtonName.text = LanguageCollect.Instance.GetMenuName(1926);
        // fortTitle takes 1922, the ID just after the four planet captions.
        fortTitle.text = LanguageCollect.Instance.GetMenuName(1922);
        // The discard captions repeat the build captions' IDs one for one, so both unit panels
        // always read the same.
        discardUnitWeapon.text = LanguageCollect.Instance.GetMenuName(1881);
        discardUnitShield.text = LanguageCollect.Instance.GetMenuName(1882);
        discardUnitAblity.text = LanguageCollect.Instance.GetMenuName(1883);
        discardPower.text = LanguageCollect.Instance.GetMenuName(1884);
        discardEnergy.text = LanguageCollect.Instance.GetMenuName(1885);
        discardMovement.text = LanguageCollect.Instance.GetMenuName(1886);
        discardMobility.text = LanguageCollect.Instance.GetMenuName(1887);
        discardCost.text = LanguageCollect.Instance.GetMenuName(1880);
        discardUpkeep.text = LanguageCollect.Instance.GetMenuName(1888);
        discardDiscard.text = LanguageCollect.Instance.GetMenuName(1889);
        discardBombing.text = LanguageCollect.Instance.GetMenuName(1890);
        discardAssault.text = LanguageCollect.Instance.GetMenuName(1891);
        discardBackText.text = LanguageCollect.Instance.GetMenuName(9);
        // The fleet selection view sets only power, energy, assault and bombing captions, each
        // with the build panel's ID.
        selectFleetPower.text = LanguageCollect.Instance.GetMenuName(1884);
        selectFleetEnergy.text = LanguageCollect.Instance.GetMenuName(1885);
        selectFleetAssault.text = LanguageCollect.Instance.GetMenuName(1891);
        selectFleetBombing.text = LanguageCollect.Instance.GetMenuName(1890);
        // The small mission buttons and the full mission titles share 1935 (history) and 1936
        // (strategy), and both OK buttons take 1829.
        historyMissionSamll.text = LanguageCollect.Instance.GetMenuName(1935);
        strategyMissionSamll.text = LanguageCollect.Instance.GetMenuName(1936);
        historyMissionTitle.text = LanguageCollect.Instance.GetMenuName(1935);
        historyMissionTarget.text = LanguageCollect.Instance.GetMenuName(1937);
        historyMissionSuccess.text = LanguageCollect.Instance.GetMenuName(1940);
        historyMissionFail.text = LanguageCollect.Instance.GetMenuName(1941);
        historyMissionOK.text = LanguageCollect.Instance.GetMenuName(1829);
        strategyMissionTitle.text = LanguageCollect.Instance.GetMenuName(1936);
        strategyMissionTarget.text = LanguageCollect.Instance.GetMenuName(1937);
        strategyMissionSuccess.text = LanguageCollect.Instance.GetMenuName(1940);
        strategyMissionFail.text = LanguageCollect.Instance.GetMenuName(1941);
        strategyMissionOK.text = LanguageCollect.Instance.GetMenuName(1829);
        // Both advise columns use the same target, success, fail and select IDs as each other, and
        // the mission panels use the same target, success and fail IDs too.
        adviseLeftTitle.text = LanguageCollect.Instance.GetMenuName(2120);
        adviseLeftTarget.text = LanguageCollect.Instance.GetMenuName(1937);
        adviseLeftSuccess.text = LanguageCollect.Instance.GetMenuName(1940);
        adviseLeftFail.text = LanguageCollect.Instance.GetMenuName(1941);
        adviseLeftSelect.text = LanguageCollect.Instance.GetMenuName(2122);
        adviseRightTitle.text = LanguageCollect.Instance.GetMenuName(2121);
        adviseRightTarget.text = LanguageCollect.Instance.GetMenuName(1937);
        adviseRightSuccess.text = LanguageCollect.Instance.GetMenuName(1940);
        adviseRightFail.text = LanguageCollect.Instance.GetMenuName(1941);
        adviseRightSelect.text = LanguageCollect.Instance.GetMenuName(2122);
        // The appoint, replace and displace labels take 2821 to 2823.
        appointText.text = LanguageCollect.Instance.GetMenuName(2821);
        replaceText.text = LanguageCollect.Instance.GetMenuName(2822);
        displaceText.text = LanguageCollect.Instance.GetMenuName(2823);
        // The candidate group repeats the prisoner group's IDs, and its title takes 1892 like
        // commanderInfo.
        candidateTitle.text = LanguageCollect.Instance.GetMenuName(1892);
        candidateName.text = LanguageCollect.Instance.GetMenuName(1912);
        candidateMilitary.text = LanguageCollect.Instance.GetMenuName(1894);
        candidateAdminister.text = LanguageCollect.Instance.GetMenuName(1895);
        candidateNextExp.text = LanguageCollect.Instance.GetMenuName(1896);
        candidateNeedExp.text = LanguageCollect.Instance.GetMenuName(2378);
        candidateTitleSkill.text = LanguageCollect.Instance.GetMenuName(1897);
        candidateTacticsSkill.text = LanguageCollect.Instance.GetMenuName(1898);
        candidateSkillLearned.text = LanguageCollect.Instance.GetMenuName(1899);
        candidateStory.text = LanguageCollect.Instance.GetMenuName(1900);
        candidateSkillsButtonText.text = LanguageCollect.Instance.GetMenuName(1901);
        candidateStoryButtonText.text = LanguageCollect.Instance.GetMenuName(1902);
        // The governor selection list uses 2819 and 2820 for its own labels, plus the shared
        // paging and back IDs.
        selectGovTitle.text = LanguageCollect.Instance.GetMenuName(2819);
        selectGovListPageUp.text = LanguageCollect.Instance.GetMenuName(1843);
        selectGovListPageDown.text = LanguageCollect.Instance.GetMenuName(1844);
        selectGovAppoint.text = LanguageCollect.Instance.GetMenuName(2820);
        selectGovBack.text = LanguageCollect.Instance.GetMenuName(9);
        // choosePlanetTitle takes 2905, and its cancel label takes the shared cancel ID 1830.
        choosePlanetTitle.text = LanguageCollect.Instance.GetMenuName(2905);
        choosePlanetCancel.text = LanguageCollect.Instance.GetMenuName(1830);
        // The personnel actions take 2451 to 2454, and the personnel detail group below repeats
        // the candidate group's IDs.
        personnelText.text = LanguageCollect.Instance.GetMenuName(2451);
        banishText.text = LanguageCollect.Instance.GetMenuName(2452);
        marshalText.text = LanguageCollect.Instance.GetMenuName(2453);
        counsellorText.text = LanguageCollect.Instance.GetMenuName(2454);
        personnelBackText.text = LanguageCollect.Instance.GetMenuName(9);
        personnelTitle.text = LanguageCollect.Instance.GetMenuName(1892);
        personnelName.text = LanguageCollect.Instance.GetMenuName(1912);
        personnelMilitary.text = LanguageCollect.Instance.GetMenuName(1894);
        personnelAdminister.text = LanguageCollect.Instance.GetMenuName(1895);
        personnelNextExp.text = LanguageCollect.Instance.GetMenuName(1896);
        personnelNeedExp.text = LanguageCollect.Instance.GetMenuName(2378);
        personnelTitleSkill.text = LanguageCollect.Instance.GetMenuName(1897);
        personnelTacticsSkill.text = LanguageCollect.Instance.GetMenuName(1898);
        personnelSkillLearned.text = LanguageCollect.Instance.GetMenuName(1899);
        personnelStory.text = LanguageCollect.Instance.GetMenuName(1900);
        personnelSkillsButtonText.text = LanguageCollect.Instance.GetMenuName(1901);
        personnelStoryButtonText.text = LanguageCollect.Instance.GetMenuName(1902);
        // The personnel list takes its own heading 2494 but the shared paging IDs 1843/1844.
        personnelListTitle.text = LanguageCollect.Instance.GetMenuName(2494);
        personnelListPageUp.text = LanguageCollect.Instance.GetMenuName(1843);
        personnelListPageDown.text = LanguageCollect.Instance.GetMenuName(1844);
        // The transfer confirm label takes 1829, like the mission OK buttons, and both sides' stat
        // captions are filled with identical IDs.
        fleetTransferAct.text = LanguageCollect.Instance.GetMenuName(1829);
        fleetTransferRightPower.text = LanguageCollect.Instance.GetMenuName(1884);
        fleetTransferRightEnergy.text = LanguageCollect.Instance.GetMenuName(1885);
        fleetTransferRightLead.text = LanguageCollect.Instance.GetMenuName(1880);
        fleetTransferRightLimit.text = LanguageCollect.Instance.GetMenuName(1960);
        fleetTransferLeftPower.text = LanguageCollect.Instance.GetMenuName(1884);
        fleetTransferLeftEnergy.text = LanguageCollect.Instance.GetMenuName(1885);
        fleetTransferLeftLead.text = LanguageCollect.Instance.GetMenuName(1880);
        fleetTransferLeftLimit.text = LanguageCollect.Instance.GetMenuName(1960);
        // transferText takes 2505 and transferCancelText takes the shared cancel ID 1830.
        transferText.text = LanguageCollect.Instance.GetMenuName(2505);
        transferCancelText.text = LanguageCollect.Instance.GetMenuName(1830);
        // The help caption takes 4401, and the on/off labels take 19 and 20.
        helpText.text = LanguageCollect.Instance.GetMenuName(4401);
        helpOn.text = LanguageCollect.Instance.GetMenuName(19);
        helpOff.text = LanguageCollect.Instance.GetMenuName(20);
        // These two report labels are the method's final assignments.
        reportGold.text = LanguageCollect.Instance.GetMenuName(1850);
        reportSupply.text = LanguageCollect.Instance.GetMenuName(1850);
    }

    #endregion
}
