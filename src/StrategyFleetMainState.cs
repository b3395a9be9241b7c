/*
 * Runs the strategy-map mode in which one fleet is selected, and carries every action that fleet
 * can take. Enter takes the fleet at owner.selectPoint, wires the fleet-head buttons and slides in
 * the fleet data panel, followed by either the action menu (player fleets) or the info/cancel
 * menu. Update turns mouse input and keys into coroutines: a left click goes to SelectPoint, a
 * right click cancels whichever panel or dialogue is open, and digits and Q/E select or page fleet
 * heads. The actions are move, undo move, attack (with optional aid, then the Battle level or an
 * in-place auto battle), transfer, capture (followed by planet takeover, faction fall and prisoner
 * handling), train, recruit or disband, info and rest. Update and the coroutines share the flags
 * inState, attacking, transfering and the dialogue flags: a coroutine clears inState while panels
 * animate, and WaitUntil on a flag holds a coroutine until a button handler or a right click
 * clears it.
 */
using Seat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A StrategyState whose owner exposes the grid, the UI panels, the dialogue controller and the
/// state machine. Most transitions go through owner.ChangeState, and many of them first set
/// owner.backFleet to the current fleet.
/// </summary>
public class StrategyFleetMainState : StrategyState
{
    /// <summary>
    /// Candidate fleets that can help the attacker, filled by both IAttackCheck overloads. The aid
    /// dialogue lists a fixed entry first and then these fleets in list order, so dialogue option k
    /// (k &gt;= 1) means aidFleets[k - 1] in GoBattleWithAid and AutoBattleWithAid.
    /// </summary>
    private List<Fleet> aidFleets = new List<Fleet>();

    /// <summary>
    /// Gate for all mouse and key handling in Update. Coroutines clear it while a panel slides or a
    /// dialogue is open and set it again when input should resume. The dialogue right-click checks
    /// in Update ignore this flag.
    /// </summary>
    private bool inState;

    /// <summary>
    /// Lets SelectPoint act on a click at the point that is already selected. Enter and each
    /// finished move set it, and the first accepted click clears it. After that, clicks on the
    /// current selectPoint are ignored.
    /// </summary>
    private bool firstCheck;

    /// <summary>
    /// The selected fleet. ISelectFleet re-reads it from the cell at owner.selectPoint.
    /// FleetCancel, the auto-battle endings and the capture check set it to null before leaving the
    /// state.
    /// </summary>
    private Fleet currentFleet;

    /// <summary>
    /// Targeting mode set by IFleetAttack. While it is true, SelectPoint treats a click as an
    /// attack target, and a right click in Update starts IAttackCancel.
    /// </summary>
    private bool attacking;
    /// <summary>
    /// True while the "offer diplomacy instead" dialogue is open. A right click then cancels
    /// through NoDiplomacy. Nothing waits on this flag.
    /// </summary>
    private bool diplomacyCheck;
    /// <summary>
    /// True while the train confirmation dialogue from IFleetTrain is open, so a right click can
    /// run NoTrain.
    /// </summary>
    private bool trainCheck;
    /// <summary>
    /// Set by PrisonerDeal before it waits on each prisoner. The recruit, execute and release
    /// handlers clear it, which lets the loop move on to the next prisoner.
    /// </summary>
    private bool prisonerDeal;
    /// <summary>
    /// Set after the level-up panel slides in. ILevelUpUIOut clears it, which releases the
    /// WaitUntil in ILevelUpUIIn.
    /// </summary>
    private bool selectNewSkill;
    /// <summary>
    /// True while the battle confirmation dialogue is open. IAttackCheck waits until it turns
    /// false, which happens through GoBattle, GoBattleWithAid, either auto-battle check, NoBattle
    /// or a right click.
    /// </summary>
    private bool battleCheck;
    /// <summary>
    /// True while the auto-battle confirmation is open. The auto-battle checks wait on it, and
    /// AutoBattle, AutoBattleWithAid, AutoBack or a right click clear it.
    /// </summary>
    private bool battleAutoBack;

    /// <summary>
    /// Transfer-targeting mode set by IFleetTransfer. SelectPoint then looks for an adjacent fleet
    /// of the player, and a right click runs ITransferCancel.
    /// </summary>
    private bool transfering;

    /// <summary>
    /// Resets the per-selection flags and selects the fleet at owner.selectPoint. SelectFleet and
    /// IMoveBack call this again directly to reselect after the selection or the fleet's position
    /// changes.
    /// </summary>
    public override void Enter()
    {
        base.Enter();
        // Turns off owner.isCamControll while this state owns the selection.
        this.owner.isCamControll = false;
        this.inState = true;
        this.attacking = false;
        this.transfering = false;
        this.firstCheck = true;
        // Only a valid point that holds a fleet starts a selection. Otherwise Enter leaves
        // currentFleet as it was, and nothing slides in.
        if (this.owner.CheckPoint(this.owner.selectPoint) && this.owner.GetStrategyPoint(this.owner.selectPoint).fleet != null)
        {
            this.currentFleet = this.owner.GetStrategyPoint(this.owner.selectPoint).fleet;
            this.owner.SetCam(this.owner.PointtoPos(this.owner.selectPoint));
            this.owner.downUICtrl.Show();
            for (int i = 0; i < this.owner.downUICtrl.fleetButtons.Length; i++)
            {
                // The for-loop variable is a single variable shared by all iterations. Without
                // this copy, every lambda would read its final value (fleetButtons.Length) instead
                // of its own index.
                int tmp = i;
                // Fleet-head button i selects player.fleets[i] through SelectFleet, the same path
                // the number keys use.
                this.owner.downUICtrl.fleetButtons[i].onClick.AddListener(() => { StartCoroutine(SelectFleet(tmp)); });
            }
            // Moves the camera, slides the lower UI and the data panel in, and draws the move grid
            // for the new fleet.
            StartCoroutine(ISelectFleet());
        }
    }
    /// <summary>
    /// Gives the page arrows their paging coroutines. The number keys and Q/E reach the same paging
    /// through Update.
    /// </summary>
    protected override void AddListeners()
    {
        // Enter runs again on a reselect or an undone move: the arrows keep one listener each.
        this.owner.downUICtrl.leftArrow.onClick.RemoveAllListeners();
        this.owner.downUICtrl.rightArrow.onClick.RemoveAllListeners();
        this.owner.downUICtrl.leftArrow.onClick.AddListener(() => { StartCoroutine(ILeftArrow()); });
        this.owner.downUICtrl.rightArrow.onClick.AddListener(() => { StartCoroutine(IRightArrow()); });
    }
    /// <summary>
    /// Clears the arrows and fleet-head buttons, which only Enter and AddListeners wire, plus every
    /// button that RemoveAllListeners covers.
    /// </summary>
    protected override void RemoveListeners()
    {
        this.owner.downUICtrl.leftArrow.onClick.RemoveAllListeners();
        this.owner.downUICtrl.rightArrow.onClick.RemoveAllListeners();
        for (int i = 0; i < this.owner.downUICtrl.fleetButtons.Length; i++)
        {
            this.owner.downUICtrl.fleetButtons[i].onClick.RemoveAllListeners();
        }
        RemoveAllListeners();
    }

    /// <summary>
    /// Strips handlers from every action, cancel, capture, prisoner and dialogue button this state
    /// uses. Each panel calls this before adding its own handlers, so a handler left over from an
    /// earlier panel cannot fire alongside the new one. The arrows and fleet heads are left wired.
    /// </summary>
    private void RemoveAllListeners()
    {
        this.owner.moveBackButton.onClick.RemoveAllListeners();
        this.owner.actCancelButton.onClick.RemoveAllListeners();
        this.owner.otherInfoButton.onClick.RemoveAllListeners();
        this.owner.otherCancelButton.onClick.RemoveAllListeners();
        this.owner.attackButton.onClick.RemoveAllListeners();
        this.owner.transferButton.onClick.RemoveAllListeners();
        this.owner.captureButton.onClick.RemoveAllListeners();
        this.owner.trainButton.onClick.RemoveAllListeners();
        this.owner.recruitButton.onClick.RemoveAllListeners();
        this.owner.playerInfoButton.onClick.RemoveAllListeners();
        this.owner.restButton.onClick.RemoveAllListeners();
        this.owner.attackCancelButton.onClick.RemoveAllListeners();
        this.owner.transferCancelButton.onClick.RemoveAllListeners();
        this.owner.captureCancelButton.onClick.RemoveAllListeners();
        this.owner.captureAssaultButton.onClick.RemoveAllListeners();
        this.owner.captureBombingButton.onClick.RemoveAllListeners();
        this.owner.captureNuclearButton.onClick.RemoveAllListeners();
        this.owner.capturePlagueButton.onClick.RemoveAllListeners();
        this.owner.prisonerCtrl.skillButton.onClick.RemoveAllListeners();
        this.owner.prisonerCtrl.storyButton.onClick.RemoveAllListeners();
        this.owner.prisonerCtrl.recruitButton.onClick.RemoveAllListeners();
        this.owner.prisonerCtrl.executeButton.onClick.RemoveAllListeners();
        this.owner.prisonerCtrl.releaseButton.onClick.RemoveAllListeners();
        RemoveTalkListeners();

    }
    
    /// <summary>
    /// Clears only the dialogue's ok, cancel and check buttons. It is used when a dialogue closes
    /// while the handlers on other panels must stay in place.
    /// </summary>
    private void RemoveTalkListeners()
    {
        this.owner.dialogueCtrl.okButton.onClick.RemoveAllListeners();
        this.owner.dialogueCtrl.cancelButton.onClick.RemoveAllListeners();
        this.owner.dialogueCtrl.checkButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Each frame, while inState is true, maps left clicks, right clicks and hotkeys to actions.
    /// The four dialogue flags are then checked outside that gate, because inState is false while
    /// those dialogues are open.
    /// </summary>
    private void Update()
    {
        if (this.inState)
        {
            // IsPointerOverGameObject filters out clicks that land on UI, so pressing a panel
            // button does not also select a map cell.
            if (!EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0))
            { 
                // The click's screen position goes to world space through the main camera and then
                // to a grid Point through owner.PostoPoint.
                Point point = this.owner.PostoPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                
                // If no fleet is selected, any map click returns to the main strategy state.
                if (this.currentFleet == null)
                {
                    this.inState = false;
                    this.owner.ChangeState<StrategyMainState>();
                }
                else
                {
                    // If a player fleet has moved this turn (its moveBackPoint is valid), has not
                    // ended its action, and no targeting mode is active, map clicks are swallowed.
                    // The player must then pick an action or undo the move with a right click.
                    if (this.currentFleet.faction == Controller.playFaction)
                    {
                        if (this.owner.CheckPoint(this.currentFleet.moveBackPoint) && this.attacking == false && this.transfering == false && this.currentFleet.actOver == false)
                        {
                            return;
                        }
                    }
                    StartCoroutine(SelectPoint(point));
                }
            }
            // Right-click cancel picks the first match in this order: attack targeting, transfer
            // targeting, capture panel, action panel with move back, action panel with cancel,
            // other-fleet panel. Each branch clears inState and calls the button's Click(), then
            // starts the cancel coroutine directly instead of going through the button's listener.
            if (this.attacking)
            {
                if (Input.GetMouseButtonUp(1))
                { 
                    this.inState = false;
                    this.owner.attackCancelButton.GetComponent<TalkUIButton>().Click();
                    StartCoroutine(IAttackCancel());
                }
            }
            else if (this.transfering)
            {
                if (Input.GetMouseButtonUp(1))
                { 
                    this.inState = false;
                    this.owner.transferCancelButton.GetComponent<TalkUIButton>().Click();
                    StartCoroutine(ITransferCancel());
                }
            }
            else if (this.owner.fleetCaptureBack.gameObject.activeSelf)
            {
                if (Input.GetMouseButtonUp(1))
                { 
                    this.inState = false;
                    this.owner.captureCancelButton.GetComponent<CloseButton>().Click();
                    StartCoroutine(ICaptureCancel());
                }
            }
            else if (this.owner.fleetActBack.gameObject.activeSelf && this.owner.moveBackBack.gameObject.activeSelf)
            {
                if (Input.GetMouseButtonUp(1))
                { 
                    this.inState = false;
                    this.owner.moveBackButton.GetComponent<TalkUIButton>().Click();
                    StartCoroutine(IMoveBack());
                }
            }
            else if (this.owner.fleetActBack.gameObject.activeSelf && this.owner.actCancelBack.gameObject.activeSelf)
            {
                if (Input.GetMouseButtonUp(1))
                { 
                    this.inState = false;
                    this.owner.actCancelButton.GetComponent<CloseButton>().Click();
                    FleetCancel();
                }
            }
            else if (this.owner.otherFleetBack.gameObject.activeSelf)
            {
                if (Input.GetMouseButtonUp(1))
                {
                    this.inState = false;
                    this.owner.otherCancelButton.GetComponent<CloseButton>().Click();
                    FleetCancel();
                }
            }

            // Keys 1 to 9 choose a slot on the current fleet-head page, which holds nine heads: id
            // = (currentPage - 1) * 9 + (key - 1). For example, page 2 with key 3 gives 9 + 2 =
            // 11.
            int currentPage = this.owner.downUICtrl.currentPage;
            Faction playFaction = Informations.Instance.GetFaction(Controller.playFaction);
            if (Input.GetKeyUp(KeyCode.Alpha1) || Input.GetKeyUp(KeyCode.Keypad1))
            {
                int id = (currentPage - 1) * 9;
                // The id must exist in the player's fleet list, and that fleet's lost must be 0.
                // Fleets created by IPrisonerRecruit start with lost = 1, so they cannot be picked
                // this way.
                if (id < playFaction.fleets.Count && playFaction.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha2) || Input.GetKeyUp(KeyCode.Keypad2))
            {
                int id = (currentPage - 1) * 9 + 1;
                if (id < playFaction.fleets.Count && playFaction.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha3) || Input.GetKeyUp(KeyCode.Keypad3))
            {
                int id = (currentPage - 1) * 9 + 2;
                if (id < playFaction.fleets.Count && playFaction.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha4) || Input.GetKeyUp(KeyCode.Keypad4))
            {
                int id = (currentPage - 1) * 9 + 3;
                if (id < playFaction.fleets.Count && playFaction.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha5) || Input.GetKeyUp(KeyCode.Keypad5))
            {
                int id = (currentPage - 1) * 9 + 4;
                if (id < playFaction.fleets.Count && playFaction.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha6) || Input.GetKeyUp(KeyCode.Keypad6))
            {
                int id = (currentPage - 1) * 9 + 5;
                if (id < playFaction.fleets.Count && playFaction.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha7) || Input.GetKeyUp(KeyCode.Keypad7))
            {
                int id = (currentPage - 1) * 9 + 6;
                if (id < playFaction.fleets.Count && playFaction.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha8) || Input.GetKeyUp(KeyCode.Keypad8))
            {
                int id = (currentPage - 1) * 9 + 7;
                if (id < playFaction.fleets.Count && playFaction.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Alpha9) || Input.GetKeyUp(KeyCode.Keypad9))
            {
                int id = (currentPage - 1) * 9 + 8;
                if (id < playFaction.fleets.Count && playFaction.fleets[id].lost == 0)
                {
                    StartCoroutine(SelectFleet(id));
                }
            }
            else if (Input.GetKeyUp(KeyCode.Q) || Input.GetKeyUp(KeyCode.PageUp))
            {
                if(this.owner.downUICtrl.leftArrow.enabled)
                {
                    StartCoroutine(ILeftArrow());
                }
            }
            else if (Input.GetKeyUp(KeyCode.E) || Input.GetKeyUp(KeyCode.PageDown))
            {
                if (this.owner.downUICtrl.rightArrow.enabled)
                {
                    StartCoroutine(IRightArrow());
                }
            }

        }
        // These dialogue checks run even when inState is false. Each clears its flag before
        // starting the cancel coroutine, so one right click cannot start it twice.
        if (this.diplomacyCheck)
        {
            // Right click declines the diplomacy offer and falls back to attack targeting through
            // NoDiplomacy.
            if (Input.GetMouseButtonUp(1))
            {
                this.diplomacyCheck = false;
                this.owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
                StartCoroutine(NoDiplomacy());
            }
        }
        if (this.trainCheck)
        {
            if (Input.GetMouseButtonUp(1))
            {
                this.trainCheck = false;
                this.owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
                StartCoroutine(NoTrain());
            }
        }
        // Right click on the auto-battle confirmation goes back to the battle dialogue through
        // AutoBack.
        if (this.battleAutoBack)
        {
            if (Input.GetMouseButtonUp(1))
            {
                this.battleAutoBack = false;
                this.owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
                StartCoroutine(AutoBack());
            }
        }
        // Right click on the battle dialogue cancels the attack through NoBattle.
        if (this.battleCheck)
        {
            if (Input.GetMouseButtonUp(1))
            {
                this.battleCheck = false;
                this.owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
                StartCoroutine(NoBattle());
            }
        }
    }

