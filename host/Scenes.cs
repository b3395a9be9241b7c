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
			Engine.Size("Troop.faceSelectButtons", 4);
			Engine.Size("BattleCommanderInfoController.defaultButtons", 4);
			Engine.Size("TroopDataController.weapons", 2);
			Engine.Size("TroopDataController.ablitys", 3);
			Engine.Size("CommanderInfoController.skillBacks", 9);
			Engine.Size("CommanderInfoController.skillNames", 9);
			Engine.Inactive("BattleController.TurnEndBack", "BattleController.tipPanel", "BattleController.troopActCtrl", "BattleController.tileInfoCtrl",
				"BattleController.troopDataCtrl", "BattleController.battleOptionCtrol", "BattleController.commanderInfoCtrl", "BattleController.battleEndCtrl",
				"BattleController.missionCtrl", "BattleController.turnShowCtrl", "BattleController.tacticsShow", "BattleController.battleName",
				"BattleController.fightCheckCtrl", "BattleController.leftUpCOMCtrl", "BattleLeftUpController.commandList", "Troop.faceSelect");
			Engine.Under("BattleController.TurnEndBack", "BattleController.turnEndButton");
			Engine.Under("BattleController.tipPanel", "BattleController.tipText");
			Engine.Under("BattleLeftUpController.commandList", "BattleLeftUpController.missionButton", "BattleLeftUpController.infoButton",
				"BattleLeftUpController.optionButton", "BattleLeftUpController.retreatButton");
			Engine.Under("Troop.faceSelect", "Troop.faceSelectButtons");
			Engine.Under("CommanderInfoController.skillUI", "CommanderInfoController.skillBacks", "CommanderInfoController.skillNames");
			Engine.Under("CommanderInfoController.storyUI", "CommanderInfoController.storyText");
			Engine.Under("FightCheckController.attackCommandBack", "FightCheckController.attackFightButton", "FightCheckController.attackCancelButton");
			Engine.Under("FightCheckController.counterCommandBack", "FightCheckController.counterFightButton", "FightCheckController.counterButtonPanel");
			Engine.Under("BattleEndController.refightBack", "BattleEndController.refightButton");
			Engine.Under("BattleEndController.exitBack", "BattleEndController.exitButton");
			Engine.Under("BattleEndController.retreatBack", "BattleEndController.retreatButton");
			Engine.Join("FightCheckController.fightViewBar", "ViewFightCheck");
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
