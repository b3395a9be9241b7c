/*
 * Drives the battle screen while one troop is selected on the player's turn: Enter reads the troop
 * at owner.selectPoint, computes its move areas when it belongs to the player and slides in a
 * command menu, while Update turns mouse clicks into actions. A left click on the map goes through
 * SelectPoint, which does one of three things: walks the troop along a path built by GetPath and
 * stepped by MovePath and MoveTo, reselects another troop by running Enter again, or hands control
 * back to BattlePlayerTurnState. UIIn builds the menu labels and ButtonsAddListener wires the
 * buttons by index, so both must add entries in the same order. The boolean fields are shared by
 * the coroutines: inState, isWaiting and inMoving gate input, and the others record which sub-mode
 * a right click should back out of. The state is left through ChangeState to the turn state,
 * BattlePlayerTroopActionState or BattleTroopDataUIState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BattlePlayerTroopControlState : BattleState
{
	/// <summary>
	/// Reachable tiles for currentTroop, each with its remaining move and a previous link; GetPath
	/// follows the links and MoveTo reads moveLeft for every step, so each path tile must be a key
	/// here.
	/// </summary>
	private Dictionary<Point, MoveRange> movePoints = new Dictionary<Point, MoveRange>();
	/// <summary>
	/// Tiles a left click may send the troop to; SelectPoint checks membership before starting a
	/// move. Both dictionaries are filled in Enter for player troops and emptied in Exit.
	/// </summary>
	private Dictionary<Point, MoveRange> moveTargetPoints = new Dictionary<Point, MoveRange>();
	/// <summary>
	/// Cleared by the coroutines that leave or rebuild the state, so Update's click handling stays
	/// off during transitions; MoveTo sets it back after an ambush.
	/// </summary>
	private bool inState;
	/// <summary>
	/// inMoving is true while MovePath steps the troop; isWaiting is true while UIIn animates the
	/// menu or after a direction is chosen. Either one blocks Update's first input block.
	/// </summary>
	private bool inMoving;
	private bool isWaiting;
	/// <summary>
	/// Switches UIIn and ButtonsAddListener from the main command list to the weapon list; a right
	/// click while it is set returns to the main list.
	/// </summary>
	private bool isWeapon;
	/// <summary>
	/// Set by IOnWait while the four facing buttons are shown; IChooseDir clears it so only the
	/// first choice is applied.
	/// </summary>
	private bool inDirection;
	/// <summary>
	/// inRadar, inFocus and inOverhaul mark an open confirm dialog for that ability; each is set
	/// after the dialog's listeners are attached, and the back and confirm coroutines check and
	/// clear their own flag before acting.
	/// </summary>
	private bool inRadar;
	private bool inFocus;
	private bool inOverhaul;
	/// <summary>
	/// Raised by MoveTo when the next step holds a hidden enemy; MovePath stops walking, clears it
	/// and ends the state. Enter does not reset it.
	/// </summary>
	private bool isAmbush;
	private Troop currentTroop;
	/// <summary>
	/// Tile the troop occupied when Enter ran; after a finished walk or an ambush its troop
	/// reference is cleared so the map holds the troop on its new tile.
	/// </summary>
	private Point beginPoint;

	/// <summary>
	/// Runs on entry and is also called directly inside the state to rebuild everything after a
	/// reselection, an undone move or a cancelled ability dialog, so it resets the sub-mode flags
	/// each time.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		inState = true;
		inMoving = false;
		isWaiting = false;
		isWeapon = false;
		inDirection = false;
		inRadar = false;
		inFocus = false;
		inOverhaul = false;
		owner.isCamControll = false;
		// The tactics button has a separate CN-language variant; whichever one is in use is
		// stopped, given the band sprite and disabled while a troop is under control.
		if (Controller.languageSelect == "CN")
		{
			owner.leftUpCtrl.tacticsButtonCNAnim.enabled = false;
			owner.leftUpCtrl.tacticsCNButton.image.sprite = owner.leftUpCtrl.tacticsButtonBandCNImage;
			owner.leftUpCtrl.tacticsCNButton.enabled = false;
		}
		else
		{
			owner.leftUpCtrl.tacticsButtonAnim.enabled = false;
			owner.leftUpCtrl.tacticsButton.image.sprite = owner.leftUpCtrl.tacticsButtonBandImage;
			owner.leftUpCtrl.tacticsButton.enabled = false;
		}
		owner.leftUpCtrl.commandButton.GetComponent<SelectButton>().Enable(false);
		StartCoroutine(owner.leftUpCtrl.ICommandOff());
		// The selected tile must hold a troop: mapTile.troop is dereferenced on the next branch
		// without a null check.
		MapTile mapTile = owner.GetTile(owner.selectPoint);
		currentTroop = mapTile.troop;
		// Only the player's troops get move areas and a saved start tile; other sides just show
		// their range and get a read-only menu.
		if (mapTile.troop.Side == Sides.Player)
		{
			beginPoint = currentTroop.point;
			movePoints = owner.GetMoveArea(currentTroop);
			moveTargetPoints = owner.GetMoveTargetArea(currentTroop);
			owner.ShowPlayerMoveRange();
		}
		else
		{
			owner.ShowOtherTroopMoveRange();
		}
		if (currentTroop != null)
		{
			StartCoroutine(UIIn());
		}
		// The tile info panel is placed off to the right and slid to the centre over 0.2 seconds
		// only when it was hidden, so repeated Enter calls don't replay the slide.
		if (!owner.tileInfoCtrl.gameObject.activeSelf)
		{
			owner.tileInfoCtrl.GetComponent<RectTransform>().anchoredPosition = owner.downmenuTransformRight;
			owner.tileInfoCtrl.gameObject.SetActive(value: true);
			owner.tileInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformCenter, 0.2f);
		}
		owner.tileInfoCtrl.Show(owner.selectPoint);
		owner.SetCam(owner.selectPoint);
	}

	private void Update()
	{
		// Map clicks and most right-click handling run only while the state is idle: not leaving,
		// not animating the menu and not moving.
		if (inState && !isWaiting && !inMoving)
		{
			// IsPointerOverGameObject keeps clicks on UI panels from also selecting the map tile
			// beneath them.
			if (!EventSystem.current.IsPointerOverGameObject() && Input.GetMouseButtonDown(0))
			{
				Point point = BattleController.PostionToPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
				// After a move that can still be undone, map clicks are ignored; the player must
				// pick an action or cancel the move through the menu.
				if (currentTroop != null && currentTroop.moveBackUp != null)
				{
					return;
				}
				StartCoroutine(SelectPoint(point));
			}
			if (currentTroop != null && Input.GetMouseButtonUp(1))
			{
				// Right click backs out of the innermost mode first: direction choice, then weapon
				// list, then the menu itself.
				if (inDirection)
				{
					// Passing the troop's current facing ends the wait without turning it.
					IChooseDir(currentTroop.dir);
				}
				else if (isWeapon)
				{
					// UIIn adds the back entry last in the weapon list, so the last button is the
					// one clicked to play its press.
					int num = owner.troopActCtrl.buttons.Count - 1;
					owner.troopActCtrl.buttons[num].GetComponent<TalkUIButton>().Click();
					StartCoroutine(IOnAttackBack());
				}
				else if ((currentTroop.actionOver || currentTroop.Side != Sides.Player) && owner.troopActCtrl.gameObject.activeSelf)
				{
					owner.troopActCtrl.closeButton.GetComponent<CloseButton>().Click();
					StartCoroutine(IControlCancel());
				}
				else if (!currentTroop.actionOver && currentTroop.Side == Sides.Player && owner.troopActCtrl.gameObject.activeSelf)
				{
					// A player troop with its action left either undoes a pending move, which UIIn
					// lists as button 0, or closes the menu; isWaiting blocks further input until
					// the coroutine reruns Enter or changes state.
					isWaiting = true;
					if (currentTroop.moveBackUp != null)
					{
						owner.troopActCtrl.buttons[0].GetComponent<TalkUIButton>().Click();
						StartCoroutine(IOnMoveCancel());
					}
					else
					{
						owner.troopActCtrl.closeButton.GetComponent<CloseButton>().Click();
						StartCoroutine(IControlCancel());
					}
				}
			}
		}
		// The ability dialogs are opened after IOnAbility clears inState, so their right-click
		// cancel is checked here outside the idle gate.
		if (!(currentTroop != null) || !Input.GetMouseButtonUp(1))
		{
			return;
		}
		if (inRadar)
		{
			owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
			StartCoroutine(IRadarBack());
		}
		else if (inFocus)
		{
			owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
			StartCoroutine(IFocusBack());
		}
		else if (inOverhaul)
		{
			owner.dialogueCtrl.cancelButton.GetComponent<TalkUIButton>().Click();
			StartCoroutine(IOverhaulBack());
		}
	}

	/// <summary>
	/// Covers the menu's close button. Every other listener is added per menu build in
	/// ButtonsAddListener. Enter runs again inside the state, so the old listener goes first.
	/// </summary>
	protected override void AddListeners()
	{
		RemoveListeners();
		owner.troopActCtrl.closeButton.onClick.AddListener(delegate
		{
			StartCoroutine(IControlCancel());
		});
	}

	/// <summary>
	/// Drops every close-button listener, including the one AddListeners attaches.
	/// </summary>
	protected override void RemoveListeners()
	{
		owner.troopActCtrl.closeButton.onClick.RemoveAllListeners();
	}

	/// <summary>
	/// Clears the move dictionaries, the mode flags and the range overlays so a later Enter starts
	/// with no leftover mode; isAmbush is not among them.
	/// </summary>
	public override void Exit()
	{
		movePoints.Clear();
		moveTargetPoints.Clear();
		inState = false;
		isWeapon = false;
		isWaiting = false;
		inDirection = false;
		inRadar = false;
		inFocus = false;
		inOverhaul = false;
		inMoving = false;
		owner.ClearMoveRange();
		owner.ClearActionRange();
		owner.isCamControll = false;
		base.Exit();
	}

	/// <summary>
	/// Rebuilds the command menu: slides any open menu out, chooses labels for the current mode,
	/// slides the new menu in and then wires the buttons. isWaiting stays true for the whole run so
	/// Update ignores input until listeners exist.
	/// </summary>
	private IEnumerator UIIn()
	{
		isWaiting = true;
		yield return StartCoroutine(UIOut());
		owner.troopActCtrl.GetComponent<RectTransform>().anchoredPosition = owner.menuTransformRight;
		owner.troopActCtrl.gameObject.SetActive(value: true);
		List<string> list = new List<string>();
		// Troops of other sides and troops whose action is over get a single entry, which
		// ButtonsAddListener wires to the data screen.
		if (currentTroop.Side != Sides.Player)
		{
			owner.troopActCtrl.closeBack.SetActive(value: true);
			list.Add(LanguageCollect.Instance.GetMenuName(1863));
			owner.troopActCtrl.title.text = LanguageCollect.Instance.GetMenuName(4104);
		}
		else if (currentTroop.actionOver)
		{
			owner.troopActCtrl.closeBack.SetActive(value: true);
			list.Add(LanguageCollect.Instance.GetMenuName(1863));
			owner.troopActCtrl.title.text = LanguageCollect.Instance.GetMenuName(4102);
		}
		else if (isWeapon)
		{
			owner.troopActCtrl.closeBack.SetActive(value: false);
			if (currentTroop.Weapons[0] != null)
			{
				list.Add(currentTroop.Weapons[0].Name);
			}
			if (currentTroop.Weapons[1] != null)
			{
				list.Add(currentTroop.Weapons[1].Name);
			}
			list.Add(LanguageCollect.Instance.GetMenuName(9));
			owner.troopActCtrl.title.text = LanguageCollect.Instance.GetMenuName(4103);
		}
		else
		{
			// Main list order, which ButtonsAddListener must match index for index: move-cancel if
			// a move is pending, attack if any weapon exists, surface while diving, each active
			// ability except id 1 while diving, then data and wait. Example: a moved troop with a
			// weapon and one active ability gets move-cancel 0, attack 1, ability 2, data 3, wait
			// 4.
			if (currentTroop.moveBackUp != null)
			{
				// closeBack is hidden while a move can be undone, as in weapon mode, and shown
				// otherwise.
				owner.troopActCtrl.closeBack.SetActive(value: false);
				list.Add(LanguageCollect.Instance.GetMenuName(2352));
			}
			else
			{
				owner.troopActCtrl.closeBack.SetActive(value: true);
			}
			if (currentTroop.Weapons[0] != null || currentTroop.Weapons[1] != null)
			{
				list.Add(LanguageCollect.Instance.GetMenuName(1860));
			}
			if (currentTroop.EffectListContain(TroopEffect.DIVING))
			{
				list.Add(LanguageCollect.Instance.GetMenuName(2238));
			}
			for (int i = 0; i < currentTroop.Ablitys.Count; i++)
			{
				if (!currentTroop.Ablitys[i].isAct)
				{
					continue;
				}
				int num = i;
				if (currentTroop.Ablitys[num].id == 1 && currentTroop.EffectListContain(TroopEffect.DIVING))
				{
					continue;
				}
				list.Add(LanguageCollect.Instance.GetMenuName(currentTroop.Ablitys[num].name));
			}
			list.Add(LanguageCollect.Instance.GetMenuName(1863));
			list.Add(LanguageCollect.Instance.GetMenuName(2759));
			owner.troopActCtrl.title.text = LanguageCollect.Instance.GetMenuName(4102);
		}
		owner.troopActCtrl.Show(list);
		owner.troopActCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformCenter, 0.2f);
		// Listeners are added only after the 0.2-second slide-in, so a click during the animation
		// has nothing to trigger.
		yield return new WaitForSeconds(0.2f);
		ButtonsAddListener();
		isWaiting = false;
	}

	/// <summary>
	/// Slides out the action menu and the tip panel if shown, and waits 0.2 seconds only when at
	/// least one was visible, so callers pay no delay when nothing was open.
	/// </summary>
	private IEnumerator UIOut()
	{
		bool flag = false;
		if (owner.troopActCtrl.gameObject.activeSelf)
		{
			flag = true;
			owner.troopActCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformRight, 0.2f);
			owner.troopActCtrl.gameObject.SetActive(value: false);
		}
		if (owner.tipPanel.gameObject.activeSelf)
		{
			flag = true;
			owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformRight, 0.2f);
			owner.tipPanel.gameObject.SetActive(value: false);
		}
		if (flag)
		{
			yield return new WaitForSeconds(0.2f);
		}
	}

	private IEnumerator SelectPoint(Point point)
	{
		// Clicks off the map or on the tile already selected do nothing.
		if (owner.CheckPoint(point) && owner.selectPoint != point)
		{
			// A move starts only for a troop that still has its action, has no pending move and
			// has a target area containing the clicked tile.
			if (currentTroop != null && !currentTroop.actionOver && currentTroop.moveBackUp == null && moveTargetPoints != null && moveTargetPoints.ContainsKey(point))
			{
				if (!owner.tileInfoCtrl.gameObject.activeSelf)
				{
					owner.tileInfoCtrl.GetComponent<RectTransform>().anchoredPosition = owner.downmenuTransformRight;
					owner.tileInfoCtrl.gameObject.SetActive(value: true);
					owner.tileInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformCenter, 0.2f);
				}
				owner.tileInfoCtrl.Show(point);
				if (!owner.indicator.gameObject.activeSelf)
				{
					owner.indicator.gameObject.SetActive(value: true);
				}
				owner.indicator.localPosition = BattleController.PointToPostion(point);
				owner.selectPoint = point;
				yield return StartCoroutine(MovePath(point));
			}
			else
			{
				MapTile tile = owner.GetTile(point);
				// Otherwise a discovered tile holding a troop becomes the new selection, unless
				// that troop is a diving Enemy or EnemyAid; Enter then rebuilds this state around
				// it without leaving.
				if (tile.troop != null && tile.discover && ((tile.troop.Side != Sides.Enemy && tile.troop.Side != Sides.EnemyAid) || !tile.troop.EffectListContain(TroopEffect.DIVING)))
				{
					owner.indicator.localPosition = BattleController.PointToPostion(point);
					owner.selectPoint = point;
					yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(point)));
					Enter();
				}
				else
				{
					// Any other click leaves the state: panels slide out, and an undiscovered tile
					// clears the selection marker while a discovered tile keeps it.
					inState = false;
					if (currentTroop != null && currentTroop.faceSelect.activeSelf)
					{
						currentTroop.faceSelect.SetActive(value: false);
					}
					StartCoroutine(TileInfoOut());
					yield return StartCoroutine(UIOut());
					if (!tile.discover)
					{
						owner.selectPoint = new Point(-1, -1);
						owner.indicator.gameObject.SetActive(value: false);
					}
					else
					{
						owner.selectPoint = point;
						owner.indicator.localPosition = BattleController.PointToPostion(point);
					}
					currentTroop = null;
					owner.ChangeState<BattlePlayerTurnState>();
				}
			}
		}
	}

	/// <summary>
	/// Unlike UIOut, waits for the slide to finish before deactivating the panel.
	/// </summary>
	private IEnumerator TileInfoOut()
	{
		if (owner.tileInfoCtrl.gameObject.activeSelf)
		{
			owner.tileInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformRight, 0.2f);
			yield return new WaitForSeconds(0.2f);
			owner.tileInfoCtrl.gameObject.SetActive(value: false);
		}
	}

	private IEnumerator MovePath(Point point)
	{
		owner.isCamControll = false;
		// SaveBackUp runs before any step so IOnMoveCancel can restore the troop with LoadBackUp;
		// inMoving then blocks Update for the whole walk.
		currentTroop.SaveBackUp();
		inMoving = true;
		// The menu and tile info slide out alongside the walk rather than before it.
		StartCoroutine(UIOut());
		StartCoroutine(TileInfoOut());
		List<Point> path = GetPath(point);
		// Steps are walked one tile at a time; an ambush stops the walk on the tile before the
		// hidden enemy.
		if (path.Count > 0)
		{
			for (int i = 0; i < path.Count; i++)
			{
				yield return StartCoroutine(MoveTo(path[i]));
				if (isAmbush)
				{
					break;
				}
			}
		}
		// In the ambush case MoveTo has already moved the troop's tile reference and resolved the
		// attack, so this clears the selection and returns to the turn state.
		if (isAmbush)
		{
			isAmbush = false;
			owner.selectPoint = new Point(-1, -1);
			owner.ChangeState<BattlePlayerTurnState>();
			yield break;
		}
		// Occupancy moves from the start tile to the final tile after the whole walk, so
		// intermediate tiles never hold the troop.
		MapTile mapTile = owner.GetTile(beginPoint);
		MapTile mapTile2 = owner.GetTile(currentTroop.point);
		mapTile.troop = null;
		mapTile2.troop = currentTroop;
		// The camera follows to the clicked tile only when the info panel had been hidden.
		if (!owner.tileInfoCtrl.gameObject.activeSelf)
		{
			owner.tileInfoCtrl.GetComponent<RectTransform>().anchoredPosition = owner.downmenuTransformRight;
			owner.tileInfoCtrl.gameObject.SetActive(value: true);
			owner.tileInfoCtrl.Show(currentTroop.point);
			owner.tileInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformCenter, 0.2f);
			yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(point)));
		}
		inMoving = false;
		owner.ClearMoveRange();
		owner.selectPoint = currentTroop.point;
		// The rebuilt menu lists the move-cancel entry when moveBackUp is set, letting the player
		// undo this walk.
		yield return StartCoroutine(UIIn());
	}

	private IEnumerator MoveTo(Point point)
	{
		// Each step turns the troop toward the next tile before checking that tile.
		currentTroop.dir = DirectionsExtensions.GetDirection(currentTroop.point, point);
		owner.SetTroopSprite(currentTroop);
		MapTile newTile = owner.GetTile(point);
		// Ambush: the next tile holds a diving troop hostile to this one. The troop stops on its
		// current tile, the pending move is dropped so it can't be undone, and the hidden troop
		// turns to face it and surfaces.
		if (newTile.troop != null && newTile.troop.CheckEnemy(currentTroop) && newTile.troop.EffectListContain(TroopEffect.DIVING))
		{
			MapTile mapTile = owner.GetTile(beginPoint);
			currentTroop.moveBackUp = null;
			mapTile.troop = null;
			owner.GetTile(currentTroop.point).troop = currentTroop;
			newTile.troop.dir = DirectionsExtensions.GetDirection(point, currentTroop.point);
			owner.SetTroopSprite(newTile.troop);
			owner.selectPoint = currentTroop.point;
			isAmbush = true;
			owner.isCamControll = false;
			inState = false;
			owner.ClearMoveRange();
			yield return StartCoroutine(newTile.troop.RemoveDive());
			// The ambusher counters with a weapon whose ability target is 1, that no checked
			// effect blocks (DISARM, 5 and 12 for both slots, plus 6 for slot 0 or 7 for slot 1),
			// and whose energy cost it can pay.
			if ((newTile.troop.Weapons[0] != null && !newTile.troop.EffectListContain(TroopEffect.DISARM) && !newTile.troop.EffectListContain(5) && !newTile.troop.EffectListContain(12) && !newTile.troop.EffectListContain(6) && newTile.troop.Weapons[0].ability.target == 1 && newTile.troop.currentEnergy >= newTile.troop.Weapons[0].Energy) || (newTile.troop.Weapons[1] != null && !newTile.troop.EffectListContain(TroopEffect.DISARM) && !newTile.troop.EffectListContain(5) && !newTile.troop.EffectListContain(12) && !newTile.troop.EffectListContain(7) && newTile.troop.Weapons[1].ability.target == 1 && newTile.troop.currentEnergy >= newTile.troop.Weapons[1].Energy))
			{
				int order = 0;
				// Slot 0 is preferred whenever it qualifies; otherwise the condition above
				// guarantees slot 1 does.
				order = ((newTile.troop.Weapons[0] != null && !newTile.troop.EffectListContain(TroopEffect.DISARM) && !newTile.troop.EffectListContain(5) && !newTile.troop.EffectListContain(12) && !newTile.troop.EffectListContain(6) && newTile.troop.Weapons[0].ability.target == 1 && newTile.troop.currentEnergy >= newTile.troop.Weapons[0].Energy) ? 0 : 1);
				owner.enemySelect.localPosition = BattleController.PointToPostion(point);
				owner.enemySelect.gameObject.SetActive(value: true);
				owner.enemySelect.MoveToLocal(BattleController.PointToPostion(currentTroop.point), 0.2f);
				yield return new WaitForSeconds(0.2f);
				if (Informations.Instance.isfightView)
				{
					owner.UIMask.SetActive(value: true);
					owner.tileInfoCtrl.gameObject.SetActive(value: false);
					yield return StartCoroutine(owner.fightCtrl.AIAmbushPlayer(newTile.troop, currentTroop, order));
				}
				else
				{
					// Without the fight view, each of the weapon's count shots hits when
					// Random.Range(0, 101), an integer from 0 to 100, is at most CheckHit.
					// Example: count 3 with a hit value of 70 gives each shot 71 chances in 101;
					// zero hits plays AttackMiss, otherwise Ambush gets the hit total.
					int num = 0;
					for (int j = 0; j < newTile.troop.Weapons[order].count; j++)
					{
						if (Random.Range(0, 101) <= newTile.troop.CheckHit(currentTroop, newTile.troop.Weapons[order], dodge: false, auto: false))
						{
							num++;
						}
					}
					if (num == 0)
					{
						yield return StartCoroutine(newTile.troop.AttackMiss(currentTroop, newTile.troop.Weapons[order]));
					}
					else
					{
						yield return StartCoroutine(newTile.troop.Ambush(currentTroop, newTile.troop.Weapons[order], num));
					}
				}
				owner.enemySelect.gameObject.SetActive(value: false);
			}
			else
			{
				// A surfaced troop with no usable weapon plays a text animation instead of
				// attacking.
				yield return StartCoroutine(newTile.troop.TextAnim(2758));
			}
			owner.tileInfoCtrl.gameObject.SetActive(value: false);
			owner.indicator.gameObject.SetActive(value: false);
			// A troop still on the map loses its remaining action; inState is restored so Update's
			// input works again until MovePath leaves the state.
			if (!currentTroop.isDestory && !currentTroop.isRetreat)
			{
				currentTroop.ActionOver();
				inMoving = false;
			}
			inState = true;
			yield break;
		}
		// Normal step: a unit with ability 17 in AblityIds fades to transparent, jumps and fades
		// back in ten alpha steps each way; others slide in ten equal moves.
		Vector3 originPos = BattleController.PointToPostion(currentTroop.point);
		Vector3 target = BattleController.PointToPostion(point);
		if (currentTroop.unit.AblityIds.Contains(17))
		{
			for (int order = 9; order >= 0; order--)
			{
				currentTroop.sr.color = new Color(currentTroop.sr.color.r, currentTroop.sr.color.g, currentTroop.sr.color.b, order * 0.1f);
				yield return new WaitForSeconds(0.001f);
			}
			yield return new WaitForSeconds(0.03f);
			currentTroop.transform.localPosition = target;
			for (int order = 1; order <= 10; order++)
			{
				currentTroop.sr.color = new Color(currentTroop.sr.color.r, currentTroop.sr.color.g, currentTroop.sr.color.b, order * 0.1f);
				yield return new WaitForSeconds(0.001f);
			}
		}
		else
		{
			// Each slide move is a tenth of the start-to-target distance, and MoveTowards never
			// overshoots, so ten moves land exactly on the target.
			float distance = Vector3.Distance(originPos, target);
			for (int order = 0; order < 10; order++)
			{
				currentTroop.transform.localPosition = Vector3.MoveTowards(currentTroop.transform.localPosition, target, distance * 0.1f);
				yield return new WaitForSeconds(0.005f);
			}
		}
		// Logical position and remaining move update after the animation; point must be a key of
		// movePoints or the indexer throws KeyNotFoundException.
		currentTroop.point = point;
		currentTroop.currentMove = movePoints[point].moveLeft;
		currentTroop.SortingOrder();
	}

	/// <summary>
	/// Builds the ordered step list MovePath walks; the target and every tile reached through
	/// previous links must be keys of movePoints.
	/// </summary>
	private List<Point> GetPath(Point point)
	{
		List<Point> list = new List<Point>();
		Point point2 = currentTroop.point;
		Point point3 = point;
		// Walks back from the target through previous links until reaching a tile whose
		// predecessor is the troop's own tile (or an unlinked tile), so the troop's starting tile
		// is never in the path. Example: start A, links A->B->C, target C gives [B, C] after the
		// reverse.
		while (movePoints[point3].previous != new Point(-1, -1) && movePoints[point3].previous != point2)
		{
			list.Add(point3);
			point3 = movePoints[point3].previous;
		}
		list.Add(point3);
		list.Reverse();
		return list;
	}

	/// <summary>
	/// Attaches click handlers and hover tips to the buttons UIIn just laid out, counting an index
	/// up in the same order as UIIn's labels; an entry added in one method and not the other shifts
	/// every later handler onto the wrong button.
	/// </summary>
	private void ButtonsAddListener()
	{
		// Read-only menu: its single button opens the data screen.
		if (currentTroop.actionOver || currentTroop.Side != Sides.Player)
		{
			owner.troopActCtrl.buttons[0].onClick.AddListener(delegate
			{
				StartCoroutine(IOnDataButton());
			});
			owner.troopActCtrl.buttons[0].gameObject.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4553));
			return;
		}
		if (isWeapon)
		{
			int num = 0;
			if (currentTroop.Weapons[0] != null)
			{
				// A weapon button stays in the list but is disabled when a checked effect blocks
				// it, when effect 11 is present and the weapon's target is 1, or when a
				// non-organism unit has less energy than the cost; organisms skip the energy test.
				if (currentTroop.EffectListContain(TroopEffect.DISARM) || currentTroop.EffectListContain(5) || currentTroop.EffectListContain(6) || currentTroop.EffectListContain(12) || (currentTroop.EffectListContain(11) && currentTroop.Weapons[0].ability.target == 1) || (!currentTroop.unit.Organism && currentTroop.currentEnergy < currentTroop.Weapons[0].Energy))
				{
					owner.troopActCtrl.buttons[num].GetComponent<TalkUIButton>().Enable(curbuttonauto: false);
				}
				owner.troopActCtrl.buttons[num].onClick.AddListener(delegate
				{
					StartCoroutine(IOnWeapon(0));
				});
				owner.troopActCtrl.buttons[num].gameObject.AddComponent<HoverTipController>().SetData(TipType.UnitWeapon, currentTroop.unit, 0);
				num++;
			}
			if (currentTroop.Weapons[1] != null)
			{
				if (currentTroop.EffectListContain(TroopEffect.DISARM) || currentTroop.EffectListContain(5) || currentTroop.EffectListContain(7) || currentTroop.EffectListContain(12) || (currentTroop.EffectListContain(11) && currentTroop.Weapons[1].ability.target == 1) || (!currentTroop.unit.Organism && currentTroop.currentEnergy < currentTroop.Weapons[1].Energy))
				{
					owner.troopActCtrl.buttons[num].GetComponent<TalkUIButton>().Enable(curbuttonauto: false);
				}
				owner.troopActCtrl.buttons[num].gameObject.AddComponent<HoverTipController>().SetData(TipType.UnitWeapon, currentTroop.unit, 1);
				owner.troopActCtrl.buttons[num].onClick.AddListener(delegate
				{
					StartCoroutine(IOnWeapon(1));
				});
				num++;
			}
			// The back entry follows the weapons, at index 2 with two weapons or 1 with one.
			owner.troopActCtrl.buttons[num].onClick.AddListener(delegate
			{
				StartCoroutine(IOnAttackBack());
			});
			owner.troopActCtrl.buttons[num].gameObject.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4572));
			num++;
			return;
		}
		int num2 = 0;
		if (currentTroop.moveBackUp != null)
		{
			owner.troopActCtrl.buttons[num2].onClick.AddListener(delegate
			{
				StartCoroutine(IOnMoveCancel());
			});
			owner.troopActCtrl.buttons[num2].gameObject.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4555));
			num2++;
		}
		if (currentTroop.Weapons[0] != null || currentTroop.Weapons[1] != null)
		{
			// Attack is disabled under the blocking effects but still wired.
			if (currentTroop.EffectListContain(TroopEffect.DISARM) || currentTroop.EffectListContain(5) || currentTroop.EffectListContain(12))
			{
				owner.troopActCtrl.buttons[num2].GetComponent<TalkUIButton>().Enable(curbuttonauto: false);
			}
			owner.troopActCtrl.buttons[num2].onClick.AddListener(delegate
			{
				StartCoroutine(IOnAttack());
			});
			owner.troopActCtrl.buttons[num2].gameObject.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4551));
			num2++;
		}
		if (currentTroop.EffectListContain(TroopEffect.DIVING))
		{
			owner.troopActCtrl.buttons[num2].onClick.AddListener(delegate
			{
				StartCoroutine(IOnAppearButton());
			});
			owner.troopActCtrl.buttons[num2].gameObject.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4552));
			num2++;
		}
		for (int i = 0; i < currentTroop.Ablitys.Count; i++)
		{
			if (!currentTroop.Ablitys[i].isAct || (currentTroop.Ablitys[i].id == 1 && currentTroop.EffectListContain(TroopEffect.DIVING)))
			{
				continue;
			}
			if (currentTroop.EffectListContain(TroopEffect.DISARM) || currentTroop.EffectListContain(5) || currentTroop.EffectListContain(12) || (!currentTroop.unit.Organism && currentTroop.currentEnergy < currentTroop.Ablitys[i].energy))
			{
				owner.troopActCtrl.buttons[num2].GetComponent<TalkUIButton>().Enable(curbuttonauto: false);
			}
			// Ability id 16 is also disabled while a move is pending.
			if (currentTroop.Ablitys[i].id == 16 && currentTroop.moveBackUp != null)
			{
				owner.troopActCtrl.buttons[num2].GetComponent<TalkUIButton>().Enable(curbuttonauto: false);
			}
			// num3 copies i so each closure keeps its own index; a for loop's variable is shared
			// by all iterations and would be read at its final value.
			int num3 = i;
			owner.troopActCtrl.buttons[num2].gameObject.AddComponent<HoverTipController>().SetData(TipType.UnitAblity, currentTroop.unit, num3);
			owner.troopActCtrl.buttons[num2].onClick.AddListener(delegate
			{
				StartCoroutine(IOnAbility(num3));
			});
			num2++;
		}
		// Data and wait close the main list in that order.
		owner.troopActCtrl.buttons[num2].onClick.AddListener(delegate
		{
			StartCoroutine(IOnDataButton());
		});
		owner.troopActCtrl.buttons[num2].gameObject.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4553));
		num2++;
		owner.troopActCtrl.buttons[num2].onClick.AddListener(delegate
		{
			StartCoroutine(IOnWait());
		});
		owner.troopActCtrl.buttons[num2].gameObject.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4554));
		num2++;
	}

	/// <summary>
	/// Full deselect: inState drops first so the 0.1-second sound delay takes no input, then panels
	/// leave, the selection marker is cleared and control returns to the turn state.
	/// </summary>
	private IEnumerator IControlCancel()
	{
		inState = false;
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.1f);
		if (currentTroop != null && currentTroop.faceSelect.activeSelf)
		{
			currentTroop.faceSelect.SetActive(value: false);
		}
		StartCoroutine(TileInfoOut());
		yield return StartCoroutine(UIOut());
		owner.selectPoint = new Point(-1, -1);
		owner.indicator.gameObject.SetActive(value: false);
		currentTroop = null;
		owner.ChangeState<BattlePlayerTurnState>();
	}

	/// <summary>
	/// Undoes a pending walk by restoring the saved troop data, recentres camera and marker on its
	/// restored point, then reruns Enter to recompute the move area from there.
	/// </summary>
	private IEnumerator IOnMoveCancel()
	{
		inState = false;
		SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
		yield return new WaitForSeconds(0.1f);
		currentTroop.LoadBackUp();
		owner.selectPoint = currentTroop.point;
		if (!owner.indicator.gameObject.activeSelf)
		{
			owner.indicator.gameObject.SetActive(value: true);
		}
		owner.indicator.localPosition = BattleController.PointToPostion(owner.selectPoint);
		yield return StartCoroutine(owner.MoveCam(BattleController.PointToPostion(owner.selectPoint)));
		yield return StartCoroutine(UIOut());
		Enter();
	}

	/// <summary>
	/// IOnAttack and IOnAttackBack flip isWeapon and rebuild the menu through UIIn; each checks the
	/// flag before switching.
	/// </summary>
	private IEnumerator IOnAttack()
	{
		if (!isWeapon)
		{
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			yield return new WaitForSeconds(0.1f);
			isWeapon = true;
			yield return StartCoroutine(UIIn());
		}
	}

	private IEnumerator IOnAttackBack()
	{
		if (isWeapon)
		{
			isWeapon = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
			yield return new WaitForSeconds(0.1f);
			yield return StartCoroutine(UIIn());
		}
	}

	/// <summary>
	/// Hands the troop and the chosen weapon slot to owner, with actAbility cleared, before
	/// switching to BattlePlayerTroopActionState.
	/// </summary>
	private IEnumerator IOnWeapon(int num)
	{
		if (isWeapon)
		{
			inState = false;
			isWeapon = false;
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			yield return new WaitForSeconds(0.1f);
			owner.actTroop = currentTroop;
			owner.actAbility = null;
			owner.actWeapon = currentTroop.Weapons[num];
			yield return StartCoroutine(UIOut());
			owner.ChangeState<BattlePlayerTroopActionState>();
		}
	}

	/// <summary>
	/// Dispatches on ability id: the first group goes to the action state with the ability set and
	/// no weapon, ids 1, 7, 8 and 21 run their own coroutines here, and the middle group takes no
	/// action in this switch.
	/// </summary>
	private IEnumerator IOnAbility(int num)
	{
		inState = false;
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		yield return new WaitForSeconds(0.1f);
		UnitAbility ability = currentTroop.Ablitys[num];
		yield return StartCoroutine(UIOut());
		switch (ability.id)
		{
		case 2:
		case 3:
		case 12:
		case 14:
		case 16:
		case 19:
		case 22:
		case 24:
			owner.actTroop = currentTroop;
			owner.actAbility = ability;
			owner.actWeapon = null;
			owner.ChangeState<BattlePlayerTroopActionState>();
			break;
		case 4:
		case 5:
		case 6:
		case 13:
		case 15:
		case 17:
		case 18:
		case 20:
		case 23:
			break;
		case 1:
			StartCoroutine(IOnStealthButton());
			break;
		case 7:
			StartCoroutine(IOnRadarButton());
			break;
		case 8:
			StartCoroutine(IOnFocusButton());
			break;
		case 21:
			StartCoroutine(IOnOverhaulButton());
			break;
		}
	}

	/// <summary>
	/// Opens the troop data screen once the menu has slid out.
	/// </summary>
	private IEnumerator IOnDataButton()
	{
		inState = false;
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		yield return new WaitForSeconds(0.1f);
		yield return StartCoroutine(UIOut());
		owner.ChangeState<BattleTroopDataUIState>();
	}

	/// <summary>
	/// Shows the four facing buttons, mapping button i to Directions value i, and sets inDirection
	/// so either a button or a right click completes the wait through IChooseDir. Old listeners are
	/// removed first so repeated waits don't stack handlers.
	/// </summary>
	private IEnumerator IOnWait()
	{
		SoundController.Instance.PlaySound("Effect/UI/buttonL");
		yield return new WaitForSeconds(0.1f);
		if (currentTroop != null && !currentTroop.faceSelect.gameObject.activeSelf)
		{
			owner.SetFaceSelectColor(currentTroop);
			currentTroop.faceSelect.gameObject.SetActive(value: true);
			for (int i = 0; i < 4; i++)
			{
				// dir is declared inside the loop so each lambda captures its own direction.
				Directions dir = (Directions)i;
				currentTroop.faceSelectButtons[i].onClick.RemoveAllListeners();
				currentTroop.faceSelectButtons[i].onClick.AddListener(delegate
				{
					IChooseDir(dir);
				});
			}
		}
		inDirection = true;
		yield return StartCoroutine(UIOut());
	}

	/// <summary>
	/// Applies the chosen facing and rests the troop before returning to the turn state. The
	/// inDirection guard lets only the first choice count, and isWaiting blocks Update until the
	/// state changes.
	/// </summary>
	private void IChooseDir(Directions dir)
	{
		if (inDirection)
		{
			inDirection = false;
			isWaiting = true;
			SoundController.Instance.PlaySound("Effect/UI/buttonL");
			for (int i = 0; i < 4; i++)
			{
				currentTroop.faceSelectButtons[i].onClick.RemoveAllListeners();
			}
			owner.ClearMoveRange();
			owner.ClearActionRange();
			currentTroop.dir = dir;
			owner.SetFaceSelectColor(currentTroop);
			owner.SetTroopSprite(currentTroop);
			currentTroop.Rest();
			currentTroop.faceSelect.gameObject.SetActive(value: false);
			owner.ChangeState<BattlePlayerTurnState>();
		}
	}

	/// <summary>
	/// Ability id 1: slides the menu out, makes the troop dive and returns to the turn state.
	/// </summary>
	private IEnumerator IOnStealthButton()
	{
		yield return StartCoroutine(UIOut());
		yield return StartCoroutine(currentTroop.Dive());
		owner.ChangeState<BattlePlayerTurnState>();
	}

	/// <summary>
	/// Surfacing, unlike diving, also ends the troop's action.
	/// </summary>
	private IEnumerator IOnAppearButton()
	{
		yield return StartCoroutine(UIOut());
		yield return StartCoroutine(currentTroop.RemoveDive());
		currentTroop.ActionOver();
		owner.ChangeState<BattlePlayerTurnState>();
	}

	/// <summary>
	/// Previews ability 7's range and opens a two-button dialog spoken by the fleet commander, or
	/// by the faction counsellor when there is no fleet, showing the ability's info and energy
	/// cost. Listeners are attached after the dialog is up, and inRadar is set last so Update's
	/// right click can't cancel before then.
	/// </summary>
	private IEnumerator IOnRadarButton()
	{
		yield return StartCoroutine(UIOut());
		UnitAbility unitAbility = Informations.Instance.GetUnitAbility(7);
		int num = 0;
		num = ((owner.playerFleet != null) ? owner.playerFleet.commander : Informations.Instance.GetFaction(Controller.playFaction).GetCounsellor());
		owner.ShowAblityRange(currentTroop, unitAbility);
		string strContext = LanguageCollect.Instance.GetMenuName(unitAbility.info) + "\r\n" + LanguageCollect.Instance.GetMenuName(2365, unitAbility.energy.ToString());
		yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(num, strContext, 2363, 1830));
		owner.dialogueCtrl.okButton.onClick.AddListener(delegate
		{
			StartCoroutine(IRadar());
		});
		owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
		{
			StartCoroutine(IRadarBack());
		});
		inRadar = true;
	}

	/// <summary>
	/// Cancel path: clears the range preview, closes the dialog and reruns Enter to bring the
	/// command menu back.
	/// </summary>
	private IEnumerator IRadarBack()
	{
		if (inRadar)
		{
			owner.ClearActionRange();
			inRadar = false;
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(ifButton: true));
			Enter();
		}
	}

	/// <summary>
	/// Confirm path: closes the dialog, runs the troop's Radar and returns to the turn state.
	/// </summary>
	private IEnumerator IRadar()
	{
		if (inRadar)
		{
			owner.ClearActionRange();
			inRadar = false;
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(ifButton: true));
			yield return StartCoroutine(currentTroop.Radar());
			owner.ChangeState<BattlePlayerTurnState>();
		}
	}

	/// <summary>
	/// Same dialog flow as radar for ability 8, with inFocus guarding IFocus and IFocusBack.
	/// </summary>
	private IEnumerator IOnFocusButton()
	{
		yield return StartCoroutine(UIOut());
		UnitAbility unitAbility = Informations.Instance.GetUnitAbility(8);
		int num = 0;
		num = ((owner.playerFleet != null) ? owner.playerFleet.commander : Informations.Instance.GetFaction(Controller.playFaction).GetCounsellor());
		owner.ShowAblityRange(currentTroop, unitAbility);
		string strContext = LanguageCollect.Instance.GetMenuName(unitAbility.info) + "\r\n" + LanguageCollect.Instance.GetMenuName(2365, unitAbility.energy.ToString());
		yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(num, strContext, 2363, 1830));
		owner.dialogueCtrl.okButton.onClick.AddListener(delegate
		{
			StartCoroutine(IFocus());
		});
		owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
		{
			StartCoroutine(IFocusBack());
		});
		inFocus = true;
	}

	/// <summary>
	/// Cancel returns to the command menu through Enter.
	/// </summary>
	private IEnumerator IFocusBack()
	{
		if (inFocus)
		{
			owner.ClearActionRange();
			inFocus = false;
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(ifButton: true));
			Enter();
		}
	}

	/// <summary>
	/// Confirm runs the troop's Focus and ends in the turn state.
	/// </summary>
	private IEnumerator IFocus()
	{
		if (inFocus)
		{
			owner.ClearActionRange();
			inFocus = false;
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(ifButton: true));
			yield return StartCoroutine(currentTroop.Focus());
			owner.ChangeState<BattlePlayerTurnState>();
		}
	}

	/// <summary>
	/// Same dialog flow for ability 21; inOverhaul guards IOverhaul and IOverhaulBack, where back
	/// returns to the menu through Enter and confirm runs Overhaul and ends in the turn state.
	/// </summary>
	private IEnumerator IOnOverhaulButton()
	{
		yield return StartCoroutine(UIOut());
		UnitAbility unitAbility = Informations.Instance.GetUnitAbility(21);
		int num = 0;
		num = ((owner.playerFleet != null) ? owner.playerFleet.commander : Informations.Instance.GetFaction(Controller.playFaction).GetCounsellor());
		owner.ShowAblityRange(currentTroop, unitAbility);
		string strContext = LanguageCollect.Instance.GetMenuName(unitAbility.info) + "\r\n" + LanguageCollect.Instance.GetMenuName(2365, unitAbility.energy.ToString());
		yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(num, strContext, 2363, 1830));
		owner.dialogueCtrl.okButton.onClick.AddListener(delegate
		{
			StartCoroutine(IOverhaul());
		});
		owner.dialogueCtrl.cancelButton.onClick.AddListener(delegate
		{
			StartCoroutine(IOverhaulBack());
		});
		inOverhaul = true;
	}

	private IEnumerator IOverhaulBack()
	{
		if (inOverhaul)
		{
			owner.ClearActionRange();
			inOverhaul = false;
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(ifButton: true));
			Enter();
		}
	}

	private IEnumerator IOverhaul()
	{
		if (inOverhaul)
		{
			owner.ClearActionRange();
			inOverhaul = false;
			yield return StartCoroutine(owner.dialogueCtrl.MoveOut(ifButton: true));
			yield return StartCoroutine(currentTroop.Overhaul());
			owner.ChangeState<BattlePlayerTurnState>();
		}
	}
}