    /// <summary>
    /// Stops input handling, redraws only the selection grid and starts every slide-out coroutine
    /// without waiting. Each slide-out does nothing if its panel is already hidden.
    /// </summary>
    public override void Exit()
    {
        this.inState = false;
        this.owner.ClearGrid();
        this.owner.CreateSelectGrid();
        StartCoroutine(FleetDataOut());
        StartCoroutine(AttackCancelButtonsOut());
        StartCoroutine(FleetActButtonsOut());
        StartCoroutine(OtherFleetButtonsOut());
        StartCoroutine(ICaptureButtonsOut());
        base.Exit();
    }

    private void SetMinmapBox()
    {
        float minX;
        float maxX;
        float minY;
        float maxY;
        if (Camera.main.orthographicSize == 3f)
        {
            minX = -66f;
            maxX = 66f;
            minY = -33f;
            maxY = 33f;
        }
        else if (Camera.main.orthographicSize == 4f)
        {
            minX = -72f;
            maxX = 72f;
            minY = -36f;
            maxY = 36f;
        }
        else
        {
            minX = -78f;
            maxX = 78f;
            minY = -39f;
            maxY = 39f;
        }
        var x = Mathf.Clamp(this.owner.upUICtrl.minmapBox.anchoredPosition.x, minX, maxX);
        var y = Mathf.Clamp(this.owner.upUICtrl.minmapBox.anchoredPosition.y, minY, maxY);
        this.owner.upUICtrl.minmapBox.anchoredPosition = new Vector2(x, y);
        this.owner.SetCam(new Vector3(x / 3f, y / 3f, 0f));
    }
    /// <summary>
    /// Handles a left click on a map cell according to the cell's contents (planet, fleet, both or
    /// neither) and the current mode. Depending on those, the click attacks, transfers, moves,
    /// reselects, opens another state, or drops back to the main state.
    /// </summary>
    private IEnumerator SelectPoint(Point point)
    {
        // A click is dropped if input is gated or the point is outside the map.
        if (this.inState && this.owner.CheckPoint(point))
        {
            // A repeat click on the selected point is ignored unless firstCheck is set. This stops
            // a double click from re-running the same selection.
            if (this.firstCheck || this.owner.selectPoint != point)
            {
                if (this.firstCheck)
                {
                    this.firstCheck = false;
                }
                StrategyPoint sPoint = this.owner.GetStrategyPoint(point);
                Faction playFaction = Informations.Instance.GetFaction(Controller.playFaction);
                // selectPoint is updated before branching, so every handler started below, and
                // FleetDataIn and ICaptureButtonsIn later, read the clicked cell.
                this.owner.selectPoint = point;
                this.owner.CreateSelectGrid();
                // The cell holds both a planet and a fleet.
                if (sPoint.planet != null && sPoint.fleet != null)
                {
                    if (this.attacking)
                    {
                        // An attack target must be one of the cells GetCircle returns around the
                        // attacker for radius 1, and must hold a fleet not owned by the player.
                        // IAttackCheck then decides between battle and diplomacy.
                        if (this.owner.GetCircle(this.currentFleet.point, 1, false).Contains(point) && sPoint.fleet.faction != Controller.playFaction)
                        {
                            yield return StartCoroutine(IAttackCheck(sPoint.fleet));
                        }
                    }
                    else if (this.transfering)
                    {
                        // A transfer partner must be an adjacent fleet of the player's own
                        // faction.
                        if (this.owner.GetCircle(this.currentFleet.point, 1, false).Contains(point) && sPoint.fleet.faction == Controller.playFaction)
                        {
                            yield return StartCoroutine(ITransfer(sPoint.fleet));
                        }
                    }
                    else if (this.currentFleet.faction != Controller.playFaction || this.owner.CheckPoint(this.currentFleet.moveBackPoint) == false || this.currentFleet.actOver == true)
                    {
                        this.owner.backFleet = this.currentFleet;
                        this.owner.ChangeState<StrategyChooseFleetPlaentState>();
                    }
                }
                else if (sPoint.planet != null && sPoint.fleet == null)
                {
                    if (this.attacking)
                    {
                        // A planet is an attack target only if it is adjacent, not the player's,
                        // and has at least one fort (FortCount() > 0). A planet with no forts can
                        // be moved onto instead.
                        if (this.owner.GetCircle(this.currentFleet.point, 1, false).Contains(point) && sPoint.planet.faction != Controller.playFaction && sPoint.planet.FortCount() > 0)
                        {
                            yield return StartCoroutine(IAttackCheck(sPoint.planet));
                        }
                    }
                    else if (!this.transfering)
                    {
                        // A move is allowed only for a player fleet that has not yet moved this
                        // turn (moveBackPoint invalid) and has not ended its action.
                        if (this.currentFleet.faction == Controller.playFaction && (this.owner.CheckPoint(this.currentFleet.moveBackPoint) == false) && (this.currentFleet.actOver == false))
                        {
                            // The planet must be the player's, a friend's, or undefended (no
                            // forts) for the fleet to move onto it.
                            if (sPoint.planet.faction == Controller.playFaction || playFaction.CheckFriend(sPoint.planet.faction) || sPoint.planet.FortCount() == 0)
                            {
                                // The point must also be a key in the move range computed by
                                // GetMoveRange for this fleet.
                                if (this.owner.GetMoveRange(this.currentFleet).ContainsKey(point))
                                {
                                    // Input stays off while the fleet travels along IMovePath and
                                    // the action menu slides away. firstCheck is then set so the
                                    // next click on the same point is accepted, and ISelectFleet
                                    // reselects the moved fleet.
                                    this.inState = false;
                                    StartCoroutine(FleetActButtonsOut());
                                    yield return StartCoroutine(this.owner.IMovePath(this.currentFleet, point));
                                    this.firstCheck = true;
                                    this.inState = true;
                                    yield return StartCoroutine(ISelectFleet());
                                    // Returns here so a successful move does not also open planet
                                    // management below.
                                    yield break;
                                }
                            }
                        }
                        // Any other click on the planet opens planet management, as long as
                        // inState is still true.
                        yield return StartCoroutine(ISelectPlanet());
                    }
                }
                else if (sPoint.planet == null && sPoint.fleet != null)
                {
                    if (this.attacking)
                    {
                        if (this.owner.GetCircle(this.currentFleet.point, 1, false).Contains(point) && sPoint.fleet.faction != Controller.playFaction)
                        {
                            yield return StartCoroutine(IAttackCheck(sPoint.fleet));
                        }
                    }
                    else if (this.transfering)
                    {
                        if (this.owner.GetCircle(this.currentFleet.point, 1, false).Contains(point) && sPoint.fleet.faction == Controller.playFaction)
                        {
                            yield return StartCoroutine(ITransfer(sPoint.fleet));
                        }
                    }
                    else if (this.currentFleet.faction != Controller.playFaction || this.owner.CheckPoint(this.currentFleet.moveBackPoint) == false || this.currentFleet.actOver == true)
                    {
                        // Outside the targeting modes, clicking a lone fleet selects it.
                        // ISelectFleet reads the fleet at the selectPoint set above.
                        yield return StartCoroutine(ISelectFleet());
                    }
                }
                else
                {
                    if (this.attacking == false && this.transfering == false)
                    {
                        // An empty cell inside the move range moves a player fleet that has not
                        // moved or acted. Any other empty click leaves the fleet state.
                        if (this.currentFleet.faction == Controller.playFaction && (this.owner.CheckPoint(this.currentFleet.moveBackPoint) == false) && (this.currentFleet.actOver == false) && this.owner.GetMoveRange(this.currentFleet).ContainsKey(point))
                        {
                            this.inState = false;
                            StartCoroutine(FleetActButtonsOut());
                            yield return StartCoroutine(this.owner.IMovePath(this.currentFleet, point));
                            this.firstCheck = true;
                            this.inState = true;
                            yield return StartCoroutine(ISelectFleet());
                        }
                        else
                        {
                            this.inState = false;
                            this.currentFleet = null;
                            this.owner.ChangeState<StrategyMainState>();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hands the selected fleet (left) and the clicked fleet (right) to transferCtrl. It then waits
    /// for the transfer cancel panel to slide out and switches to StrategyTransferState. The lower
    /// UI slides down at the same time without being awaited.
    /// </summary>
    private IEnumerator ITransfer(Fleet targetFleet)
    {
        this.owner.isCamControll = false;
        this.RemoveAllListeners();
        this.owner.transferCtrl.left = this.currentFleet;
        this.owner.transferCtrl.right = targetFleet;
        this.inState = false;
        this.owner.ClearGrid();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        StartCoroutine(DownUIDown());
        yield return StartCoroutine(TransferCancelButtonsOut());
        this.owner.backFleet = currentFleet;
        this.owner.ChangeState<StrategyTransferState>();
    }

    /// <summary>
    /// Drops the selection entirely. It sets selectPoint to (-1,-1), the value this state uses for
    /// "no selection", and returns to the main state.
    /// </summary>
    private void FleetCancel()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        this.inState = false;
        this.RemoveAllListeners();
        this.currentFleet = null;
        this.owner.selectPoint = new Point(-1,-1);
        this.owner.ChangeState<StrategyMainState>();
    }


    /// <summary>
    /// Starts an attack on an enemy fleet. Against a faction at war, or a fleet whose faction id is
    /// 0, it fills the BattleController setup, sorts nearby fleets into defender aid and attacker
    /// aid, and opens the battle dialogue. Against any other faction it offers diplomacy instead.
    /// </summary>
    private IEnumerator IAttackCheck(Fleet defenceFleet)
    {
        owner.isCamControll = false;
        this.RemoveAllListeners();
        this.inState = false;
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(defenceFleet.faction);
        StrategyPoint data = owner.GetStrategyPoint(defenceFleet.point);
        Commander defenceCo = Informations.Instance.GetCommander(defenceFleet.commander);
        this.owner.ClearGrid();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        // Waits for the attack cancel panel to slide out before any dialogue appears.
        yield return StartCoroutine(AttackCancelButtonsOut());
        if (player.Enemies.Contains(defenceFleet.faction) || defenceFleet.faction == 0)
        {
            // BattleController's static fields carry the battle setup to GoBattle, the auto-battle
            // coroutines and the Battle level.
            BattleController.attackFleet = currentFleet;
            BattleController.defenceFleet = defenceFleet;
            // planetId is the planet in the defender's cell, or 0 for open space. GoBattle uses it
            // to choose which war counter to increase.
            if (data.planet != null)
            {
                BattleController.planetId = data.planet.id;
            }
            else
            {
                BattleController.planetId = 0;
            }
            // Clears aid fleets left over from an earlier battle setup before they are recomputed.
            BattleController.attackAidFleet = null;
            BattleController.defenceAidFleet = null;
            aidFleets.Clear();

            // Aid is searched within radius 4 of the defender, excluding the attacker's own cell.
            List<Point> tmpAidPoints = this.owner.GetCircle(defenceFleet.point, 4, false);
            tmpAidPoints.Remove(currentFleet.point);
            for (int i = tmpAidPoints.Count - 1; i >= 0; i--)
            {
                if (this.owner.GetStrategyPoint(tmpAidPoints[i]).fleet != null)
                {
                    Fleet fleet = this.owner.GetStrategyPoint(tmpAidPoints[i]).fleet;
                    // A fleet aids the defender if it shares the defender's faction, or is the
                    // defender's friend but not the player's friend. Among such fleets, the one
                    // with the highest TotalPower becomes defenceAidFleet, and on a tie the first
                    // one scanned is kept.
                    if (fleet.faction == defenceFleet.faction || (faction.CheckFriend(fleet.faction) && !player.CheckFriend(fleet.faction)))
                    {
                        if (BattleController.defenceAidFleet != null)
                        {
                            if (fleet.TotalPower > BattleController.defenceAidFleet.TotalPower)
                            {
                                BattleController.defenceAidFleet = fleet;
                            }
                        }
                        else
                        {
                            BattleController.defenceAidFleet = fleet;
                        }
                    }
                    else if (fleet.faction == Controller.playFaction || player.CheckFriend(fleet.faction))
                    {
                        aidFleets.Add(fleet);
                    }
                }
            }

            string talkText = LanguageCollect.Instance.GetMenuName(2239, LanguageCollect.Instance.GetMenuName(player.leaderTitle), 
                LanguageCollect.Instance.GetMenuName(faction.name), LanguageCollect.Instance.GetMenuName(defenceCo.name));
            // Option entries are menu ids: a fixed entry at index 0, then each candidate
            // commander's name id. This keeps option k aligned with aidFleets[k - 1].
            List<int> aidTexts = new List<int>();
            if (aidFleets.Count > 0)
            {
                talkText += LanguageCollect.Instance.GetMenuName(2244);

                aidTexts.Add(2255);
                for (int i = 0; i < aidFleets.Count; i++)
                {
                    aidTexts.Add(Informations.Instance.GetCommander(aidFleets[i].commander).name);
                }

                // The dialogue is shown first, and the buttons are wired after it returns.
                yield return StartCoroutine(this.owner.dialogueCtrl.SelectOptionThreeButton(currentFleet.commander, talkText, 1860, 4073, 1830, aidTexts, true));
                for (int i = 0; i < aidTexts.Count; i++)
                {
                    // Per-iteration copy so that each option button selects its own index.
                    int tmp = i;
                    this.owner.dialogueCtrl.selectOptionButtons[i].onClick.AddListener(() => { this.owner.dialogueCtrl.Select(tmp); });
                }
                this.owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(GoBattleWithAid()); });
                // selectOrder is read when the check button is clicked, so the auto-battle path
                // uses the option chosen at that moment.
                this.owner.dialogueCtrl.checkButton.onClick.AddListener(() => { StartCoroutine(AutoBattleWithAidCheck(this.owner.dialogueCtrl.selectOrder)); });
                this.owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(NoBattle()); });
            }
            else
            {
                yield return StartCoroutine(this.owner.dialogueCtrl.TalkThreeButton(currentFleet.commander, talkText, 1860, 4073, 1830));
                this.owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(GoBattle()); });
                this.owner.dialogueCtrl.checkButton.onClick.AddListener(() => { StartCoroutine(AutoBattleCheck()); });
                this.owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(NoBattle()); });
            }
            // Keeps this coroutine alive until one of the battle handlers or a right click clears
            // battleCheck.
            this.battleCheck = true;
            yield return new WaitUntil(() => battleCheck == false);
        }
        else
        {
            string talk = "";
            // If the player has a suzerain, the diplomacy target is that suzerain rather than the
            // attacked faction.
            if (player.suzerain > 0)
            {
                this.owner.diplomacyCtrl.target = player.suzerain;
                talk += LanguageCollect.Instance.GetMenuName(2195, LanguageCollect.Instance.GetMenuName(faction.name));
            }
            else
            {
                this.owner.diplomacyCtrl.target = faction.id;
                talk = LanguageCollect.Instance.GetMenuName(2194, LanguageCollect.Instance.GetMenuName(faction.name));
            }

            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(currentFleet.commander, talk, 1974, 1830));
            owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(GoDiplomacy()); });
            owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(NoDiplomacy()); });
            // The diplomacy branch only sets the flag, so Update can route a right click to
            // NoDiplomacy. It does not wait.
            this.diplomacyCheck = true;
        }
    }

    /// <summary>
    /// Starts an attack on a planet. It works like the fleet overload, but there is no defending
    /// fleet, at most three aid candidates are kept, and the defender's aid is weighted by distance
    /// to the planet.
    /// </summary>
    private IEnumerator IAttackCheck(Planet planet)
    {
        owner.isCamControll = false;
        this.RemoveAllListeners();
        this.inState = false;
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Faction faction = Informations.Instance.GetFaction(planet.faction);
        StrategyPoint data = owner.GetStrategyPoint(planet.point);
        Commander co = Informations.Instance.GetCommander(faction.leader);
        this.owner.ClearGrid();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return StartCoroutine(AttackCancelButtonsOut());
        if (player.Enemies.Contains(planet.faction) || planet.faction == 0)
        {
            // defenceFleet is null for a planet attack. GoBattle and the auto battles test this to
            // tell a planet attack from a fleet battle.
            BattleController.attackFleet = currentFleet;
            BattleController.defenceFleet = null;
            if (data.planet != null)
            {
                BattleController.planetId = data.planet.id;
            }
            else
            {
                BattleController.planetId = 0;
            }
            BattleController.attackAidFleet = null;
            BattleController.defenceAidFleet = null;
            aidFleets.Clear();

            List<Point> tmpAidPoints = this.owner.GetCircle(planet.point, 4, false);
            tmpAidPoints.Remove(currentFleet.point);
            for (int i = tmpAidPoints.Count - 1; i >= 0; i--)
            {
                if (this.owner.GetStrategyPoint(tmpAidPoints[i]).fleet != null)
                {
                    Fleet fleet = this.owner.GetStrategyPoint(tmpAidPoints[i]).fleet;
                    if(fleet.faction == Controller.playFaction || player.CheckFriend(fleet.faction))
                    {
                        aidFleets.Add(fleet);
                    }
                }
            }
            // Random removal trims the candidates to three. For example, five candidates lose two
            // chosen at random.
            while(aidFleets.Count > 3)
            {
                aidFleets.RemoveAt(Random.Range(0, aidFleets.Count));
            }
            // count holds the best weighted power so far. It starts at 0, so a fleet whose
            // weighted power is 0 or less can never become defenceAidFleet.
            int count = 0;
            List<Point> points = owner.GetCircle(planet.point, 4, false);
            points.Remove(this.currentFleet.point);
            for (int i = points.Count - 1; i >= 0; i--)
            {
                if (this.owner.GetStrategyPoint(points[i]).fleet != null)
                {
                    Fleet fleet = this.owner.GetStrategyPoint(points[i]).fleet;
                    // Same defender-side test as in the fleet overload: the planet owner's fleets,
                    // or the owner's friends who are not the player's friends.
                    if(fleet.faction == planet.faction || (faction.CheckFriend(fleet.faction) && !player.CheckFriend(fleet.faction)))
                    {
                        // Weighted power = TotalPower × (11 − distance) × 0.1, truncated to int.
                        // For example, TotalPower 1000 gives 1000 at distance 1 and 700 at
                        // distance 4, so a closer fleet can win over a stronger one further away.
                        int power = (int)(fleet.TotalPower * (11f - planet.point.Distance(fleet.point)) * 0.1);
                        if (power > count)
                        {
                            count = power;
                            BattleController.defenceAidFleet = fleet;
                        }
                    }
                }
            }

            // The planet name is read through BattleController.planetId, which was set just above
            // from the target cell.
            string talkText = LanguageCollect.Instance.GetMenuName(2240, LanguageCollect.Instance.GetMenuName(player.leaderTitle),
                LanguageCollect.Instance.GetMenuName(faction.name), 
                LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(BattleController.planetId).name));

            List<int> aidTexts = new List<int>();
            if (aidFleets.Count > 0)
            {
                // A space is added before the appended sentence in every language except CN and
                // TC.
                if(Controller.languageSelect != "CN" && Controller.languageSelect != "TC")
                {
                    talkText += " ";
                }
                // One candidate and several candidates get different menu texts.
                if (aidFleets.Count == 1)
                {
                    talkText += LanguageCollect.Instance.GetMenuName(2516);
                }
                else
                {
                    talkText += LanguageCollect.Instance.GetMenuName(2517);
                }
                aidTexts.Add(2255);
                for (int i = 0; i < aidFleets.Count; i++)
                {
                    aidTexts.Add(Informations.Instance.GetCommander(aidFleets[i].commander).name);
                }

                yield return StartCoroutine(this.owner.dialogueCtrl.SelectOptionThreeButton(currentFleet.commander, talkText, 1860, 4073, 1830, aidTexts, true));
                for (int i = 0; i < aidTexts.Count; i++)
                {
                    int tmp = i;
                    this.owner.dialogueCtrl.selectOptionButtons[i].onClick.AddListener(() => { this.owner.dialogueCtrl.Select(tmp); });
                }
                this.owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(GoBattleWithAid()); });
                this.owner.dialogueCtrl.checkButton.onClick.AddListener(() => { StartCoroutine(AutoBattleWithAidCheck(this.owner.dialogueCtrl.selectOrder)); });
                this.owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(NoBattle()); });
            }
            else
            {
                yield return StartCoroutine(this.owner.dialogueCtrl.TalkThreeButton(currentFleet.commander, talkText, 1860, 4073, 1830));
                this.owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(GoBattle()); });
                this.owner.dialogueCtrl.checkButton.onClick.AddListener(() => { StartCoroutine(AutoBattleCheck()); });
                this.owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(NoBattle()); });
            }
            this.battleCheck = true;
            yield return new WaitUntil(() => battleCheck == false);
        }
        else
        {
            string talk = "";
            if (player.suzerain > 0)
            {
                this.owner.diplomacyCtrl.target = player.suzerain;
                talk += LanguageCollect.Instance.GetMenuName(2195, LanguageCollect.Instance.GetMenuName(faction.name));
            }
            else
            {
                this.owner.diplomacyCtrl.target = faction.id;
                talk = LanguageCollect.Instance.GetMenuName(2194, LanguageCollect.Instance.GetMenuName(faction.name));
            }

            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(currentFleet.commander, talk, 1974, 1830));
            owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(GoDiplomacy()); });
            owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(NoDiplomacy()); });
            this.diplomacyCheck = true;
        }
    }

    /// <summary>
    /// Confirms a normal battle without aid. It closes the dialogue, lets the attacker speak a line
    /// naming the defending commander or the planet, clears the selection and slides every panel
    /// away. It then records the battle location and counters, moves the camera to the war and sets
    /// fadeOut's level name to "Battle".
    /// </summary>
    private IEnumerator GoBattle()
    {
        // Clearing battleCheck releases the WaitUntil in IAttackCheck.
        this.battleCheck = false;
        this.inState = false;
        this.RemoveTalkListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
        string talkText = "";
        if (BattleController.defenceFleet != null)
        {
            talkText = LanguageCollect.Instance.GetMenuName(2241,LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(BattleController.defenceFleet.commander).name));
        }
        else
        {
            talkText = LanguageCollect.Instance.GetMenuName(2242,LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(BattleController.planetId).name));
        }
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(currentFleet.commander, talkText, null, true));
        // The selection is cleared before leaving, so nothing is still selected when the map is
        // shown again.
        this.owner.selectPoint = new Point(-1, -1);
        StartCoroutine(DownUIDown());
        StartCoroutine(MissionUIOut());
        StartCoroutine(FleetActButtonsOut());
        StartCoroutine(OtherFleetButtonsOut());
        StartCoroutine(AttackCancelButtonsOut());
        StartCoroutine(ICaptureButtonsOut());

        // A fleet battle takes its system from the defender's cell and uses noPlanetFleetType 0. A
        // planet attack uses planetId as systemId and type 1.
        if (BattleController.defenceFleet != null)
        {
            BattleController.systemId = owner.GetSystem(BattleController.defenceFleet.point);
            BattleController.noPlanetFleetType = 0;
        }
        else
        {
            BattleController.systemId = BattleController.planetId;
            BattleController.noPlanetFleetType = 1;
        }

        // Ids start at 1, so counters are indexed with id − 1. A fleet battle on a planet cell has
        // planetId > 0, so it increases the planet counter even though its type is 0.
        if(BattleController.planetId > 0)
        {
            Informations.Instance.planetWarCount[BattleController.planetId - 1]++;
        }
        else
        {
            Informations.Instance.spaceWarCount[BattleController.systemId - 1]++;
        }
        StartCoroutine(this.owner.ICameraGoToWar());
        this.owner.fadeOut.SetLevelName("Battle");
    }

    /// <summary>
    /// Same as GoBattle, except that an aid request is resolved first when dialogue option k &gt; 0
    /// was chosen. The request goes to aidFleets[k − 1], and the answer depends on that fleet's
    /// relation to the player and to the defender. Accepted aid is stored in
    /// BattleController.attackAidFleet.
    /// </summary>
    private IEnumerator GoBattleWithAid()
    {
        this.battleCheck = false;
        this.inState = false;
        this.RemoveTalkListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
        // selectOrder 0 is the first dialogue entry, which requests no aid, so the whole aid block
        // is skipped.
        if (this.owner.dialogueCtrl.selectOrder > 0)
        {
            Faction player = Informations.Instance.GetFaction(Controller.playFaction);
            string talkText = "";
            string aidSpeak2 = "";
            Fleet selectFleet = aidFleets[this.owner.dialogueCtrl.selectOrder - 1];
            Faction aidFaction = Informations.Instance.GetFaction(selectFleet.faction);
            int defencePlayerId = 0;
            // aidDistance is the truncated distance to the defender or planet, minus 1. An
            // adjacent fleet gives 0, and distance 3 gives 2. The value picks one of three texts,
            // and the number is shown in the last two.
            int aidDistance = 0;
            if (BattleController.defenceFleet != null)
            {
                defencePlayerId = BattleController.defenceFleet.faction;
                aidDistance = (int)selectFleet.point.Distance(BattleController.defenceFleet.point) - 1;
            } 
            else
            {
                defencePlayerId = Informations.Instance.GetPlanet(BattleController.planetId).faction;
                aidDistance = (int)selectFleet.point.Distance(Informations.Instance.GetPlanet(BattleController.planetId).point) - 1;
            }
            
            // The player's own fleet always joins, and relations are not changed.
            if (selectFleet.faction == Controller.playFaction)
            {
                if(aidDistance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2251);
                }
                else if (aidDistance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2518, aidDistance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2519, aidDistance.ToString());
                }
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                BattleController.attackAidFleet = selectFleet;
            }
            else if (aidFaction.CheckFriend(defencePlayerId))
            {
                talkText = LanguageCollect.Instance.GetMenuName(2245);
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
            }
            else if (player.suzerain == selectFleet.faction)
            {
                if (aidDistance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2246);
                }
                else if (aidDistance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2520, aidDistance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2521, aidDistance.ToString());
                }
                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(aidFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null, true));
                BattleController.attackAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else if (aidFaction.suzerain == Controller.playFaction)
            {
                if (aidDistance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2247, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                }
                else if (aidDistance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2522, LanguageCollect.Instance.GetMenuName(player.leaderTitle), aidDistance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2523, LanguageCollect.Instance.GetMenuName(player.leaderTitle), aidDistance.ToString());
                }
                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(aidFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null, true));
                BattleController.attackAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else if (player.prestige * 0.1f + player.relationTable[selectFleet.faction] >= 100)
            {
                if (aidDistance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2248);
                }
                else if (aidDistance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(1726, aidDistance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(1727, aidDistance.ToString());
                }
                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(aidFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null, true));
                BattleController.attackAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else
            {
                talkText = LanguageCollect.Instance.GetMenuName(2249, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(aidFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null, true));
                BattleController.attackAidFleet = null;
                player.ModifyRelation(selectFleet.faction, -5);
            }
        }

        // From here the flow matches GoBattle: the attacker's line, panels out, location and
        // counters, camera and level name.
        string talk = "";
        if (BattleController.defenceFleet != null)
        {
            talk = LanguageCollect.Instance.GetMenuName(2241, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(BattleController.defenceFleet.commander).name));
        }
        else
        {
            talk = LanguageCollect.Instance.GetMenuName(2242, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(BattleController.planetId).name));
        }
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(currentFleet.commander, talk, null, true));
        this.owner.selectPoint = new Point(-1, -1);
        StartCoroutine(DownUIDown());
        StartCoroutine(MissionUIOut());
        StartCoroutine(FleetActButtonsOut());
        StartCoroutine(OtherFleetButtonsOut());
        StartCoroutine(AttackCancelButtonsOut());
        StartCoroutine(ICaptureButtonsOut());
        if (BattleController.defenceFleet != null)
        {
            BattleController.systemId = owner.GetSystem(BattleController.defenceFleet.point);
            BattleController.noPlanetFleetType = 0;
        }
        else
        {
            BattleController.systemId = BattleController.planetId;
            BattleController.noPlanetFleetType = 1;
        }
        if (BattleController.planetId > 0)
        {
            Informations.Instance.planetWarCount[BattleController.planetId - 1]++;
        }
        else
        {
            Informations.Instance.spaceWarCount[BattleController.systemId - 1]++;
        }
        StartCoroutine(this.owner.ICameraGoToWar());
        this.owner.fadeOut.SetLevelName("Battle");
    }

    /// <summary>
    /// Opened by the check button when there is no aid. It asks whether to resolve the battle
    /// automatically, with ok leading to AutoBattle and cancel to AutoBack, and waits on
    /// battleAutoBack. Clearing battleCheck first releases IAttackCheck.
    /// </summary>
    private IEnumerator AutoBattleCheck()
    {
        this.battleCheck = false;
        this.RemoveTalkListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        string playerName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(Controller.playFaction).leaderTitle);
        string talk = LanguageCollect.Instance.GetMenuName(4074, playerName);
        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(currentFleet.commander, talk, 1829, 1830));
        owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(AutoBattle()); });
        owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(AutoBack()); });
        this.battleAutoBack = true;
        yield return new WaitUntil(() => battleAutoBack == false);
    }

    /// <summary>
    /// Same as AutoBattleCheck, but it carries the aid option chosen when check was clicked through
    /// to AutoBattleWithAid.
    /// </summary>
    private IEnumerator AutoBattleWithAidCheck(int order)
    {
        this.battleCheck = false;
        this.RemoveTalkListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        string playerName = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(Controller.playFaction).leaderTitle);
        string talk = LanguageCollect.Instance.GetMenuName(4074, playerName);
        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(currentFleet.commander, talk, 1829, 1830));
        owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(AutoBattleWithAid(order)); });
        owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(AutoBack()); });
        this.battleAutoBack = true;
        yield return new WaitUntil(() => battleAutoBack == false);
    }

    /// <summary>
    /// Resolves the battle on the map without loading the Battle level. owner.autoCtrl computes an
    /// integer result, the attacker's sprite moves to the target and back, and the attacker speaks
    /// the result line. The outcome is stored as Informations.Instance.battleReport, and the state
    /// returns to the main state.
    /// </summary>
    private IEnumerator AutoBattle()
    {
        this.battleAutoBack = false;
        this.RemoveTalkListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));

        // The attacker's starting local position, saved so it can return there after the lunge.
        Vector3 attackDefalt = BattleController.attackFleet.controller.transform.localPosition;
        Vector3 moveTo = BattleController.attackFleet.controller.transform.localPosition;
        // planet is passed to AutoBattle only when there is no defending fleet. A fleet battle on
        // a planet cell passes null here even though planetId is set.
        Planet planet = null;
        if (BattleController.defenceFleet != null)
        {
            moveTo = BattleController.defenceFleet.controller.transform.localPosition;
        }
        else if (BattleController.planetId > 0)
        {
            planet = Informations.Instance.GetPlanet(BattleController.planetId);
            moveTo = planet.controller.transform.localPosition;
        }

        if (BattleController.defenceFleet != null)
        {
            BattleController.systemId = owner.GetSystem(BattleController.defenceFleet.point);
            BattleController.noPlanetFleetType = 0;
        }
        else
        {
            BattleController.systemId = BattleController.planetId;
            BattleController.noPlanetFleetType = 1;
        }
        if (BattleController.planetId > 0)
        {
            Informations.Instance.planetWarCount[BattleController.planetId - 1]++;
        }
        else
        {
            Informations.Instance.spaceWarCount[BattleController.systemId - 1]++;
        }
        // The result is used as follows: above 0 sends the attacker back to its start, and 0, 1
        // and 2 each pick their own line. Any other value shows no line.
        int result = this.owner.autoCtrl.AutoBattle(BattleController.attackFleet, BattleController.defenceFleet, BattleController.attackAidFleet, BattleController.defenceAidFleet, planet);

        // The attacker glides to the target over 0.2 s, and the 0.3 s wait lets the move finish
        // before it glides back.
        BattleController.attackFleet.controller.transform.MoveToLocal(moveTo, 0.2f);
        yield return new WaitForSeconds(0.3f);
        if (result > 0)
        {
            BattleController.attackFleet.controller.transform.MoveToLocal(attackDefalt, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }

        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        string playerName = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
        if (result == 0)
        {
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, LanguageCollect.Instance.GetMenuName(4078, playerName), null, true));
        }
        else if (result == 2)
        {
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, LanguageCollect.Instance.GetMenuName(4081, playerName), null, true));
        }
        else if (result == 1)
        {
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, LanguageCollect.Instance.GetMenuName(4079, playerName), null, true));
        }
        // The battle report keeps the same fleets, planet, type and result that BattleController
        // held for this battle.
        Informations.Instance.battleReport = new BattleReport
        {
            attackFleet = BattleController.attackFleet,
            defenceFleet = BattleController.defenceFleet,
            attackAidFleet = BattleController.attackAidFleet,
            defenceAidFleet = BattleController.defenceAidFleet,
            planetId = BattleController.planetId,
            result = result,
            noPlanetFleetType = BattleController.noPlanetFleetType
        };
        // Clears the selection before returning to the main state, as GoBattle does.
        this.currentFleet = null;
        this.owner.selectPoint = new Point(-1, -1);
        this.owner.ChangeState<StrategyMainState>();

    }

    /// <summary>
    /// Auto battle with aid. It resolves the aid request for option order (k means aidFleets[k −
    /// 1]) with the same rules and relation changes as GoBattleWithAid. It then runs the same
    /// on-map resolution, report and return as AutoBattle.
    /// </summary>
    private IEnumerator AutoBattleWithAid(int order)
    {
        this.battleAutoBack = false;
        this.RemoveTalkListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        if (order > 0)
        {
            string talkText = "";
            string aidSpeak2 = "";
            Fleet selectFleet = aidFleets[order - 1];
            Faction aidFaction = Informations.Instance.GetFaction(selectFleet.faction);
            int defencePlayerId = 0;
            int aidDistance = 0;
            if (BattleController.defenceFleet != null)
            {
                defencePlayerId = BattleController.defenceFleet.faction;
                aidDistance = (int)selectFleet.point.Distance(BattleController.defenceFleet.point) - 1;
            }
            else
            {
                defencePlayerId = Informations.Instance.GetPlanet(BattleController.planetId).faction;
                aidDistance = (int)selectFleet.point.Distance(Informations.Instance.GetPlanet(BattleController.planetId).point) - 1;
            }

            if (selectFleet.faction == Controller.playFaction)
            {
                if (aidDistance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2251);
                }
                else if (aidDistance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2518, aidDistance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2519, aidDistance.ToString());
                }
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                BattleController.attackAidFleet = selectFleet;
            }
            else if (aidFaction.CheckFriend(defencePlayerId))
            {
                talkText = LanguageCollect.Instance.GetMenuName(2245);
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
            }
            else if (player.suzerain == selectFleet.faction)
            {
                if (aidDistance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2246);
                }
                else if (aidDistance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2520, aidDistance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2521, aidDistance.ToString());
                }
                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(aidFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null, true));
                BattleController.attackAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else if (aidFaction.suzerain == Controller.playFaction)
            {
                if (aidDistance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2247, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                }
                else if (aidDistance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2522, LanguageCollect.Instance.GetMenuName(player.leaderTitle), aidDistance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2523, LanguageCollect.Instance.GetMenuName(player.leaderTitle), aidDistance.ToString());
                }
                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(aidFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null, true));
                BattleController.attackAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else if (player.prestige * 0.1f + player.relationTable[selectFleet.faction] >= 100)
            {
                if (aidDistance == 0)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(2248);
                }
                else if (aidDistance == 1)
                {
                    talkText = LanguageCollect.Instance.GetMenuName(1726, aidDistance.ToString());
                }
                else
                {
                    talkText = LanguageCollect.Instance.GetMenuName(1727, aidDistance.ToString());
                }
                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2051, LanguageCollect.Instance.GetMenuName(aidFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null, true));
                BattleController.attackAidFleet = selectFleet;
                player.ModifyRelation(selectFleet.faction, 5);
            }
            else
            {
                talkText = LanguageCollect.Instance.GetMenuName(2249, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                aidSpeak2 = LanguageCollect.Instance.GetMenuName(2079, LanguageCollect.Instance.GetMenuName(aidFaction.name), "5");
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(selectFleet.commander, talkText, null, true));
                yield return StartCoroutine(owner.dialogueCtrl.EventShort(aidSpeak2, null, true));
                BattleController.attackAidFleet = null;
                player.ModifyRelation(selectFleet.faction, -5);
            }
        }

        // The attacker's line naming the defender or the planet, spoken before the battle is
        // resolved.
        string talk = "";
        if (BattleController.defenceFleet != null)
        {
            talk = LanguageCollect.Instance.GetMenuName(2241, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(BattleController.defenceFleet.commander).name));
        }
        else
        {
            talk = LanguageCollect.Instance.GetMenuName(2242, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetPlanet(BattleController.planetId).name));
        }
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(currentFleet.commander, talk, null, true));

        Vector3 attackDefalt = BattleController.attackFleet.controller.transform.localPosition;
        Vector3 moveTo = BattleController.attackFleet.controller.transform.localPosition;
        Planet planet = null;
        if (BattleController.defenceFleet != null)
        {
            moveTo = BattleController.defenceFleet.controller.transform.localPosition;
        }
        else if (BattleController.planetId > 0)
        {
            planet = Informations.Instance.GetPlanet(BattleController.planetId);
            moveTo = planet.controller.transform.localPosition;
        }
        
        if (BattleController.defenceFleet != null)
        {
            BattleController.systemId = owner.GetSystem(BattleController.defenceFleet.point);
            BattleController.noPlanetFleetType = 0;
        }
        else
        {
            BattleController.systemId = BattleController.planetId;
            BattleController.noPlanetFleetType = 1;
        }
        if (BattleController.planetId > 0)
        {
            Informations.Instance.planetWarCount[BattleController.planetId - 1]++;
        }
        else
        {
            Informations.Instance.spaceWarCount[BattleController.systemId - 1]++;
        }
        int result = this.owner.autoCtrl.AutoBattle(BattleController.attackFleet, BattleController.defenceFleet, BattleController.attackAidFleet, BattleController.defenceAidFleet, planet);

        BattleController.attackFleet.controller.transform.MoveToLocal(moveTo, 0.2f);
        yield return new WaitForSeconds(0.3f);
        if (result > 0)
        {
            BattleController.attackFleet.controller.transform.MoveToLocal(attackDefalt, 0.2f);
            yield return new WaitForSeconds(0.2f);
        }

        string playerName = LanguageCollect.Instance.GetMenuName(player.leaderTitle);
        if (result == 0)
        {
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, LanguageCollect.Instance.GetMenuName(4078, playerName), null, true));
        }
        else if (result == 2)
        {
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, LanguageCollect.Instance.GetMenuName(4081, playerName), null, true));
        }
        else if (result == 1)
        {
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(BattleController.attackFleet.commander, LanguageCollect.Instance.GetMenuName(4079, playerName), null, true));
        }
        Informations.Instance.battleReport = new BattleReport
        {
            attackFleet = BattleController.attackFleet,
            defenceFleet = BattleController.defenceFleet,
            attackAidFleet = BattleController.attackAidFleet,
            defenceAidFleet = BattleController.defenceAidFleet,
            planetId = BattleController.planetId,
            result = result,
            noPlanetFleetType = BattleController.noPlanetFleetType
        };
        this.currentFleet = null;
        this.owner.selectPoint = new Point(-1, -1);
        this.owner.ChangeState<StrategyMainState>();
    }

    /// <summary>
    /// Backing out of the auto-battle confirmation restarts IAttackCheck for the same target. That
    /// rebuilds the aid candidates and reopens the battle dialogue. A stored defending fleet takes
    /// priority, and a planet is used only when planetId &gt; 0.
    /// </summary>
    private IEnumerator AutoBack()
    {
        this.battleAutoBack = false;
        this.RemoveTalkListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
        if (BattleController.defenceFleet != null)
        {
            StartCoroutine(IAttackCheck(BattleController.defenceFleet));
        }
        else if (BattleController.planetId > 0)
        {
            Planet planet = Informations.Instance.GetPlanet(BattleController.planetId);
            StartCoroutine(IAttackCheck(planet));
        }
    }

    /// <summary>
    /// Cancels the battle dialogue. It moves selectPoint back to the attacker and re-enters attack
    /// targeting through IFleetAttack, so the player can pick another target or right-click out.
    /// </summary>
    private IEnumerator NoBattle()
    {
        this.battleCheck = false;
        this.RemoveTalkListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
        // SelectPoint had moved selectPoint to the target, and IFleetAttack and the grids need it
        // back on the attacker.
        owner.selectPoint = currentFleet.point;
        yield return StartCoroutine(IFleetAttack());
        this.inState = true;
    }

    /// <summary>
    /// Slides the lower strategy UI to its hidden anchor over 0.2 s, then deactivates it. It does
    /// nothing if the UI is already hidden.
    /// </summary>
    private IEnumerator DownUIDown()
	{
		if (this.owner.strategyDownUI.gameObject.activeSelf)
		{
            this.owner.strategyDownUI.AnchorTo(this.owner.downMenuTransformDown, 0.2f);
			yield return new WaitForSeconds(0.2f);
			this.owner.strategyDownUI.gameObject.SetActive(false);
		}
        yield break;
	}

    /// <summary>
    /// Shows the data panel for the fleet in the cell at selectPoint. The panel starts at the lower
    /// hidden anchor, is filled, and slides to center. Then, for the player, the link object
    /// appears and the action menu slides in; for others, the other-fleet menu slides in. Input
    /// stays off until the chosen menu is in place.
    /// </summary>
    private IEnumerator FleetDataIn(bool player)
    {
        if (currentFleet != null)
        {
            this.inState = false;
            Fleet fleet = this.owner.GetStrategyPoint(this.owner.selectPoint).fleet;
            
            this.owner.downUICtrl.selectFleetDataBack.anchoredPosition = this.owner.downMenuTransformDown;
            this.owner.downUICtrl.selectFleetDataBack.gameObject.SetActive(true);
            this.owner.downUICtrl.ShowSelectFleet(fleet);
            this.owner.downUICtrl.CheckFleetHead();
            this.owner.downUICtrl.selectFleetDataBack.AnchorTo(this.owner.downMenuTransformCenter, 0.2f);
            yield return new WaitForSeconds(0.2f);
            this.owner.downUICtrl.link.SetActive(player);
            if (player)
            {
                StartCoroutine(OtherFleetButtonsOut());
                yield return StartCoroutine(FleetActButtosIn());
            }
            else
            {
                StartCoroutine(FleetActButtonsOut());
                yield return StartCoroutine(OtherFleetButtonsIn());
            }
            this.inState = true;
        }
        yield break;
    }

    /// <summary>
    /// Hides the link object and slides the data panel down and off. It does nothing if the panel
    /// is not active.
    /// </summary>
    private IEnumerator FleetDataOut()
    {
        if (this.owner.downUICtrl.selectFleetDataBack.gameObject.activeSelf)
        {
            this.owner.downUICtrl.link.SetActive(false);
            this.owner.downUICtrl.selectFleetDataBack.AnchorTo(this.owner.downMenuTransformDown, 0.2f);
            yield return new WaitForSeconds(0.2f);
            this.owner.downUICtrl.selectFleetDataBack.gameObject.SetActive(false);
        }
        yield break;
    }

    /// <summary>
    /// Slides the action menu in from the right after starting slide-outs of the capture,
    /// attack-cancel, transfer-cancel and other-fleet panels. CheckFleetButtons sets which actions
    /// are enabled before the slide begins.
    /// </summary>
    private IEnumerator FleetActButtosIn()
	{
        if (currentFleet != null)
        {
            this.inState = false;
            StartCoroutine(ICaptureButtonsOut());
            StartCoroutine(AttackCancelButtonsOut());
            StartCoroutine(TransferCancelButtonsOut());
            StartCoroutine(OtherFleetButtonsOut());
            this.owner.fleetActBack.anchoredPosition = this.owner.middleMenuTransformRight;
            this.owner.fleetActBack.gameObject.SetActive(true);
            CheckFleetButtons();
            this.owner.fleetActBack.AnchorTo(this.owner.middleMenuTransformCenter, 0.2f);
            // Old handlers are removed before the 0.2 s slide, and new ones are added after it. A
            // click during the slide therefore does nothing.
            this.RemoveAllListeners();
            yield return new WaitForSeconds(0.2f);
            this.owner.moveBackButton.onClick.AddListener(() => { StartCoroutine(IMoveBack()); });
            this.owner.attackButton.onClick.AddListener(() => { StartCoroutine(IFleetAttack()); });
            this.owner.transferButton.onClick.AddListener(() => { StartCoroutine(IFleetTransfer()); });
            this.owner.captureButton.onClick.AddListener(() => { StartCoroutine(IFleetCapture()); });
            this.owner.trainButton.onClick.AddListener(() => { StartCoroutine(IFleetTrain()); });
            this.owner.recruitButton.onClick.AddListener(() => { StartCoroutine(IFleetRecruit()); });
            this.owner.playerInfoButton.onClick.AddListener(() => { StartCoroutine(IFleetInfo()); });
            this.owner.restButton.onClick.AddListener(() => { StartCoroutine(IFleetRest()); });
            // Cancel on the action menu drops the selection through FleetCancel.
            this.owner.actCancelButton.onClick.AddListener(FleetCancel);
            this.inState = true;
        }
		yield break;
	}

	/// <summary>
	/// Each ...Out coroutine follows this pattern: if the panel is active, anchor it to the right
	/// over 0.2 s, wait, then deactivate it. A hidden panel is left alone, so callers can run these
	/// freely.
	/// </summary>
	private IEnumerator FleetActButtonsOut()
	{
		if (this.owner.fleetActBack.gameObject.activeSelf)
		{
			this.owner.fleetActBack.AnchorTo(this.owner.middleMenuTransformRight, 0.2f);
			yield return new WaitForSeconds(0.2f);
			this.owner.fleetActBack.gameObject.SetActive(false);
		}
		yield break;
	}

	/// <summary>
	/// For a fleet that is not the player's, slides in a menu that offers only info and cancel. It
	/// clears and rewires its two buttons around the 0.2 s slide.
	/// </summary>
	private IEnumerator OtherFleetButtonsIn()
    {
        if (currentFleet != null)
        {
            this.owner.otherFleetBack.anchoredPosition = this.owner.middleMenuTransformRight;
            this.owner.otherFleetBack.gameObject.SetActive(true);
            this.owner.otherFleetBack.AnchorTo(this.owner.middleMenuTransformCenter, 0.2f);
            this.owner.otherInfoButton.onClick.RemoveAllListeners();
            this.owner.otherCancelButton.onClick.RemoveAllListeners();
            yield return new WaitForSeconds(0.2f);
            this.owner.otherInfoButton.onClick.AddListener(() => { StartCoroutine(IFleetInfo()); });
            this.owner.otherCancelButton.onClick.AddListener(FleetCancel);
        }
		yield break;
    }

    private IEnumerator OtherFleetButtonsOut()
    {
        if (this.owner.otherFleetBack.gameObject.activeSelf)
        {
            this.owner.otherFleetBack.AnchorTo(this.owner.middleMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            this.owner.otherFleetBack.gameObject.SetActive(false);
        }
        yield break;
    }

    /// <summary>
    /// Slides in the attack cancel panel while attack targeting is on. Its button is wired only
    /// after the slide finishes.
    /// </summary>
    private IEnumerator AttackCancelButtonsIn()
    {
		this.owner.fleetAttackCancelBack.anchoredPosition = this.owner.middleMenuTransformRight;
		this.owner.fleetAttackCancelBack.gameObject.SetActive(true);
		this.owner.fleetAttackCancelBack.AnchorTo(this.owner.middleMenuTransformCenter, 0.2f);
        this.owner.attackCancelButton.onClick.RemoveAllListeners();
        yield return new WaitForSeconds(0.2f);
        this.owner.attackCancelButton.onClick.AddListener(() => { StartCoroutine(IAttackCancel()); });
		yield break;
    }

    private IEnumerator AttackCancelButtonsOut()
    {
        if (this.owner.fleetAttackCancelBack.gameObject.activeSelf)
        {
			this.owner.fleetAttackCancelBack.AnchorTo(this.owner.middleMenuTransformRight, 0.2f);
			yield return new WaitForSeconds(0.2f);
			this.owner.fleetAttackCancelBack.gameObject.SetActive(false);
        }
		yield break;
    }

    /// <summary>
    /// Slides in the transfer cancel panel, wired to ITransferCancel after the slide.
    /// </summary>
    private IEnumerator TransferCancelButtonsIn()
    {
        if (currentFleet != null)
        {
            this.owner.fleetTransferCancelBack.anchoredPosition = this.owner.middleMenuTransformRight;
            this.owner.fleetTransferCancelBack.gameObject.SetActive(true);
            this.owner.fleetTransferCancelBack.AnchorTo(this.owner.middleMenuTransformCenter, 0.2f);
            this.owner.transferCancelButton.onClick.RemoveAllListeners();
            yield return new WaitForSeconds(0.2f);
            this.owner.transferCancelButton.onClick.AddListener(() => { StartCoroutine(ITransferCancel()); });
        }
        yield break;
    }

    private IEnumerator TransferCancelButtonsOut()
    {
        if (this.owner.fleetTransferCancelBack.gameObject.activeSelf)
        {
            this.owner.fleetTransferCancelBack.AnchorTo(this.owner.middleMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            this.owner.fleetTransferCancelBack.gameObject.SetActive(false);
        }
        yield break;
    }

    /// <summary>
    /// Slides in the capture panel showing only the methods the fleet at selectPoint can use:
    /// assault if TotalAssault &gt; 0, bombing if TotalBombing &gt; 0, nuclear and plague if the
    /// fleet has them. The buttons pass 1 to 4 to ICaptureResult.
    /// </summary>
    private IEnumerator ICaptureButtonsIn()
    {
        if (currentFleet != null)
        {
            this.owner.fleetCaptureBack.anchoredPosition = this.owner.middleMenuTransformRight;
            this.owner.fleetCaptureBack.gameObject.SetActive(true);
            Fleet fleet = this.owner.GetStrategyPoint(this.owner.selectPoint).fleet;
            this.owner.captureAssaultBack.SetActive(fleet.TotalAssault > 0);
            this.owner.captureBombingBack.SetActive(fleet.TotalBombing > 0);
            this.owner.captureNuclearBack.SetActive(fleet.Nuclear);
            this.owner.capturePlagueBack.SetActive(fleet.Plague);
            this.owner.fleetCaptureBack.AnchorTo(this.owner.middleMenuTransformCenter, 0.2f);
            yield return new WaitForSeconds(0.2f);
            this.owner.captureAssaultButton.onClick.RemoveAllListeners();
            this.owner.captureBombingButton.onClick.RemoveAllListeners();
            this.owner.captureCancelButton.onClick.RemoveAllListeners();
            this.owner.captureNuclearButton.onClick.RemoveAllListeners();
            this.owner.capturePlagueButton.onClick.RemoveAllListeners();
            this.owner.captureAssaultButton.onClick.AddListener(() => { StartCoroutine(ICaptureResult(1)); });
            this.owner.captureBombingButton.onClick.AddListener(() => { StartCoroutine(ICaptureResult(2)); });
            this.owner.captureCancelButton.onClick.AddListener(() => { StartCoroutine(ICaptureCancel()); });
            this.owner.captureNuclearButton.onClick.AddListener(() => { StartCoroutine(ICaptureResult(3)); });
            this.owner.capturePlagueButton.onClick.AddListener(() => { StartCoroutine(ICaptureResult(4)); });
        }
        yield break;
    }

    private IEnumerator ICaptureButtonsOut()
    {
        if (this.owner.fleetCaptureBack.gameObject.activeSelf)
        {
            this.owner.fleetCaptureBack.AnchorTo(this.owner.middleMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            this.owner.fleetCaptureBack.gameObject.SetActive(false);
        }
        yield break;
    }

    /// <summary>
    /// Runs the chosen capture method against the planet in the cell at selectPoint. Types 1 to 4
    /// match the assault, bombing, nuclear and plague buttons, and each shows a line, plays a sound
    /// and runs the planet's coroutine for it. Afterwards the resources and the planet are
    /// refreshed, the fleet is rested, and ICaptureSuccessCheck decides whether the planet falls.
    /// </summary>
    private IEnumerator ICaptureResult(int type)
    {
        this.inState = false;
        this.RemoveAllListeners();
        yield return StartCoroutine(ICaptureButtonsOut());
        StrategyPoint sPoint = this.owner.GetStrategyPoint(this.owner.selectPoint);
        string talk = "";
        string planetName = LanguageCollect.Instance.GetMenuName(sPoint.planet.name);
        switch (type)
        {
        case 1:
            // Assault and bombing put the fleet's assault or bombing total into the line. Nuclear
            // puts in the player faction's name instead.
            talk = LanguageCollect.Instance.GetMenuName(2196, planetName, sPoint.fleet.TotalAssault.ToString());
            SoundController.Instance.PlaySound("Effect/Siege/assault");
            yield return StartCoroutine(this.owner.dialogueCtrl.TalkShort(sPoint.fleet.commander, talk, null, true));
            yield return StartCoroutine(sPoint.planet.Asault(sPoint.fleet));
            break;

        case 2:
            talk = LanguageCollect.Instance.GetMenuName(2197, planetName, sPoint.fleet.TotalBombing.ToString());
            SoundController.Instance.PlaySound("Effect/Siege/bombling");
            yield return StartCoroutine(this.owner.dialogueCtrl.TalkShort(sPoint.fleet.commander, talk, null, true));
            yield return StartCoroutine(sPoint.planet.Bombing(sPoint.fleet));
            break;

        case 3:
            talk = LanguageCollect.Instance.GetMenuName(2198, planetName, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetFaction(Controller.playFaction).name));
            SoundController.Instance.PlaySound("Effect/Siege/nuclearBomb");
            yield return StartCoroutine(this.owner.dialogueCtrl.TalkShort(sPoint.fleet.commander, talk, null, true));
            yield return StartCoroutine(sPoint.planet.Nuclear(sPoint.fleet));
            // Nuclear and plague add an event line naming the planet after the effect has run.
            yield return StartCoroutine(this.owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4387, planetName), null, true));
            break;

        case 4:
            talk = LanguageCollect.Instance.GetMenuName(2199, planetName);
            SoundController.Instance.PlaySound("Effect/Siege/plague");
            yield return StartCoroutine(this.owner.dialogueCtrl.TalkShort(sPoint.fleet.commander, talk, null, true));
            yield return StartCoroutine(sPoint.planet.Plague(sPoint.fleet));
            yield return StartCoroutine(this.owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(4388, planetName), null, true));
            break;
        }
        this.owner.upUICtrl.ShowResource();
        sPoint.planet.controller.Show();
        // Capturing uses up the fleet's action, so it is rested (actOver) before the capture
        // check.
        this.FleetRest(sPoint.fleet);
        this.firstCheck = true;
        yield return StartCoroutine(ICaptureSuccessCheck());
    }

    /// <summary>
    /// Completes a capture when the planet's defence has dropped to 0 or below. It moves the planet
    /// from the old owner's list to the attacking fleet's faction, clears the governor, applies
    /// capture discontent and credits the commander. It then runs the extra checks for planet id
    /// 40, faction fall, and the tutorial step. Whether or not the planet fell, it clears the
    /// selection, shows both UI bars and returns to the main state.
    /// </summary>
    private IEnumerator ICaptureSuccessCheck()
    {
        StrategyPoint sPoint = this.owner.GetStrategyPoint(this.owner.selectPoint);
        Planet planet = sPoint.planet;
        Fleet fleet = sPoint.fleet;
        // This is the attacking fleet's faction, which may not be the player's.
        Faction playFaction = Informations.Instance.GetFaction(fleet.faction);
        if (planet.defence <= 0)
        {
            // The old owner's id is saved before planet.faction is overwritten, because
            // IFactionFallCheck needs it.
            int tmpId = planet.faction;
            Faction tmpOldFaction = Informations.Instance.GetFaction(tmpId);
            tmpOldFaction.planets.Remove(planet.id);
            planet.governor = 0;
            playFaction.planets.Add(planet.id);
            planet.faction = fleet.faction;
            planet.CaptureDiscontent(fleet);
            planet.controller.Show();
            SoundController.Instance.PlaySound("Effect/UI/battleWin");
            string talk = LanguageCollect.Instance.GetMenuName(2151, LanguageCollect.Instance.GetMenuName(planet.name));
            yield return StartCoroutine(this.owner.dialogueCtrl.TalkShort(fleet.commander, talk, null, true));
            Commander co = Informations.Instance.GetCommander(fleet.commander);
            // A commander with talent 29 also adds a random 500 to 1999 supply; Random.Range's int
            // maximum is exclusive.
            if(co.talent == 29)
            {
                int count = Random.Range(500, 2000);
                yield return StartCoroutine(this.owner.dialogueCtrl.TalkShort(fleet.commander, LanguageCollect.Instance.GetMenuName(2585), null, true));
                playFaction.supply += count;
                yield return StartCoroutine(this.owner.dialogueCtrl.EventShort(LanguageCollect.Instance.GetMenuName(2587, count.ToString()), null, true));
                this.owner.upUICtrl.ShowResource();
            }
            // Each capture grants 10 experience, and CheckCommanderLevelUp then handles any levels
            // gained.
            co.GetCommanderExp(10);
            yield return StartCoroutine(CheckCommanderLevelUp(fleet.commander));

            // Capturing planet id 40 runs owner.ShenduFallEventCheck. If faction 13 took it while
            // towerHeavenTime > 0, the mission history button also gets a listener that opens
            // IHistoryMissionUI.
            if (planet.id == 40)
            {
                yield return StartCoroutine(this.owner.ShenduFallEventCheck(fleet.faction));

                if(fleet.faction == 13 && Informations.Instance.towerHeavenTime > 0)
                {
                    this.owner.missionCtrl.historyButton.onClick.AddListener(() => { StartCoroutine(IHistoryMissionUI()); });
                }
            }

            yield return StartCoroutine(IFactionFallCheck(fleet.faction, tmpId));

            // When Controller.teachStep is 4 and the step is not yet marked successful, a capture
            // by the player marks it.
            if (Controller.teachStep == 4 && Informations.Instance.teachStepSuccess == false && fleet.faction == Controller.playFaction)
            {
                Informations.Instance.teachStepSuccess = true;
            }
        }
        this.currentFleet = null;
        this.owner.selectPoint = new Point(-1, -1);
        owner.downUICtrl.Show();
        owner.upUICtrl.Show();
        this.owner.ChangeState<StrategyMainState>();
    }


    /// <summary>
    /// If the losing faction has no planets left and its active value is 1, this runs the owner's
    /// fall result and then the player's prisoner handling. The dialogue mask is hidden in both
    /// cases.
    /// </summary>
    private IEnumerator IFactionFallCheck(int winFaction, int defeatFaction)
    {
        Faction defeat = Informations.Instance.GetFaction(defeatFaction);
        if (defeat.planets.Count == 0 && defeat.active == 1)
        {
            yield return StartCoroutine(this.owner.IFactionFallResult(winFaction, defeatFaction, false));
            yield return StartCoroutine(PrisonerDeal());
        }
        this.owner.dialogueCtrl.mask.SetActive(false);
    }

    /// <summary>
    /// While the commander is below 10 stars and NextExp is 0, it applies one level, has the
    /// counsellor announce it, waits for a skill pick on the level-up panel, and recurses. It stops
    /// as soon as the condition fails.
    /// </summary>
    private IEnumerator CheckCommanderLevelUp(int co)
    {
        Commander commander = Informations.Instance.GetCommander(co);
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        if (commander.star < 10 && commander.NextExp == 0)
        {
            CommanderLevelUpReport report = commander.CommanderLevelUp(co);
            string talkText = LanguageCollect.Instance.GetMenuName(2226, LanguageCollect.Instance.GetMenuName(commander.name), LanguageCollect.Instance.GetMenuName(player.leaderTitle));
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), talkText, null, true));
            yield return StartCoroutine(ILevelUpUIIn(report));
            yield return StartCoroutine(CheckCommanderLevelUp(co));
        }
        yield break;
    }

    /// <summary>
    /// Shows the level-up panel from the report and wires three skill buttons plus ok. It then
    /// holds the caller until ILevelUpUIOut clears selectNewSkill.
    /// </summary>
    private IEnumerator ILevelUpUIIn(CommanderLevelUpReport report)
    {
        owner.coLvUpCtrl.GetComponent<RectTransform>().anchoredPosition = owner.middleMenuTransformRight;
        owner.coLvUpCtrl.gameObject.SetActive(true);
        owner.coLvUpCtrl.Show(report);
        for (int j = 0; j < 3; j++)
        {
            // Per-iteration copy so that each skill button selects its own index.
            int k = j;
            owner.coLvUpCtrl.skillButtons[k].onClick.RemoveAllListeners();
            owner.coLvUpCtrl.skillButtons[k].onClick.AddListener(() => { StartCoroutine(SelectSkill(k)); });
        }

        owner.coLvUpCtrl.okButton.onClick.RemoveAllListeners();
        owner.coLvUpCtrl.okButton.onClick.AddListener(() => { StartCoroutine(GetSkill(report)); });
        owner.coLvUpCtrl.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
        this.selectNewSkill = true;
        yield return new WaitUntil(() => this.selectNewSkill == false);
    }

    /// <summary>
    /// Stores the chosen index on coLvUpCtrl.select, which GetSkill reads when ok is pressed.
    /// </summary>
    private IEnumerator SelectSkill(int order)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        owner.coLvUpCtrl.select = order;
        owner.coLvUpCtrl.ShowSelectSkill();
    }

    /// <summary>
    /// Adds the selected new skill to the commander. It takes the first empty (0) slot among the
    /// first nine, unless an earlier slot already holds that skill. For example, skills [5, 7, 0,
    /// ...] with 9 picked puts 9 in the third slot, and picking 7 changes nothing. If all nine
    /// slots are full with other skills, the pick is not stored.
    /// </summary>
    private IEnumerator GetSkill(CommanderLevelUpReport report)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        Commander commander = Informations.Instance.GetCommander(report.commanderId);
        int skill = report.newSkills[owner.coLvUpCtrl.select];
        for (int i = 0; i < 9; i++)
        {
            if (commander.skills[i] == skill)
            {
                break;
            }
            if (commander.skills[i] == 0)
            {
                commander.skills[i] = skill;
                break;
            }
        }
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(ILevelUpUIOut());
    }
    
    /// <summary>
    /// Slides the level-up panel out and clears selectNewSkill, which lets CheckCommanderLevelUp
    /// continue.
    /// </summary>
    private IEnumerator ILevelUpUIOut()
    {
        if (owner.coLvUpCtrl.gameObject.activeSelf)
        {
            owner.coLvUpCtrl.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.coLvUpCtrl.gameObject.SetActive(false);
            this.selectNewSkill = false;
        }
        yield break;
    }




    /// <summary>
    /// After a faction falls, walks through the player's prisoners one by one. For each, it shows
    /// the prisoner's reaction line and the prisoner panel, then waits until recruit, execute or
    /// release clears prisonerDeal. The loop runs from the end because each handler removes the
    /// current prisoner from player.prisoners, and going backward keeps the remaining indexes
    /// valid.
    /// </summary>
    private IEnumerator PrisonerDeal()
    {
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        if (player.prisoners.Count > 0)
        {
            string talkText = LanguageCollect.Instance.GetMenuName(2216, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
            yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), talkText, null, true));
            for (int i = player.prisoners.Count - 1; i >= 0; i--)
            {
                Commander prisoner = Informations.Instance.GetCommander(player.prisoners[i]);
                Commander co = Informations.Instance.GetCommander(player.leader);
                string acceptText = "";
                // The prestige needed drops by 100 for faction id 3 when its policy 18 has learned
                // == 2. IPrisonerUIIn applies the same rule, so the text and the recruit button
                // agree.
                int needPrestiage = prisoner.needPrestige;
                if (player.id == 3 && player.policyStatus[18].learned == 2)
                {
                    needPrestiage -= 100;
                }
                // For faction id 15, the reaction depends only on whether the prisoner's species
                // is 2.
                if (player.id == 15)
                {
                    if (prisoner.species == 2)
                    {
                        acceptText = LanguageCollect.Instance.GetMenuName(2148);
                    }
                    else
                    {
                        acceptText = LanguageCollect.Instance.GetMenuName(2147);
                    }
                }
                else if (co.PersonalityDValue(player.prisoners[i]) >= 40)
                {
                    acceptText = LanguageCollect.Instance.GetMenuName(2146);
                }
                else if (player.prestige >= co.PersonalityDValue(player.prisoners[i]) * 5 + needPrestiage)
                {
                    if (co.PersonalityDValue(player.prisoners[i]) < 20)
                    {
                        acceptText = LanguageCollect.Instance.GetMenuName(2142, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                    }
                    else
                    {
                        acceptText = LanguageCollect.Instance.GetMenuName(2144, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                    }
                }
                else
                {
                    if (co.PersonalityDValue(player.prisoners[i]) < 20)
                    {
                        acceptText = LanguageCollect.Instance.GetMenuName(2143, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                    }
                    else
                    {
                        acceptText = LanguageCollect.Instance.GetMenuName(2145, LanguageCollect.Instance.GetMenuName(player.leaderTitle));
                    }
                }
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(prisoner.id, acceptText, null, false));
                yield return StartCoroutine(IPrisonerUIIn(prisoner.id));
                this.prisonerDeal = true;
                yield return new WaitUntil(() => this.prisonerDeal == false);
            }
        }
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Shows the prisoner panel and enables the recruit button under the same rules as the reaction
    /// text in PrisonerDeal, with a tip that matches the case. It wires skill/story tabs and
    /// recruit, execute and release for this commander.
    /// </summary>
    private IEnumerator IPrisonerUIIn(int co)
    {
        owner.prisonerCtrl.GetComponent<RectTransform>().anchoredPosition = owner.middleMenuTransformRight;
        owner.prisonerCtrl.gameObject.SetActive(true);
        owner.prisonerCtrl.Show(co, true);
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Commander prisoner = Informations.Instance.GetCommander(co);
        Commander leader = Informations.Instance.GetCommander(player.leader);
        int needPrestiage = prisoner.needPrestige;
        if (player.id == 3 && player.policyStatus[18].learned == 2)
        {
            needPrestiage -= 100;
        }
        if (player.id == 15)
        {
            if (prisoner.species == 2)
            {
                owner.prisonerCtrl.recruitButton.GetComponent<TalkUIButton>().Enable(true);
                owner.prisonerCtrl.recruitButton.GetComponent<HoverTipController>().SetData(TipType.Help,LanguageCollect.Instance.GetMenuName(4511));
            }
            else
            {
                owner.prisonerCtrl.recruitButton.GetComponent<TalkUIButton>().Enable(false);
                owner.prisonerCtrl.recruitButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4514));
            }
        }
        else if (leader.PersonalityDValue(co) >= 40)
        {
            owner.prisonerCtrl.recruitButton.GetComponent<TalkUIButton>().Enable(false);
            owner.prisonerCtrl.recruitButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4513));
        }
        else if (player.prestige >= leader.PersonalityDValue(co) * 5 + needPrestiage)
        {
            owner.prisonerCtrl.recruitButton.GetComponent<TalkUIButton>().Enable(true);
            owner.prisonerCtrl.recruitButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4511));
        }
        else
        {
            owner.prisonerCtrl.recruitButton.GetComponent<TalkUIButton>().Enable(false);
            owner.prisonerCtrl.recruitButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4512));
        }

        owner.prisonerCtrl.skillButton.onClick.RemoveAllListeners();
        owner.prisonerCtrl.storyButton.onClick.RemoveAllListeners();
        owner.prisonerCtrl.recruitButton.onClick.RemoveAllListeners();
        owner.prisonerCtrl.executeButton.onClick.RemoveAllListeners();
        owner.prisonerCtrl.releaseButton.onClick.RemoveAllListeners();
        owner.prisonerCtrl.skillButton.onClick.AddListener(() => { StartCoroutine(ISkillButton()); });
        owner.prisonerCtrl.storyButton.onClick.AddListener(() => { StartCoroutine(IStoryButton()); });
        owner.prisonerCtrl.recruitButton.onClick.AddListener(() => { StartCoroutine(IPrisonerRecruit(co)); });
        owner.prisonerCtrl.executeButton.onClick.AddListener(() => { StartCoroutine(IIPrisonerExecute(co)); });
        owner.prisonerCtrl.releaseButton.onClick.AddListener(() => { StartCoroutine(IIPrisonerRelease(co)); });
        owner.prisonerCtrl.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }

    private IEnumerator IPrisonerUIOut()
    {
        if (owner.prisonerCtrl.gameObject.activeSelf)
        {
            owner.prisonerCtrl.GetComponent<RectTransform>().AnchorTo(owner.middleMenuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            owner.prisonerCtrl.gameObject.SetActive(false);
        }
        yield break;
    }

    /// <summary>
    /// Switches the prisoner panel to the skill view. IStoryButton below switches to the story
    /// view.
    /// </summary>
    private IEnumerator ISkillButton()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        owner.prisonerCtrl.skillUI.SetActive(true);
        owner.prisonerCtrl.storyUI.SetActive(false);
    }

    private IEnumerator IStoryButton()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        owner.prisonerCtrl.skillUI.SetActive(false);
        owner.prisonerCtrl.storyUI.SetActive(true);
    }

    /// <summary>
    /// Recruiting makes the prisoner a new player fleet at (-1,-1) with lost = 1, removes the
    /// commander from prisoners and releases PrisonerDeal. If the commander's index is in
    /// Informations.commandnerArrays and not yet collected, it is also added to the collection.
    /// </summary>
    private IEnumerator IPrisonerRecruit(int co)
    {
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(IPrisonerUIOut());
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Fleet fleet = new Fleet(Controller.playFaction, co, new Point(-1, -1), false)
        {
            lost = 1
        };
        player.fleets.Add(fleet);
        player.prisoners.Remove(co);
        string talk = LanguageCollect.Instance.GetMenuName(2217, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(co).name));
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), talk, null, false));
        this.prisonerDeal = false;
        // Commander ids start at 1, while the collection tables are indexed from 0.
        int coIndex = co - 1;
        List<int> collection = new List<int>(Informations.commandnerArrays);
        if (Controller.commanderCollections[coIndex] == false && collection.Contains(coIndex))
        {
            RecordController.GainCommanderCollection(coIndex);
        }
    }

    /// <summary>
    /// Executing removes the prisoner and costs 20 prestige, the same "20" shown in the
    /// counsellor's line. It then releases PrisonerDeal.
    /// </summary>
    private IEnumerator IIPrisonerExecute(int co)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        this.RemoveAllListeners();
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(IPrisonerUIOut());
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        player.prisoners.Remove(co);
        player.ModifyPrestige(-20);
        this.owner.upUICtrl.ShowResource();
        string talk = LanguageCollect.Instance.GetMenuName(2218, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(co).name), "20");
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), talk, null, false));
        this.prisonerDeal = false;
    }

    /// <summary>
    /// Releasing adds the commander to Informations.Instance.RougeList and removes the prisoner,
    /// then releases PrisonerDeal.
    /// </summary>
    private IEnumerator IIPrisonerRelease(int co)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        this.RemoveAllListeners();
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(IPrisonerUIOut());
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        Informations.Instance.RougeList.Add(co);
        player.prisoners.Remove(co);
        string talk = LanguageCollect.Instance.GetMenuName(2219, LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommander(co).name));
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(player.GetCounsellor(), talk, null, false));
        this.prisonerDeal = false;
    }

    /// <summary>
    /// Backing out of the capture panel slides it away and reselects the fleet, which brings the
    /// action menu back.
    /// </summary>
    private IEnumerator ICaptureCancel()
    {
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(ICaptureButtonsOut());
        yield return StartCoroutine(ISelectFleet());
        yield break;
    }

    /// <summary>
    /// Leaves for planet management. It re-enables the top menus, save/load/exit, end month and
    /// mission buttons, selects the manage button, and switches to StrategyPlanetManageState with
    /// the current fleet kept in backFleet. It runs only while input is enabled, so it cannot run
    /// twice from overlapping clicks.
    /// </summary>
    private IEnumerator ISelectPlanet()
    {
        if (this.inState)
        {
            this.inState = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonL");
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(DownUIDown());
            this.owner.upUICtrl.policyButton.GetComponent<SelectButton>().Enable(true);
            this.owner.upUICtrl.diplomacyButton.GetComponent<SelectButton>().Enable(true);
            this.owner.upUICtrl.manageButton.GetComponent<SelectButton>().Enable(true);
            this.owner.upUICtrl.personnelButton.GetComponent<SelectButton>().Enable(true);
            this.owner.upUICtrl.systemButton.GetComponent<SelectButton>().Enable(true);
            this.owner.upUICtrl.saveButton.GetComponent<TalkUIButton>().Enable(true);
            this.owner.upUICtrl.loadButton.GetComponent<TalkUIButton>().Enable(true);
            this.owner.upUICtrl.exitButton.GetComponent<TalkUIButton>().Enable(true);
            this.owner.downUICtrl.endMonthButton.GetComponent<RightUIButton>().Enable(true);
            this.owner.missionCtrl.historyButton.GetComponent<ArrowLeftRightButton>().Enable(true);
            this.owner.missionCtrl.strategyButton.GetComponent<ArrowLeftRightButton>().Enable(true);
            this.owner.upUICtrl.manageButton.GetComponent<SelectButton>().Select();
            this.owner.backFleet = currentFleet;
            this.owner.ChangeState<StrategyPlanetManageState>();        
        }
        yield break;
    }

    /// <summary>
    /// Reselects from the cell at selectPoint, so callers must point selectPoint at a fleet first.
    /// It moves the camera there, slides the lower UI in if it is hidden, shows the data panel and
    /// matching menu, then draws the move grid.
    /// </summary>
    private IEnumerator ISelectFleet()
    {
        this.owner.ClearGrid();
        if (currentFleet != null)
        {
            currentFleet = this.owner.GetStrategyPoint(this.owner.selectPoint).fleet;
            bool isPlayerFleet = currentFleet.faction == Controller.playFaction;
            yield return StartCoroutine(this.owner.MoveCam(this.owner.PointtoPos(this.owner.selectPoint)));
            if(!this.owner.strategyDownUI.gameObject.activeSelf)
            {
                this.owner.strategyDownUI.anchoredPosition = this.owner.downMenuTransformDown;
                this.owner.strategyDownUI.gameObject.SetActive(true);
                this.owner.strategyDownUI.AnchorTo(this.owner.downMenuTransformCenter, 0.2f);
            }
            yield return StartCoroutine(FleetDataIn(isPlayerFleet));
            this.owner.ShowMoveGrid();
        }
        yield break;
    }

    /// <summary>
    /// Selects player fleet id from a fleet-head button or a number key. It is blocked by the same
    /// pending-move rule Update uses, and it does nothing if id is already the selected head. It
    /// updates every head's highlight, sets selectPoint to that fleet's position and re-runs Enter.
    /// </summary>
    private IEnumerator SelectFleet(int id)
    {
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        if (currentFleet.faction != Controller.playFaction || this.owner.CheckPoint(this.currentFleet.moveBackPoint) == false || this.currentFleet.actOver == true)
        {
            if (this.owner.downUICtrl.selectPlayerFleet != id)
            {
                this.owner.downUICtrl.selectPlayerFleet = id;
                int fleetCount = player.fleets.Count;
                bool check = false;
                // The check flag is true only when the current fleet has an undoable move and has
                // not acted. Given the guard above, that happens only when the current fleet is
                // not the player's.
                if (this.owner.CheckPoint(this.currentFleet.moveBackPoint) && this.currentFleet.actOver == false)
                {
                    check = true;
                }
                for (int i = 0; i < fleetCount; i++)
                {
                    if (i == this.owner.downUICtrl.selectPlayerFleet)
                    {
                        this.owner.downUICtrl.fleetButtons[i].GetComponent<FleetHeadButton>().Select(true, check);
                    }
                    else
                    {
                        this.owner.downUICtrl.fleetButtons[i].GetComponent<FleetHeadButton>().Select(false, check);
                    }
                }
                this.owner.selectPoint = player.fleets[id].point;
                SoundController.Instance.PlaySound("Effect/UI/buttonL");
                yield return new WaitForSeconds(0.2f);
                this.Enter();
            }
        }
    }

    /// <summary>
    /// Plays the click sound and waits for downUICtrl to page the fleet heads back. IRightArrow
    /// below pages forward.
    /// </summary>
    private IEnumerator ILeftArrow()
    {
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return this.owner.downUICtrl.IPageUp();
        yield break;
    }
    private IEnumerator IRightArrow()
    {
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return this.owner.downUICtrl.IPageDown();
        yield break;
    }

    /// <summary>
    /// Sets the action menu for the current fleet. After the fleet's action has ended, every action
    /// is disabled and cancel replaces move back. Otherwise, the recruit label and tip depend on
    /// whether the fleet stands on the player's planet, which is the same test that sends
    /// IFleetRecruit to recruit or disband. Capture is enabled only on a planet the player does not
    /// own and only when the fleet has at least one capture method.
    /// </summary>
    private void CheckFleetButtons()
    {
        if (currentFleet != null)
        {
            if (this.owner.CheckPoint(this.currentFleet.point))
            {
                StrategyPoint sPoint = this.owner.GetStrategyPoint(this.currentFleet.point);
                if (this.currentFleet.actOver)
                {
                    this.owner.attackButton.GetComponent<TalkUIButton>().Enable(false);
                    this.owner.transferButton.GetComponent<TalkUIButton>().Enable(false);
                    this.owner.captureButton.GetComponent<TalkUIButton>().Enable(false);
                    this.owner.recruitButton.GetComponent<TalkUIButton>().Enable(false);
                    this.owner.trainButton.GetComponent<TalkUIButton>().Enable(false);
                    this.owner.restButton.GetComponent<TalkUIButton>().Enable(false);
                    this.owner.moveBackBack.SetActive(false);
                    this.owner.actCancelBack.SetActive(true);
                }
                else
                {
                    if (sPoint.planet != null && sPoint.planet.faction == Controller.playFaction)
                    {
                        this.owner.UILanguage.fleetRecruit.text = LanguageCollect.Instance.GetMenuName(2443);
                        this.owner.recruitButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4425));
                    }
                    else
                    {
                        this.owner.UILanguage.fleetRecruit.text = LanguageCollect.Instance.GetMenuName(1862);
                        this.owner.recruitButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4426));
                    }
                    this.owner.attackButton.GetComponent<TalkUIButton>().Enable(true);
                    this.owner.transferButton.GetComponent<TalkUIButton>().Enable(true);
                    this.owner.trainButton.GetComponent<TalkUIButton>().Enable(true);
                    this.owner.recruitButton.GetComponent<TalkUIButton>().Enable(true);
                    this.owner.restButton.GetComponent<TalkUIButton>().Enable(true);
                    if (sPoint.planet != null && sPoint.planet.faction != Controller.playFaction)
                    {
                        if (this.currentFleet.TotalAssault == 0 && this.currentFleet.TotalBombing == 0 &&
                            this.currentFleet.Nuclear == false && this.currentFleet.Plague == false)
                        {
                            this.owner.captureButton.GetComponent<TalkUIButton>().Enable(false);
                        }
                        else
                        {
                            this.owner.captureButton.GetComponent<TalkUIButton>().Enable(true);
                        }
                    }
                    else
                    {
                        this.owner.captureButton.GetComponent<TalkUIButton>().Enable(false);
                    }
                    // Move back is offered only to a player fleet with a valid moveBackPoint.
                    // Otherwise the cancel button takes its place, and Update's right-click choice
                    // follows this toggle.
                    if (this.owner.CheckPoint(this.currentFleet.moveBackPoint) && this.currentFleet.faction == Controller.playFaction)
                    {
                        this.owner.moveBackBack.SetActive(true);
                        this.owner.actCancelBack.SetActive(false);
                    }
                    else
                    {
                        this.owner.moveBackBack.SetActive(false);
                        this.owner.actCancelBack.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enters attack targeting: it hides the action menu, draws the select and attack grids, slides
    /// in the attack cancel panel and re-enables input. SelectPoint then treats the next click as a
    /// target.
    /// </summary>
    private IEnumerator IFleetAttack()
    {
        this.inState = false;
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return StartCoroutine(FleetActButtonsOut());
        this.attacking = true;
        this.owner.ClearGrid();
        this.owner.CreateSelectGrid();
        this.owner.CreateAttackGrid();
        StartCoroutine(AttackCancelButtonsIn());
        yield return StartCoroutine(FleetActButtonsOut());
        this.inState = true;
        yield break;
    }

    /// <summary>
    /// Enters transfer targeting the same way, with the friend grid and the transfer cancel panel.
    /// </summary>
    private IEnumerator IFleetTransfer()
    {
        this.inState = false;
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return StartCoroutine(FleetActButtonsOut());
        this.transfering = true;
        this.owner.ClearGrid();
        this.owner.CreateSelectGrid();
        this.owner.CreateFriendGrid();
        StartCoroutine(TransferCancelButtonsIn());
        yield return StartCoroutine(FleetActButtonsOut());
        this.inState = true;
        yield break;
    }

    /// <summary>
    /// Opens capture for the planet in the cell at selectPoint. Against a faction at war, or a
    /// planet of faction id 0, it shows the capture panel. Otherwise it offers diplomacy with the
    /// same target rule as IAttackCheck, and declining leads back to attack targeting through
    /// NoDiplomacy.
    /// </summary>
    private IEnumerator IFleetCapture()
    {
        StrategyPoint sPoint = this.owner.GetStrategyPoint(this.owner.selectPoint);
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        this.inState = false;
        this.RemoveAllListeners();
        this.owner.ClearGrid();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return StartCoroutine(FleetActButtonsOut());
        if (player.Enemies.Contains(sPoint.planet.faction) || sPoint.planet.faction == 0)
        {
            yield return StartCoroutine(ICaptureButtonsIn());
            this.inState = true;
        }
        else
        {
            string talk = "";

            int commander = sPoint.fleet.commander;
            Faction faction = Informations.Instance.GetFaction(sPoint.planet.faction);
            if (player.suzerain > 0)
            {
                this.owner.diplomacyCtrl.target = player.suzerain;
                talk += LanguageCollect.Instance.GetMenuName(2195, LanguageCollect.Instance.GetMenuName(faction.name));
            }
            else
            {
                this.owner.diplomacyCtrl.target = faction.id;
                talk = LanguageCollect.Instance.GetMenuName(2194, LanguageCollect.Instance.GetMenuName(faction.name));
            }

            yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(commander, talk, 1974, 1830));
            owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(GoDiplomacy()); });
            owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(NoDiplomacy()); });
            this.diplomacyCheck = true;
        }    
        yield break;
    }

    /// <summary>
    /// Asks to train the fleet at selectPoint for the cost from GetTrainCost. ok is disabled when
    /// the cost is 0, which has its own text, or when the player's supply is below the cost. For
    /// example, a cost of 300 with supply 250 leaves ok disabled. trainCheck lets a right click
    /// decline.
    /// </summary>
    private IEnumerator IFleetTrain()
    {
        this.inState = false;
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return StartCoroutine(FleetActButtonsOut());
        StrategyPoint sPoint = this.owner.GetStrategyPoint(this.owner.selectPoint);
        int commander = sPoint.fleet.commander;
        Commander co = Informations.Instance.GetCommander(commander);
        int trainCost = sPoint.fleet.GetTrainCost();
        string talk = "";
        if(trainCost == 0)
        {
            talk = LanguageCollect.Instance.GetMenuName(4606);
        }
        else
        {
            talk = LanguageCollect.Instance.GetMenuName(2829, LanguageCollect.Instance.GetMenuName(co.name), trainCost.ToString());
        }
        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(commander, talk, 2828 ,1830));
        owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(ITrain()); });
        owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(NoTrain()); });
        if(trainCost == 0 || Informations.Instance.GetFaction(Controller.playFaction).supply < trainCost)
        {
            owner.dialogueCtrl.okButton.GetComponent<TalkUIButton>().Enable(false);
        }
        else
        {
            owner.dialogueCtrl.okButton.GetComponent<TalkUIButton>().Enable(true);
        }
        this.trainCheck = true;
        yield break;
    }

    /// <summary>
    /// Trains the fleet and reports which units gained a level. It records each unit's Level before
    /// and after Train by index, and names the type of each unit whose level rose. It then
    /// refreshes the grids and panels and brings the action menu back.
    /// </summary>
    private IEnumerator ITrain()
    {
        this.trainCheck = false;
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        StrategyPoint sPoint = this.owner.GetStrategyPoint(this.owner.selectPoint);
        int commander = sPoint.fleet.commander;
        List<int> lvIDs = new List<int>();
        for (int i = 0; i < sPoint.fleet.units.Count; i++)
        {
            int lv = sPoint.fleet.units[i].Level;
            lvIDs.Add(lv);
        }
        sPoint.fleet.Train();
        owner.upUICtrl.ShowResource();
        List<int> lvIDs2 = new List<int>();
        for (int i = 0; i < sPoint.fleet.units.Count; i++)
        {
            int lv = sPoint.fleet.units[i].Level;
            lvIDs2.Add(lv);
        }
        List<string> texts = new List<string>();
        for (int i = 0; i < sPoint.fleet.units.Count; i++)
        {
            if (lvIDs2[i] > lvIDs[i])
            {
                int mold = sPoint.fleet.units[i].Mold;
                texts.Add(LanguageCollect.Instance.GetMenuName(Informations.Instance.GetUnitTypeData(mold).name));
            }
        }
        string talkText = LanguageCollect.Instance.GetMenuName(2830);
        for (int i = 0; i < texts.Count; i++)
        {
            talkText += LanguageCollect.Instance.GetMenuName(2831, texts[i]);
        }
        yield return StartCoroutine(owner.dialogueCtrl.TalkShort(commander, talkText, null, true));
        // The dialogue's ok button is shared, and IFleetTrain may have disabled it, so it is
        // enabled again for later dialogues.
        owner.dialogueCtrl.okButton.GetComponent<TalkUIButton>().Enable(true);
        this.owner.ClearGrid();
        this.owner.ShowMoveGrid();
        if (this.owner.downUICtrl.gameObject.activeSelf)
        {
            this.CheckFleetButtons();
            this.owner.downUICtrl.ShowSelectFleet(sPoint.fleet);
            this.owner.downUICtrl.CheckFleetHead();
        }
        yield return StartCoroutine(FleetActButtosIn());
        this.inState = true;
        yield break;
    }
    
    /// <summary>
    /// Declines training, closes the dialogue, brings the action menu back and re-enables the
    /// shared ok button.
    /// </summary>
    private IEnumerator NoTrain()
    {
        this.trainCheck = false;
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
        StrategyPoint sPoint = this.owner.GetStrategyPoint(this.owner.selectPoint);
        Faction player = Informations.Instance.GetFaction(Controller.playFaction);
        yield return StartCoroutine(FleetActButtosIn());
        owner.dialogueCtrl.okButton.GetComponent<TalkUIButton>().Enable(true);
        this.inState = true;
        yield break;
    }

    /// <summary>
    /// Accepts the diplomacy offer. It closes the dialogue, clears the selection, selects the
    /// diplomacy menu, slides the lower and mission UI away, and switches to StrategyDiplomacyState
    /// using the target set when the offer was made.
    /// </summary>
    private IEnumerator GoDiplomacy()
    {
        this.diplomacyCheck = false;
        this.inState = false;
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
        this.owner.selectPoint = new Point(-1, -1);
        this.owner.upUICtrl.diplomacyButton.GetComponent<SelectButton>().Select();
        StartCoroutine(DownUIDown());
        StartCoroutine(MissionUIOut());
        this.owner.backFleet = this.currentFleet;
        this.owner.ChangeState<StrategyDiplomacyState>();
        yield break;
    }

    /// <summary>
    /// Declines diplomacy and returns to attack targeting from the fleet's cell, as NoBattle does.
    /// </summary>
    private IEnumerator NoDiplomacy()
    {
        this.diplomacyCheck = false;
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut(true));
        owner.selectPoint = currentFleet.point;
        yield return StartCoroutine(IFleetAttack());
    }

    /// <summary>
    /// Leaves for StrategyPlayerRecruitState when the fleet's cell holds a planet the player owns,
    /// and for StrategyPlayerDisbandState otherwise. backFleet keeps the current fleet.
    /// </summary>
    private IEnumerator IFleetRecruit()
    {
        this.inState = false;
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        StartCoroutine(DownUIDown());
        StartCoroutine(MissionUIOut());
        yield return StartCoroutine(FleetActButtonsOut());
        StrategyPoint sPoint = this.owner.GetStrategyPoint(this.owner.selectPoint);
        this.owner.backFleet = this.currentFleet;
        if (sPoint.planet != null && sPoint.planet.faction == Controller.playFaction)
        {
            this.owner.ChangeState<StrategyPlayerRecruitState>();
        }
        else
        {
            this.owner.ChangeState<StrategyPlayerDisbandState>();
        }
        yield break;
    }

    /// <summary>
    /// Leaves for StrategyFleetInfoState with the current fleet in backFleet, after sliding the
    /// lower, mission and both fleet menus away.
    /// </summary>
    private IEnumerator IFleetInfo()
    {
        this.inState = false;
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        StartCoroutine(DownUIDown());
        StartCoroutine(MissionUIOut());
        StartCoroutine(OtherFleetButtonsOut());
        yield return StartCoroutine(FleetActButtonsOut());
        this.owner.backFleet = this.currentFleet;
        this.owner.ChangeState<StrategyFleetInfoState>();
        yield break;
    }

    /// <summary>
    /// Removes the rest listener right away so a second click during the short wait cannot rest the
    /// fleet twice. FleetRest then disables the rest button anyway.
    /// </summary>
    private IEnumerator IFleetRest()
    {
        this.owner.restButton.onClick.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        if (this.currentFleet != null)
        {
            this.FleetRest(this.currentFleet);
        }
        yield break;
    }

    /// <summary>
    /// Ends the fleet's action, refreshes its map marker and the move grid, and, when the lower UI
    /// is active, updates the action menu and fleet data. After this, Update and SelectPoint no
    /// longer block map clicks for this fleet.
    /// </summary>
    private void FleetRest(Fleet fleet)
    {
        fleet.actOver = true;
        fleet.controller.CheckActOver();
        this.owner.ClearGrid();
        this.owner.ShowMoveGrid();
        if (this.owner.downUICtrl.gameObject.activeSelf)
        {
            this.CheckFleetButtons();
            this.owner.downUICtrl.ShowSelectFleet(fleet);
            this.owner.downUICtrl.CheckFleetHead();
        }
    }

    /// <summary>
    /// Undoes this turn's move. It swaps the fleet back to moveBackPoint on the grid and on screen,
    /// clears moveBackPoint so the move cannot be undone twice, and re-runs Enter from the restored
    /// position. Without a valid moveBackPoint it just returns to the main state.
    /// </summary>
    private IEnumerator IMoveBack()
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        if (this.currentFleet != null && this.owner.CheckPoint(this.currentFleet.moveBackPoint))
        {
            this.RemoveAllListeners();
            yield return new WaitForSeconds(0.1f);
            // The old cell is cleared before currentFleet.point changes, because the point is the
            // only way to find that cell.
            this.owner.GetStrategyPoint(this.currentFleet.point).fleet = null;
            this.currentFleet.point = this.currentFleet.moveBackPoint;
            this.owner.GetStrategyPoint(this.currentFleet.point).fleet = this.currentFleet;
            this.currentFleet.controller.transform.localPosition = this.owner.PointtoPos(this.currentFleet.point);
            this.currentFleet.controller.SortingOrder();
            this.currentFleet.moveBackPoint = new Point(-1, -1);
            this.owner.selectPoint = currentFleet.point;
            this.Enter();
        }
        else
        {
            this.owner.ChangeState<StrategyMainState>();
        }
        yield break;
    }

    /// <summary>
    /// Leaves attack targeting and reselects the fleet. selectPoint must be moved back to the fleet
    /// first, because clicks during targeting changed it and ISelectFleet reads the fleet from it.
    /// </summary>
    private IEnumerator IAttackCancel()
    {
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        this.owner.ClearGrid();
        this.attacking = false;
        this.owner.selectPoint = currentFleet.point;
        yield return StartCoroutine(AttackCancelButtonsOut());
        yield return StartCoroutine(ISelectFleet());
        this.inState = true;
        yield break;
    }

    /// <summary>
    /// Leaves transfer targeting the same way IAttackCancel leaves attack targeting.
    /// </summary>
    private IEnumerator ITransferCancel()
    {
        this.RemoveAllListeners();
        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        this.owner.ClearGrid();
        this.transfering = false;
        this.owner.selectPoint = currentFleet.point;
        yield return StartCoroutine(TransferCancelButtonsOut());
        yield return StartCoroutine(ISelectFleet());
        this.inState = true;
        yield break;
    }

    /// <summary>
    /// Opens the mission history screen. It clears the selection, slides the lower and mission UI
    /// away, and waits 0.2 s for the slides to finish before switching state.
    /// </summary>
    private IEnumerator IHistoryMissionUI()
    {
        this.inState = false;
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        yield return new WaitForSeconds(0.1f);
        this.owner.selectPoint = new Point(-1, -1);
        StartCoroutine(DownUIDown());
        StartCoroutine(MissionUIOut());
        yield return new WaitForSeconds(0.2f);
        this.owner.ChangeState<StrategyMissionHistoryUIState>();
        yield break;
    }

    /// <summary>
    /// Waits for the mission panel's own slide-out coroutine.
    /// </summary>
    private IEnumerator MissionUIOut()
    {
        yield return owner.missionCtrl.UIOut();
    }
}
