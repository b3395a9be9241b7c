/*
 * Holds the game's shared state in one lazily created object. That state covers lookup tables for
 * unit types, weapons, abilities, effects, commanders and their talents, tactics and skills,
 * planets, policies, dialogue, planet features and collection entries, plus per-game counters,
 * mission progress and settings. Each table has a setter that allocates its array at a fixed
 * capacity on first use and a getter that bounds-checks the index. Most getters first ask
 * DataLoader for a load while their table is still null. Most tables take 1-based indices, while
 * factions, planet features and collection entries take 0-based ones. Out-of-range calls log a
 * message and store nothing or return null.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 
 * Note: This class is not designed to run before the game begin,
 * because it may become null in some situations
 * 
 * */
public class Informations {
    /// <summary>
    /// Capacities of the lookup tables below. A setter sizes its array from the matching value only
    /// when it first allocates it, but every setter and getter checks its index against the current
    /// value on each call.
    /// </summary>
    public static int unitTypeNum = 128;
    public static int unitWeaponNum = 23;
    public static int unitAbilityNum = 24;
    public static int unitEffectNum = 128;
    public static int commanderNum = 128;
    public static int commanderTalentNum = 128;
    public static int commanderTacticsNum = 128;
    public static int commanderSkillNum = 41;
    public static int planetNum = 70;
    public static int policyTreeNum = 16;
    public static int policyNum = 30;
    public static int factionNum = 32;
    public static int dialogueNum = 512;
    public static int planetFeatureNum = 22;

    /// <summary>
    /// Tuning values shared by the whole game. Being static, they belong to the class rather than
    /// the instance, so Reset leaves them as they are.
    /// </summary>
    public static int beginYear = 1020;
    public static int maxFort = 5;
    public static int costTrade = 500;
    public static int costIndustry = 500;
    public static int costdefence = 1000;
    public static int costLoyalty = 1000;
    public static int tacticsCost = 5000;//不定
    public static int tacticsCostAdd = 3000;
    public static int tacticsAutoAdd = 200;
    public static int battleTurnLimit = 30;
    public static int fleetMoveBase = 4;
    public static int winPrestige = 5;
    public static int failPrestige = 10;
    public static int AIAutoCommanderExp = 10;//不定
    public static int AIAutoUnitExp = 100;//不定

    public static int baseResouce = 300;
    public static int radarRange = 4;
    public static int leadRange = 4;
    public static int leadRecover = 5;
    public static int moveEnergy = 1;
    public static int baseMorale = 100;
    public static int sideHitMorale = 10;
    public static int backHitMorale = 20;
    public static int nuclearHitMorale = 20;
    public static int blackHoleHitMorale = 20;
    public static int StarKillerHitMorale = 20;
    public static int flagFallMorale = 50;
    public static int tradeExp = 5;
    public static int industyExp = 5;
    public static int loyaltyExp = 8;
    public static int defenseExp = 8;

    /**
     * Variety
     **/
    public UnitTypeData[] unitTypeTable = null;
    /// <summary>
    /// Each table stays null until its setter or a load fills it, and null is the condition the
    /// matching getter tests before asking DataLoader to load it.
    /// </summary>
    public UnitWeapon[] unitWeaponTable = null;
    public UnitAbility[] unitAbilityTable = null;
    public UnitEffect[] unitEffectTable = null;
    public CommanderTalent[] commanderTalentTable = null;
    public CommanderTactics[] commanderTacticsTable = null;
    public CommanderSkill[] commanderSkillTable = null;
    /// <summary>
    /// Two-dimensional table: the first index is the policy tree (policyTreeNum rows) and the
    /// second is the policy within it (policyNum columns), both stored 0-based.
    /// </summary>
    public Policy[,] PolicyTable = null;
    public Dialogue[] dialogueTable = null;
    public PlanetFeature[] planetFeatureTable = null;
    public CollectionCommander[] collectionCommanderTable = null;
    public CollectionUnit[] collectionUnitTable = null;
    public CollectionEvent[] collectionEventTable = null;

    /**
     * Data
     **/
    public static Texture2D[] factionTextures = new Texture2D[20];
    /// <summary>
    /// GetFaction reads this table directly with no on-demand load, so SetFaction must have
    /// allocated it before a valid index is requested.
    /// </summary>
    public Faction[] factionTable = null;
    public Commander[] commanderTable = null;
    public Planet[] planetTable = null;

