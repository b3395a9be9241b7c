/*
 * Runs the strategy map: a 120×60 grid of StrategyPoint cells, planet and fleet objects spawned
 * from Resources prefabs and placed at grid-derived positions, and an orthographic camera with
 * three zoom sizes (3, 4, 5) whose two background layers follow at reduced rates for parallax.
 * Update calls MoveCamera every frame, which applies zoom, sets per-zoom pan bounds and speed,
 * pans and refreshes the minimap box; SetCam and MoveCam reuse those bounds. Start must build
 * strategyPoints before CreatePlanets or CreateFleets write planets and fleets into its cells. The
 * overlay methods share selectPoint and rebuild their markers by destroying every child of a
 * parent transform and instantiating fresh prefabs, chosen by the player faction's relation to the
 * owner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class StrategyController : StateMachine
{
    //游戏初始化
    public bool isCamControll = true;
    /// <summary>
    /// Far background layer; its position is the camera position times 0.64, 0.72 or 0.8 depending
    /// on zoom, so it moves slower than the view.
    /// </summary>
    public Transform mapBack;
    /// <summary>
    /// Star layer; follows the camera at 0.42, 0.48 or 0.54, slower than mapBack, giving a second
    /// parallax depth.
    /// </summary>
    public Transform mapStars;
    public Transform planetList;
    public Transform fleetList;
    /// <summary>
    /// Indexed [x, y]; CreatePlanets and CreateFleets store planet and fleet references in the
    /// cells, and the grid overlays read them back through GetStrategyPoint.
    /// </summary>
    private StrategyPoint[,] strategyPoints;
    /// <summary>
    /// Shared selection read by CreateSelectGrid, ShowMoveGrid and CreateAttackGrid; an
    /// out-of-range value makes them draw no selection marker.
    /// </summary>
    public Point selectPoint;
    //各页面引用
    [Header("StrategyUILanguage")]
    public StrategyUILanguage UILanguage;
    [Header("StrategyUpUIController")]
    public RectTransform strategyUpUI;
    [HideInInspector]
    public StrategyUpController upUICtrl;
    [Header("StrategyDownUIController")]
    public RectTransform strategyDownUI;
    [HideInInspector]
    public StrategyDownController downUICtrl;
    [Header("FadeController")]
    public GameObject fadeIn;
    public DialogueController dialogueCtrl;
    public FadeOut fadeOut;
    [Header("FleetInfo")]
    public FleetInfoController fleetInfoCtrl;
    [Header("FleetRecruit")]
    public FleetRecruitController fleetRecruitCtrl;
    [Header("PlanetControll")]
    public PlanetManageController planetMCtrl;
    [Header("NationalPolicyUIController")]
    public PolicyUIController policyCtrl;
    [Header("DiplomacyController")]
    public DiplomacyController diplomacyCtrl;
    [Header("EnemyMonthUIController")]
    public EnemyMonthUI enemyMonthUI;
    [Header("PrisonerController")]
    public PrisonerController prisonerCtrl;
    [Header("CommanderLevelUpController")]
    public CommanderLevelUpController coLvUpCtrl;
    [Header("FleetDisbandController")]
    public FleetDisbandController disbandCtrl;
    [Header("StrategyMissionController")]
    public StrategyMissionController missionCtrl;
    [Header("StrategyAdviseUIController")]
    public StrategyAdviseUIController adviseCtrl;
    [Header("SaveLoadUIController")]
    public SaveLoadUIController saveLoadCtrl;
    [Header("SelectGovernorUIController")]
    public SelectGovernorController selectGovCtrl;
    [Header("PersonnelUIController")]
    public PersonnelUIController personnelCtrl;
    [Header("FleetTransferController")]
    public FleetTransferController transferCtrl;
    [Header("AutoBattleUIController")]
    public AutoBattleController autoCtrl;
    [Header("窗口")]
    public RectTransform fleetActBack;
    public RectTransform otherFleetBack;
    public RectTransform tileSelectBack;
    public RectTransform fleetCaptureBack;
    public RectTransform fleetAttackCancelBack;
    public RectTransform fleetTransferCancelBack;
    [Header("按钮")]
    public Button tileSelectPlanetButton;
    public Button tileSelectFleetButton;
    public Button tileSelectCancelButton;
    public Button attackButton;
    public Button transferButton;
    public Button captureButton;
    public Button trainButton;
    public Button recruitButton;
    public Button playerInfoButton;
    public Button restButton;
    public Button moveBackButton;
    public Button actCancelButton;
    public Button otherInfoButton;
    public Button otherCancelButton;
    public Button attackCancelButton;
    public Button transferCancelButton;
    public Button captureCancelButton;
    public Button captureAssaultButton;
    public Button captureBombingButton;
    public Button captureNuclearButton;
    public Button capturePlagueButton;
    [Header("ButtonBack")]
    public GameObject moveBackBack;
    public GameObject actCancelBack;
    public GameObject captureAssaultBack;
    public GameObject captureBombingBack;
    public GameObject captureNuclearBack;
    public GameObject capturePlagueBack;
    [Header("格子背景")]
    public Transform moveGridBack;
    public Transform fleetGridBack;
    public Transform targetGridBack;
    public Transform selectGridBack;
    public Transform fogBack;
    [Header("静态参数")]
    public bool gameOver = false;
    public Fleet backFleet;

    /// <summary>
    /// Size 5 matches the largest zoom that MoveCamera allows, so the game starts fully zoomed out.
    /// </summary>
    private void Awake()
    {
        // 初始化相机大小
        Camera.main.orthographicSize = 5;
    }

    private void Start()
    {
        // 初始化战略地图
        strategyPoints = new StrategyPoint[120, 60];
        for(int i = 0; i < 120; i++)
        {
            for(int j = 0; j < 60; j++)
            {
                strategyPoints[i, j] = new StrategyPoint();
            }
        }
        // These quarter and half factors only hold until the first Update, because MoveCamera
        // recomputes both layers from the zoom-dependent factors every frame.
        mapBack.position = new Vector3(Camera.main.transform.position.x / 4, Camera.main.transform.position.y / 4, mapBack.position.z);
        mapStars.position = new Vector3(Camera.main.transform.position.x / 2, Camera.main.transform.position.y / 2, mapStars.position.z);
        SetTipData();
        // 转移到初始化状态
        ChangeState<StrategyInitState>();
    }

    //设置提示数据
    private void SetTipData()
    {
        // Each button must carry a HoverTipController, otherwise GetComponent returns null and
        // this throws. Menu ids are reused where buttons share a tip: 4429 for playerInfoButton
        // and otherInfoButton, 4432 for actCancelButton, otherCancelButton and
        // tileSelectCancelButton.
        attackButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4423));
        trainButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4424));
        recruitButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4425));
        transferButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4427));
        captureButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4428));
        playerInfoButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4429));
        restButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4430));
        moveBackButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4431));
        actCancelButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4432));
        captureAssaultButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4433));
        captureBombingButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4434));
        captureNuclearButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4435));
        capturePlagueButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4436));
        captureCancelButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4437));
        otherInfoButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4429));
        otherCancelButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4432));
        attackCancelButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4440));
        transferCancelButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4441));
        tileSelectPlanetButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4438));
        tileSelectFleetButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4439));
        tileSelectCancelButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4432));
        //任务界面
        missionCtrl.historyButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4442));
        missionCtrl.strategyButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4443));
    }

    private void Update()
    {
        // Called every frame even when control is off, so zoom, pan bounds and the minimap box
        // stay current.
        MoveCamera(isCamControll);
    }

    //调整相机位置，战略页面
    public void SetCam(Vector3 pos)
    {
        // Clamping uses the bounds MoveCamera set for the current zoom, so a target outside the
        // map stops at its edge; for example at size 5, x = 40 becomes 27.5.
        if (pos.x > cameraPosMaxX) pos.x = cameraPosMaxX;
        if (pos.x < cameraPosMinX) pos.x = cameraPosMinX;
        if (pos.y > cameraPosMaxY) pos.y = cameraPosMaxY;
        if (pos.y < cameraPosMinY) pos.y = cameraPosMinY;
        // Skips the position, parallax and minimap work when the clamped target equals the current
        // x and y.
        if (Camera.main.transform.position.x != pos.x || Camera.main.transform.position.y != pos.y)
        {
            Camera.main.transform.position = new Vector3(pos.x, pos.y, Camera.main.transform.position.z);
            if (Camera.main.orthographicSize == 3)
            {
                // Layer factors match the ones MoveCamera uses for each zoom, so the background
                // does not jump between this call and the next frame.
                mapBack.position = new Vector3(Camera.main.transform.position.x * 0.64f,
                    Camera.main.transform.position.y * 0.64f, mapBack.position.z);
                mapStars.position = new Vector3(Camera.main.transform.position.x * 0.42f,
                    Camera.main.transform.position.y * 0.42f, mapStars.position.z);
            }
            else if (Camera.main.orthographicSize == 4)
            {
                mapBack.position = new Vector3(Camera.main.transform.position.x * 0.72f,
                    Camera.main.transform.position.y * 0.72f, mapBack.position.z);
                mapStars.position = new Vector3(Camera.main.transform.position.x * 0.48f,
                    Camera.main.transform.position.y * 0.48f, mapStars.position.z);
            }
            else
            {
                mapBack.position = new Vector3(Camera.main.transform.position.x * 0.8f,
                    Camera.main.transform.position.y * 0.8f, mapBack.position.z);
                mapStars.position = new Vector3(Camera.main.transform.position.x * 0.54f,
                    Camera.main.transform.position.y * 0.54f, mapStars.position.z);
            }
            // Keeps the minimap box in step with the instant jump, before the next Update runs.
            upUICtrl.SetMinmapBox();
        }
    }
    //调整相机位置，战略页面
    public IEnumerator MoveCam(Vector3 pos)
    {
        if (pos.x > cameraPosMaxX) pos.x = cameraPosMaxX;
        if (pos.x < cameraPosMinX) pos.x = cameraPosMinX;
        if (pos.y > cameraPosMaxY) pos.y = cameraPosMaxY;
        if (pos.y < cameraPosMinY) pos.y = cameraPosMinY;
        if (Camera.main.transform.position.x != pos.x || Camera.main.transform.position.y != pos.y)
        {
            // MoveTo is called with a 0.2 s duration; the parallax lines below read the camera
            // position at this moment, and MoveCamera refreshes the layers on later frames.
            Camera.main.transform.MoveTo(new Vector3(pos.x, pos.y, Camera.main.transform.position.z), 0.2f);
            if (Camera.main.orthographicSize == 3)
            {
                mapBack.position = new Vector3(Camera.main.transform.position.x * 0.64f,
                    Camera.main.transform.position.y * 0.64f, mapBack.position.z);
                mapStars.position = new Vector3(Camera.main.transform.position.x * 0.42f,
                    Camera.main.transform.position.y * 0.42f, mapStars.position.z);
            }
            else if (Camera.main.orthographicSize == 4)
            {
                mapBack.position = new Vector3(Camera.main.transform.position.x * 0.72f,
                    Camera.main.transform.position.y * 0.72f, mapBack.position.z);
                mapStars.position = new Vector3(Camera.main.transform.position.x * 0.48f,
                    Camera.main.transform.position.y * 0.48f, mapStars.position.z);
            }
            else
            {
                mapBack.position = new Vector3(Camera.main.transform.position.x * 0.8f,
                    Camera.main.transform.position.y * 0.8f, mapBack.position.z);
                mapStars.position = new Vector3(Camera.main.transform.position.x * 0.54f,
                    Camera.main.transform.position.y * 0.54f, mapStars.position.z);
            }
            upUICtrl.SetMinmapBox();
            // Only waits when a move was started; an unchanged target makes the coroutine end at
            // once.
            yield return new WaitForSeconds(0.2f);
        }

    }
    //相机拖动(战略)
    public void MoveCamera(bool control)
    {
        // Scrolling down zooms out by one size and scrolling up zooms in by one, clamped to 3..5,
        // so from the starting size 5 the values stay 3, 4 or 5.
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            Camera.main.orthographicSize += 1;
            if (Camera.main.orthographicSize > 5)
            {
                Camera.main.orthographicSize = 5;
            }

        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            Camera.main.orthographicSize -= 1;
            if (Camera.main.orthographicSize < 3)
            {
                Camera.main.orthographicSize = 3;
            }
            
        }
        // Each zoom sets its own pan speed and bounds; a wider view (bigger size) gets a faster
        // speed and tighter bounds. Any size other than 3 or 4 falls to the size-5 settings.
        if (Camera.main.orthographicSize == 3)
        {
            cameraMoveSpeed = 8f;
            cameraPosMinX = -28f;
            cameraPosMaxX = 30;
            cameraPosMinY = -14;
            cameraPosMaxY = 14;
            // Example at size 3: a camera at x = 10 puts mapBack at 6.4 and mapStars at 4.2.
            mapBack.position = new Vector3(Camera.main.transform.position.x * 0.64f,
                    Camera.main.transform.position.y * 0.64f, mapBack.position.z);
            mapStars.position = new Vector3(Camera.main.transform.position.x * 0.42f,
                Camera.main.transform.position.y * 0.42f, mapStars.position.z);
        }
        else if (Camera.main.orthographicSize == 4)
        {
            cameraMoveSpeed = 10f;
            cameraPosMinX = -27f;
            cameraPosMaxX = 29;
            cameraPosMinY = -13.5f;
            cameraPosMaxY = 13.5f;
            mapBack.position = new Vector3(Camera.main.transform.position.x * 0.72f,
                    Camera.main.transform.position.y * 0.72f, mapBack.position.z);
            mapStars.position = new Vector3(Camera.main.transform.position.x * 0.48f,
                Camera.main.transform.position.y * 0.48f, mapStars.position.z);
        }
        else
        {
            cameraMoveSpeed = 12;
            cameraPosMinX = -25;
            cameraPosMaxX = 27.5f;
            cameraPosMinY = -12.5f;
            cameraPosMaxY = 12.5f;
            // Example at size 5: a camera at x = 10 puts mapBack at 8 and mapStars at 5.4.
            mapBack.position = new Vector3(Camera.main.transform.position.x * 0.8f,
                Camera.main.transform.position.y * 0.8f, mapBack.position.z);
            mapStars.position = new Vector3(Camera.main.transform.position.x * 0.54f,
                Camera.main.transform.position.y * 0.54f, mapStars.position.z);
        }

        if (control)
        {
            // Screen-edge panning fires when the mouse is within cameraBorder pixels of the left
            // edge; the A key and the Horizontal axis also move left.
            if (Input.mousePosition.x <= cameraBorder || Input.GetKeyDown(KeyCode.A) || Input.GetAxisRaw("Horizontal") < 0)
            {
                float x = Camera.main.transform.position.x;
                // Movement scales with frame time; at size 5 (speed 12) and 60 frames per second
                // this is 0.2 units per frame.
                x -= cameraMoveSpeed * Time.deltaTime;
                
                // Clamped on every step, so holding a direction at the edge leaves the camera at
                // the bound.
                x = Mathf.Clamp(x, cameraPosMinX, cameraPosMaxX);
                Camera.main.transform.position = new Vector3(x, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
            // Each direction is tested on its own, so the horizontal and vertical checks can both
            // move the camera in the same frame.
            if (Input.mousePosition.x >= Screen.width - cameraBorder || Input.GetKeyDown(KeyCode.D) || Input.GetAxisRaw("Horizontal") > 0)
            {
                float x = Camera.main.transform.position.x;
                x += cameraMoveSpeed * Time.deltaTime;
                x = Mathf.Clamp(x, cameraPosMinX, cameraPosMaxX);
                Camera.main.transform.position = new Vector3(x, Camera.main.transform.position.y, Camera.main.transform.position.z);
            }
            // Screen y grows upward, so a mouse near the bottom edge (y <= cameraBorder) pans
            // down.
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
        
        // Runs whether or not control is on, so the minimap box still tracks SetCam, MoveCam and
        // zoom changes.
        upUICtrl.SetMinmapBox();
    }
    //地图坐标转换(战略)
    public Point PostoPoint(Vector3 pos)
    {
        // Inverse of PointtoPos: each cell is 0.5 world units, and the map's left edge is at x =
        // -30. Example: x = 29.75 gives (59.75) * 2 = 119.5, truncated to 119. The cast truncates
        // toward zero, so x = -30.2 gives -0.4 and still maps to 0.
        int x = (int)((pos.x + 30) * 2);

        // Same rule on y with the bottom edge at -15; y = -14.75 gives 0.5, truncated to 0.
        int y = (int)((pos.y + 15) * 2);

        return new Point(x, y);
    }

    //地图坐标转换(战略)
    public Vector3 PointtoPos(Point point)
    {
        // Returns the centre of a 0.5-unit cell: point (0, 0) maps to (-29.75, -14.75) and point
        // (119, 59) to (29.75, 14.75).
        float x = (float)(point.x * 0.5 - 29.75);

        float y = (float)(point.y * 0.5 - 14.75);

        return new Vector3(x, y, 0);
    }
    //政权实例化
    public void CreatePlanets()
    {
        // Loops backward over the old planet objects; Destroy takes effect at frame end, so
        // childCount is unchanged during the loop.
        for (int i = planetList.childCount - 1; i >= 0; i--)
        {
            Destroy(planetList.GetChild(i).gameObject);
        }
        string path = "Prefabs/Strategy/planet";

        // Planet ids run from planetNum down to 1; id 0 is not read here.
        for (int i = Informations.planetNum; i > 0; i--)
        {

            Planet planet = Informations.Instance.GetPlanet(i);

            GameObject planetObject = (GameObject)Instantiate(Resources.Load(path));

            planetObject.transform.SetParent(planetList, false);

            planetObject.GetComponent<MapPlanetController>().planet = planet;
            // Links both ways, planet to its map controller and controller to its planet, before
            // Show, so Show can use the planet data.
            planet.controller = planetObject.GetComponent<MapPlanetController>();
            planetObject.GetComponent<MapPlanetController>().Show();

            Point point = planet.point;

            planetObject.GetComponent<Transform>().localPosition = PointtoPos(point);
            // The planet's point must be inside the 120×60 grid, otherwise this index throws.
            strategyPoints[point.x, point.y].planet = planet;
            planetObject.GetComponent<MapPlanetController>().SortingOrder();
        }
        // Runs after all planets are placed, so the minimap sees the full set.
        upUICtrl.ShowMinmap();
    }

    //部队实例化
    public void CreateFleets()
    {
        for (int i = fleetList.childCount - 1; i >= 0; i--)
        {
            Destroy(fleetList.GetChild(i).gameObject);
        }
        string path = "Prefabs/Strategy/fleet";
        // Faction indices run from factionNum - 1 down to 0; only factions with active == 1 and at
        // least one fleet spawn objects.
        for (int i = Informations.factionNum - 1; i >= 0; i--)
        {
            Faction faction = Informations.Instance.GetFaction(i);
            // 部队实例化
            if (faction.active == 1 && faction.fleets.Count > 0)
            {
                for (int j = faction.fleets.Count - 1; j >= 0; j--)
                {
                    // 如果部队全灭则不生成部队图片
                    Fleet fleet = faction.fleets[j];
                    // A fleet with a nonzero lost value gets no map object and is not written into
                    // its cell.
                    if (fleet.lost == 0)
                    {
                        GameObject fleetObject = (GameObject)Instantiate(Resources.Load(path));
                        fleetObject.transform.SetParent(fleetList, false);
                        fleetObject.GetComponent<MapFleetController>().fleet = fleet;
                        fleet.controller = fleetObject.GetComponent<MapFleetController>();
                        fleetObject.GetComponent<MapFleetController>().Show();
                        Point point = fleet.point;
                        fleetObject.GetComponent<Transform>().localPosition = PointtoPos(point);
                        // One fleet per cell; a second fleet on the same point overwrites the
                        // first reference.
                        strategyPoints[point.x, point.y].fleet = fleet;
                        fleetObject.GetComponent<MapFleetController>().SortingOrder();
                    }
                }
            }
        }
        // Called after every fleet cell is filled, so ShowFog sees the final fleet positions.
        ShowFog();
    }
    //获取战略点格子(战略)
    public StrategyPoint GetStrategyPoint(Point point)
    {
        // Returns null for out-of-range points, so callers that read .fleet or .planet need an
        // in-range point.
        if (CheckPoint(point))
        {
            return strategyPoints[point.x, point.y];
        }
        return null;
    }
    //检查坐标
    public bool CheckPoint(Point point)
    {
        // A point is valid only when 0 <= x < xMax and 0 <= y < yMax.
        if (point.x >= xMax || point.y >= yMax || point.x < 0 || point.y < 0) return false;
        return true;
    }


    //战略界面函数

    //选中格子
    public void CreateSelectGrid()
    {
        // Clears any previous marker first, so at most one selection marker exists.
        for (int i = selectGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(selectGridBack.GetChild(i).gameObject);
        }
        if (CheckPoint(selectPoint))
        {
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/FleetTag/fleetGridSelect"));
            gameObject.transform.SetParent(selectGridBack, false);
            gameObject.GetComponent<Transform>().localPosition = PointtoPos(selectPoint);
        }
    }
    //显示移动和查看格子
    public void ShowMoveGrid()
    {
        for (int i = moveGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(moveGridBack.GetChild(i).gameObject);
        }
        for (int i = fleetGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(fleetGridBack.GetChild(i).gameObject);
        }

        // Nothing but the selection marker is drawn unless the selected cell holds a fleet.
        if (CheckPoint(selectPoint) && GetStrategyPoint(selectPoint).fleet != null)
        {
            //在移动范围内
            Fleet fleet = GetStrategyPoint(selectPoint).fleet;
            Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);
            if (fleet.faction == Controller.playFaction)
            {
                // A player fleet with a valid moveBackPoint, or one with actOver set, shows only a
                // tag on its own cell and no movement range.
                if (CheckPoint(fleet.moveBackPoint) || fleet.actOver)
                {
                    GameObject gameObject2 = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/FleetTag/fleetGridPlayer"));
                    gameObject2.transform.SetParent(fleetGridBack, false);
                    gameObject2.GetComponent<Transform>().localPosition = PointtoPos(selectPoint);
                    CreateSelectGrid();
                    return;
                }
            }
            //移动的格子
            string path = "";
            // Prefab prefix by relation to the player: own faction, friend by CheckFriend, listed
            // enemy, otherwise neutral. The tile shape number is appended below.
            if (Controller.playFaction == fleet.faction)
            {
                path = "Prefabs/Strategy/FleetMove/fleetMovePlayer";
            }
            else if (playerFaction.CheckFriend(fleet.faction))
            {
                path = "Prefabs/Strategy/FleetMove/fleetMoveAlly";
            }
            else if (playerFaction.Enemies.Contains(fleet.faction))
            {
                path = "Prefabs/Strategy/FleetMove/fleetMoveEnemy";
            }
            else
            {
                path = "Prefabs/Strategy/FleetMove/fleetMoveNone";
            }
            // circle holds every point GetCircle returns within the fleet's Move radius;
            // moveCircle holds the points GetMovePoints reports as reachable.
            List<Point> circle = GetCircle(fleet.point, fleet.Move, true);
            List<Point> moveCircle = GetMovePoints(fleet, false);

            // Walking backward keeps indices not yet visited valid while reachable points are
            // removed, leaving circle with only the in-range but unreachable points.
            for (int i = circle.Count - 1; i >= 0; i--)
            {
                if (moveCircle.Contains(circle[i]))
                {
                    circle.Remove(circle[i]);
                }
            }
            if (moveCircle.Count > 0)
            {
                for (int i = moveCircle.Count - 1; i >= 0; i--)
                {
                    // The shape id is appended to the prefix, for example fleetMovePlayer + 5
                    // loads fleetMovePlayer5, so a prefab is needed for each id from 0 to 13 under
                    // every prefix.
                    GameObject gameObject = (GameObject)Instantiate(Resources.Load(path + GetMoveGridId(moveCircle[i], moveCircle)));
                    gameObject.transform.SetParent(moveGridBack, false);
                    // Only the player's own range animates; other factions' ranges show as still
                    // tiles.
                    if (Controller.playFaction == fleet.faction)
                    {
                        // 玩家的才播放动画
                        gameObject.GetComponent<Animator>().enabled = true;
                    }
                    else
                    {
                        // 非玩家部队，不播放动画
                        gameObject.GetComponent<Animator>().enabled = false;
                    }
                    gameObject.GetComponent<Transform>().localPosition = PointtoPos(moveCircle[i]);
                }
            }

            //其他格子
            if (circle.Count > 0)
            {
                for (int i = circle.Count - 1; i >= 0; i--)
                {
                    // Each remaining point has to be inside the map, since a null cell here would
                    // throw on .fleet.
                    StrategyPoint strategyPoint = GetStrategyPoint(circle[i]);
                    if (strategyPoint.fleet != null)
                    {
                        CreateFleetTag(strategyPoint.fleet);
                    }
                    // A siege marker goes on an empty cell whose planet has at least one fort and
                    // whose owner is an enemy of the selected fleet's faction; its colour still
                    // follows the player's relation to the planet owner.
                    if (strategyPoint.fleet == null && strategyPoint.planet != null && strategyPoint.planet.FortCount() > 0 && Informations.Instance.GetFaction(fleet.faction).Enemies.Contains(strategyPoint.planet.faction))
                    {
                        //攻城格子
                        string path2 = "";
                        if (Controller.playFaction == strategyPoint.planet.faction)
                        {
                            path2 = "Prefabs/Strategy/FleetTag/fleetGridPlayer";
                        }
                        else if (playerFaction.CheckFriend(strategyPoint.planet.faction))
                        {
                            path2 = "Prefabs/Strategy/FleetTag/fleetGridAlly";
                        }
                        else if (playerFaction.Enemies.Contains(strategyPoint.planet.faction))
                        {
                            path2 = "Prefabs/Strategy/FleetTag/fleetGridEnemy";
                        }
                        else
                        {
                            path2 = "Prefabs/Strategy/FleetTag/fleetGridNone";
                        }
                        GameObject gameObject2 = (GameObject)Instantiate(Resources.Load(path2));
                        gameObject2.transform.SetParent(fleetGridBack, false);
                        gameObject2.GetComponent<Transform>().localPosition = PointtoPos(circle[i]);
                    }
                }
            }
        }
        // Redrawn last so the selection marker is rebuilt after the range overlays.
        CreateSelectGrid();

    }
    //得到格子类型
    private int GetMoveGridId(Point point, List<Point> points)
    {
        // Picks a tile shape from which of the four neighbours are also in points. Example: a cell
        // with only its left and down neighbours in the set gets 5. Left plus right only and up
        // plus down only match no branch and keep 0, the same id as a fully surrounded cell.
        int id = 0;
        bool left = points.Contains(point.Left);
        bool up = points.Contains(point.Up);
        bool right = points.Contains(point.Right);
        bool down = points.Contains(point.Down);
        if (left && up && right && down) id = 0;
        else if (left && !up && right && down) id = 1;
        else if (left && up && !right && down) id = 2;
        else if (left && up && right && !down) id = 3;
        else if (!left && up && right && down) id = 4;
        else if (left && !up && !right && down) id = 5;
        else if (left && up && !right && !down) id = 6;
        else if (!left && up && right && !down) id = 7;
        else if (!left && !up && right && down) id = 8;
        else if (!left && !up && !right && down) id = 9;
        else if (left && !up && !right && !down) id = 10;
        else if (!left && up && !right && !down) id = 11;
        else if (!left && !up && right && !down) id = 12;
        else if (!left && !up && !right && !down) id = 13;
        return id;
    }
    //添加单位格子
    private void CreateFleetTag(Fleet fleet)
    {
        Faction playerFaction = Informations.Instance.GetFaction(Controller.playFaction);
        string path = "";
        // Same relation order as ShowMoveGrid: own faction, friend, enemy, then neutral.
        if (Controller.playFaction == fleet.faction)
        {
            path = "Prefabs/Strategy/FleetTag/fleetGridPlayer";
        }
        else if (playerFaction.CheckFriend(fleet.faction))
        {
            path = "Prefabs/Strategy/FleetTag/fleetGridAlly";
        }
        else if (playerFaction.Enemies.Contains(fleet.faction))
        {
            path = "Prefabs/Strategy/FleetTag/fleetGridEnemy";
        }
        else
        {
            path = "Prefabs/Strategy/FleetTag/fleetGridNone";
        }
        GameObject gameObject = (GameObject)Instantiate(Resources.Load(path));
        gameObject.transform.SetParent(fleetGridBack, false);
        // Placed at the fleet's own point, not at the point being examined, so the two must agree.
        gameObject.GetComponent<Transform>().localPosition = PointtoPos(fleet.point);
    }

    #region 攻击状态方法
    //攻击状态下显示可攻击格子
    public void CreateAttackGrid()
    {
        // Clears earlier target and fleet markers so repeated calls don't stack overlays.
        for (int i = targetGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(targetGridBack.GetChild(i).gameObject);
        }
        for (int i = fleetGridBack.childCount - 1; i >= 0; i--)
        {
            Destroy(fleetGridBack.GetChild(i).gameObject);
        }
        // Targets are the points GetCircle returns around selectPoint for radius 1 with false;
        // each one gets the enemy target tile whatever occupies it.
        List<Point> targetPoints = GetCircle(selectPoint, 1, false);
        for (int i = targetPoints.Count - 1; i >= 0; i--)
        {
            GameObject gameObject = (GameObject)Instantiate(Resources.Load("Prefabs/Strategy/fleetTarget/fleetTargetEnemy"));
            gameObject.transform.SetParent(targetGridBack, false);
            gameObject.GetComponent<Transform>().localPosition = PointtoPos(targetPoints[i]);
            // Occupied targets also get a fleet tag coloured by relation to the player; the point
            // needs to be in range, since GetStrategyPoint returns null otherwise.
            if (GetStrategyPoint(targetPoints[i]).fleet != null)
            {
                CreateFleetTag(GetStrategyPoint(targetPoints[i]).fleet);
            }
        }
        // Ends like ShowMoveGrid by redrawing the selection marker on selectPoint.
        CreateSelectGrid();
    }
    #endregion
}
