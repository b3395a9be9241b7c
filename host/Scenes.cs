/*
 * Registers, for each scene the host can load, a builder that says how that scene's objects are
 * put together. Program calls Register before Engine.LoadScene with the scene named on the command
 * line, or Leadin, so the six names registered here are the ones it can be given. Every builder
 * runs Common first for the option bars, camera and event system. It then states array sizes,
 * shared fields, objects saved inactive, child-under-parent links and method joins, and calls
 * Build last. Captions, BattleCaptions and CollectionCaptions turn a space-separated list of
 * caption names, through Labels, into one Under call.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// What each scene file holds: the root object and its name, the main camera and event system, array sizes,
/// fields that share one object, objects saved inactive, fields under their panels, buttons and bars joined to methods.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Each builder is handed to Engine.RegisterScene as a lambda and is not called here, so
	/// nothing of any scene is made until a scene is loaded.
	/// </summary>
	public static void Register()
	{
		// The scene Program loads when it gets no argument: only the common parts and one root
		// object built with the Leadin type and named Leadin.
		Engine.RegisterScene("Leadin", () =>
		{
			Common();
			Engine.Build<Leadin>("Leadin");
		});
		// The title scene: the main menus, their settings panels, the talk boxes, the faction
		// select and the load screen, with labels from StartUILanguage.
		Engine.RegisterScene("StartGame", () =>
		{
			Common();
			// Each Size gives the length of one array field. The faction names, buttons and heads
			// are all 14 long, so a change to one count should be made to the other two.
			Engine.Size("StartUILanguage.factionNames", 14);
			Engine.Size("SaveLoadUIController.slots", 7);
			Engine.Size("LanguageSetting.languageButton", 3);
			Engine.Size("SelectFactionController.factionButtons", 14);
			Engine.Size("SelectFactionController.factionHeads", 14);
			Engine.Size("SelectFactionController.exclusiveUnits", 4);
			// Each Share makes two fields hold one object: the menu a settings button opens is the
			// same object as that setting's controller. So listing languageMenu as inactive also
			// hides languageSetting, and its labels hang on that same object.
			Engine.Share("StartSceneController.languageMenu", "StartSceneController.languageSetting");
			Engine.Share("StartSceneController.videoMenu", "StartSceneController.videoSetting");
			Engine.Share("StartSceneController.soundMenu", "StartSceneController.audioSetting");
			Engine.Share("StartSceneController.battleOptionMenu", "StartSceneController.battleOption");
			Engine.Share("StartSceneController.selectMenu", "StartSceneController.selectCtrl");
			// These start inactive. Commands.Find only returns objects active in the hierarchy,
			// and show skips inactive ones, so neither a click nor show reaches these or anything
			// under them until the game's code opens them. firstMenu is not in this list.
			Engine.Inactive("StartSceneController.secondMenu", "StartSceneController.continueMenu", "StartSceneController.languageMenu", "StartSceneController.videoMenu",
				"StartSceneController.soundMenu", "StartSceneController.battleOptionMenu", "StartSceneController.selectMenu", "StartSceneController.talkUI",
				"StartSceneController.developerUI", "StartSceneController.demoUI", "StartSceneController.loadCtrl");
			// In each Under the first name is the parent and the rest go beneath it. Find's slash
			// paths walk these parent and child links, and a child is active in the hierarchy only
			// while its parent is, so the secondMenu buttons below stay out of reach until
			// secondMenu opens.
			Engine.Under("StartSceneController.firstMenu", "StartSceneController.startButton", "StartSceneController.continueButton", "StartSceneController.collectButton",
				"StartSceneController.demoButton", "StartSceneController.settingButton", "StartSceneController.exitButton");
			Engine.Under("StartSceneController.secondMenu", "StartSceneController.languageButton", "StartSceneController.videoButton", "StartSceneController.audioButton",
				"StartSceneController.battleOptionButton", "StartSceneController.developerButton", "StartSceneController.backButton");
			// The talk box is built in three levels: talkUI holds the two talks and the three
			// backs, each back then gets its button, and later each button gets its label.
			Engine.Under("StartSceneController.talkUI", "StartSceneController.resolutionTalk", "StartSceneController.normalTalk", "StartSceneController.talkOkBack",
				"StartSceneController.talkCancelBack", "StartSceneController.talkCheckBack");
			Engine.Under("StartSceneController.resolutionTalk", "StartSceneController.resolutionTime", "StartSceneController.resolutionText");
			Engine.Under("StartSceneController.normalTalk", "StartSceneController.normalText");
			Engine.Under("StartSceneController.talkOkBack", "StartSceneController.talkOkButton");
			Engine.Under("StartSceneController.talkCancelBack", "StartSceneController.talkCancelButton");
			Engine.Under("StartSceneController.talkCheckBack", "StartSceneController.talkCheckButton");
			// Both logo fields go under gameLogo, which is not in the inactive list above.
			Engine.Under("StartSceneController.gameLogo", "StartSceneController.logo", "StartSceneController.logoEN");
			Engine.Under("StartSceneController.demoUI", "StartSceneController.demoText", "StartSceneController.demoCheckText", "StartSceneController.demoCheckButton");
			Engine.Under("StartSceneController.developerUI", "StartSceneController.developCloseButton");
			// The labels, each on its button or panel.
			Engine.Under("StartSceneController.startButton", "StartUILanguage.startText");
			// Each button carries its own label text, so a button that is hidden or inside a
			// closed menu also hides its label from show.
			Engine.Under("StartSceneController.continueButton", "StartUILanguage.continueText");
			Engine.Under("StartSceneController.collectButton", "StartUILanguage.collectText");
			Engine.Under("StartSceneController.demoButton", "StartUILanguage.demoText");
			Engine.Under("StartSceneController.settingButton", "StartUILanguage.settingText");
			Engine.Under("StartSceneController.exitButton", "StartUILanguage.exitText");
			Engine.Under("StartSceneController.languageButton", "StartUILanguage.languageText");
			Engine.Under("StartSceneController.videoButton", "StartUILanguage.videoText");
			Engine.Under("StartSceneController.audioButton", "StartUILanguage.auidoText");
			Engine.Under("StartSceneController.battleOptionButton", "StartUILanguage.battleText");
			Engine.Under("StartSceneController.developerButton", "StartUILanguage.developerText");
			Engine.Under("StartSceneController.backButton", "StartUILanguage.backText");
			Engine.Under("StartSceneController.talkOkButton", "StartUILanguage.talkOkText");
			Engine.Under("StartSceneController.talkCancelButton", "StartUILanguage.talkCancelText");
			Engine.Under("StartSceneController.talkCheckButton", "StartUILanguage.talkCheckText");
			// The settings menus hold their own titles, option texts and back labels; these menus
			// are inactive at start, so their texts show only once a menu is opened.
			Engine.Under("StartSceneController.languageMenu", "StartUILanguage.languageMenuText", "StartUILanguage.languageBackText");
			Engine.Under("StartSceneController.videoMenu", "StartUILanguage.videoSettingText", "StartUILanguage.fullScreenText", "StartUILanguage.fullOnText",
				"StartUILanguage.fullOffText", "StartUILanguage.videoApplyText", "StartUILanguage.videoBackText");
			Engine.Under("StartSceneController.soundMenu", "StartUILanguage.audioSettingText", "StartUILanguage.bgmText", "StartUILanguage.sfxText", "StartUILanguage.audioBackText");
			Engine.Under("StartSceneController.battleOptionMenu", "StartUILanguage.battleOptionText", "StartUILanguage.battleOptionBackText", "StartUILanguage.viewFightText",
				"StartUILanguage.showGridText", "StartUILanguage.viewFightOn", "StartUILanguage.viewFightOff", "StartUILanguage.showGridOn", "StartUILanguage.showGridOff");
			// The faction select texts include the 14-long factionNames array sized above, all
			// placed under selectMenu.
			Engine.Under("StartSceneController.selectMenu", "StartUILanguage.selectFactionTitleText", "StartUILanguage.dataText", "StartUILanguage.storyText",
				"StartUILanguage.startGameText", "StartUILanguage.selectBackText", "StartUILanguage.factionStoryText", "StartUILanguage.factionText", "StartUILanguage.leaderText",
				"StartUILanguage.prestigeText", "StartUILanguage.planetText", "StartUILanguage.goldText", "StartUILanguage.supplyText", "StartUILanguage.exclusiveText",
				"StartUILanguage.factionNames", "StartUILanguage.factionLeftPage", "StartUILanguage.factionRightPage", "StartUILanguage.factionType", "StartUILanguage.difficulty");
			Engine.Under("StartSceneController.developerUI", "StartUILanguage.developerTitle", "StartUILanguage.designerTitle", "StartUILanguage.designerName",
				"StartUILanguage.programerTitle", "StartUILanguage.programerName", "StartUILanguage.artistTitle", "StartUILanguage.artistName", "StartUILanguage.englishTitle",
				"StartUILanguage.copyright", "StartUILanguage.company", "StartUILanguage.gameMusic", "StartUILanguage.developerContent");
			// A Join ties a button or bar field to a method by name: the two arrow buttons to
			// ReduceResolution and AddResolution, the full-screen bar to FullScreenCheck. These
			// are the buttons and bars the host's click and bar commands act on.
			Engine.Join("VideoSettingController.leftButton", "ReduceResolution");
			Engine.Join("VideoSettingController.rightButton", "AddResolution");
			Engine.Join("VideoSettingController.fullScreenBar", "FullScreenCheck");
			// The root is built with two types, StartSceneController and StartUILanguage, so every
			// field name above, under either type, belongs to this one root. AchievementController
			// is then built as a second root of its own.
			Engine.Build("StartSceneController", typeof(StartSceneController), typeof(StartUILanguage));
			Engine.Build<AchievementController>("AchievementController");
		});
		// The story scene: its skip label sits under the back button, and that button is joined to
		// Skip.
		Engine.RegisterScene("Story", () =>
		{
			Common();
			Engine.Under("StoryController.buttonBack", "StoryController.skipText");
			Engine.Join("StoryController.buttonBack", "Skip");
			Engine.Build<StoryController>("StoryController");
		});
		// The strategy map scene. Dialogue adds the dialogue panel's rules, which the Battle scene
		// also uses.
		Engine.RegisterScene("Strategy", () =>
		{
			Common();
			Dialogue();
			// strategyUpUI and upUICtrl name one object, and so do strategyDownUI and downUICtrl.
			// The captions below use both names: the UI name for captions on the screen itself,
			// the controller name with a slash for a panel inside it.
			Engine.Share("StrategyController.strategyUpUI", "StrategyController.upUICtrl");
			Engine.Share("StrategyController.strategyDownUI", "StrategyController.downUICtrl");
			// The event show holds 28 NPC places, with four each of shadows, NPCs, begin places
			// and NPC and shadow sprites.
			Engine.Size("EventShow.npcPlaces", 28);
			Engine.Size("EventShow.shadows", 4);
			Engine.Size("EventShow.npcs", 4);
			Engine.Size("EventShow.npcBeginPlaces", 4);
			Engine.Size("EventNPC.normalSprites", 4);
			Engine.Size("EventNPC.speakSprites", 4);
			Engine.Size("EventShadow.shadowSprites", 4);
			// The planet screen's fort arrays and the fort build menu's arrays are all five long,
			// one entry for each fort slot.
			Engine.Size("PlanetManageController.fortButtons", 5);
			Engine.Size("PlanetManageController.fortSelects", 5);
			Engine.Size("PlanetManageController.fortBacks", 5);
			Engine.Size("PlanetManageController.fortMenuBacks", 5);
			Engine.Size("FortBuildUI.fortBack", 5);
			Engine.Size("FortBuildUI.fortCost", 5);
			Engine.Size("FortBuildUI.buildButton", 5);
			Engine.Size("FortBuildUI.buildText", 5);
			// These two names carry no type in front, as do many names in this scene; the Battle
			// scene writes the same two names after CommanderInfoController.
			Engine.Size("skillBacks", 9);
			Engine.Size("skillNames", 9);
			Engine.Size("CommanderLevelUpController.skillButtons", 3);
			Engine.Size("CommanderLevelUpController.skillsOptions", 3);
			// The load and save screen has seven slots here, the same count as in the title scene.
			Engine.Size("SaveLoadUIController.slots", 7);
			// Panels the scene saves closed: each state opens its own.
			Engine.Inactive("StrategyController.fadeIn", "StrategyController.strategyUpUI", "StrategyController.strategyDownUI",
				"fleetInfoCtrl", "fleetRecruitCtrl", "planetMCtrl", "policyCtrl", "diplomacyCtrl", "enemyMonthUI", "prisonerCtrl",
				"coLvUpCtrl", "disbandCtrl", "saveLoadCtrl", "selectGovCtrl", "personnelCtrl", "transferCtrl",
				"fleetActBack", "otherFleetBack", "tileSelectBack", "fleetCaptureBack", "fleetAttackCancelBack", "fleetTransferCancelBack",
				"StrategyUpController.systemListBack", "StrategyDownController.selectFleetDataBack",
				"historyMenu", "strategyMenu", "historyUI", "strategyUI", "StrategyMissionController.mask",
				"leftUI", "rightUI", "StrategyAdviseUIController.mask", "storyUI", "choosePlanetBack", "executeBack");
			// The tile select panel holds its planet, fleet and cancel buttons; it is inactive at
			// start, so all three are hidden until it opens.
			Engine.Under("tileSelectBack", "tileSelectPlanetButton", "tileSelectFleetButton", "tileSelectCancelButton");
			// The fleet action panel holds the action buttons and two backs, and the next two
			// lines put the move-back and cancel buttons each in its own back. recruitButton alone
			// is written with its type in front.
			Engine.Under("fleetActBack", "attackButton", "transferButton", "captureButton", "trainButton", "StrategyController.recruitButton",
				"playerInfoButton", "restButton", "moveBackBack", "actCancelBack");
			Engine.Under("moveBackBack", "moveBackButton");
			Engine.Under("actCancelBack", "actCancelButton");
			Engine.Under("otherFleetBack", "otherInfoButton", "otherCancelButton");
			Engine.Under("fleetAttackCancelBack", "attackCancelButton");
			Engine.Under("fleetTransferCancelBack", "transferCancelButton");
			// Each capture method has its own back, which gets its button in the lines after; the
			// cancel button sits directly on the capture panel.
			Engine.Under("fleetCaptureBack", "captureAssaultBack", "captureBombingBack", "captureNuclearBack", "capturePlagueBack",
				"captureCancelButton");
			Engine.Under("captureAssaultBack", "captureAssaultButton");
			Engine.Under("captureBombingBack", "captureBombingButton");
			Engine.Under("captureNuclearBack", "captureNuclearButton");
			Engine.Under("capturePlagueBack", "capturePlagueButton");
			// The system list holds the save, load and exit buttons, and is listed inactive, so
			// these three are hidden until the list opens.
			Engine.Under("StrategyUpController.systemListBack", "saveButton", "loadButton", "exitButton");
			Engine.Under("StrategyDownController.selectFleetDataBack", "link", "selectFleetBoxBack", "selectFleetHeadBack",
				"selectFleetStatus", "StrategyDownController.power", "StrategyDownController.energy", "StrategyDownController.assault",
				"StrategyDownController.bombing", "StrategyDownController.powerTitle", "StrategyDownController.energyTitle", "assaultTitle", "bombingTitle");
			Engine.Under("historyMenu", "historyMissionName", "historyButton");
			Engine.Under("strategyMenu", "strategyMissionName", "strategyButton");
			// The history and strategy mission screens, and the left and right advice screens
			// after them, each hold the same set of flag, name, time limit, detail, result, month
			// or progress fields and an OK or select button.
			Engine.Under("historyUI", "historyFlag", "historyUIName", "historyTimeLimit", "historyMissionDetail", "historySuccessText",
				"historyFailText", "historyLeftMonth", "historyOKButton", "historyProgress");
			Engine.Under("strategyUI", "strategyFlag", "strategyUIName", "strategyTimeLimit", "strategyMissionDetail", "strategySuccessText",
				"strategyFailText", "strategyLeftMonth", "strategyOKButton", "strategyProgress");
			Engine.Under("leftUI", "leftFlag", "leftMissionName", "leftProgress", "leftTimeLimit", "leftDetail", "leftSuccessResult",
				"leftFailResult", "leftButton");
			Engine.Under("rightUI", "rightFlag", "rightMissionName", "rightProgress", "rightTimeLimit", "rightDetail", "rightSuccessResult",
				"rightFailResult", "rightButton");
			// skillUI is not in the inactive list; it holds the two nine-long skill arrays sized
			// above.
			Engine.Under("skillUI", "skillBacks", "skillNames");
			Engine.Under("storyUI", "storyText");
			Engine.Under("executeBack", "executeButton");
			Engine.Under("choosePlanetBack", "choosePlanetPanel", "choosePlanetUpButton", "choosePlanetDownButton", "choosePlanetCancelButton");
			// The planet screen's governor panels: noGovUI with the appoint button, govUI with the
			// replace and displace buttons.
			Engine.Under("noGovUI", "PlanetManageController.appointButton");
			Engine.Under("govUI", "replaceButton", "displaceButton");
			// The captions, each on its bar, button, screen or a screen's panel.
			Captions("strategyUpUI", "policyLeft policyName diplomacyName manageName systemName personnelText helpText helpOn helpOff");
			// A slash joins a StrategyController field to a panel inside that screen, so this
			// becomes StrategyController.upUICtrl/systemListBack, with the save, load and exit
			// captions under it.
			Captions("upUICtrl/systemListBack", "saveGame loadGame exitGame");
			Captions("strategyDownUI", "endMonth");
			Captions("downUICtrl/selectFleetDataBack", "selectFleetPower selectFleetEnergy selectFleetAssault selectFleetBombing");
			Captions("fleetActBack", "fleetCommand");
			Captions("fleetCaptureBack", "fleetCaptureCommand");
			Captions("otherFleetBack", "fleetOtherCommand");
			Captions("fleetAttackCancelBack", "fleetAttackCommand");
			Captions("fleetTransferCancelBack", "fleetTransferCommand");
			Captions("tileSelectBack", "fleetSelectCommand");
			// From here each fleet, capture and tile select button gets one caption from
			// StrategyUILanguage.
			Captions("attackButton", "fleetAttack");
			Captions("captureButton", "fleetCapture");
			Captions("trainButton", "fleetTrain");
			Captions("recruitButton", "fleetRecruit");
			Captions("playerInfoButton", "fleetInfo");
			Captions("restButton", "fleetRest");
			Captions("transferButton", "transferText");
			Captions("moveBackButton", "moveBack");
			Captions("otherInfoButton", "otherFleetInfo");
			Captions("attackCancelButton", "attackCancel");
			Captions("transferCancelButton", "transferCancelText");
			Captions("captureAssaultButton", "captureAssault");
			Captions("captureBombingButton", "captureBombing");
			Captions("captureNuclearButton", "captureNuclear");
			Captions("capturePlagueButton", "capturePlague");
			Captions("tileSelectFleetButton", "selectFleet");
			Captions("tileSelectPlanetButton", "selectPlanet");
			// The fiscal report panel is made by Dialogue under talkUI; its captions are reached
			// through StrategyController's dialogueCtrl field.
			Captions("dialogueCtrl/reportUI", "fiscalReport goldBalance supplyBalance surplus reportGold reportSupply");
			Captions("diplomacyCtrl", "diplomacyTitle prestige factionPower financial relation diplomacyActText diplomacyBackTex");
			Captions("diplomacyCtrl/choosePlanetBack", "choosePlanetTitle");
			Captions("diplomacyCtrl/choosePlanetCancelButton", "choosePlanetCancel");
			Captions("policyCtrl", "policyTitle policyEffect needMonth needGold introduce policyBack");
			// A long list is written as string pieces joined with +. Each piece but the last ends
			// in a space, because Labels splits on single spaces and a missing space would fuse
			// two caption names into one.
			Captions("fleetRecruitCtrl", "BuildList buildListPageUp buildListPageDown unitWeapon unitShield unitAblity power energy "
				+ "movement mobility cost upkeep discard bombing assault buildBackText");
			Captions("fleetInfoCtrl", "commanderInfo commanderName commanderMilitary commanderAdminister commanderNextExp commanderNeedExp "
				+ "titleSkill tacticsSkill skillLearned story skillsButtonText storyButtonText fleetMovement fleetMorale fleetUpkeep "
				+ "fleetRecoveryRate fleetAssault fleetBombing nuclearAnnihilation plagueExtinction commanderInfoBack");
			Captions("coLvUpCtrl", "commanderLevelUp commanderLvUpName commanderLvUpMilitary commanderLvUpAdminister selectNewSkill "
				+ "commanderLvUpAccept");
			Captions("prisonerCtrl", "prisonerName prisonerMilitary prisonerAdminister prisonerNextExp prisonerNeedExp prisonerTitleSkill "
				+ "prisonerTacticsSkill prisonerSkillLearned prisonerStory prisonerSkillsButtonText prisonerStoryButtonText");
			Captions("planetMCtrl/planetListUI", "planetList planetListPageUp planetListPageDown planetListBack");
			Captions("planetMCtrl", "plaentTrade plaentTradeButtonName plaentIndustry plaentIndustryButtonName plaentDiscontent "
				+ "plaentDiscontentButtonName plaentDefence plaentDefenceButtonName fortTitle");
			Captions("planetMCtrl/appointButton", "appointText");
			Captions("planetMCtrl/replaceButton", "replaceText");
			Captions("planetMCtrl/displaceButton", "displaceText");
			Captions("disbandCtrl", "discardUnitWeapon discardUnitShield discardUnitAblity discardPower discardEnergy discardMovement "
				+ "discardMobility discardCost discardUpkeep discardDiscard discardBombing discardAssault discardBackText");
			Captions("missionCtrl/historyMenu", "historyMissionSamll");
			Captions("missionCtrl/strategyMenu", "strategyMissionSamll");
			Captions("missionCtrl/historyUI", "historyMissionTitle historyMissionTarget historyMissionSuccess historyMissionFail historyMissionOK");
			Captions("missionCtrl/strategyUI", "strategyMissionTitle strategyMissionTarget strategyMissionSuccess strategyMissionFail "
				+ "strategyMissionOK");
			Captions("adviseCtrl/leftUI", "adviseLeftTitle adviseLeftTarget adviseLeftSuccess adviseLeftFail adviseLeftSelect");
			Captions("adviseCtrl/rightUI", "adviseRightTitle adviseRightTarget adviseRightSuccess adviseRightFail adviseRightSelect");
			Captions("selectGovCtrl", "candidateTitle candidateName candidateMilitary candidateAdminister candidateNextExp candidateNeedExp "
				+ "candidateTitleSkill candidateTacticsSkill candidateSkillLearned candidateStory candidateSkillsButtonText "
				+ "candidateStoryButtonText selectGovTitle selectGovListPageUp selectGovListPageDown selectGovAppoint selectGovBack");
			Captions("personnelCtrl", "banishText marshalText counsellorText personnelBackText personnelTitle personnelName "
				+ "personnelMilitary personnelAdminister personnelNextExp personnelNeedExp personnelTitleSkill personnelTacticsSkill "
				+ "personnelSkillLearned personnelStory personnelSkillsButtonText personnelStoryButtonText personnelListTitle "
				+ "personnelListPageUp personnelListPageDown");
			Captions("transferCtrl", "fleetTransferAct fleetTransferRightPower fleetTransferRightEnergy fleetTransferRightLead "
				+ "fleetTransferRightLimit fleetTransferLeftPower fleetTransferLeftEnergy fleetTransferLeftLead fleetTransferLeftLimit");
			// The planet screen's fort menu is made from its prefab when a slot is chosen.
			Engine.Inactive("PlanetManageController.fortBuildCtrl");
			// Build comes last, after all the rules, as in every scene here; AchievementController
			// is again a second root.
			Engine.Build<StrategyController>("StrategyController");
			Engine.Build<AchievementController>("AchievementController");
		});
		// The battle scene: the board, the troop and commander panels, the fight check, the end
		// screen and the fight view.
		Engine.RegisterScene("Battle", () =>
		{
			Common();
			Dialogue();
			Engine.Size("Troop.faceSelectButtons", 4);
			Engine.Size("BattleCommanderInfoController.defaultButtons", 4);
			Engine.Size("TroopDataController.weapons", 2);
			Engine.Size("TroopDataController.ablitys", 3);
			Engine.Size("CommanderInfoController.skillBacks", 9);
			Engine.Size("CommanderInfoController.skillNames", 9);
			// All these battle panels start inactive, together with the left-up command list and
			// the troop's face select, so none of their buttons can be clicked until the battle
			// code opens them.
			Engine.Inactive("BattleController.TurnEndBack", "BattleController.tipPanel", "BattleController.troopActCtrl", "BattleController.tileInfoCtrl",
				"BattleController.troopDataCtrl", "BattleController.battleOptionCtrol", "BattleController.commanderInfoCtrl", "BattleController.battleEndCtrl",
				"BattleController.missionCtrl", "BattleController.turnShowCtrl", "BattleController.tacticsShow", "BattleController.battleName",
				"BattleController.fightCheckCtrl", "BattleController.leftUpCOMCtrl", "BattleLeftUpController.commandList", "Troop.faceSelect");
			Engine.Under("BattleController.TurnEndBack", "BattleController.turnEndButton");
			Engine.Under("BattleController.tipPanel", "BattleController.tipText");
			// The command list holds four buttons; it is inactive at start, so a click on any of
			// them finds nothing until the list opens.
			Engine.Under("BattleLeftUpController.commandList", "BattleLeftUpController.missionButton", "BattleLeftUpController.infoButton",
				"BattleLeftUpController.optionButton", "BattleLeftUpController.retreatButton");
			Engine.Under("Troop.faceSelect", "Troop.faceSelectButtons");
			Engine.Under("CommanderInfoController.skillUI", "CommanderInfoController.skillBacks", "CommanderInfoController.skillNames");
			Engine.Under("CommanderInfoController.storyUI", "CommanderInfoController.storyText");
			// The fight check has an attack back with fight and cancel buttons, and a counter back
			// with a fight button and a button panel.
			Engine.Under("FightCheckController.attackCommandBack", "FightCheckController.attackFightButton", "FightCheckController.attackCancelButton");
			Engine.Under("FightCheckController.counterCommandBack", "FightCheckController.counterFightButton", "FightCheckController.counterButtonPanel");
			Engine.Under("BattleEndController.refightBack", "BattleEndController.refightButton");
			Engine.Under("BattleEndController.exitBack", "BattleEndController.exitButton");
			Engine.Under("BattleEndController.retreatBack", "BattleEndController.retreatButton");
			// The fight view: its panel and the fight check saved hidden, the check's view switch, the miss points,
			// and each fight unit's points, soldiers and bodies by soldier.
			Engine.Inactive("FightController.fightUI");
			// The fight check's view bar calls ViewFightCheck, a separate Join from the option
			// screen's fightViewBar in Common.
			Engine.Join("FightCheckController.fightViewBar", "ViewFightCheck");
			// fightUI and uiCtrl name one object, which is listed inactive just above, so both
			// names point at the hidden fight panel.
			Engine.Share("FightController.fightUI", "FightController.uiCtrl");
			Engine.Size("FightController.playerRandomPoints", 3);
			Engine.Size("FightController.enemyRandomPoints", 3);
			// These seven names carry no type in front, and each gets length three, the same count
			// as the player and enemy random points.
			foreach (string points in new[] { "hitPoints", "fieldPoints", "weaponPoints", "shieldPoints", "soldiers", "commonAnims", "bodys" })
			{
				Engine.Size(points, 3);
			}
			// The captions, each on its button, screen or a screen's panel.
			BattleCaptions("leftUpCtrl/commandButton", "command");
			// Each of these becomes one Under: this one puts BattleUILangeuage.commandMission
			// under BattleController.leftUpCtrl/missionButton.
			BattleCaptions("leftUpCtrl/missionButton", "commandMission");
			BattleCaptions("leftUpCtrl/infoButton", "commandInfo");
			BattleCaptions("leftUpCtrl/optionButton", "commandOption");
			BattleCaptions("leftUpCtrl/retreatButton", "commandRetreat");
			BattleCaptions("turnEndButton", "turnEnd");
			// A caption list can hold several names: the tile info's troop back gets three
			// captions, the troop data panel eight.
			BattleCaptions("tileInfoCtrl/troopBack", "tilePower tileEnergy tileMorale");
			BattleCaptions("troopDataCtrl", "troopWeapon troopShield troopAblity troopPower troopEnergy troopMorale troopAgile troopMove");
			BattleCaptions("troopDataCtrl/backButton", "troopBack");
			BattleCaptions("commanderInfoCtrl", "commanderInfoTitle commander military adminster nextExp needExp talentName tacticsName");
			BattleCaptions("commanderInfoCtrl/commanderInfoCtrl/storyButton", "storyButtonName");
			BattleCaptions("commanderInfoCtrl/commanderInfoCtrl/skillButton", "skillButtonName");
			BattleCaptions("commanderInfoCtrl/commanderInfoCtrl/storyUI", "storyName");
			BattleCaptions("commanderInfoCtrl/commanderInfoCtrl/skillUI", "skillName");
			BattleCaptions("commanderInfoCtrl/backButton", "commanderBack");
			// The battle end screen gets its title and counts, and each of its buttons and the
			// ally-lost back gets its own caption.
			BattleCaptions("battleEndCtrl", "battleEndTitle turnCount playerLost enemyLost commanderStar");
			BattleCaptions("battleEndCtrl/allyLostBack", "allyLost");
			BattleCaptions("battleEndCtrl/refightButton", "refight");
			BattleCaptions("battleEndCtrl/exitButton", "exit");
			BattleCaptions("battleEndCtrl/retreatButton", "retreat");
			BattleCaptions("missionCtrl", "missionTitle victory fail");
			BattleCaptions("missionCtrl/backButton", "missionBack");
			BattleCaptions("battleOptionCtrol", "battleOptionTitle fightView fightViewOn fightViewOff battleGrid battleGridOn battleGridOff");
			BattleCaptions("battleOptionCtrol/backButton", "battleOptionBack");
			// The fight check's left and right panels and hit boxes get their stat captions; the
			// right panel also carries the fight view switch's captions.
			BattleCaptions("fightCheckCtrl/leftPanel", "leftWeaponType leftPower leftEnergy leftMorale leftAgile");
			BattleCaptions("fightCheckCtrl/leftHit", "leftDamage leftHit");
			BattleCaptions("fightCheckCtrl/rightPanel", "rightWeaponType rightPower rightEnergy rightMorale rightAgile rightFightView "
				+ "rightFightViewOn rightFightViewOff");
			BattleCaptions("fightCheckCtrl/rightHit", "rightDamage rightHit");
			BattleCaptions("fightCheckCtrl/attackFightButton", "rightFight");
			BattleCaptions("fightCheckCtrl/attackCancelButton", "rightCancel");
			BattleCaptions("fightCheckCtrl/counterFightButton", "rightCounter");
			// The root object here is named Board, not after its type as in the other scenes, so a
			// click path that names this root has to say Board.
			Engine.Build<BattleController>("Board");
		});
		// The collection scene: a tabbed list of commanders, units and events, with lock panels
		// for entries not yet unlocked.
		Engine.RegisterScene("Collection", () =>
		{
			Common();
			// The screen's fade, the other tabs' grids and the entry panels saved closed: the code opens each.
			Engine.Inactive("CollectionController.fadeIn", "CollectUIController.unitButtonback", "CollectUIController.eventButtonback",
				"CollectUIController.commanderCtrl", "CollectUIController.unitCtrl", "CollectUIController.eventCtrl",
				"CollectUIController.commanderLock", "CollectUIController.unitLock");
			// The captions, each on its button, the screen or an entry panel.
			CollectionCaptions("collectPanel", "titleText pageText unlockText");
			// Each tab, page and back button of the collection carries its own caption, reached
			// through CollectionController's uiCtrl field.
			CollectionCaptions("uiCtrl/backButton", "backButtonText");
			CollectionCaptions("uiCtrl/commanderButton", "heroButtonText");
			CollectionCaptions("uiCtrl/unitButton", "unitButtonText");
			CollectionCaptions("uiCtrl/eventButton", "eventButtonText");
			CollectionCaptions("uiCtrl/pageUpButton", "pageUpText");
			CollectionCaptions("uiCtrl/pageDownButton", "pageDownText");
			CollectionCaptions("uiCtrl/commanderCtrl", "heroTitle heroName heroMilitary heroAdminister heroNext heroExpNeed heroTitleSkill "
				+ "heroTacticSkill heroStory");
			CollectionCaptions("uiCtrl/unitCtrl", "unitWeapon unitShield unitAblity unitPower unitEnergy unitAgile unitMove unitCost "
				+ "unitUpkeep unitDisband unitBombing unitAssault");
			// The commander lock panel has its own help panel, which gets the help caption; the
			// unit lock panel holds both of its captions directly.
			CollectionCaptions("uiCtrl/commanderLock", "heroLockNeed");
			CollectionCaptions("uiCtrl/commanderLock/commanderHelp", "heroHelp");
			CollectionCaptions("uiCtrl/unitLock", "unitLockNeed unitHelp");
			// The root is named after its type, as in most scenes.
			Engine.Build<CollectionController>("CollectionController");
		});
	}

	// StrategyUILanguage's captions under a field of StrategyController (a bar, a button or a screen), or a panel of that screen.
	static void Captions(string panel, string captions)
	{
		// StrategyController and a dot go in front of the panel, StrategyUILanguage and a dot in
		// front of each caption. For example Captions("fleetActBack", "fleetCommand") becomes
		// Engine.Under("StrategyController.fleetActBack", "StrategyUILanguage.fleetCommand").
		Labels("StrategyController." + panel, "StrategyUILanguage", captions);
	}

	// BattleUILangeuage's captions under a field of BattleController, or a panel of that screen.
	static void BattleCaptions(string panel, string captions)
	{
		// The same expansion with BattleController and BattleUILangeuage:
		// BattleCaptions("turnEndButton", "turnEnd") becomes
		// Under("BattleController.turnEndButton", "BattleUILangeuage.turnEnd").
		Labels("BattleController." + panel, "BattleUILangeuage", captions);
	}

	// CollectionUILanguage's captions under a field of CollectionController, or a panel of its screen.
	static void CollectionCaptions(string panel, string captions)
	{
		// The same expansion with CollectionController and CollectionUILanguage:
		// "uiCtrl/backButton" with "backButtonText" becomes
		// Under("CollectionController.uiCtrl/backButton", "CollectionUILanguage.backButtonText").
		Labels("CollectionController." + panel, "CollectionUILanguage", captions);
	}

	// The dialogue panel (DialogueController, under the scene's dialogueCtrl): its panels saved closed, its buttons and texts each under its own.
	static void Dialogue()
	{
		// Only the Strategy and Battle builders call this. The talk box, its mask and the event
		// show start inactive, so nothing of the dialogue can be clicked or shown until it opens.
		Engine.Inactive("DialogueController.talkUI", "DialogueController.mask", "DialogueController.eventShowUI");
		// The report panel sits inside talkUI, so the fiscal report and its captions are hidden
		// whenever the talk box is closed.
		Engine.Under("DialogueController.talkUI", "DialogueController.eventBack", "DialogueController.talkBack", "DialogueController.headBack",
			"DialogueController.NameLightBack", "DialogueController.talkText", "DialogueController.selectOptionBack",
			"DialogueController.arrow", "DialogueController.checkBack", "DialogueController.okBack", "DialogueController.cancelBack",
			"DialogueController.reportUI");
		Engine.Under("DialogueController.NameLightBack", "DialogueController.speakerName");
		// Each of the check, OK and cancel backs holds its button and that button's text side by
		// side, not the text inside the button.
		Engine.Under("DialogueController.checkBack", "DialogueController.checkButton", "DialogueController.checkButtonText");
		Engine.Under("DialogueController.okBack", "DialogueController.okButton", "DialogueController.okButtonText");
		Engine.Under("DialogueController.cancelBack", "DialogueController.cancelButton", "DialogueController.cancelButtonText");
		Engine.Under("DialogueController.reportUI", "DialogueController.goldReporttList", "DialogueController.supplyReporttList",
			"DialogueController.goldLeftCount", "DialogueController.supplyLeftCount", "DialogueController.reportGoldTotal",
			"DialogueController.reportSupplyTotal");
		Engine.Under("DialogueController.eventShowUI", "DialogueController.eventShow");
	}

	/// <summary>
	/// Gives every caption of one list one parent in a single Under call; the three caption helpers
	/// above differ only in the prefixes they pass.
	/// </summary>
	static void Labels(string panel, string language, string captions)
	{
		// Splits on single spaces and prefixes each part with the language type and a dot. Two
		// spaces in a row would add an empty part, giving a child named only the language and a
		// dot.
		Engine.Under(panel, captions.Split(' ').Select(c => language + "." + c).ToArray());
	}

	/// <summary>
	/// Run first by every scene builder. Commands reads Camera.main in ToScreen for the mouse
	/// command and EventSystem.current for every pointer event it sends, which the main camera and
	/// event system built here supply.
	/// </summary>
	static void Common()
	{
		// The options' bars, wherever their panels stand.
		Engine.Join("AudioSettingController.musicBar", "MusicCheck");
		// All four option bars are joined in every scene, the title scene included, whichever
		// scene's panel holds them: music, sound, fight view and grid view, each to its own check
		// method.
		Engine.Join("AudioSettingController.soundBar", "SoundCheck");
		Engine.Join("BattleOptionUI.fightViewBar", "FightViewCheck");
		Engine.Join("BattleOptionUI.gridViewBar", "GridViewCheck");
		// The camera and the event system are built after the joins, at the end of the common part
		// and before any of the scene's own rules.
		Engine.BuildMainCamera();
		Engine.BuildEventSystem();
	}
}
