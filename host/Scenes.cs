using UnityEngine;

/// <summary>
/// What each scene file holds: the root object and its name, the main camera and event system, array sizes,
/// fields that share one object, objects saved inactive, fields under their panels, buttons and bars joined to methods.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Leadin", () =>
		{
			Common();
			Engine.Build<Leadin>("Leadin");
		});
		Engine.RegisterScene("StartGame", () =>
		{
			Common();
			Engine.Size("StartUILanguage.factionNames", 14);
			Engine.Size("SaveLoadUIController.slots", 7);
			Engine.Size("LanguageSetting.languageButton", 3);
			Engine.Size("SelectFactionController.factionButtons", 14);
			Engine.Size("SelectFactionController.factionHeads", 14);
			Engine.Size("SelectFactionController.exclusiveUnits", 4);
			Engine.Share("StartSceneController.languageMenu", "StartSceneController.languageSetting");
			Engine.Share("StartSceneController.videoMenu", "StartSceneController.videoSetting");
			Engine.Share("StartSceneController.soundMenu", "StartSceneController.audioSetting");
			Engine.Share("StartSceneController.battleOptionMenu", "StartSceneController.battleOption");
			Engine.Share("StartSceneController.selectMenu", "StartSceneController.selectCtrl");
			Engine.Inactive("StartSceneController.secondMenu", "StartSceneController.continueMenu", "StartSceneController.languageMenu", "StartSceneController.videoMenu",
				"StartSceneController.soundMenu", "StartSceneController.battleOptionMenu", "StartSceneController.selectMenu", "StartSceneController.talkUI",
				"StartSceneController.developerUI", "StartSceneController.demoUI", "StartSceneController.loadCtrl");
			Engine.Under("StartSceneController.firstMenu", "StartSceneController.startButton", "StartSceneController.continueButton", "StartSceneController.collectButton",
				"StartSceneController.demoButton", "StartSceneController.settingButton", "StartSceneController.exitButton");
			Engine.Under("StartSceneController.secondMenu", "StartSceneController.languageButton", "StartSceneController.videoButton", "StartSceneController.audioButton",
				"StartSceneController.battleOptionButton", "StartSceneController.developerButton", "StartSceneController.backButton");
			Engine.Under("StartSceneController.talkUI", "StartSceneController.resolutionTalk", "StartSceneController.normalTalk", "StartSceneController.talkOkBack",
				"StartSceneController.talkCancelBack", "StartSceneController.talkCheckBack");
			Engine.Under("StartSceneController.resolutionTalk", "StartSceneController.resolutionTime", "StartSceneController.resolutionText");
			Engine.Under("StartSceneController.normalTalk", "StartSceneController.normalText");
			Engine.Under("StartSceneController.talkOkBack", "StartSceneController.talkOkButton");
			Engine.Under("StartSceneController.talkCancelBack", "StartSceneController.talkCancelButton");
			Engine.Under("StartSceneController.talkCheckBack", "StartSceneController.talkCheckButton");
			Engine.Under("StartSceneController.gameLogo", "StartSceneController.logo", "StartSceneController.logoEN");
			Engine.Under("StartSceneController.demoUI", "StartSceneController.demoText", "StartSceneController.demoCheckText", "StartSceneController.demoCheckButton");
			Engine.Under("StartSceneController.developerUI", "StartSceneController.developCloseButton");
			// The labels, each on its button or panel.
			Engine.Under("StartSceneController.startButton", "StartUILanguage.startText");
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
			Engine.Under("StartSceneController.languageMenu", "StartUILanguage.languageMenuText", "StartUILanguage.languageBackText");
			Engine.Under("StartSceneController.videoMenu", "StartUILanguage.videoSettingText", "StartUILanguage.fullScreenText", "StartUILanguage.fullOnText",
				"StartUILanguage.fullOffText", "StartUILanguage.videoApplyText", "StartUILanguage.videoBackText");
			Engine.Under("StartSceneController.soundMenu", "StartUILanguage.audioSettingText", "StartUILanguage.bgmText", "StartUILanguage.sfxText", "StartUILanguage.audioBackText");
			Engine.Under("StartSceneController.battleOptionMenu", "StartUILanguage.battleOptionText", "StartUILanguage.battleOptionBackText", "StartUILanguage.viewFightText",
				"StartUILanguage.showGridText", "StartUILanguage.viewFightOn", "StartUILanguage.viewFightOff", "StartUILanguage.showGridOn", "StartUILanguage.showGridOff");
			Engine.Under("StartSceneController.selectMenu", "StartUILanguage.selectFactionTitleText", "StartUILanguage.dataText", "StartUILanguage.storyText",
				"StartUILanguage.startGameText", "StartUILanguage.selectBackText", "StartUILanguage.factionStoryText", "StartUILanguage.factionText", "StartUILanguage.leaderText",
				"StartUILanguage.prestigeText", "StartUILanguage.planetText", "StartUILanguage.goldText", "StartUILanguage.supplyText", "StartUILanguage.exclusiveText",
				"StartUILanguage.factionNames", "StartUILanguage.factionLeftPage", "StartUILanguage.factionRightPage", "StartUILanguage.factionType", "StartUILanguage.difficulty");
			Engine.Under("StartSceneController.developerUI", "StartUILanguage.developerTitle", "StartUILanguage.designerTitle", "StartUILanguage.designerName",
				"StartUILanguage.programerTitle", "StartUILanguage.programerName", "StartUILanguage.artistTitle", "StartUILanguage.artistName", "StartUILanguage.englishTitle",
				"StartUILanguage.copyright", "StartUILanguage.company", "StartUILanguage.gameMusic", "StartUILanguage.developerContent");
			Engine.Join("VideoSettingController.leftButton", "ReduceResolution");
			Engine.Join("VideoSettingController.rightButton", "AddResolution");
			Engine.Join("VideoSettingController.fullScreenBar", "FullScreenCheck");
			Engine.Build("StartSceneController", typeof(StartSceneController), typeof(StartUILanguage));
			Engine.Build<AchievementController>("AchievementController");
		});
		Engine.RegisterScene("Story", () =>
		{
			Common();
			Engine.Under("StoryController.buttonBack", "StoryController.skipText");
			Engine.Join("StoryController.buttonBack", "Skip");
			Engine.Build<StoryController>("StoryController");
		});
		Engine.RegisterScene("Strategy", () =>
		{
			Common();
			Engine.Share("StrategyController.strategyUpUI", "StrategyController.upUICtrl");
			Engine.Share("StrategyController.strategyDownUI", "StrategyController.downUICtrl");
			Engine.Build<StrategyController>("StrategyController");
			Engine.Build<AchievementController>("AchievementController");
		});
		Engine.RegisterScene("Battle", () =>
		{
			Common();
			// The fight view: its panel and the fight check saved hidden, the check's view switch, the miss points,
			// and each fight unit's points, soldiers and bodies by soldier.
			Engine.Inactive("FightController.fightUI", "BattleController.fightCheckCtrl");
			Engine.Join("FightCheckController.fightViewBar", "ViewFightCheck");
			Engine.Share("FightController.fightUI", "FightController.uiCtrl");
			Engine.Size("FightController.playerRandomPoints", 3);
			Engine.Size("FightController.enemyRandomPoints", 3);
			foreach (string points in new[] { "hitPoints", "fieldPoints", "weaponPoints", "shieldPoints", "soldiers", "commonAnims", "bodys" })
			{
				Engine.Size(points, 3);
			}
			Engine.Build<BattleController>("Board");
		});
		Engine.RegisterScene("Collection", () =>
		{
			Common();
			Engine.Build<CollectionController>("CollectionController");
		});
	}

	static void Common()
	{
		// The options' bars, wherever their panels stand.
		Engine.Join("AudioSettingController.musicBar", "MusicCheck");
		Engine.Join("AudioSettingController.soundBar", "SoundCheck");
		Engine.Join("BattleOptionUI.fightViewBar", "FightViewCheck");
		Engine.Join("BattleOptionUI.gridViewBar", "GridViewCheck");
		Engine.BuildMainCamera();
		Engine.BuildEventSystem();
	}
}