    /**
     * Events
     **/
    public int planetGold = 0;
    /// <summary>
    /// Gold and supply counters per source. As instance fields they start again at zero when Reset
    /// is followed by the next Instance read.
    /// </summary>
    public int policyGold = 0;
    public int manageGold = 0;
    public int recruitGold = 0;
    public int diplomacyGold = 0;
    public int eventGold = 0;
    public int planetSupply = 0;
    public int recruitSupply = 0;
    public int upkeepSupply = 0;
    public int disbandSupply = 0;
    public int diplomacySupply = 0;
    public int eventSupply = 0;

    /// <summary>
    /// Backing field for Instance; it is null until the first access and again after Reset.
    /// </summary>
    private static Informations instance = null;
    public BattleReport battleReport = null;
    public bool skipTeaching = false;
    public bool skipMeeting = false;
    public Mission strategyMission = null;//当前任务
    public int strategyMissionCurrentCount = 0;//当前任务完成情况计数器
    public int strategyMissionBeginMonth = 0;//任务开始月份
    public int towerHeavenTime = 0;//天道榜记时
    public int teachStepTime = 0;//教学步骤计时器
    public bool teachStepSuccess = false;//教学步骤成功
    public bool isfightView = true;//战斗动画开关
    public bool isGridView = true;//距离格子开关
    public int videoResolutionX = 1920;//分辨率设置
    public int videoResolutionY = 1080;
    public bool isfullScreen = true;//全屏
    public float musicVolumn = 0.5f;//音乐
    public float soundVolumn = 1.0f;//音效

    public int actingFaction = -1;//当前决策势力，只有当类似叛出之时才会不为空
    public List<int> RougeList = new List<int>();//叛出势力列表

    public static int[] commandnerArrays = {
        2,3,4,5,8,
        9,11,12,14,15,
        17,18,20,21,23,
        24,26,27,29,30,
        32,33,35,36,38,
        39,41,42,44,45,
        47,48,49,50,51,
        52,53,54,55,56,
        57,58,59
    };
    public static int[] assassinArrays = {
        28,31,39,40,51
    };
    #region static

    /**
     * Collection
     **/
    public static int commanderCollectionCount = 61;
    public static int unitCollectionCount = 99;
    public static int eventCollectionCount = 48;


    /// <summary>
    /// Creates the object on the first read and returns that same object afterwards until Reset
    /// clears it.
    /// </summary>
    public static Informations Instance {
        get {
            if (instance == null)
                instance = new Informations();
            return instance;
        }
    }

    /// <summary>
    /// Discards all instance state: tables, counters, mission progress and settings. The next
    /// Instance read builds a fresh object with the field defaults, e.g. videoResolutionX back to
    /// 1920 and actingFaction back to -1.
    /// </summary>
    public static void Reset() {
        instance = null;
    }

    #endregion

    #region instance
    /// <summary>
    /// Sized with the literal 70, which equals planetNum; the length stays 70 even if planetNum is
    /// changed.
    /// </summary>
    public int[] spaceWarCount = new int[70];//70个位置，内含星球脸台属性
    public int[] planetWarCount = new int[70];
    #endregion

    /**
     * 国家
     **/
    #region 国家
    public void SetFaction(int index, Faction data) {
        if (null == factionTable) {
            factionTable = new Faction[factionNum];
        }
        if (index < factionNum && index >= 0) {
            factionTable[index] = data;
        }
        else {
            Debug.Log("尝试存入不存在的势力。");
        }
    }

    /// <summary>
    /// The range is checked before the table is touched, so an invalid index returns null even if
    /// the table was never allocated.
    /// </summary>
    public Faction GetFaction(int index) {
        if (index >= factionNum || index < 0) {
            Debug.Log("尝试读取不存在的势力。");
            return null;
        }
        return factionTable[index];
    }
    #endregion

    #region 兵种
    /// <summary>
    /// 1-based: index 1 to unitTypeNum maps to slot index minus 1, so 128 lands in slot 127, while
    /// 0, negatives and 129 are logged and dropped. A later call with the same index replaces the
    /// earlier entry.
    /// </summary>
    public void SetUnitTypeData(int index, UnitTypeData data) {
        if (null == unitTypeTable) {
            unitTypeTable = new UnitTypeData[unitTypeNum];
        }
        if (index <= unitTypeNum && index > 0) {
            unitTypeTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的兵种数据。");
        }
    }

