/*
 * Turns XML text assets from Unity's Resources folders into game data objects and passes them to
 * the Informations and LanguageCollect singletons. Every loader follows one pattern. It loads a
 * TextAsset, parses the trimmed text and takes the children of one named node under the root. It
 * then converts each child's attributes with Int32.Parse and stores the result, usually keyed by
 * its Index attribute. LoadSnr builds on this: it resets scenario state, creates factions and
 * fleets, links planets, vassals and relations, loads textures and rogues, then fills fleets with
 * units.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class DataLoader
{
	/// <summary>
	/// Backing field for Instance; it stays null until the first read of Instance creates the
	/// shared loader.
	/// </summary>
	static DataLoader _Instance;
	
	/// <summary>
	/// Creates the loader lazily on first read and returns that same object afterwards. The
	/// constructor is public, so calling new DataLoader() gives a separate object that Instance
	/// never returns.
	/// </summary>
	public static DataLoader Instance
	{
		get{
			if(_Instance == null)
			{
				_Instance = new DataLoader();
			}
			return _Instance;
		}
	}

	public DataLoader ()
	{
	}

    /// <summary>
    /// Reads every child of MenuName in languageData into a LanguageData holding EN, CN and TC
    /// text. Unlike the other loaders it keys entries by position, not by an Index attribute, so
    /// reordering the XML changes which key each text gets.
    /// </summary>
    public void LoadLanguageData()
    {
        XmlDocument xmlDoc = new XmlDocument();
        // Resources.Load gives null when no asset has this name or it is not a TextAsset, and the
        // .text access on the next line then throws; the same holds for every loader below.
        TextAsset languageXML = Resources.Load("languageData") as TextAsset;
        xmlDoc.LoadXml(languageXML.text.ToString().Trim());
        XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
        int count = 0;
        // The foreach casts each child node to XmlElement, so a comment or text node directly
        // under MenuName throws InvalidCastException; every loader here uses this cast.
        foreach (XmlElement element in msgItemList)
        {
            LanguageData data = new LanguageData();
            data.EN = element.GetAttribute("EN");
            data.CN = element.GetAttribute("CN");
            data.TC = element.GetAttribute("TC");
            // count++ passes the current position and then advances it: the first element gets key
            // 0, the third gets key 2.
            LanguageCollect.Instance.SetMenuName(count++, data);
        }
    }

	/// <summary>
	/// Builds one UnitWeapon per child of MenuName in unitWeaponData and stores it under its Index.
	/// Every attribute, Name included, is parsed as an integer. Text that Int32.Parse rejects
	/// throws and stops the load, and entries stored before that stay in place.
	/// </summary>
	public void LoadWeaponData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset weaponXML = Resources.Load("unitWeaponData") as TextAsset;
		xmlDoc.LoadXml(weaponXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			UnitWeapon weapon = new UnitWeapon();
			weapon.id = Int32.Parse(element.GetAttribute("Index"));
			weapon.name = Int32.Parse(element.GetAttribute("Name"));
			weapon.energy = Int32.Parse(element.GetAttribute("Energy"));
			weapon.rangeType = Int32.Parse(element.GetAttribute("RangeType"));
			weapon.range = Int32.Parse(element.GetAttribute("Range"));
			weapon.damage = Int32.Parse(element.GetAttribute("Damage"));
			weapon.damageType = Int32.Parse(element.GetAttribute("DamageType"));
			weapon.hit = Int32.Parse(element.GetAttribute("Hit"));
			weapon.target = Int32.Parse(element.GetAttribute("Target"));
			weapon.effectRange = Int32.Parse(element.GetAttribute("EffectRange"));
			weapon.effect = Int32.Parse(element.GetAttribute("Effect"));
			Informations.Instance.SetUnitWeapon(weapon.id, weapon);
		}
	}
	
	/// <summary>
	/// Follows the weapon loader's pattern for unitAbilityData, storing one UnitAbility per element
	/// under its Index.
	/// </summary>
	public void LoadAbilityData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset abilityXML = Resources.Load("unitAbilityData") as TextAsset;
		xmlDoc.LoadXml(abilityXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			UnitAbility ability = new UnitAbility();
			ability.id = Int32.Parse(element.GetAttribute("Index"));
			ability.name = Int32.Parse(element.GetAttribute("Name"));
			ability.info = Int32.Parse(element.GetAttribute("Info"));
			ability.energy = Int32.Parse(element.GetAttribute("Energy"));
			ability.rangeType = Int32.Parse(element.GetAttribute("RangeType"));
			ability.range = Int32.Parse(element.GetAttribute("Range"));
			ability.target = Int32.Parse(element.GetAttribute("Target"));
			ability.effectRange = Int32.Parse(element.GetAttribute("EffectRange"));
			// Only the exact value 1 makes the ability active; 0, 2 and -1 all give false.
			ability.isAct = (Int32.Parse(element.GetAttribute("IsAct")) == 1) ? true : false;
			Informations.Instance.SetUnitAbility(ability.id, ability);
		}
	}

	/// <summary>
	/// Reads unitEffectData into UnitEffect objects stored under their Index, turning three integer
	/// attributes into flags.
	/// </summary>
	public void LoadUnitEffectData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset effectXML = Resources.Load("unitEffectData") as TextAsset;
		xmlDoc.LoadXml(effectXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			UnitEffect effect = new UnitEffect();
			effect.id = Int32.Parse(element.GetAttribute("Index"));
			effect.name = Int32.Parse(element.GetAttribute("Name"));
			effect.info = Int32.Parse(element.GetAttribute("Info"));
			// These flags test > 0 rather than == 1, so any positive value such as 2 counts as
			// true, while 0 and negative values give false.
			effect.badEffect = (Int32.Parse(element.GetAttribute("BadEffect")) > 0) ? true : false;
			effect.showInBattle = (Int32.Parse(element.GetAttribute("ShowInBattle")) > 0) ? true : false;
			effect.showInFight = (Int32.Parse(element.GetAttribute("ShowInFight")) > 0) ? true : false;
			Informations.Instance.SetUnitEffect(effect.id, effect);
		}
	}

	/// <summary>
	/// Builds UnitTypeData from unitTypeData. Besides scalar stats, it fills two weapon slots and
	/// three ability slots in arrays that the UnitTypeData object must already hold at that size.
	/// </summary>
	public void LoadUnitTypeData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset typeXML = Resources.Load("unitTypeData") as TextAsset;
		xmlDoc.LoadXml(typeXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			UnitTypeData typeData = new UnitTypeData();
			typeData.id = Int32.Parse(element.GetAttribute("Index"));
			typeData.name = Int32.Parse(element.GetAttribute("Name"));
			typeData.type = Int32.Parse(element.GetAttribute("Type"));
			// The same > 0 rule as the effect flags applies: 3 gives true, while 0 or -2 give
			// false.
			typeData.organism = (Int32.Parse(element.GetAttribute("Organism")) > 0) ? true : false;
			typeData.team = (Int32.Parse(element.GetAttribute("Team")) > 0) ? true : false;
			typeData.cost = Int32.Parse(element.GetAttribute("Cost"));
			typeData.limit = Int32.Parse(element.GetAttribute("Limit"));
			typeData.power = Int32.Parse(element.GetAttribute("Power"));
			typeData.energy = Int32.Parse(element.GetAttribute("Energy"));
			typeData.agile = Int32.Parse(element.GetAttribute("Agile"));
			typeData.vision = Int32.Parse(element.GetAttribute("Vision"));
			typeData.move = Int32.Parse(element.GetAttribute("Move"));
			typeData.assault = Int32.Parse(element.GetAttribute("Assault"));
			typeData.bombardment = Int32.Parse(element.GetAttribute("Bombardment"));
			typeData.value = Int32.Parse(element.GetAttribute("Value"));
			typeData.buildGold = Int32.Parse(element.GetAttribute("BuildGold"));
			typeData.buildSupply = Int32.Parse(element.GetAttribute("BuildSupply"));
			typeData.maintenance = Int32.Parse(element.GetAttribute("Maintenance"));
			// disbandSupply is filled from the attribute named DiscardSupply, so the XML must
			// carry that name.
			typeData.disbandSupply = Int32.Parse(element.GetAttribute("DiscardSupply"));
			typeData.shield = Int32.Parse(element.GetAttribute("Shield"));
			// Each weapons row is one slot: column 0 holds the weapon id and column 1 the count.
			// For example, Weapon1 with Weapon1Count 2 puts that id and 2 into row 0.
			typeData.weapons[0, 0] = Int32.Parse(element.GetAttribute("Weapon1"));
			typeData.weapons[0, 1] = Int32.Parse(element.GetAttribute("Weapon1Count"));
			typeData.weapons[1, 0] = Int32.Parse(element.GetAttribute("Weapon2"));
			typeData.weapons[1, 1] = Int32.Parse(element.GetAttribute("Weapon2Count"));
			typeData.ablitys[0] = Int32.Parse(element.GetAttribute("Ablity1"));
			typeData.ablitys[1] = Int32.Parse(element.GetAttribute("Ablity2"));
			typeData.ablitys[2] = Int32.Parse(element.GetAttribute("Ablity3"));
			Informations.Instance.SetUnitTypeData(typeData.id, typeData);
		}
	}


	/// <summary>
	/// Reads commanderTalentData into CommanderTalent entries keyed by Index, each with integer
	/// name and info.
	/// </summary>
	public void LoadCommanderTalentData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset talentXML = Resources.Load("commanderTalentData") as TextAsset;
		xmlDoc.LoadXml(talentXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			CommanderTalent talent = new CommanderTalent();
			talent.id = Int32.Parse(element.GetAttribute("Index"));
			talent.name = Int32.Parse(element.GetAttribute("Name"));
			talent.info = Int32.Parse(element.GetAttribute("Info"));
			Informations.Instance.SetCommanderTalent(talent.id, talent);
		}
	}

	/// <summary>
	/// Reads commanderTacticsData the same way, adding the Speaking value to each CommanderTactics.
	/// </summary>
	public void LoadCommanderTacticsData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset tacticsXML = Resources.Load("commanderTacticsData") as TextAsset;
		xmlDoc.LoadXml(tacticsXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			CommanderTactics tactics = new CommanderTactics();
			tactics.id = Int32.Parse(element.GetAttribute("Index"));
			tactics.name = Int32.Parse(element.GetAttribute("Name"));
			tactics.info = Int32.Parse(element.GetAttribute("Info"));
			tactics.speaking = Int32.Parse(element.GetAttribute("Speaking"));
			Informations.Instance.SetCommanderTactics(tactics.id, tactics);
		}
	}

	/// <summary>
	/// Reads commanderSkillData into CommanderSkill entries keyed by Index.
	/// </summary>
	public void LoadCommanderSkillData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset skillXML = Resources.Load("commanderSkillData") as TextAsset;
		xmlDoc.LoadXml(skillXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			CommanderSkill skill = new CommanderSkill();
			skill.id = Int32.Parse(element.GetAttribute("Index"));
			skill.name = Int32.Parse(element.GetAttribute("Name"));
			skill.info = Int32.Parse(element.GetAttribute("Info"));
			Informations.Instance.SetCommanderSkill(skill.id, skill);
		}
	}

	/// <summary>
	/// Builds each Commander from commanderData, setting fixed starting progress and reading nine
	/// preferred unit slots.
	/// </summary>
	public void LoadCommanderData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset commanderXML = Resources.Load("commanderData") as TextAsset;
		xmlDoc.LoadXml(commanderXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			Commander com = new Commander();
			com.id = Int32.Parse(element.GetAttribute("Index"));
			com.name = Int32.Parse(element.GetAttribute("Name"));
			com.info = Int32.Parse(element.GetAttribute("Info"));
			com.species = Int32.Parse(element.GetAttribute("Species"));
			com.personality = Int32.Parse(element.GetAttribute("Personality"));
			com.needPrestige = Int32.Parse(element.GetAttribute("NeedPrestige"));
			com.military = Int32.Parse(element.GetAttribute("Military"));
			com.administer = Int32.Parse(element.GetAttribute("Administer"));
			com.talent = Int32.Parse(element.GetAttribute("Talent"));
			com.tactics = Int32.Parse(element.GetAttribute("Tactics"));
			com.levelUpType = Int32.Parse(element.GetAttribute("LevelUpType"));
			com.flagShip = Int32.Parse(element.GetAttribute("FlagUnit"));
			com.mostFaveourUnit = Int32.Parse(element.GetAttribute("Favour"));
			// Every commander starts at star 1 with 0 experience; neither value is read from the
			// file.
			com.star = 1;
			com.exp = 0;
			// Attributes Unit1 to Unit9 map to favourUnits indices 0 to 8, so favourUnits must
			// hold at least nine entries; Unit4, for example, lands at index 3.
			for(int i = 0; i < 9; i++)
			{
				int unitCont = i + 1;
				com.favourUnits[i] = Int32.Parse(element.GetAttribute("Unit" + unitCont));
			}
			Informations.Instance.SetCommander(com.id, com);
		}
	}

	/// <summary>
	/// Builds each Planet from planetData with map and mini-map coordinates, economy and defence
	/// values, and a fixed starting loyalty and governor.
	/// </summary>
	public void LoadPlanetData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset planetXML = Resources.Load("planetData") as TextAsset;
		xmlDoc.LoadXml(planetXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			Planet planet = new Planet();
			planet.id = Int32.Parse(element.GetAttribute("Index"));
			planet.name = Int32.Parse(element.GetAttribute("Name"));
			planet.planetType = Int32.Parse(element.GetAttribute("planetType"));
			planet.battleField = Int32.Parse(element.GetAttribute("BattleField"));
			planet.point = new Point(Int32.Parse(element.GetAttribute("PointX")), Int32.Parse(element.GetAttribute("PointY")));
			planet.trade = Int32.Parse(element.GetAttribute("Trade"));
			planet.tradeMax = Int32.Parse(element.GetAttribute("TradeMax"));
			planet.industry = Int32.Parse(element.GetAttribute("Industry"));
			planet.industryMax = Int32.Parse(element.GetAttribute("IndustryMax"));
			planet.defence = Int32.Parse(element.GetAttribute("Defence"));
			planet.defenceMax = Int32.Parse(element.GetAttribute("DefenceMax"));
			// Attribute names are matched exactly, case included, so the XML must use miniMapX and
			// minMapY as written here, just as it must use planetType above.
			planet.MiniMapPoint = new Point(Int32.Parse(element.GetAttribute("miniMapX")), Int32.Parse(element.GetAttribute("minMapY")));
			// Loyalty starts at 60 and governor at 0 for every planet, whatever the file holds.
			planet.loyalty = 60;
            planet.feature = Int32.Parse(element.GetAttribute("Feature"));
			planet.governor = 0;
			// forts counts how many leading fort slots are set to 1. For example, forts 2 sets
			// slots 0 and 1 and leaves the rest as created. A count larger than the forts array
			// throws IndexOutOfRangeException.
			int fortNum = Int32.Parse(element.GetAttribute("forts"));
			for(int i = 0; i < fortNum; i++)
			{
				planet.forts[i] = 1;
			}
			Informations.Instance.SetPlanet(planet.id, planet);
		}
	}
	
	/// <summary>
	/// Loads policy set num from PolicyData/PolicyData followed by the number, so num 3 reads
	/// PolicyData/PolicyData3. Each Policy is stored under both num and its Index.
	/// </summary>
	public void LoadPolicyData(int num)
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset planetXML = Resources.Load("PolicyData/PolicyData" + num) as TextAsset;
		xmlDoc.LoadXml(planetXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			Policy policy = new Policy();
			policy.id = Int32.Parse(element.GetAttribute("Index"));
			policy.name = Int32.Parse(element.GetAttribute("Name"));
			policy.info = Int32.Parse(element.GetAttribute("Info"));
			policy.icon = Int32.Parse(element.GetAttribute("Icon"));
			policy.needTime = Int32.Parse(element.GetAttribute("NeedTime"));
			policy.cost = Int32.Parse(element.GetAttribute("Cost"));
			policy.pos = new Point(Int32.Parse(element.GetAttribute("PosY")), Int32.Parse(element.GetAttribute("PosX")));
			policy.unitPaper = Int32.Parse(element.GetAttribute("UnitPaper"));
			Informations.Instance.SetPolicy(num, policy.id, policy);
		}
	}
	
	/// <summary>
	/// Rebuilds the state of scenario snr from three assets under the scenario folder: Factions,
	/// Rogues and Fleets. It resets scenario fields on Informations first and then reads factions.
	/// Next it derives vassals and relations from the stored factions. Units come last, because
	/// they are matched to fleets created while reading factions.
	/// </summary>
	public void LoadSnr(int snr)
	{
		string wp = "scenario" + snr + "/Factions";
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset factionXml = Resources.Load(wp) as TextAsset;
		xmlDoc.LoadXml(factionXml.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		//clear
		Informations.Instance.factionTable = null;
		Informations.Instance.commanderTable = null;
		Informations.Instance.planetTable = null;
		// The war counters get fresh zeroed arrays of 70 entries rather than being cleared in
		// place.
		Informations.Instance.spaceWarCount = new int[70];
		Informations.Instance.planetWarCount = new int[70];
		Informations.Instance.strategyMission = null;
		Informations.Instance.strategyMissionCurrentCount = 0;
		Informations.Instance.strategyMissionBeginMonth = 0;
		Informations.Instance.towerHeavenTime = 0;
		Informations.Instance.teachStepTime = 0;
		Informations.Instance.teachStepSuccess = false;
		
		// Collects every fleet created for any faction in this scenario, so the Fleets asset below
		// can find fleets by commander without walking each faction.
		List<Fleet> fleetList = new List<Fleet>();
		foreach(XmlElement element in msgItemList)
		{
			Faction faction = new Faction();
			faction.id = Int32.Parse(element.GetAttribute("Index"));
			faction.name = Int32.Parse(element.GetAttribute("Name"));
			faction.info = Int32.Parse(element.GetAttribute("Info"));
			faction.leaderTitle = Int32.Parse(element.GetAttribute("LeaderTitle"));
			faction.active = Int32.Parse(element.GetAttribute("Active"));
			faction.factionSide = Int32.Parse(element.GetAttribute("FactionSide"));
			faction.suzerain = Int32.Parse(element.GetAttribute("Suzerain"));
			faction.prestige = Int32.Parse(element.GetAttribute("Prestige"));
			faction.gold = Int32.Parse(element.GetAttribute("Gold"));
			faction.supply = Int32.Parse(element.GetAttribute("Supply"));
			faction.leader = Int32.Parse(element.GetAttribute("Leader"));
			faction.policyId = Int32.Parse(element.GetAttribute("Policy"));
			faction.flagShip = Int32.Parse(element.GetAttribute("FlagShip"));
			faction.colorStyle = Int32.Parse(element.GetAttribute("ColorStyle"));
			faction.startDialogue = Int32.Parse(element.GetAttribute("StartDialogue"));
			faction.battleFallDialogue = Int32.Parse(element.GetAttribute("BattleFallDialogue"));
			// Ally1 to Ally3, Enemy1 to Enemy4, Planet1 to Planet7 and BaseUnit1 to BaseUnit4 are
			// slots. A value of 0 or below marks an empty slot and is skipped, so Ally1 5, Ally2 0
			// and Ally3 7 add allies 5 and 7.
			for(int i = 1; i <= 3; i++)
			{
				int allyId = Int32.Parse(element.GetAttribute("Ally" + i));
				if(allyId > 0)
				{
					faction.allies.Add(allyId);
				}
			}
			for(int j = 1; j <= 4; j++)
			{
				int enemyId = Int32.Parse(element.GetAttribute("Enemy" + j));
				if(enemyId > 0)
				{
					faction.enemies.Add(enemyId);
				}
			}
			
			for(int z = 1; z <= 7; z++)
			{
				int pId = Int32.Parse(element.GetAttribute("Planet" + z));
				if(pId > 0)
				{
                    // Besides listing the planet on the faction, this writes the faction id onto
                    // the Planet that GetPlanet returns, so ownership is recorded on both sides.
                    Informations.Instance.GetPlanet(pId).faction = faction.id;
					faction.planets.Add(pId);
				}
			}
			for(int y = 1; y <= 4; y++)
			{
				int unitId = Int32.Parse(element.GetAttribute("BaseUnit" + y));
				if(unitId > 0)
				{
					faction.buildableUnits.Add(unitId);
				}
			}
			int baseFort = Int32.Parse(element.GetAttribute("BaseFort"));
			if(baseFort > 0)
			{
				faction.buildableForts.Add(baseFort);
			}
			// The status array always has 30 entries, but only the first Informations.policyNum
			// are filled. The rest stay null, and a policyNum above 30 throws.
			faction.policyStatus = new PolicyStatus[30];
			for(int policyCount = 0; policyCount < Informations.policyNum; policyCount++)
			{
				faction.policyStatus[policyCount] = new PolicyStatus();
			}
			Informations.Instance.SetFaction(faction.id, faction);
			int leader = Int32.Parse(element.GetAttribute("Leader"));
			// A leader fleet is created only for an active faction (Active exactly 1) with a
			// leader id above 0, placed at LeaderX, LeaderY.
			if(leader > 0 && faction.active == 1)
			{
				Fleet fleet = new Fleet(faction.id, leader, new Point(Int32.Parse(element.GetAttribute("LeaderX")), Int32.Parse(element.GetAttribute("LeaderY"))), false);
				faction.fleets.Add(fleet);
				fleetList.Add(fleet);
			}
			// Commander1 to Commander6 each create a fleet at their own X and Y attributes when
			// their id is above 0. Unlike the leader fleet, this step does not check Active.
			for(int j = 1; j <= 6; j++)
			{
				string str = "Commander" + j;
				int c = Int32.Parse(element.GetAttribute(str));
				if(c > 0)
				{
					Fleet fleet = new Fleet(faction.id, c, new Point(Int32.Parse(element.GetAttribute(str + "X")), Int32.Parse(element.GetAttribute(str + "Y"))), false);
					faction.fleets.Add(fleet);
					fleetList.Add(fleet);
				}
			}
			Informations.Instance.SetFaction(faction.id, faction);
		}
		// Runs after all factions are read, so suzerains and other factions can be looked up by
		// id. Ids run from 1 to factionNum - 1, and GetFaction must return a faction for each of
		// them.
		for(int i = 1; i < Informations.factionNum; i++)
		{
			Faction faction = Informations.Instance.GetFaction(i);
			if(faction.active == 1)
			{
				// An active faction with a suzerain id above 0 adds its own id to that suzerain's
				// vassals list.
				if(faction.suzerain > 0)
				{
					Informations.Instance.GetFaction(faction.suzerain).vassals.Add(i);
				}
				// Sets this faction's relation toward every other active faction through
				// InitRelation, overwriting an existing entry or adding a new one. With factions
				// 1, 2 and 3 active, faction 1 gets entries for 2 and 3 but not for itself.
				// Inactive factions get no entries.
				for(int j = 1; j < Informations.factionNum; j++)
				{
					if(j != i)
					{
						Faction f = Informations.Instance.GetFaction(j);
						if(f.active == 1)
						{
							int factionId = j;
							if(faction.relationTable.ContainsKey(factionId))
							{
								faction.relationTable[factionId] = faction.InitRelation(factionId);
							}
							else
							{
								int relation = faction.InitRelation(factionId);
								faction.relationTable.Add(factionId, relation);
							}
						}
					}
				}
			}
		}
		// Faction colour textures are loaded again on each scenario load.
		LoadFactionTextures();
		
		string dic = "scenario" + snr + "/Rogues";
		XmlDocument xmlDoc2 = new XmlDocument();
		TextAsset rougeList = Resources.Load(dic) as TextAsset;
		xmlDoc2.LoadXml(rougeList.text.ToString().Trim());
		// The Rogues asset keeps its entries under RogueName instead of MenuName.
		XmlNodeList msgItemList2 = xmlDoc2.DocumentElement.SelectSingleNode("RogueName").ChildNodes;	
		// Clearing first keeps rogues from an earlier scenario out of the list; each element then
		// adds its Rogue id in file order.
		Informations.Instance.RougeList.Clear();
		
		foreach(XmlElement element in msgItemList2)
		{
			Informations.Instance.RougeList.Add(Int32.Parse(element.GetAttribute("Rogue")));
		}

		string fleetPath = "scenario" + snr + "/Fleets";
		XmlDocument xmlDoc3 = new XmlDocument();
		TextAsset fleetsText = Resources.Load(fleetPath) as TextAsset;
		xmlDoc3.LoadXml(fleetsText.text.ToString().Trim());
		XmlNodeList msgItemList3 = xmlDoc3.DocumentElement.SelectSingleNode("FleetName").ChildNodes;	
		
		// Each Fleets element names a commander by Index and lists up to nine units, Unit1 to
		// Unit9. Every collected fleet with that commander gets a new Unit for each id above 0.
		foreach(XmlElement element in msgItemList3)
		{
			int cmIndex = Int32.Parse(element.GetAttribute("Index"));
			foreach(Fleet f in fleetList)
			{
				// A commander id with no matching fleet is ignored. If two fleets share a
				// commander, or the asset repeats an Index, units are added to each match every
				// time.
				if(f.commander == cmIndex)
				{
					for(int i = 1; i <= 9; i++)
					{
						int unitId = Int32.Parse(element.GetAttribute("Unit" + i));
						if (unitId > 0)
						{
							f.units.Add(new Unit(unitId, 0, f, false));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads dialogueData into Dialogue entries keyed by Index, each also storing its Speaker,
	/// Dialogue, Next and Type values.
	/// </summary>
	public void LoadDialogueData()
	{
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset dialogueXML = Resources.Load("dialogueData") as TextAsset;
		xmlDoc.LoadXml(dialogueXML.text.ToString().Trim());
		XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		foreach(XmlElement element in msgItemList)
		{
			Dialogue dialogue = new Dialogue();
			dialogue.id = Int32.Parse(element.GetAttribute("Index"));
			dialogue.speaker = Int32.Parse(element.GetAttribute("Speaker"));
			dialogue.dialogue = Int32.Parse(element.GetAttribute("Dialogue"));
			dialogue.nextId = Int32.Parse(element.GetAttribute("Next"));
			dialogue.type = Int32.Parse(element.GetAttribute("Type"));
			// roomData holds five ids: the room's faction at index 0 and four NPC slots at indices
			// 1 to 4.
			dialogue.roomData = new int[5];
			dialogue.roomData[0] = Int32.Parse(element.GetAttribute("RoomFaction"));
			dialogue.roomData[1] = Int32.Parse(element.GetAttribute("RoomNpc0"));
			dialogue.roomData[2] = Int32.Parse(element.GetAttribute("RoomNpc1"));
			dialogue.roomData[3] = Int32.Parse(element.GetAttribute("RoomNpc2"));
			dialogue.roomData[4] = Int32.Parse(element.GetAttribute("RoomNpc3"));
			Informations.Instance.SetDialogue(dialogue.id, dialogue);
		}
	}

	/// <summary>
	/// Loads FactionColor/factionColor0 through factionColor19 into indices 0 to 19 of
	/// Informations.factionTextures. A missing texture leaves null in its slot, and the array must
	/// hold at least 20 entries.
	/// </summary>
	public void LoadFactionTextures()
	{
		for(int i = 0; i <= 19; i++)
		{
			Informations.factionTextures[i] = Resources.Load("FactionColor/factionColor" + i) as Texture2D;
		}
	}

    /// <summary>
    /// Reads planetFeatureData into PlanetFeature entries keyed by Index.
    /// </summary>
    public void LoadPlanetFeatureData()
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset weaponXML = Resources.Load("planetFeatureData") as TextAsset;
        xmlDoc.LoadXml(weaponXML.text.ToString().Trim());
        XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
        foreach (XmlElement element in msgItemList)
        {
            PlanetFeature feature = new PlanetFeature();
            feature.id = Int32.Parse(element.GetAttribute("Index"));
            feature.name = Int32.Parse(element.GetAttribute("Name"));
            feature.info = Int32.Parse(element.GetAttribute("Info"));
            Informations.Instance.SetPlanetFeature(feature.id, feature);
        }
    }

    /// <summary>
    /// Reads collectionCommanderData into CollectionCommander entries keyed by Index, each with its
    /// Need value.
    /// </summary>
    public void LoadCollectionCommanderData()
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset weaponXML = Resources.Load("collectionCommanderData") as TextAsset;
        xmlDoc.LoadXml(weaponXML.text.ToString().Trim());
        XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
        foreach (XmlElement element in msgItemList)
        {
            CollectionCommander collection = new CollectionCommander();
            collection.id = Int32.Parse(element.GetAttribute("Index"));
            collection.name = Int32.Parse(element.GetAttribute("Name"));
            collection.need = Int32.Parse(element.GetAttribute("Need"));
            Informations.Instance.SetCollectionCommander(collection.id, collection);
        }
    }

    /// <summary>
    /// Reads collectionUnitData into CollectionUnit entries the same way.
    /// </summary>
    public void LoadCollectionUnitData()
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset weaponXML = Resources.Load("collectionUnitData") as TextAsset;
        xmlDoc.LoadXml(weaponXML.text.ToString().Trim());
        XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
        foreach (XmlElement element in msgItemList)
        {
            CollectionUnit collection = new CollectionUnit();
            collection.id = Int32.Parse(element.GetAttribute("Index"));
            collection.name = Int32.Parse(element.GetAttribute("Name"));
            collection.need = Int32.Parse(element.GetAttribute("Need"));
            Informations.Instance.SetCollectionUnit(collection.id, collection);
        }
    }

    /// <summary>
    /// Reads collectionEventData into CollectionEvent entries keyed by Index, adding Type and Info
    /// to the Need value.
    /// </summary>
    public void LoadCollectionEventData()
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset weaponXML = Resources.Load("collectionEventData") as TextAsset;
        xmlDoc.LoadXml(weaponXML.text.ToString().Trim());
        XmlNodeList msgItemList = xmlDoc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
        foreach (XmlElement element in msgItemList)
        {
            CollectionEvent collection = new CollectionEvent();
            collection.id = Int32.Parse(element.GetAttribute("Index"));
            collection.name = Int32.Parse(element.GetAttribute("Name"));
            collection.type = Int32.Parse(element.GetAttribute("Type"));
            collection.need = Int32.Parse(element.GetAttribute("Need"));
            collection.info = Int32.Parse(element.GetAttribute("Info"));
            Informations.Instance.SetCollectionEvent(collection.id, collection);
        }
    }
}
