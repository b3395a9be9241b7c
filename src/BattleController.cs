/*
 * Runs one turn-based fleet battle on an isometric tile grid as a state machine. Start snapshots
 * unit experience from the static fleet slots and starts InitBattleData. That coroutine picks a
 * map, waits for LoadMap to build the tiles dictionary, spawn lists, planet and forts and to map
 * the four static fleets onto player/enemy/aid roles, then builds the side order and enters
 * BattleInitState. CheckSide advances through sideTurn, counts rounds and ticks arrival counters,
 * and FleetEnter places arriving fleets through SettleUnit. Range, fog, tactical-point and morale
 * helpers all read and write the shared tiles dictionary and the per-side troop lists, so LoadMap
 * must have run before any of them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves between battle phases with ChangeState from the StateMachine base (BattleInitState,
/// BattlePlayerTurnBeginState, BattleOtherTurnBeginState, BattleEndingState); most public methods
/// here are helpers that those states and UI controllers reach through this component.
/// </summary>
public class BattleController : StateMachine
{
    #region 固定数据🔒
    /// <summary>
    /// Round counter: CheckSide adds one each time currentSide wraps past the end of sideTurn. It
    /// is compared with Informations.battleTurnLimit to end the battle, with 5 to stop arrival
    /// countdowns, and with 1 in FleetEnter, where every fleet still waiting is placed whatever
    /// side is current.
    /// </summary>
    [HideInInspector]
    public int turnCount;//回合数

    /// <summary>
    /// Assigned in LoadMap to whichever static fleet belongs to Controller.playFaction. It stays
    /// null when the player defends a planet that has no defending fleet, which is why AddTp,
    /// InLeadRange and PlayBackgroundMusic test it before use.
    /// </summary>
    [HideInInspector]
    public Fleet playerFleet;//玩家舰队

    /// <summary>
    /// Takes defenceFleet when the player attacks, so it is null for an undefended planet; LoadMap
    /// then uses the planet's faction for enemyFactionId.
    /// </summary>
    [HideInInspector]
    public Fleet enemyFleet;//敌人舰队

    /// <summary>
    /// The allied fleet the player does not control. When attackAidFleet or defenceAidFleet is the
    /// player's own, LoadMap swaps the roles and the static main fleet lands here, so this slot
    /// does not always hold a static aid fleet.
    /// </summary>
    [HideInInspector]
    public Fleet playerAidFleet;//玩家增援舰队

    /// <summary>
    /// Set only when the opposing coalition brings a second fleet; LoadMap sets it to null
    /// otherwise.
    /// </summary>
    [HideInInspector]
    public Fleet enemyAidFleet;//敌人增援舰队

    /// <summary>
    /// One Exp value per unit of attackFleet, index i matching attackFleet.units[i], captured when
    /// Start runs; the three lists below do the same for the attack aid, defence and defence aid
    /// fleets and stay empty when that fleet is null.
    /// </summary>
    [HideInInspector]
    public List<int> attackUnitExps = new List<int>();

    [HideInInspector]
    public List<int> attackAidUnitExps = new List<int>();

    [HideInInspector]
    public List<int> defenceUnitExps = new List<int>();

    [HideInInspector]
    public List<int> defenceAidUnitExps = new List<int>();

    /// <summary>
    /// True when attackFleet, or an existing attackAidFleet, belongs to Controller.playFaction.
    /// LoadMap, SetSideTurn, SetArrive and EndCheckAidFleet all branch on it to decide which static
    /// fleet feeds which side.
    /// </summary>
    [HideInInspector]
    public bool playerAttack = true;

    /// <summary>
    /// SettleUnit appends every non-fort troop of this side and nothing here removes entries, so
    /// the list keeps destroyed and retreated troops; every query filters on isDestory and
    /// isRetreat instead.
    /// </summary>
    [HideInInspector]
    public List<Troop> playerTroops = new List<Troop>();

    [HideInInspector]
    public List<Troop> enemyTroops = new List<Troop>();

    [HideInInspector]
    public List<Troop> playerAidTroops = new List<Troop>();

    [HideInInspector]
    public List<Troop> enemyAidTroops = new List<Troop>();

    /// <summary>
    /// Every troop whose unit Type is 5 lands here rather than in a side list, whatever side it was
    /// settled for; the side queries still include it by comparing troop.Side.
    /// </summary>
    [HideInInspector]
    public List<Troop> defenceForts = new List<Troop>();

    [HideInInspector]
    public Troop actTroop;//行动角色

    [HideInInspector]
    public UnitAbility actAbility;//使用的能力

    [HideInInspector]
    public Weapon actWeapon;//使用的武器

    /// <summary>
    /// (-1,-1) means nothing selected and is restored by InitBattleData. ShowPlayerMoveRange and
    /// ShowOtherTroopMoveRange dereference GetTile(selectPoint), which is null off the map, so they
    /// need a real selection; ShowWeaponRange also uses it as the aim point for area weapons.
    /// </summary>
    [HideInInspector]
    public Point selectPoint = new Point(-1, -1);//当前选择点

    /// <summary>
    /// Holds exactly one MapTile for each (x, y) with 0 ≤ x &lt; xMax and 0 ≤ y &lt; yMax after
    /// LoadMap; indexing it with an off-map point throws, so range helpers clip points first and
    /// other callers go through CheckPoint or GetTile.
    /// </summary>
    [HideInInspector]
    public Dictionary<Point, MapTile> tiles = new Dictionary<Point, MapTile>();//地图块儿表

    /// <summary>
    /// Filled only by CreateFog, one Fog per tile. LoadMap clears it together with the fog objects,
    /// so CreateFog has to run again after each LoadMap; calling it twice without that clear throws
    /// on the duplicate Dictionary key.
    /// </summary>
    private Dictionary<Point, Fog> fogs = new Dictionary<Point, Fog>();//迷雾表

    /// <summary>
    /// LoadMap destroys the children of all nine layer transforms declared here before building a
    /// new map, so each layer only ever holds objects of the current battle.
    /// </summary>
    public Transform mapRoof;//地图层

    public Transform planetRoof;//行星层

    public Transform playerArmyRoof;//玩家舰队层

    public Transform enemyArmyRoof;//敌人舰队层

    public Transform playerAidRoof;//玩家增援舰队层

    public Transform enemyAidRoof;//敌人增援舰队层

    public Transform fortressRoof;//要塞层

    public Transform effectRoof;//地图动画层

    public Transform fogRoof;//迷雾层

    /// <summary>
    /// Screen-edge width in pixels for mouse scrolling in MoveCamera: with the value 1, the mouse
    /// at x ≤ 1 scrolls left and at x ≥ Screen.width − 1 scrolls right.
    /// </summary>
    private int cameraBorder = 1;//移动视野边界距离

    /// <summary>
    /// World units per second; MoveCamera multiplies by Time.deltaTime, so at 60 frames per second
    /// each frame moves 3/60 = 0.05 units.
    /// </summary>
    private float cameraMoveSpeed = 3;//视野移动速度

    /// <summary>
    /// Parent of weapon and ability range markers; ClearActionRange empties it, and ShowWeaponRange
    /// and ShowAblityRange clear it before drawing.
    /// </summary>
    public Transform actionRegion;//行动范围

    /// <summary>
    /// Parent of move markers and also of the flagship lead markers from ShowLeadEffect, so
    /// ClearMoveRange removes both kinds at once.
    /// </summary>
    public Transform moveRegion;//移动范围

    /// <summary>
    /// Hidden in Awake and again at the start of InitBattleData, together with enemySelect.
    /// </summary>
    public Transform indicator;//角色行动指示器

    public Transform enemySelect;//角色选择指示器

    /// <summary>
    /// Public toggle; while true, Update calls MoveCamera every frame for edge and keyboard
    /// scrolling.
    /// </summary>
    public bool isCamControll;

    /// <summary>
    /// Loaded from Resources in Awake. The facing sheets below are indexed 0–3 by
    /// SetFaceSelectColor and ReplaceFaceSelectColor, so each must hold at least four sprites.
    /// </summary>
    [HideInInspector]
    public Sprite[] fogSprite;//迷雾贴图表

    [HideInInspector]
    public Sprite[] faceSelectBlue;//朝向选择蓝色贴图表

    [HideInInspector]
    public Sprite[] faceSelectWhite;//朝向选择白色贴图表

    /// <summary>
    /// Set by LoadMap from the number of comma fields in the first data row; yMax below is the
    /// number of data rows. Both bound CheckPoint and every range helper.
    /// </summary>
    [HideInInspector]
    public int xMax;//地图横长

    [HideInInspector]
    public int yMax;//地图纵长

    /// <summary>
    /// Receives the last tile, in row-then-column scan order, whose planet-layer value is
    /// non-negative. SettlePlanet uses it for planet battles and indexes the eight surrounding
    /// tiles, so that cell must sit at least one tile from every map edge.
    /// </summary>
    private Point planetPoint = new Point(-1, -1);//行星坐标

    /// <summary>
    /// Spawn lists read from the fleet layer: code 0 fills the defence list, 1 west, 2 north, 3
    /// east, 4 south and 5 the fortress list. LoadMap clears and refills them for each map.
    /// </summary>
    private List<Point> defenceBeginPos = new List<Point>();//守方出场位置

    private List<Point> fortressPos = new List<Point>();//要塞位置

    private List<Point> westBeginPos = new List<Point>();//西方出场位置

    private List<Point> northBeginPos = new List<Point>();//北方出场位置

    private List<Point> eastBeginPos = new List<Point>();//东方出场位置

    private List<Point> southBeginPos = new List<Point>();//南方出场位置

    /// <summary>
    /// LoadMap assigns one of the begin lists by reference, so two sides can share a list and edits
    /// would affect both; FleetEnter copies it before removing the points it uses.
    /// </summary>
    [HideInInspector]
    public List<Point> playerPos = new List<Point>();//玩家出场位置

    [HideInInspector]
    public List<Point> playerAidPos = new List<Point>();//玩家增援出场位置

    [HideInInspector]
    public List<Point> enemyPos = new List<Point>();//敌人出场位置

    [HideInInspector]
    public List<Point> enemyAidPos = new List<Point>();//敌人增援出场位置

    /// <summary>
    /// Inset subtracted from the camera bounds on both sides so the view stops this far short of
    /// the map extent; it is 0 unless assigned elsewhere.
    /// </summary>
    private float camDistanceX;//X方向镜头移动距离

    private float camDistanceY;//Y方向镜头移动距离

    /// <summary>
    /// Clamp range for the camera centre, computed in LoadMap from xMax and yMax. SetCam, MoveCam
    /// and MoveCamera all clamp to it. For a 20 by 20 map with no inset, x runs from 0.32 to 13.12
    /// and y from −3.2 to 3.2.
    /// </summary>
    private float cameraPosMinX;//X摄像机位置最小值

    private float cameraPosMaxX;//X摄像机位置最大值

    private float cameraPosMinY;//Y摄像机位置最小值

    private float cameraPosMaxY;//Y摄像机位置最大值

    /// <summary>
    /// Cap applied by AddTp through Mathf.Clamp; TPClear raises it by Informations.tacticsCostAdd
    /// each time that side's points are spent, so the cap grows over the battle.
    /// </summary>
    [HideInInspector]
    public int playerTPMax = 0;//玩家战术点数最大值

    [HideInInspector]
    public int enemyTPMax = 0;//敌人战术点数最大值

    [HideInInspector]
    public int playerAidTPMax = 0;//玩家增援战术点数最大值

    [HideInInspector]
    public int enemyAidTPMax = 0;//敌人增援舰队战术点数最大值

    /// <summary>
    /// Current tactical points; AddTp keeps each of the four counters within 0 and its matching
    /// maximum.
    /// </summary>
    [HideInInspector]
    public int playerTP = 0;//玩家战术点数

    [HideInInspector]
    public int enemyTP = 0;//敌人战术点数

    [HideInInspector]
    public int playerAidTP = 0;//玩家增援战术点数

    [HideInInspector]
    public int enemyAidTP = 0;//敌人增援战术点数

    /// <summary>
    /// Chosen by CheckAI from planet ownership and troop counts.
    /// </summary>
    public AIType enemyAI;

    public AIType playerAidAI;

    public AIType enemyAidAI;

    /// <summary>
    /// Order in which sides act within a round, rebuilt by SetSideTurn; currentSide indexes it and
    /// CheckSide walks it.
    /// </summary>
    public List<Sides> sideTurn = new List<Sides>();

    /// <summary>
    /// First child of the instantiated map prefab; ShowGrid switches its renderer on or off from
    /// Informations.isGridView.
    /// </summary>
    private SpriteRenderer mapGrid;

    /// <summary>
    /// Fixed anchored positions for sliding panels: centre and one 960-unit step to either side,
    /// plus the same three shifted by −270 for the up variants and +270 for the down variants.
    /// </summary>
    [HideInInspector]
    public Vector3 menuTransformCenter = new Vector3(0, 0, 0);

    [HideInInspector]
    public Vector3 menuTransformRight = new Vector3(960, 0, 0);

    [HideInInspector]
    public Vector3 menuTransformLeft = new Vector3(-960, 0, 0);

    [HideInInspector]
    public Vector3 upmenuTransformCenter = new Vector3(0, -270, 0);

    [HideInInspector]
    public Vector3 upmenuTransformRight = new Vector3(960, -270, 0);

    [HideInInspector]
    public Vector3 upmenuTransformLeft = new Vector3(-960, -270, 0);

    [HideInInspector]
    public Vector3 downmenuTransformCenter = new Vector3(0, 270, 0);

    [HideInInspector]
    public Vector3 downmenuTransformRight = new Vector3(960, 270, 0);

    [HideInInspector]
    public Vector3 downmenuTransformLeft = new Vector3(-960, 270, 0);

    public BattleUILangeuage UILanguage;//战斗列表语言

    public FadeIn fadeIn;

    public FadeOut fadeOut;

    public BattleLeftUpController leftUpCtrl;

    public BattleLeftUpCOMController leftUpCOMCtrl;

    public GameObject TurnEndBack;

    public Button turnEndButton;//回合结束

    public GameObject tipPanel;

    public Text tipText;

    public TroopActButtonController troopActCtrl;//部队动作按钮台

    public TileInfoController tileInfoCtrl;//块儿信息列表

    public TroopDataController troopDataCtrl;//部队信息列表

    public BattleOptionUI battleOptionCtrol;//战斗设置菜单

    public BattleCommanderInfoController commanderInfoCtrl;//指挥官信息列表

    public BattleEndController battleEndCtrl;//战斗结束信息列表

    public BattleMissionController missionCtrl;//胜利条件显示选择面板控制塔

    public TurnShowController turnShowCtrl;//回合通知图层控制塔

    public TacticsShow tacticsShow;//战术指令发动提示板控制塔

    public BattleName battleName;//战斗名

    public FightCheckController fightCheckCtrl;//战斗指示器

    public FightUIController fightUICtrl;//战斗界面列表

    public DialogueController dialogueCtrl;//对话列表

    public FightController fightCtrl;//战斗控制塔

    public GameObject UIMask;//点击遮罩

    /// <summary>
    /// Static, set before the scene loads. 0 means a battle in open space (battleType 0 or 1). Any
    /// other value selects a planet whose battleField gives the map id and whose forts spawn;
    /// BattleName also reads planetWarCount at index planetId − 1.
    /// </summary>
    [HideInInspector]
    public static int planetId = 0;//星球ID

    /// <summary>
    /// Must be non-null when the scene starts: Start, InitBattleData, LoadMap and SetSideTurn read
    /// it without testing. The other three static fleets are optional.
    /// </summary>
    [HideInInspector]
    public static Fleet attackFleet = null;//攻击方舰队

    /// <summary>
    /// May be null for a planet without a defending fleet; LoadMap and SetArrive then use the
    /// planet's position and faction in its place.
    /// </summary>
    [HideInInspector]
    public static Fleet defenceFleet = null;//防守方舰队

    [HideInInspector]
    public static Fleet attackAidFleet = null;//攻击方增援舰队

    [HideInInspector]
    public static Fleet defenceAidFleet = null;//防守方增援舰队

    /// <summary>
    /// Used only by BattleName, as index systemId − 1 into spaceWarCount and as the id for the name
    /// lookup in open-space battles.
    /// </summary>
    [HideInInspector]
    public static int systemId = 1;//星系ID

    /// <summary>
    /// Compared with 2 in SetSideTurn and SetArrive and with 3 in LoadMap, and copied into the
    /// battle report; other values take the default branches.
    /// </summary>
    [HideInInspector]
    public static int noPlanetFleetType = 0;//无行星活动地类型

    /// <summary>
    /// Index into sideTurn. InitBattleData sets it to −1 so that the first CheckSide call moves it
    /// to 0.
    /// </summary>
    public int currentSide;

    /// <summary>
    /// Side that LoadMap gave to the planet's forts: Enemy when the player attacks, otherwise
    /// Player or PlayerAid depending on whether the planet's faction is the player's.
    /// </summary>
    public Sides fortSide;

    /// <summary>
    /// Arrival counters: 0 means the fleet is present from the start, a positive value counts down
    /// by one per round in CheckArrive, and −1 means there is no such fleet. A counter is
    /// (int)Distance − 1, so an aid fleet at Distance 3 gets 2 and is ready after two round wraps.
    /// </summary>
    [HideInInspector]
    public int playerArrive = 0;

    [HideInInspector]
    public int playerAidArrive = 0;

    [HideInInspector]
    public int enemyArrive = 0;

    [HideInInspector]
    public int enemyAidArrive = 0;

    /// <summary>
    /// −1 until LoadMap runs; SetTroopSprite looks up the matching faction's colorStyle, so each
    /// side that gets troops needs a valid id here.
    /// </summary>
    public int playerFactionId = -1;

    public int enemyFactionId = -1;

    public int playerAidFactionId = -1;

    public int enemyAidFactionId = -1;

    /// <summary>
    /// True while this side's fleet is due to be placed. SetArrive and CheckArrive raise it when
    /// the counter reaches 0, and the second pass of FleetEnter clears it after placement. The
    /// player flags also require the fleet to exist; the enemy flags do not.
    /// </summary>
    [HideInInspector]
    public bool playerNeedArrange;//玩家是否需要落点

    [HideInInspector]
    public bool playerAidNeedArrange;//进场方是否需要落点

    [HideInInspector]
    public bool enemyNeedArrange;//敌人是否需要落点

    [HideInInspector]
    public bool enemyAidNeedArrange;//增援方是否需要落点

    /// <summary>
    /// Makes CheckSouthskyEvent fire at most once per battle across all four sides; reset in Start.
    /// </summary>
    bool southHero = false;
    #endregion

    /// <summary>
    /// Runs before Start: preloads the fog and facing-selector sprite sheets and hides both
    /// selection markers so nothing from a previous state shows while the map loads.
    /// </summary>
    private void Awake()
    {
        battleName.gameObject.SetActive(true);
        fogSprite = Resources.LoadAll<Sprite>("Map/mapFog");
        faceSelectBlue = Resources.LoadAll<Sprite>("Map/faceSelectBlue");
        faceSelectWhite = Resources.LoadAll<Sprite>("Map/faceSelectWhite");
        indicator.gameObject.SetActive(false);
        enemySelect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Camera scrolling is polled here every frame but runs only while isCamControll is set.
    /// </summary>
    private void Update()
    {
        if (isCamControll)
        {
            MoveCamera();
        }
    }

    /// <summary>
    /// Snapshots experience and starts setup; Start returns before the map exists, because
    /// InitBattleData is a coroutine that spans several frames.
    /// </summary>
    private void Start()
    {
        fadeIn.gameObject.SetActive(true);

        // Emptied first so that the snapshots hold only the fleets of this battle.
        attackUnitExps.Clear();
        defenceUnitExps.Clear();
        attackAidUnitExps.Clear();
        defenceAidUnitExps.Clear();

        southHero = false;

        // attackFleet is read directly here; the three optional fleets below are skipped when
        // null, leaving their lists empty.
        for (int i = 0; i < attackFleet.units.Count; i++)
        {
            attackUnitExps.Add(attackFleet.units[i].Exp);
        }

        if (defenceFleet != null)
        {
            for (int i = 0; i < defenceFleet.units.Count; i++)
            {
                defenceUnitExps.Add(defenceFleet.units[i].Exp);
            }
        }

        if (attackAidFleet != null)
        {
            for (int i = 0; i < attackAidFleet.units.Count; i++)
            {
                attackAidUnitExps.Add(attackAidFleet.units[i].Exp);
            }
        }

        if (defenceAidFleet != null)
        {
            for (int i = 0; i < defenceAidFleet.units.Count; i++)
            {
                defenceAidUnitExps.Add(defenceAidFleet.units[i].Exp);
            }
        }
        // Attaches the help hover text to the end-turn button before setup begins.
        turnEndButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4550));
        StartCoroutine(InitBattleData());
    }

    /// <summary>
    /// Coroutine: resets the selection, decides playerAttack and the map, waits for LoadMap, then
    /// builds the turn order and enters BattleInitState. SetSideTurn has to come after LoadMap,
    /// because SetArrive reads the playerFleet and playerAidFleet roles that LoadMap assigns.
    /// </summary>
    public IEnumerator InitBattleData()
    {
        if (indicator.gameObject.activeSelf)
        {
            indicator.gameObject.SetActive(false);
        }

        if (enemySelect.gameObject.activeSelf)
        {
            enemySelect.gameObject.SetActive(false);
        }

        selectPoint = new Point(-1, -1);

        int battleType = 0;
        int mapId = 1;
        bool noFog = false;

        // && binds tighter than ||, so this reads: attackFleet is the player's, or an aid fleet
        // exists and is the player's.
        if(attackFleet.faction == Controller.playFaction || attackAidFleet != null && attackAidFleet.faction == Controller.playFaction)
        {
            playerAttack = true;
        }
        else
        {
            playerAttack = false;
        }

        // Map choice: a planet battle (type 2) takes the planet's battleField; open space with any
        // aid fleet (type 1) rolls Random.Range(1, 9), an id from 1 to 8 since the integer maximum
        // is exclusive; a plain duel (type 0) rolls 1 to 4.
        if (planetId != 0)
        {
            battleType = 2;
            mapId = Informations.Instance.GetPlanet(planetId).battleField;
        }
        else if (attackAidFleet != null || defenceAidFleet != null)
        {
            battleType = 1;
            mapId = Random.Range(1, 9);
        }
        else
        {
            battleType = 0;
            mapId = Random.Range(1, 5);
        }
        // Yielding the nested IEnumerator makes Unity finish the whole of LoadMap before the lines
        // below run.
        yield return LoadMap(battleType, mapId, noFog);

        SetSideTurn();
        // −1 so that CheckSide's first increment lands on index 0 of the new sideTurn.
        currentSide = -1;

        yield return new WaitForSeconds(0.1f);
        ChangeState<BattleInitState>();
    }

    #region 加载地图
    /// <summary>
    /// Rebuilds the board for battleType 0, 1 or 2 (map name prefix S, L or P) and map number id.
    /// It reads three comma-separated layers (stone, fleet, planet), creates one MapTile per cell,
    /// maps the static fleets onto player/enemy/aid roles with a spawn list each, derives faction
    /// ids, and for planet battles places the planet and forts. The three text assets and the map
    /// prefab must exist under Resources for that type and id.
    /// </summary>
    public IEnumerator LoadMap(int battleType, int id, bool noFog)
    {
        //移除所有单位
        for (int i = mapRoof.childCount - 1; i >= 0; i--)
        {
            Destroy(mapRoof.GetChild(i).gameObject);
        }
        for (int i = planetRoof.childCount - 1; i >= 0; i--)
        {
            Destroy(planetRoof.GetChild(i).gameObject);
        }
        for (int i = playerArmyRoof.childCount - 1; i >= 0; i--)
        {
            Destroy(playerArmyRoof.GetChild(i).gameObject);
        }
        for (int i = playerAidRoof.childCount - 1; i >= 0; i--)
        {
            Destroy(playerAidRoof.GetChild(i).gameObject);
        }
        for (int i = enemyArmyRoof.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyArmyRoof.GetChild(i).gameObject);
        }
        for (int i = enemyAidRoof.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyAidRoof.GetChild(i).gameObject);
        }
        for (int i = fortressRoof.childCount - 1; i >= 0; i--)
        {
            Destroy(fortressRoof.GetChild(i).gameObject);
        }
        for (int i = fogRoof.childCount - 1; i >= 0; i--)
        {
            Destroy(fogRoof.GetChild(i).gameObject);
        }
        for (int i = effectRoof.childCount - 1; i >= 0; i--)
        {
            Destroy(effectRoof.GetChild(i).gameObject);
        }
        // Range markers live outside the nine layers, so they are cleared separately.
        ClearMoveRange();
        ClearActionRange();
        //获取地图数据
        string directory = "";
        string directory2 = "";
        string directory3 = "";
        string mapName = "";
        // Every lookup table and spawn list is emptied before parsing so no point from the
        // previous map survives.
        tiles.Clear();
        fogs.Clear();
        fortressPos.Clear();
        defenceBeginPos.Clear();
        westBeginPos.Clear();
        northBeginPos.Clear();
        eastBeginPos.Clear();
        southBeginPos.Clear();
        // Only 0, 1 and 2 set the paths; the three layer files differ only by suffix.
        switch (battleType)
        {
            case 0:
                directory = "Map/MapDatas/mapS" + id + "_stone";
                directory3 = "Map/MapDatas/mapS" + id + "_fleet";
                directory2 = "Map/MapDatas/mapS" + id + "_planet";
                mapName = "Prefabs/Battle/Maps/mapS" + id;
                break;
            case 1:
                directory = "Map/MapDatas/mapL" + id + "_stone";
                directory3 = "Map/MapDatas/mapL" + id + "_fleet";
                directory2 = "Map/MapDatas/mapL" + id + "_planet";
                mapName = "Prefabs/Battle/Maps/mapL" + id;
                break;
            case 2:
                directory = "Map/MapDatas/mapP" + id + "_stone";
                directory3 = "Map/MapDatas/mapP" + id + "_fleet";
                directory2 = "Map/MapDatas/mapP" + id + "_planet";
                mapName = "Prefabs/Battle/Maps/mapP" + id;
                break;
        }
        // mapText2 holds the fleet layer (directory3) and mapText3 the planet layer (directory2);
        // the numbering of the variables does not follow the suffix order.
        TextAsset mapText1 = Resources.Load<TextAsset>(directory);
        TextAsset mapText2 = Resources.Load<TextAsset>(directory3);
        TextAsset mapText3 = Resources.Load<TextAsset>(directory2);
        // Splitting on '\r' keeps each following '\n' at the start of a row, which int.Parse
        // accepts as leading whitespace. The last element (text after the final '\r') is treated
        // as blank and skipped. Example: "a\r\nb\r\nc\r\n" gives ["a", "\nb", "\nc", "\n"];
        // Reverse turns it into ["\nc", "\nb", "a", "\n"] and three rows are used, with the last
        // text line as y = 0.
        string[] line1 = mapText1.text.Split('\r');//读取所有行
        Reverse(line1);//将行列表倒序（方便显示，让(0,0)刚好处于左后）
        // Each layer file therefore needs a line break after its last row, or that row is dropped.
        string[][] stoneArrayData = new string[line1.Length - 1][];//初始化二维数组[纵长][横长]，数组中的空行无视
        for (int i = 0; i < line1.Length - 1; i++)
        {
            stoneArrayData[i] = line1[i].Split(',');//为[纵长]赋予值[横长]
        }
        // The first data row sets the width. Every row of all three layers needs at least xMax
        // fields and each layer at least yMax rows, or the tile loop below reads past an array.
        yMax = line1.Length - 1;//地图最大纵横
        xMax = stoneArrayData[0].Length;
        // These bounds follow PointToPostion, where tile (x, y) sits at world (0.32 + (x +
        // y)·0.32, (y − x)·0.16). The lowest tile, (xMax − 1, 0), is at −(xMax − 1)·0.16, and the
        // minimum sits one step further at −xMax·0.16; the other limits extend the same way.
        cameraPosMinX = 0.32f + camDistanceX;
        cameraPosMaxX = (float)(0.32 + (xMax + yMax) * 0.32) - camDistanceX;
        cameraPosMinY = (float)(xMax * -0.16) + camDistanceY;
        cameraPosMaxY = (float)(yMax * 0.16) - camDistanceY;

        string[] line2 = mapText2.text.Split('\r');//读取所有行
        Reverse(line2);//将行列表倒序（方便显示，让(0,0)刚好处于左后）
        string[][] armyArrayData = new string[line2.Length - 1][];//初始化二维数组[纵长][横长]，数组中的空行无视
        for (int i = 0; i < line2.Length - 1; i++)
        {
            armyArrayData[i] = line2[i].Split(',');//为[纵长]赋予值[横长]
        }

        string[] line3 = mapText3.text.Split('\r');//读取所有行
        Reverse(line3);//将行列表倒序（方便显示，让(0,0)刚好处于左后）
        string[][] planetArrayData = new string[line3.Length - 1][];//初始化二维数组[纵长][横长]，数组中的空行无视
        for (int i = 0; i < line3.Length - 1; i++)
        {
            planetArrayData[i] = line3[i].Split(',');//为[纵长]赋予值[横长]
        }
        yield return new WaitForSeconds(0.1f);
        GameObject map = Instantiate(Resources.Load(mapName)) as GameObject;
        map.transform.SetParent(mapRoof, false);
        // The grid renderer must be the first child of every map prefab.
        mapGrid = map.transform.GetChild(0).GetComponent<SpriteRenderer>();
        ShowGrid();
        for (int y = 0; y < yMax; y++)
        {
            for (int x = 0; x < xMax; x++)
            {
                Point point = new Point(x, y);
                MapTile tile = new MapTile()
                {
                    point = point,
                };
                // In every layer a negative cell means nothing there and any non-negative value
                // marks the cell; int.Parse throws on a non-numeric cell. Stone cells become reefs
                // with cover 0.1.
                if (int.Parse(stoneArrayData[y][x]) >= 0)
                {
                    tile.isReef = true;
                    tile.cover = 0.1f;
                }
                if (int.Parse(planetArrayData[y][x]) >= 0)
                {
                    planetPoint = point;
                }
                // Codes 0–5 choose a spawn list; any other non-negative code is ignored.
                if (int.Parse(armyArrayData[y][x]) >= 0)
                {
                    switch (int.Parse(armyArrayData[y][x]))
                    {
                        case 0:
                            defenceBeginPos.Add(point);
                            break;
                        case 1:
                            westBeginPos.Add(point);
                            break;
                        case 2:
                            northBeginPos.Add(point);
                            break;
                        case 3:
                            eastBeginPos.Add(point);
                            break;
                        case 4:
                            southBeginPos.Add(point);
                            break;
                        case 5:
                            fortressPos.Add(point);
                            break;
                    }
                }
                // InitBattleData passes false, so tiles start undiscovered until CheckFog or
                // ClearFog marks them.
                if (noFog)
                {
                    tile.discover = true;
                }
                tiles.Add(point, tile);
            }
        }

        #region 放置双方舰队
        // pos is the defender's position on the strategic map. Every other fleet's entry edge is
        // derived from the vector pos − fleet.point. With no defending fleet, planetId must name
        // the planet being attacked.
        Point pos = new Point(-1, -1);
        int defenceFactionId=0;
        if(defenceFleet != null)
        {
            pos = defenceFleet.point;
            defenceFactionId = defenceFleet.faction;
        }
        else
        {
            pos = Informations.Instance.GetPlanet(planetId).point;
            defenceFactionId = Informations.Instance.GetPlanet(planetId).faction;
        }
        // Player attacking: the defender always enters on the defence spawns. For a main attacker
        // any non-zero x wins: toDefence.x > 0 means the attacker lies at smaller x and enters
        // from the west, x < 0 from the east, and only x = 0 falls through to y (> 0 south,
        // otherwise north). For example, (0, −2) gives north.
        if (playerAttack)
        {
            enemyFleet = defenceFleet;
            enemyPos = defenceBeginPos;
            Point toDefence = pos - attackFleet.point;
            if (attackAidFleet == null)
            {
                playerFleet = attackFleet;
                playerAidFleet = null;
                if (toDefence.x > 0)
                {
                    playerPos = westBeginPos;
                }
                else if (toDefence.x < 0)
                {
                    playerPos = eastBeginPos;
                }
                else if (toDefence.y > 0)
                {
                    playerPos = southBeginPos;
                }
                else
                {
                    playerPos = northBeginPos;
                }
            }
            else
            {
                // Aid fleets use the dominant axis instead: the larger absolute component picks
                // the edge and ties go to x. For example, toAid (2, −3) gives |−3| > |2|, y ≤ 0,
                // so north.
                Point toAid = pos - attackAidFleet.point;
                // Whichever attacker is the player's becomes playerFleet. When the player owns
                // only the aid fleet, the roles swap, and each fleet keeps the direction rule of
                // its static slot: attackFleet uses the any-x rule and attackAidFleet the
                // dominant-axis rule.
                if (attackFleet.faction == Controller.playFaction)
                {
                    playerFleet = attackFleet;
                    playerAidFleet = attackAidFleet;
                    if (toDefence.x > 0)
                    {
                        playerPos = westBeginPos;
                    }
                    else if (toDefence.x < 0)
                    {
                        playerPos = eastBeginPos;
                    }
                    else if (toDefence.y > 0)
                    {
                        playerPos = southBeginPos;
                    }
                    else
                    {
                        playerPos = northBeginPos;
                    }
                    if (Mathf.Abs(toAid.x) >= Mathf.Abs(toAid.y))
                    {
                        if (toAid.x > 0)
                        {
                            playerAidPos = westBeginPos;
                        }
                        else
                        {
                            playerAidPos = eastBeginPos;
                        }
                    }
                    else
                    {
                        if (toAid.y > 0)
                        {
                            playerAidPos = southBeginPos;
                        }
                        else
                        {
                            playerAidPos = northBeginPos;
                        }
                    }
                }
                else
                {
                    playerFleet = attackAidFleet;
                    playerAidFleet = attackFleet;
                    if (toDefence.x > 0)
                    {
                        playerAidPos = westBeginPos;
                    }
                    else if (toDefence.x < 0)
                    {
                        playerAidPos = eastBeginPos;
                    }
                    else if (toDefence.y > 0)
                    {
                        playerAidPos = southBeginPos;
                    }
                    else
                    {
                        playerAidPos = northBeginPos;
                    }
                    if (Mathf.Abs(toAid.x) >= Mathf.Abs(toAid.y))
                    {
                        if (toAid.x > 0)
                        {
                            playerPos = westBeginPos;
                        }
                        else
                        {
                            playerPos = eastBeginPos;
                        }
                    }
                    else
                    {
                        if (toAid.y > 0)
                        {
                            playerPos = southBeginPos;
                        }
                        else
                        {
                            playerPos = northBeginPos;
                        }
                    }
                }
            }
            // A defending aid fleet always belongs to the enemy coalition here and uses the
            // dominant-axis rule.
            if (defenceAidFleet != null)
            {
                enemyAidFleet = defenceAidFleet;
                Point toDefenceAid = pos - defenceAidFleet.point;
                if (Mathf.Abs(toDefenceAid.x) >= Mathf.Abs(toDefenceAid.y))
                {
                    if (toDefenceAid.x > 0)
                    {
                        enemyAidPos = westBeginPos;
                    }
                    else
                    {
                        enemyAidPos = eastBeginPos;
                    }
                }
                else
                {
                    if (toDefenceAid.y > 0)
                    {
                        enemyAidPos = southBeginPos;
                    }
                    else
                    {
                        enemyAidPos = northBeginPos;
                    }
                }
            }
            else
            {
                enemyAidFleet = null;
            }
        }
        else
        {
            // Player defending: the defending side's main fleet (possibly null for a bare planet)
            // always uses the defence spawns.
            if (defenceAidFleet == null)
            {
                playerFleet = defenceFleet;
                playerAidFleet = null;
                playerPos = defenceBeginPos;
            }
            else
            {
                Point toDefenceAid = pos - defenceAidFleet.point;
                // defenceFactionId is the defender's faction, from the fleet or else from the
                // planet; a match means the static defenceFleet is the player's main fleet,
                // otherwise defenceAidFleet is.
                if (defenceFactionId == Controller.playFaction)
                {
                    playerFleet = defenceFleet;
                    playerAidFleet = defenceAidFleet;
                    playerPos = defenceBeginPos;
                    if (Mathf.Abs(toDefenceAid.x) >= Mathf.Abs(toDefenceAid.y))
                    {
                        if (toDefenceAid.x > 0)
                        {
                            playerAidPos = westBeginPos;
                        }
                        else
                        {
                            playerAidPos = eastBeginPos;
                        }
                    }
                    else
                    {
                        if (toDefenceAid.y > 0)
                        {
                            playerAidPos = southBeginPos;
                        }
                        else
                        {
                            playerAidPos = northBeginPos;
                        }
                    }
                }
                else
                {
                    playerAidFleet = defenceFleet;
                    playerFleet = defenceAidFleet;
                    playerAidPos = defenceBeginPos;
                    if (Mathf.Abs(toDefenceAid.x) >= Mathf.Abs(toDefenceAid.y))
                    {
                        if (toDefenceAid.x > 0)
                        {
                            playerPos = westBeginPos;
                        }
                        else
                        {
                            playerPos = eastBeginPos;
                        }
                    }
                    else
                    {
                        if (toDefenceAid.y > 0)
                        {
                            playerPos = southBeginPos;
                        }
                        else
                        {
                            playerPos = northBeginPos;
                        }
                    }
                }
            }
            // The attacker is the enemy here and uses the any-x rule against the defender's
            // position.
            Point toAttack = pos - attackFleet.point;
            enemyFleet = attackFleet;
            if (toAttack.x > 0)
            {
                enemyPos = westBeginPos;
            }
            else if (toAttack.x < 0)
            {
                enemyPos = eastBeginPos;
            }
            else if (toAttack.y > 0)
            {
                enemyPos = southBeginPos;
            }
            else
            {
                enemyPos = northBeginPos;
            }
            if (attackAidFleet != null)
            {
                enemyAidFleet = attackAidFleet;
                Point toAttackAid = pos - attackAidFleet.point;
                if (Mathf.Abs(toAttackAid.x) >= Mathf.Abs(toAttackAid.y))
                {
                    if (toAttackAid.x > 0)
                    {
                        enemyAidPos = westBeginPos;
                    }
                    else
                    {
                        enemyAidPos = eastBeginPos;
                    }
                }
                else
                {
                    if (toAttackAid.y > 0)
                    {
                        enemyAidPos = southBeginPos;
                    }
                    else
                    {
                        enemyAidPos = northBeginPos;
                    }
                }
            }
            else
            {
                enemyAidFleet = null;
            }
        }
        // When a role has no fleet, the faction falls back to the defender's faction, the owner of
        // a bare planet. playerAidFactionId takes that fallback only when noPlanetFleetType is 3
        // and is −1 otherwise.
        if (playerFleet != null)
        {
            playerFactionId = playerFleet.faction;
        }
        else
        {
            playerFactionId = defenceFactionId;
        }
        if (enemyFleet != null)
        {
            enemyFactionId = enemyFleet.faction;
        }
        else
        {
            enemyFactionId = defenceFactionId;
        }
        if (playerAidFleet != null)
        {
            playerAidFactionId = playerAidFleet.faction;
        }
        else if (noPlanetFleetType == 3)
        {
            playerAidFactionId = defenceFactionId;
        }
        else
        {
            playerAidFactionId = -1;
        }
        if (enemyAidFleet != null)
        {
            enemyAidFactionId = enemyAidFleet.faction;
        }
        else
        {
            enemyAidFactionId = -1;
        }
        #endregion

        yield return new WaitForSeconds(0.1f);
        // Planet battles only. The planet's forts array is read at indices 0–4, and each positive
        // entry spawns one fort unit built from that value, owned by a new Fleet of the defender's
        // faction.
        if (battleType == 2)
        {
            SettlePlanet(planetPoint);
            int[] forts = Informations.Instance.GetPlanet(planetId).forts;
            bool haveFort = false;
            for (int i = 0; i < 5; i++)
            {
                if (forts[i] > 0)
                {
                    haveFort = true;
                    break;
                }
            }
            if (haveFort)
            {
                Fleet fleet = new Fleet(defenceFactionId);
                if (playerAttack)
                {
                    fortSide = Sides.Enemy;
                    for (int i = 0; i < 5; i++)
                    {
                        if (forts[i] > 0)
                        {
                            Unit unit = new Unit(forts[i], 0, fleet, false);
                            // Fort positions are drawn at random without replacement, so the map
                            // needs at least as many fortress cells as positive fort entries; with
                            // an empty list, Random.Range(0, 0) returns 0 and the index throws.
                            Point pos2 = fortressPos[Random.Range(0, fortressPos.Count)];
                            fortressPos.Remove(pos2);
                            Troop fortUnit = SettleUnit(unit, pos2, Directions.East, Sides.Enemy, false);
                            tiles[pos2].troop = fortUnit;
                        }
                    }
                }
                else
                {
                    if (defenceFactionId == Controller.playFaction)
                    {
                        fortSide = Sides.Player;
                    }
                    else
                    {
                        fortSide = Sides.PlayerAid;
                    }
                    for (int i = 0; i < 5; i++)
                    {
                        if (forts[i] > 0)
                        {
                            Unit unit = new Unit(forts[i], 0, fleet, false);
                            Point pos2 = fortressPos[Random.Range(0, fortressPos.Count)];
                            fortressPos.Remove(pos2);
                            Troop fortUnit = SettleUnit(unit, pos2, Directions.East, fortSide, false);
                            tiles[pos2].troop = fortUnit;
                        }
                    }
                }
            }
        }
        // Yields one more frame; LoadMap ends here.
        yield return 0;
    }
    #endregion

    #region 放置单位及行星
    /// <summary>
    /// Spawns a Troop for unit on side, files it into the side list and layer (Type 5 units go to
    /// fortressRoof and defenceForts whatever the side), moves it to a free tile near point, faces
    /// it dir, and when look is true centres the camera and plays the birth effect. Returns the
    /// troop after setting tiles[point].troop.
    /// </summary>
    public Troop SettleUnit(Unit unit, Point point, Directions dir, Sides side, bool look)
    {
        GameObject unitObj = Instantiate(Resources.Load("Prefabs/Battle/Troop")) as GameObject;
        Troop troop = unitObj.GetComponent<Troop>();
        troop.SetTroop(unit, side);
        if(unit.Type == 5)
        {
            unitObj.transform.SetParent(fortressRoof, false);
            defenceForts.Add(troop);
        }
        else
        {
            switch (side)
            {
                case Sides.Player:
                    unitObj.transform.SetParent(playerArmyRoof, false);
                    playerTroops.Add(troop);
                    break;
                case Sides.Enemy:
                    unitObj.transform.SetParent(enemyArmyRoof, false);
                    enemyTroops.Add(troop);
                    break;
                case Sides.PlayerAid:
                    unitObj.transform.SetParent(playerAidRoof, false);
                    playerAidTroops.Add(troop);
                    break;
                case Sides.EnemyAid:
                    unitObj.transform.SetParent(enemyAidRoof, false);
                    enemyAidTroops.Add(troop);
                    break;
            }
        }
        // On an occupied tile the search grows the radius one step at a time. GetCircle returns
        // the full diamond without its centre, so inner tiles are re-tested, and the first free
        // tile in GetCircle order wins. Only units with ability id 4 may land on reefs. For (5,5)
        // at radius 1 the order is (4,5), (5,4), (5,6), (6,5). The loop has no radius limit, so
        // the map must contain a qualifying tile.
        if (tiles[point].troop != null)
        {
            bool find = false;
            int length = 0;
            while (!find)
            {
                length++;
                foreach (Point p in GetCircle(point, length, false))
                {
                    if (tiles[p].troop == null)
                    {
                        if (unit.AblityIds.Contains(4))
                        {
                            point = p;
                            find = true;
                            break;
                        }
                        else
                        {
                            if (!tiles[p].isReef)
                            {
                                point = p;
                                find = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Position and facing must be set before SetTroopSprite, which picks the sprite from
        // troop.dir and troop.Side.
        troop.point = point;
        troop.dir = dir;
        SetTroopSprite(troop);
        unitObj.transform.localPosition = PointToPostion(point);

        if (look)
        {
            SetCam(point);
            troop.BornShow();
        }

        troop.ShowLevel();
        tiles[point].troop = troop;
        troop.SortingOrder();
        troop.faceSelect.SetActive(false);
        return troop;
    }

    /// <summary>
    /// Loads the unit's colour sheet and selects the frame for its faction colour and facing. Mold
    /// is padded to three digits: 7 becomes mapUnit007Color, 42 mapUnit042Color, 123
    /// mapUnit123Color. Each colorStyle owns four consecutive frames, one per direction, so
    /// colorStyle 3 facing 2 uses frame 14. An index above 79 falls back to frame 0, so a sheet
    /// covers at most 20 styles.
    /// </summary>
    public void SetTroopSprite(Troop troop)
    {
        string spriteName = "MapUnits/mapUnit";
        if (troop.unit.Mold < 10)
        {
            spriteName += "00" + troop.unit.Mold;
        }
        else if(troop.unit.Mold < 100)
        {
            spriteName += "0" + troop.unit.Mold;
        }
        else
        {
            spriteName += troop.unit.Mold;
        }
        spriteName += "Color";
        Sprite[] sprites = Resources.LoadAll<Sprite>(spriteName);
        switch (troop.Side)
        {
            case Sides.Player:
                int s1 = Informations.Instance.GetFaction(playerFactionId).colorStyle * 4 + (int)troop.dir;
                if(s1 > 79)
                {
                    s1 = 0;
                }
                troop.sr.sprite = sprites[s1];
                break;
            case Sides.Enemy:
                int s2 = Informations.Instance.GetFaction(enemyFactionId).colorStyle * 4 + (int)troop.dir;
                if(s2 > 79)
                {
                    s2 = 0;
                }
                troop.sr.sprite = sprites[s2];
                break;
            case Sides.PlayerAid:
                int s3 = Informations.Instance.GetFaction(playerAidFactionId).colorStyle * 4 + (int)troop.dir;
                if(s3 > 79)
                {
                    s3 = 0;
                }
                troop.sr.sprite = sprites[s3];
                break;
            case Sides.EnemyAid:
                int s4 = Informations.Instance.GetFaction(enemyAidFactionId).colorStyle * 4 + (int)troop.dir;
                if(s4 > 79)
                {
                    s4 = 0;
                }
                troop.sr.sprite = sprites[s4];
                break;
        }
        troop.flagUnit.SetActive(troop.unit.flagShip);
        troop.SortingOrder();
        // A diving troop stays visible to its own coalition, with diveShow set and diveTime
        // restarted, but hides its sprite and canvas on the enemy sides.
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            if(troop.Side == Sides.Player || troop.Side == Sides.PlayerAid)
            {
                troop.sr.enabled = true;
                troop.canvas.enabled = true;
                troop.diveShow = true;
                troop.diveTime = 0;
            }
            else
            {
                troop.sr.enabled = false;
                troop.canvas.enabled = false;
            }
        }
    }

    /// <summary>
    /// The camera jumps to the troop and the vanish animation is started without waiting for it, so
    /// the caller continues at once.
    /// </summary>
    public void DisapearTroop(Troop troop)
    {
        //播放消失动画
        SetCam(troop.point);
        StartCoroutine(troop.DisapearShow());
    }

    /// <summary>
    /// Spawns the planet sprite chosen by planetType and the owning faction's colorStyle
    /// (planetType 2 with style 5 loads planetSprite2F5). It then marks the orbit: the 3×3 block
    /// around point minus the (x−1, y−1) and (x+1, y+1) corners, seven tiles including the centre,
    /// each with orbit set and 0.05 power and energy recovery.
    /// </summary>
    public void SettlePlanet(Point point)
    {
        Planet planet = Informations.Instance.GetPlanet(planetId);
        int styleCount = Informations.Instance.GetFaction(planet.faction).colorStyle;
        GameObject planetObj = Instantiate(Resources.Load("Prefabs/Battle/PlanetSprite/planetSprite" + planet.planetType + "F" + styleCount)) as GameObject;

        planetObj.transform.SetParent(planetRoof, false);
        planetObj.transform.localPosition = PointToPostion(point);
        int x1 = point.x - 1, x2 = point.x + 1, y1 = point.y - 1, y2 = point.y + 1;
        for (int x = x1; x <= x2; x++)
        {
            for (int y = y1; y <= y2; y++)
            {
                if (x == x1 && y == y1)
                {
                    continue;
                }
                else if (x == x2 && y == y2)
                {
                    continue;
                }
                Point orbitPoint = new Point(x, y);
                tiles[orbitPoint].orbit = true;
                tiles[orbitPoint].powerRecover = 0.05f;
                tiles[orbitPoint].energyRecover = 0.05f;
            }
        }
    }
    #endregion

    #region 迷雾
    /// <summary>
    /// One fog object per tile, positioned like the tile and named after its coordinates (tile
    /// (3,7) becomes "x3y7"); must follow LoadMap, which clears the fog dictionary.
    /// </summary>
    public void CreateFog()
    {
        for (int x = 0; x < xMax; x++)
        {
            for (int y = 0; y < yMax; y++)
            {
                GameObject fogObj = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/fog")) as GameObject;
                fogObj.transform.SetParent(fogRoof, false);
                Fog fog = fogObj.GetComponent<Fog>();
                fog.point = new Point(x, y);
                fogObj.transform.localPosition = PointToPostion(fog.point);
                fogObj.name = "x" + fog.point.x + "y" + fog.point.y;
                fogs.Add(fog.point, fog);
            }
        }
    }

    /// <summary>
    /// Reveals every tile inside the Vision diamond of each live troop on the player coalition
    /// (Player, PlayerAid and their forts). Discovery is only ever set here, never unset, so
    /// explored tiles stay open. It then refreshes every fog sprite and lets each enemy troop
    /// recheck its visibility. Vision 2 reveals 13 tiles around an unclipped troop.
    /// </summary>
    public void CheckFog()
    {
        foreach(Troop troop in GetFriendSide(Sides.Player))
        {
            int vision = troop.Vision;
            foreach(Point point in GetCircle(troop.point, vision, true))
            {
                GetTile(point).discover = true;
            }
        }
        foreach(Fog fog in fogs.Values)
        {
            fog.CheckSprite();
        }
        foreach (Troop troop in GetEnemySide(Sides.Player))
        {
            troop.CheckEnemyVisible(false);
        }
    }

    /// <summary>
    /// Reveals the whole map, then runs CheckFog so fog sprites and enemy visibility match the new
    /// flags.
    /// </summary>
    public void ClearFog()
    {
        foreach (MapTile tile in tiles.Values)
        {
            tile.discover = true;
        }
        CheckFog();
    }
    #endregion

    #region 坐标转换
    /// <summary>
    /// Inverse of PointToPostion by truncation: a tile centre gives x/0.64 + y/0.32 = y_tile + 0.5
    /// and x/0.64 − y/0.32 = x_tile + 0.5, so any point within half a tile truncates onto that
    /// tile. Tile (3,5) sits at (2.88, 0.32): 4.5 + 1 = 5.5 gives y 5 and 4.5 − 1 = 3.5 gives x 3.
    /// The int cast truncates toward zero, so small negative sums also give 0.
    /// </summary>
    public static Point PostionToPoint(Vector3 postion)
    {
        int y = (int)(postion.x / 0.64 + postion.y / 0.32);
        int x = (int)(postion.x / 0.64 - postion.y / 0.32);
        return new Point(x, y);
    }

    /// <summary>
    /// Isometric layout: each +1 in x moves 0.32 right and 0.16 down, each +1 in y moves 0.32 right
    /// and 0.16 up, and tile (0,0) sits at (0.32, 0).
    /// </summary>
    public static Vector3 PointToPostion(Point point)
    {
        float x = (float)(0.32 + (point.x + point.y) * 0.32);
        float y = (float)((point.y - point.x) * 0.16);
        float z = 0f;
        return new Vector3(x, y, z);
    }
    #endregion

    /// <summary>
    /// Reverses every element except the last, because right starts at Length − 2; this matches the
    /// map loader, which treats the final element after the last '\r' as blank. Arrays of length 0,
    /// 1 or 2 are left unchanged.
    /// </summary>
    public void Reverse(string[] arr)
    {
        int left = 0;
        int right = arr.Length - 2;
        while (left < right)
        {
            string temp = arr[right];
            arr[right] = arr[left];
            arr[left] = temp;
            left++;
            right--;
        }
    }

    #region 镜头
    /// <summary>
    /// Clamps the tile's world position to the camera bounds from LoadMap and snaps the camera
    /// there, keeping the camera's z.
    /// </summary>
    public void SetCam(Point point)
    {
        Vector3 pos = PointToPostion(point);
        if (pos.x > cameraPosMaxX)
        {
            pos.x = cameraPosMaxX;
        }
        if (pos.x < cameraPosMinX)
        {
            pos.x = cameraPosMinX;
        }
        if (pos.y > cameraPosMaxY)
        {
            pos.y = cameraPosMaxY;
        }
        if (pos.y < cameraPosMinY)
        {
            pos.y = cameraPosMinY;
        }
        Camera.main.transform.position = new Vector3(pos.x, pos.y, Camera.main.transform.position.z);
    }

    /// <summary>
    /// Same clamping as SetCam but for a world position, tweened over 0.1 s by the MoveTo
    /// extension; the coroutine waits the same 0.1 s so a caller that yields on it resumes after
    /// the move.
    /// </summary>
    public IEnumerator MoveCam(Vector3 pos)
    {
        if (pos.x > cameraPosMaxX)
        {
            pos.x = cameraPosMaxX;
        }
        if (pos.x < cameraPosMinX)
        {
            pos.x = cameraPosMinX;
        }
        if (pos.y > cameraPosMaxY)
        {
            pos.y = cameraPosMaxY;
        }
        if (pos.y < cameraPosMinY)
        {
            pos.y = cameraPosMinY;
        }
        Camera.main.transform.MoveTo(new Vector3(pos.x, pos.y, Camera.main.transform.position.z), 0.1f);
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Each of the four directions is tested independently, so diagonal input moves both axes in
    /// one frame. GetKeyDown is true only on the frame a key is pressed, while GetAxisRaw stays
    /// non-zero while its input is held.
    /// </summary>
    public void MoveCamera()
    {
        if (Input.mousePosition.x <= cameraBorder || Input.GetKeyDown(KeyCode.A) || Input.GetAxisRaw("Horizontal") < 0)
        {
            float x = Camera.main.transform.position.x;
            x -= cameraMoveSpeed * Time.deltaTime;
            x = Mathf.Clamp(x, cameraPosMinX, cameraPosMaxX);
            Camera.main.transform.position = new Vector3(x, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
        if (Input.mousePosition.x >= Screen.width - cameraBorder || Input.GetKeyDown(KeyCode.D) || Input.GetAxisRaw("Horizontal") > 0)
        {
            float x = Camera.main.transform.position.x;
            x += cameraMoveSpeed * Time.deltaTime;
            x = Mathf.Clamp(x, cameraPosMinX, cameraPosMaxX);
            Camera.main.transform.position = new Vector3(x, Camera.main.transform.position.y, Camera.main.transform.position.z);
        }
        if (Input.mousePosition.y <= cameraBorder || Input.GetKeyDown(KeyCode.S) || Input.GetAxisRaw("Vertical") < 0)
        {
            float y = Camera.main.transform.position.y;
            y -= cameraMoveSpeed * Time.deltaTime;
            y = Mathf.Clamp(y, cameraPosMinY, cameraPosMaxY);
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, y, Camera.main.transform.position.z);
        }
        if (Input.mousePosition.y >= Screen.height - cameraBorder || Input.GetKeyDown(KeyCode.W) || Input.GetAxisRaw("Vertical") > 0)
        {
            float y = Camera.main.transform.position.y;
            y += cameraMoveSpeed * Time.deltaTime;
            y = Mathf.Clamp(y, cameraPosMinY, cameraPosMaxY);
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, y, Camera.main.transform.position.z);
        }
    }
    #endregion

    /// <summary>
    /// True only for 0 ≤ x &lt; xMax and 0 ≤ y &lt; yMax, which are exactly the keys of tiles.
    /// </summary>
    public bool CheckPoint(Point point)
    {
        if (point.x >= xMax)
        {
            return false;
        }
        if (point.y >= yMax)
        {
            return false;
        }
        if (point.x < 0)
        {
            return false;
        }
        if(point.y < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns null off the map instead of throwing, so callers must test the result before using
    /// it.
    /// </summary>
    public MapTile GetTile(Point point)
    {
        if(CheckPoint(point))
        {
            return tiles[point];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Returns true for off-map points and for discovered tiles, and false only for an on-map tile
    /// that is still undiscovered.
    /// </summary>
    public bool CheckCover(Point point)
    {
        if (!CheckPoint(point))
        {
            return true;
        }
        else if (tiles[point].discover)
        {
            return true;
        }
        return false;
    }

    #region 获取范围块儿链表
    /// <summary>
    /// Returns every on-map point within Manhattan distance radius, x from −radius upward and y
    /// ascending within each column. An unclipped diamond holds 2r² + 2r + 1 points, for example 13
    /// for r = 2. With hasCenter false the centre is removed. Example: center (0,0) with radius 1
    /// yields (0,0), (0,1), (1,0), the others being off the map.
    /// </summary>
    public List<Point> GetCircle(Point center, int radius, bool hasCenter)
    {
        List<Point> points = new List<Point>();
        for (int x = -radius; x <= radius; x++)
        {
            for (int y = -(radius - Mathf.Abs(x)); y <= radius - Mathf.Abs(x); y++)
            {
                Point point = new Point(center.x + x, center.y + y);
                if(point.x >= xMax)
                {
                    continue;
                }
                if(point.y >= yMax)
                {
                    continue;
                }
                if(point.x < 0)
                {
                    continue;
                }
                if(point.y < 0)
                {
                    continue;
                }
                points.Add(point);
            }
        }
        if (!hasCenter)
        {
            points.Remove(center);
        }
        return points;
    }

    /// <summary>
    /// Straight line of up to length points beyond center, excluding center itself, with off-map
    /// points dropped: West is −x, East +x, North +y and South −y. Any other direction value yields
    /// an empty list.
    /// </summary>
    public List<Point> GetDirect(Point center, Directions dir, int length)
    {
        List<Point> points = new List<Point>();
        switch (dir)
        {
            case Directions.West:
                for (int x = 1; x <= length; x++)
                {
                    Point point = new Point(center.x - x, center.y);
                    if (point.x >= xMax)
                    {
                        continue;
                    }
                    if (point.y >= yMax)
                    {
                        continue;
                    }
                    if (point.x < 0)
                    {
                        continue;
                    }
                    if (point.y < 0)
                    {
                        continue;
                    }
                    points.Add(point);
                }
                break;
            case Directions.North:
                for (int y = 1; y <= length; y++)
                {
                    Point point = new Point(center.x, center.y + y);
                    if (point.x >= xMax)
                    {
                        continue;
                    }
                    if (point.y >= yMax)
                    {
                        continue;
                    }
                    if (point.x < 0)
                    {
                        continue;
                    }
                    if (point.y < 0)
                    {
                        continue;
                    }
                    points.Add(point);
                }
                break;
            case Directions.East:
                for (int x = 1; x <= length; x++)
                {
                    Point point = new Point(center.x + x, center.y);
                    if (point.x >= xMax)
                    {
                        continue;
                    }
                    if (point.y >= yMax)
                    {
                        continue;
                    }
                    if (point.x < 0)
                    {
                        continue;
                    }
                    if (point.y < 0)
                    {
                        continue;
                    }
                    points.Add(point);
                }
                break;
            case Directions.South:
                for (int y = 1; y <= length; y++)
                {
                    Point point = new Point(center.x, center.y - y);
                    if (point.x >= xMax)
                    {
                        continue;
                    }
                    if (point.y >= yMax)
                    {
                        continue;
                    }
                    if (point.x < 0)
                    {
                        continue;
                    }
                    if (point.y < 0)
                    {
                        continue;
                    }
                    points.Add(point);
                }
                break;
        }
        return points;
    }

    /// <summary>
    /// All four straight lines in the order West, North, East, South, with the same clipping; up to
    /// 4·length points.
    /// </summary>
    public List<Point> GetDirect(Point center, int length)
    {
        List<Point> points = new List<Point>();
        for (int x = 1; x <= length; x++)
        {
            Point point = new Point(center.x - x, center.y);
            if (point.x >= xMax)
            {
                continue;
            }
            if (point.y >= yMax)
            {
                continue;
            }
            if (point.x < 0)
            {
                continue;
            }
            if (point.y < 0)
            {
                continue;
            }
            points.Add(point);
        }
        for (int y = 1; y <= length; y++)
        {
            Point point = new Point(center.x, center.y + y);
            if (point.x >= xMax)
            {
                continue;
            }
            if (point.y >= yMax)
            {
                continue;
            }
            if (point.x < 0)
            {
                continue;
            }
            if (point.y < 0)
            {
                continue;
            }
            points.Add(point);
        }
        for (int x = 1; x <= length; x++)
        {
            Point point = new Point(center.x + x, center.y);
            if (point.x >= xMax)
            {
                continue;
            }
            if (point.y >= yMax)
            {
                continue;
            }
            if (point.x < 0)
            {
                continue;
            }
            if (point.y < 0)
            {
                continue;
            }
            points.Add(point);
        }
        for (int y = 1; y <= length; y++)
        {
            Point point = new Point(center.x, center.y - y);
            if (point.x >= xMax)
            {
                continue;
            }
            if (point.y >= yMax)
            {
                continue;
            }
            if (point.x < 0)
            {
                continue;
            }
            if (point.y < 0)
            {
                continue;
            }
            points.Add(point);
        }
        return points;
    }
    #endregion

    #region 移动，攻击距离显示及数据获取
    /// <summary>
    /// Draws the selected troop's reachable tiles only while it still has its action and moveBackUp
    /// is null; the flagship lead area is drawn either way. The area comes from GetMoveArea, so it
    /// includes the troop's own tile and tiles held by allies.
    /// </summary>
    public void ShowPlayerMoveRange()
    {
        ClearMoveRange();
        MapTile tile = GetTile(selectPoint);
        if (tile.troop != null)
        {
            if (!tile.troop.actionOver)
            {
                if (tile.troop.moveBackUp == null)//替身攻击不可移动
                {
                    Dictionary<Point, MoveRange> area = GetMoveArea(tile.troop);
                    if (area.Count > 0)
                    {
                        foreach (Point p in new List<Point>(area.Keys))
                        {
                            GameObject region = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/moveRegion")) as GameObject;
                            region.transform.SetParent(moveRegion, false);
                            region.transform.localPosition = PointToPostion(p);
                        }
                    }
                }
            }
            ShowLeadEffect(tile.troop);
        }
    }

    /// <summary>
    /// Shows any selected troop's reach with a prefab per side: EnemyAid uses the "other" marker,
    /// PlayerAid the supply marker, and Player and Enemy the attack-show marker.
    /// </summary>
    public void ShowOtherTroopMoveRange()
    {
        ClearMoveRange();
        MapTile tile = GetTile(selectPoint);
        if (tile.troop != null)
        {
            Dictionary<Point, MoveRange> area = GetMoveArea(tile.troop);
            if (area.Count > 0)
            {
                string name = "Prefabs/Battle/MapEffect/attackRegionShow";
                if (tile.troop.Side == Sides.EnemyAid)
                {
                    name = "Prefabs/Battle/MapEffect/otherMoveRegionShow";
                }
                else if (tile.troop.Side == Sides.PlayerAid)
                {
                    name = "Prefabs/Battle/MapEffect/supplyRegionShow";
                }
                foreach (Point p in new List<Point>(area.Keys))
                {
                    GameObject region = Instantiate(Resources.Load(name)) as GameObject;
                    region.transform.SetParent(moveRegion, false);
                    region.transform.localPosition = PointToPostion(p);
                }
            }
            ShowLeadEffect(tile.troop);
        }
    }

    /// <summary>
    /// Both clear methods loop from the last child down, so indices stay valid while children are
    /// destroyed.
    /// </summary>
    public void ClearMoveRange()
    {
        for (int i = moveRegion.childCount - 1; i >= 0; i--)
        {
            Destroy(moveRegion.GetChild(i).gameObject);
        }
    }
    public void ClearActionRange()
    {
        for (int i = actionRegion.childCount - 1; i >= 0; i--)
        {
            Destroy(actionRegion.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Returns 1 for an enterable tile and 100 for a blocked one, so a step to a blocked tile only
    /// succeeds with 100 or more move left. The checks run in order: off map, undiscovered,
    /// non-diving enemy (passable with ability id 17), then reef (passable with ability id 4). The
    /// enemy test comes first, so an ability-17 troop may enter an enemy-held reef without ability
    /// 4.
    /// </summary>
    public int GetPointMoveCost(Troop troop, Point point)
    {
        if (!CheckPoint(point))
        {
            return 100;
        }
        MapTile pointTile = GetTile(point);
        if (!pointTile.discover)
        {
            return 100;
        }
        if (pointTile.troop != null && pointTile.troop.CheckEnemy(troop) && !pointTile.troop.EffectListContain(TroopEffect.DIVING))
        {
            if (troop.unit.AblityIds.Contains(17))
            {
                return 1;
            }
            else
            {
                return 100;
            }
        }
        if (pointTile.isReef)
        {
            if (troop.unit.AblityIds.Contains(4))
            {
                return 1;
            }
            else
            {
                return 100;
            }
        }
        return 1;
    }

    /// <summary>
    /// Turns reachable tiles into legal destinations by dropping every occupied tile, except tiles
    /// held by a diving enemy, which stay so the troop can end there.
    /// </summary>
    public Dictionary<Point, MoveRange> GetMoveTargetArea(Troop troop)
    {
        Dictionary<Point, MoveRange> result = new Dictionary<Point, MoveRange>();
        result = GetMoveArea(troop);
        if (result.Count > 0)
        {
            List<Point> pointList = new List<Point>(result.Keys);
            for (int i = 0; i < pointList.Count; i++)
            {
                MapTile tile = GetTile(pointList[i]);
                if (tile.troop != null)
                {
                    if (tile.troop.EffectListContain(TroopEffect.DIVING))
                    {
                        if (!troop.CheckEnemy(tile.troop))
                        {
                            result.Remove(pointList[i]);
                        }
                    }
                    else
                    {
                        result.Remove(pointList[i]);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Flood fill from troop.point with budget currentMove. toBeCheck is the frontier, storing for
    /// each point the best remaining move and the tile it came from; each pass expands a snapshot
    /// of the frontier and moves it into check, which is final. Passable steps all cost 1, so pass
    /// k holds the tiles k steps away with moveLeft = currentMove − k: currentMove 3 on open ground
    /// gives a 25-tile diamond. Effects 4, 5 and 12 return an empty result, without even the start
    /// tile.
    /// </summary>
    public Dictionary<Point, MoveRange> GetMoveArea(Troop troop)
    {
        Dictionary<Point, MoveRange> toBeCheck = new Dictionary<Point, MoveRange>();
        Dictionary<Point, MoveRange> check = new Dictionary<Point, MoveRange>();
        MoveRange start = new MoveRange(new Point(-1, -1), troop.currentMove);
        toBeCheck.Add(troop.point, start);
        if (troop.EffectListContain(4) || troop.EffectListContain(5) || troop.EffectListContain(12))
        {
            return check;
        }

        while (toBeCheck.Count > 0)
        {
            List<Point> pointList = new List<Point>(toBeCheck.Keys);
            for (int i = pointList.Count - 1; i >= 0; i--)
            {
                Point[] around = new Point[4];
                around[0] = pointList[i].Up;
                around[1] = pointList[i].Down;
                around[2] = pointList[i].Left;
                around[3] = pointList[i].Right;
                for (int j = 0; j < 4; j++)
                {
                    if (!check.ContainsKey(around[j]))//已经检查过的点块儿不再履行
                    {
                        // A negative remainder means the step costs more than is left, which is
                        // how cost 100 blocks.
                        int cost = toBeCheck[pointList[i]].moveLeft - GetPointMoveCost(troop, around[j]);
                        if (cost >= 0)
                        {
                            if (toBeCheck.ContainsKey(around[j]))
                            {
                                // When two frontier tiles reach the same neighbour in one pass,
                                // the route leaving more move is kept.
                                if (cost > toBeCheck[around[j]].moveLeft)
                                {
                                    toBeCheck[around[j]] = new MoveRange(pointList[i], cost);
                                }
                            }
                            else
                            {
                                toBeCheck.Add(around[j], new MoveRange(pointList[i], cost));
                            }
                        }
                    }
                }
                check.Add(pointList[i], toBeCheck[pointList[i]]);
                toBeCheck.Remove(pointList[i]);
            }
        }
        return check;
    }

    /// <summary>
    /// Same flood fill as GetMoveArea but with AIPointMoveCost, which ignores fog, so the AI plans
    /// over undiscovered tiles as well.
    /// </summary>
    public Dictionary<Point, MoveRange> GetAIMoveArea(Troop troop)
    {
        Dictionary<Point, MoveRange> toBeCheck = new Dictionary<Point, MoveRange>();
        Dictionary<Point, MoveRange> check = new Dictionary<Point, MoveRange>();
        MoveRange start = new MoveRange(new Point(-1, -1), troop.currentMove);
        toBeCheck.Add(troop.point, start);
        if (troop.EffectListContain(4) || troop.EffectListContain(5) || troop.EffectListContain(12))
        {
            return check;
        }

        while (toBeCheck.Count > 0)
        {
            List<Point> pointList = new List<Point>(toBeCheck.Keys);
            for (int i = pointList.Count - 1; i >= 0; i--)
            {
                Point[] around = new Point[4];
                around[0] = pointList[i].Up;
                around[1] = pointList[i].Down;
                around[2] = pointList[i].Left;
                around[3] = pointList[i].Right;
                for (int j = 0; j < 4; j++)
                {
                    if (!check.ContainsKey(around[j]))//已经检查过的点块儿不再履行
                    {
                        int cost = toBeCheck[pointList[i]].moveLeft - AIPointMoveCost(troop, around[j]);
                        if (cost >= 0)
                        {
                            if (toBeCheck.ContainsKey(around[j]))
                            {
                                if (cost > toBeCheck[around[j]].moveLeft)
                                {
                                    toBeCheck[around[j]] = new MoveRange(pointList[i], cost);
                                }
                            }
                            else
                            {
                                toBeCheck.Add(around[j], new MoveRange(pointList[i], cost));
                            }
                        }
                    }
                }
                check.Add(pointList[i], toBeCheck[pointList[i]]);
                toBeCheck.Remove(pointList[i]);
            }
        }
        return check;
    }

    /// <summary>
    /// AI destinations: keys of the AI move area that are empty or held by a diving enemy.
    /// </summary>
    public List<Point> GetMoveAreaNoTroop(Troop troop)
    {
        List<Point> result = new List<Point>();
        Dictionary<Point, MoveRange> check = GetAIMoveArea(troop);
        if (check.Count > 0)
        {
            foreach (Point point in check.Keys)
            {
                MapTile tile = GetTile(point);
                if (tile.troop == null)
                {
                    result.Add(point);
                }
                else
                {
                    if (tile.troop.CheckEnemy(troop))
                    {
                        if (tile.troop.EffectListContain(TroopEffect.DIVING))
                        {
                            result.Add(point);
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Whole-map distance field for AI planning: the budget of 10000 is larger than any real path,
    /// so every connected passable tile is reached, and the step count is 10000 − moveLeft. Unlike
    /// the other fills, an immobilised troop (effects 4, 5 or 12) gets back a map holding only its
    /// start tile.
    /// </summary>
    public Dictionary<Point, MoveRange> AIMapMoveArea(Troop troop)
    {
        int cost = 10000;
        Dictionary<Point, MoveRange> toBeCheck = new Dictionary<Point, MoveRange>();
        Dictionary<Point, MoveRange> check = new Dictionary<Point, MoveRange>();
        MoveRange start = new MoveRange(new Point(-1, -1), cost);
        toBeCheck.Add(troop.point, start);
        if (troop.EffectListContain(4) || troop.EffectListContain(5) || troop.EffectListContain(12))
        {
            return toBeCheck;
        }

        while (toBeCheck.Count > 0)
        {
            List<Point> pointList = new List<Point>(toBeCheck.Keys);
            for (int i = pointList.Count - 1; i >= 0; i--)
            {
                Point[] around = new Point[4];
                around[0] = pointList[i].Up;
                around[1] = pointList[i].Down;
                around[2] = pointList[i].Left;
                around[3] = pointList[i].Right;
                for (int j = 0; j < 4; j++)
                {
                    if (!check.ContainsKey(around[j]))
                    {
                        int nextCost = toBeCheck[pointList[i]].moveLeft - AIPointMoveCost(troop, around[j]);
                        if (nextCost >= 0)
                        {
                            if (toBeCheck.ContainsKey(around[j]))
                            {
                                if (nextCost > toBeCheck[around[j]].moveLeft)
                                {
                                    toBeCheck[around[j]] = new MoveRange(pointList[i], nextCost);
                                }
                            }
                            else
                            {
                                toBeCheck.Add(around[j], new MoveRange(pointList[i], nextCost));
                            }
                        }
                    }
                }
                check.Add(pointList[i], toBeCheck[pointList[i]]);
                toBeCheck.Remove(pointList[i]);
            }
        }
        return check;
    }

    /// <summary>
    /// The same rules as GetPointMoveCost without the fog test; the blocked value 10001 exceeds the
    /// 10000 budget of AIMapMoveArea, so a blocked tile can never be entered there.
    /// </summary>
    public int AIPointMoveCost(Troop troop, Point point)
    {
        if (!CheckPoint(point))
        {
            return 10001;
        }
        MapTile pointTile = GetTile(point);
        if (pointTile.troop != null && pointTile.troop.CheckEnemy(troop) && !pointTile.troop.EffectListContain(TroopEffect.DIVING))
        {
            if (troop.unit.AblityIds.Contains(17))
            {
                return 1;
            }
            else
            {
                return 10001;
            }
        }
        if (pointTile.isReef)
        {
            if (troop.unit.AblityIds.Contains(4))
            {
                return 1;
            }
            else
            {
                return 10001;
            }
        }
        return 1;
    }

    /// <summary>
    /// Target tiles by rangeType: 0 the troop's own tile, 1 the diamond of weapon.range without the
    /// centre, 2 the four adjacent tiles, 3 and 4 straight lines (all four when allDir, otherwise
    /// only the facing). Any other type returns an empty list.
    /// </summary>
    public List<Point> GetWeaponRange(Troop troop, UnitWeapon weapon, bool allDir = false)
    {
        List<Point> result = new List<Point>();
        switch (weapon.rangeType)
        {
            case 0:
                result.Add(troop.point);
                break;
            case 1:
                result = GetCircle(troop.point, weapon.range, false);
                break;
            case 2:
                result = GetCircle(troop.point, 1, false);
                break;
            case 3:
            case 4:
                if (allDir)
                {
                    result = GetDirect(troop.point, weapon.range);
                }
                else
                {
                    result = GetDirect(troop.point, troop.dir, weapon.range);
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Same shapes as GetWeaponRange except that rangeType 1 includes the troop's own tile.
    /// </summary>
    public List<Point> GetAblityRange(Troop troop, UnitAbility ablity, bool allDir)
    {
        List<Point> result = new List<Point>();
        switch (ablity.rangeType)
        {
            case 0:
                result.Add(troop.point);
                break;
            case 1:
                result = GetCircle(troop.point, ablity.range, true);
                break;
            case 2:
                result = GetCircle(troop.point, 1, false);
                break;
            case 3:
            case 4:
                if (allDir)
                {
                    result = GetDirect(troop.point, ablity.range);
                }
                else
                {
                    result = GetDirect(troop.point, troop.dir, ablity.range);
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Draws all-direction weapon range with strong markers on actual targets and faint markers
    /// elsewhere. target 0: the effectRange diamond around the troop, centre included, all strong.
    /// target 1: strong only on discovered tiles with a non-diving enemy. target 2: if selectPoint
    /// is in range, the effectRange diamond around it is strong and taken out of the faint set.
    /// target 3: the facing line is strong, the other lines faint.
    /// </summary>
    public void ShowWeaponRange(Troop troop, UnitWeapon weapon)
    {
        ClearActionRange();
        List<Point> points = GetWeaponRange(troop, weapon, true);
        switch (weapon.target)
        {
            case 0:
                List<Point> points2 = GetCircle(troop.point, weapon.effectRange, true);
                foreach (Point point in points2)
                {
                    GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/attackRegion")) as GameObject;
                    effectRegion.transform.SetParent(actionRegion, false);
                    effectRegion.transform.localPosition = PointToPostion(point);
                }
                break;
            case 1:
                foreach (Point point in points)
                {
                    MapTile tile = GetTile(point);
                    if (tile.discover && tile.troop != null &&tile.troop.CheckEnemy(troop) && !tile.troop.EffectListContain(TroopEffect.DIVING))
                    {
                        GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/attackRegion")) as GameObject;
                        effectRegion.transform.SetParent(actionRegion, false);
                        effectRegion.transform.localPosition = PointToPostion(point);
                    }
                    else
                    {
                        GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/attackRegionShow")) as GameObject;
                        effectRegion.transform.SetParent(actionRegion, false);
                        effectRegion.transform.localPosition = PointToPostion(point);
                    }
                }
                break;
            case 2:
                // Area points outside the weapon range still get strong markers, because only
                // points that were in range are removed from the faint list.
                if (points.Contains(selectPoint))
                {
                    List<Point> areaPoints = GetCircle(selectPoint, weapon.effectRange, true);
                    foreach (Point point in areaPoints)
                    {
                        points.Remove(point);
                        GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/attackRegion")) as GameObject;
                        effectRegion.transform.SetParent(actionRegion, false);
                        effectRegion.transform.localPosition = PointToPostion(point);
                    }
                }
                foreach (Point point in points)
                {
                    GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/attackRegionShow")) as GameObject;
                    effectRegion.transform.SetParent(actionRegion, false);
                    effectRegion.transform.localPosition = PointToPostion(point);
                }
                break;
            case 3:
                List<Point> areaPoints2 = GetWeaponRange(troop, weapon, false);
                foreach (Point point in areaPoints2)
                {
                    points.Remove(point);
                    GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/attackRegion")) as GameObject;
                    effectRegion.transform.SetParent(actionRegion, false);
                    effectRegion.transform.localPosition = PointToPostion(point);
                }
                foreach (Point point in points)
                {
                    GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/attackRegionShow")) as GameObject;
                    effectRegion.transform.SetParent(actionRegion, false);
                    effectRegion.transform.localPosition = PointToPostion(point);
                }
                break;
        }
    }

    /// <summary>
    /// Uses the facing direction only. target 1 marks enemies as for weapons; target 4 marks tiles
    /// with a non-enemy troop (which can include the caster's own tile) as supply targets; target 0
    /// fills the effectRange diamond without the centre. Any other target draws nothing after
    /// clearing.
    /// </summary>
    public void ShowAblityRange(Troop troop, UnitAbility ability)
    {
        ClearActionRange();
        List<Point> points = GetAblityRange(troop, ability, false);
        if (ability.target == 1)
        {
            foreach (Point point in points)
            {
                MapTile tile = GetTile(point);
                if (tile.discover && tile.troop != null && tile.troop.CheckEnemy(troop) && !tile.troop.EffectListContain(TroopEffect.DIVING))
                {
                    GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/attackRegion")) as GameObject;
                    effectRegion.transform.SetParent(actionRegion, false);
                    effectRegion.transform.localPosition = PointToPostion(point);
                }
                else
                {
                    GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/attackRegionShow")) as GameObject;
                    effectRegion.transform.SetParent(actionRegion, false);
                    effectRegion.transform.localPosition = PointToPostion(point);
                }
            }
        }
        else if (ability.target == 4)
        {
            foreach (Point point in points)
            {
                MapTile tile = GetTile(point);
                bool supply = false;
                if (tile.troop != null)
                {
                    if (!tile.troop.CheckEnemy(troop))
                    {
                        supply = true;
                    }
                }
                if (supply)
                {
                    GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/supplyRegion")) as GameObject;
                    effectRegion.transform.SetParent(actionRegion, false);
                    effectRegion.transform.localPosition = PointToPostion(point);
                }
                else
                {
                    GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/supplyRegionShow")) as GameObject;
                    effectRegion.transform.SetParent(actionRegion, false);
                    effectRegion.transform.localPosition = PointToPostion(point);
                }
            }
        }
        else if (ability.target == 0)
        {
            List<Point> points2 = GetCircle(troop.point, ability.effectRange, false);
            foreach (Point point in points2)
            {
                GameObject effectRegion = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/supplyRegion")) as GameObject;
                effectRegion.transform.SetParent(actionRegion, false);
                effectRegion.transform.localPosition = PointToPostion(point);
            }
        }
    }

    /// <summary>
    /// Expects four faceSelectButtons indexed like the direction values; the button matching
    /// troop.dir gets the blue sprite, the rest white.
    /// </summary>
    public void SetFaceSelectColor(Troop troop)
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == (int)troop.dir)
            {
                troop.faceSelectButtons[i].image.sprite = faceSelectBlue[i];
            }
            else
            {
                troop.faceSelectButtons[i].image.sprite = faceSelectWhite[i];
            }
        }
    }

    public void ReplaceFaceSelectColor(Troop troop)
    {
        for (int i = 0; i < 4; i++)
        {
            troop.faceSelectButtons[i].image.sprite = faceSelectWhite[i];
        }
    }
    #endregion

    /// <summary>
    /// The acting side gains TpCount and every other side that has a fleet gains 75 % of it,
    /// truncated toward zero: 10 gives 7 and −4 gives −3. Each counter is clamped to 0 and its
    /// maximum, so a negative TpCount can drain points but never below zero. The top-left panels
    /// refresh only while active.
    /// </summary>
    public void AddTp(Sides side, int TpCount)
    {
        int TpNoOur = (int)(TpCount * 0.75f);
        switch (side)
        {
            case Sides.Player:
                if (playerFleet != null)
                {
                    playerTP = Mathf.Clamp(playerTP + TpCount, 0, playerTPMax);
                }
                if (enemyFleet != null)
                {
                    enemyTP = Mathf.Clamp(enemyTP + TpNoOur, 0, enemyTPMax);
                }
                if (playerAidFleet != null)
                {
                    playerAidTP = Mathf.Clamp(playerAidTP + TpNoOur, 0, playerAidTPMax);
                }
                if (enemyAidFleet != null)
                {
                    enemyAidTP = Mathf.Clamp(enemyAidTP + TpNoOur, 0, enemyAidTPMax);
                }
                break;
            case Sides.Enemy:
                if (playerFleet != null)
                {
                    playerTP = Mathf.Clamp(playerTP + TpNoOur, 0, playerTPMax);
                }
                if (enemyFleet != null)
                {
                    enemyTP = Mathf.Clamp(enemyTP + TpCount, 0, enemyTPMax);
                }
                if (playerAidFleet != null)
                {
                    playerAidTP = Mathf.Clamp(playerAidTP + TpNoOur, 0, playerAidTPMax);
                }
                if (enemyAidFleet != null)
                {
                    enemyAidTP = Mathf.Clamp(enemyAidTP + TpNoOur, 0, enemyAidTPMax);
                }
                break;
            case Sides.PlayerAid:
                if (playerFleet != null)
                {
                    playerTP = Mathf.Clamp(playerTP + TpNoOur, 0, playerTPMax);
                }
                if (enemyFleet != null)
                {
                    enemyTP = Mathf.Clamp(enemyTP + TpNoOur, 0, enemyTPMax);
                }
                if (playerAidFleet != null)
                {
                    playerAidTP = Mathf.Clamp(playerAidTP + TpCount, 0, playerAidTPMax);
                }
                if (enemyAidFleet != null)
                {
                    enemyAidTP = Mathf.Clamp(enemyAidTP + TpNoOur, 0, enemyAidTPMax);
                }
                break;
            case Sides.EnemyAid:
                if (playerFleet != null)
                {
                    playerTP = Mathf.Clamp(playerTP + TpNoOur, 0, playerTPMax);
                }
                if (enemyFleet != null)
                {
                    enemyTP = Mathf.Clamp(enemyTP + TpNoOur, 0, enemyTPMax);
                }
                if (playerAidFleet != null)
                {
                    playerAidTP = Mathf.Clamp(playerAidTP + TpNoOur, 0, playerAidTPMax);
                }
                if (enemyAidFleet != null)
                {
                    enemyAidTP = Mathf.Clamp(enemyAidTP + TpCount, 0, enemyAidTPMax);
                }
                break;
        }
        if (leftUpCOMCtrl.gameObject.activeSelf)
        {
            leftUpCOMCtrl.ShowTP();
        }
        if (leftUpCtrl.gameObject.activeSelf)
        {
            leftUpCtrl.ShowTP();
        }
    }

    /// <summary>
    /// Spending empties the side's points and raises its cap by Informations.tacticsCostAdd: a cap
    /// of 10 with an increment of 5 becomes 15.
    /// </summary>
    public void TPClear(Sides side)
    {
        switch (side)
        {
            case Sides.Player:
                playerTP = 0;
                playerTPMax += Informations.tacticsCostAdd;
                break;
            case Sides.Enemy:
                enemyTP = 0;
                enemyTPMax += Informations.tacticsCostAdd;
                break;
            case Sides.PlayerAid:
                playerAidTP = 0;
                playerAidTPMax += Informations.tacticsCostAdd;
                break;
            case Sides.EnemyAid:
                enemyAidTP = 0;
                enemyAidTPMax += Informations.tacticsCostAdd;
                break;
        }
        if (leftUpCOMCtrl.gameObject.activeSelf)
        {
            leftUpCOMCtrl.ShowTP();
        }
        if (leftUpCtrl.gameObject.activeSelf)
        {
            leftUpCtrl.ShowTP();
        }
    }

    /// <summary>
    /// Replaces any earlier report with a new one built from the static fleets; EndCheckAidFleet
    /// edits this report, so it has to run after this call.
    /// </summary>
    public void DoBattleReport(int battleResult)//0攻方获胜1防方获胜2平局
    {
        Informations.Instance.battleReport = new BattleReport
            {
                attackFleet = attackFleet,
                defenceFleet = defenceFleet,
                attackAidFleet=attackAidFleet,
                defenceAidFleet = defenceAidFleet,
                planetId = planetId,
                result = battleResult,
                noPlanetFleetType=noPlanetFleetType
            };
    }

    /// <summary>
    /// Open space: every AI side attacks. On a planet whose owner's fleet sits on it, the owning AI
    /// side may defend actively when its coalition's count × 0.7 is at least the opposing count and
    /// a roll of Random.Range(0, 100) &lt; 50 succeeds; with 10 against 7, 7 ≥ 7 qualifies. Counts
    /// include forts and both allied sides, so troops must already be placed.
    /// </summary>
    public void CheckAI()
    {
        if (planetId == 0)
        {
            enemyAI = AIType.NormalAttack;
            enemyAidAI = AIType.NormalAttack;
            playerAidAI = AIType.NormalAttack;
        }
        else
        {
            Planet planet = Informations.Instance.GetPlanet(planetId);
            if (planet.faction == enemyFactionId && enemyFleet != null && enemyFleet.point == planet.point)
            {
                if (GetFriendSide(Sides.Enemy).Count * 0.7f >= GetEnemySide(Sides.Enemy).Count && Random.Range(0, 100) < 50)
                {
                    enemyAI = AIType.ActiveDefence;
                }
                else
                {
                    enemyAI = AIType.NormalDefence;
                }
                enemyAidAI = AIType.ActiveDefence;
                playerAidAI = AIType.NormalAttack;
            }
            else if (planet.faction == playerAidFactionId && playerAidFleet != null && playerAidFleet.point == planet.point)
            {
                if (GetFriendSide(Sides.PlayerAid).Count * 0.7f >= GetEnemySide(Sides.PlayerAid).Count && Random.Range(0, 100) < 50)
                {
                    playerAidAI = AIType.ActiveDefence;
                }
                else
                {
                    playerAidAI = AIType.NormalDefence;
                }
                enemyAI = AIType.NormalAttack;
                enemyAidAI = AIType.NormalAttack;
            }
            else
            {
                enemyAI = AIType.NormalAttack;
                enemyAidAI = AIType.NormalAttack;
                playerAidAI = AIType.NormalAttack;
            }
        }
    }

    /// <summary>
    /// Exact side match over all five troop lists, skipping destroyed or retreated troops; forts
    /// count when their Side matches.
    /// </summary>
    public List<Troop> GetOurSide(Sides side)
    {
        List<Troop> result = new List<Troop>();
        foreach (Troop troop in playerTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in playerAidTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in enemyTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in enemyAidTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in defenceForts)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side)
                {
                    result.Add(troop);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Coalition query: Player and PlayerAid form one group, and any other side value selects Enemy
    /// and EnemyAid. GetEnemySide below returns the opposite group.
    /// </summary>
    public List<Troop> GetFriendSide(Sides side)
    {
        List<Troop> result = new List<Troop>();
        Sides side1, side2;
        if (side == Sides.Player || side == Sides.PlayerAid)
        {
            side1 = Sides.Player;
            side2 = Sides.PlayerAid;
        }
        else
        {
            side1 = Sides.Enemy;
            side2 = Sides.EnemyAid;
        }
        foreach (Troop troop in playerTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in playerAidTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in enemyTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in enemyAidTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in defenceForts)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        return result;
    }

    public List<Troop> GetEnemySide(Sides side)
    {
        List<Troop> result = new List<Troop>();
        Sides side1, side2;
        if (side == Sides.Player || side == Sides.PlayerAid)
        {
            side1 = Sides.Enemy;
            side2 = Sides.EnemyAid;
        }
        else
        {
            side1 = Sides.Player;
            side2 = Sides.PlayerAid;
        }
        foreach (Troop troop in playerTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in playerAidTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in enemyTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in enemyAidTroops)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        foreach (Troop troop in defenceForts)
        {
            if (!troop.isDestory && !troop.isRetreat)
            {
                if (troop.Side == side1 || troop.Side == side2)
                {
                    result.Add(troop);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Reads the global grid option; mapGrid must already be set by LoadMap.
    /// </summary>
    public void ShowGrid()
    {
        mapGrid.enabled=Informations.Instance.isGridView;
    }

    /// <summary>
    /// Builds the battle title from a count and an ordinal suffix chosen by count % 10: 1, 2 and 3
    /// each have their own text and every other digit shares a fourth, so 11 and 21 take the same
    /// suffix as 1. Planet battles read planetWarCount[planetId − 1]; open space reads
    /// spaceWarCount[systemId − 1] and takes the name through GetPlanet(systemId).
    /// </summary>
    public string BattleName()
    {
        string numberS="";
        int count;
        if (planetId>0)
        {
            count = Informations.Instance.planetWarCount[(planetId-1)];
            numberS += count;
            if (count % 10 == 1)
            {
                numberS += LanguageCollect.Instance.GetMenuName(2311);
            }
            else if (count % 10 == 2)
            {
                numberS += LanguageCollect.Instance.GetMenuName(2312);
            }
            else if (count % 10 == 3)
            {
                numberS += LanguageCollect.Instance.GetMenuName(2313);
            }
            else
            {
                numberS += LanguageCollect.Instance.GetMenuName(2314);
            }
            return LanguageCollect.Instance.GetMenuName(2315, numberS, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(planetId).name));
        }
        else
        {
            count = Informations.Instance.spaceWarCount[(systemId-1)];
            numberS += count;
            if (count % 10 == 1)
            {
                numberS += LanguageCollect.Instance.GetMenuName(2311);
            }
            else if (count % 10 == 2)
            {
                numberS += LanguageCollect.Instance.GetMenuName(2312);
            }
            else if (count % 10 == 3)
            {
                numberS += LanguageCollect.Instance.GetMenuName(2313);
            }
            else
            {
                numberS += LanguageCollect.Instance.GetMenuName(2314);
            }
            return LanguageCollect.Instance.GetMenuName(2316, numberS, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(systemId).name));
        }
    }

    /// <summary>
    /// Computes arrival counters first, then the acting order. In every branch the first entry is
    /// the side holding attackFleet (Player, PlayerAid or Enemy), and aid sides are appended only
    /// when their static fleet exists. When the player defends with its own fleet, or
    /// noPlanetFleetType is 2, the order is Enemy, Player, then any aids; otherwise the player's
    /// side comes after PlayerAid.
    /// </summary>
    private void SetSideTurn()
    {
        SetArrive();
        sideTurn = new List<Sides>();
        Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);
        if (playerAttack)
        {
            if (attackFleet.faction == Controller.playFaction)
            {
                sideTurn.Add(Sides.Player);
                sideTurn.Add(Sides.Enemy);
                if (attackAidFleet != null)
                {
                    sideTurn.Add(Sides.PlayerAid);
                }
                if (defenceAidFleet != null)
                {
                    sideTurn.Add(Sides.EnemyAid);
                }
            }
            else
            {
                sideTurn.Add(Sides.PlayerAid);
                sideTurn.Add(Sides.Enemy);
                sideTurn.Add(Sides.Player);
                if (defenceAidFleet != null)
                {
                    sideTurn.Add(Sides.EnemyAid);
                }
            }
        }
        else
        {
            sideTurn.Add(Sides.Enemy);
            if ((defenceFleet != null&&defenceFleet.faction == Controller.playFaction)||noPlanetFleetType==2)
            {
                sideTurn.Add(Sides.Player);
                if (attackAidFleet != null)
                {
                    sideTurn.Add(Sides.EnemyAid);
                }
                if (defenceAidFleet != null)
                {
                    sideTurn.Add(Sides.PlayerAid);
                }
            }
            else
            {
                sideTurn.Add(Sides.PlayerAid);
                if (attackAidFleet != null)
                {
                    sideTurn.Add(Sides.EnemyAid);
                }
                sideTurn.Add(Sides.Player);
            }
        }
    }

    /// <summary>
    /// Advances to the next side. Once turnCount passes the limit the battle ends as result 1. Each
    /// wrap past the end adds a round and, while turnCount is below 5, ticks arrival counters, so
    /// only counters up to 4 can reach zero. A Player entry whose arrival counter is not 0 is
    /// skipped by calling this method again; every other side enters BattleOtherTurnBeginState
    /// whatever its counter.
    /// </summary>
    public void CheckSide()
    {
        if (turnCount > Informations.battleTurnLimit)
        {
            DoBattleReport(1);
            ChangeState<BattleEndingState>();
            return;
        }
        currentSide++;
        if (currentSide == sideTurn.Count)
        {
            turnCount++;
            if (turnCount < 5)
            {
                CheckArrive();
            }
            currentSide = 0;
        }
        if (sideTurn[currentSide] == Sides.Player)//当前进攻方
        {
            if (playerArrive == 0)
            {
                ChangeState<BattlePlayerTurnBeginState>();
            }
            else
            {
                CheckSide();
            }
        }
        else
        {
            ChangeState<BattleOtherTurnBeginState>();
        }
    }

    /// <summary>
    /// Sets each role's counter: 0 when present at the start, (int)Distance − 1 from the defender's
    /// position for a travelling aid fleet, and −1 when the role has no fleet. The branches mirror
    /// the role swaps in LoadMap. The NeedArrange flags at the end mark every role at 0 as due for
    /// placement on the first FleetEnter.
    /// </summary>
    private void SetArrive()
    {
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Point pos = new Point(-1, -1);
        if (defenceFleet != null)
        {
            pos = defenceFleet.point;
        }
        else if (planetId > 0)
        {
            pos = Informations.Instance.GetPlanet(planetId).point;
        }
        if (playerAttack)
        {
            if (attackFleet.faction == Controller.playFaction)
            {
                playerArrive = 0;
                if (defenceFleet != null)
                {
                    enemyArrive = 0;
                }
                else
                {
                    enemyArrive = -1;
                }
                if (attackAidFleet != null)
                {
                    playerAidArrive = (int)pos.Distance(attackAidFleet.point) - 1;
                }
                else
                {
                    playerAidArrive = -1;
                }
                if (defenceAidFleet != null)
                {
                    enemyAidArrive = (int)pos.Distance(defenceAidFleet.point) - 1;
                }
                else
                {
                    enemyAidArrive = -1;
                }
            }
            else
            {
                playerAidArrive = 0;
                if (defenceFleet != null)
                {
                    enemyArrive = 0;
                }
                else
                {
                    enemyArrive = -1;
                }
                if (attackAidFleet != null)
                {
                    playerArrive = (int)pos.Distance(attackAidFleet.point) - 1;
                }
                else
                {
                    playerArrive = -1;
                }
                if (defenceAidFleet != null)
                {
                    enemyAidArrive = (int)pos.Distance(defenceAidFleet.point) - 1;
                }
                else
                {
                    enemyAidArrive = -1;
                }
            }
        }
        else
        {
            enemyArrive = 0;
            playerArrive = 0;
            if (attackAidFleet != null)
            {
                enemyAidArrive = (int)pos.Distance(attackAidFleet.point) - 1;
            }
            else
            {
                enemyAidArrive = -1;
            }
            if (defenceFleet != null)
            {
                if (defenceFleet.faction == Controller.playFaction)
                {
                    if (defenceAidFleet != null)
                    {
                        playerAidArrive = (int)pos.Distance(defenceAidFleet.point) - 1;
                    }
                    else
                    {
                        playerAidArrive = -1;
                    }
                }
                else
                {
                    playerAidArrive = 0;
                    if (defenceAidFleet != null)
                    {
                        playerArrive = (int)pos.Distance(defenceAidFleet.point) - 1;
                    }
                }
            }
            else if (noPlanetFleetType == 2)
            {
                playerArrive = 0;
                if (defenceAidFleet != null)
                {
                    playerAidArrive = (int)pos.Distance(defenceAidFleet.point) - 1;
                }
                else
                {
                    playerAidArrive = -1;
                }
            }
            else
            {
                playerAidArrive = 0;
                if (defenceAidFleet != null)
                {
                    playerArrive = (int)pos.Distance(defenceAidFleet.point) - 1;
                }
            }
        }
        if (playerArrive == 0 && playerFleet != null)
        {
            playerNeedArrange = true;
        }
        else
        {
            playerNeedArrange = false;
        }
        if (playerAidArrive == 0 && playerAidFleet != null)
        {
            playerAidNeedArrange = true;
        }
        else
        {
            playerAidNeedArrange = false;
        }
        if (enemyArrive == 0)
        {
            enemyNeedArrange = true;
        }
        else
        {
            enemyNeedArrange = false;
        }
        if (enemyAidArrive == 0)
        {
            enemyAidNeedArrange = true;
        }
        else
        {
            enemyAidNeedArrange = false;
        }
    }

    /// <summary>
    /// Counters above 0 drop by one per round; on reaching 0 the side is flagged for placement. −1
    /// and 0 are left as they are.
    /// </summary>
    private void CheckArrive()
    {
        if (playerArrive > 0)
        {
            playerArrive--;
            if (playerArrive == 0 && !playerNeedArrange)
            {
                playerNeedArrange = true;
            }
        }
        if (playerAidArrive > 0)
        {
            playerAidArrive--;
            if (playerAidArrive == 0 && !playerAidNeedArrange)
            {
                playerAidNeedArrange = true;
            }
        }
        if (enemyArrive > 0)
        {
            enemyArrive--;
            if (enemyArrive == 0 && !enemyNeedArrange)
            {
                enemyNeedArrange = true;
            }
        }
        if (enemyAidArrive > 0)
        {
            enemyAidArrive--;
            if (enemyAidArrive == 0 && !enemyAidNeedArrange)
            {
                enemyAidNeedArrange = true;
            }
        }
    }

    /// <summary>
    /// Only flagships show a lead area; its markers go under moveRegion, so ClearMoveRange removes
    /// them along with move markers.
    /// </summary>
    public void ShowLeadEffect(Troop troop)
    {
        if (troop.unit.flagShip)
        {
            List<Point> areaPoints = GetLeadEffect(troop);
            if (areaPoints.Count > 0)
            {
                foreach (Point p in areaPoints)
                {
                    GameObject region = Instantiate(Resources.Load("Prefabs/Battle/MapEffect/leadEffect")) as GameObject;
                    region.transform.SetParent(moveRegion, false);
                    region.transform.localPosition = PointToPostion(p);
                }
            }
        }
    }

    /// <summary>
    /// The LeadRange diamond around a live flagship, its own tile included; empty for any other
    /// troop.
    /// </summary>
    public List<Point> GetLeadEffect(Troop troop)
    {
        List<Point> result = new List<Point>();
        if (!troop.isDestory && !troop.isRetreat && troop.unit.flagShip)
        {
            result = GetCircle(troop.point, troop.unit.LeadRange, true);
        }
        return result;
    }

    /// <summary>
    /// Scans only the target's own side list and stops at the first flagship found in list order,
    /// returning true only if that flagship is live and its lead area covers the target. Troops of
    /// a side with no fleet, and destroyed or retreated targets, get false.
    /// </summary>
    public bool InLeadRange(Troop target)
    {
        if (target.isDestory || target.isRetreat)
        {
            return false;
        }
        Sides side = target.Side;
        switch (side)
        {
            case Sides.Player:
                if (playerFleet != null)
                {
                    foreach (Troop troop in playerTroops)
                    {
                        if (troop.unit.flagShip)
                        {
                            if (!troop.isDestory && !troop.isRetreat)
                            {
                                if (GetLeadEffect(troop).Contains(target.point))
                                {
                                    return true;
                                }
                            }
                            break;
                        }
                    }
                }
                break;
            case Sides.PlayerAid:
                if (playerAidFleet != null)
                {
                    foreach (Troop troop in playerAidTroops)
                    {
                        if (troop.unit.flagShip)
                        {
                            if (!troop.isDestory && !troop.isRetreat)
                            {
                                if (GetLeadEffect(troop).Contains(target.point))
                                {
                                    return true;
                                }
                            }
                            break;
                        }
                    }
                }
                break;
            case Sides.Enemy:
                if (enemyFleet != null)
                {
                    foreach (Troop troop in enemyTroops)
                    {
                        if (troop.unit.flagShip)
                        {
                            if (!troop.isDestory && !troop.isRetreat)
                            {
                                if (GetLeadEffect(troop).Contains(target.point))
                                {
                                    return true;
                                }
                            }
                            break;
                        }
                    }
                }
                break;
            case Sides.EnemyAid:
                if (enemyAidFleet != null)
                {
                    foreach (Troop troop in enemyAidTroops)
                    {
                        if (troop.unit.flagShip)
                        {
                            if (!troop.isDestory && !troop.isRetreat)
                            {
                                if (GetLeadEffect(troop).Contains(target.point))
                                {
                                    return true;
                                }
                            }
                            break;
                        }
                    }
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Plays the fallen-flagship line for the side's commander; that side's fleet must be non-null.
    /// </summary>
    public IEnumerator FlagShipFallSpeak(Sides side)
    {
        int commander = 0;
        switch (side)
        {
            case Sides.Player:
                commander = playerFleet.commander;
                break;
            case Sides.PlayerAid:
                commander = playerAidFleet.commander;
                break;
            case Sides.Enemy:
                commander = enemyFleet.commander;
                break;
            case Sides.EnemyAid:
                commander = enemyAidFleet.commander;
                break;
        }
        yield return StartCoroutine(dialogueCtrl.TalkShort(commander, LanguageCollect.Instance.GetMenuName(2385), null, true));
    }

    /// <summary>
    /// Collects the side's live troops before the announcement, then lowers each troop's morale by
    /// Informations.flagFallMorale, clamped at 0. Units of faction 15 are exempt while that
    /// faction's policy 0 has learned == 2. The loop runs from the end of the list and yields on
    /// each animation, so effects play one troop at a time.
    /// </summary>
    public IEnumerator FlagShipFall(Sides side)
    {
        int commander = 0;
        List<Troop> leftList = new List<Troop>();
        switch (side)
        {
            case Sides.Player:
                commander = playerFleet.commander;
                foreach(Troop troop in playerTroops)
                {
                    if (!troop.isDestory && !troop.isRetreat)
                    {
                        leftList.Add(troop);
                    }
                }
                break;
            case Sides.PlayerAid:
                commander = playerAidFleet.commander;
                foreach (Troop troop in playerAidTroops)
                {
                    if (!troop.isDestory && !troop.isRetreat)
                    {
                        leftList.Add(troop);
                    }
                }
                break;
            case Sides.Enemy:
                commander = enemyFleet.commander;
                foreach (Troop troop in enemyTroops)
                {
                    if (!troop.isDestory && !troop.isRetreat)
                    {
                        leftList.Add(troop);
                    }
                }
                break;
            case Sides.EnemyAid:
                commander = enemyAidFleet.commander;
                foreach (Troop troop in enemyAidTroops)
                {
                    if (!troop.isDestory && !troop.isRetreat)
                    {
                        leftList.Add(troop);
                    }
                }
                break;
        }
        string say = LanguageCollect.Instance.GetMenuName(2386, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(commander).name));
        yield return StartCoroutine(dialogueCtrl.EventShort(say, null, true));
        for (int i = leftList.Count - 1; i >= 0; i--)
        {
            int initMorale = leftList[i].currentMorale;
            if (leftList[i].unit.Faction != 15 || Informations.Instance.GetFaction(leftList[i].unit.Faction).policyStatus[0].learned != 2)
            {
                leftList[i].currentMorale -= Informations.flagFallMorale;
            }
            if (leftList[i].currentMorale <= 0)
            {
                leftList[i].currentMorale = 0;
            }
            if (GetTile(leftList[i].point).discover)
            {
                // && binds before ||, so the morale animation shows for any player-coalition troop
                // on a discovered tile and for enemy-coalition troops there unless they are
                // diving.
                if(leftList[i].Side != Sides.Enemy && leftList[i].Side != Sides.EnemyAid || !leftList[i].EffectListContain(TroopEffect.DIVING))
                {
                    SetCam(leftList[i].point);
                    yield return StartCoroutine(leftList[i].MoraleAnim(initMorale, leftList[i].currentMorale, 2387));
                }
            }
            // A troop at zero morale with ability id 20 only shows text 508; every other one plays
            // its vanish animation.
            if (leftList[i].currentMorale <= 0)
            {
                if (leftList[i].unit.AblityIds.Contains(20))
                {
                    yield return StartCoroutine(leftList[i].TextAnim(508));
                }
                else
                {
                    yield return StartCoroutine(leftList[i].DisapearShow());
                }
            }
        }
    }

    /// <summary>
    /// Two passes over the four sides. The first places each fleet that is due, when it is that
    /// side's turn or the first round; the second clears those flags and may trigger the one-off
    /// faction event. Both passes test the same conditions, so a fleet is placed and then
    /// un-flagged together. sideTurn[currentSide] is read first, so currentSide must already be a
    /// valid index.
    /// </summary>
    public IEnumerator FleetEnter()
    {
        yield return new WaitForSeconds(1.5f);

        if (playerNeedArrange)
        {
            if (sideTurn[currentSide] == Sides.Player || turnCount == 1)
            {
                // Works on a copy so the role's spawn list, possibly shared with another side,
                // keeps its points. Each unit takes a distinct random spawn, so the list needs at
                // least as many points as the fleet has units; SettleUnit still moves a unit if
                // the tile is taken.
                List<Point> settlePos = new List<Point>(playerPos.ToArray());
                for (int i = 0; i < playerFleet.units.Count; i++)
                {
                    Unit unit = playerFleet.units[i];
                    Point pos = settlePos[Random.Range(0, settlePos.Count)];
                    settlePos.Remove(pos);
                    // Player-coalition units are placed with the camera following each one, fog
                    // refreshed and a 0.5 s pause per unit, then the commander speaks: one line on
                    // the first round and another later. A commander with talent 58 adds a line
                    // and clears all fog.
                    SettleUnit(unit, pos, Directions.East, Sides.Player, true);
                    CheckFog();
                    yield return new WaitForSeconds(0.5f);
                }
                Commander commander = Informations.Instance.GetCommander(playerFleet.commander);
                string say = LanguageCollect.Instance.GetMenuName(2355, LanguageCollect.Instance.GetMenuName(commander.name));
                if (turnCount > 1)
                {
                    say = LanguageCollect.Instance.GetMenuName(2524, LanguageCollect.Instance.GetMenuName(commander.name));
                }
                yield return StartCoroutine(dialogueCtrl.TalkShort(playerFleet.commander, say, null, true));
                if (commander.talent == 58)
                {
                    yield return StartCoroutine(dialogueCtrl.TalkShort(playerFleet.commander, LanguageCollect.Instance.GetMenuName(2891), null, true));
                    ClearFog();
                }
            }
        }
        if (enemyNeedArrange)
        {
            if (sideTurn[currentSide] == Sides.Enemy || turnCount == 1)
            {
                List<Point> settlePos = new List<Point>(enemyPos.ToArray());
                for (int i = 0; i < enemyFleet.units.Count; i++)
                {
                    Unit unit = enemyFleet.units[i];
                    Point pos = settlePos[Random.Range(0, settlePos.Count)];
                    settlePos.Remove(pos);
                    // Enemy units are shown only when their spawn tile is already discovered, and
                    // the enemy fleet gets a single pause after all units rather than one per
                    // unit.
                    SettleUnit(unit, pos, Directions.East, Sides.Enemy, GetTile(pos).discover);
                    CheckFog();
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
        if (playerAidNeedArrange)
        {
            if (sideTurn[currentSide] == Sides.PlayerAid || turnCount == 1)
            {
                List<Point> settlePos = new List<Point>(playerAidPos.ToArray());
                for (int i = 0; i < playerAidFleet.units.Count; i++)
                {
                    Unit unit = playerAidFleet.units[i];
                    Point pos = settlePos[Random.Range(0, settlePos.Count)];
                    settlePos.Remove(pos);
                    SettleUnit(unit, pos, Directions.East, Sides.PlayerAid, true);
                    CheckFog();
                    yield return new WaitForSeconds(0.5f);
                }
                Commander commander = Informations.Instance.GetCommander(playerAidFleet.commander);
                string say = LanguageCollect.Instance.GetMenuName(2355, LanguageCollect.Instance.GetMenuName(commander.name));
                if (turnCount > 1)
                {
                    say = LanguageCollect.Instance.GetMenuName(2524, LanguageCollect.Instance.GetMenuName(commander.name));
                }
                yield return StartCoroutine(dialogueCtrl.TalkShort(playerAidFleet.commander, say, null, true));
                if (commander.talent == 58)
                {
                    yield return StartCoroutine(dialogueCtrl.TalkShort(playerAidFleet.commander, LanguageCollect.Instance.GetMenuName(2891), null, true));
                    ClearFog();
                }
            }
        }
        if (enemyAidNeedArrange)
        {
            if (sideTurn[currentSide] == Sides.EnemyAid || turnCount == 1)
            {
                List<Point> settlePos = new List<Point>(enemyAidPos.ToArray());
                for (int i = 0; i < enemyAidFleet.units.Count; i++)
                {
                    Unit unit = enemyAidFleet.units[i];
                    Point pos = settlePos[Random.Range(0, settlePos.Count)];
                    settlePos.Remove(pos);
                    SettleUnit(unit, pos, Directions.East, Sides.EnemyAid, GetTile(pos).discover);
                    CheckFog();
                }
                yield return new WaitForSeconds(0.5f);
            }
        }


        // Second pass: the flag is cleared only under the same turn condition used for placement.
        // The faction event needs faction 4 with its policy 13 at learned == 2 and, through
        // southHero, fires for the first qualifying side only.
        if (playerNeedArrange)
        {
            if (sideTurn[currentSide] == Sides.Player || turnCount == 1)
            {
                playerNeedArrange = false;
                if (playerFleet.faction == 4)
                {
                    if (Informations.Instance.GetFaction(4).policyStatus[13].learned == 2)
                    {
                        if (!southHero)
                        {
                            southHero = true;
                            yield return StartCoroutine(CheckSouthskyEvent(Sides.Player));
                        }
                    }
                }
            }
        }
        if (enemyNeedArrange)
        {
            if (sideTurn[currentSide] == Sides.Enemy || turnCount == 1)
            {
                enemyNeedArrange = false;
                if (enemyFleet.faction == 4)
                {
                    if (Informations.Instance.GetFaction(4).policyStatus[13].learned == 2)
                    {
                        if (!southHero)
                        {
                            southHero = true;
                            yield return StartCoroutine(CheckSouthskyEvent(Sides.Enemy));
                        }
                    }
                }
            }
        }
        if (playerAidNeedArrange)
        {
            if (sideTurn[currentSide] == Sides.PlayerAid || turnCount == 1)
            {
                playerAidNeedArrange = false;
                if (playerAidFleet.faction == 4)
                {
                    if (Informations.Instance.GetFaction(4).policyStatus[13].learned == 2)
                    {
                        if (!southHero)
                        {
                            southHero = true;
                            yield return StartCoroutine(CheckSouthskyEvent(Sides.PlayerAid));
                        }
                    }
                }
            }
        }
        if (enemyAidNeedArrange)
        {
            if (sideTurn[currentSide] == Sides.EnemyAid || turnCount == 1)
            {
                enemyAidNeedArrange = false;
                if (enemyAidFleet.faction == 4)
                {
                    if (Informations.Instance.GetFaction(4).policyStatus[13].learned == 2)
                    {
                        if (!southHero)
                        {
                            southHero = true;
                            yield return StartCoroutine(CheckSouthskyEvent(Sides.EnemyAid));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Re-tests the policy, then after two dialogue lines lowers the morale of every live troop in
    /// the opposing coalition by 30, sparing units of faction 15 while its policy 0 has learned ==
    /// 2. Morale is not clamped here; any troop left at or below zero either shows text 508
    /// (ability id 20) or vanishes. For ability-20 troops on undiscovered tiles the enemy lists and
    /// playerAidTroops play the vanish animation, while playerTroops always show the text.
    /// </summary>
    private IEnumerator CheckSouthskyEvent(Sides side)
    {
        if (Informations.Instance.GetFaction(4).policyStatus[13].learned == 2)
        {
            //弹出提示
            int commander = 0;
            switch (side)
            {
                case Sides.Player:
                    commander = playerFleet.commander;
                    break;
                case Sides.PlayerAid:
                    commander = playerAidFleet.commander;
                    break;
                case Sides.Enemy:
                    commander = enemyFleet.commander;
                    break;
                case Sides.EnemyAid:
                    commander = enemyAidFleet.commander;
                    break;
            }
            if (side == Sides.Player || side == Sides.PlayerAid)
            {
                yield return StartCoroutine(dialogueCtrl.TalkShort(commander, LanguageCollect.Instance.GetMenuName(2579), null, false));
                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2580), null, true));
                foreach (Troop troop in enemyTroops)
                {
                    if (!troop.isDestory && !troop.isRetreat)
                    {
                        if (troop.unit.Faction != 15 || Informations.Instance.GetFaction(troop.unit.Faction).policyStatus[0].learned != 2)
                        {
                            troop.currentMorale -= 30;
                        }
                        if (troop.currentMorale <= 0)
                        {
                            if (troop.unit.AblityIds.Contains(20))
                            {
                                if (GetTile(troop.point).discover)
                                {
                                    yield return StartCoroutine(troop.TextAnim(508));
                                }
                                else
                                {
                                    yield return StartCoroutine(troop.DisapearShow());
                                }
                            }
                            else
                            {
                                yield return StartCoroutine(troop.DisapearShow());
                            }
                        }
                    }
                }
                foreach (Troop troop in enemyAidTroops)
                {
                    if (!troop.isDestory && !troop.isRetreat)
                    {
                        if (troop.unit.Faction != 15 || Informations.Instance.GetFaction(troop.unit.Faction).policyStatus[0].learned != 2)
                        {
                            troop.currentMorale -= 30;
                        }
                        if (troop.currentMorale <= 0)
                        {
                            if (troop.unit.AblityIds.Contains(20))
                            {
                                if (GetTile(troop.point).discover)
                                {
                                    yield return StartCoroutine(troop.TextAnim(508));
                                }
                                else
                                {
                                    yield return StartCoroutine(troop.DisapearShow());
                                }
                            }
                            else
                            {
                                yield return StartCoroutine(troop.DisapearShow());
                            }
                        }
                    }
                }
            }
            else if (side == Sides.Enemy || side == Sides.EnemyAid)
            {
                yield return StartCoroutine(dialogueCtrl.TalkShort(commander, LanguageCollect.Instance.GetMenuName(2579), null, false));
                yield return StartCoroutine(dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2580), null, true));
                foreach (Troop troop in playerTroops)
                {
                    if (!troop.isDestory && !troop.isRetreat)
                    {
                        if (troop.unit.Faction != 15 || Informations.Instance.GetFaction(troop.unit.Faction).policyStatus[0].learned != 2)
                        {
                            troop.currentMorale -= 30;
                        }
                        if (troop.currentMorale <= 0)
                        {
                            //播放动画
                            if (troop.unit.AblityIds.Contains(20))
                            {
                                yield return StartCoroutine(troop.TextAnim(508));
                            }
                            else
                            {
                                yield return StartCoroutine(troop.DisapearShow());
                            }
                        }
                    }
                }
                foreach (Troop troop in playerAidTroops)
                {
                    if (!troop.isDestory && !troop.isRetreat)
                    {
                        if (troop.unit.Faction != 15 || Informations.Instance.GetFaction(troop.unit.Faction).policyStatus[0].learned != 2)
                        {
                            troop.currentMorale -= 30;
                        }
                        if (troop.currentMorale <= 0)
                        {
                            if (troop.unit.AblityIds.Contains(20))
                            {
                                if (GetTile(troop.point).discover)
                                {
                                    yield return StartCoroutine(troop.TextAnim(508));
                                }
                                else
                                {
                                    yield return StartCoroutine(troop.DisapearShow());
                                }
                            }
                            else
                            {
                                yield return StartCoroutine(troop.DisapearShow());
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Run after DoBattleReport: any aid fleet whose arrival counter is still positive at the end
    /// never reached the field, so its slot in the current report is set to null. Which counter
    /// belongs to which static fleet follows the same role mapping as SetArrive.
    /// </summary>
    public void EndCheckAidFleet()
    {
        if (playerAttack)
        {
            if (attackFleet.faction == Controller.playFaction)
            {
                if (attackAidFleet != null)
                {
                    if (playerAidArrive > 0)
                    {
                        Informations.Instance.battleReport.attackAidFleet = null;
                    }
                }
                if (defenceAidFleet != null)
                {
                    if (enemyAidArrive > 0)
                    {
                        Informations.Instance.battleReport.defenceAidFleet = null;
                    }
                }
            }
            else
            {
                if (attackAidFleet != null)
                {
                    if (playerArrive > 0)
                    {
                        Informations.Instance.battleReport.attackAidFleet = null;
                    }
                }
                if (defenceAidFleet != null)
                {
                    if (enemyAidArrive > 0)
                    {
                        Informations.Instance.battleReport.defenceAidFleet = null;
                    }
                }
            }
        }
        else
        {
            if (attackAidFleet != null)
            {
                if (enemyAidArrive > 0)
                {
                    Informations.Instance.battleReport.attackAidFleet = null;
                }
            }
            if (defenceFleet != null)
            {
                if (defenceFleet.faction == Controller.playFaction)
                {
                    if (defenceAidFleet != null)
                    {
                        if (playerAidArrive > 0)
                        {
                            Informations.Instance.battleReport.defenceAidFleet = null;
                        }
                    }
                }
                else
                {
                    if (defenceAidFleet != null)
                    {
                        if (playerArrive > 0)
                        {
                            Informations.Instance.battleReport.defenceAidFleet = null;
                        }
                    }
                }
            }
            else
            {
                if (defenceAidFleet != null)
                {
                    if (defenceAidFleet.faction == Controller.playFaction)
                    {
                        if (playerArrive > 0)
                        {
                            Informations.Instance.battleReport.defenceAidFleet = null;
                        }
                    }
                    else
                    {
                        if (playerAidArrive > 0)
                        {
                            Informations.Instance.battleReport.defenceAidFleet = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the battle theme from the factionSide of the faction whose turn it is. A side without
    /// a fleet uses the planet's faction, which needs planetId to name a planet. factionSide values
    /// 1–7 each select a track; any other value leaves the current music playing.
    /// </summary>
    public void PlayBackgroundMusic()
    {
        int factionId = 1;
        switch (sideTurn[currentSide])
        {
            case Sides.Player:
                if (playerFleet != null)
                {
                    factionId = playerFleet.faction;
                }
                else
                {
                    factionId = Informations.Instance.GetPlanet(planetId).faction;
                }
                break;
            case Sides.PlayerAid:
                if (playerAidFleet != null)
                {
                    factionId = playerAidFleet.faction;
                }
                else
                {
                    factionId = Informations.Instance.GetPlanet(planetId).faction;
                }
                break;
            case Sides.Enemy:
                if (enemyFleet != null)
                {
                    factionId = enemyFleet.faction;
                }
                else
                {
                    factionId = Informations.Instance.GetPlanet(planetId).faction;
                }
                break;
            case Sides.EnemyAid:
                if (enemyAidFleet != null)
                {
                    factionId = enemyAidFleet.faction;
                }
                else
                {
                    factionId = Informations.Instance.GetPlanet(planetId).faction;
                }
                break;
        }
        switch (Informations.Instance.GetFaction(factionId).factionSide)
        {
            case 1:
                SoundController.Instance.PlayBackgroundMusic("Music/11FactionSide1Battle");
                break;
            case 2:
                SoundController.Instance.PlayBackgroundMusic("Music/12FactionSide2Battle");
                break;
            case 3:
                SoundController.Instance.PlayBackgroundMusic("Music/13FactionSide3Battle");
                break;
            case 4:
                SoundController.Instance.PlayBackgroundMusic("Music/14FactionSide4Battle");
                break;
            case 5:
                SoundController.Instance.PlayBackgroundMusic("Music/15FactionSide5Battle");
                break;
            case 6:
                SoundController.Instance.PlayBackgroundMusic("Music/16FactionSide6Battle");
                break;
            case 7:
                SoundController.Instance.PlayBackgroundMusic("Music/17FactionSide7Battle");
                break;
        }
    }
}