    /// <summary>
    /// A null table triggers DataLoader before the range check, so even an invalid index can cause
    /// a load. After that the table is read directly, and a slot nobody filled returns null.
    /// </summary>
    public UnitTypeData GetUnitTypeData(int index) {
        if (null == unitTypeTable) {
            DataLoader.Instance.LoadUnitTypeData();
        }
        if (index > unitTypeNum || index <= 0) {
            Debug.Log("尝试读取不存在的兵种数据。");
            return null;
        }
        return unitTypeTable[index - 1];
    }
    #endregion
    #region 角色
    /// <summary>
    /// Same 1-based pattern as the unit type table, with commanderNum (128) slots.
    /// </summary>
    public void SetCommander(int index, Commander data) {
        if (null == commanderTable) {
            commanderTable = new Commander[commanderNum];
        }
        if (index <= commanderNum && index > 0) {
            commanderTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的指挥官数据。");
        }
    }

    /// <summary>
    /// Loads commander data when the table is null, then returns slot index minus 1 or null for an
    /// index outside 1 to 128.
    /// </summary>
    public Commander GetCommander(int index) {
        if (null == commanderTable) {
            DataLoader.Instance.LoadCommanderData();
        }
        if (index > commanderNum || index <= 0) {
            Debug.Log("尝试读取不存在的指挥官数据。");
            return null;
        }
        return commanderTable[index - 1];
    }
    #endregion

    #region 称号技


    /// <summary>
    /// Talents follow the 1-based pattern over commanderTalentNum slots.
    /// </summary>
    public void SetCommanderTalent(int index, CommanderTalent data) {
        if (null == commanderTalentTable) {
            commanderTalentTable = new CommanderTalent[commanderTalentNum];
        }
        if (index <= commanderTalentNum && index > 0) {
            commanderTalentTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的指挥官称号技数据。");
        }
    }

    public CommanderTalent GetCommanderTalent(int index) {
        if (null == commanderTalentTable) {
            DataLoader.Instance.LoadCommanderTalentData();
        }
        if (index > commanderTalentNum || index <= 0) {
            Debug.Log("尝试读取不存在的指挥官称号技数据。");
            return null;
        }
        return commanderTalentTable[index - 1];
    }
    #endregion

    #region 战术技
    /// <summary>
    /// Tactics follow the 1-based pattern over commanderTacticsNum slots.
    /// </summary>
    public void SetCommanderTactics(int index, CommanderTactics data) {
        if (null == commanderTacticsTable) {
            commanderTacticsTable = new CommanderTactics[commanderTacticsNum];
        }
        if (index <= commanderTacticsNum && index > 0) {
            commanderTacticsTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的指挥官战术技数据。");
        }
    }

    public CommanderTactics GetCommanderTactics(int index) {
        if (null == commanderTacticsTable) {
            DataLoader.Instance.LoadCommanderTacticsData();
        }
        if (index > commanderTacticsNum || index <= 0) {
            Debug.Log("尝试读取不存在的指挥官战术技数据。");
            return null;
        }
        return commanderTacticsTable[index - 1];
    }
    #endregion

    #region 指挥技
    /// <summary>
    /// commanderSkillNum is 41, so valid indices run from 1 to 41, and index 41 maps to slot 40.
    /// </summary>
    public void SetCommanderSkill(int index, CommanderSkill data) {
        if (null == commanderSkillTable) {
            commanderSkillTable = new CommanderSkill[commanderSkillNum];
        }
        if (index <= commanderSkillNum && index > 0) {
            commanderSkillTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的指挥官技能数据。");
        }
    }

    /// <summary>
    /// Loads skill data on a null table, then reads slot index minus 1; index 42 is rejected.
    /// </summary>
    public CommanderSkill GetCommanderSkill(int index) {
        if (null == commanderSkillTable) {
            DataLoader.Instance.LoadCommanderSkillData();
        }
        if (index > commanderSkillNum || index <= 0) {
            Debug.Log("尝试读取不存在的指挥官技能数据。");
            return null;
        }
        return commanderSkillTable[index - 1];
    }
    #endregion

    /// <summary>
    /// Index 1 to planetNum (70) maps to slots 0 to 69.
    /// </summary>
    public void SetPlanet(int index, Planet data) {
        if (null == planetTable) {
            planetTable = new Planet[planetNum];
        }
        if (index <= planetNum && index > 0) {
            planetTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的行星数据。");
        }
    }

