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
			Engine.Inactive("StartSceneController.developerUI", "StartSceneController.demoUI", "StartSceneController.loadCtrl");
			Engine.Build("StartSceneController", typeof(StartSceneController), typeof(StartUILanguage));
		});
		Engine.RegisterScene("Story", () =>
		{
			Common();
			Engine.Build<StoryController>("StoryController");
		});
		Engine.RegisterScene("Strategy", () =>
		{
			Common();
			Engine.Share("StrategyController.strategyUpUI", "StrategyController.upUICtrl");
			Engine.Share("StrategyController.strategyDownUI", "StrategyController.downUICtrl");
			Engine.Build<StrategyController>("StrategyController");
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
