/*
 * Drives the player's targeting step after a troop has picked a special ability or weapon in
 * battle. It shows the reachable tiles, reads map clicks, asks for confirmation through a dialogue
 * or an attack preview, then runs the effect and hands control to the next battle state. Enter
 * resets the flags and starts Begin, which fills the target tile list. Update turns left clicks
 * into SelectPoint calls and right clicks into the matching back or cancel coroutine. Confirmation
 * leads through INext, ChooseDir or IWeaponAttack to the resolution code, after which
 * CheckBattleEnd picks between the player turn state and the ending state; the owner's actTroop,
 * actAbility, actWeapon and selectPoint carry the choice between these steps, while bool flags
 * tell Update which prompt is open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RectTransformExt;
using TransformExt;
using Ext.Math;
using UnityEngine.EventSystems;


/// <summary>
/// All map, UI and troop access goes through owner, and every delay is a coroutine started on this
/// component, so the bool fields below guard against clicks that arrive while an earlier prompt or
/// animation is still running.
/// </summary>
public class BattlePlayerTroopActionState : BattleState
{

    /// <summary>
    /// True while the state accepts mouse input; Update does nothing when it is false. It is
    /// cleared before any resolution coroutine starts, so clicks cannot launch a second action
    /// while animations play.
    /// </summary>
    private bool inState;
    /// <summary>
    /// Blocks left-click selection while a dialogue, attack preview or resolution is pending. While
    /// it is true and none of the three flags below is set, a right click does nothing either.
    /// </summary>
    private bool waiting;
    /// <summary>
    /// Set once the attack preview panel is fully shown. IWeaponAttack and IWeaponBack both clear
    /// it before doing anything else, so only the first of the two to run acts.
    /// </summary>
    private bool inWeapon;
    /// <summary>
    /// True while a confirmation dialogue whose cancel button leads to ICancel is open; Update
    /// gives it right-click priority just after inWeapon.
    /// </summary>
    private bool inCancel;
    /// <summary>
    /// Set by Begin when it opens a prompt whose back path is IBack, so that a right click leaves
    /// the state; cleared in Exit.
    /// </summary>
    private bool inBack;

    /// <summary>
    /// Tiles the current ability or weapon may target, filled by Begin from GetAblityRange or
    /// GetWeaponRange. For target-3 weapons and weapon ability 5 it stays empty after Enter's
    /// Clear, so map clicks never pass the weapon branch in SelectPoint for them.
    /// </summary>
    private List<Point> actionPoints = new List<Point>();

    /// <summary>
    /// Lets SelectPoint act on a click at owner.selectPoint even though that point has not changed;
    /// raised by Enter and IWeaponBack, cleared by the first accepted click.
    /// </summary>
    private bool firstSelect = true;

    public override void Enter()
    {
        // ICancel calls this method again to restart the targeting step from scratch, which is why
        // the flags and the tile list are reset here on every call rather than once.
        base.Enter();
        inState = true;
        waiting = false;
        inWeapon = false;
        inCancel = false;
        firstSelect = true;
        owner.isCamControll = true;

        // Both range overlays and the stored target list are cleared so that a restart through
        // ICancel does not keep the previous highlight or the previous tile list.
        owner.ClearActionRange();
        owner.ClearMoveRange();
        actionPoints.Clear();

        // The tactics button is greyed out for the whole state: its animation stops, its sprite is
        // swapped for the band image and the button is disabled. When Controller.languageSelect is
        // "CN" a separate set of button objects is used, so the branch picks the matching set.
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
        // The command button is disabled and its off animation is started without waiting, so
        // Begin runs alongside it.
        owner.leftUpCtrl.commandButton.GetComponent<SelectButton>().Enable(false);
        StartCoroutine(owner.leftUpCtrl.ICommandOff());

        // Begin is not awaited, so Enter returns at once and Update already reads input while
        // Begin is still running; this is why Begin raises waiting before the dialogues it opens.
        StartCoroutine(Begin());

    }

    /// <summary>
    /// Chooses what the player must do next from actWeapon or, when that is null, from actAbility,
    /// and ends by sliding in the tip. A target-3 weapon asks for a facing through four buttons,
    /// weapon ability 5 asks for a yes/no confirmation at once, and any other weapon just fills
    /// actionPoints and waits for a map click. Abilities always fill actionPoints, draw their range
    /// and wait for a click.
    /// </summary>
    IEnumerator Begin()
    {
        string tip = "";
        // The speaker for the dialogues is the player fleet's commander when a fleet is present,
        // otherwise the playing faction's counsellor; SelectPoint repeats the same lookup.
        int councellor = 0;
        if (owner.playerFleet != null)
        {
            councellor = owner.playerFleet.commander;
        }
        else
        {
            councellor = Informations.Instance.GetFaction(Controller.playFaction).GetCounsellor();
        }

        if (owner.actWeapon != null)
        {
            owner.ShowWeaponRange(owner.actTroop, owner.actWeapon.ability);
            tip = LanguageCollect.Instance.GetMenuName(owner.actWeapon.ability.name);

            // The energy cost line is only appended for a positive cost; with Energy 0 the tip
            // holds just the ability's name.
            if (owner.actWeapon.Energy > 0)
            {
                tip = tip + "\r\n" + LanguageCollect.Instance.GetMenuName(2365, owner.actWeapon.Energy.ToString());
            }

            if (owner.actWeapon.ability.target == 3)
            {
                // Raised before the dialogue so that a left click during it is not read as a map
                // selection.
                waiting = true;
                string content = LanguageCollect.Instance.GetMenuName(2370, LanguageCollect.Instance.GetMenuName(owner.actWeapon.ability.name));

                // Awaiting TalkShort means the facing buttons appear only after the dialogue
                // coroutine has finished.
                yield return StartCoroutine(owner.dialogueCtrl.TalkShort(councellor, content, null, true));

                owner.ReplaceFaceSelectColor(owner.actTroop);
                owner.actTroop.faceSelect.gameObject.SetActive(true);

                // Each of the four face-select buttons maps its index to a facing by cast, so
                // button 0 passes (Directions)0, button 3 passes (Directions)3.
                for (int i = 0; i < 4; i++)
                {
                    // The copy is needed because a C# for loop shares one variable across
                    // iterations; capturing i directly would make every button see its final value
                    // 4. Old listeners are removed first because Begin runs on each entry to this
                    // state, and stacked handlers would start ChooseDir several times per click.
                    var order = i;
                    owner.actTroop.faceSelectButtons[order].onClick.RemoveAllListeners();
                    owner.actTroop.faceSelectButtons[order].onClick.AddListener(() => { StartCoroutine(ChooseDir((Directions)order)); });
                }
                // With inBack raised, a right click leaves through IBack to the troop control
                // state.
                inBack = true;
            }
            else if (owner.actWeapon.ability.id == 5)
            {
                // Weapon ability 5 needs no target tile: OK goes straight to INext and Action, and
                // cancel leaves through IBack rather than ICancel, so the state is left instead of
                // restarted.
                waiting = true;
                string content = LanguageCollect.Instance.GetMenuName(2381);

                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(IBack()); });

                inBack = true;
            }
            else
            {
                // The true argument is passed through to GetWeaponRange; StarKiller calls the same
                // method with false when it builds its list of hit tiles.
                actionPoints = owner.GetWeaponRange(owner.actTroop, owner.actWeapon.ability, true);
            }
        }
        else
        {
            // For abilities the range is both stored and drawn, and the tip comes from the
            // ability's info entry instead of its name.
            actionPoints = owner.GetAblityRange(owner.actTroop, owner.actAbility, true);
            owner.ShowAblityRange(owner.actTroop, owner.actAbility);
            tip = LanguageCollect.Instance.GetMenuName(owner.actAbility.info);

            if (owner.actAbility.energy > 0)
            {
                tip = tip + "\r\n" + LanguageCollect.Instance.GetMenuName(2365, owner.actAbility.energy.ToString());
            }

        }

        // Awaited last, so in the dialogue cases the tip slides in only after the dialogue
        // coroutine has returned.
        yield return StartCoroutine(TipIn(tip));
    }

    // Update is called once per frame
    private void Update()
    {
        // Input is polled each frame only while inState is true.
        if (inState)
        {

            // A left click becomes a tile only when the pointer is not over a UI element and no
            // prompt is pending; the screen position goes through the main camera to world space
            // and then to a grid Point.
            if (EventSystem.current.IsPointerOverGameObject() == false && Input.GetMouseButtonDown(0) && waiting == false)
            {
                Vector2 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Point selectP = BattleController.PostionToPoint(worldPoint);
                StartCoroutine(SelectPoint(selectP));
            }

            // A right click picks one handler by priority: the attack preview first, then an open
            // confirmation, then the Begin prompt, and finally a plain back-out when nothing is
            // pending.
            if (Input.GetMouseButtonUp(1))
            {
                if (inWeapon)
                {
                    StartCoroutine(IWeaponBack());
                }
                else if (inCancel)
                {
                    StartCoroutine(ICancel());
                }
                else if (inBack)
                {
                    StartCoroutine(IBack());
                }
                else if (waiting == false)
                {
                    StartCoroutine(IBack());
                }
            }

        }
    }
    /// <summary>
    /// Clears every flag so Update ignores input, drops the owner's active troop, ability and
    /// weapon, and slides the tip out only if it is showing.
    /// </summary>
    public override void Exit()
    {
        inState = false;
        waiting = false;
        inWeapon = false;
        inCancel = false;
        inBack = false;

        owner.actTroop = null;
        owner.actAbility = null; ;
        owner.actWeapon = null;


        if (owner.tipPanel.activeSelf)
        {
            StartCoroutine(TipOut());
        }

        base.Exit();
    }

    /// <summary>
    /// If the panel is hidden it is placed at the right-hand anchor, filled, shown and slid to the
    /// centre over 0.2 s, and the coroutine waits that long. If it is already showing, only the
    /// text is replaced and there is no wait.
    /// </summary>
    IEnumerator TipIn(string thing)
    {
        if(!owner.tipPanel.activeSelf)
        {
            owner.tipPanel.GetComponent<RectTransform>().anchoredPosition = owner.upmenuTransformRight;

            owner.tipPanel.gameObject.SetActive(true);
            owner.tipText.text = thing;

            owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformCenter, .2f);
            yield return new WaitForSeconds(.2f);
        }
        else
        {
            owner.tipText.text = thing;
        }
    }

    /// <summary>
    /// Mirror of TipIn: slides to the right anchor and deactivates after 0.2 s. Callers start it
    /// without waiting, so it runs alongside dialogues and state changes.
    /// </summary>
    IEnumerator TipOut()
    {
        owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformRight, .2f);
        yield return new WaitForSeconds(.2f);
        owner.tipPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles one map click. Nothing happens if owner.CheckPoint rejects the point, or if it
    /// equals owner.selectPoint while firstSelect is false. Otherwise the point becomes
    /// owner.selectPoint and the tile info panel shows it; on a discovered tile the click is
    /// matched against the active ability or weapon, a match raises waiting and opens a
    /// confirmation, and the refusal branches set waiting back to false.
    /// </summary>
    IEnumerator SelectPoint(Point point)
    {
        if (owner.CheckPoint(point))
        {
            // Example: a second click on the tile already held in owner.selectPoint is ignored,
            // while IWeaponBack raises firstSelect so the same enemy can be chosen again after
            // backing out of the attack panel.
            if (owner.selectPoint != point || firstSelect)
            {
                firstSelect = false;

                int councellor = 0;
                if (owner.playerFleet != null)
                {
                    councellor = owner.playerFleet.commander;
                }
                else
                {
                    councellor = Informations.Instance.GetFaction(Controller.playFaction).GetCounsellor();
                }


                owner.selectPoint = point;


                // The tile info panel slides in from the right only while it is hidden; later
                // clicks just refresh its content.
                if (!owner.tileInfoCtrl.gameObject.activeSelf)
                {
                    owner.tileInfoCtrl.GetComponent<RectTransform>().anchoredPosition = owner.downmenuTransformRight;

                    owner.tileInfoCtrl.gameObject.SetActive(true);
                    owner.tileInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformCenter, .2f);
                }

                owner.tileInfoCtrl.Show(point);


                MapTile tile = owner.GetTile(point);
                // Undiscovered tiles hide the marker and never trigger an ability or an attack.
                if (tile.discover)
                {
                    if (!owner.indicator.gameObject.activeSelf)
                    {
                        owner.indicator.gameObject.SetActive(true);
                    }

                    owner.indicator.localPosition = BattleController.PointToPostion(point);


                    // The ability is checked before the weapon, so when actAbility is set the
                    // weapon branch is not reached.
                    if (owner.actAbility != null)
                    {
                        //确认对象是否为可以附属能力的兵力
                        if (owner.actAbility.target == 1)
                        {
                            // Raised before the checks; the failing checks below lower it again so
                            // the next click is read.
                            waiting = true;
                            // The tile must be in actionPoints, hold a troop that CheckEnemy
                            // reports as an enemy, and that troop must not carry DIVING; an empty,
                            // friendly or diving target is refused.
                            if (actionPoints.Contains(point) && tile.troop != null && owner.actTroop.CheckEnemy(tile.troop) == true && tile.troop.EffectListContain(TroopEffect.DIVING) == false)
                            {
                                // For ability 12 the prompt shows the value from GetAssassinRate
                                // as text; OK continues through INext to Action, cancel restarts
                                // the step through ICancel.
                                if (owner.actAbility.id == 12)
                                {
                                    int rate = owner.actTroop.GetAssassinRate(tile.troop);
                                    string content = LanguageCollect.Instance.GetMenuName(2572, rate.ToString());

                                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                                    owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                                    owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(ICancel()); });

                                    // Raised only after the dialogue coroutine returns, so
                                    // right-click cancel becomes available once the dialogue is
                                    // up.
                                    inCancel = true;
                                }
                                else if (owner.actAbility.id == 14)
                                {
                                    // Same pattern as ability 12, with the rate taken from
                                    // GetTemptRate.
                                    int rate = owner.actTroop.GetTemptRate(tile.troop);
                                    string content = LanguageCollect.Instance.GetMenuName(2573, rate.ToString());

                                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                                    owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                                    owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(ICancel()); });

                                    inCancel = true;
                                }
                                else if (owner.actAbility.id == 16)
                                {
                                    // Ability 16 shows the target troop's name instead of a rate.
                                    string content = LanguageCollect.Instance.GetMenuName(2574, tile.troop.Name);

                                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                                    owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                                    owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(ICancel()); });

                                    inCancel = true;
                                }
                                else if (owner.actAbility.id == 19)
                                {
                                    // Ability 19 is refused on organism troops, and ability 22
                                    // below is refused on non-organism ones; refusal simply clears
                                    // waiting.
                                    if (tile.troop.unit.Organism)
                                    {
                                        waiting = false;
                                    }
                                    else
                                    {
                                        // The prompt switches to the alternate text when the
                                        // target already carries DISARM; the action is offered in
                                        // both cases.
                                        bool isDamage = false;
                                        string content = LanguageCollect.Instance.GetMenuName(2575);

                                        if (tile.troop.EffectListContain(TroopEffect.DISARM))
                                        {
                                            isDamage = true;
                                        }

                                        if (isDamage)
                                        {
                                            content = LanguageCollect.Instance.GetMenuName(2577); 
                                        }

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                                        owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                                        owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(ICancel()); });

                                        inCancel = true;
                                    }
                                }
                                else if (owner.actAbility.id == 24)
                                {
                                    // Same as ability 19, with the alternate text chosen when
                                    // EffectListContain reports TroopEffectType.Tag on the target.
                                    bool isDamage = false;
                                    string content = LanguageCollect.Instance.GetMenuName(2576, tile.troop.Name);

                                    if (tile.troop.EffectListContain(TroopEffectType.Tag))
                                    {
                                        isDamage = true;
                                    }

                                    if (isDamage)
                                    {
                                        content = LanguageCollect.Instance.GetMenuName(2578); 
                                    }

                                    yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                                    owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                                    owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(ICancel()); });

                                    inCancel = true;
                                }

                            }
                            else
                            {
                                waiting = false;
                            }
                        }
                        //检测能力是否对自身或者友军生效的能力
                        else if (owner.actAbility.target == 4)
                        {
                            // Here CheckEnemy must report false. The unit kind is then checked per
                            // id: abilities 2 and 3 refuse organism troops, ability 22 refuses
                            // non-organism ones, and any other id is refused.
                            waiting = true;
                            if (actionPoints.Contains(point) && tile.troop != null && owner.actTroop.CheckEnemy(tile.troop) == false)
                            {
                                if (owner.actAbility.id == 2)
                                {
                                    if (tile.troop.unit.Organism)
                                    {
                                        waiting = false;
                                    }
                                    else
                                    {
                                        bool isFriend = false;
                                        string content = LanguageCollect.Instance.GetMenuName(2371);

                                        // Both texts lead to the same confirmation; the
                                        // ability-name text is used when the target's energy is
                                        // below its maximum. Example: 40 of 100 energy picks the
                                        // ability-name text, 100 of 100 keeps the first one.
                                        if (tile.troop.currentEnergy < tile.troop.MaxEnergy)
                                        {
                                            isFriend = true;
                                        }

                                        if (isFriend)
                                        {
                                            content = LanguageCollect.Instance.GetMenuName(2367, LanguageCollect.Instance.GetMenuName(owner.actAbility.name));
                                        }

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                                        owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                                        owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(ICancel()); });

                                        inCancel = true;
                                    }

                                }
                                else if (owner.actAbility.id == 3)
                                {
                                    if (tile.troop.unit.Organism)
                                    {
                                        waiting = false;
                                    }
                                    else
                                    {
                                        bool isDamage = false;
                                        string content = LanguageCollect.Instance.GetMenuName(2372);

                                        // The ability-name text is chosen as soon as one entry in
                                        // effectList has badEffect set; the loop stops at that
                                        // entry.
                                        foreach (var e in tile.troop.effectList)
                                        {
                                            if (e.effect.badEffect)
                                            {
                                                isDamage = true;
                                                break;
                                            }
                                        }

                                        if (isDamage)
                                        {
                                            content = LanguageCollect.Instance.GetMenuName(2367, LanguageCollect.Instance.GetMenuName(owner.actAbility.name));
                                        }

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                                        owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                                        owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(ICancel()); });

                                        inCancel = true;
                                    }

                                }
                                else if (owner.actAbility.id == 22)
                                {
                                    if (!tile.troop.unit.Organism)
                                    {
                                        waiting = false;
                                    }
                                    else
                                    {
                                        bool isDamage = false;
                                        string content = LanguageCollect.Instance.GetMenuName(2373);

                                        // Compares currentPower with MaxPower the way ability 2
                                        // compares energy.
                                        if (tile.troop.currentPower < tile.troop.MaxPower)
                                        {
                                            isDamage = true;
                                        }

                                        if (isDamage)
                                        {
                                            content = LanguageCollect.Instance.GetMenuName(2367, LanguageCollect.Instance.GetMenuName(owner.actAbility.name));
                                        }

                                        yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                                        owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                                        owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(ICancel()); });

                                        inCancel = true;
                                    }
                                }
                                else
                                {
                                    waiting = false;
                                }

                            }
                            else
                            {
                                waiting = false;
                            }
                        }

                    }
                    else if (owner.actWeapon != null && actionPoints.Contains(point))
                    {
                        // Weapons react only to points inside actionPoints, so a weapon whose list
                        // stayed empty in Begin never gets here.
                        waiting = true;

                        //瞬间移动
                        if (owner.actWeapon.ability.target == 2)
                        {
                            // A target-2 weapon needs no troop on the tile; any tile in range gets
                            // the confirmation.
                            owner.ShowWeaponRange(owner.actTroop, owner.actWeapon.ability);

                            if (actionPoints.Contains(point))
                            {
                                string content = LanguageCollect.Instance.GetMenuName(2366, LanguageCollect.Instance.GetMenuName(owner.actWeapon.ability.name));

                                yield return StartCoroutine(owner.dialogueCtrl.TalkTwoButton(councellor, content, 2363, 1830));

                                owner.dialogueCtrl.okButton.onClick.AddListener(() => { StartCoroutine(INext()); });

                                owner.dialogueCtrl.cancelButton.onClick.AddListener(() => { StartCoroutine(ICancel()); });

                                inCancel = true;
                            }
                            else
                            {
                                waiting = false;
                            }

                        }
                        else if (tile.troop != null && owner.actTroop.CheckEnemy(tile.troop) == true && tile.troop.EffectListContain(TroopEffect.DIVING) == false)
                        {
                            yield return StartCoroutine(AttackUIIn(tile.troop));
                        }
                        else
                        {
                            waiting = false;
                        }
                    }

                }
                else
                {
                    if (owner.indicator.gameObject.activeSelf)
                    {
                        owner.indicator.gameObject.SetActive(false);
                    }
                }
            }


        }
    }

    /// <summary>
    /// Called from a face-select button. The troop turns and its sprite updates at once; for a
    /// target-3 weapon the range is redrawn for the new facing, input stops, and after a 0.3 s
    /// pause the weapon resolves. With any other active weapon or ability only the facing changes.
    /// </summary>
    IEnumerator ChooseDir(Directions dir)
    {
        owner.actTroop.dir = dir;
        owner.SetFaceSelectColor(owner.actTroop);
        owner.SetTroopSprite(owner.actTroop);

        if (owner.actWeapon != null && owner.actWeapon.ability.target == 3)
        {
            owner.ShowWeaponRange(owner.actTroop, owner.actWeapon.ability);

            inState = false;

            SoundController.Instance.PlaySound("Effect/UI/buttonH");
            yield return new WaitForSeconds(.3f);

            owner.ClearActionRange();

            if (owner.actTroop.faceSelect.gameObject.activeSelf)
            {
                owner.actTroop.faceSelect.gameObject.SetActive(false);
            }

            yield return StartCoroutine(Action());
        }

    }

    IEnumerator INext()
    {
        // Shared OK handler of the confirmation dialogues: input stops first, then the dialogue
        // slide-out is awaited before overlays and the face chooser are removed and Action runs on
        // owner.selectPoint.
        inState = false;

        SoundController.Instance.PlaySound("Effect/UI/buttonH");
        yield return StartCoroutine(owner.dialogueCtrl.MoveOut());

        owner.ClearActionRange();

        if (owner.actTroop.faceSelect.gameObject.activeSelf)
        {
            owner.actTroop.faceSelect.gameObject.SetActive(false);
        }

        yield return StartCoroutine(Action());
    }

    IEnumerator ICancel()
    {
        // The inCancel guard makes the right-click path and the cancel button exclusive: whichever
        // runs first clears it, and the other returns without doing anything.
        if (inCancel)
        {
            inState = false;
            inCancel = false;

            SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
            StartCoroutine(TipOut());
            yield return StartCoroutine(owner.dialogueCtrl.MoveOut());

            if (owner.actTroop.faceSelect.gameObject.activeSelf)
            {
                owner.actTroop.faceSelect.gameObject.SetActive(false);
            }

            // Restarts the step with the same troop, ability and weapon: Enter calls base.Enter
            // again and starts Begin, which redraws the range and refills actionPoints.
            Enter();
        }
    }

    /// <summary>
    /// Leaves the targeting step without acting: listeners are removed, tip and dialogue slide out,
    /// overlays are cleared, and the map selection returns to the acting troop's own tile before
    /// switching to BattlePlayerTroopControlState. The null check lets this run when no troop is
    /// active.
    /// </summary>
    IEnumerator IBack()
    {
        inState = false;

        RemoveListeners();

        SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
        StartCoroutine(TipOut());

        yield return StartCoroutine(owner.dialogueCtrl.MoveOut());

        owner.ClearActionRange();

        if (owner.actTroop != null)
        {
            owner.actTroop.faceSelect.gameObject.SetActive(false);
            owner.selectPoint = owner.actTroop.point;
        }
        owner.ChangeState<BattlePlayerTroopControlState>();
    }

    /// <summary>
    /// Resolves a confirmed ability or area weapon. The tip slides out in parallel, the troop is
    /// turned toward owner.selectPoint unless a target-3 weapon already got its facing from
    /// ChooseDir, and the id selects the effect coroutine. An id that is not listed does nothing,
    /// but the battle-end check and state change still follow.
    /// </summary>
    IEnumerator Action()
    {
        StartCoroutine(TipOut());

        // The tile is read before the effect runs, and each ability coroutine receives the troop
        // standing on it.
        MapTile tile = owner.GetTile(owner.selectPoint);
        if (owner.actWeapon == null || owner.actWeapon.ability.target != 3)
        {
            Directions dir = owner.actTroop.point.GetDirection(owner.selectPoint);
            owner.actTroop.dir = dir;
            owner.SetTroopSprite(owner.actTroop);
        }

        if (owner.actAbility != null)
        {
            switch (owner.actAbility.id)
            {
                case 2:
                    yield return StartCoroutine(owner.actTroop.Supply(tile.troop));
                    break;
                case 3:
                    yield return StartCoroutine(owner.actTroop.Repair(tile.troop));
                    break;
                case 12:
                    yield return StartCoroutine(owner.actTroop.Assassinate(tile.troop));
                    break;
                case 14:
                    yield return StartCoroutine(owner.actTroop.Tempt(tile.troop));
                    break;
                case 16:
                    yield return StartCoroutine(owner.actTroop.Devour(tile.troop));
                    break;
                case 19:
                    yield return StartCoroutine(owner.actTroop.Virus(tile.troop));
                    break;
                case 22:
                    yield return StartCoroutine(owner.actTroop.Heal(tile.troop));
                    break;
                case 24:
                    yield return StartCoroutine(owner.actTroop.Lock(tile.troop));
                    break;
            }

            //强制刷新角色详细信息
            owner.tileInfoCtrl.Show(owner.selectPoint);
        }
        else
        {
            // Weapon ids 2 to 5 map to StarKiller, NuclearBomb, BlackHole and SelfDestruct; only
            // NuclearBomb and BlackHole are centred on owner.selectPoint.
            switch (owner.actWeapon.ability.id)
            {
                case 2:
                    yield return StartCoroutine(StarKiller());
                    break;
                case 3:
                    yield return StartCoroutine(NuclearBomb(owner.selectPoint));
                    break;
                case 4:
                    yield return StartCoroutine(BlackHole(owner.selectPoint));
                    break;
                case 5:
                    yield return StartCoroutine(SelfDestruct());
                    break;
            }
        }

        // CheckBattleEnd files the battle report itself when a side is out; when it returns false
        // the turn goes back to BattlePlayerTurnState.
        if (CheckBattleEnd() == false)
        {
            owner.ChangeState<BattlePlayerTurnState>();
        }
        else
        {
            yield return StartCoroutine(IGoEnd());
        }
    }

    /// <summary>
    /// Opens the attack preview: both panels start off-screen at the left and right anchors, are
    /// filled by AttackShow with the attacker's DIVING state, and slide to the centre. The buttons
    /// are rewired only after the 0.2 s slide, and inWeapon is raised last, so the guarded handlers
    /// do nothing until the panel is fully shown.
    /// </summary>
    IEnumerator AttackUIIn(Troop targetTroop)
    {
        owner.fightCheckCtrl.leftPanel.anchoredPosition = owner.menuTransformLeft;
        owner.fightCheckCtrl.rightPanel.anchoredPosition = owner.menuTransformRight;

        owner.fightCheckCtrl.gameObject.SetActive(true);
        owner.fightCheckCtrl.AttackShow(owner.actTroop, targetTroop, owner.actWeapon, owner.actTroop.EffectListContain(TroopEffect.DIVING));

        owner.fightCheckCtrl.leftPanel.AnchorTo(owner.menuTransformCenter, .2f);
        owner.fightCheckCtrl.rightPanel.AnchorTo(owner.menuTransformCenter, .2f);

        yield return new WaitForSeconds(.2f);

        owner.fightCheckCtrl.attackFightButton.onClick.RemoveAllListeners();
        owner.fightCheckCtrl.attackCancelButton.onClick.RemoveAllListeners();

        owner.fightCheckCtrl.attackFightButton.onClick.AddListener(() => { StartCoroutine(IWeaponAttack()); });
        owner.fightCheckCtrl.attackCancelButton.onClick.AddListener(() => { StartCoroutine(IWeaponBack()); });

        inWeapon = true;
    }


    /// <summary>
    /// Runs the attack chosen in the preview. The panel slides out, the troop turns to the target
    /// and a marker travels from attacker to target. When Informations.Instance.isfightView is set
    /// the fight controller plays the attack as a separate scene; otherwise it is resolved on the
    /// map with shield, counter and follow-up checks. Both paths then refresh the tile info, clear
    /// overlays, lower waiting and run the battle-end check.
    /// </summary>
    IEnumerator IWeaponAttack()
    {
        if (inWeapon)
        {
            // Cleared before the first wait, so a second click on the attack button or a right
            // click during the animation finds it false and does nothing.
            inWeapon = false;

            owner.fightCheckCtrl.leftPanel.AnchorTo(owner.menuTransformLeft, .2f);
            owner.fightCheckCtrl.rightPanel.AnchorTo(owner.menuTransformRight, .2f);

            yield return new WaitForSeconds(.2f);
            owner.fightCheckCtrl.gameObject.SetActive(false);

            Directions dir = owner.actTroop.point.GetDirection(owner.selectPoint);
            owner.actTroop.dir = dir;
            owner.SetTroopSprite(owner.actTroop);

            yield return new WaitForSeconds(.3f);

            owner.enemySelect.localPosition = BattleController.PointToPostion(owner.actTroop.point);
            owner.enemySelect.gameObject.SetActive(true);

            owner.enemySelect.MoveToLocal(BattleController.PointToPostion(owner.selectPoint), .5f);
            yield return new WaitForSeconds(.5f);

            Troop targetTroop = owner.GetTile(owner.selectPoint).troop;

            if (Informations.Instance.isfightView)
            {
                // Camera control and input stay off for the whole fight scene and are restored
                // afterwards; the mask is shown and the tile panel hidden for it.
                owner.isCamControll = false;
                inState = false;

                owner.UIMask.SetActive(true);
                owner.tileInfoCtrl.gameObject.SetActive(false);

                // Ambush path: the attacker has DIVING, or has LANDMINE while its weapon has
                // target 1 and range above 1. Example: a LANDMINE troop with a range-3 target-1
                // weapon ambushes, the same troop with a range-1 weapon takes the normal path.
                if (owner.actTroop.EffectListContain(TroopEffect.DIVING) || (owner.actTroop.EffectListContain(TroopEffect.LANDMINE) && owner.actWeapon.ability.target == 1 && owner.actWeapon.ability.range > 1))
                {


                    // Slot index for the fight controller: 1 when the second weapon has the same
                    // ability id as actWeapon, else 0; if both slots share that id, slot 1 is
                    // sent.
                    int id = 0;
                    if (owner.actTroop.Weapons[1] != null && owner.actTroop.Weapons[1].ability.id == owner.actWeapon.ability.id)
                    {
                        id = 1;
                    }
                    yield return StartCoroutine(owner.fightCtrl.PlayerAmbushAI(owner.actTroop, targetTroop, id));
                }
                else
                {
                    yield return StartCoroutine(owner.fightCtrl.PlayerAttackAI(owner.actTroop, targetTroop, owner.actWeapon));
                }


                owner.isCamControll = true;
                inState = true;

            }
            else
            {

                // Relative facing read before any damage is dealt; only the counter checks use it.
                Facings facing = owner.actTroop.GetFacing(targetTroop);

                if (owner.actTroop.EffectListContain(TroopEffect.DIVING) || (owner.actTroop.EffectListContain(TroopEffect.LANDMINE) && owner.actWeapon.ability.target == 1 && owner.actWeapon.ability.range > 1))
                {
                    int times = 0;
                    for (int i = 0; i < owner.actWeapon.count; i++)
                    {
                        // Each of actWeapon.count shots rolls an integer from 0 to 100 inclusive
                        // and hits when the roll is at most CheckHit. Example: count 3 and
                        // CheckHit 70 give each shot 71 chances in 101; times is the number of
                        // hits, and 0 hits plays a miss.
                        if (UnityEngine.Random.Range(0, 101) <= owner.actTroop.CheckHit(targetTroop, owner.actWeapon))
                        {
                            times++;
                        }
                    }

                    if (times == 0)
                    {
                        yield return StartCoroutine(owner.actTroop.AttackMiss(targetTroop, owner.actWeapon));
                    }
                    else
                    {
                        yield return StartCoroutine(owner.actTroop.Ambush(targetTroop, owner.actWeapon, times));
                    }
                }
                else if (owner.actWeapon.ability.damageType == 3 && targetTroop.Shield != null && targetTroop.Shield.id == 22 && targetTroop.EffectListContain(TroopEffect.BEEM_FIELD) == false && targetTroop.EffectListContain(TroopEffect.DISARM) == false && targetTroop.EffectListContain(12) == false && targetTroop.currentEnergy >= targetTroop.Shield.energy)
                {
                    yield return StartCoroutine(AttackEnemyShield());
                }
                else if (owner.actWeapon.ability.damageType == 4 && targetTroop.Shield != null && targetTroop.Shield.id == 23 && targetTroop.EffectListContain(TroopEffect.MAGNETIC_FIELD) == false && targetTroop.EffectListContain(TroopEffect.DISARM) == false && targetTroop.EffectListContain(12) == false && targetTroop.currentEnergy >= targetTroop.Shield.energy)
                {
                    yield return StartCoroutine(AttackEnemyShield());
                }
                else if (targetTroop.Shield != null && targetTroop.Shield.id == 21 && targetTroop.EffectListContain(TroopEffect.BARRIER) == false && targetTroop.EffectListContain(TroopEffect.DISARM) == false && targetTroop.EffectListContain(12) == false && targetTroop.currentEnergy >= targetTroop.Shield.energy)
                {
                    yield return StartCoroutine(AttackEnemyShield());
                }
                else
                {
                    // With no shield case, the target may counter with slot 0, and if that did not
                    // happen, with slot 1. A slot counters when its weapon has target 1, the
                    // target can pay its energy, lacks DISARM and effects 5 and 12 plus 6 for slot
                    // 0 or 7 for slot 1, the attacker is not at its back unless the unit has
                    // ability 18, and the attacker's tile is in that weapon's range.
                    bool countered = false;

                    if (targetTroop.Weapons[0] != null && targetTroop.Weapons[0].ability.target == 1 && targetTroop.currentEnergy >= targetTroop.Weapons[0].Energy && targetTroop.EffectListContain(TroopEffect.DISARM) == false && targetTroop.EffectListContain(5) == false && targetTroop.EffectListContain(6) == false && targetTroop.EffectListContain(12) == false)
                    {
                        if (facing != Facings.Back || targetTroop.unit.AblityIds.Contains(18))
                        {
                            if (owner.GetWeaponRange(targetTroop, targetTroop.Weapons[0].ability, true).Contains(owner.actTroop.point))
                            {
                                yield return StartCoroutine(AttackEnemyCounter(0));
                                countered = true;
                            }
                        }
                    }


                    if (!countered && targetTroop.Weapons[1] != null && targetTroop.Weapons[1].ability.target == 1 && targetTroop.currentEnergy >= targetTroop.Weapons[1].Energy && targetTroop.EffectListContain(TroopEffect.DISARM) == false && targetTroop.EffectListContain(5) == false && targetTroop.EffectListContain(7) == false && targetTroop.EffectListContain(12) == false)
                    {

                        if (facing != Facings.Back || targetTroop.unit.AblityIds.Contains(18))
                        {
                            if (owner.GetWeaponRange(targetTroop, targetTroop.Weapons[1].ability, true).Contains(owner.actTroop.point))
                            {
                                yield return StartCoroutine(AttackEnemyCounter(1));
                                countered = true;
                            }
                        }

                    }

                    // No counter was possible, so the attack gets no return fire.
                    if (!countered)
                    {
                        yield return StartCoroutine(AttackEnemyDodge());
                    }

                }

                //检查角色状态
                if(owner.actTroop.isDestory == false && owner.actTroop.isRetreat == false && targetTroop.isDestory == false && targetTroop.isRetreat == false && owner.actTroop.currentEnergy >= owner.actWeapon.Energy)
                {
                    // A second shot follows only when both troops are still in the field, the
                    // attacker can pay the weapon's energy again, and a quick-shoot effect matches
                    // the damage type: QUICKSHOOT_BEEM with type 4 or QUICKSHOOT_PHY with type 1.
                    // It passes the same shield checks but never draws a counter, and exists only
                    // in map resolution, not in the fight scene.
                    if((owner.actTroop.EffectListContain(TroopEffect.QUICKSHOOT_BEEM) && owner.actWeapon.ability.damageType == 4) || (owner.actTroop.EffectListContain(TroopEffect.QUICKSHOOT_PHY) && owner.actWeapon.ability.damageType == 1))
                    {
                        // The marker is put back on the attacker and runs to the target again for
                        // the second shot.
                        owner.enemySelect.localPosition = BattleController.PointToPostion(owner.actTroop.point);
                        owner.enemySelect.MoveToLocal(BattleController.PointToPostion(owner.selectPoint), .5f);
                        yield return new WaitForSeconds(.5f);


                        if (owner.actWeapon.ability.damageType == 3 && targetTroop.Shield != null && targetTroop.Shield.id == 22 && targetTroop.EffectListContain(TroopEffect.BEEM_FIELD) == false && targetTroop.EffectListContain(TroopEffect.DISARM) == false && targetTroop.EffectListContain(12) == false && targetTroop.currentEnergy >= targetTroop.Shield.energy)
                        {
                            yield return StartCoroutine(AttackEnemyShield());
                        }
                        else if (owner.actWeapon.ability.damageType == 4 && targetTroop.Shield != null && targetTroop.Shield.id == 23 && targetTroop.EffectListContain(TroopEffect.MAGNETIC_FIELD) == false && targetTroop.EffectListContain(TroopEffect.DISARM) == false && targetTroop.EffectListContain(12) == false && targetTroop.currentEnergy >= targetTroop.Shield.energy)
                        {
                            yield return StartCoroutine(AttackEnemyShield());
                        }
                        else if (targetTroop.Shield != null && targetTroop.Shield.id == 21 && targetTroop.EffectListContain(TroopEffect.BARRIER) == false && targetTroop.EffectListContain(TroopEffect.DISARM) == false && targetTroop.EffectListContain(12) == false && targetTroop.currentEnergy >= targetTroop.Shield.energy)
                        {
                            yield return StartCoroutine(AttackEnemyShield());
                        }
                        else
                        {
                            yield return StartCoroutine(AttackEnemyDodge());
                        }

                    }                    
                }
            }

            // The panel shows the result, overlays and marker go, and waiting is lowered before
            // the end check.
            owner.tileInfoCtrl.Show(owner.selectPoint);
            owner.ClearActionRange();

            owner.enemySelect.gameObject.SetActive(false);

            waiting = false;

            if (CheckBattleEnd() == false)
            {
                owner.ChangeState<BattlePlayerTurnState>();
            }
            else
            {
                yield return StartCoroutine(IGoEnd());
            }

        }

    }

    /// <summary>
    /// Closes the preview without attacking. waiting is lowered so map clicks work again, and
    /// firstSelect is raised so clicking the same enemy reopens the preview even though
    /// owner.selectPoint has not changed.
    /// </summary>
    IEnumerator IWeaponBack()
    {
        if (inWeapon)
        {
            inWeapon = false;
            SoundController.Instance.PlaySound("Effect/UI/buttonCancel");
            owner.fightCheckCtrl.leftPanel.AnchorTo(owner.menuTransformLeft, .2f);
            owner.fightCheckCtrl.rightPanel.AnchorTo(owner.menuTransformRight, .2f);
            yield return new WaitForSeconds(.2f);
            owner.fightCheckCtrl.gameObject.SetActive(false);

            waiting = false;

            firstSelect = true;
        }
    }

    /// <summary>
    /// Rolls hits like the other attack helpers, then dispatches on the shield id: 22 to
    /// AttackBeemField, 23 to AttackMagneticField, anything else to AttackShield. Zero hits plays
    /// AttackMiss before the id is looked at, and only AttackShield receives the hit count.
    /// </summary>
    IEnumerator AttackEnemyShield()
    {
        Troop attack = owner.actTroop;
        // The defender is read from the tile at owner.selectPoint each time, so these helpers act
        // on whatever troop stands there when they start.
        Troop defence = owner.GetTile(owner.selectPoint).troop;
        int times = 0;
        for (int i = 0; i < owner.actWeapon.count; i++)
        {
            if (UnityEngine.Random.Range(0, 101) <= attack.CheckHit(defence, owner.actWeapon))
            {
                times++;
            }
        }

        if (times == 0)
        {
            yield return StartCoroutine(attack.AttackMiss(defence, owner.actWeapon));
        }
        else if (defence.Shield.id == 22)
        {
            yield return StartCoroutine(attack.AttackBeemField(defence, owner.actWeapon));
        }
        else if (defence.Shield.id == 23)
        {
            yield return StartCoroutine(attack.AttackMagneticField(defence, owner.actWeapon));
        }
        else
        {
            yield return StartCoroutine(attack.AttackShield(defence, owner.actWeapon, times));
        }
    }

    /// <summary>
    /// Plain attack: the same hit rolls, then AttackMiss on zero hits or AttackNormal with the
    /// count; the false argument is the one AttackEnemyCounter passes as true for the return shot.
    /// </summary>
    IEnumerator AttackEnemyDodge()
    {
        Troop attack = owner.actTroop;
        Troop defence = owner.GetTile(owner.selectPoint).troop;
        int times = 0;
        for (int i = 0; i < owner.actWeapon.count; i++)
        {
            if (UnityEngine.Random.Range(0, 101) <= attack.CheckHit(defence, owner.actWeapon))
            {
                times++;
            }
        }

        if (times == 0)
        {
            yield return StartCoroutine(attack.AttackMiss(defence, owner.actWeapon));
        }
        else
        {
            yield return StartCoroutine(owner.actTroop.AttackNormal(defence, owner.actWeapon, false, times));
        }
    }

    /// <summary>
    /// Attack followed by return fire from the defender's weapon slot num, which the caller has
    /// already found usable and in range. The attacker shoots first; the defender answers only if
    /// it is neither destroyed nor retreated afterwards, turning to face the attacker while the
    /// marker runs back.
    /// </summary>
    IEnumerator AttackEnemyCounter(int num)
    {
        Troop attack = owner.actTroop;
        Troop defence = owner.GetTile(owner.selectPoint).troop;

        int times = 0;
        for (int i = 0; i < owner.actWeapon.count; i++)
        {
            if (UnityEngine.Random.Range(0, 101) <= attack.CheckHit(defence, owner.actWeapon))
            {
                times++;
            }
        }

        if (times == 0)
        {
            yield return StartCoroutine(attack.AttackMiss(defence, owner.actWeapon));
        }
        else
        {
            yield return StartCoroutine(attack.AttackNormal(defence, owner.actWeapon, false, times));
        }

        if (defence.isDestory == false && defence.isRetreat == false)
        {
            Directions dir = defence.point.GetDirection(attack.point);
            defence.dir = dir;
            owner.SetTroopSprite(defence);

            owner.enemySelect.MoveToLocal(BattleController.PointToPostion(attack.point), .5f);
            yield return new WaitForSeconds(.5f);

            // The return fire uses the defender's weapon count and the defender's own CheckHit
            // against the attacker, with the same 0 to 100 roll. Example: count 2 with both rolls
            // above CheckHit gives c = 0 and a miss.
            int c = 0;
            for (int i = 0; i < defence.Weapons[num].count; i++)
            {
                if (UnityEngine.Random.Range(0, 101) <= defence.CheckHit(attack, defence.Weapons[num]))
                {
                    c++;
                }
            }

            if (c == 0)
            {
                yield return StartCoroutine(defence.AttackMiss(attack, defence.Weapons[num]));
            }
            else
            {
                yield return StartCoroutine(defence.AttackNormal(attack, defence.Weapons[num], true, c));
            }

        }

    }

    /// <summary>
    /// Weapon fired along the troop's facing. Targets are gathered before anything happens, energy
    /// is paid, and the effect plays for 0.6 s; each target still in the field then takes
    /// BeStarKiller in reverse list order, and the troop's action ends, with the ability-11 branch.
    /// </summary>
    public IEnumerator StarKiller()
    {
        //受影响兵力列表
        int originalEnergy = owner.actTroop.currentEnergy;
        // Every troop on a tile of the weapon range is added, of either side, since no side check
        // is made here; the list is fixed before damage, so troops knocked out during the loop are
        // still visited and then skipped.
        List<Point> pointList = owner.GetWeaponRange(owner.actTroop, owner.actWeapon.ability, false);
        List<Troop> targetTroops = new List<Troop>();

        foreach (Point p in pointList)
        {
            MapTile tile = owner.GetTile(p);
            if (tile.troop != null)
            {
                targetTroops.Add(tile.troop);
            }
        }

        //自身消耗能量
        owner.actTroop.currentEnergy -= owner.actWeapon.Energy;
        // The old energy is taken before the deduction so the animation runs from the old value to
        // the new one; it is started without waiting and plays alongside the effect.
        StartCoroutine(owner.actTroop.EnergyAnim(originalEnergy, owner.actTroop.currentEnergy, owner.actWeapon.ability.name));


        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/MapEffect/starKillerEffect"));
        go.transform.SetParent(owner.effectRoof, false);
        go.transform.localPosition = BattleController.PointToPostion(owner.actTroop.point);
        // The effect sits on the troop's tile, lifted by 0.08 on the y axis.
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + .08f, go.transform.localPosition.z);
        // Rotation about z per facing: South 180, East 307, North 0, West 128 degrees; any other
        // value keeps the prefab's own rotation.
        switch (owner.actTroop.dir)
        {
            case Directions.South:
                go.transform.localEulerAngles = new Vector3(0, 0, 180);
                break;
            case Directions.East:
                go.transform.localEulerAngles = new Vector3(0, 0, 307);
                break;
            case Directions.North:
                go.transform.localEulerAngles = new Vector3(0, 0, 0);
                break;
            case Directions.West:
                go.transform.localEulerAngles = new Vector3(0, 0, 128);
                break;
        }

        // effectRange 5 selects the "long" clip, any other range "normal".
        if (owner.actWeapon.ability.effectRange == 5)
        {
            go.GetComponent<Animator>().Play("long");
        }
        else
        {
            go.GetComponent<Animator>().Play("normal");
        }

        SoundController.Instance.PlaySound("Effect/Map/starKiller");

        yield return new WaitForSeconds(.6f);
        Destroy(go);

        //受影响兵力屏幕特效
        bool another = false;
        // another becomes true when any target is out of the field, whether it was already
        // destroyed or retreated when its turn came or became so from this hit.
        if (targetTroops.Count > 0)
        {
            for (int i = targetTroops.Count - 1; i >= 0; i--)
            {
                Troop t = targetTroops[i];

                if (t.isDestory == false && t.isRetreat == false)
                {
                    yield return StartCoroutine(t.BeStarKiller(owner.actTroop));

                    if (t.isDestory == true || t.isRetreat == true)
                    {
                        another = true;
                    }
                }
                else
                {
                    another = true;
                }
            }
        }

        //暗灭能力判定
        if (owner.actTroop.unit.AblityIds.Contains(11) && another == true)
        {
            // With ability 11 and at least one target out, the troop ends its action, plays
            // TextAnim(499) and is brought back by ReActive; otherwise the action just ends.
            owner.actTroop.ActionOver();
            yield return StartCoroutine(owner.actTroop.TextAnim(499));
            owner.actTroop.ReActive();
        }
        else
        {
            owner.actTroop.ActionOver();
        }
    }

    /// <summary>
    /// Area weapon at a chosen point: targets are every troop on the tiles GetCircle returns around
    /// target for effectRange, energy is paid, the missile flies, then each living target takes
    /// BeNucleared in reverse order. The attacker's action is ended only if it is itself still in
    /// the field, since its own tile may lie inside the circle.
    /// </summary>
    public IEnumerator NuclearBomb(Point target)
    {
        //受影响兵力列表
        int originalEnergy = owner.actTroop.currentEnergy;
        List<Point> pointList = owner.GetCircle(target, owner.actWeapon.ability.effectRange, true);
        List<Troop> targetTroops = new List<Troop>();
        foreach (Point p in pointList)
        {
            MapTile tile = owner.GetTile(p);
            if (tile.troop != null)
            {
                targetTroops.Add(tile.troop);
            }
        }

        //自身消耗能量
        owner.actTroop.currentEnergy -= owner.actWeapon.Energy;
        // Started without waiting, so the energy counter animates during the missile flight.
        StartCoroutine(owner.actTroop.EnergyAnim(originalEnergy, owner.actTroop.currentEnergy, owner.actWeapon.ability.name));

        //导弹飞行动画
        yield return StartCoroutine(NuclearFlyAnim(target));

        //受影响兵力屏幕特效
        bool another = false;
        if (targetTroops.Count > 0)
        {
            for (int i = targetTroops.Count - 1; i >= 0; i--)
            {
                Troop t = targetTroops[i];

                if (t.isDestory == false && t.isRetreat == false)
                {
                    yield return StartCoroutine(t.BeNucleared(owner.actTroop));

                    if (t.isDestory == true || t.isRetreat == true)
                    {
                        another = true;
                    }
                }
                else
                {
                    another = true;
                }
            }
        }

        // Same ability-11 handling as StarKiller, reached only when the attacker survived.
        if (owner.actTroop.isDestory == false && owner.actTroop.isRetreat == false)
        {
            //暗灭能力判定
            if (owner.actTroop.unit.AblityIds.Contains(11) && another == true)
            {
                owner.actTroop.ActionOver();
                yield return StartCoroutine(owner.actTroop.TextAnim(499));
                owner.actTroop.ReActive();
            }
            else
            {
                owner.actTroop.ActionOver();
            }
        }


    }

    /// <summary>
    /// Moves the missile prefab from the attacker's tile to target in 10 steps of 0.03 s, linear in
    /// x and y plus an arc, then plays the explosion clip for 0.8 s and destroys the object.
    /// </summary>
    IEnumerator NuclearFlyAnim(Point target)
    {
        Vector3 begin = BattleController.PointToPostion(owner.actTroop.point);
        Vector3 end = BattleController.PointToPostion(target);

        float length = end.x - begin.x;
        float height = end.y - begin.y;

        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/MapEffect/nuclearBomb"));
        go.transform.SetParent(owner.effectRoof, false);
        go.transform.localPosition = begin;
        go.GetComponent<Animator>().Play("fly");

        SoundController.Instance.PlaySound("Effect/Map/nuclearFly");

        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(.03f);

            // The arc term is |height| * 0.05 * (10 - |2i - 10|): 0.1|height| at i = 1, a peak of
            // 0.5|height| at i = 5, and 0 at i = 10, so the missile lands exactly on end. A purely
            // horizontal shot, with height 0, has no arc.
            float offset = Mathf.Abs(height) * .05f * (10 - Mathf.Abs(2 * i - 10));

            // z is set to 0 instead of being taken from begin.
            go.transform.localPosition = new Vector3(begin.x + length * i * .1f, begin.y + height * i * .1f + offset, 0);
        }

        // effectRange 3 selects the "big" clip, any other range "blust".
        if (owner.actWeapon.ability.effectRange == 3)
        {
            go.GetComponent<Animator>().Play("big");
        }
        else
        {
            go.GetComponent<Animator>().Play("blust");
        }

        SoundController.Instance.PlaySound("Effect/Map/nuclearBomb");

        yield return new WaitForSeconds(.8f);
        Destroy(go);
    }

    /// <summary>
    /// Same flow as NuclearBomb with another effect: after the energy cost the enemySelect marker
    /// runs from the attacker to target over 0.5 s and hides, the black hole prefab plays for 1 s,
    /// then each living target takes BeBlackHole in reverse order.
    /// </summary>
    public IEnumerator BlackHole(Point target)
    {
        //受影响兵力列表
        int originalEnergy = owner.actTroop.currentEnergy;
        List<Point> pointList = owner.GetCircle(target, owner.actWeapon.ability.effectRange, true);
        List<Troop> targetTroops = new List<Troop>();
        foreach (Point p in pointList)
        {
            MapTile tile = owner.GetTile(p);
            if (tile.troop != null)
            {
                targetTroops.Add(tile.troop);
            }
        }

        //自身消耗能量
        owner.actTroop.currentEnergy -= owner.actWeapon.Energy;
        StartCoroutine(owner.actTroop.EnergyAnim(originalEnergy, owner.actTroop.currentEnergy, owner.actWeapon.ability.name));

        //目标定位对象
        owner.enemySelect.localPosition = BattleController.PointToPostion(owner.actTroop.point);
        owner.enemySelect.gameObject.SetActive(true);

        owner.enemySelect.MoveToLocal(BattleController.PointToPostion(target), .5f);
        yield return new WaitForSeconds(.5f);
        owner.enemySelect.gameObject.SetActive(false);

        //黑洞表现
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/MapEffect/blackHole"));
        go.transform.SetParent(owner.effectRoof, false);
        go.transform.localPosition = BattleController.PointToPostion(target);

        // effectRange 3 selects "big", any other range "normal".
        if (owner.actWeapon.ability.effectRange == 3)
        {
            go.GetComponent<Animator>().Play("big");
        }
        else
        {
            go.GetComponent<Animator>().Play("normal");
        }

        SoundController.Instance.PlaySound("Effect/Map/blackHole");

        yield return new WaitForSeconds(1f);
        Destroy(go);

        //受影响兵力屏幕特效
        bool another = false;
        if (targetTroops.Count > 0)
        {
            for (int i = targetTroops.Count - 1; i >= 0; i--)
            {
                Troop t = targetTroops[i];

                if (t.isDestory == false && t.isRetreat == false)
                {
                    yield return StartCoroutine(t.BeBlackHole(owner.actTroop));

                    if (t.isDestory == true || t.isRetreat == true)
                    {
                        another = true;
                    }
                }
                else
                {
                    another = true;
                }

            }
        }

        if (owner.actTroop.isDestory == false && owner.actTroop.isRetreat == false)
        {
            //暗灭能力判定
            if (owner.actTroop.unit.AblityIds.Contains(11) && another == true)
            {
                owner.actTroop.ActionOver();
                yield return StartCoroutine(owner.actTroop.TextAnim(499));
                owner.actTroop.ReActive();
            }
            else
            {
                owner.actTroop.ActionOver();
            }
        }


    }

    /// <summary>
    /// Area blast centred on the troop itself. Targets around its tile are listed first, the energy
    /// animation is awaited, the troop plays DeadShow, the explosion plays at its old tile, and
    /// every other target still in the field takes BeNucleared. No ActionOver or ability-11 check
    /// follows.
    /// </summary>
    public IEnumerator SelfDestruct()
    {
        //受影响兵力列表
        int originalEnergy = owner.actTroop.currentEnergy;
        List<Point> pointList = owner.GetCircle(owner.actTroop.point, owner.actWeapon.ability.effectRange, true);
        List<Troop> targetTroops = new List<Troop>();
        foreach (Point p in pointList)
        {
            MapTile tile = owner.GetTile(p);
            if (tile.troop != null)
            {
                targetTroops.Add(tile.troop);
            }
        }

        //自身消耗能量
        owner.actTroop.currentEnergy -= owner.actWeapon.Energy;
        yield return StartCoroutine(owner.actTroop.EnergyAnim(originalEnergy, owner.actTroop.currentEnergy, owner.actWeapon.ability.name));

        // The tile is stored before DeadShow so the explosion is placed where the troop stood.
        Point originalPoint = owner.actTroop.point;
        //屏蔽原先兵力
        yield return StartCoroutine(owner.actTroop.DeadShow());

        //核弹爆炸效果
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/MapEffect/nuclearBomb"));
        go.transform.SetParent(owner.effectRoof, false);
        go.transform.localPosition = BattleController.PointToPostion(originalPoint);

        if (owner.actWeapon.ability.effectRange == 3)
        {
            go.GetComponent<Animator>().Play("big");
        }
        else
        {
            go.GetComponent<Animator>().Play("blust");
        }

        SoundController.Instance.PlaySound("Effect/Map/nuclearBomb");

        yield return new WaitForSeconds(.8f);
        Destroy(go);

        //受影响兵力屏幕特效
        if (targetTroops.Count > 0)
        {
            for (int i = targetTroops.Count - 1; i >= 0; i--)
            {
                Troop t = targetTroops[i];

                // The troop can be inside its own circle and is skipped here.
                if (t != owner.actTroop && t.isDestory == false && t.isRetreat == false)
                {
                    yield return StartCoroutine(t.BeNucleared(owner.actTroop));
                }
            }
        }


    }

    /// <summary>
    /// Returns true and files the battle report when one side has no troop left in the field. The
    /// player side is checked first, so when one action wipes out both sides the player's loss is
    /// reported; an empty side list also counts as ended.
    /// </summary>
    private bool CheckBattleEnd()
    {
        bool isEnd = false;

        List<Troop> teamSide = owner.GetFriendSide(Sides.Player);
        bool yourSideEnd = true;
        foreach (Troop troop in teamSide)
        {
            if (troop.isDestory == false && troop.isRetreat == false)
            {
                yourSideEnd = false;
                break;
            }
        }

        if (yourSideEnd)
        {
            // The ending depends on owner.playerAttack: a wiped player side is attackFailed when
            // the player attacked and defenceFailed when defending, and a wiped enemy side maps
            // the other way round.
            if (owner.playerAttack)
            {
                owner.DoBattleReport((int)battleEnding.attackFailed);
            }
            else
            {
                owner.DoBattleReport((int)battleEnding.defenceFailed);
            }

            isEnd = true;
        }
        else
        {
            List<Troop> enemySide = owner.GetEnemySide(Sides.Player);
            bool enemySideEnd = true;
            foreach(Troop troop in enemySide)
            {
                if (troop.isDestory == false && troop.isRetreat == false)
                {
                    enemySideEnd = false;
                    break;
                }
            }

            if (enemySideEnd)
            {
                if (owner.playerAttack)
                {
                    owner.DoBattleReport((int)battleEnding.defenceFailed);
                }
                else
                {
                    owner.DoBattleReport((int)battleEnding.attackFailed);
                }

                isEnd = true;
            }
        }

        return isEnd;
    }

    IEnumerator IGoEnd()
    {
        // The battle UI is slid away and awaited before the switch to BattleEndingState.
        yield return StartCoroutine(UIOut());
        owner.ChangeState<BattleEndingState>();
    }

    /// <summary>
    /// Hides the markers, face chooser and overlays at once, slides the panels that are showing
    /// off-screen together, and after one shared 0.2 s wait deactivates all four panels whether
    /// they were showing or not.
    /// </summary>
    IEnumerator UIOut()
    {
        if (owner.indicator.gameObject.activeSelf)
        {
            owner.indicator.gameObject.SetActive(false);
        }

        if (owner.enemySelect.gameObject.activeSelf)
        {
            owner.enemySelect.gameObject.SetActive(false);
        }

        // owner.actTroop must still be set here; IGoEnd calls this before switching state.
        if (owner.actTroop.faceSelect.gameObject.activeSelf)
        {
            owner.actTroop.faceSelect.gameObject.SetActive(false);
        }

        owner.ClearMoveRange();
        owner.ClearActionRange();

        if (owner.TurnEndBack.activeSelf)
        {
            owner.TurnEndBack.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformLeft, .2f);
        }

        if (owner.troopActCtrl.gameObject.activeSelf)
        {
            owner.troopActCtrl.GetComponent<RectTransform>().AnchorTo(owner.menuTransformRight, .2f);
        }

        if (owner.tipPanel.gameObject.activeSelf)
        {
            owner.tipPanel.GetComponent<RectTransform>().AnchorTo(owner.upmenuTransformRight, .2f);
        }



        if (owner.tileInfoCtrl.gameObject.activeSelf)
        {
            owner.tileInfoCtrl.GetComponent<RectTransform>().AnchorTo(owner.downmenuTransformRight, .2f);
        }

        yield return new WaitForSeconds(.2f);

        owner.TurnEndBack.SetActive(false);
        owner.troopActCtrl.gameObject.SetActive(false);
        owner.tipPanel.gameObject.SetActive(false);
        owner.tileInfoCtrl.gameObject.SetActive(false);
    }
}