    /// <summary>
    /// The out-of-range log appends the rejected index, e.g. GetPlanet(0) logs it with 0 and
    /// returns null.
    /// </summary>
    public Planet GetPlanet(int index) {
        if (null == planetTable) {
            DataLoader.Instance.LoadPlanetData();
        }
        if (index > planetNum || index <= 0) {
            Debug.Log("尝试读取不存在的行星数据:" + index);
            return null;
        }
        return planetTable[index - 1];
    }

    /// <summary>
    /// Both ids are 1-based and checked together, and if either is out of range nothing is stored.
    /// Tree 3 with policy 30 goes to PolicyTable[2, 29], while tree 17 is rejected because
    /// policyTreeNum is 16.
    /// </summary>
    public void SetPolicy(int factionPolicyid, int index, Policy data) {
        if (null == PolicyTable) {
            PolicyTable = new Policy[policyTreeNum, policyNum];
        }
        if (factionPolicyid <= policyTreeNum && factionPolicyid > 0 && index <= policyNum && index > 0) {
            PolicyTable[(factionPolicyid - 1), (index - 1)] = data;
        }
        else {
            Debug.Log("尝试存入不存在的国策数据。");
        }
    }

    /// <summary>
    /// When the table is null, this asks DataLoader to load every tree from 1 to policyTreeNum in
    /// order, not just the requested one. The range check runs only after that load.
    /// </summary>
    public Policy GetPolicy(int factionPolicyid, int index) {
        if (null == PolicyTable) {
            for (int tempi = 1; tempi <= policyTreeNum; tempi++) {
                DataLoader.Instance.LoadPolicyData(tempi);
            }
        }
        if (factionPolicyid > policyTreeNum || factionPolicyid <= 0 || index > policyNum || index <= 0) {
            Debug.Log("尝试读取不存在的国策数据:");
            return null;
        }
        return PolicyTable[(factionPolicyid - 1), (index - 1)];
    }

    #region 兵种能力
    /// <summary>
    /// Weapons have 23 slots, so indices run from 1 to 23.
    /// </summary>
    public void SetUnitWeapon(int index, UnitWeapon data) {
        if (null == unitWeaponTable) {
            unitWeaponTable = new UnitWeapon[unitWeaponNum];
        }
        if (index <= unitWeaponNum && index > 0) {
            unitWeaponTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的兵种能力数据。");
        }
    }

    public UnitWeapon GetUnitWeapon(int index) {
        if (null == unitWeaponTable) {
            DataLoader.Instance.LoadWeaponData();
        }
        if (index > unitWeaponNum || index <= 0) {
            Debug.Log("尝试读取不存在的兵种能力数据。");
            return null;
        }
        return unitWeaponTable[index - 1];
    }
    #endregion

    #region 兵种状态
    /// <summary>
    /// Abilities have 24 slots addressed 1 to 24.
    /// </summary>
    public void SetUnitAbility(int index, UnitAbility data) {
        if (null == unitAbilityTable) {
            unitAbilityTable = new UnitAbility[unitAbilityNum];
        }
        if (index <= unitAbilityNum && index > 0) {
            unitAbilityTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的兵种能力数据。");
        }
    }

    public UnitAbility GetUnitAbility(int index) {
        if (null == unitAbilityTable) {
            DataLoader.Instance.LoadAbilityData();
        }
        if (index > unitAbilityNum || index <= 0) {
            Debug.Log("尝试读取不存在的兵种能力数据。");
            return null;
        }
        return unitAbilityTable[index - 1];
    }

    /// <summary>
    /// Effects have unitEffectNum (128) slots addressed 1 to 128.
    /// </summary>
    public void SetUnitEffect(int index, UnitEffect data) {
        if (null == unitEffectTable) {
            unitEffectTable = new UnitEffect[unitEffectNum];
        }
        if (index <= unitEffectNum && index > 0) {
            unitEffectTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的单位状态数据。");
        }
    }

    public UnitEffect GetUnitEffect(int index) {
        if (null == unitEffectTable) {
            DataLoader.Instance.LoadUnitEffectData();
        }
        if (index > unitEffectNum || index <= 0) {
            Debug.Log("尝试读取不存在的单位状态数据。");
            return null;
        }
        return unitEffectTable[index - 1];
    }
    #endregion

    #region 剧情对话
    /// <summary>
    /// Dialogue has 512 slots addressed 1 to 512, with index 512 mapping to slot 511.
    /// </summary>
    public void SetDialogue(int index, Dialogue data) {
        if (null == dialogueTable) {
            dialogueTable = new Dialogue[dialogueNum];
        }
        if (index <= dialogueNum && index > 0) {
            dialogueTable[index - 1] = data;
        }
        else {
            Debug.Log("尝试存入不存在的剧情对话数据。");
        }
    }

