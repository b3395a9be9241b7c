/*
 * Writes settings and game progress to files through the ES2 writer and reads them back with the
 * ES2 reader, keyed by string tags. Settings and collection flags go to one config file, which is
 * rewritten whenever a collection entry is gained. Each numbered save slot has its own file
 * holding Controller state, planets, commanders, factions with their fleets, and economy and
 * mission totals. Most tags embed an entity id, so SaveGame and LoadGame must build identical tag
 * strings. Loading overwrites the objects Informations already holds, but it rebuilds each fleet
 * and every faction's planet and fleet lists from the file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public static class RecordController {

	public static int[,] recordheads = new int[7,4];



	/// <summary>
	/// Every call rewrites the whole config file, including the three collection arrays. The tag
	/// strings here must match LoadConfig character for character, including "LangeuageSet" and
	/// "MusicVolumn".
	/// </summary>
	public static void SaveConfig(){ // 保存配置文件
		using (ES2Writer writer = ES2Writer.Create("config.cg")){ // 创建并打开config.cg文件
			writer.Write<bool>(Controller.checkLanguage, "CheckLanguage"); // 写入各配置项
			writer.Write<string>(Controller.languageSelect, "LangeuageSet");
			writer.Write<bool>(Informations.Instance.isfightView, "FightView");
			writer.Write<bool>(Informations.Instance.isGridView, "GridView");
			writer.Write<int>(Informations.Instance.videoResolutionX, "VideoResolutionX");
			writer.Write<int>(Informations.Instance.videoResolutionY, "VideoResolutionY");
			writer.Write<bool>(Informations.Instance.isfullScreen, "FullScreen");
			writer.Write<float>(Informations.Instance.musicVolumn, "MusicVolumn");
			writer.Write<float>(Informations.Instance.soundVolumn, "SoundVolumn");
			writer.Write<bool>(Controller.commanderCollections, "CommanderCollections");
			writer.Write<bool>(Controller.unitCollections, "UnitCollections");
			writer.Write<bool>(Controller.eventCollections, "EventCollections");
			writer.Save(); // 保存
		}
	}

	/// <summary>
	/// If no config file exists yet, nothing is read and the current in-memory values stay as they
	/// are.
	/// </summary>
	public static void LoadConfig(){ // 读取配置文件
		string filename = "config.cg"; // 文件名为config.cg
		if (System.IO.File.Exists(Application.persistentDataPath+"/"+filename)){ // 如果文件存在于预设的游戏持久化数据文件夹下
			using (ES2Reader reader = ES2Reader.Create(filename)){ // 建立es2阅读器 以打开该文件
				Controller.checkLanguage = reader.Read<bool>("CheckLanguage"); // 读取各项配置信息
				Controller.languageSelect = reader.Read<string>("LangeuageSet");
				Informations.Instance.isfightView = reader.Read<bool>("FightView");
				Informations.Instance.isGridView = reader.Read<bool>("GridView");
				Informations.Instance.videoResolutionX = reader.Read<int>("VideoResolutionX");
				Informations.Instance.videoResolutionY = reader.Read<int>("VideoResolutionY");
				Informations.Instance.isfullScreen = reader.Read<bool>("FullScreen");
				Informations.Instance.musicVolumn = reader.Read<float>("MusicVolumn");
				Informations.Instance.soundVolumn = reader.Read<float>("SoundVolumn"); 
				// The three collection arrays are read only when the CommanderCollections tag is
				// present. A config file without it keeps the default arrays from Controller. The
				// other two tags are assumed to exist whenever that one does.
				if (reader.TagExists("CommanderCollections")){
					Controller.commanderCollections = reader.ReadArray<bool>("CommanderCollections");
					Controller.unitCollections = reader.ReadArray<bool>("UnitCollections");
					Controller.eventCollections = reader.ReadArray<bool>("EventCollections");
				}
			}
		}
	}

	/// <summary>
	/// The index is checked against Informations.commanderCollectionCount, not the array length,
	/// and out-of-range indices are ignored silently. A valid index saves the config straight away,
	/// even when the flag was already true.
	/// </summary>
	public static void GainCommanderCollection(int order){
		if (order >= 0 && order < Informations.commanderCollectionCount){
			Controller.commanderCollections[order] = true;
			SaveConfig();
		}
	}

	/// <summary>
	/// This works the same way as GainCommanderCollection, but the bound is
	/// Informations.unitCollectionCount.
	/// </summary>
	public static void GainUnitCollection(int order){
		if (order >= 0 && order < Informations.unitCollectionCount){
			Controller.unitCollections[order] = true;
			SaveConfig();
		}
	}
	/// <summary>
	/// This works the same way as GainCommanderCollection, but the bound is
	/// Informations.eventCollectionCount.
	/// </summary>
	public static void GainEventCollection(int order){
		if (order >= 0 && order < Informations.eventCollectionCount){
			Controller.eventCollections[order] = true;
			SaveConfig();
		}
	}
		
	/// <summary>
	/// For example, num 3 writes "savedata3.cg". Tags are formed as prefix + id + field, such as
	/// "Planet5Trade", and LoadGame rebuilds exactly these names.
	/// </summary>
	public static void SaveGame(int num){ // 储存游戏 参数为存档编号
		using (ES2Writer writer = ES2Writer.Create("savedata" + num + ".cg")){ // 以该参数创建存档文件并打开
			writer.Write<int>(Controller.playFaction,"PlayFaction"); // 写入当前势力编号
			writer.Write<int>(Controller.month,"playMonth"); // 写入当前回合数
			writer.Write<bool>(Controller.teaching,"playTeaching");//写入当前回合是否为教学回合
			writer.Write<int>(Controller.teachStep,"playTeachStep");//写入当前进行到的教学步骤
			writer.Write<bool>(Controller.historyEvents,"HistoryEvents");//写入当前各剧情事件发生状态
			writer.Write<bool>(Controller.needHelp,"NeedHelp");//写入是否显示帮助面板

			// Planet ids run from 1 to planetNum inclusive. Faction ids below run from 0 to
			// factionNum - 1.
			for (int planetId=1;planetId<=Informations.planetNum;planetId++){ // 按行星编号逐个写入其信息
				Planet planet = Informations.Instance.GetPlanet(planetId); // 对应编号的行星
				writer.Write<int>(planet.faction,"Planet" + planetId + "Faction"); // 属于势力编号
				writer.Write<int>(planet.trade,"Planet" + planetId + "Trade"); // 商业
				writer.Write<int>(planet.industry,"Planet" + planetId + "Industry"); // 工业
				writer.Write<int>(planet.defence,"Planet" + planetId + "Defence"); // 防御
				writer.Write<int>(planet.loyalty,"Planet" + planetId + "Loyalty"); // 忠诚
				writer.Write<int>(planet.forts,"Planet" + planetId + "Forts"); // 要塞
				writer.Write<bool>(planet.tradeActOver,"Planet" + planetId + "TradeActOver"); // 当前回合商业活动是否完成
				writer.Write<bool>(planet.industryActOver,"Planet" + planetId + "IndustryActOver"); // 当前回合工业活动是否完成
				writer.Write<bool>(planet.discontentActOver,"Planet" + planetId + "DiscontentActOver"); // 当前回合安抚不满活动是否完成
				writer.Write<bool>(planet.defenceActOver,"Planet" + planetId + "DefenceActOver"); // 当前回合防御活动是否完成
				writer.Write<int>(planet.governor,"Planet" + planetId + "Governor"); // 总督将领
			}

			for (int commander=1;commander<=Informations.commanderNum;commander++){ // 按将领编号逐个写入其信息
				Commander comma = Informations.Instance.GetCommander(commander); // 对应编号的将领
				// Commander ids with no data write no tags. LoadGame checks for the Military tag
				// before reading, so those gaps are tolerated.
				if (comma != null){ // 如果该将领存在
					writer.Write<int>(comma.military,"Commander" + commander+"Military"); // 武力
					writer.Write<int>(comma.administer,"Commander" + commander+"Administer"); // 统率
					writer.Write<int>(comma.skills,"Commander" + commander+"Skills"); // 技能集合
					writer.Write<int>(comma.star,"Commander" + commander+"Star"); // 星级
					writer.Write<int>(comma.exp,"Commander" + commander+"Exp"); // 经验
					writer.Write<bool>(comma.busying,"Commander" + commander+"Busying"); // 是否忙碌
				}
			}

			// This counter numbers fleets across all factions, starting at 1. Fleet tags therefore
			// use a global sequence rather than an index within a faction. For example, if faction
			// 0 has two fleets and faction 1 has one, the fleets become Fleet1, Fleet2 and Fleet3.
			int act = 1;
			for (int factionId=0;factionId<Informations.factionNum;factionId++){ // 按势力编号逐个写入其信息
				Faction faction = Informations.Instance.GetFaction(factionId); // 对应编号的势力
				writer.Write<int>(faction.active,"Faction" + factionId+"Active"); // 是否存活
				writer.Write<int>(faction.name,"Faction" + factionId+"Name"); // 势力名字
				writer.Write<int>(faction.leader,"Faction" + factionId+"Leader"); // 君主编号
				writer.Write<int>(faction.counsellor,"Faction" + factionId+"Counsellor"); // 谋臣编号
				writer.Write<int>(faction.marshal,"Faction" + factionId+"Marshal"); // 大将编号
				writer.Write<int>(faction.leaderTitle,"Faction" + factionId+"LeadTitle"); // 称谓编号
				writer.Write<int>(faction.flagShip,"Faction" + factionId+"FlagShip"); // 旗舰编号
				writer.Write<int>(faction.battleFallDialogue,"Faction" + factionId+"BattleFallDialogue"); // 战败对话编号
				writer.Write<int>(faction.colorStyle,"Faction" + factionId+"ColorStyle"); // 颜色风格编号
				writer.Write<int>(faction.vassals,"Faction" + factionId+"Vassals"); // 属国
				writer.Write<int>(faction.allies,"Faction" + factionId+"Allies"); // 同盟
				writer.Write<int>(faction.enemies,"Faction" + factionId+"Enemies"); // 敌对
				writer.Write<int>(faction.prestige,"Faction" + factionId+"Prestige"); // 威望
				writer.Write<int>(faction.gold,"Faction" + factionId+"Gold"); // 金币
				writer.Write<int>(faction.supply,"Faction" + factionId+"Supply"); // 物资
				writer.Write<int>(faction.suzerain,"Faction" + factionId+"Suzerain"); // 宗主国
				// There are always 30 policies, one row each: column 0 is learned and column 1 is
				// learningTime. LoadGame reads the same 30 rows back.
				int[,] pStatus = new int[30,2];
				for (int i=0;i<30;i++){ // 由30种政策组成的二维数组 按顺序储存 包括学习状态 学习进度
					pStatus[i,0] = faction.policyStatus[i].learned;
					pStatus[i,1] = faction.policyStatus[i].learningTime;
				}
				writer.Write<int>(pStatus,"Faction" + factionId+"PolicyStatus");
				writer.Write<int>(faction.buildableForts,"Faction" + factionId+"BuildableForts"); // 可以建造的要塞
				writer.Write<int>(faction.buildableUnits,"Faction" + factionId+"BuildableUnits"); // 可以建造的船只
				writer.Write<int,int>(faction.relationTable,"Faction" + factionId+"RelationTable"); // 与各势力的关系表
				// Each diplomacy flag is stored as an int, 1 for true and 0 for false. LoadGame
				// turns only the value 1 back into true.
				int[] diploOver = new int[Informations.factionNum]; // 由势力数量个构成的数组 储存的是与对应势力进行的外交活动是否完成
				for(int i=0;i<Informations.factionNum;i++){
					if (faction.diplomacyOver[i]){
						diploOver[i] = 1;
					}
				}
				writer.Write<int>(diploOver,"Faction" + factionId+"DiplomacyOver");
				writer.Write<int>(faction.peaceTime,"Faction" + factionId+"PeaceTime"); // 和平期
				writer.Write<int>(faction.tradeLog,"Faction" + factionId+"TradeLog"); // 交易记录
				if (faction.fleets.Count > 0){ // 如果该势力拥有舰队
					for (int fl=0;fl<faction.fleets.Count;fl++){ // 那么按势力的舰队数量 逐个记录
						Fleet fleet = faction.fleets[fl];
						writer.Write<int>(fleet.commander,"Fleet" + act+"Commander"); // 指挥官
						writer.Write<int>(fleet.faction,"Fleet" + act+"Faction"); // 属于势力
						writer.Write<int>(fleet.lost,"Fleet" + act+"Lost"); // 损失
						// If the fleet has no flagship, this stays four zeros. LoadGame reads a
						// type of 0 in slot 0 as "no flagship" and creates none.
						int[] flagShipData = new int[4];
						// There is room for nine non-flagship units. Rows that are not filled stay
						// zero, and a zero type in column 0 tells LoadGame to skip that slot.
						int[,] data = new int[9,4]; // 记录除旗舰外的其他战舰 记录的信息同下
						List<Unit> otherUnits = new List<Unit>(); // 战舰名单
						if (fleet.units.Count > 0){ // 如果舰队有战舰
							for (int u=0;u<fleet.units.Count;u++){ // 以编制为基准 分别记录旗舰与其他战舰
								// 其中旗舰记录的分别为
								// 战舰类型编号 战舰经验 战舰耐久度 战舰行动力
								if (fleet.units[u].flagShip){ // 如果是旗舰
									flagShipData = new int[]{fleet.units[u].Mold,fleet.units[u].Exp,fleet.units[u].power,fleet.units[u].energy}; // 记录旗舰信息
								}else{ // 如果不是旗舰
									otherUnits.Add(fleet.units[u]); // 先记录到战舰名单中
								}
							}
							if (otherUnits.Count > 0){ // 如果战舰名单不为空
								for (int u=0;u<otherUnits.Count;u++){ // 逐个记录其他战舰
									data[u,0] = otherUnits[u].Mold;
									data[u,1] = otherUnits[u].Exp;
									data[u,2] = otherUnits[u].power;
									data[u,3] = otherUnits[u].energy;
								}
							}
						}
						writer.Write<int>(flagShipData,"Fleet" + act+"Flagship"); // 记录舰队旗舰信息
						for (int u=0;u<9;u++){ 
							// 记录其他战舰信息 
							// 若某战舰编号为0 则表示舰队没有该战舰 那么该战舰在加载游戏时就不会被加入相应舰队
							int[] unitData = new int[]{data[u,0],data[u,1],data[u,2],data[u,3]};
							writer.Write<int>(unitData,"Fleet" + act+"Unit"+(u+1));
						}
						// The position is stored as a two-element array, x then y, because
						// LoadGame rebuilds the Point from indices 0 and 1.
						int[] point = new int[]{fleet.point.x, fleet.point.y}; // 记录所在位置
						writer.Write<int>(point,"Fleet" + act+"Point");
						writer.Write<int>(fleet.status,"Fleet" + act+"Status"); // 记录当前状态
						writer.Write<bool>(fleet.actOver,"Fleet" + act+"ActOver"); // 是否完成活动
						int[] deadPoint = new int[]{fleet.deadPoint.x, fleet.deadPoint.y}; // 记录死点
						writer.Write<int>(deadPoint,"Fleet" + act+"DeadPoint");
						// The counter advances only after a fleet has been written, so after the
						// loops act is one past the last fleet number used.
						act += 1;
					}
				}
			}

			// LoadGame reads a Commander tag for every number from 1 to commanderNum without
			// checking whether it exists. The slots with no fleet are padded with 0 here. For
			// example, with three fleets saved, act is 4, so Fleet4Commander through
			// FleetNCommander are written as 0.
			for (int c=act;c<=Informations.commanderNum;c++){
				//剩余编号的舰队指挥官写为0 表示没有对应的舰队
				writer.Write<int>(0,"Fleet" + c+"Commander");
			}
			//写入游戏其他信息
			writer.Write<int>(Informations.Instance.planetGold,"InfoPlanetGold"); // 直接收益
			writer.Write<int>(Informations.Instance.policyGold,"InfoPolicyGold"); // 政策消耗金币
			writer.Write<int>(Informations.Instance.manageGold,"InfoManageGold"); // 内政
			writer.Write<int>(Informations.Instance.recruitGold,"InfoRecruitGold"); // 建造
			writer.Write<int>(Informations.Instance.diplomacyGold,"InfoDiplomacyGold"); // 外交消耗金币
			writer.Write<int>(Informations.Instance.eventGold,"InfoEventGold"); // 剧情事件金币
			writer.Write<int>(Informations.Instance.planetSupply,"InfoPlanetSupply"); // 直接收益
			writer.Write<int>(Informations.Instance.recruitSupply,"InfoRecruitSupply"); // 招兵
			writer.Write<int>(Informations.Instance.upkeepSupply,"InfoUpkeepSupply"); // 维护
			writer.Write<int>(Informations.Instance.disbandSupply,"InfoDisbandSupply"); // 解散
			writer.Write<int>(Informations.Instance.diplomacySupply,"InfoDiplomacySupply"); // 外交消耗物资
			writer.Write<int>(Informations.Instance.eventSupply,"InfoEventSupply"); // 剧情事件物资
			writer.Write<int>(Informations.Instance.RougeList,"InfoRougeList"); // 杀手名单
			writer.Write<int>(Informations.Instance.spaceWarCount,"InfoSpaceWarCount"); // 剧情触发空战计数
			writer.Write<int>(Informations.Instance.planetWarCount,"InfoPlanetWarCount"); // 剧情触发攻城计数
			writer.Write<bool>(Informations.Instance.skipTeaching,"InfoSkipTeaching"); // 教学跳过
			writer.Write<bool>(Informations.Instance.skipMeeting,"InfoSkipMeeting"); // 会见跳过
			writer.Write<int>(Informations.Instance.towerHeavenTime,"InfoTowerHeavenTime"); // 天上世界塔的次数
			writer.Write<int>(Informations.Instance.teachStepTime,"InfoTeachStepTime"); // 教学步骤计数器
			writer.Write<bool>(Informations.Instance.teachStepSuccess,"InfoTeachStepSuccess"); // 教学步骤是否成功
			// With no active mission, seven zeros are stored. LoadGame reads a missionName of 0 as
			// meaning there is no mission.
			int[] strategyMission = new int[7];
			if (Informations.Instance.strategyMission != null){ // 强制任务信息
				Mission mi = Informations.Instance.strategyMission;
				strategyMission = new int[]{mi.missionName,mi.target,mi.targetCount,mi.targetCount2,mi.monthLimit,mi.successCount,mi.failCount};
			}
			writer.Write<int>(strategyMission,"InfoStrategyMission");
			writer.Write<int>(Informations.Instance.strategyMissionCurrentCount,"InfoStrategyMissionCurrentCount");
			writer.Write<int>(Informations.Instance.strategyMissionBeginMonth,"InfoStrategyMissionBeginMonth");

			writer.Save(); // 保存存档
		}
	}

	/// <summary>
	/// The order of the steps matters. Factions clear their fleet and planet lists before the
	/// planet loop and the fleet loop refill them, so the clear must come first or entries would
	/// pile up. Many reads are guarded by TagExists so that save files missing those tags still
	/// load, and the fields they would set keep their current values. If the file does not exist,
	/// nothing changes.
	/// </summary>
	public static void LoadGame(int num){ // 读取游戏 对应上方的游戏保存
		string filename = "savedata"+num+".cg"; // 文件名为savedata存档编号.cg
		if (System.IO.File.Exists(Application.persistentDataPath+"/"+filename)){ // 如果存档存在于预设的游戏持久化数据文件夹下
			using (ES2Reader reader = ES2Reader.Create(filename)){ // 建立es2阅读器 打开并读取存档
				Controller.playFaction = reader.Read<int>("PlayFaction"); // 读取储存在内的数值
				Controller.month = reader.Read<int>("playMonth");
				//教学状态
				if (reader.TagExists("playTeaching")){
					Controller.teaching = reader.Read<bool>("playTeaching");
				}
				if (reader.TagExists("playTeachStep")){
					Controller.teachStep = reader.Read<int>("playTeachStep");
				}
				//剧情事件发生状态
				if (reader.TagExists("HistoryEvents")){
					Controller.historyEvents = reader.ReadArray<bool>("HistoryEvents");
				}
				//是否显示帮助面板
				if (reader.TagExists("NeedHelp")){
					Controller.needHelp = reader.Read<bool>("NeedHelp");
				}
				//将领信息
				for (int c=1;c<=Informations.commanderNum;c++){
					// Only commanders already present in Informations are updated. A saved
					// commander with no matching object is ignored.
					Commander comma = Informations.Instance.GetCommander(c); // 依旧以将领系统的数据为基准  读取存档的覆盖主要是武力统率之类的
					if (comma != null){ // 将领存在时才读取
						// The Military tag stands for the whole group of core stats. Busying has
						// its own check, so a save without it leaves the current busying value
						// unchanged.
						if (reader.TagExists("Commander" + c+"Military")){
							comma.military = reader.Read<int>("Commander" + c+"Military");
							comma.administer = reader.Read<int>("Commander" + c+"Administer");
							comma.skills = reader.ReadArray<int>("Commander" + c+"Skills");
							comma.star = reader.Read<int>("Commander" + c+"Star");
							comma.exp = reader.Read<int>("Commander" + c+"Exp");
							if (reader.TagExists("Commander" + c+"Busying")){
								comma.busying = reader.Read<bool>("Commander" + c+"Busying");
							}
						}
					}
				}
				//势力信息
				for (int f=0;f<Informations.factionNum;f++){
					Faction faction = Informations.Instance.GetFaction(f);
					// A faction's fields are replaced only when the faction exists in memory and
					// its Active tag is in the file. Otherwise its lists are not cleared either.
					if (faction != null){ // 以势力系统的数据为基准 判断在该数据库里是否存在 
						if (reader.TagExists("Faction" + f+"Active")){ // 如果本身存在 判断存档里读取想获取的数据是否存在
							faction.active = reader.Read<int>("Faction" + f+"Active"); // 以下读取数值 与财务状态、势力成员名字有关的数据
							// The name group and the counsellor/marshal pair are each guarded by a
							// single tag. The other tags in each group are assumed to exist
							// alongside it.
							if (reader.TagExists("Faction" + f+"Name")){
								faction.name = reader.Read<int>("Faction" + f+"Name");
								faction.leader = reader.Read<int>("Faction" + f+"Leader");
								faction.leaderTitle = reader.Read<int>("Faction" + f+"LeadTitle");
								faction.flagShip = reader.Read<int>("Faction" + f+"FlagShip");
								faction.battleFallDialogue = reader.Read<int>("Faction" + f+"BattleFallDialogue");
								faction.colorStyle = reader.Read<int>("Faction" + f+"ColorStyle");
							}
							if (reader.TagExists("Faction" + f+"Counsellor")){
								faction.counsellor = reader.Read<int>("Faction" + f+"Counsellor");
								faction.marshal = reader.Read<int>("Faction" + f+"Marshal");
							}
							faction.vassals = reader.ReadList<int>("Faction" + f+"Vassals");
							faction.allies = reader.ReadList<int>("Faction" + f+"Allies");
							faction.enemies = reader.ReadList<int>("Faction" + f+"Enemies");
							faction.prestige = reader.Read<int>("Faction" + f+"Prestige");
							faction.gold = reader.Read<int>("Faction" + f+"Gold");
							faction.supply = reader.Read<int>("Faction" + f+"Supply");
							if (reader.TagExists("Faction" + f+"Suzerain")){
								faction.suzerain = reader.Read<int>("Faction" + f+"Suzerain");
							}
							// The array is read as 30 rows by 2 columns, mirroring SaveGame.
							// Column 0 sets learned and column 1 sets learningTime.
							int[,] pStatus = reader.Read2DArray<int>("Faction" + f+"PolicyStatus"); // 以下读取有关政策、可建造设施的信息
							for (int i=0;i<30;i++){
								faction.policyStatus[i].learned = pStatus[i,0];
								faction.policyStatus[i].learningTime = pStatus[i,1];
							}
							faction.buildableForts = reader.ReadList<int>("Faction" + f+"BuildableForts");
							faction.buildableUnits = reader.ReadList<int>("Faction" + f+"BuildableUnits");

							faction.relationTable = reader.ReadDictionary<int,int>("Faction" + f+"RelationTable"); // 以下读取有关势力之间的关系、外交活动的信息
							// The loop length comes from the stored array, which SaveGame sizes to
							// factionNum. Every stored value other than 1 becomes false.
							int[] diploOver = reader.ReadArray<int>("Faction" + f+"DiplomacyOver");
							for(int i=0;i<diploOver.Length;i++){
								if (diploOver[i] == 1){
									faction.diplomacyOver[i] = true;
								}else{
									faction.diplomacyOver[i] = false;
								}
							}
							if (reader.TagExists("Faction" + f+"PeaceTime")){
								faction.peaceTime = reader.ReadArray<int>("Faction" + f+"PeaceTime");
							}
							if (reader.TagExists("Faction" + f+"TradeLog")){
								faction.tradeLog = reader.ReadArray<int>("Faction" + f+"TradeLog");
							}

							// Without these clears, planets and fleets that were in memory before
							// loading would remain next to the ones added from the file, and
							// loading more than once would duplicate entries.
							faction.fleets.Clear(); // 因为后面会从存档里读舰队信息 所以先将原本的势力系统里的舰队清空 统一 行星也是一样
							faction.planets.Clear();
						}
					}
				}
				//行星建置 按行星编号逐个读取
				for (int planetId=1;planetId<=Informations.planetNum;planetId++){
					Planet planet = Informations.Instance.GetPlanet(planetId); // 对应编号的行星
					planet.faction = reader.Read<int>("Planet" + planetId + "Faction"); // 依旧逐项读取数据
					planet.trade = reader.Read<int>("Planet" + planetId + "Trade");
					planet.industry = reader.Read<int>("Planet" + planetId + "Industry");
					planet.defence = reader.Read<int>("Planet" + planetId + "Defence");
					planet.loyalty = reader.Read<int>("Planet" + planetId + "Loyalty");
					planet.forts = reader.ReadArray<int>("Planet" + planetId + "Forts");
					planet.tradeActOver = reader.Read<bool>("Planet" + planetId + "TradeActOver");
					planet.industryActOver = reader.Read<bool>("Planet" + planetId + "IndustryActOver");
					planet.discontentActOver = reader.Read<bool>("Planet" + planetId + "DiscontentActOver");
					planet.defenceActOver = reader.Read<bool>("Planet" + planetId + "DefenceActOver");
					if (reader.TagExists("Planet" + planetId + "Governor")){
						planet.governor = reader.Read<int>("Planet" + planetId + "Governor");
					}
					// Each planet is appended to the list of its saved owner, which was emptied
					// above. Only factions that were cleared start from an empty list.
					Informations.Instance.GetFaction(planet.faction).planets.Add(planetId); // 并将该行星存在对应势力的行星列表中
				}

				//舰队建置
				for (int c=1;c<=Informations.commanderNum;c++){
					//读取舰队信息
					int commander = reader.Read<int>("Fleet" + c+"Commander"); // 读取存档中第c号舰队的指挥官
					// A value of 0 marks a padding slot written by SaveGame after the last real
					// fleet. Only positive values create a Fleet.
					if (commander > 0){ // 如果信息不为空 那么是由第几号将领统领的一支舰队 需要将相关信息读取到舰队系统的数据中
						Fleet fleet = new Fleet();
						fleet.commander = commander;
						fleet.faction = reader.Read<int>("Fleet" + c+"Faction");
						fleet.lost = reader.Read<int>("Fleet" + c+"Lost");
						int[] flagShipData = reader.ReadArray<int>("Fleet" + c+"Flagship");
						fleet.units = new List<Unit>();
						// The flagship is added to units before the other ships, so it is always
						// first in the rebuilt list.
						if (flagShipData[0] > 0){ // 如果旗舰编号不为0 创建一个旗舰 并将相关信息读取到集合中
							Unit flagShip = new Unit(flagShipData[0],flagShipData[1],fleet,true);
							flagShip.power = flagShipData[2];
							flagShip.energy = flagShipData[3];
							fleet.units.Add(flagShip);
						}
						// Slots 1 to 9 match the Unit1 to Unit9 tags written by SaveGame. A slot
						// with type 0 is skipped, so the rebuilt list holds only real ships.
						for (int u=1;u<=9;u++){ // 逐个读取舰队还有别的战舰的信息 
							int[] unitData = reader.ReadArray<int>("Fleet" + c+"Unit"+u); // 战舰的信息
							if (unitData[0] > 0){ // 如果战舰编号不为0 创建一个同编制的战舰 并将相关信息读取到集合中
								Unit unit = new Unit(unitData[0],unitData[1],fleet,false);
								unit.power = unitData[2];
								unit.energy = unitData[3];
								fleet.units.Add(unit);
							}
						}
						int[] point = reader.ReadArray<int>("Fleet" + c+"Point");
						fleet.point = new Point(point[0],point[1]);
						fleet.status = reader.Read<int>("Fleet" + c+"Status");
						fleet.actOver = reader.Read<bool>("Fleet" + c+"ActOver");
						// moveBackPoint is not stored in the file, so every loaded fleet starts
						// with (-1, -1).
						fleet.moveBackPoint = new Point(-1,-1);
						// The fleet joins the fleet list of the faction stored with it. That list
						// was cleared above when the faction's Active tag was present.
						Informations.Instance.GetFaction(fleet.faction).fleets.Add(fleet); // 将该舰队存在对应势力的舰队列表中
						if (reader.TagExists("Fleet" + c+"DeadPoint")){
							int[] deadPoint = reader.ReadArray<int>("Fleet" + c+"DeadPoint");
							fleet.deadPoint = new Point(deadPoint[0],deadPoint[1]);
						}else{
							// Saves without a DeadPoint tag get (-1, -1), the same placeholder
							// used for moveBackPoint.
							fleet.deadPoint = new Point(-1,-1);
						}
					}
				}

				//游戏次要信息
				Informations.Instance.planetGold = reader.Read<int>("InfoPlanetGold");
				Informations.Instance.policyGold = reader.Read<int>("InfoPolicyGold");
				Informations.Instance.manageGold = reader.Read<int>("InfoManageGold");
				Informations.Instance.recruitGold = reader.Read<int>("InfoRecruitGold");
				Informations.Instance.diplomacyGold = reader.Read<int>("InfoDiplomacyGold");
				Informations.Instance.planetSupply = reader.Read<int>("InfoPlanetSupply");
				Informations.Instance.recruitSupply = reader.Read<int>("InfoRecruitSupply");
				Informations.Instance.upkeepSupply = reader.Read<int>("InfoUpkeepSupply");
				Informations.Instance.disbandSupply = reader.Read<int>("InfoDisbandSupply");
				Informations.Instance.diplomacySupply = reader.Read<int>("InfoDiplomacySupply");
				// eventGold and eventSupply are read together under the single InfoEventGold
				// check.
				if (reader.TagExists("InfoEventGold")){
					Informations.Instance.eventGold = reader.Read<int>("InfoEventGold");
					Informations.Instance.eventSupply = reader.Read<int>("InfoEventSupply");
				}

				Informations.Instance.RougeList = reader.ReadList<int>("InfoRougeList");
				Informations.Instance.spaceWarCount = reader.ReadArray<int>("InfoSpaceWarCount");
				Informations.Instance.planetWarCount = reader.ReadArray<int>("InfoPlanetWarCount");
				//teaching
				Informations.Instance.skipMeeting = reader.Read<bool>("InfoSkipMeeting");
				if (reader.TagExists("InfoSkipTeaching")){
					Informations.Instance.skipTeaching = reader.Read<bool>("InfoSkipTeaching");
				}
				if (reader.TagExists("InfoTowerHeavenTime")){
					Informations.Instance.towerHeavenTime = reader.Read<int>("InfoTowerHeavenTime");
				}
				if (reader.TagExists("InfoTeachStepTime")){
					Informations.Instance.teachStepTime = reader.Read<int>("InfoTeachStepTime");
				}
				if (reader.TagExists("InfoTeachStepSuccess")){
					Informations.Instance.teachStepSuccess = reader.Read<bool>("InfoTeachStepSuccess");
				}

				Informations.Instance.GetFaction(Controller.playFaction);
				Informations.Instance.strategyMissionCurrentCount = reader.Read<int>("InfoStrategyMissionCurrentCount");
				Informations.Instance.strategyMissionBeginMonth = reader.Read<int>("InfoStrategyMissionBeginMonth");
				int[] strategyMission = reader.ReadArray<int>("InfoStrategyMission");
				// A missionName of 0 is the "no mission" marker written by SaveGame. Otherwise a
				// Mission is rebuilt from the seven stored values in the same order they were
				// written.
				if (strategyMission[0] == 0){
					Informations.Instance.strategyMission = null;
				}else{
					Informations.Instance.strategyMission = new Mission();
					Informations.Instance.strategyMission.missionName = strategyMission[0];
					// type is not stored in the file. Every mission restored here gets type 1.
					Informations.Instance.strategyMission.type = 1;
					Informations.Instance.strategyMission.target = strategyMission[1];
					Informations.Instance.strategyMission.targetCount = strategyMission[2];
					Informations.Instance.strategyMission.targetCount2 = strategyMission[3];
					Informations.Instance.strategyMission.monthLimit = strategyMission[4];
					Informations.Instance.strategyMission.successCount = strategyMission[5];
					Informations.Instance.strategyMission.failCount = strategyMission[6];
				}
			}
		}

	}

}
