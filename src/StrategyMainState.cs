/*
 * Runs the player's main turn screen on the strategy map. On entry it first plays out any stored
 * battle result and any commander level-up skill choices. Then either the tutorial question, a
 * tutorial step result or the yearly meeting takes over, or the top and bottom menus slide in and
 * input opens. Update turns map clicks, minimap clicks and number or page keys into point or fleet
 * selection. Menu buttons run short coroutines that hide the panels and hand control to another
 * state through owner.ChangeState. The private inState flag gates all input and is cleared before
 * any transition, and the menu handlers that leave the state call RemoveListeners first so a
 * second click cannot start a second transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StrategyMainState : StrategyState
{
    /// <summary>
    /// Gates every input path in Update. It is set true only at the end of Init's normal-screen
    /// path and after the system-list toggle. It is cleared before any state change, so clicks made
    /// during slide animations are ignored.
    /// </summary>
    private bool inState;

    /// <summary>
    /// Set at the end of Init so the first map click after entry is handled even when it lands on
    /// the point already held in owner.selectPoint; SelectPoint clears it after that click.
    /// </summary>
    private bool firstCheck;
    /// <summary>
    /// Handshake between ILevelUpUIIn and ILevelUpUIOut: set once the level-up panel is in place,
    /// cleared after it has slid out, and ILevelUpUIIn waits until it is cleared.
    /// </summary>
    private bool selectNewSkill;

    public override void Enter()
    {
        base.Enter();

        // Turns back on the menu buttons that AllButtonsDisable switches off before the fleet and
        // choose states are entered.
        AllButtonEnable();


        // A previous selection that holds a planet or fleet is dropped. Clicking that same cell
        // again then differs from owner.selectPoint, so SelectPoint reopens its state. A selected
        // empty cell is kept.
        if (owner.CheckPoint(owner.selectPoint))
        {
            StrategyPoint point = owner.GetStrategyPoint(owner.selectPoint);

            if (point.planet != null || point.fleet != null)
            {
                owner.selectPoint = new Point(-1, -1);
            }
        }


        // Redraws the selection grid for whatever point survived, then starts the entry sequence;
        // Enter returns before any of it runs.
        owner.CreateSelectGrid();
        StartCoroutine(Init());
    }

    /// <summary>
    /// Entry sequence, run as one coroutine: battle report, then commander level-ups, then either
    /// the tutorial flow or the normal screen. Each yielded step finishes before the next starts,
    /// so dialogues and panels never overlap.
    /// </summary>
    IEnumerator Init()
    {
        // A pending battle result is fully played out and cleared before anything else happens.
        if (Informations.Instance.battleReport != null)
        {
            yield return StartCoroutine(ICheckBattleReport());
        }


        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        // Starts the level-up pass with the skill-panel handshake cleared.
        selectNewSkill = false;

        // Walks fleets from last to first and checks only those with lost == 0. Each commander's
        // level-ups, panel and skill pick included, finish before the next fleet is checked.
        for (int i = player.fleets.Count - 1; i >= 0; i--)
        {
            if (player.fleets[i].lost == 0)
            {
                yield return StartCoroutine(CheckCommanderLevelUp(player.fleets[i].commander));
            }
        }


        // Controller.teaching false means the tutorial question has not been asked yet. The
        // faction's opening dialogue plays if startDialogue is positive, then ITeachingAsk shows
        // the question. Input stays off on this path because either answer leads on to ITeaching
        // or back into Init.
        if (!Controller.teaching)
        {
            if (player.startDialogue > 0)
            {
                yield return StartCoroutine(owner.dialogueCtrl.Dialogue(player.startDialogue, null, true));
            }

            yield return StartCoroutine(ITeachingAsk());
        }
        else
        {
            // With a tutorial step running and not yet settled on this entry, a reported success
            // or a passed deadline plays the step's result instead of the normal screen. Example:
            // step 1 started in month 3 sets teachStepTime to 4; entering in month 4 without
            // success gives 4 <= 4 and runs ITeachingResult(false).
            if (Controller.teachStep > 0 && !Informations.Instance.skipTeaching)
            {
                if (Informations.Instance.teachStepSuccess || Informations.Instance.teachStepTime <= Controller.month)
                {
                    if (Informations.Instance.teachStepSuccess)
                    {
                        yield return StartCoroutine(ITeachingResult(true));
                        yield break;
                    }

                    if (Informations.Instance.teachStepTime > Controller.month)
                    {
                        yield break;
                    }

                    yield return StartCoroutine(ITeachingResult(false));
                    yield break;
                }
            }

            // Outside a tutorial step, the first month of each twelve opens the mission check
            // state; for month 13, 13 % 12 is 1. skipMeeting keeps it from opening again while the
            // flag stays set.
            if (Controller.teachStep == 0 && Controller.month % 12 == 1 && !Informations.Instance.skipMeeting)
            {
                owner.ChangeState<StrategyMissionShortCheckState>();
                yield break;

            }
            // Both flags are set once the checks above have been passed, so a later Init while
            // they remain set goes straight to the normal screen.
            Informations.Instance.skipTeaching = true;
            Informations.Instance.skipMeeting = true;
          

                // Background music follows the player's faction side; a value outside 1 to 7
                // leaves the current music playing.
                switch (player.factionSide)
                {
                    case 1:
                        SoundController.Instance.PlayBackgroundMusic("Music/04FactionSide1Strategy");
                        break;
                    case 2:
                        SoundController.Instance.PlayBackgroundMusic("Music/05FactionSide2Strategy");
                        break;
                    case 3:
                        SoundController.Instance.PlayBackgroundMusic("Music/06FactionSide3Strategy");
                        break;
                    case 4:
                        SoundController.Instance.PlayBackgroundMusic("Music/07FactionSide4Strategy");
                        break;
                    case 5:
                        SoundController.Instance.PlayBackgroundMusic("Music/08FactionSide5Strategy");
                        break;
                    case 6:
                        SoundController.Instance.PlayBackgroundMusic("Music/09FactionSide6Strategy");
                        break;
                    case 7:
                        SoundController.Instance.PlayBackgroundMusic("Music/10FactionSide7Strategy");
                        break;
                }
             




            // The top menu is placed at its raised position and slides to the centre only when it
            // is hidden; when already shown it is left where it is.
            if (!owner.strategyUpUI.gameObject.activeSelf)
            {
                owner.strategyUpUI.anchoredPosition = owner.upMenuTransformUp;
                owner.strategyUpUI.gameObject.SetActive(true);

                owner.upUICtrl.Show();
                owner.strategyUpUI.AnchorTo(owner.upMenuTransformCenter, 0.2f);
            }

            // The bottom bar and the mission panel animate in without being awaited, and input
            // opens at the same time.
            StartCoroutine(DownUIUp());
            StartCoroutine(ICheckMissionUI());

            owner.isCamControll = true;
            inState = true;

            // firstCheck is armed last so that the first click after entry is always processed by
            // SelectPoint.
            firstCheck = true;
        }
    }

    /// <summary>
    /// Each button starts a coroutine rather than acting directly, so the handler can wait for
    /// sounds and slide animations before changing state.
    /// </summary>
    protected override void AddListeners()
    {
        owner.upUICtrl.policyButton.onClick.AddListener(() => { StartCoroutine(IPolicyButton()); });
        owner.upUICtrl.diplomacyButton.onClick.AddListener(() => { StartCoroutine(IDiplomacyButton()); });
        owner.upUICtrl.manageButton.onClick.AddListener(() => { StartCoroutine(IManageButton()); });
        owner.upUICtrl.systemButton.onClick.AddListener(() => { StartCoroutine(ISystemButton()); });
        owner.upUICtrl.personnelButton.onClick.AddListener(() => { StartCoroutine(IPersonnelButton()); });
        owner.upUICtrl.saveButton.onClick.AddListener(() => { StartCoroutine(ISaveButton()); });
        owner.upUICtrl.loadButton.onClick.AddListener(() => { StartCoroutine(ILoadButton()); });
        owner.upUICtrl.exitButton.onClick.AddListener(() => { StartCoroutine(IExitButton()); });
        owner.downUICtrl.endMonthButton.onClick.AddListener(() => { StartCoroutine(IEndMonthButton()); });
        owner.downUICtrl.leftArrow.onClick.AddListener(() => { StartCoroutine(ILeftArrow()); });
        owner.downUICtrl.rightArrow.onClick.AddListener(() => { StartCoroutine(IRightArrow()); });

        // The history button is wired only during a tutorial step or while towerHeavenTime is
        // positive; the mission button only when a strategy mission exists.
        if (Controller.teachStep>0 || Informations.Instance.towerHeavenTime > 0)
        {
            owner.missionCtrl.historyButton.onClick.AddListener(() => { StartCoroutine(IHistoryMissionUI()); });
        }

        if (Informations.Instance.strategyMission!=null)
        {
            owner.missionCtrl.strategyButton.onClick.AddListener(() => { StartCoroutine(IStrategyMissionUI()); });
        }

    }

    /// <summary>
    /// Clears every button this state may have wired, including the tile-select buttons and both
    /// mission buttons whether or not AddListeners set them. No old handler can fire once a
    /// transition has started.
    /// </summary>
    protected override void RemoveListeners()
    {
        owner.upUICtrl.policyButton.onClick.RemoveAllListeners();
        owner.upUICtrl.diplomacyButton.onClick.RemoveAllListeners();
        owner.upUICtrl.manageButton.onClick.RemoveAllListeners();
        owner.upUICtrl.personnelButton.onClick.RemoveAllListeners();
        owner.upUICtrl.systemButton.onClick.RemoveAllListeners();
        owner.upUICtrl.saveButton.onClick.RemoveAllListeners();
        owner.upUICtrl.loadButton.onClick.RemoveAllListeners();
        owner.upUICtrl.exitButton.onClick.RemoveAllListeners();
        owner.downUICtrl.endMonthButton.onClick.RemoveAllListeners();
        owner.downUICtrl.leftArrow.onClick.RemoveAllListeners();
        owner.downUICtrl.rightArrow.onClick.RemoveAllListeners();
        owner.tileSelectPlanetButton.onClick.RemoveAllListeners();
        owner.tileSelectFleetButton.onClick.RemoveAllListeners();

        // The fleet head buttons are wired in DownUIUp rather than AddListeners, so they are
        // cleared here one by one.
        int num = owner.downUICtrl.fleetButtons.Length;
        for (int i = 0; i < num; i++)
        {
            owner.downUICtrl.fleetButtons[i].onClick.RemoveAllListeners();
        }

        owner.missionCtrl.historyButton.onClick.RemoveAllListeners();
        owner.missionCtrl.strategyButton.onClick.RemoveAllListeners();

    }


    /// <summary>
    /// Checked every frame, but everything below runs only while inState is set.
    /// </summary>
    void Update()
    {
        if (inState)
        {
            // A click that is not over any UI element is converted from screen to world to a map
            // grid point and handed to SelectPoint, which checks that the point is valid.
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Point point = owner.PostoPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));

                    StartCoroutine(SelectPoint(point));
                }
            }
            else
            {
                // A click over UI is raycast against all UI under the cursor. If any hit is on the
                // minmap layer, the minimap box jumps to the cursor and SetMinmapBox clamps it and
                // moves the camera.
                if (Input.GetMouseButtonDown(0))
                {
                    PointerEventData data = new PointerEventData(EventSystem.current);
                    data.position = Input.mousePosition;
                    List<RaycastResult> list1 = new List<RaycastResult>();

                    EventSystem.current.RaycastAll(data, list1);

                    bool hitMinmap = false;
                    for (int i = 0; i < list1.Count; i++)
                    {
                        if (list1[i].gameObject.layer == LayerMask.NameToLayer("minmap"))
                        {
                            hitMinmap = true;
                            break;

                        }
                    }

                    if (hitMinmap)
                    {
                        owner.upUICtrl.minmapBox.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                        SetMinmapBox();
                    }

                }
            }




            // Keys 1 to 9 pick a fleet on the current bottom-bar page of nine: id = key index +
            // (page - 1) * 9, so key 3 on page 2 gives 2 + 9 = 11. The id must be below the fleet
            // count and the fleet must have lost == 0, otherwise the key does nothing. The else-if
            // chain handles only one key per frame.
            int page = owner.downUICtrl.currentPage;
            Faction player = Informations.Instance.GetFaction(Controller.playFaction);

            if (Input.GetKeyUp(KeyCode.Alpha1) || Input.GetKeyUp(KeyCode.Keypad1))
            {
                int id = 0 + (page - 1) * 9;
                if (id < player.fleets.Count && player.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha2) || Input.GetKeyUp(KeyCode.Keypad2))
            {
                int id = 1 + (page - 1) * 9;
                if (id < player.fleets.Count && player.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha3) || Input.GetKeyUp(KeyCode.Keypad3))
            {
                int id = 2 + (page - 1) * 9;
                if (id < player.fleets.Count && player.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha4) || Input.GetKeyUp(KeyCode.Keypad4))
            {
                int id = 3 + (page - 1) * 9;
                if (id < player.fleets.Count && player.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha5) || Input.GetKeyUp(KeyCode.Keypad5))
            {
                int id = 4 + (page - 1) * 9;
                if (id < player.fleets.Count && player.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha6) || Input.GetKeyUp(KeyCode.Keypad6))
            {
                int id = 5 + (page - 1) * 9;
                if (id < player.fleets.Count && player.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha7) || Input.GetKeyUp(KeyCode.Keypad7))
            {
                int id = 6 + (page - 1) * 9;
                if (id < player.fleets.Count && player.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha8) || Input.GetKeyUp(KeyCode.Keypad8))
            {
                int id = 7 + (page - 1) * 9;
                if (id < player.fleets.Count && player.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha9) || Input.GetKeyUp(KeyCode.Keypad9))
            {
                int id = 8 + (page - 1) * 9;
                if (id < player.fleets.Count && player.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Q) || Input.GetKeyUp(KeyCode.PageUp))
            {
                if (owner.downUICtrl.leftArrow.enabled)
                {
                    StartCoroutine(ILeftArrow());
                }

            }
            else if (Input.GetKeyUp(KeyCode.E) || Input.GetKeyUp(KeyCode.PageDown))
            {
                if (owner.downUICtrl.rightArrow.enabled)
                {
                    StartCoroutine(IRightArrow());
                }
            }


        }
    }

    public override void Exit()
    {
        // Stops Update's input handling before the base exit runs.
        inState = false;
        base.Exit();
    }
  
    /// <summary>
    /// Keeps the minimap box inside a range chosen by the camera's orthographic size (3, 4, or any
    /// other value) and moves the camera to match. The box's anchored position is clamped, written
    /// back, then divided by 3 to give the camera position. Example at size 3: an anchored x of 90
    /// clamps to 68, and the camera goes to x = 68 / 3, about 22.7.
    /// </summary>
    private void SetMinmapBox()
    {
        float xMin = 0, xMax = 0, yMin = 0, yMax = 0;

        if (Camera.main.orthographicSize == 3)
        {
            xMin = -66f;
            xMax = 68f;

            yMin = -33f;
            yMax = 33f;

        }
        else if (Camera.main.orthographicSize == 4)
        {
            xMin = -72f;
            xMax = 74.5f;

            yMin = -36f;
            yMax = 36f;

        }
        else
        {
            xMin = -78f;
            xMax = 83f;

            yMin = -39f;
            yMax = 39f;
        }


        float anchoredPositionX = Mathf.Clamp(owner.upUICtrl.minmapBox.anchoredPosition.x, xMin, xMax);
        float anchoredPositionY = Mathf.Clamp(owner.upUICtrl.minmapBox.anchoredPosition.y, yMin, yMax);

        owner.upUICtrl.minmapBox.anchoredPosition = new Vector2(anchoredPositionX, anchoredPositionY);

        owner.SetCam(new Vector3(anchoredPositionX / 3, anchoredPositionY / 3, 0));
    }


    /// <summary>
    /// Acts only on a valid point that differs from the current selection, or on the first click
    /// after entry. The point is stored and the grid redrawn, then the cell's contents choose the
    /// next state. An empty cell just becomes the selection, and input stays on.
    /// </summary>
    private IEnumerator SelectPoint(Point point)
    {
        if (owner.CheckPoint(point))
        {
            if (firstCheck || owner.selectPoint != point)
            {
                if (firstCheck)
                {
                    firstCheck = false;
                }

                owner.selectPoint = point;
                StrategyPoint p = owner.GetStrategyPoint(point);

                owner.CreateSelectGrid();

                // Planet and fleet together go to the choose state, a fleet alone to the fleet
                // state; both wait for AllButtonsDisable to hide the side panels before switching.
                if (p.planet != null && p.fleet != null)
                {
                    inState = false;
                    yield return StartCoroutine(AllButtonsDisable());
                    owner.ChangeState<StrategyChooseFleetPlaentState>();
                }
                else if (p.planet != null && p.fleet == null)
                {
                    // A planet alone goes straight to planet management without disabling buttons.
                    // The bottom bar is hidden without waiting, and the manage button is marked
                    // selected as IManageButton does.
                    inState = false;
                    StartCoroutine(DownUIDown());
                    owner.upUICtrl.manageButton.GetComponent<SelectButton>().Select();
                    owner.ChangeState<StrategyPlanetManageState>();

                }
                else if (p.planet == null && p.fleet != null)
                {

                    inState = false;
                    yield return StartCoroutine(AllButtonsDisable());
                    owner.ChangeState<StrategyFleetMainState>();

                }
            }

        }
    }

    /// <summary>
    /// Shared pattern of the menu handlers: stop input, drop listeners so a second click cannot
    /// start another transition, clear the selection, play a sound and highlight the button. After
    /// 0.1 s the bottom bar, system list and mission panel slide out together. A further 0.2 s wait
    /// matches their 0.2 s animations before the state changes.
    /// </summary>
    IEnumerator IPolicyButton()
    {
        inState = false;
        RemoveListeners();

        owner.selectPoint = new Point(-1, -1);

        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.upUICtrl.policyButton.GetComponent<SelectButton>().Select();



        yield return new WaitForSeconds(0.1f);

        StartCoroutine(DownUIDown());
        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
        

        yield return new WaitForSeconds(0.2f);
        owner.ChangeState<StrategyPolicyState>();
    }

    IEnumerator IDiplomacyButton()
    {
        inState = false;
        RemoveListeners();

        owner.selectPoint = new Point(-1, -1);
        // Also resets diplomacyCtrl.target to 0 before the diplomacy state opens.
        owner.diplomacyCtrl.target = 0;

        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.upUICtrl.diplomacyButton.GetComponent<SelectButton>().Select();



        yield return new WaitForSeconds(0.1f);

        StartCoroutine(DownUIDown());
        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
        

        yield return new WaitForSeconds(0.2f);
        owner.ChangeState<StrategyDiplomacyState>();
    }

    /// <summary>
    /// Opens planet management with no point selected, unlike the map route in SelectPoint, which
    /// keeps the clicked planet selected.
    /// </summary>
    IEnumerator IManageButton()
    {
        inState = false;
        RemoveListeners();

        owner.selectPoint = new Point(-1, -1);

        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.upUICtrl.manageButton.GetComponent<SelectButton>().Select();

        yield return new WaitForSeconds(0.1f);

        

        StartCoroutine(DownUIDown());
        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
    

        yield return new WaitForSeconds(0.2f);
        owner.ChangeState<StrategyPlanetManageState>();
    }

    /// <summary>
    /// Same exit sequence as IPolicyButton, ending in the personnel state.
    /// </summary>
    IEnumerator IPersonnelButton()
    {
        inState = false;
        RemoveListeners();

        owner.selectPoint = new Point(-1, -1);

        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.upUICtrl.personnelButton.GetComponent<SelectButton>().Select();

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(DownUIDown());
        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
        

        yield return new WaitForSeconds(0.2f);
        owner.ChangeState<StrategyPersonnelState>();
    }

    /// <summary>
    /// Toggles the system list without leaving the state, so listeners stay in place. Select is
    /// read back after 0.2 s: when the button ends up selected the list slides in, otherwise it
    /// slides out, and input is turned back on either way.
    /// </summary>
    IEnumerator ISystemButton()
    {
        inState = false;

        owner.selectPoint = new Point(-1, -1);
        // Unlike the other menu handlers it also clears the selection grid, since the map stays on
        // screen.
        owner.ClearGrid();

        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        owner.upUICtrl.systemButton.GetComponent<SelectButton>().Select();

        yield return new WaitForSeconds(0.2f);

        if (owner.upUICtrl.systemButton.GetComponent<SelectButton>().selected)
        {
            yield return StartCoroutine(SystemButtosIn());
        }
        else
        {
            yield return StartCoroutine(SystemButtonsOut());
        }

        inState = true;
    }

    /// <summary>
    /// The bottom bar's slide is awaited before the exit confirmation state opens, while the system
    /// list and mission panel animate out alongside it.
    /// </summary>
    IEnumerator IExitButton()
    {
        inState = false;
        RemoveListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return new WaitForSeconds(0.1f);

        owner.selectPoint = new Point(-1, -1);
        owner.ClearGrid();

        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
        
        yield return StartCoroutine(DownUIDown());
        owner.ChangeState<StrategyExitCheckState>();
    }

    /// <summary>
    /// Ends the player's month, first checking whether anything is left to do. After the panels are
    /// hidden it either asks for confirmation or passes the turn to the enemy month.
    /// </summary>
    IEnumerator IEndMonthButton()
    {
        inState = false;
        RemoveListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return new WaitForSeconds(0.1f);

        owner.selectPoint = new Point(-1, -1);
        owner.ClearGrid();

        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
       
        yield return StartCoroutine(DownUIDown());

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);

        // A policy counts as learned if any of the first 30 entries of policyStatus has learned ==
        // 1; exactly 30 entries are read.
        bool policyLearned = false;
        for (int i = 0; i < 30; i++)
        {
            if (player.policyStatus[i].learned == 1)
            {
                policyLearned = true;
                break;
            }
        }

        // Only when no policy is learned is affordability checked; with one learned,
        // policyLearnable stays false. The check looks for any able policy whose cost fits in
        // gold. Example: gold 500 with every able policy needing 800 leaves it false.
        bool policyLearnable = false;
        List<int> ableToLearn = player.GetAblePolicy();
        if (!policyLearned && ableToLearn.Count > 0)
        {
            for (int j = ableToLearn.Count - 1; j >= 0; j--)
            {
                int p = ableToLearn[j];

                if (player.gold >= player.GetPolicyNeedGold(p))
                {
                    policyLearnable = true;
                    break;
                }
            }
        }

        // A fleet that can still act is one with lost == 0 and actOver false; one such fleet is
        // enough.
        bool fleetActable = false;
        for (int i = player.fleets.Count - 1; i >= 0; i--)
        {
            if (player.fleets[i].lost == 0 && !player.fleets[i].actOver)
            {
                fleetActable = true;
                break;
            }
        }

        // Either an affordable policy or an idle fleet sends the player to the confirmation state.
        // Otherwise the top menu is hidden, actingFaction is set to 0, and the enemy month starts.
        if (policyLearnable || fleetActable)
        {
            owner.ChangeState<StrategyEndMonthCheckState>();
        }
        else
        {
            yield return StartCoroutine(UpUIUp());

            Informations.Instance.actingFaction = 0;
            owner.ChangeState<StrategyEnemyMonthState>();
        }
    }

    /// <summary>
    /// Plays a sound and waits for the bottom bar's page change; both the arrow buttons and the Q
    /// and Page Up keys in Update use it.
    /// </summary>
    IEnumerator ILeftArrow()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return owner.downUICtrl.IPageUp();
    }

    /// <summary>
    /// Mirror of ILeftArrow for the next page; both the right arrow button and the E and Page Down
    /// keys use it.
    /// </summary>
    IEnumerator IRightArrow()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return owner.downUICtrl.IPageDown();
    }

    /// <summary>
    /// Ignored when this fleet is already selected and its data panel is showing. Otherwise it
    /// stores the id, updates the head buttons, selects the fleet's map point and enters the fleet
    /// state once the panels are hidden.
    /// </summary>
    IEnumerator SelectFleet(int id)
    {
        if (owner.downUICtrl.selectPlayerFleet != id || !owner.downUICtrl.selectFleetDataBack.gameObject.activeSelf)
        {
            inState = false;

            SoundController.Instance.PlaySound("Effect/UI/buttonL");

            owner.downUICtrl.selectPlayerFleet = id;
            Faction player = Informations.Instance.GetFaction(Controller.playFaction);

            Fleet selectFleet = player.fleets[owner.downUICtrl.selectPlayerFleet];

            int num = player.fleets.Count;

            bool showMove = false;
            // showMove is true only when the fleet's moveBackPoint is a valid point and the fleet
            // has not finished acting; the same value is passed to every head button.
            if (owner.CheckPoint(selectFleet.moveBackPoint) && !selectFleet.actOver)
            {
                showMove = true;
            }

            // Calls Select(true, ...) on the chosen fleet's head button and Select(false, ...) on
            // the rest. fleetButtons is indexed by fleet index, so it needs at least as many
            // entries as player.fleets.
            for (int i = 0; i < num; i++)
            {
                if (i == owner.downUICtrl.selectPlayerFleet)
                    owner.downUICtrl.fleetButtons[i].GetComponent<FleetHeadButton>().Select(true, showMove);
                else
                    owner.downUICtrl.fleetButtons[i].GetComponent<FleetHeadButton>().Select(false, showMove);
            }




            owner.selectPoint = player.fleets[id].point;
            yield return StartCoroutine(AllButtonsDisable());
            owner.ChangeState<StrategyFleetMainState>();
        }



    }

    /// <summary>
    /// Slides the bottom bar up from below when it is hidden and waits 0.2 s, or just refreshes it
    /// through Show when it is visible. Either way it then wires every fleet head button to
    /// SelectFleet.
    /// </summary>
    private IEnumerator DownUIUp()
    {
        if (!owner.strategyDownUI.gameObject.activeSelf)
        {
            owner.strategyDownUI.anchoredPosition = owner.downMenuTransformDown;
            owner.strategyDownUI.gameObject.SetActive(true);

            owner.downUICtrl.Show();
            owner.strategyDownUI.AnchorTo(owner.downMenuTransformCenter, 0.2f);
            yield return new WaitForSeconds(0.2f);

        }
        else
        {
            owner.downUICtrl.Show();
        }




        int num = owner.downUICtrl.fleetButtons.Length;
        for (int i = 0; i < num; i++)
        {
            // The loop index is copied into order because a C# for-loop variable is shared across
            // iterations; without the copy every lambda would see the final value of i.
            int order = i;
            owner.downUICtrl.fleetButtons[i].onClick.AddListener(() => { StartCoroutine(SelectFleet(order)); });
        }
    }

    /// <summary>
    /// Does nothing when the bar is already hidden; otherwise it slides down, waits out the 0.2 s
    /// animation and then deactivates.
    /// </summary>
    private IEnumerator DownUIDown()
    {
        if (owner.strategyDownUI.gameObject.activeSelf)
        {
            owner.strategyDownUI.AnchorTo(owner.downMenuTransformDown, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.strategyDownUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same as DownUIDown for the top menu, used only when the turn passes to the enemy month.
    /// </summary>
    private IEnumerator UpUIUp()
    {
        if (owner.strategyUpUI.gameObject.activeSelf)
        {
            owner.strategyUpUI.AnchorTo(owner.upMenuTransformUp, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.strategyUpUI.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Always starts from the offscreen right position, so calling it while the list is showing
    /// makes the list jump back and slide in again.
    /// </summary>
    private IEnumerator SystemButtosIn()
    {
        owner.upUICtrl.systemListBack.anchoredPosition = owner.topRightMenuTransformRight;
        owner.upUICtrl.systemListBack.gameObject.SetActive(true);

        owner.upUICtrl.systemListBack.AnchorTo(owner.topRightMenuTransformCenter, 0.2f);

        yield return new WaitForSeconds(0.2f);

    }

    /// <summary>
    /// Runs only when the list is showing. After sliding out it calls Select again if the system
    /// button is still selected, leaving it unselected so the next ISystemButton press reads
    /// selected and slides the list in.
    /// </summary>
    private IEnumerator SystemButtonsOut()
    {
        if (owner.upUICtrl.systemListBack.gameObject.activeSelf)
        {
            owner.upUICtrl.systemListBack.AnchorTo(owner.topRightMenuTransformRight, 0.2f);

            yield return new WaitForSeconds(0.2f);

            owner.upUICtrl.systemListBack.gameObject.SetActive(false);

            if (owner.upUICtrl.systemButton.GetComponent<SelectButton>().selected)
            {
                owner.upUICtrl.systemButton.GetComponent<SelectButton>().Select();
            }

        }
    }


    #region 获得经验&等级

    /// <summary>
    /// Recurses once per level gained. While the commander is below 10 stars and NextExp is 0, it
    /// levels up, has the counsellor announce it, shows the skill panel, waits for a pick and then
    /// checks again. A commander owed two levels gets two announcements and two picks in a row.
    /// </summary>
    IEnumerator CheckCommanderLevelUp(int co)
    {
        Commander commander = Informations.Instance.GetCommander(co);
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);

        if (commander.star < 10 && commander.NextExp == 0)
        {
            CommanderLevelUpReport report = commander.CommanderLevelUp(co);

            string des = LanguageCollect.Instance.GetMenuName(2226, LanguageCollect.Instance.GetMenuName(commander.name), LanguageCollect.Instance.GetMenuName(player.leaderTitle));
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), des, null, true));

            yield return StartCoroutine(ILevelUpUIIn(report));

            yield return StartCoroutine(CheckCommanderLevelUp(co));

        }
    }

    /// <summary>
    /// Places the level-up panel offscreen right, fills it from the report, and rewires the three
    /// skill buttons and the OK button. Old listeners are removed first so handlers from an earlier
    /// report do not stay attached. After the 0.2 s slide it sets selectNewSkill and waits until
    /// ILevelUpUIOut clears it, which follows OK through GetSkill.
    /// </summary>
    IEnumerator ILevelUpUIIn(CommanderLevelUpReport report)
    {
        owner.coLvUpCtrl.GetComponent<RectTransform>().anchoredPosition = owner.middleMenuTransformRight;
        owner.coLvUpCtrl.gameObject.SetActive(true);

        owner.coLvUpCtrl.Show(report);

        for (int i = 0; i < 3; i++)
        {
            // The index is copied into j so that each skill button's lambda keeps its own slot
            // number.
            int j = i;
            owner.coLvUpCtrl.skillButtons[j].onClick.RemoveAllListeners();
            owner.coLvUpCtrl.skillButtons[j].onClick.AddListener(() => { StartCoroutine(SelectSkill(j)); });
        }

        owner.coLvUpCtrl.okButton.onClick.RemoveAllListeners();
        owner.coLvUpCtrl.okButton.onClick.AddListener(() => { StartCoroutine(GetSkill(report)); });



        owner.coLvUpCtrl.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);

        selectNewSkill = true;

        yield return new WaitUntil(() => !selectNewSkill);
    }

    /// <summary>
    /// After a short delay it records the chosen slot, 0 to 2, in coLvUpCtrl.select and refreshes
    /// the panel's highlight; GetSkill reads this value.
    /// </summary>
    IEnumerator SelectSkill(int order)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        owner.coLvUpCtrl.select = order;
        owner.coLvUpCtrl.ShowSelectSkill();

    }

    /// <summary>
    /// Adds the chosen skill to the first empty slot among the commander's first nine, where 0
    /// marks empty. If the skill appears before any empty slot the scan stops without change, and
    /// with all nine holding other skills nothing is added. Example: slots 5, 8, 0, ... and new
    /// skill 12 put 12 in slot 2.
    /// </summary>
    IEnumerator GetSkill(CommanderLevelUpReport report)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        Commander commander = Informations.Instance.GetCommander(report.commanderId);
        int newSkill = report.newSkills[owner.coLvUpCtrl.select];

        for (int i = 0; i < 9; i++)
        {
            if (commander.skills[i] == newSkill)
            {
                break;
            }

            if (commander.skills[i] == 0)
            {
                commander.skills[i] = newSkill;
                break;
            }
        }

        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(ILevelUpUIOut());
    }

    /// <summary>
    /// selectNewSkill is cleared only after the panel has gone, so ILevelUpUIIn resumes once the
    /// slide-out has finished.
    /// </summary>
    IEnumerator ILevelUpUIOut()
    {
        if (owner.coLvUpCtrl.gameObject.activeSelf)
        {
            owner.coLvUpCtrl.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.coLvUpCtrl.gameObject.SetActive(false);

            selectNewSkill = false;

        }

    }
    #endregion
    #region BattleReport

    /// <summary>
    /// Plays the stored battle result on the map, applies its consequences, and then clears
    /// Informations.Instance.battleReport. Judged by what each case does, result 0 is an attacker
    /// win, 1 an attacker defeat and 2 an attacker retreat. Any other value only clears the report.
    /// </summary>
    IEnumerator ICheckBattleReport()
    {
        if (Informations.Instance.battleReport != null)
        {
            BattleReport report = Informations.Instance.battleReport;
            Faction player = Informations.Instance.GetFaction(Controller.playFaction);

            // The defending side's position and faction come from the defence fleet when there is
            // one, otherwise from the attacked planet.
            Point defencePoint = new Point(-1, -1);
            int defenceFaction = 0;

            if (report.defenceFleet != null)
            {
                defencePoint = report.defenceFleet.point;
                defenceFaction = report.defenceFleet.faction;

            }
            else
            {
                defencePoint = Informations.Instance.GetPlanet(report.planetId).point;
                defenceFaction = Informations.Instance.GetPlanet(report.planetId).faction;
            }


            switch (report.result)
            {
                #region 进攻一方城池
                case 0:
                    {
                        string end0 = LanguageCollect.Instance.GetMenuName(2282);
                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), end0, null, true));
                        yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(defencePoint)));



                        // A beaten defence fleet is taken off the map: lost becomes 3, its last
                        // position goes into deadPoint, its commander is removed as governor, and
                        // its grid cell and map object are cleared. The point is copied before
                        // being set to (-1, -1) because the cell lookup needs the old position.
                        if (report.defenceFleet != null)
                        {
                            report.defenceFleet.status = FleetStatement.NORMAL;
                            report.defenceFleet.lost = 3;
                            report.defenceFleet.deadPoint = report.defenceFleet.point;
                            Informations.Instance.GetFaction(report.defenceFleet.faction).RemoveGovernor(report.defenceFleet.commander);
                            Point pointbackup = new Point(report.defenceFleet.point.x, report.defenceFleet.point.y);

                            report.defenceFleet.point = new Point(-1, -1);

                            owner.GetStrategyPoint(pointbackup).fleet = null;
                            Destroy(report.defenceFleet.controller.gameObject);

                        }

                        // Same removal for the defending aid fleet; here the cell is cleared
                        // before point is overwritten, which keeps the same ordering.
                        if (report.defenceAidFleet != null)
                        {
                            report.defenceAidFleet.status = FleetStatement.NORMAL;
                            report.defenceAidFleet.lost = 3;
                            report.defenceAidFleet.deadPoint = report.defenceAidFleet.point;
                            Informations.Instance.GetFaction(report.defenceAidFleet.faction).RemoveGovernor(report.defenceAidFleet.commander);
                            owner.GetStrategyPoint(report.defenceAidFleet.point).fleet = null;
                            report.defenceAidFleet.point = new Point(-1, -1);
                            Destroy(report.defenceAidFleet.controller.gameObject);
                        }


                        Commander attactCommander = Informations.Instance.GetCommander(report.attackFleet.commander);
                        string end1 = LanguageCollect.Instance.GetMenuName(2283);
                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.attackFleet.commander, end1, null, true));

                        // A player-owned aid fleet gets a line of dialogue. An AI one levels up in
                        // a loop while it is below 10 stars and its exp reaches
                        // StarExpTable[star], which relies on AIGetLevelUp to move star or exp on.
                        if (report.attackAidFleet != null)
                        {
                            Commander aidcommander = Informations.Instance.GetCommander(report.attackAidFleet.commander);

                            if (report.attackAidFleet.faction == Controller.playFaction)
                            {

                                string end3 = LanguageCollect.Instance.GetMenuName(2273);
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.attackAidFleet.commander, end3, null, true));
                            }
                            else
                            {
                                while (aidcommander.star < 10 && aidcommander.exp >= aidcommander.StarExpTable[aidcommander.star])
                                {
                                    aidcommander.AIGetLevelUp();
                                }
                            }
                            report.attackAidFleet.controller.Show();
                        }

                        // All five fort slots of the attacked planet are zeroed when it had any
                        // forts, and the planet's map object is refreshed.
                        if (report.planetId > 0 && Informations.Instance.GetPlanet(report.planetId).FortCount() > 0)
                        {
                            Planet defencePlanet = Informations.Instance.GetPlanet(report.planetId);

                            for (int i = 0; i < 5; i++)
                            {
                                defencePlanet.forts[i] = 0;
                            }

                            defencePlanet.controller.Show();
                        }

                        // The attacker moves along a path onto the defended point and is marked as
                        // having acted for this month.
                        yield return StartCoroutine(owner.RunPath(report.attackFleet, defencePoint));
                        report.attackFleet.actOver = true;
                        report.attackFleet.controller.Show();



                        // The prestige figure from GetBattlePrestige is shown before
                        // BattleModifyPrestige adjusts the winning and losing factions.
                        string desn4 = LanguageCollect.Instance.GetMenuName(2078, player.GetBattlePrestige(true).ToString());
                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(desn4, null, true));

                        Informations.Instance.GetFaction(report.attackFleet.faction).BattleModifyPrestige(true);
                        Informations.Instance.GetFaction(defenceFaction).BattleModifyPrestige(false);

                        yield return StartCoroutine(owner.CheckWinBonus(report.attackFleet));

                        if (report.attackAidFleet != null)
                        {
                            yield return StartCoroutine(owner.CheckWinBonus(report.attackAidFleet));
                        }



                        // Mission target 2 counts every defending fleet destroyed; target 3 counts
                        // only those whose faction equals the mission's targetCount. Under target
                        // 2, a win over a defence fleet and its aid adds 2.
                        if (Informations.Instance.strategyMission != null)
                        {
                            if (Informations.Instance.strategyMission.target == 2)
                            {
                                if (report.defenceFleet != null)
                                {
                                    Informations.Instance.strategyMissionCurrentCount += 1;
                                }

                                if (report.defenceAidFleet != null)
                                {
                                    Informations.Instance.strategyMissionCurrentCount += 1;
                                }
                            }


                            if (Informations.Instance.strategyMission.target == 3)
                            {
                                if (report.defenceFleet != null && report.defenceFleet.faction == Informations.Instance.strategyMission.targetCount)
                                {
                                    Informations.Instance.strategyMissionCurrentCount += 1;
                                }

                                if (report.defenceAidFleet != null && report.defenceAidFleet.faction == Informations.Instance.strategyMission.targetCount)
                                {
                                    Informations.Instance.strategyMissionCurrentCount += 1;
                                }
                            }
                        }


                        break;
                    }
                #endregion

                #region 进攻一方战败
                // Attacker defeat: both sides stay on the map and AI aid and defending commanders
                // take any level-ups owed. The attacker is marked as having acted, and prestige
                // and win bonuses go to the defence.
                case 1:
                    {

                        string end5 = LanguageCollect.Instance.GetMenuName(2284);
                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), end5, null, true));

                        Commander attackCommander = Informations.Instance.GetCommander(report.attackFleet.commander);
                        yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.attackFleet.point)));
                        string end6 = LanguageCollect.Instance.GetMenuName(2285);
                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.attackFleet.commander, end6, null, true));
                        if (report.attackAidFleet != null)
                        {
                            Commander aidCommander = Informations.Instance.GetCommander(report.attackAidFleet.commander);

                            if (report.attackAidFleet.faction == Controller.playFaction)
                            {
                                string end7 = LanguageCollect.Instance.GetMenuName(2278);
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(report.attackAidFleet.commander, end7, null, true));
                            }
                            else
                            {
                                while (aidCommander.star < 10 && aidCommander.exp >= aidCommander.StarExpTable[aidCommander.star])
                                {
                                    aidCommander.AIGetLevelUp();
                                }
                            }

                            report.attackAidFleet.controller.Show();
                        }


                        if (report.defenceFleet != null)
                        {
                            Commander defenceCommander = Informations.Instance.GetCommander(report.defenceFleet.commander);
                            while (defenceCommander.star < 10 && defenceCommander.exp >= defenceCommander.StarExpTable[defenceCommander.star])
                            {
                                defenceCommander.AIGetLevelUp();
                            }

                            report.defenceFleet.controller.Show();
                        }

                        if (report.defenceAidFleet != null)
                        {
                            Commander defenceCommander = Informations.Instance.GetCommander(report.defenceAidFleet.commander);
                            while (defenceCommander.star < 10 && defenceCommander.exp >= defenceCommander.StarExpTable[defenceCommander.star])
                            {
                                defenceCommander.AIGetLevelUp();
                            }

                            report.defenceAidFleet.controller.Show();
                        }

                        report.attackFleet.actOver = true;
                        report.attackFleet.controller.Show();

                        string end8 = LanguageCollect.Instance.GetMenuName(2062, player.GetBattlePrestige(false).ToString());
                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(end8, null, true));

                        Informations.Instance.GetFaction(report.attackFleet.faction).BattleModifyPrestige(false);
                        Informations.Instance.GetFaction(defenceFaction).BattleModifyPrestige(true);

                        if (report.defenceFleet != null)
                        {
                            yield return StartCoroutine(owner.CheckWinBonus(report.defenceFleet));
                        }

                        if (report.defenceAidFleet != null)
                        {
                            yield return StartCoroutine(owner.CheckWinBonus(report.defenceAidFleet));
                        }

                        break;
                    }
                #endregion

                #region 进攻方撤退

                // Retreat: the attacking fleet, and its aid fleet if present, are removed from the
                // map the same way beaten defenders are in case 0. The camera move and counsellor
                // line for the aid fleet happen only when it is player-owned. Defenders then level
                // up and receive the prestige and win bonuses.
                case 2:
                    {

                        string end10 = LanguageCollect.Instance.GetMenuName(2286);
                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), end10, null, true));

                        yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.attackFleet.point)));

                        string ends10 = LanguageCollect.Instance.GetMenuName(2271, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(report.attackFleet.commander).name));
                        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), ends10, null, true));



                        report.attackFleet.status = FleetStatement.NORMAL;
                        report.attackFleet.lost = 3;
                        report.attackFleet.deadPoint = report.attackFleet.point;
                        Informations.Instance.GetFaction(report.attackFleet.faction).RemoveGovernor(report.attackFleet.commander);
                        owner.GetStrategyPoint(report.attackFleet.point).fleet = null;
                        report.attackFleet.point = new Point(-1, -1);
                        Destroy(report.attackFleet.controller.gameObject);

                        if (report.attackAidFleet != null)
                        {
                            if (report.attackAidFleet.faction == Controller.playFaction)
                            {
                                yield return StartCoroutine(owner.MoveCam(owner.PointtoPos(report.attackAidFleet.point)));
                                string endsa0 = LanguageCollect.Instance.GetMenuName(2271, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(report.attackAidFleet.commander).name));
                                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), endsa0, null, true));
                            }

                            report.attackAidFleet.status = FleetStatement.NORMAL;
                            report.attackAidFleet.lost = 3;
                            report.attackAidFleet.deadPoint = report.attackAidFleet.point;
                            Informations.Instance.GetFaction(report.attackAidFleet.faction).RemoveGovernor(report.attackAidFleet.commander);
                            owner.GetStrategyPoint(report.attackAidFleet.point).fleet = null;
                            report.attackAidFleet.point = new Point(-1, -1);
                            Destroy(report.attackAidFleet.controller.gameObject);
                        }


                        if (report.defenceFleet != null)
                        {
                            Commander defenceCommander = Informations.Instance.GetCommander(report.defenceFleet.commander);
                            while (defenceCommander.star < 10 && defenceCommander.exp >= defenceCommander.StarExpTable[defenceCommander.star])
                            {
                                defenceCommander.AIGetLevelUp();
                            }

                            report.defenceFleet.controller.Show();
                        }

                        if (report.defenceAidFleet != null)
                        {
                            Commander defenceCommander = Informations.Instance.GetCommander(report.defenceAidFleet.commander);
                            while (defenceCommander.star < 10 && defenceCommander.exp >= defenceCommander.StarExpTable[defenceCommander.star])
                            {
                                defenceCommander.AIGetLevelUp();
                            }

                            report.defenceAidFleet.controller.Show();
                        }

                        string ends11 = LanguageCollect.Instance.GetMenuName(2062, player.GetBattlePrestige(false).ToString());
                        yield return StartCoroutine(owner.dialogueCtrl.EventShort(ends11, null, true));

                        Informations.Instance.GetFaction(report.attackFleet.faction).BattleModifyPrestige(false);
                        Informations.Instance.GetFaction(defenceFaction).BattleModifyPrestige(true);

                        if (report.defenceFleet != null)
                        {
                            yield return StartCoroutine(owner.CheckWinBonus(report.defenceFleet));
                        }

                        if (report.defenceAidFleet != null)
                        {
                            yield return StartCoroutine(owner.CheckWinBonus(report.defenceAidFleet));
                        }
                        break;
                    }
                #endregion
            }

            // Cleared last, after every step above, so a report is never replayed on the next
            // entry.
            Informations.Instance.battleReport = null;

        }
    }


    #endregion

    /// <summary>
    /// Wraps missionCtrl's coroutine so it can be started from this component without being
    /// awaited.
    /// </summary>
    IEnumerator ICheckMissionUI()
    {
        yield return owner.missionCtrl.CheckMission();
    }

    /// <summary>
    /// Same exit sequence as the menu handlers, ending in the mission history state.
    /// </summary>
    IEnumerator IHistoryMissionUI()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        inState = false;
        RemoveListeners();

        owner.selectPoint = new Point(-1, -1);

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(DownUIDown());
        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
       
        yield return new WaitForSeconds(0.2f);
        owner.ChangeState<StrategyMissionHistoryUIState>();
    }

    /// <summary>
    /// Same exit sequence, ending in the short strategy mission view.
    /// </summary>
    IEnumerator IStrategyMissionUI()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        inState = false;
        RemoveListeners();

        owner.selectPoint = new Point(-1, -1);


        yield return new WaitForSeconds(0.1f);

        StartCoroutine(DownUIDown());
        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
        
        yield return new WaitForSeconds(0.2f);
        owner.ChangeState<StrategyMissionShortUIState>();
    }

    /// <summary>
    /// Same exit sequence, ending in the save state.
    /// </summary>
    IEnumerator ISaveButton()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        inState = false;
        RemoveListeners();

        owner.selectPoint = new Point(-1, -1);

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(DownUIDown());
        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
       
        yield return new WaitForSeconds(0.2f);
        owner.ChangeState<StrategySaveState>();
    }

    /// <summary>
    /// Same exit sequence, ending in the load state.
    /// </summary>
    IEnumerator ILoadButton()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        inState = false;
        RemoveListeners();

        owner.selectPoint = new Point(-1, -1);

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(DownUIDown());
        StartCoroutine(SystemButtonsOut());
        StartCoroutine(MissionUIOut());
       
        yield return new WaitForSeconds(0.2f);
        owner.ChangeState<StrategyLoadState>();
    }

    /// <summary>
    /// Wraps missionCtrl's slide-out so handlers here can start it alongside the other panel
    /// animations.
    /// </summary>
    IEnumerator MissionUIOut()
    {
        yield return owner.missionCtrl.UIOut();
    }

    /// <summary>
    /// Returns true when there is no mission, when it has succeeded before its month limit, or when
    /// the limit has been reached. It returns false only for a mission still running. Example:
    /// monthLimit 10 in month 8 without success gives false, and month 10 gives true.
    /// </summary>
    bool CheckStrategyMission()
    {
        bool jump = false;
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);

        if (Informations.Instance.strategyMission != null)
        {
            if (Informations.Instance.strategyMission.monthLimit > Controller.month && Informations.Instance.strategyMission.CheckSuccess())
            {
                jump = true;
            }
            else if (Informations.Instance.strategyMission.monthLimit <= Controller.month)
            {
                jump = true;
            }
        }
        else
        {
            jump = true;
        }

        return jump;
    }

    #region teaching
    /// <summary>
    /// Shows the mask and the counsellor's two-button question, then wires OK to start tutorial
    /// step 1 and Cancel to decline. Each answer handler removes only its own button's listeners.
    /// </summary>
    IEnumerator ITeachingAsk()
    {
        owner.dialogueCtrl.mask.SetActive(true);

        int counsellor = Informations.Instance.GetFaction(Controller.playFaction).GetCounsellor();
        int leaderTitle = Informations.Instance.GetFaction(Controller.playFaction).leaderTitle;

        yield return owner.dialogueCtrl.TalkTwoButton(counsellor, LanguageCollect.Instance.GetMenuName(2444, LanguageCollect.Instance.GetMenuName(leaderTitle)), 2751, 2752);
        owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(ITeaching(1)); });
        owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(INoTeaching()); });



    }

    /// <summary>
    /// Starts tutorial step num: values 1 to 4 set teachStep, and any other value sets it to 0,
    /// after which nothing more happens. Only num 1, the answer to the first question, plays the
    /// button sound.
    /// </summary>
    IEnumerator ITeaching(int num)
    {
        if (num == 1)
        {
            SoundController.Instance.PlaySound("Effect/UI/buttonH");
        }

        owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
        if (!Controller.teaching)
        {
            Controller.teaching = true;
        }



        if (num > 0 && num <= 4)
        {
            Controller.teachStep = num;
        }
        else
        {
            Controller.teachStep = 0;
        }

        if (Controller.teachStep > 0)
        {
            SoundController.Instance.PlayBackgroundMusic("Music/02Event");

            Faction player = Informations.Instance.GetFaction(Controller.playFaction);
            int leader = player.leader;
            int counsellor = player.GetCounsellor();
            int chiefStaff = player.GetChiefStaff();
            string playerTitle = LanguageCollect.Instance.GetMenuName(player.leaderTitle);



            // The step starts unsuccessful, so Init plays the success result only if
            // teachStepSuccess has been set true by the time it checks.
            Informations.Instance.teachStepSuccess = false;



            owner.dialogueCtrl.eventShowUI.anchoredPosition = owner.dialogueCtrl.menuTransformUp;
            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(true);

            owner.dialogueCtrl.eventShow.Show(Controller.playFaction, player.leader, counsellor, chiefStaff, 0);
            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformCenter, 0.2f);

            yield return new WaitForSeconds(0.5f);

            // Each step's dialogue ends by setting the deadline month that Init compares with
            // Controller.month. Steps 1 and 2 allow one month, step 3 five months, and step 4 sets
            // a fixed month 12. Example: step 3 begun in month 6 gives 11, so entering month 11
            // without success plays the failure.
            switch (Controller.teachStep)
            {
                case 1:

                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3811, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3812), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3813), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3814), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3815), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3816, LanguageCollect.Instance.GetMenuName(3806)), null, false));

                    Informations.Instance.teachStepTime = Controller.month + 1;

                    break;

                case 2:

                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3821, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3822), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3823), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3824, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3825), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3816, LanguageCollect.Instance.GetMenuName(3807)), null, false));


                    Informations.Instance.teachStepTime = Controller.month + 1;

                    break;

                case 3:

                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3830, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3831), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3832), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3833), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3834), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3835), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3836), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3816, LanguageCollect.Instance.GetMenuName(3808)), null, false));


                    Informations.Instance.teachStepTime = Controller.month + 5;

                    break;

                case 4:

                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3841), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3842), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3843), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3844), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(leader, LanguageCollect.Instance.GetMenuName(3845), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.RoomTalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3846, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3816, LanguageCollect.Instance.GetMenuName(3809)), null, false));


                    Informations.Instance.teachStepTime = 12;

                    break;
            }

            // skipMeeting is set so the yearly meeting check in Init does not also fire. After the
            // event panel slides away, the mission history state opens.
            Informations.Instance.skipMeeting = true;

            owner.dialogueCtrl.eventShowUI.AnchorTo(owner.dialogueCtrl.menuTransformUp, 0.2f);

            yield return new WaitForSeconds(0.2f);

            owner.dialogueCtrl.eventShowUI.gameObject.SetActive(false);

            owner.ChangeState<StrategyMissionHistoryUIState>();
        }

    }


    /// <summary>
    /// Declining still sets Controller.teaching, which marks the question as answered, and reruns
    /// Init, which then takes its other branch and shows the screen.
    /// </summary>
    IEnumerator INoTeaching()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");

        owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(Informations.Instance.GetFaction(Controller.playFaction).leader, LanguageCollect.Instance.GetMenuName(2738), null, true));

        Controller.teaching = true;
        StartCoroutine(Init());
    }

    /// <summary>
    /// Plays the outcome of the current step and applies its reward or penalty. Success gives 1000
    /// gold at step 1, 1000 supply at step 2, and 10 or 20 prestige at steps 3 and 4. Failure costs
    /// 5 prestige, or 10 at step 4.
    /// </summary>
    IEnumerator ITeachingResult(bool success)
    {
        owner.dialogueCtrl.mask.gameObject.SetActive(true);

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        int leader = player.leader;
        int counsellor = player.GetCounsellor();
        int chiefStaff = player.GetChiefStaff();


        string playerTitle = LanguageCollect.Instance.GetMenuName(player.leaderTitle);

        switch (Controller.teachStep)
        {
            case 1:

                if (success)
                {
                    SoundController.Instance.PlaySound("Effect/UI/battleWin");
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3817, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3818), null, false));

                    player.gold += 1000;
                    // The same amount is added to eventGold as well as to the faction's gold; step
                    // 2 does the same with eventSupply.
                    Informations.Instance.eventGold += 1000;


                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/battleFail");
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3819, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2062, "5"), null, false));

                    player.ModifyPrestige(-5);
                }

                break;

            case 2:
                if (success)
                {
                    SoundController.Instance.PlaySound("Effect/UI/battleWin");
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3826, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3827), null, false));

                    player.supply += 1000;
                    Informations.Instance.eventSupply += 1000;
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/battleFail");
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3828, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2062, "5"), null, false));

                    player.ModifyPrestige(-5);
                }

                break;

            case 3:

                if (success)
                {
                    SoundController.Instance.PlaySound("Effect/UI/battleWin");
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3837, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3838), null, false));

                    player.ModifyPrestige(10);
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/battleFail");
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(chiefStaff, LanguageCollect.Instance.GetMenuName(3839, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2062, "5"), null, false));

                    player.ModifyPrestige(-5);
                }

                break;

            case 4:

                if (success)
                {
                    SoundController.Instance.PlaySound("Effect/UI/battleWin");
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3847, playerTitle, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(3848), null, false));

                    player.ModifyPrestige(20);
                }
                else
                {
                    SoundController.Instance.PlaySound("Effect/UI/battleFail");
                    yield return StartCoroutine(owner.dialogueCtrl.TalkShort(counsellor, LanguageCollect.Instance.GetMenuName(3849, playerTitle), null, false));
                    yield return StartCoroutine(owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2062, "10"), null, false));

                    player.ModifyPrestige(-10);
                }

                break;
        }

        owner.dialogueCtrl.mask.gameObject.SetActive(false);

        // Steps 1 to 3 advance: teachStep is incremented inside the argument, so a step 2 result
        // leads to ITeaching(3). After step 4 the tutorial counters are reset and Init restarts
        // the screen.
        if (Controller.teachStep > 0 && Controller.teachStep < 4)
        {
            Informations.Instance.teachStepSuccess = false;

            yield return StartCoroutine(ITeaching(Controller.teachStep = Controller.teachStep + 1));
        }
        else
        {
            Controller.teachStep = 0;
            Informations.Instance.teachStepSuccess = false;
            Informations.Instance.teachStepTime = 0;

            StartCoroutine(Init());
        }
    }

    #endregion


    /// <summary>
    /// Enables the eleven buttons that AllButtonsDisable turns off. Enter calls it, so they work
    /// again after a state reached through the disable.
    /// </summary>
    private void AllButtonEnable()
    {
        owner.upUICtrl.policyButton.GetComponent<SelectButton>().Enable(true);
        owner.upUICtrl.diplomacyButton.GetComponent<SelectButton>().Enable(true);
        owner.upUICtrl.manageButton.GetComponent<SelectButton>().Enable(true);
        owner.upUICtrl.personnelButton.GetComponent<SelectButton>().Enable(true);
        owner.upUICtrl.systemButton.GetComponent<SelectButton>().Enable(true);
        owner.upUICtrl.saveButton.GetComponent<TalkUIButton>().Enable(true);
        owner.upUICtrl.loadButton.GetComponent<TalkUIButton>().Enable(true);
        owner.upUICtrl.exitButton.GetComponent<TalkUIButton>().Enable(true);
        owner.downUICtrl.endMonthButton.GetComponent<RightUIButton>().Enable(true);

        owner.missionCtrl.historyButton.GetComponent<ArrowLeftRightButton>().Enable(true);
        owner.missionCtrl.strategyButton.GetComponent<ArrowLeftRightButton>().Enable(true);
    }

    /// <summary>
    /// Disables the same eleven buttons and starts the system list sliding out. Only the mission
    /// panel's slide-out is awaited.
    /// </summary>
    IEnumerator AllButtonsDisable()
    {
        owner.upUICtrl.policyButton.GetComponent<SelectButton>().Enable(false);
        owner.upUICtrl.diplomacyButton.GetComponent<SelectButton>().Enable(false);
        owner.upUICtrl.manageButton.GetComponent<SelectButton>().Enable(false);
        owner.upUICtrl.personnelButton.GetComponent<SelectButton>().Enable(false);
        owner.upUICtrl.systemButton.GetComponent<SelectButton>().Enable(false);
        owner.upUICtrl.saveButton.GetComponent<TalkUIButton>().Enable(false);
        owner.upUICtrl.loadButton.GetComponent<TalkUIButton>().Enable(false);
        owner.upUICtrl.exitButton.GetComponent<TalkUIButton>().Enable(false);
        owner.downUICtrl.endMonthButton.GetComponent<RightUIButton>().Enable(false);

        owner.missionCtrl.historyButton.GetComponent<ArrowLeftRightButton>().Enable(false);
        owner.missionCtrl.strategyButton.GetComponent<ArrowLeftRightButton>().Enable(false);


        StartCoroutine(SystemButtonsOut());
        yield return StartCoroutine(MissionUIOut());
    }
}