    public Dialogue GetDialogue(int index) {
        if (null == dialogueTable) {
            DataLoader.Instance.LoadDialogueData();
        }
        if (index > dialogueNum || index <= 0) {
            Debug.Log("尝试读取不存在的剧情对话数据。");
            return null;
        }
        return dialogueTable[index - 1];
    }
    #endregion

    #region 行星特色技能
    /// <summary>
    /// Unlike the neighbouring tables, feature indices are 0-based: 0 to planetFeatureNum minus 1
    /// (21) map straight to slots, and 22 is rejected.
    /// </summary>
    public void SetPlanetFeature(int index, PlanetFeature data) {
        if (null == planetFeatureTable) {
            planetFeatureTable = new PlanetFeature[planetFeatureNum];
        }
        if (index >= 0 && index < planetFeatureNum) {
            planetFeatureTable[index] = data;
        }
        else {
            Debug.Log("尝试存入不存在的单位状态数据。");
        }
    }

    /// <summary>
    /// Loads on a null table, then reads slot index as given with no offset.
    /// </summary>
    public PlanetFeature GetPlanetFeature(int index) {
        if (null == planetFeatureTable) {
            DataLoader.Instance.LoadPlanetFeatureData();
        }
        if (index >= planetFeatureNum || index < 0) {
            Debug.Log("尝试读取不存在的单位状态数据。");
            return null;
        }
        return planetFeatureTable[index];
    }
    #endregion

    #region 角色图鉴

    /// <summary>
    /// 0-based: valid indices run from 0 to commanderCollectionCount minus 1 (60).
    /// </summary>
    public void SetCollectionCommander(int index, CollectionCommander data) {
        if (null == collectionCommanderTable) {
            collectionCommanderTable = new CollectionCommander[commanderCollectionCount];
        }
        if (index >= 0 && index < commanderCollectionCount) {
            collectionCommanderTable[index] = data;
        }
        else {
            Debug.Log("尝试存入不存在的角色图鉴数据。");
        }
    }

    public CollectionCommander GetCollectionCommander(int index) {
        if (null == collectionCommanderTable) {
            DataLoader.Instance.LoadCollectionCommanderData();
        }
        if (index >= commanderCollectionCount || index < 0) {
            Debug.Log("尝试读取不存在的角色图鉴数据。");
            return null;
        }
        return collectionCommanderTable[index];
    }
    #endregion

    #region 兵种图鉴

    /// <summary>
    /// 0-based: valid indices run from 0 to 98 for 99 unit entries.
    /// </summary>
    public void SetCollectionUnit(int index, CollectionUnit data) {
        if (null == collectionUnitTable) {
            collectionUnitTable = new CollectionUnit[unitCollectionCount];
        }
        if (index >= 0 && index < unitCollectionCount) {
            collectionUnitTable[index] = data;
        }
        else {
            Debug.Log("尝试存入不存在的角色图鉴数据。");
        }
    }

    public CollectionUnit GetCollectionUnit(int index) {
        if (null == collectionUnitTable) {
            DataLoader.Instance.LoadCollectionUnitData();
        }
        if (index >= unitCollectionCount || index < 0) {
            Debug.Log("尝试读取不存在的角色图鉴数据。");
            return null;
        }
        return collectionUnitTable[index];
    }
    #endregion
    #region 事件图鉴
    /// <summary>
    /// 0-based: valid indices run from 0 to 47 for 48 event entries.
    /// </summary>
    public void SetCollectionEvent(int index, CollectionEvent data) {
        if (null == collectionEventTable) {
            collectionEventTable = new CollectionEvent[eventCollectionCount];
        }
        if (index >= 0 && index < eventCollectionCount) {
            collectionEventTable[index] = data;
        }
        else {
            Debug.Log("尝试存入不存在的角色图鉴数据。");
        }
    }

    /// <summary>
    /// Loads the event collection when the table is null, then returns the slot at the given index
    /// or null outside 0 to 47.
    /// </summary>
    public CollectionEvent GetCollectionEvent(int index) {
        if (null == collectionEventTable) {
            DataLoader.Instance.LoadCollectionEventData();
        }
        if (index >= eventCollectionCount || index < 0) {
            Debug.Log("尝试读取不存在的角色图鉴数据。");
            return null;
        }
        return collectionEventTable[index];
    }
   #endregion
}
