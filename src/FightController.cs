/*
 * Plays out one engagement between the player's troop and an AI troop on a sliding fight panel,
 * then applies the outcome to both troops. PlayerAttackAI, PlayerAmbushAI, AIAttacPlayer and
 * AIAmbushPlayer set both troops, playerAttack and the weapon slot fields, slide the panel in, run
 * DirectHit (one side fires and the other cannot answer) or NormalCounter (attack, answer,
 * follow-up), then destroy the spawned objects and restore the map music. The damage, miss, buff
 * and effect helpers pick the firing troop from playerAttack and their counter argument, so those
 * fields must be set before the helpers run. Power, energy and morale change shot by shot. Deaths,
 * experience and the end of the action are settled after the panel slides out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs its Inspector references (bCtrl, fightUI, uiCtrl, the four roots and both point lists)
/// assigned before any fight runs, because the code uses them directly. The player and enemy names
/// refer to sides of the fight, not to who attacks: each entry coroutine stores its player argument
/// in playerTroop and its AI argument in enemyTroop, and playerAttack records which side opened.
/// </summary>
public class FightController : MonoBehaviour
{
    /// <summary>
    /// Gives the fight its map context: the tiles that choose the stage, the panel's off-screen and
    /// centre anchors, weapon ranges for counter checks, troop sprites, the UI mask and selection
    /// marker hidden afterwards, and the map music restored at the end.
    /// </summary>
    public BattleController bCtrl;
    [HideInInspector]
    public Troop playerTroop;
    /// <summary>
    /// Counterpart of playerTroop for the AI side, likewise replaced per fight. Its weapon slot is
    /// enemyWeaponOrder.
    /// </summary>
    [HideInInspector]
    public Troop enemyTroop;
    /// <summary>
    /// True when the player's troop opened this fight. Helpers combine it with a counter flag:
    /// (playerAttack &amp;&amp; !counter) || (!playerAttack &amp;&amp; counter) is true exactly
    /// when the player's troop is the one firing. For example, playerAttack false with counter true
    /// means the player answering an AI attack.
    /// </summary>
    bool playerAttack;
    /// <summary>
    /// Slot index, 0 or 1, into playerTroop.Weapons. PlayerAttackAI derives it from the weapon it
    /// is given, PlayerAmbushAI maps -1 to 0, AIAttacPlayer sets it only for a non-negative
    /// weaponOrder, NormalCounter writes its argument here when the player answers, and
    /// AIAmbushPlayer does not touch it. When a coroutine does not set it, the field keeps the
    /// value from the previous fight.
    /// </summary>
    int playerWeaponOrder;
    /// <summary>
    /// Slot index into enemyTroop.Weapons. The AI entry coroutines set it from their weapon or
    /// order argument, PlayerAttackAI sets it when it picks a counter slot, and NormalCounter sets
    /// it from weaponNum in its player-attack branch.
    /// </summary>
    int enemyWeaponOrder;
    /// <summary>
    /// Its activeSelf flag is the panel's in/out state. FightUIIn acts only while the panel is
    /// inactive and FightUIOut only while it is active, so a repeated call is harmless.
    /// </summary>
    public GameObject fightUI;
    public FightUIController uiCtrl;
    /// <summary>
    /// Parents for the stage backdrops that ShowStage builds from each troop's map tile. The entry
    /// coroutines empty them again once the fight is over.
    /// </summary>
    public Transform playerStageRoot;
    public Transform enemyStageRoot;
    /// <summary>
    /// Parents for the fightUnit prefabs that DirectHit and NormalCounter spawn. They are emptied
    /// before and after every fight, so the units of one fight are not shown alongside those of the
    /// last.
    /// </summary>
    public Transform playerRoot;
    public Transform enemyRoot;
    /// <summary>
    /// Points where WeaponMiss places a miss effect, one picked at random per missed shot:
    /// enemyRandomPoints when the player fires and playerRandomPoints when the enemy fires. Each
    /// list needs at least one entry, or there is no index to pick.
    /// </summary>
    public List<Transform> playerRandomPoints;
    public List<Transform> enemyRandomPoints;

    /// <summary>
    /// Pause in seconds after each shot of a volley and after some whole volleys. A weapon with
    /// count 4 spends 0.8 s in these pauses alone, on top of its hit and miss animations.
    /// </summary>
    float weaponWaitTime = 0.2f;

    /// <summary>
    /// Slides the fight panel in from the right over 0.2 s and fills it for the current troops. It
    /// does nothing if the panel is already active, so stages are built and uiCtrl.Show runs once
    /// per panel entry. playerTroop, enemyTroop and playerAttack must be set first, because
    /// ShowStage and uiCtrl.Show read them.
    /// </summary>
    IEnumerator FightUIIn()
    {
        if (!fightUI.activeSelf)
        {
            // Placing the panel on the right anchor before activating it makes the slide start
            // from the right edge, wherever the last exit left it.
            fightUI.GetComponent<RectTransform>().anchoredPosition = bCtrl.menuTransformRight;
            fightUI.SetActive(true);
            // The stages are rebuilt before uiCtrl.Show so that the panel is filled for the new
            // pair of troops before the slide starts.
            ShowStage();
            uiCtrl.Show(playerAttack, playerTroop, enemyTroop);
            fightUI.GetComponent<RectTransform>().AnchorTo(bCtrl.menuTransformCenter, 0.2f);
            // Waiting the same 0.2 s as the AnchorTo slide means a caller that yields on this
            // coroutine begins the fight only after the panel has arrived in the centre.
            yield return new WaitForSeconds(0.2f);
        }
    }
    /// <summary>
    /// Slides the panel back to the right anchor and deactivates it. DirectHit and NormalCounter
    /// already call it at their end, so the extra call each entry coroutine makes afterwards finds
    /// the panel inactive and returns at once.
    /// </summary>
    IEnumerator FightUIOut()
    {
        if (fightUI.activeSelf)
        {
            fightUI.GetComponent<RectTransform>().AnchorTo(bCtrl.menuTransformRight, 0.2f);
            yield return new WaitForSeconds(0.2f);
            // Deactivating only after the 0.2 s slide keeps the exit visible. It also clears the
            // activeSelf flag that FightUIIn checks on the next entry.
            fightUI.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds both stage backdrops. For each side it clears the stage root, loads the prefab
    /// GetStageName picks from that troop's map tile, parents it without keeping world position and
    /// calls its StageControoler.Show. Each of the three stage prefabs must carry a
    /// StageControoler, because the GetComponent result is used directly.
    /// </summary>
    void ShowStage()
    {
        // Walking the children from the last index down keeps every index valid while they are
        // destroyed.
        for (int i = playerStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerStageRoot.GetChild(i).gameObject);
        }
        // The path must name an existing prefab under Resources. If nothing loads, the cast gives
        // null and the next line cannot parent it.
        GameObject go = Instantiate(Resources.Load(GetStageName(playerTroop))) as GameObject;
        go.transform.SetParent(playerStageRoot, false);
        go.GetComponent<StageControoler>().Show();

        for (int i = enemyStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyStageRoot.GetChild(i).gameObject);
        }
        GameObject go1 = Instantiate(Resources.Load(GetStageName(enemyTroop))) as GameObject;
        go1.transform.SetParent(enemyStageRoot, false);
        go1.GetComponent<StageControoler>().Show();
    }

    /// <summary>
    /// Builds the Resources path of a stage prefab from the tile under troop.point, checking the
    /// flags in a fixed order: an orbit tile gives stagePlanet even if it is also a reef, a reef
    /// tile gives stageReef, and any other tile gives stageNormal. For example, a reef tile returns
    /// Prefabs/Battle/FightStage/stageReef.
    /// </summary>
    string GetStageName(Troop troop)
    {
        MapTile tile;
        string result = "Prefabs/Battle/FightStage/";
        tile = bCtrl.GetTile(troop.point);
        if (tile.orbit)
        {
            result += "stagePlanet";
            return result;
        }
        else if (tile.isReef)
        {
            result += "stageReef";
            return result;
        }
        else
        {
            result += "stageNormal";
        }
        return result;
    }

    /// <summary>
    /// Entry point for a player ambush. The player's troop fires one DirectHit at the AI troop,
    /// which cannot answer, under the ambush rules. order is the player's weapon slot, where -1
    /// means slot 0. A caller that yields on it waits for the whole fight, including cleanup and
    /// the switch back to map music.
    /// </summary>
    public IEnumerator PlayerAmbushAI(Troop player, Troop ai, int order)
    {
        // The fight track follows Controller.playFaction: 16 selects Music/22AlienFight and any
        // other value selects Music/20PlayerFight. bCtrl.PlayBackgroundMusic at the end switches
        // back to the map track.
        if (Controller.playFaction == 16)
            SoundController.Instance.PlayBackgroundMusic("Music/22AlienFight");
        else
            SoundController.Instance.PlayBackgroundMusic("Music/20PlayerFight");
        // These fields must be set before FightUIIn, because ShowStage and uiCtrl.Show read them
        // while the panel is filled.
        playerTroop = player;
        enemyTroop = ai;
        playerAttack = true;
        // -1 maps to slot 0. Any other value is used as given, so callers must pass 0, 1 or -1.
        if (order == -1)
        {
            playerWeaponOrder = 0;
        }
        else
        {
            playerWeaponOrder = order;
        }
        // Units left from the previous fight are removed before the panel comes in, so DirectHit's
        // new units are not shown next to them.
        for (int i = playerRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerRoot.GetChild(i).gameObject);
        }
        for (int i = enemyRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyRoot.GetChild(i).gameObject);
        }
        yield return StartCoroutine(FightUIIn());

        // shield false keeps DirectHit out of every shield branch, and dodge false is passed to
        // CheckHit. ambush true turns off the ghost-dodge and blow-bullet deflection checks and
        // makes any connecting volley cost the target backHitMorale whatever its facing.
        yield return StartCoroutine(DirectHit(false, false, true));

        yield return StartCoroutine(FightUIOut());
        // Hides the target marker, then empties all four roots so that no stage or unit object
        // outlives the fight.
        bCtrl.enemySelect.gameObject.SetActive(false);
        for (int i = playerStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerStageRoot.GetChild(i).gameObject);
        }
        for (int i = enemyStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyStageRoot.GetChild(i).gameObject);
        }
        for (int i = playerRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerRoot.GetChild(i).gameObject);
        }
        for (int i = enemyRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyRoot.GetChild(i).gameObject);
        }
        // Brings back the map track that the fight music at the top replaced.
        bCtrl.PlayBackgroundMusic();
    }

    /// <summary>
    /// Entry point for an AI ambush on the player's troop. It mirrors PlayerAmbushAI: the AI fires
    /// one DirectHit under the ambush rules and the player cannot answer. The track depends on the
    /// ambushing troop's own Faction rather than Controller.playFaction. playerWeaponOrder keeps
    /// whatever value the last fight left in it.
    /// </summary>
    public IEnumerator AIAmbushPlayer(Troop ai, Troop player, int order)
    {
        if (ai.Faction == 16)
            SoundController.Instance.PlayBackgroundMusic("Music/22AlienFight");
        else
            SoundController.Instance.PlayBackgroundMusic("Music/21EnemyFight");
        playerTroop = player;
        enemyTroop = ai;
        playerAttack = false;
        // order is stored as given, with no -1 mapping, so it must be a valid slot index into
        // ai.Weapons.
        enemyWeaponOrder = order;
        for (int i = playerRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerRoot.GetChild(i).gameObject);
        }
        for (int i = enemyRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyRoot.GetChild(i).gameObject);
        }
        yield return StartCoroutine(FightUIIn());
        yield return StartCoroutine(DirectHit(false, false, true));
        yield return StartCoroutine(FightUIOut());
        bCtrl.enemySelect.gameObject.SetActive(false);
        for (int i = playerStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerStageRoot.GetChild(i).gameObject);
        }
        for (int i = enemyStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyStageRoot.GetChild(i).gameObject);
        }
        for (int i = playerRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerRoot.GetChild(i).gameObject);
        }
        for (int i = enemyRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyRoot.GetChild(i).gameObject);
        }
        bCtrl.PlayBackgroundMusic();
    }

    /// <summary>
    /// Entry point for an AI attack on the player's troop, with three outcomes chosen by the
    /// caller's arguments. shield true runs DirectHit with the player's shield absorbing. A
    /// non-negative weaponOrder runs NormalCounter, with the player answering from that slot.
    /// Anything else runs DirectHit with the dodge flag. The ambush flag is worked out here from
    /// the AI troop's effects and weapon.
    /// </summary>
    public IEnumerator AIAttacPlayer(Troop ai, Troop player, Weapon weapon, int weaponOrder, bool shield, bool dodge)
    {
        if (ai.Faction == 16)
            SoundController.Instance.PlayBackgroundMusic("Music/22AlienFight");
        else
            SoundController.Instance.PlayBackgroundMusic("Music/21EnemyFight");
        playerTroop = player;
        enemyTroop = ai;
        playerAttack = false;
        // The AI's slot is found by ability id. If the weapon's ability id equals that of
        // ai.Weapons[0], the slot is 0. Otherwise it is 1, including when slot 0 is empty. Two
        // weapons that share an ability id therefore always resolve to slot 0.
        if (ai.Weapons[0] != null && weapon.ability.id == ai.Weapons[0].ability.id)
        {
            enemyWeaponOrder = 0;
        }
        else
        {
            enemyWeaponOrder = 1;
        }
        // A negative weaponOrder leaves playerWeaponOrder unchanged and later means the player
        // does not answer.
        if (weaponOrder >= 0)
        {
            playerWeaponOrder = weaponOrder;
        }
        for (int i = playerRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerRoot.GetChild(i).gameObject);
        }
        for (int i = enemyRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyRoot.GetChild(i).gameObject);
        }
        Facings troopFace = enemyTroop.GetFacing(playerTroop);
        bool ambush = false;
        // Ambush applies when the AI troop has DIVING, or has LANDMINE while its chosen weapon has
        // ability target 1 and range above 1. For example, LANDMINE with a range-1 weapon is not
        // an ambush. The shield path and the plain DirectHit path receive the flag; the counter
        // path does not use it.
        if (ai.EffectListContain(TroopEffect.DIVING) || (ai.EffectListContain(TroopEffect.LANDMINE) && ai.Weapons[enemyWeaponOrder].ability.target == 1 && ai.Weapons[enemyWeaponOrder].ability.range > 1))
        {
            ambush = true;
        }
        // shield is tested before weaponOrder, so a shielded fight never becomes a counter.
        // DirectHit then reads playerTroop.Shield.id, so the player's troop must have a shield
        // whenever shield is true.
        if (shield)
        {
            yield return StartCoroutine(FightUIIn());
            yield return StartCoroutine(DirectHit(true, false, ambush));
            yield return StartCoroutine(FightUIOut());
        }
        else
        {
            if (weaponOrder >= 0)
            {
                // NormalCounter writes its argument to playerWeaponOrder again and runs without
                // shield, dodge or ambush.
                yield return StartCoroutine(FightUIIn());
                yield return StartCoroutine(NormalCounter(weaponOrder));
                yield return StartCoroutine(FightUIOut());
            }
            else
            {
                yield return StartCoroutine(FightUIIn());
                // dodge reaches CheckHit for the AI's shots. With shield false, DirectHit enters
                // no shield branch.
                yield return StartCoroutine(DirectHit(false, dodge, ambush));
                yield return StartCoroutine(FightUIOut());
            }
        }
        
        // Unlike the other three entry points, this one leaves bCtrl.enemySelect as it is and goes
        // straight to emptying the roots.
        for (int i = playerStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerStageRoot.GetChild(i).gameObject);
        }
        for (int i = enemyStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyStageRoot.GetChild(i).gameObject);
        }
        for (int i = playerRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerRoot.GetChild(i).gameObject);
        }
        for (int i = enemyRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyRoot.GetChild(i).gameObject);
        }
        bCtrl.PlayBackgroundMusic();
    }
    /// <summary>
    /// Entry point for the player's troop attacking an AI troop with the given weapon. It decides
    /// the AI's response itself. An active shield that matches the weapon absorbs the attack
    /// through DirectHit. Otherwise the AI answers from the first slot that qualifies, through
    /// NormalCounter. If neither applies, DirectHit runs with dodge on.
    /// </summary>
    public IEnumerator PlayerAttackAI(Troop player, Troop ai, Weapon weapon)
    {
        if (Controller.playFaction == 16)
            SoundController.Instance.PlayBackgroundMusic("Music/22AlienFight");
        else
            SoundController.Instance.PlayBackgroundMusic("Music/20PlayerFight");
        playerTroop = player;
        enemyTroop = ai;
        playerAttack = true;
        // The slot is chosen by matching ability ids against slot 0, as in AIAttacPlayer. A
        // mismatch or an empty slot 0 gives slot 1.
        if (playerTroop.Weapons[0] != null && weapon.ability.id == playerTroop.Weapons[0].ability.id)
        {
            playerWeaponOrder = 0;
        }
        else
        {
            playerWeaponOrder = 1;
        }
        Facings troopFace;
        for (int i = playerRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerRoot.GetChild(i).gameObject);
        }
        for (int i = enemyRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyRoot.GetChild(i).gameObject);
        }
        // Computed once, before any fight step, so it reflects the troops' positions at the moment
        // of attack. Only the two counter checks below use it.
        troopFace = playerTroop.GetFacing(enemyTroop);
        // Shield 22 absorbs damage type 3 weapons only. Like the two checks that follow, it also
        // requires that the shield's own disabling effect is absent (here BEEM_FIELD, which
        // CheckFieldFault can put on a shield-22 holder), that there is no DISARM and no effect
        // 12, and that energy covers the shield's cost, which DirectHit deducts after the volley.
        // A shield-22 holder hit by any other damage type falls through to the counter path.
        if (playerTroop.Weapons[playerWeaponOrder].ability.damageType == 3 && enemyTroop.Shield != null && enemyTroop.Shield.id == 22 && !enemyTroop.EffectListContain(TroopEffect.BEEM_FIELD) && !enemyTroop.EffectListContain(TroopEffect.DISARM) && !enemyTroop.EffectListContain(12) && enemyTroop.currentEnergy >= enemyTroop.Shield.energy)
        {
            yield return StartCoroutine(FightUIIn());
            yield return StartCoroutine(DirectHit(true, false, false));
            yield return StartCoroutine(FightUIOut());
        }
        else if (playerTroop.Weapons[playerWeaponOrder].ability.damageType == 4 && enemyTroop.Shield != null && enemyTroop.Shield.id == 23 && !enemyTroop.EffectListContain(TroopEffect.MAGNETIC_FIELD) && !enemyTroop.EffectListContain(TroopEffect.DISARM) && !enemyTroop.EffectListContain(12) && enemyTroop.currentEnergy >= enemyTroop.Shield.energy)
        {
            // Shield 23 absorbs damage type 4 weapons only and is switched off by MAGNETIC_FIELD,
            // the effect CheckFieldFault can add to a shield-23 holder.
            yield return StartCoroutine(FightUIIn());
            yield return StartCoroutine(DirectHit(true, false, false));
            yield return StartCoroutine(FightUIOut());
        }
        else if (enemyTroop.Shield != null && enemyTroop.Shield.id == 21 && !enemyTroop.EffectListContain(TroopEffect.BARRIER) && !enemyTroop.EffectListContain(TroopEffect.DISARM) && !enemyTroop.EffectListContain(12) && enemyTroop.currentEnergy >= enemyTroop.Shield.energy)
        {
            // Shield 21 has no damage-type condition, so it engages against any weapon unless
            // BARRIER, DISARM or effect 12 is present or energy is short. In DirectHit it is
            // passed to the damage calculation instead of cancelling the damage.
            yield return StartCoroutine(FightUIIn());
            yield return StartCoroutine(DirectHit(true, false, false));
            yield return StartCoroutine(FightUIOut());
        }
        else
        {
            // The counter slots are tried in order, 0 then 1. countered stops the second attempt
            // once the first has run a NormalCounter.
            bool countered = false;
            // Slot 0 can answer only if it exists, has ability target 1 and is affordable, and the
            // enemy has neither DISARM nor effects 5, 6 or 12. Effect 6 is the one
            // CheckWeaponFault can add after a troop fires slot 0, so that roll blocks only this
            // attempt and leaves slot 1 available.
            if (enemyTroop.Weapons[0] != null && enemyTroop.Weapons[0].ability.target == 1 && enemyTroop.currentEnergy >= enemyTroop.Weapons[0].Energy && !enemyTroop.EffectListContain(TroopEffect.DISARM) && !enemyTroop.EffectListContain(5) && !enemyTroop.EffectListContain(6) && !enemyTroop.EffectListContain(12))
            {
                // A hit from behind blocks the counter unless the defender has ability 18.
                if (troopFace != Facings.Back || enemyTroop.unit.AblityIds.Contains(18))
                {
                    // The player's position must be in the range bCtrl.GetWeaponRange reports for
                    // this weapon from the enemy's position. Otherwise the next slot is tried.
                    if (bCtrl.GetWeaponRange(enemyTroop, enemyTroop.Weapons[0].ability, true).Contains(playerTroop.point))
                    {
                        // NormalCounter(0) assigns the same value again in its player-attack
                        // branch.
                        enemyWeaponOrder = 0;
                        yield return StartCoroutine(FightUIIn());
                        yield return StartCoroutine(NormalCounter(0));
                        yield return StartCoroutine(FightUIOut());
                        countered = true;
                    }
                }
            }
            // Slot 1 is checked with the same tests, except that effect 7, the slot-1 effect
            // CheckWeaponFault adds, replaces effect 6. For example, an enemy carrying only effect
            // 6 can still answer with slot 1.
            if (!countered && enemyTroop.Weapons[1] != null && enemyTroop.Weapons[1].ability.target == 1 && enemyTroop.currentEnergy >= enemyTroop.Weapons[1].Energy && !enemyTroop.EffectListContain(TroopEffect.DISARM) && !enemyTroop.EffectListContain(5) && !enemyTroop.EffectListContain(7) && !enemyTroop.EffectListContain(12))
            {
                if (troopFace != Facings.Back || enemyTroop.unit.AblityIds.Contains(18))
                {
                    if (bCtrl.GetWeaponRange(enemyTroop, enemyTroop.Weapons[1].ability, true).Contains(playerTroop.point))
                    {
                        enemyWeaponOrder = 1;
                        yield return StartCoroutine(FightUIIn());
                        yield return StartCoroutine(NormalCounter(1));
                        yield return StartCoroutine(FightUIOut());
                        countered = true;
                    }
                }
            }
            // With no counter possible the player fires unanswered, and dodge true is passed to
            // CheckHit for the player's shots.
            if (!countered)
            {
                yield return StartCoroutine(FightUIIn());
                yield return StartCoroutine(DirectHit(false, true, false));
                yield return StartCoroutine(FightUIOut());
            }
        }
        // Cleanup matches the ambush entry points: the marker is hidden, all four roots are
        // emptied and the map music is restored.
        bCtrl.enemySelect.gameObject.SetActive(false);
        for (int i = playerStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerStageRoot.GetChild(i).gameObject);
        }
        for (int i = enemyStageRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyStageRoot.GetChild(i).gameObject);
        }
        for (int i = playerRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(playerRoot.GetChild(i).gameObject);
        }
        for (int i = enemyRoot.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyRoot.GetChild(i).gameObject);
        }
        bCtrl.PlayBackgroundMusic();
    }
    
    /// <summary>
    /// Plays one volley by the opening side (chosen by playerAttack) with no answer from the
    /// target, plus a second volley when a quick-shoot effect allows it, then settles deaths,
    /// experience and the end of the action. shield sends shots into the target's shield branch,
    /// where shields 22 and 23 cancel damage and shield 21 feeds the damage formula. dodge reaches
    /// CheckHit only when no shield is up. ambush disables the deflection rolls and fixes morale
    /// loss at backHitMorale. Troop values change immediately on every shot.
    /// </summary>
    IEnumerator DirectHit(bool shield, bool dodge, bool ambush)
    {
        // Start values for both troops. They are handed, together with the end values, to
        // AllValueChange after the panel closes, and they seed the PowerAnim start ratios.
        int playerBeginEn = playerTroop.currentEnergy;
        int playerBeginPow = playerTroop.currentPower;
        int playerBeginMorale = playerTroop.currentMorale;
        int enemyBeginEn = enemyTroop.currentEnergy;
        int enemyBeginPow = enemyTroop.currentPower;
        int enemyBeginMorale = enemyTroop.currentMorale;

        bool playerDead = false;
        bool enemyDead = false;
        int playerExp = 0;
        int enemyExp = 0;
        // The player's facing against the enemy, used for the enemy's morale loss when the player
        // fires. The enemy-attack branch replaces it with the enemy's facing against the player.
        Facings facing = playerTroop.GetFacing(enemyTroop);

        // Started without waiting, so the buff icons appear while the units move in. Both lists
        // are built with counter false, which gives situational icons only to the target of the
        // opening side.
        StartCoroutine(uiCtrl.ShowBuff(GetPlayerBuff(false), GetEnemyBuff(false)));
        string playerAssetName;
        int playerFaction = playerTroop.Faction;
        // Each side's unit prefab is chosen by its unit's Mold. Mold 3 would load
        // Prefabs/Battle/Fight/fightUnit3, and the prefab must carry an IFightUnit component.
        playerAssetName = "Prefabs/Battle/Fight/fightUnit" + playerTroop.unit.Mold;
        GameObject playerUnit = Instantiate(Resources.Load(playerAssetName)) as GameObject;
        playerUnit.transform.SetParent(playerRoot, false);
        IFightUnit playerAct = playerUnit.GetComponent<IFightUnit>();
        playerAct.SetTroop(playerTroop);
        // The player's Move runs alongside the enemy's. Only the enemy's Move is waited for, so
        // the fight continues when that coroutine finishes.
        StartCoroutine(playerAct.Move());

        string enemyAssetName;
        int enemyFaction = enemyTroop.Faction;
        enemyAssetName = "Prefabs/Battle/Fight/fightUnit" + enemyTroop.unit.Mold;
        GameObject enemyUnit = Instantiate(Resources.Load(enemyAssetName)) as GameObject;
        enemyUnit.transform.SetParent(enemyRoot, false);
        IFightUnit enemyAct = enemyUnit.GetComponent<IFightUnit>();
        enemyAct.SetTroop(enemyTroop);

        yield return StartCoroutine(enemyAct.Move());

        // Set only when the opening side kills or routs the target and has ability 11. At the very
        // end it gives that troop another action.
        bool chase = false;
        if (playerAttack)
        {
            // Power value the next PowerAnim starts from. It advances after each non-lethal hit,
            // so with MaxPower 100 two 30-point hits animate 1.0→0.7 and then 0.7→0.4, rather than
            // both starting from the value at the start of the fight.
            int tempEnemyBeginPow = enemyBeginPow;
            yield return StartCoroutine(playerAct.Attack(playerWeaponOrder));
            // Energy is paid after the attack animation and before any shot, so the quick-shoot
            // test further down sees what remains. For example, 50 energy and a cost of 20 leaves
            // 30, which is enough for a second volley.
            playerTroop.currentEnergy -= playerTroop.Weapons[playerWeaponOrder].Energy;
            // With playerAttack true and counter false, CheckWeaponFault treats the player as the
            // firing troop. It is not waited for, so its icon can appear while the shots play.
            StartCoroutine(CheckWeaponFault(false));
            // Icon 31, 32 or 33 is shown on the enemy side for shield 21, 22 or 23. shield true
            // requires enemyTroop.Shield to be set, because its id is read here.
            if (shield)
            {
                if (enemyTroop.Shield.id == 21)
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(31)));
                }
                else if (enemyTroop.Shield.id == 22)
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(32)));
                }
                else if (enemyTroop.Shield.id == 23)
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(33)));
                }
            }
            bool hit = false;
            bool enemyGhostDodge =false;
            bool enemyBlowBullet = false;
            // Deflection flags. Ability 9 on the target gives it a 50% chance to turn away each
            // connecting shot from a damage type 1 weapon, and ability 13 does the same against
            // type 4. Under ambush both stay false.
            if (!ambush)
            {
                if (playerTroop.Weapons[playerWeaponOrder].ability.damageType == 1)
                {
                    if (enemyTroop.unit.AblityIds.Contains(9))
                    {
                        enemyGhostDodge = true;
                    }
                }
                else if (playerTroop.Weapons[playerWeaponOrder].ability.damageType == 4)
                {
                    if (enemyTroop.unit.AblityIds.Contains(13))
                    {
                        enemyBlowBullet = true;
                    }
                }
            }
            // Shield 22 or 23 cancels every shot: a connecting shot only plays the hit animation
            // and shows a (0, 1) damage entry. Shots still roll CheckHit, with dodge forced false
            // and no deflection roll, because the result decides only morale and the
            // CheckFieldFault roll.
            if (shield)
            {
                if (enemyTroop.Shield.id == 22 || enemyTroop.Shield.id == 23)
                {
                    hit = false;
                    // The loop runs Weapons[order].count times, counting i down to 0. A count of 0
                    // fires nothing and leaves hit false.
                    for (int i = playerTroop.Weapons[playerWeaponOrder].count - 1; i >= 0; i--)
                    {
                        // Random.Range with int arguments excludes the upper bound, so ranInt lies
                        // in 0..100. A shot misses when ranInt exceeds CheckHit's value. With a
                        // value of 70, rolls 0..70 hit, which is 71 of 101 outcomes, about 70%. A
                        // value of 100 or more never misses.
                        int ranInt = UnityEngine.Random.Range(0, 101);
                        if (ranInt > playerTroop.CheckHit(enemyTroop, playerTroop.Weapons[playerWeaponOrder], false, false))
                        {
                            yield return StartCoroutine(WeaponMiss(false));
                        }
                        else
                        {
                            yield return enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, true, false);
                            // One (0, 1) damage entry per absorbed shot, shown without waiting.
                            StartCoroutine(uiCtrl.EnemyDamageShow(0, 1));
                            hit = true;
                        }
                        // Pause between shots; it also follows the last shot of the volley.
                        yield return new WaitForSeconds(weaponWaitTime);
                    }
                    // The shield's energy is paid once per volley, even when every shot missed.
                    // PlayerAttackAI only chooses a shield path when currentEnergy covers this
                    // cost.
                    enemyTroop.currentEnergy -= enemyTroop.Shield.energy;
                    // Morale rule for DirectHit's first volley. An ambush costs backHitMorale
                    // regardless of facing and ability 18. Otherwise a target without ability 18
                    // loses backHitMorale when hit from Back, sideHitMorale when hit from Side,
                    // and nothing when hit from the front. Morale is floored at 0 afterwards.
                    if (hit)
                    {
                        if (ambush)
                        {
                            // A faction-15 unit whose faction has policyStatus[0].learned equal to
                            // 2 keeps its morale; every other unit loses it. The floor to 0 runs
                            // in both cases.
                            if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                            {
                                enemyTroop.currentMorale -= Informations.backHitMorale;
                            }
                            if (enemyTroop.currentMorale < 0)
                            {
                                enemyTroop.currentMorale = 0;
                            }
                        }
                        else if (!enemyTroop.unit.AblityIds.Contains(18))
                        {
                            if (facing == Facings.Back)
                            {
                                if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    enemyTroop.currentMorale -= Informations.backHitMorale;
                                }
                                if (enemyTroop.currentMorale < 0)
                                {
                                    enemyTroop.currentMorale = 0;
                                }
                            }
                            else if (facing == Facings.Side)
                            {
                                if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    enemyTroop.currentMorale -= Informations.sideHitMorale;
                                }
                                if (enemyTroop.currentMorale < 0)
                                {
                                    enemyTroop.currentMorale = 0;
                                }
                            }
                        }
                        // Runs only after a volley that connected, and is waited for so that any
                        // icon it adds is shown before the panel closes.
                        yield return StartCoroutine(CheckFieldFault(false));
                    }
                    else
                    {
                        // Every shot missed, so an empty damage entry is shown on the enemy side.
                        yield return StartCoroutine(uiCtrl.EnemyDamageShow(0, 0));
                    }
                }
                else if (enemyTroop.Shield.id == 21)
                {
                    // Shield 21 lets shots through but passes the shield to GetDamage. Otherwise
                    // this loop matches the unshielded one, including the 50% deflection roll.
                    // dodge is not used here.
                    hit = false;
                    for (int i = playerTroop.Weapons[playerWeaponOrder].count - 1; i >= 0; i--)
                    {
                        int ranInt = UnityEngine.Random.Range(0, 101);
                        // Once the target is dead, the remaining shots of the volley play as
                        // misses without rolling, so no damage is dealt to a dead troop.
                        if (enemyDead || ranInt > playerTroop.CheckHit(enemyTroop, playerTroop.Weapons[playerWeaponOrder], false, false))
                        {
                            yield return StartCoroutine(WeaponMiss(false));
                        }
                        else if((enemyGhostDodge|| enemyBlowBullet) && UnityEngine.Random.Range(0, 100) < 50)
                        {
                            // Reached when a deflection flag is set and Random.Range(0, 100) gives
                            // 0..49, a 50% chance per connecting shot. The icon is effect 19 for
                            // ability 9 and effect 22 for ability 13. The shot deals nothing, and
                            // the last EnemyHit argument is true.
                            if (enemyGhostDodge)
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(19)));
                            }
                            else
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(22)));
                            }
                            yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, true));
                        }
                        else
                        {
                            hit = true;
                            // GetDamage caps the value at the target's current power, so the
                            // subtraction below stops at 0.
                            int damage = GetDamage(false, enemyTroop.Shield, ambush);
                            // SoldierNum is read before and after the power loss. If it drops,
                            // EnemyHit's third argument is true in the non-lethal case below.
                            int enemySoilderNumBegin = enemyAct.SoldierNum();
                            enemyTroop.currentPower -= damage;
                            // The player's unit earns experience through GetDamageExp on every
                            // damaging shot. It is applied only by CheckLevelUp at the end, and it
                            // is lost if the player's troop dies.
                            playerExp += playerTroop.unit.GetDamageExp(damage);
                            // CheckDead returning 1 means this shot finished the target. AUTISM
                            // turns that into survival at power 1. Without AUTISM, enemyDead is
                            // set and the rest of the volley plays as misses.
                            if (enemyTroop.CheckDead() == 1)
                            {
                                if (enemyTroop.EffectListContain(TroopEffect.AUTISM))
                                {
                                    enemyTroop.currentPower = 1;
                                    yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(TroopEffect.AUTISM)));
                                }
                                else
                                {
                                    enemyDead = true;
                                }
                                // The lethal case shows the damage and a final PowerAnim, but it
                                // does not advance tempEnemyBeginPow or apply the weapon's effect.
                                yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, enemyDead, true, false));
                                StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                            }
                            else
                            {
                                // A lower soldier count after the hit passes true to EnemyHit.
                                // Otherwise the plain hit is played.
                                if (enemyAct.SoldierNum() < enemySoilderNumBegin)
                                {
                                    yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, true, true, false));
                                }
                                else
                                {
                                    yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, true, false));
                                }
                                StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                // Animates the enemy's power bar as fractions of MaxPower. With
                                // MaxPower 120, a fall from 90 to 60 runs from 0.75 to 0.5, and
                                // the next line makes the following shot start at 0.5.
                                yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                                tempEnemyBeginPow = enemyTroop.currentPower;
                                // A non-zero Effect on the weapon is added to the target, with a
                                // second argument of 3, on every non-lethal connecting shot. How
                                // repeated additions combine is decided by Troop.AddEffect.
                                if (playerTroop.Weapons[playerWeaponOrder].Effect != 0)
                                {
                                    TroopEffect newEffect = new TroopEffect(playerTroop.Weapons[playerWeaponOrder].Effect, 3);
                                    enemyTroop.AddEffect(newEffect);
                                    yield return StartCoroutine(uiCtrl.AddBuff(false, newEffect));
                                }
                            }
                        }
                        yield return new WaitForSeconds(weaponWaitTime);
                    }
                    // As in the 22/23 branch, the shield's energy is charged once, after the loop.
                    enemyTroop.currentEnergy -= enemyTroop.Shield.energy;
                    // A dead target skips the morale step and the hit-effect roll; both are
                    // settled only for a surviving target.
                    if (!enemyDead)
                    {
                        if (hit)
                        {
                            if (ambush)
                            {
                                if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    enemyTroop.currentMorale -= Informations.backHitMorale;
                                }
                                if (enemyTroop.currentMorale < 0)
                                {
                                    enemyTroop.currentMorale = 0;
                                }
                            }
                            else if (!enemyTroop.unit.AblityIds.Contains(18))
                            {
                                if (facing == Facings.Back)
                                {
                                    if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                    {
                                        enemyTroop.currentMorale -= Informations.backHitMorale;
                                    }
                                    if (enemyTroop.currentMorale < 0)
                                    {
                                        enemyTroop.currentMorale = 0;
                                    }
                                }
                                else if (facing == Facings.Side)
                                {
                                    if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                    {
                                        enemyTroop.currentMorale -= Informations.sideHitMorale;
                                    }
                                    if (enemyTroop.currentMorale < 0)
                                    {
                                        enemyTroop.currentMorale = 0;
                                    }
                                }
                            }
                            // Here CheckHitBuff is waited for. In the unshielded branch below it
                            // is only started, and the pause that follows gives its icon time.
                            yield return StartCoroutine(CheckHitBuff(false));
                        }
                        else
                        {
                            yield return StartCoroutine(uiCtrl.EnemyDamageShow(0, 0));
                        }
                    }
                }
            }
            else
            {
                // No shield: the same per-shot loop as the shield-21 branch, except that dodge
                // reaches CheckHit and GetDamage receives no shield.
                hit = false;
                for (int i = playerTroop.Weapons[playerWeaponOrder].count - 1; i >= 0; i--)
                {
                    int ranInt = UnityEngine.Random.Range(0, 101);
                    if (enemyDead || ranInt > playerTroop.CheckHit(enemyTroop, playerTroop.Weapons[playerWeaponOrder], dodge, false))
                    {
                        yield return StartCoroutine(WeaponMiss(false));
                    }
                    else if ((enemyGhostDodge || enemyBlowBullet) && UnityEngine.Random.Range(0, 100) < 50)
                    {
                        if (enemyGhostDodge)
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(19)));
                        }
                        else
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(22)));
                        }
                        yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, true));
                    }
                    else
                    {
                        // With a null shield the damage formula runs unshielded. The Team cap and
                        // the clamp to current power in GetDamage still apply.
                        int damage = GetDamage(false, null, ambush);
                        hit = true;
                        int enemySoilderNumBegin = enemyAct.SoldierNum();
                        enemyTroop.currentPower -= damage;
                        playerExp += playerTroop.unit.GetDamageExp(damage);
                        if (enemyTroop.CheckDead() == 1)
                        {
                            if (enemyTroop.EffectListContain(TroopEffect.AUTISM))
                            {
                                enemyTroop.currentPower = 1;
                                yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(TroopEffect.AUTISM)));
                            }
                            else
                            {
                                enemyDead = true;
                            }
                            yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, enemyDead, false, false));
                            StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                            yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                        }
                        else
                        {
                            if (enemyAct.SoldierNum() < enemySoilderNumBegin)
                            {
                                yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, true, false, false));
                            }
                            else
                            {
                                yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, false));
                            }
                            StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                            yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                            tempEnemyBeginPow = enemyTroop.currentPower;
                            if (playerTroop.Weapons[playerWeaponOrder].Effect != 0)
                            {
                                TroopEffect newEffect = new TroopEffect(playerTroop.Weapons[playerWeaponOrder].Effect, 3);
                                enemyTroop.AddEffect(newEffect);
                                yield return StartCoroutine(uiCtrl.AddBuff(false, newEffect));
                            }
                        }
                    }
                    yield return new WaitForSeconds(weaponWaitTime);
                }
                // Same morale and hit-effect step as the shielded branches, including the ambush
                // case.
                if (!enemyDead)
                {
                    if (hit)
                    {
                        if (ambush)
                        {
                            if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                            {
                                enemyTroop.currentMorale -= Informations.backHitMorale;
                            }
                            if (enemyTroop.currentMorale < 0)
                            {
                                enemyTroop.currentMorale = 0;
                            }
                        }
                        else if (!enemyTroop.unit.AblityIds.Contains(18))
                        {
                            if (facing == Facings.Back)
                            {
                                if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    enemyTroop.currentMorale -= Informations.backHitMorale;
                                }
                                if (enemyTroop.currentMorale < 0)
                                {
                                    enemyTroop.currentMorale = 0;
                                }
                            }
                            else if (facing == Facings.Side)
                            {
                                if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    enemyTroop.currentMorale -= Informations.sideHitMorale;
                                }
                                if (enemyTroop.currentMorale < 0)
                                {
                                    enemyTroop.currentMorale = 0;
                                }
                            }
                        }
                        // Not waited for. The pause a few lines down gives its icon time to
                        // appear.
                        StartCoroutine(CheckHitBuff(false));
                    }
                    else
                    {
                        StartCoroutine(uiCtrl.EnemyDamageShow(0, 0));
                    }
                }
                // Extra pause after the whole unshielded volley. The shielded first volleys end
                // without it.
                yield return new WaitForSeconds(weaponWaitTime);
            }
            // A second volley needs the target alive and enough player energy left after paying
            // for the first, plus a quick-shoot effect that matches the weapon's damage type.
            if (playerTroop.currentEnergy >= playerTroop.Weapons[playerWeaponOrder].Energy && !enemyDead)
            {
                // re records which quick-shoot effect matched: 1 for QUICKSHOOT_BEEM with damage
                // type 4, 2 for QUICKSHOOT_PHY with type 1. It is only compared with 0.
                int re = 0;
                if (playerTroop.EffectListContain(TroopEffect.QUICKSHOOT_BEEM) && playerTroop.Weapons[playerWeaponOrder].ability.damageType == 4)
                {
                    re = 1;
                }
                else if (playerTroop.EffectListContain(TroopEffect.QUICKSHOOT_PHY) && playerTroop.Weapons[playerWeaponOrder].ability.damageType == 1)
                {
                    re = 2;
                }
                if (re > 0)
                {
                    // Stand resets the unit before the second Attack animation. The second volley
                    // pays energy and rolls CheckWeaponFault just like the first.
                    yield return StartCoroutine(playerAct.Stand());
                    yield return StartCoroutine(playerAct.Attack(playerWeaponOrder));
                    playerTroop.currentEnergy -= playerTroop.Weapons[playerWeaponOrder].Energy;
                    StartCoroutine(CheckWeaponFault(false));
                    // The shield stays up for the second volley only if the target can still pay
                    // for it. For example, with a cost of 15 and 20 energy before the first
                    // volley, 5 remain, so the shield drops and this volley runs through the
                    // unshielded branch with dodge.
                    if (shield)
                    {
                        if (enemyTroop.currentEnergy < enemyTroop.Shield.energy)
                            shield = false;
                    }

                    if (shield)
                    {
                        if (enemyTroop.Shield.id == 21)
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(31)));
                        }
                        else if (enemyTroop.Shield.id == 22)
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(32)));
                        }
                        else if (enemyTroop.Shield.id == 23)
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(33)));
                        }
                    }
                    // hit is cleared so that the morale and effect steps after this volley depend
                    // only on its own shots.
                    hit = false;
                    if (shield)
                    {
                        if (enemyTroop.Shield.id == 22 || enemyTroop.Shield.id == 23)
                        {
                            hit = false;
                            for (int i = playerTroop.Weapons[playerWeaponOrder].count - 1; i >= 0; i--)
                            {
                                int ranInt = UnityEngine.Random.Range(0, 101);
                                if (ranInt > playerTroop.CheckHit(enemyTroop, playerTroop.Weapons[playerWeaponOrder], false, false))
                                {
                                    yield return StartCoroutine(WeaponMiss(false));
                                }
                                else
                                {
                                    yield return enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, true, false);
                                    hit = true;
                                    StartCoroutine(uiCtrl.EnemyDamageShow(0, 1));
                                }
                                yield return new WaitForSeconds(weaponWaitTime);
                            }
                            // The shield is charged per volley, so a shield that covers both
                            // volleys costs twice its energy.
                            enemyTroop.currentEnergy -= enemyTroop.Shield.energy;
                            // Morale after a second volley follows a narrower rule: an ambush or a
                            // Back hit costs backHitMorale, and a Side hit costs nothing.
                            if (hit)
                            {
                                if (ambush)
                                {
                                    if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                    {
                                        enemyTroop.currentMorale -= Informations.backHitMorale;
                                    }
                                    if (enemyTroop.currentMorale < 0)
                                    {
                                        enemyTroop.currentMorale = 0;
                                    }
                                }
                                else if (!enemyTroop.unit.AblityIds.Contains(18))
                                {
                                    if (facing == Facings.Back)
                                    {
                                        if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                        {
                                            enemyTroop.currentMorale -= Informations.backHitMorale;
                                        }
                                        if (enemyTroop.currentMorale < 0)
                                        {
                                            enemyTroop.currentMorale = 0;
                                        }
                                    }
                                }
                                yield return StartCoroutine(CheckFieldFault(false));
                            }
                            else
                            {
                                StartCoroutine(uiCtrl.EnemyDamageShow(0, 0));
                            }
                        }
                        else if (enemyTroop.Shield.id == 21)
                        {
                            // The second shield-21 volley repeats the per-shot logic of the first.
                            // enemyDead starts false here, because a dead target prevents the
                            // second volley from starting.
                            hit = false;
                            for (int i = playerTroop.Weapons[playerWeaponOrder].count - 1; i >= 0; i--)
                            {
                                int ranInt = UnityEngine.Random.Range(0, 101);
                                if (enemyDead || ranInt > playerTroop.CheckHit(enemyTroop, playerTroop.Weapons[playerWeaponOrder], false, false))
                                {
                                    yield return StartCoroutine(WeaponMiss(false));
                                }
                                else if ((enemyGhostDodge || enemyBlowBullet) && UnityEngine.Random.Range(0, 100) < 50)
                                {
                                    if (enemyGhostDodge)
                                    {
                                        yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(19)));
                                    }
                                    else
                                    {
                                        yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(22)));
                                    }
                                    yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, true));
                                }
                                else
                                {
                                    hit = true;
                                    int damage = GetDamage(false, enemyTroop.Shield, ambush);
                                    int enemySoilderNumBegin = enemyAct.SoldierNum();
                                    enemyTroop.currentPower -= damage;
                                    playerExp += playerTroop.unit.GetDamageExp(damage);
                                    if (enemyTroop.CheckDead() == 1)
                                    {
                                        if (enemyTroop.EffectListContain(TroopEffect.AUTISM))
                                        {
                                            enemyTroop.currentPower = 1;
                                            yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(TroopEffect.AUTISM)));
                                        }
                                        else
                                        {
                                            enemyDead = true;
                                        }
                                        yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, enemyDead, true, false));
                                        StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                        yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                                    }
                                    else
                                    {
                                        if (enemyAct.SoldierNum() < enemySoilderNumBegin)
                                        {
                                            yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, true, true, false));
                                        }
                                        else
                                        {
                                            yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, true, false));
                                        }
                                        StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                        yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                                        tempEnemyBeginPow = enemyTroop.currentPower;
                                        if (playerTroop.Weapons[playerWeaponOrder].Effect != 0)
                                        {
                                            TroopEffect newEffect = new TroopEffect(playerTroop.Weapons[playerWeaponOrder].Effect, 3);
                                            enemyTroop.AddEffect(newEffect);
                                            yield return StartCoroutine(uiCtrl.AddBuff(false, newEffect));
                                        }
                                    }
                                }
                                yield return new WaitForSeconds(weaponWaitTime);
                            }
                            enemyTroop.currentEnergy -= enemyTroop.Shield.energy;
                            if (!enemyDead)
                            {
                                if (hit)
                                {
                                    if (ambush)
                                    {
                                        if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                        {
                                            enemyTroop.currentMorale -= Informations.backHitMorale;
                                        }
                                        if (enemyTroop.currentMorale < 0)
                                        {
                                            enemyTroop.currentMorale = 0;
                                        }
                                    }
                                    else if (!enemyTroop.unit.AblityIds.Contains(18))
                                    {
                                        if (facing == Facings.Back)
                                        {
                                            if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                            {
                                                enemyTroop.currentMorale -= Informations.backHitMorale;
                                            }
                                            if (enemyTroop.currentMorale < 0)
                                            {
                                                enemyTroop.currentMorale = 0;
                                            }
                                        }
                                    }
                                    yield return StartCoroutine(CheckHitBuff(false));
                                }
                                else
                                {
                                    yield return StartCoroutine(uiCtrl.EnemyDamageShow(0, 0));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unshielded second volley. It also runs when the shield was dropped
                        // above, and dodge still reaches CheckHit.
                        hit = false;
                        for (int i = playerTroop.Weapons[playerWeaponOrder].count - 1; i >= 0; i--)
                        {
                            int ranInt = UnityEngine.Random.Range(0, 101);
                            if (enemyDead || ranInt > playerTroop.CheckHit(enemyTroop, playerTroop.Weapons[playerWeaponOrder], dodge, false))
                            {
                                yield return StartCoroutine(WeaponMiss(false));
                            }
                            else if ((enemyGhostDodge || enemyBlowBullet) && UnityEngine.Random.Range(0, 100) < 50)
                            {
                                if (enemyGhostDodge)
                                {
                                    yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(19)));
                                }
                                else
                                {
                                    yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(22)));
                                }
                                yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, true));
                            }
                            else
                            {
                                int damage = GetDamage(false, null, ambush);
                                hit = true;
                                int enemySoilderNumBegin = enemyAct.SoldierNum();
                                enemyTroop.currentPower -= damage;
                                playerExp += playerTroop.unit.GetDamageExp(damage);
                                if (enemyTroop.CheckDead() == 1)
                                {
                                    if (enemyTroop.EffectListContain(TroopEffect.AUTISM))
                                    {
                                        enemyTroop.currentPower = 1;
                                        yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(TroopEffect.AUTISM)));
                                    }
                                    else
                                    {
                                        enemyDead = true;
                                    }
                                    yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, enemyDead, false, false));
                                    StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                    yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                                }
                                else
                                {
                                    if (enemyAct.SoldierNum() < enemySoilderNumBegin)
                                    {
                                        yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, true, false, false));
                                    }
                                    else
                                    {
                                        yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, false));
                                    }
                                    StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                    yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                                    tempEnemyBeginPow = enemyTroop.currentPower;
                                    if (playerTroop.Weapons[playerWeaponOrder].Effect != 0)
                                    {
                                        TroopEffect newEffect = new TroopEffect(playerTroop.Weapons[playerWeaponOrder].Effect, 3);
                                        enemyTroop.AddEffect(newEffect);
                                        yield return StartCoroutine(uiCtrl.AddBuff(false, newEffect));
                                    }
                                }
                            }
                            yield return new WaitForSeconds(weaponWaitTime);
                        }
                        if (!enemyDead)
                        {
                            // Same narrower morale rule as the shielded second volley: Side hits
                            // cost nothing.
                            if (hit)
                            {
                                if (ambush)
                                {
                                    if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                    {
                                        enemyTroop.currentMorale -= Informations.backHitMorale;
                                    }
                                    if (enemyTroop.currentMorale < 0)
                                    {
                                        enemyTroop.currentMorale = 0;
                                    }
                                }
                                else if (!enemyTroop.unit.AblityIds.Contains(18))
                                {
                                    if (facing == Facings.Back)
                                    {
                                        if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                        {
                                            enemyTroop.currentMorale -= Informations.backHitMorale;
                                        }
                                        if (enemyTroop.currentMorale < 0)
                                        {
                                            enemyTroop.currentMorale = 0;
                                        }
                                    }
                                }
                                yield return StartCoroutine(CheckHitBuff(false));
                            }
                            else
                            {
                                yield return StartCoroutine(uiCtrl.EnemyDamageShow(0, 0));
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // When the AI fires, facing becomes the enemy's facing against the player. It decides
            // the player's morale loss throughout this branch.
            facing = enemyTroop.GetFacing(playerTroop);
            int tempEnemyBeginPow = enemyBeginPow;
            // Rolling start value for the player's PowerAnim, advanced after each non-lethal hit,
            // as with tempEnemyBeginPow in the player branch.
            int tempPlayerBeginPow = playerBeginPow;
            // The AI's weapon animation plays first and its energy cost follows, in the same order
            // as the player branch, so the quick-shoot test sees the remaining energy.
            yield return StartCoroutine(enemyAct.Attack(enemyWeaponOrder));
            enemyTroop.currentEnergy -= enemyTroop.Weapons[enemyWeaponOrder].Energy;
            // playerAttack and counter are both false, so CheckWeaponFault treats the enemy as the
            // firing troop.
            StartCoroutine(CheckWeaponFault(false));
            // Shield icons go to the player side (first argument true). shield true requires
            // playerTroop.Shield to be set.
            if (shield)
            {
                if (playerTroop.Shield.id == 21)
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(31)));
                }
                else if (playerTroop.Shield.id == 22)
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(32)));
                }
                else if (playerTroop.Shield.id == 23)
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(33)));
                }
            }
            // In this branch playerGhostDodge and hit hold the player's deflection chances:
            // ability 9 against damage type 1 and ability 13 against type 4. hit therefore does
            // not record connecting shots here; playerBlowBullet does that job below.
            bool playerBlowBullet = false;
            bool playerGhostDodge = false;
            bool hit = false;
            if (!ambush)
            {
                if (enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 1)
                {
                    if (playerTroop.unit.AblityIds.Contains(9))
                    {
                        playerGhostDodge = true;
                    }
                }
                else if (enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 4)
                {
                    if (playerTroop.unit.AblityIds.Contains(13))
                    {
                        hit = true;
                    }
                }
            }
            if (shield)
            {
                if (playerTroop.Shield.id == 22 || playerTroop.Shield.id == 23)
                {
                    // playerBlowBullet is cleared so that it can record whether any shot reached
                    // the shield.
                    playerBlowBullet = false;
                    for (int i = enemyTroop.Weapons[enemyWeaponOrder].count - 1; i >= 0; i--)
                    {
                        int ranInt = UnityEngine.Random.Range(0, 101);
                        // The AI's shots roll with dodge false, as in the player's shielded
                        // branch, and without a deflection roll.
                        if (ranInt > enemyTroop.CheckHit(playerTroop, enemyTroop.Weapons[enemyWeaponOrder], false, false))
                        {
                            yield return StartCoroutine(WeaponMiss(false));
                        }
                        else
                        {
                            yield return playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, true, false);
                            playerBlowBullet = true;
                            StartCoroutine(uiCtrl.PlayerDamageShow(0, 1));
                        }
                        yield return new WaitForSeconds(weaponWaitTime);
                    }
                    // The player's shield energy is paid once for the volley, after all of its
                    // shots.
                    playerTroop.currentEnergy -= playerTroop.Shield.energy;
                    if (playerBlowBullet)
                    {
                        if (ambush)
                        {
                            if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                            {
                                playerTroop.currentMorale -= Informations.backHitMorale;
                            }
                            if (playerTroop.currentMorale < 0)
                            {
                                playerTroop.currentMorale = 0;
                            }
                        }
                        else if (!playerTroop.unit.AblityIds.Contains(18))
                        {
                            if (facing == Facings.Back)
                            {
                                if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    playerTroop.currentMorale -= Informations.backHitMorale;
                                }
                                if (playerTroop.currentMorale < 0)
                                {
                                    playerTroop.currentMorale = 0;
                                }
                            }
                            else if (facing == Facings.Side)
                            {
                                if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    playerTroop.currentMorale -= Informations.sideHitMorale;
                                }
                                if (playerTroop.currentMorale < 0)
                                {
                                    playerTroop.currentMorale = 0;
                                }
                            }
                        }
                        // With playerAttack and counter both false, CheckFieldFault treats the
                        // player as the shield holder and shows its icon on the player side.
                        yield return StartCoroutine(CheckFieldFault(false));
                    }
                    else
                    {
                        yield return StartCoroutine(uiCtrl.PlayerDamageShow(0, 0));
                    }
                }
                else if (playerTroop.Shield.id == 21)
                {
                    // Shield 21 on the player: damage goes through the formula with the player's
                    // shield passed in.
                    playerBlowBullet = false;
                    for (int i = enemyTroop.Weapons[enemyWeaponOrder].count - 1; i >= 0; i--)
                    {
                        int ranInt = UnityEngine.Random.Range(0, 101);
                        if (playerDead || ranInt > enemyTroop.CheckHit(playerTroop, enemyTroop.Weapons[enemyWeaponOrder], false, false))
                        {
                            yield return StartCoroutine(WeaponMiss(false));
                        }
                        else if ((playerGhostDodge || hit) && UnityEngine.Random.Range(0, 100) < 50)
                        {
                            // A 50% turn-away, triggered by ability 9 or, through hit, by ability
                            // 13 on the player's unit.
                            if (playerGhostDodge)
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(19)));
                            }
                            else
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(22)));
                            }
                            yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, true));
                        }
                        else
                        {
                            playerBlowBullet = true;
                            // With playerAttack false, GetDamage takes the enemy as the firer and
                            // the player as the target, and caps the result at the player's
                            // current power.
                            int damage = GetDamage(false, playerTroop.Shield, ambush);
                            int playerSoliderNumBegin = playerAct.SoldierNum();
                            playerTroop.currentPower -= damage;
                            // The AI's unit gathers experience from each damaging shot.
                            // CheckLevelUp applies it at the end, but only if the AI troop
                            // survives.
                            enemyExp += enemyTroop.unit.GetDamageExp(damage);
                            // A lethal shot on the player is handled as in the enemy case: AUTISM
                            // keeps the troop at power 1, and otherwise playerDead turns the rest
                            // of the volley into misses.
                            if (playerTroop.CheckDead() == 1)
                            {
                                if (playerTroop.EffectListContain(TroopEffect.AUTISM))
                                {
                                    playerTroop.currentPower = 1;
                                    yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(TroopEffect.AUTISM)));
                                }
                                else
                                {
                                    playerDead = true;
                                }
                                yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, playerDead, true, false));
                                StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                            }
                            else
                            {
                                if (playerAct.SoldierNum() < playerSoliderNumBegin)
                                {
                                    yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, true, true, false));
                                }
                                else
                                {
                                    yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, true, false));
                                }
                                StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                                tempPlayerBeginPow = playerTroop.currentPower;
                                // The AI weapon's effect is added to the player on every
                                // non-lethal hit and shown on the player side.
                                if (enemyTroop.Weapons[enemyWeaponOrder].Effect != 0)
                                {
                                    TroopEffect newEffect = new TroopEffect(enemyTroop.Weapons[enemyWeaponOrder].Effect, 3);
                                    playerTroop.AddEffect(newEffect);
                                    yield return StartCoroutine(uiCtrl.AddBuff(true, newEffect));
                                }
                            }
                        }
                        yield return new WaitForSeconds(weaponWaitTime);
                    }
                    // Charged after the loop even if the player died during it.
                    playerTroop.currentEnergy -= playerTroop.Shield.energy;
                    if (!playerDead)
                    {
                        if (playerBlowBullet)
                        {
                            if (ambush)
                            {
                                if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    playerTroop.currentMorale -= Informations.backHitMorale;
                                }
                                if (playerTroop.currentMorale < 0)
                                {
                                    playerTroop.currentMorale = 0;
                                }
                            }
                            else if (!playerTroop.unit.AblityIds.Contains(18))
                            {
                                if (facing == Facings.Back)
                                {
                                    if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                    {
                                        playerTroop.currentMorale -= Informations.backHitMorale;
                                    }
                                    if (playerTroop.currentMorale < 0)
                                    {
                                        playerTroop.currentMorale = 0;
                                    }
                                }
                                else if (facing == Facings.Side)
                                {
                                    if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                    {
                                        playerTroop.currentMorale -= Informations.sideHitMorale;
                                    }
                                    if (playerTroop.currentMorale < 0)
                                    {
                                        playerTroop.currentMorale = 0;
                                    }
                                }
                            }
                            // CheckHitBuff(false) targets the player here, because playerAttack is
                            // false.
                            yield return StartCoroutine(CheckHitBuff(false));
                        }
                        else
                        {
                            yield return StartCoroutine(uiCtrl.PlayerDamageShow(0, 0));
                        }
                    }
                }
            }
            else
            {
                // No shield on the player: dodge reaches the AI's CheckHit, and GetDamage receives
                // no shield.
                playerBlowBullet = false;
                for (int i = enemyTroop.Weapons[enemyWeaponOrder].count - 1; i >= 0; i--)
                {
                    int ranInt = UnityEngine.Random.Range(0, 101);
                    if (playerDead || ranInt > enemyTroop.CheckHit(playerTroop, enemyTroop.Weapons[enemyWeaponOrder], dodge, false))
                    {
                        yield return StartCoroutine(WeaponMiss(false));
                    }
                    else if ((playerGhostDodge || hit) && UnityEngine.Random.Range(0, 100) < 50)
                    {
                        if (playerGhostDodge)
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(19)));
                        }
                        else
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(22)));
                        }
                        yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, true));
                    }
                    else
                    {
                        int damage = GetDamage(false, null, ambush);
                        playerBlowBullet = true;
                        int playerSoliderNumBegin = playerAct.SoldierNum();
                        playerTroop.currentPower -= damage;
                        enemyExp += enemyTroop.unit.GetDamageExp(damage);
                        if (playerTroop.CheckDead() == 1)
                        {
                            if (playerTroop.EffectListContain(TroopEffect.AUTISM))
                            {
                                playerTroop.currentPower = 1;
                                yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(TroopEffect.AUTISM)));
                            }
                            else
                            {
                                playerDead = true;
                            }
                            yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, playerDead, false, false));
                            StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                            yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                        }
                        else
                        {
                            if (playerAct.SoldierNum() < playerSoliderNumBegin)
                            {
                                yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, true, false, false));
                            }
                            else
                            {
                                yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, false));
                            }
                            StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                            yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                            tempPlayerBeginPow = playerTroop.currentPower;
                            if (enemyTroop.Weapons[enemyWeaponOrder].Effect != 0)
                            {
                                TroopEffect newEffect = new TroopEffect(enemyTroop.Weapons[enemyWeaponOrder].Effect, 3);
                                playerTroop.AddEffect(newEffect);
                                yield return StartCoroutine(uiCtrl.AddBuff(true, newEffect));
                            }
                        }
                    }
                    yield return new WaitForSeconds(weaponWaitTime);
                }
                // Same morale step as the shielded branch, based on the enemy's facing against the
                // player and floored at 0.
                if (!playerDead)
                {
                    if (playerBlowBullet)
                    {
                        if (ambush)
                        {
                            if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                            {
                                playerTroop.currentMorale -= Informations.backHitMorale;
                            }
                            if (playerTroop.currentMorale < 0)
                            {
                                playerTroop.currentMorale = 0;
                            }
                        }
                        else if (!playerTroop.unit.AblityIds.Contains(18))
                        {
                            if (facing == Facings.Back)
                            {
                                if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    playerTroop.currentMorale -= Informations.backHitMorale;
                                }
                                if (playerTroop.currentMorale < 0)
                                {
                                    playerTroop.currentMorale = 0;
                                }
                            }
                            else if (facing == Facings.Side)
                            {
                                if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                {
                                    playerTroop.currentMorale -= Informations.sideHitMorale;
                                }
                                if (playerTroop.currentMorale < 0)
                                {
                                    playerTroop.currentMorale = 0;
                                }
                            }
                        }
                        // Started without waiting. The pause below leaves time for its icon.
                        StartCoroutine(CheckHitBuff(false));
                    }
                    else
                    {
                        StartCoroutine(uiCtrl.PlayerDamageShow(0, 0));
                    }
                }
                yield return new WaitForSeconds(weaponWaitTime);
            }
            // The AI's second volley has the same conditions as the player's: target alive, energy
            // left after the first volley, and a quick-shoot effect that matches the weapon's
            // damage type.
            if (enemyTroop.currentEnergy >= enemyTroop.Weapons[enemyWeaponOrder].Energy && !playerDead)
            {
                int re = 0;
                if (enemyTroop.EffectListContain(TroopEffect.QUICKSHOOT_BEEM) && enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 4)
                {
                    re = 1;
                }
                else if (enemyTroop.EffectListContain(TroopEffect.QUICKSHOOT_PHY) && enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 1)
                {
                    re = 2;
                }
                if (re > 0)
                {
                    yield return StartCoroutine(enemyAct.Stand());
                    yield return StartCoroutine(enemyAct.Attack(enemyWeaponOrder));
                    enemyTroop.currentEnergy -= enemyTroop.Weapons[enemyWeaponOrder].Energy;
                    StartCoroutine(CheckWeaponFault(false));
                    if (shield)
                    {
                        // The player's shield stays up only if the player can still pay
                        // Shield.energy after the first volley's charge.
                        if (playerTroop.currentEnergy < playerTroop.Shield.energy)
                            shield = false;
                    }
                    if (shield)
                    {
                        if (playerTroop.Shield.id == 21)
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(31)));
                        }
                        else if (playerTroop.Shield.id == 22)
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(32)));
                        }
                        else if (playerTroop.Shield.id == 23)
                        {
                            yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(33)));
                        }
                    }
                    playerBlowBullet = false;
                    if (shield)
                    {
                        if (playerTroop.Shield.id == 22 || playerTroop.Shield.id == 23)
                        {
                            playerBlowBullet = false;
                            for (int i = enemyTroop.Weapons[enemyWeaponOrder].count - 1; i >= 0; i--)
                            {
                                int ranInt = UnityEngine.Random.Range(0, 101);
                                if (ranInt > enemyTroop.CheckHit(playerTroop, enemyTroop.Weapons[enemyWeaponOrder], false, false))
                                {
                                    yield return StartCoroutine(WeaponMiss(false));
                                }
                                else
                                {
                                    yield return playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, true, false);
                                    playerBlowBullet = true;
                                    StartCoroutine(uiCtrl.PlayerDamageShow(0, 1));
                                }
                                yield return new WaitForSeconds(weaponWaitTime);
                            }
                            playerTroop.currentEnergy -= playerTroop.Shield.energy;
                            // After this second volley a connecting shot only triggers
                            // CheckFieldFault; the player loses no morale.
                            if (playerBlowBullet)
                            {
                                yield return StartCoroutine(CheckFieldFault(false));
                            }
                        }
                        else if (playerTroop.Shield.id == 21)
                        {
                            // Second shield-21 volley by the AI, with the same per-shot logic as
                            // its first.
                            playerBlowBullet = false;
                            for (int i = enemyTroop.Weapons[enemyWeaponOrder].count - 1; i >= 0; i--)
                            {
                                int ranInt = UnityEngine.Random.Range(0, 101);
                                if (playerDead || ranInt > enemyTroop.CheckHit(playerTroop, enemyTroop.Weapons[enemyWeaponOrder], false, false))
                                {
                                    yield return StartCoroutine(WeaponMiss(false));
                                }
                                else if ((playerGhostDodge || hit) && UnityEngine.Random.Range(0, 100) < 50)
                                {
                                    if (playerGhostDodge)
                                    {
                                        yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(19)));
                                    }
                                    else
                                    {
                                        yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(22)));
                                    }
                                    yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, true));
                                }
                                else
                                {
                                    playerBlowBullet = true;
                                    int damage = GetDamage(false, playerTroop.Shield, ambush);
                                    int playerSoliderNumBegin = playerAct.SoldierNum();
                                    playerTroop.currentPower -= damage;
                                    enemyExp += enemyTroop.unit.GetDamageExp(damage);
                                    if (playerTroop.CheckDead() == 1)
                                    {
                                        if (playerTroop.EffectListContain(TroopEffect.AUTISM))
                                        {
                                            playerTroop.currentPower = 1;
                                            yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(TroopEffect.AUTISM)));
                                        }
                                        else
                                        {
                                            playerDead = true;
                                        }
                                        yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, playerDead, true, false));
                                        StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                        yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                                    }
                                    else
                                    {
                                        if (playerAct.SoldierNum() < playerSoliderNumBegin)
                                        {
                                            yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, true, true, false));
                                        }
                                        else
                                        {
                                            yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, true, false));
                                        }
                                        StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                        yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                                        tempPlayerBeginPow = playerTroop.currentPower;
                                        if (enemyTroop.Weapons[enemyWeaponOrder].Effect != 0)
                                        {
                                            TroopEffect newEffect = new TroopEffect(enemyTroop.Weapons[enemyWeaponOrder].Effect, 3);
                                            playerTroop.AddEffect(newEffect);
                                            yield return StartCoroutine(uiCtrl.AddBuff(true, newEffect));
                                        }
                                    }
                                }
                                yield return new WaitForSeconds(weaponWaitTime);
                            }
                            playerTroop.currentEnergy -= playerTroop.Shield.energy;
                            if (!playerDead)
                            {
                                if (playerBlowBullet)
                                {
                                    if (ambush)
                                    {
                                        if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                        {
                                            playerTroop.currentMorale -= Informations.backHitMorale;
                                        }
                                        if (playerTroop.currentMorale < 0)
                                        {
                                            playerTroop.currentMorale = 0;
                                        }
                                    }
                                    else if (!playerTroop.unit.AblityIds.Contains(18))
                                    {
                                        // After the AI's second volley only a Back hit (or an
                                        // ambush) costs the player morale.
                                        if (facing == Facings.Back)
                                        {
                                            if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                            {
                                                playerTroop.currentMorale -= Informations.backHitMorale;
                                            }
                                            if (playerTroop.currentMorale < 0)
                                            {
                                                playerTroop.currentMorale = 0;
                                            }
                                        }
                                    }
                                    yield return StartCoroutine(CheckHitBuff(false));
                                }
                                else
                                {
                                    yield return StartCoroutine(uiCtrl.PlayerDamageShow(0, 0));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Unshielded second volley by the AI, also reached when the player's
                        // shield dropped for lack of energy.
                        playerBlowBullet = false;
                        for (int i = enemyTroop.Weapons[enemyWeaponOrder].count - 1; i >= 0; i--)
                        {
                            int ranInt = UnityEngine.Random.Range(0, 101);
                            if (playerDead || ranInt > enemyTroop.CheckHit(playerTroop, enemyTroop.Weapons[enemyWeaponOrder], dodge, false))
                            {
                                yield return StartCoroutine(WeaponMiss(false));
                            }
                            else if ((playerGhostDodge || hit) && UnityEngine.Random.Range(0, 100) < 50)
                            {
                                if (playerGhostDodge)
                                {
                                    yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(19)));
                                }
                                else
                                {
                                    yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(22)));
                                }
                                yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, true));
                            }
                            else
                            {
                                int damage = GetDamage(false, null, ambush);
                                playerBlowBullet = true;
                                int playerSoliderNumBegin = playerAct.SoldierNum();
                                playerTroop.currentPower -= damage;
                                enemyExp += enemyTroop.unit.GetDamageExp(damage);
                                if (playerTroop.CheckDead() == 1)
                                {
                                    if (playerTroop.EffectListContain(TroopEffect.AUTISM))
                                    {
                                        playerTroop.currentPower = 1;
                                        yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(TroopEffect.AUTISM)));
                                    }
                                    else
                                    {
                                        playerDead = true;
                                    }
                                    yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, playerDead, false, false));
                                    StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                    yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                                }
                                else
                                {
                                    if (playerAct.SoldierNum() < playerSoliderNumBegin)
                                    {
                                        yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, true, false, false));
                                    }
                                    else
                                    {
                                        yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, false));
                                    }
                                    StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                    yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                                    tempPlayerBeginPow = playerTroop.currentPower;
                                    if (enemyTroop.Weapons[enemyWeaponOrder].Effect != 0)
                                    {
                                        TroopEffect newEffect = new TroopEffect(enemyTroop.Weapons[enemyWeaponOrder].Effect, 3);
                                        playerTroop.AddEffect(newEffect);
                                        yield return StartCoroutine(uiCtrl.AddBuff(true, newEffect));
                                    }
                                }
                            }
                            yield return new WaitForSeconds(weaponWaitTime);
                        }
                        if (!playerDead)
                        {
                            if (playerBlowBullet)
                            {
                                if (ambush)
                                {
                                    if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                    {
                                        playerTroop.currentMorale -= Informations.backHitMorale;
                                    }
                                    if (playerTroop.currentMorale < 0)
                                    {
                                        playerTroop.currentMorale = 0;
                                    }
                                }
                                else if (!playerTroop.unit.AblityIds.Contains(18))
                                {
                                    if (facing == Facings.Back)
                                    {
                                        if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                        {
                                            playerTroop.currentMorale -= Informations.backHitMorale;
                                        }
                                        if (playerTroop.currentMorale < 0)
                                        {
                                            playerTroop.currentMorale = 0;
                                        }
                                    }
                                }
                                yield return StartCoroutine(CheckHitBuff(false));
                            }
                            else
                            {
                                yield return StartCoroutine(uiCtrl.PlayerDamageShow(0, 0));
                            }
                        }
                    }
                }
            }
        }
        // Settlement. After a short pause, the action range, the panel and the UI mask are cleared
        // before the troops' own value animations and death handling run.
        yield return new WaitForSeconds(0.1f);
        bCtrl.ClearActionRange();
        yield return StartCoroutine(FightUIOut());
        bCtrl.UIMask.SetActive(false);
        // Hands the player's troop its start and end power, energy and morale so that it can
        // animate the change. For example, power 100→70 and energy 50→30 after one volley.
        yield return StartCoroutine(playerTroop.AllValueChange(playerBeginPow, playerTroop.currentPower, playerBeginEn, playerTroop.currentEnergy, playerBeginMorale, playerTroop.currentMorale));
        if (playerDead)
        {
            if (playerTroop.EffectListContain(TroopEffect.AUTISM))
            {
                playerTroop.currentPower = 1;
                yield return StartCoroutine(playerTroop.TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
            }
            else
            {
                // The killer records the loss in killTroops, and the dead troop plays DeadShow.
                enemyTroop.killTroops.Add(playerTroop);
                yield return StartCoroutine(playerTroop.DeadShow());
                if (!enemyDead)
                {
                    // Kill experience and the two kill abilities apply only if the killer survived
                    // the same fight.
                    enemyExp += enemyTroop.unit.GetKillExp(playerTroop);
                    // Ability 10 moves the victim's remaining energy to the killer, clamped to the
                    // killer's MaxEnergy. For example, 40 plus 30 with a maximum of 60 gives 60,
                    // and the victim is left with 0.
                    if (enemyTroop.unit.AblityIds.Contains(10))
                    {
                        int temp = playerTroop.currentEnergy;
                        enemyTroop.currentEnergy = Mathf.Clamp(enemyTroop.currentEnergy + playerTroop.currentEnergy, 0, enemyTroop.MaxEnergy);
                        playerTroop.currentEnergy = 0;
                        yield return StartCoroutine(enemyTroop.EnergyAnim(temp, enemyTroop.currentEnergy, 498));
                    }
                    // chase is granted only when the killer opened the fight and has ability 11.
                    if (!playerAttack)
                    {
                        if (enemyTroop.unit.AblityIds.Contains(11))
                        {
                            chase = true;
                        }
                    }
                }
            }
        }
        else
        {
            // A surviving troop at morale 0 is treated as dead through DisapearShow, with no kill
            // record and no kill experience, unless its unit has ability 20, in which case it only
            // shows text 508.
            if (playerTroop.currentMorale <= 0)
            {
                if (playerTroop.unit.AblityIds.Contains(20))
                {
                    yield return StartCoroutine(playerTroop.TextAnim(508));
                }
                else
                {
                    playerDead = true;
                    yield return StartCoroutine(playerTroop.DisapearShow());
                    if (!enemyDead)
                    {
                        if (!playerAttack)
                        {
                            if (enemyTroop.unit.AblityIds.Contains(11))
                            {
                                chase = true;
                            }
                        }
                    }
                }
            }
        }
       
        // Same settlement for the AI troop. It runs after the player's, so a player troop routed
        // above gets no kill experience or chase even if the enemy dies.
        yield return StartCoroutine(enemyTroop.AllValueChange(enemyBeginPow, enemyTroop.currentPower, enemyBeginEn, enemyTroop.currentEnergy, enemyBeginMorale, enemyTroop.currentMorale));
        if (enemyDead)
        {
            if (enemyTroop.EffectListContain(TroopEffect.AUTISM))
            {
                enemyTroop.currentPower = 1;
                yield return StartCoroutine(enemyTroop.TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
            }
            else
            {
                playerTroop.killTroops.Add(enemyTroop);
                yield return StartCoroutine(enemyTroop.DeadShow());
                if (!playerDead)
                {
                    playerExp += playerTroop.unit.GetKillExp(enemyTroop);
                    if (playerTroop.unit.AblityIds.Contains(10))
                    {
                        // temp is the player's energy before absorbing the dead enemy's, so
                        // EnergyAnim runs from the old value to the new clamped one.
                        int temp = playerTroop.currentEnergy;
                        playerTroop.currentEnergy = Mathf.Clamp(playerTroop.currentEnergy + enemyTroop.currentEnergy, 0, playerTroop.MaxEnergy);
                        enemyTroop.currentEnergy = 0;
                        yield return StartCoroutine(playerTroop.EnergyAnim(temp, playerTroop.currentEnergy, 498));
                    }
                    if (playerAttack)
                    {
                        if (playerTroop.unit.AblityIds.Contains(11))
                        {
                            chase = true;
                        }
                    }
                }
            }
        }
        else
        {
            if (enemyTroop.currentMorale <= 0)
            {
                if (enemyTroop.unit.AblityIds.Contains(20))
                {
                    yield return StartCoroutine(enemyTroop.TextAnim(508));
                }
                else
                {
                    enemyDead = true;
                    yield return StartCoroutine(enemyTroop.DisapearShow());
                    if (!playerDead)
                    {
                        if (playerAttack)
                        {
                            if (playerTroop.unit.AblityIds.Contains(11))
                            {
                                chase = true;
                            }
                        }
                    }
                }
            }
        }
        // Level-up and the end of the action apply only to survivors. Experience gathered by a
        // troop that died is discarded.
        if (!enemyDead)
        {
            yield return StartCoroutine(enemyTroop.CheckLevelUp(enemyExp));
            // Only the side that opened the fight ends its action here. The defender's action
            // state is left untouched.
            if (!playerAttack)
            {
                // Chase ends the action, shows text 499 and then reactivates the troop, which
                // gives it another action.
                if (chase)
                {
                    enemyTroop.ActionOver();
                    yield return StartCoroutine(enemyTroop.TextAnim(499));
                    enemyTroop.ReActive();
                }
                else
                {
                    enemyTroop.ActionOver();
                }
            }
        }
        // Player side: the same level-up and action handling as the enemy's, gated on playerAttack
        // being true.
        if (!playerDead)
        {
            yield return StartCoroutine(playerTroop.CheckLevelUp(playerExp));
            if (playerAttack)
            {
                if (chase)
                {
                    playerTroop.ActionOver();
                    yield return StartCoroutine(playerTroop.TextAnim(499));
                    playerTroop.ReActive();
                }
                else
                {
                    playerTroop.ActionOver();
                }
            }
        }
    }
    /// <summary>
    /// Plays an exchange in which the target answers. The opener fires one volley; after 0.5 s the
    /// target fires back if it is alive and facing allows; then the opener may fire a quick-shoot
    /// second volley if both troops are alive. weaponNum is the answering troop's slot and is
    /// written to enemyWeaponOrder or playerWeaponOrder depending on who opened. No shield, dodge
    /// or ambush applies, and the settlement afterwards matches DirectHit's.
    /// </summary>
    IEnumerator NormalCounter(int weaponNum)
    {
        int playerBeginEn = playerTroop.currentEnergy;
        int playerBeginPow = playerTroop.currentPower;
        int playerBeginMorale = playerTroop.currentMorale;
        int enemyBeginEn = enemyTroop.currentEnergy;
        int enemyBeginPow = enemyTroop.currentPower;
        int enemyBeginMorale = enemyTroop.currentMorale;

        bool playerDead = false;
        bool enemyDead = false;
        int playerExp = 0;
        int enemyExp = 0;
        Facings facing = playerTroop.GetFacing(enemyTroop);

        // As in DirectHit, situational icons are built only for the target of the opening volley;
        // no list is built for the answer.
        StartCoroutine(uiCtrl.ShowBuff(GetPlayerBuff(false), GetEnemyBuff(false)));
        string playerAssetName;
        int playerFaction = playerTroop.Faction;
        playerAssetName = "Prefabs/Battle/Fight/fightUnit" + playerTroop.unit.Mold;
        GameObject playerUnit = Instantiate(Resources.Load(playerAssetName)) as GameObject;
        playerUnit.transform.SetParent(playerRoot, false);
        IFightUnit playerAct = playerUnit.GetComponent<IFightUnit>();
        playerAct.SetTroop(playerTroop);
        StartCoroutine(playerAct.Move());

        string enemyAssetName;
        int enemyFaction = enemyTroop.Faction;
        enemyAssetName = "Prefabs/Battle/Fight/fightUnit" + enemyTroop.unit.Mold;
        GameObject enemyUnit = Instantiate(Resources.Load(enemyAssetName)) as GameObject;
        enemyUnit.transform.SetParent(enemyRoot, false);
        IFightUnit enemyAct = enemyUnit.GetComponent<IFightUnit>();
        enemyAct.SetTroop(enemyTroop);
        yield return StartCoroutine(enemyAct.Move());

        bool chase = false;
        if (playerAttack)
        {
            // The answering slot must be stored before anything reads enemyWeaponOrder, including
            // the deflection checks below.
            enemyWeaponOrder = weaponNum;
            // Rolling start value for the player's power bar while the enemy's answer lands.
            int tempPlayerBeginPow = playerBeginPow;
            int tempEnemyBeginPow = enemyBeginPow;
            yield return StartCoroutine(playerAct.Attack(playerWeaponOrder));
            playerTroop.currentEnergy -= playerTroop.Weapons[playerWeaponOrder].Energy;
            StartCoroutine(CheckWeaponFault(false));
            bool hit = false;
            bool enemyGhostDodge = false;
            bool enemyBlowBullet = false;
            bool playerGhostDodge = false;
            bool playerBlowBullet = false;
            // Deflection flags for both directions are set up front: enemyGhostDodge and
            // enemyBlowBullet for the player's shots, playerGhostDodge and playerBlowBullet for
            // the enemy's answer. This method has no ambush case, so they depend only on abilities
            // 9 and 13 and damage types 1 and 4.
            if (playerTroop.Weapons[playerWeaponOrder].ability.damageType == 1)
            {
                if (enemyTroop.unit.AblityIds.Contains(9))
                {
                    enemyGhostDodge = true;
                }
            }
            else if (playerTroop.Weapons[playerWeaponOrder].ability.damageType == 4)
            {
                if (enemyTroop.unit.AblityIds.Contains(13))
                {
                    enemyBlowBullet = true;
                }
            }
            if (enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 1)
            {
                if (playerTroop.unit.AblityIds.Contains(9))
                {
                    playerGhostDodge = true;
                }
            }
            else if (enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 4)
            {
                if (playerTroop.unit.AblityIds.Contains(13))
                {
                    playerBlowBullet = true;
                }
            }
            // Opening volley: unshielded, dodge false, and GetDamage with counter false, so the
            // player is the firer.
            for (int i = playerTroop.Weapons[playerWeaponOrder].count - 1; i >= 0; i--)
            {
                int ranInt = UnityEngine.Random.Range(0, 101);
                if (enemyDead || ranInt > playerTroop.CheckHit(enemyTroop, playerTroop.Weapons[playerWeaponOrder], false, false))
                {
                    yield return StartCoroutine(WeaponMiss(false));
                }
                else if ((enemyGhostDodge || enemyBlowBullet) && UnityEngine.Random.Range(0, 100) < 50)
                {
                    if (enemyGhostDodge)
                    {
                        yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(19)));
                    }
                    else
                    {
                        yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(22)));
                    }
                    yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, true));
                }
                else
                {
                    hit = true;
                    int damage = GetDamage(false, null, false);
                    int enemySoilderNumBegin = enemyAct.SoldierNum();
                    enemyTroop.currentPower -= damage;
                    playerExp += playerTroop.unit.GetDamageExp(damage);
                    if (enemyTroop.CheckDead() == 1)
                    {
                        if (enemyTroop.EffectListContain(TroopEffect.AUTISM))
                        {
                            enemyTroop.currentPower = 1;
                            yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(TroopEffect.AUTISM)));
                        }
                        else
                        {
                            enemyDead = true;
                        }
                        yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, enemyDead, false, false));
                        StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                        yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                    }
                    else
                    {
                        if (enemyAct.SoldierNum() < enemySoilderNumBegin)
                        {
                            yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, true, false, false));
                        }
                        else
                        {
                            yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, false));
                        }
                        StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                        yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                        tempEnemyBeginPow = enemyTroop.currentPower;
                        if (playerTroop.Weapons[playerWeaponOrder].Effect != 0)
                        {
                            TroopEffect newEffect = new TroopEffect(playerTroop.Weapons[playerWeaponOrder].Effect, 3);
                            enemyTroop.AddEffect(newEffect);
                            yield return StartCoroutine(uiCtrl.AddBuff(false, newEffect));
                        }
                    }
                }
                yield return new WaitForSeconds(weaponWaitTime);
            }
            if (!enemyDead)
            {
                if (hit)
                {
                    // Morale loss from the opening volley: Back or Side against a target without
                    // ability 18, floored at 0. There is no ambush case here.
                    if (!enemyTroop.unit.AblityIds.Contains(18))
                    {
                        if (facing == Facings.Back)
                        {
                            if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                            {
                                enemyTroop.currentMorale -= Informations.backHitMorale;
                            }
                            if (enemyTroop.currentMorale < 0)
                            {
                                enemyTroop.currentMorale = 0;
                            }
                        }
                        else if (facing == Facings.Side)
                        {
                            if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                            {
                                enemyTroop.currentMorale -= Informations.sideHitMorale;
                            }
                            if (enemyTroop.currentMorale < 0)
                            {
                                enemyTroop.currentMorale = 0;
                            }
                        }
                    }
                    yield return StartCoroutine(CheckHitBuff(false));
                }
                else
                {
                    yield return StartCoroutine(uiCtrl.EnemyDamageShow(0, 0));
                }
            }
            // Half-second gap between the opening volley and the answer.
            yield return new WaitForSeconds(0.5f);

            // A dead target does not answer.
            if (!enemyDead)
            {
                // A defender hit from behind answers only when its unit has ability 18.
                if (facing != Facings.Back || enemyTroop.unit.AblityIds.Contains(18))
                {
                    // The enemy turns toward the player on the map, and its sprite is refreshed
                    // before it fires back.
                    enemyTroop.dir = enemyTroop.point.GetDirection(playerTroop.point);
                    bCtrl.SetTroopSprite(enemyTroop);
                    yield return StartCoroutine(enemyAct.Attack(enemyWeaponOrder));
                    enemyTroop.currentEnergy -= enemyTroop.Weapons[enemyWeaponOrder].Energy;
                    // counter true with playerAttack true makes the enemy the firing troop for
                    // this answer's CheckWeaponFault roll, misses, damage and hit effects.
                    StartCoroutine(CheckWeaponFault(true));
                    // The player's unit returns to standing before the answer's shots land.
                    yield return StartCoroutine(playerAct.Stand());
                    hit = false;
                    for (int i = enemyTroop.Weapons[enemyWeaponOrder].count - 1; i >= 0; i--)
                    {
                        int ranInt = UnityEngine.Random.Range(0, 101);
                        if (playerDead || ranInt > enemyTroop.CheckHit(playerTroop, enemyTroop.Weapons[enemyWeaponOrder], false, false))
                        {
                            yield return StartCoroutine(WeaponMiss(true));
                        }
                        else if ((playerGhostDodge || playerBlowBullet) && UnityEngine.Random.Range(0, 100) < 50)
                        {
                            if (playerGhostDodge)
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(19)));
                            }
                            else
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(22)));
                            }
                            yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, true));
                        }
                        else
                        {
                            hit = true;
                            int damage = GetDamage(true, null, false);
                            int playerSoliderNumBegin = playerAct.SoldierNum();
                            playerTroop.currentPower -= damage;
                            enemyExp += enemyTroop.unit.GetDamageExp(damage);
                            if (playerTroop.CheckDead() == 1)
                            {
                                if (playerTroop.EffectListContain(TroopEffect.AUTISM))
                                {
                                    playerTroop.currentPower = 1;
                                    yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(TroopEffect.AUTISM)));
                                }
                                else
                                {
                                    playerDead = true;
                                }
                                yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, playerDead, false, false));
                                StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                            }
                            else
                            {
                                if (playerAct.SoldierNum() < playerSoliderNumBegin)
                                {
                                    yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, true, false, false));
                                }
                                else
                                {
                                    yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, false));
                                }
                                StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                                tempPlayerBeginPow = playerTroop.currentPower;
                                if (enemyTroop.Weapons[enemyWeaponOrder].Effect != 0)
                                {
                                    TroopEffect newEffect = new TroopEffect(enemyTroop.Weapons[enemyWeaponOrder].Effect, 3);
                                    playerTroop.AddEffect(newEffect);
                                    yield return StartCoroutine(uiCtrl.AddBuff(true, newEffect));
                                }
                            }
                        }
                        yield return new WaitForSeconds(weaponWaitTime);
                    }
                    // The answer causes no morale loss. Only a hit-effect roll or an empty damage
                    // entry follows it.
                    if (!playerDead)
                    {
                        if (hit)
                        {
                            // CheckHitBuff(true) targets the player here. It is started without
                            // waiting, and the pause after it covers the icon.
                            StartCoroutine(CheckHitBuff(true));
                        }
                        else
                        {
                            StartCoroutine(uiCtrl.PlayerDamageShow(0, 0));
                        }
                    }
                    yield return new WaitForSeconds(weaponWaitTime);
                }
            }
            // The player's quick-shoot second volley needs both troops alive and enough energy
            // left after the first volley.
            if (playerTroop.currentEnergy >= playerTroop.Weapons[playerWeaponOrder].Energy && !playerDead && !enemyDead)
            {
                int re = 0;
                if (playerTroop.EffectListContain(TroopEffect.QUICKSHOOT_BEEM) && playerTroop.Weapons[playerWeaponOrder].ability.damageType == 4)
                {
                    re = 1;
                }
                else if (playerTroop.EffectListContain(TroopEffect.QUICKSHOOT_PHY) && playerTroop.Weapons[playerWeaponOrder].ability.damageType == 1)
                {
                    re = 2;
                }
                if (re > 0)
                {
                    yield return StartCoroutine(playerAct.Stand());
                    yield return StartCoroutine(playerAct.Attack(playerWeaponOrder));
                    playerTroop.currentEnergy -= playerTroop.Weapons[playerWeaponOrder].Energy;
                    StartCoroutine(CheckWeaponFault(false));
                    hit = false;
                    for (int i = playerTroop.Weapons[playerWeaponOrder].count - 1; i >= 0; i--)
                    {
                        int ranInt = UnityEngine.Random.Range(0, 101);
                        if (enemyDead || ranInt > playerTroop.CheckHit(enemyTroop, playerTroop.Weapons[playerWeaponOrder], false, false))
                        {
                            yield return StartCoroutine(WeaponMiss(false));
                        }
                        else if ((enemyGhostDodge || enemyBlowBullet) && UnityEngine.Random.Range(0, 100) < 50)
                        {
                            if (enemyGhostDodge)
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(19)));
                            }
                            else
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(22)));
                            }
                            yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, true));
                        }
                        else
                        {
                            hit = true;
                            int damage = GetDamage(false, null, false);
                            int enemySoilderNumBegin = enemyAct.SoldierNum();
                            enemyTroop.currentPower -= damage;
                            playerExp += playerTroop.unit.GetDamageExp(damage);
                            if (enemyTroop.CheckDead() == 1)
                            {
                                if (enemyTroop.EffectListContain(TroopEffect.AUTISM))
                                {
                                    enemyTroop.currentPower = 1;
                                    yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(TroopEffect.AUTISM)));
                                }
                                else
                                {
                                    enemyDead = true;
                                }
                                yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, enemyDead, false, false));
                                StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                            }
                            else
                            {
                                if (enemyAct.SoldierNum() < enemySoilderNumBegin)
                                {
                                    yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, true, false, false));
                                }
                                else
                                {
                                    yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, false));
                                }
                                StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                                tempEnemyBeginPow = enemyTroop.currentPower;
                                if (playerTroop.Weapons[playerWeaponOrder].Effect != 0)
                                {
                                    TroopEffect newEffect = new TroopEffect(playerTroop.Weapons[playerWeaponOrder].Effect, 3);
                                    enemyTroop.AddEffect(newEffect);
                                    yield return StartCoroutine(uiCtrl.AddBuff(false, newEffect));
                                }
                            }
                        }
                        yield return new WaitForSeconds(weaponWaitTime);
                    }

                    if (!enemyDead)
                    {
                        if (hit)
                        {
                            // After this second volley only a Back hit costs the enemy morale.
                            if (!enemyTroop.unit.AblityIds.Contains(18))
                            {
                                if (facing == Facings.Back)
                                {
                                    if (enemyTroop.unit.Faction != 15 || Informations.Instance.GetFaction(enemyTroop.unit.Faction).policyStatus[0].learned != 2)
                                    {
                                        enemyTroop.currentMorale -= Informations.backHitMorale;
                                    }
                                    if (enemyTroop.currentMorale < 0)
                                    {
                                        enemyTroop.currentMorale = 0;
                                    }
                                }
                            }
                            yield return StartCoroutine(CheckHitBuff(false));
                        }
                        else
                        {
                            yield return StartCoroutine(uiCtrl.EnemyDamageShow(0, 0));
                        }
                    }
                }
            }
        }
        else
        {
            // The AI opened: the player answers with slot weaponNum, and facing becomes the
            // enemy's facing against the player, which decides the player's morale loss.
            playerWeaponOrder = weaponNum;
            facing = enemyTroop.GetFacing(playerTroop);
            int tempEnemyBeginPow = enemyBeginPow;
            int tempPlayerBeginPow = playerBeginPow;
            yield return StartCoroutine(enemyAct.Attack(enemyWeaponOrder));
            enemyTroop.currentEnergy -= enemyTroop.Weapons[enemyWeaponOrder].Energy;
            StartCoroutine(CheckWeaponFault(false));
            bool playerBlowBullet = false;
            bool playerGhostDodge = false;
            bool enemyBlowBullet = false;
            bool enemyGhostDodge = false;
            bool hit = false;
            // The flag names swap roles in this branch. playerGhostDodge (ability 9 on the enemy
            // against the player's type 1) and enemyBlowBullet (ability 13 on the enemy against
            // the player's type 4) guard the player's answer. enemyGhostDodge (ability 9 on the
            // player) and hit (ability 13 on the player) guard the AI's shots. playerBlowBullet
            // records connecting shots.
            if (playerTroop.Weapons[playerWeaponOrder].ability.damageType == 1)
            {
                if (enemyTroop.unit.AblityIds.Contains(9))
                {
                    playerGhostDodge = true;
                }
            }
            else if (playerTroop.Weapons[playerWeaponOrder].ability.damageType == 4)
            {
                if (enemyTroop.unit.AblityIds.Contains(13))
                {
                    enemyBlowBullet = true;
                }
            }
            if (enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 1)
            {
                if (playerTroop.unit.AblityIds.Contains(9))
                {
                    enemyGhostDodge = true;
                }
            }
            else if (enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 4)
            {
                if (playerTroop.unit.AblityIds.Contains(13))
                {
                    hit = true;
                }
            }
            // The AI's opening volley at the player: unshielded, dodge false, and GetDamage with
            // counter false, so the enemy is the firer.
            for (int i = enemyTroop.Weapons[enemyWeaponOrder].count - 1; i >= 0; i--)
            {
                int ranInt = UnityEngine.Random.Range(0, 101);
                if (playerDead || ranInt > enemyTroop.CheckHit(playerTroop, enemyTroop.Weapons[enemyWeaponOrder], false, false))
                {
                    // With playerAttack false, WeaponMiss(false) places the miss effect on the
                    // player's side.
                    yield return StartCoroutine(WeaponMiss(false));
                }
                else if ((enemyGhostDodge || hit) && UnityEngine.Random.Range(0, 100) < 50)
                {
                    if (enemyGhostDodge)
                    {
                        yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(19)));
                    }
                    else
                    {
                        yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(22)));
                    }
                    yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, true));
                }
                else
                {
                    playerBlowBullet = true;
                    int damage = GetDamage(false, null, false);
                    int playerSoliderNumBegin = playerAct.SoldierNum();
                    playerTroop.currentPower -= damage;
                    enemyExp += enemyTroop.unit.GetDamageExp(damage);
                    if (playerTroop.CheckDead() == 1)
                    {
                        if (playerTroop.EffectListContain(TroopEffect.AUTISM))
                        {
                            playerTroop.currentPower = 1;
                            yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(TroopEffect.AUTISM)));
                        }
                        else
                        {
                            playerDead = true;
                        }
                        yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, playerDead, false, false));
                        StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                        yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                    }
                    else
                    {
                        if (playerAct.SoldierNum() < playerSoliderNumBegin)
                        {
                            yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, true, false, false));
                        }
                        else
                        {
                            yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, false));
                        }
                        StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                        yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                        tempPlayerBeginPow = playerTroop.currentPower;
                        if (enemyTroop.Weapons[enemyWeaponOrder].Effect != 0)
                        {
                            TroopEffect newEffect = new TroopEffect(enemyTroop.Weapons[enemyWeaponOrder].Effect, 3);
                            playerTroop.AddEffect(newEffect);
                            yield return StartCoroutine(uiCtrl.AddBuff(true, newEffect));
                        }
                    }
                }
                yield return new WaitForSeconds(weaponWaitTime);
            }
            if (!playerDead)
            {
                if (playerBlowBullet)
                {
                    if (!playerTroop.unit.AblityIds.Contains(18))
                    {
                        if (facing == Facings.Back)
                        {
                            if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                            {
                                playerTroop.currentMorale -= Informations.backHitMorale;
                            }
                            if (playerTroop.currentMorale < 0)
                            {
                                playerTroop.currentMorale = 0;
                            }
                        }
                        else if (facing == Facings.Side)
                        {
                            if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                            {
                                playerTroop.currentMorale -= Informations.sideHitMorale;
                            }
                            if (playerTroop.currentMorale < 0)
                            {
                                playerTroop.currentMorale = 0;
                            }
                        }
                    }
                    StartCoroutine(CheckHitBuff(false));
                }
                else
                {
                    StartCoroutine(uiCtrl.PlayerDamageShow(0, 0));
                }
            }
            yield return new WaitForSeconds(weaponWaitTime);
            // The player answers only if still standing and not hit from behind, unless the
            // player's unit has Type 5. The answer check here tests Type 5; it does not look at
            // ability 18.
            if (!playerDead)
            {
                if (enemyTroop.GetFacing(playerTroop) != Facings.Back || playerTroop.unit.Type == 5)
                {
                    // The player's troop turns toward the enemy on the map, and its sprite is
                    // refreshed before it fires back.
                    playerTroop.dir = playerTroop.point.GetDirection(enemyTroop.point);
                    bCtrl.SetTroopSprite(playerTroop);
                    yield return StartCoroutine(playerAct.Attack(playerWeaponOrder));
                    playerTroop.currentEnergy -= playerTroop.Weapons[playerWeaponOrder].Energy;
                    // counter true with playerAttack false makes the player the firing troop for
                    // this answer's CheckWeaponFault roll, misses (placed on the enemy's side),
                    // damage and hit effects.
                    StartCoroutine(CheckWeaponFault(true));
                    yield return StartCoroutine(enemyAct.Stand());
                    // playerBlowBullet is reused to record whether the answer connected.
                    playerBlowBullet = false;
                    for (int i = playerTroop.Weapons[playerWeaponOrder].count - 1; i >= 0; i--)
                    {
                        int ranInt = UnityEngine.Random.Range(0, 101);
                        if (enemyDead || ranInt > playerTroop.CheckHit(enemyTroop, playerTroop.Weapons[playerWeaponOrder], false, false))
                        {
                            yield return StartCoroutine(WeaponMiss(true));
                        }
                        else if ((playerGhostDodge || enemyBlowBullet) && UnityEngine.Random.Range(0, 100) < 50)
                        {
                            if (playerGhostDodge)
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(19)));
                            }
                            else
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(22)));
                            }
                            yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, true));
                        }
                        else
                        {
                            playerBlowBullet = true;
                            int damage = GetDamage(true, null, false);
                            int enemySoilderNumBegin = enemyAct.SoldierNum();
                            enemyTroop.currentPower -= damage;
                            playerExp += playerTroop.unit.GetDamageExp(damage);
                            if (enemyTroop.CheckDead() == 1)
                            {
                                if (enemyTroop.EffectListContain(TroopEffect.AUTISM))
                                {
                                    enemyTroop.currentPower = 1;
                                    yield return StartCoroutine(uiCtrl.AddBuff(false, new TroopEffect(TroopEffect.AUTISM)));
                                }
                                else
                                {
                                    enemyDead = true;
                                }
                                yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, enemyDead, false, false));
                                StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                            }
                            else
                            {
                                if (enemyAct.SoldierNum() < enemySoilderNumBegin)
                                {
                                    yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, true, false, false));
                                }
                                else
                                {
                                    yield return StartCoroutine(enemyAct.EnemyHit(playerTroop, playerTroop.Weapons[playerWeaponOrder].ability, false, false, false));
                                }
                                StartCoroutine(uiCtrl.EnemyDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(false, (float)tempEnemyBeginPow / enemyTroop.MaxPower, (float)enemyTroop.currentPower / enemyTroop.MaxPower));
                                tempEnemyBeginPow = enemyTroop.currentPower;
                                if (playerTroop.Weapons[playerWeaponOrder].Effect != 0)
                                {
                                    TroopEffect newEffect = new TroopEffect(playerTroop.Weapons[playerWeaponOrder].Effect, 3);
                                    enemyTroop.AddEffect(newEffect);
                                    yield return StartCoroutine(uiCtrl.AddBuff(false, newEffect));
                                }
                            }
                        }
                        yield return new WaitForSeconds(weaponWaitTime);
                    }
                    // The answer costs the enemy no morale. A connecting answer only rolls
                    // CheckHitBuff(true), which targets the enemy.
                    if (!enemyDead)
                    {
                        if (playerBlowBullet)
                        {
                            StartCoroutine(CheckHitBuff(true));
                        }
                        else
                        {
                            StartCoroutine(uiCtrl.EnemyDamageShow(0, 0));
                        }
                    }
                    yield return new WaitForSeconds(weaponWaitTime);
                }
            }
            // The enemy's follow-up volley also needs the enemy to have survived the player's
            // counter.
            if (enemyTroop.currentEnergy >= enemyTroop.Weapons[enemyWeaponOrder].Energy && !playerDead && !enemyDead)
            {
                int re = 0;
                if (enemyTroop.EffectListContain(TroopEffect.QUICKSHOOT_BEEM) && enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 4)
                {
                    re = 1;
                }
                else if (enemyTroop.EffectListContain(TroopEffect.QUICKSHOOT_PHY) && enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 1)
                {
                    re = 2;
                }
                if (re > 0)
                {
                    yield return StartCoroutine(enemyAct.Stand());
                    yield return StartCoroutine(enemyAct.Attack(enemyWeaponOrder));
                    enemyTroop.currentEnergy -= enemyTroop.Weapons[enemyWeaponOrder].Energy;
                    StartCoroutine(CheckWeaponFault(false));
                    playerBlowBullet = false;
                    for (int i = enemyTroop.Weapons[enemyWeaponOrder].count - 1; i >= 0; i--)
                    {
                        int ranInt = UnityEngine.Random.Range(0, 101);
                        if (playerDead || ranInt > enemyTroop.CheckHit(playerTroop, enemyTroop.Weapons[enemyWeaponOrder], false, false))
                        {
                            yield return StartCoroutine(WeaponMiss(false));
                        }
                        else if ((enemyGhostDodge || hit) && UnityEngine.Random.Range(0, 100) < 50)
                        {
                            if (enemyGhostDodge)
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(19)));
                            }
                            else
                            {
                                yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(22)));
                            }
                            yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, true));
                        }
                        else
                        {
                            playerBlowBullet = true;
                            int damage = GetDamage(false, null, false);
                            int playerSoliderNumBegin = playerAct.SoldierNum();
                            playerTroop.currentPower -= damage;
                            enemyExp += enemyTroop.unit.GetDamageExp(damage);
                            if (playerTroop.CheckDead() == 1)
                            {
                                if (playerTroop.EffectListContain(TroopEffect.AUTISM))
                                {
                                    playerTroop.currentPower = 1;
                                    yield return StartCoroutine(uiCtrl.AddBuff(true, new TroopEffect(TroopEffect.AUTISM)));
                                }
                                else
                                {
                                    playerDead = true;
                                }
                                yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, playerDead, false, false));
                                StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                            }
                            else
                            {
                                if (playerAct.SoldierNum() < playerSoliderNumBegin)
                                {
                                    yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, true, false, false));
                                }
                                else
                                {
                                    yield return StartCoroutine(playerAct.EnemyHit(enemyTroop, enemyTroop.Weapons[enemyWeaponOrder].ability, false, false, false));
                                }
                                StartCoroutine(uiCtrl.PlayerDamageShow(damage, 0));
                                yield return StartCoroutine(uiCtrl.PowerAnim(true, (float)tempPlayerBeginPow / playerTroop.MaxPower, (float)playerTroop.currentPower / playerTroop.MaxPower));
                                tempPlayerBeginPow = playerTroop.currentPower;
                                if (enemyTroop.Weapons[enemyWeaponOrder].Effect != 0)
                                {
                                    TroopEffect newEffect = new TroopEffect(enemyTroop.Weapons[enemyWeaponOrder].Effect, 3);
                                    playerTroop.AddEffect(newEffect);
                                    yield return StartCoroutine(uiCtrl.AddBuff(true, newEffect));
                                }
                            }
                        }
                        yield return new WaitForSeconds(weaponWaitTime);
                    }
                    // After the AI's second volley only a Back hit costs the player morale.
                    if (!playerDead)
                    {
                        if (playerBlowBullet)
                        {
                            if (!playerTroop.unit.AblityIds.Contains(18))
                            {
                                if (facing == Facings.Back)
                                {
                                    if (playerTroop.unit.Faction != 15 || Informations.Instance.GetFaction(playerTroop.unit.Faction).policyStatus[0].learned != 2)
                                    {
                                        playerTroop.currentMorale -= Informations.backHitMorale;
                                    }
                                    if (playerTroop.currentMorale < 0)
                                    {
                                        playerTroop.currentMorale = 0;
                                    }
                                }
                            }
                            yield return StartCoroutine(CheckHitBuff(false));
                        }
                        else
                        {
                            yield return StartCoroutine(uiCtrl.PlayerDamageShow(0, 0));
                        }
                    }
                }
            }
        }
        // Settlement follows DirectHit's: the panel goes out, values animate, deaths and routs are
        // handled, kill experience and the ability 10 and 11 effects apply, survivors level up,
        // and the opener's action ends.
        yield return new WaitForSeconds(0.1f);
        bCtrl.ClearActionRange();
        yield return StartCoroutine(FightUIOut());
        bCtrl.UIMask.SetActive(false);
        yield return StartCoroutine(playerTroop.AllValueChange(playerBeginPow, playerTroop.currentPower, playerBeginEn, playerTroop.currentEnergy, playerBeginMorale, playerTroop.currentMorale));
        if (playerDead)
        {
            if (playerTroop.EffectListContain(TroopEffect.AUTISM))
            {
                playerTroop.currentPower = 1;
                yield return StartCoroutine(playerTroop.TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
            }
            else
            {
                enemyTroop.killTroops.Add(playerTroop);
                yield return StartCoroutine(playerTroop.DeadShow());
                if (!enemyDead)
                {
                    enemyExp += enemyTroop.unit.GetKillExp(playerTroop);
                    if (enemyTroop.unit.AblityIds.Contains(10))
                    {
                        int temp = playerTroop.currentEnergy;
                        enemyTroop.currentEnergy = Mathf.Clamp(enemyTroop.currentEnergy + playerTroop.currentEnergy, 0, enemyTroop.MaxEnergy);
                        playerTroop.currentEnergy = 0;
                        yield return StartCoroutine(enemyTroop.EnergyAnim(temp, enemyTroop.currentEnergy, 498));
                    }
                    if (!playerAttack)
                    {
                        if (enemyTroop.unit.AblityIds.Contains(11))
                        {
                            chase = true;
                        }
                    }
                }
            }
        }
        else
        {
            if (playerTroop.currentMorale <= 0)
            {
                if (playerTroop.unit.AblityIds.Contains(20))
                {
                    yield return StartCoroutine(playerTroop.TextAnim(508));
                }
                else
                {
                    playerDead = true;
                    yield return StartCoroutine(playerTroop.DisapearShow());
                    if (!enemyDead)
                    {
                        if (!playerAttack)
                        {
                            if (enemyTroop.unit.AblityIds.Contains(11))
                            {
                                chase = true;
                            }
                        }
                    }
                }
            }
        }
        yield return StartCoroutine(enemyTroop.AllValueChange(enemyBeginPow, enemyTroop.currentPower, enemyBeginEn, enemyTroop.currentEnergy, enemyBeginMorale, enemyTroop.currentMorale));
        if (enemyDead)
        {
            if (enemyTroop.EffectListContain(TroopEffect.AUTISM))
            {
                enemyTroop.currentPower = 1;
                yield return StartCoroutine(enemyTroop.TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
            }
            playerTroop.killTroops.Add(enemyTroop);
            yield return StartCoroutine(enemyTroop.DeadShow());
            if (!playerDead)
            {
                // Kill experience and energy absorption for a surviving player, as in DirectHit.
                playerExp += playerTroop.unit.GetKillExp(enemyTroop);
                if (playerTroop.unit.AblityIds.Contains(10))
                {
                    int temp = playerTroop.currentEnergy;
                    playerTroop.currentEnergy = Mathf.Clamp(playerTroop.currentEnergy + enemyTroop.currentEnergy, 0, playerTroop.MaxEnergy);
                    enemyTroop.currentEnergy = 0;
                    yield return StartCoroutine(playerTroop.EnergyAnim(temp, playerTroop.currentEnergy, 498));
                }
                if (playerAttack)
                {
                    if (playerTroop.unit.AblityIds.Contains(11))
                    {
                        chase = true;
                    }
                }
            }
        }
        else
        {
            if (enemyTroop.currentMorale <= 0)
            {
                if (enemyTroop.unit.AblityIds.Contains(20))
                {
                    yield return StartCoroutine(enemyTroop.TextAnim(508));
                }
                else
                {
                    enemyDead = true;
                    yield return StartCoroutine(enemyTroop.DisapearShow());
                    if (!playerDead)
                    {
                        if (playerAttack)
                        {
                            if (playerTroop.unit.AblityIds.Contains(11))
                            {
                                chase = true;
                            }
                        }
                    }
                }
            }
        }
        // Only survivors level up, and only the side that opened the fight ends its action.
        if (!enemyDead)
        {
            yield return StartCoroutine(enemyTroop.CheckLevelUp(enemyExp));
            if (!playerAttack)
            {
                if (chase)
                {
                    enemyTroop.ActionOver();
                    yield return StartCoroutine(enemyTroop.TextAnim(499));
                    enemyTroop.ReActive();
                }
                else
                {
                    enemyTroop.ActionOver();
                }
            }
        }
        if (!playerDead)
        {
            yield return StartCoroutine(playerTroop.CheckLevelUp(playerExp));
            if (playerAttack)
            {
                if (chase)
                {
                    playerTroop.ActionOver();
                    yield return StartCoroutine(playerTroop.TextAnim(499));
                    playerTroop.ReActive();
                }
                else
                {
                    playerTroop.ActionOver();
                }
            }
        }
    }

    /// <summary>
    /// Lists the icons shown for the player's troop. Situational icons are added only while the
    /// player is being fired at, that is when playerAttack and counter are both true or both false.
    /// In that case a reef tile adds 17. An enemy with DIVING then adds 30; otherwise a Back or
    /// Side attack adds 25 for a unit with ability 18, or else 29 for Back and 28 for Side. A
    /// frontal attack adds nothing. The troop's showInFight effects always follow.
    /// </summary>
    List<TroopEffect> GetPlayerBuff(bool counter)
    {
        List<TroopEffect> list = new List<TroopEffect>();
        if (!playerAttack && !counter || playerAttack && counter)
        {
            Weapon shortWeapon = enemyTroop.Weapons[enemyWeaponOrder];
            if (bCtrl.GetTile(playerTroop.point).isReef)
            {
                list.Add(new TroopEffect(17));
                Weapon longWeapon = playerTroop.Weapons[playerWeaponOrder];
            }
            if (enemyTroop.EffectListContain(TroopEffect.DIVING))
            {
                list.Add(new TroopEffect(30));
            }
            else
            {
                if (enemyTroop.GetFacing(playerTroop) == Facings.Back)
                {
                    if (playerTroop.unit.AblityIds.Contains(18))
                    {
                        list.Add(new TroopEffect(25));
                    }
                    else
                    {
                        list.Add(new TroopEffect(29));
                    }
                }
                else if (enemyTroop.GetFacing(playerTroop) == Facings.Side)
                {
                    if (playerTroop.unit.AblityIds.Contains(18))
                    {
                        list.Add(new TroopEffect(25));
                    }
                    else
                    {
                        list.Add(new TroopEffect(28));
                    }
                }
            }
        }
        // Troop effects come after the situational icons, in effectList order.
        foreach (TroopEffect effect in playerTroop.effectList)
        {
            if (effect.effect.showInFight)
                list.Add(effect);
        }

        return list;
    }

    /// <summary>
    /// Situational icons for the enemy appear while the player is firing. They depend on the
    /// enemy's tile, the player's DIVING and the player's facing against the enemy, and the enemy's
    /// showInFight effects follow.
    /// </summary>
    List<TroopEffect> GetEnemyBuff(bool counter)
    {
        List<TroopEffect> list = new List<TroopEffect>();
        // This mirrors GetPlayerBuff for the enemy.
        if (playerAttack && !counter || !playerAttack && counter)
        {
            Weapon longWeapon = playerTroop.Weapons[playerWeaponOrder];
            if (bCtrl.GetTile(enemyTroop.point).isReef)
            {
                list.Add(new TroopEffect(17));
            }
            if (playerTroop.EffectListContain(TroopEffect.DIVING))
            {
                list.Add(new TroopEffect(30));
            }
            else
            {
                if (playerTroop.GetFacing(enemyTroop) == Facings.Back)
                {
                    if (enemyTroop.unit.AblityIds.Contains(18))
                    {
                        list.Add(new TroopEffect(25));
                    }
                    else
                    {
                        list.Add(new TroopEffect(29));
                    }
                }
                else if (playerTroop.GetFacing(enemyTroop) == Facings.Side)
                {
                    if (enemyTroop.unit.AblityIds.Contains(18))
                    {
                        list.Add(new TroopEffect(25));
                    }
                    else
                    {
                        list.Add(new TroopEffect(28));
                    }
                }
            }
        }
        foreach (TroopEffect effect in enemyTroop.effectList)
        {
            if (effect.effect.showInFight)
                list.Add(effect);
        }
        return list;
    }

    /// <summary>
    /// Damage of one shot from the troop currently firing to the other. The firer's Troop.GetDamage
    /// computes the raw value from the firer's current weapon slot, the optional shield, counter
    /// and ambush, and the result is then capped twice.
    /// </summary>
    int GetDamage(bool counter, UnitWeapon shield, bool ambush)
    {
        Troop rooter;
        Weapon damage;
        Troop hitter;
        // The player fires when exactly one of playerAttack and counter is true. For example, an
        // AI opener (false) answered by the player (counter true) makes the player the firer.
        if (playerAttack && !counter || !playerAttack && counter)
        {
            rooter = enemyTroop;
            damage = playerTroop.Weapons[playerWeaponOrder];
            hitter = playerTroop;
        }
        else
        {
            rooter = playerTroop;
            damage = enemyTroop.Weapons[enemyWeaponOrder];
            hitter = enemyTroop;
        }
        int result = hitter.GetDamage(rooter, damage, shield, counter, ambush, -1);
        // A target whose unit has Team set takes at most about a third of its MaxPower per shot.
        // For MaxPower 300, (int)(300 × 0.334) = 100, so a 150-point shot is cut to 100.
        if (rooter.unit.Team && result > (int)(rooter.MaxPower * 0.334f))
        {
            result = (int)(rooter.MaxPower * 0.334f);
        }
        // No shot takes more than the power left: 100 against 60 remaining becomes 60, so the
        // callers' subtraction stops at 0.
        if (result > rooter.currentPower)
        {
            result = rooter.currentPower;
        }
        return result;
    }

    /// <summary>
    /// Roll made after a troop fires. A firer without Organism has a 3% chance (Random.Range(0,
    /// 100) below 3) of gaining effect 6 if it fired slot 0, or effect 7 if it fired slot 1.
    /// PlayerAttackAI reads those effects to keep that slot from countering. counter picks the
    /// firer as in GetDamage, and the icon goes to the firer's side.
    /// </summary>
    IEnumerator CheckWeaponFault(bool counter)
    {
        List<TroopEffect> showList = new List<TroopEffect>();
        Troop hitter;
        int weaponOrder;
        if (playerAttack && !counter || !playerAttack && counter)
        {
            weaponOrder = playerWeaponOrder;
            hitter = playerTroop;
        }
        else
        {
            weaponOrder = enemyWeaponOrder;
            hitter = enemyTroop;
        }
        // Units with Organism set never receive effect 6 or 7 from this roll.
        if (!hitter.unit.Organism)
        {
            int rannum = UnityEngine.Random.Range(0, 100);
            if (rannum < 3)
            {
                if (weaponOrder == 0)
                {
                    TroopEffect newEffect = new TroopEffect(6, 3);
                    hitter.AddEffect(newEffect);
                    showList.Add(newEffect);
                }
                else if (weaponOrder == 1)
                {
                    TroopEffect newEffect = new TroopEffect(7, 3);
                    hitter.AddEffect(newEffect);
                    showList.Add(newEffect);
                }
            }
            // At most one effect is collected, so the loop shows zero or one icon. It is waited
            // for inside this coroutine, although every caller starts it without waiting.
            if (showList.Count > 0)
            {
                for (int i = showList.Count - 1; i >= 0; i--)
                {
                    if (playerAttack && !counter || !playerAttack && counter)
                    {
                        yield return StartCoroutine(uiCtrl.AddBuff(true, showList[i]));
                    }
                    else
                    {
                        yield return StartCoroutine(uiCtrl.AddBuff(false, showList[i]));
                    }
                }
            }
        }

    }

    /// <summary>
    /// Rolls for the shield holder's disabling effect after a volley reached its shield: shield 21
    /// gains BARRIER with a 10% chance, and shields 22 and 23 gain BEEM_FIELD or MAGNETIC_FIELD
    /// with 15%, each with a second argument of 3. These are the effects PlayerAttackAI checks
    /// before letting that shield engage. The holder is the troop being fired at, and its side gets
    /// the icon.
    /// </summary>
    IEnumerator CheckFieldFault(bool counter)
    {
        List<TroopEffect> showList = new List<TroopEffect>();
        Troop rooter;
        if (playerAttack && !counter || !playerAttack && counter)
        {
            rooter = enemyTroop;
        }
        else
        {
            rooter = playerTroop;
        }
        if (rooter.Shield != null && rooter.Shield.id == 21)
        {
            int rannum = UnityEngine.Random.Range(0, 100);
            if (rannum < 10)
            {
                TroopEffect newEffect = new TroopEffect(TroopEffect.BARRIER, 3);
                rooter.AddEffect(newEffect);
                showList.Add(newEffect);
            }
        }
        else if (rooter.Shield != null && rooter.Shield.id == 22)
        {
            // A faction-1 shield-22 holder whose faction has policyStatus[27].learned equal to 2
            // skips the roll; any other holder rolls.
            if (rooter.Faction != 1 || Informations.Instance.GetFaction(rooter.Faction).policyStatus[27].learned != 2)
            {
                int rannum = UnityEngine.Random.Range(0, 100);
                if (rannum < 15)
                {
                    TroopEffect newEffect = new TroopEffect(TroopEffect.BEEM_FIELD, 3);
                    rooter.AddEffect(newEffect);
                    showList.Add(newEffect);
                }
            }
        }
        else if (rooter.Shield != null && rooter.Shield.id == 23)
        {
            int rannum = UnityEngine.Random.Range(0, 100);
            if (rannum < 15)
            {
                TroopEffect newEffect = new TroopEffect(TroopEffect.MAGNETIC_FIELD, 3);
                rooter.AddEffect(newEffect);
                showList.Add(newEffect);
            }
        }
        if (showList.Count > 0)
        {
            for (int i = showList.Count - 1; i >= 0; i--)
            {
                if (playerAttack && !counter || !playerAttack && counter)
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(false, showList[i]));
                }
                else
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(true, showList[i]));
                }
            }
        }
    }

    /// <summary>
    /// Rolls the effects that follow a connecting volley onto the troop just hit. If the firer has
    /// FIRE and fired a damage type 1 weapon, the target gets Corrosion without a roll. Then one
    /// random effect is tried: an Organism target has a 3% chance of effect 12; any other target
    /// first rolls 3% for effect 4 unless its Type is 5, and otherwise rolls 3% for NuclearHit.
    /// </summary>
    IEnumerator CheckHitBuff(bool counter)
    {
        List<TroopEffect> showList = new List<TroopEffect>();
        Troop rooter;
        if (playerAttack && !counter || !playerAttack && counter)
        {
            rooter = enemyTroop;
            if (playerTroop.EffectListContain(TroopEffect.FIRE) && playerTroop.Weapons[playerWeaponOrder].ability.damageType == 1)
            {
                TroopEffect newEffect = new TroopEffect(TroopEffectType.Corrosion, 3);
                rooter.AddEffect(newEffect);
                showList.Add(newEffect);
            }
        }
        else
        {
            rooter = playerTroop;
            if (enemyTroop.EffectListContain(TroopEffect.FIRE) && enemyTroop.Weapons[enemyWeaponOrder].ability.damageType == 1)
            {
                TroopEffect newEffect = new TroopEffect(TroopEffectType.Corrosion, 3);
                rooter.AddEffect(newEffect);
                showList.Add(newEffect);
            }
        }

        if (rooter.unit.Organism)
        {
            int rannum = UnityEngine.Random.Range(0, 100);
            if (rannum < 3)
            {
                TroopEffect newEffect = new TroopEffect(12, 3);
                rooter.AddEffect(newEffect);
                showList.Add(newEffect);
            }
        }
        else if (rooter.unit.Type != 5 && UnityEngine.Random.Range(0, 100) < 3)
        {
            TroopEffect newEffect = new TroopEffect(4, 3);
            rooter.AddEffect(newEffect);
            showList.Add(newEffect);
        }
        else if (UnityEngine.Random.Range(0, 100) < 3)
        {
            // So a non-Organism Type 2 target gets effect 4 with 3% and NuclearHit with 0.97 ×
            // 0.03 ≈ 2.9%, a Type 5 target gets only the NuclearHit roll, and an Organism target
            // never gets NuclearHit.
            TroopEffect newEffect = new TroopEffect(TroopEffectType.NuclearHit, 3);
            rooter.AddEffect(newEffect);
            showList.Add(newEffect);
        }


        // Up to two icons (Corrosion and one rolled effect) are shown on the target's side, last
        // collected first.
        if (showList.Count > 0)
        {
            for (int i = showList.Count - 1; i >= 0; i--)
            {
                if (playerAttack && !counter || !playerAttack && counter)
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(false, showList[i]));
                }
                else
                {
                    yield return StartCoroutine(uiCtrl.AddBuff(true, showList[i]));
                }
            }
        }
    }

    /// <summary>
    /// Plays the visual for one missed shot at a random point on the target's side, choosing the
    /// effect by the firing weapon's ability id. counter picks the firer and target as in
    /// GetDamage. Ability ids without a case play nothing and return at once, so their misses take
    /// only weaponWaitTime.
    /// </summary>
    IEnumerator WeaponMiss(bool counter)
    {
        List<Transform> attackPoints;
        Weapon damage;
        Troop rooter;
        Troop hitter;
        if (playerAttack && !counter || !playerAttack && counter)
        {
            attackPoints = enemyRandomPoints;
            damage = playerTroop.Weapons[playerWeaponOrder];
            rooter = enemyTroop;
            hitter = playerTroop;
        }
        else
        {
            attackPoints = playerRandomPoints;
            damage = enemyTroop.Weapons[enemyWeaponOrder];
            rooter = playerTroop;
            hitter = enemyTroop;
        }
        // Random.Range(0, Count) with ints excludes Count, so any point in the list can be picked.
        Transform leftTransform = attackPoints[UnityEngine.Random.Range(0, attackPoints.Count)];
        int hitterFaction = hitter.Faction;
        // Factions above 16 are passed to SwapColor below as faction 0.
        if (hitterFaction > 16)
        {
            hitterFaction = 0;
        }
        // Each case waits as long as its effect lives: 1 s for beams, shells, missiles and waves,
        // 1.5 s for close soldiers, and 1.2 s for fighter units.
        switch (damage.ability.id)
        {
            case 1:
                {
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                    effect.transform.SetParent(leftTransform, false);
                    // Targets whose unit has Type 1 get a larger effect; the beam is stretched to
                    // double height.
                    if (rooter.unit.Type == 1)
                    {
                        effect.transform.localScale = new Vector3(1f, 2f, 1f);
                    }
                    else
                    {
                        effect.transform.localScale = new Vector3(1f, 1f, 1f);
                    }

                    effect.GetComponent<Animator>().Play("hit");
                    // SelfDestroy removes the effect after 1 s, matching the wait below.
                    StartCoroutine(SelfDestroy(effect, 1f));
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(1f);
                    break;
                }
            case 6:
                {
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                    effect.transform.SetParent(leftTransform, false);
                    if (rooter.unit.Type == 1)
                    {
                        // A negative x scale mirrors the shell. Type 1 targets get it at twice the
                        // size.
                        effect.transform.localScale = new Vector3(-2f, 2f, 1f);
                    }
                    else
                    {
                        effect.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    // Start and end positions are divided by the point's own x scale so that the
                    // flight covers the same distance in the parent's space. With a scale of 2 the
                    // shell moves from -10 to 3.5 local units over 1 s.
                    effect.transform.localPosition = new Vector3(-20f / leftTransform.transform.localScale.x, 0, 0);
                    effect.transform.MoveToLocal(new Vector3(7f / leftTransform.transform.localScale.x, 0, 0), 1f, EasingEquations.Linear);
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    StartCoroutine(SelfDestroy(effect, 1f));
                    yield return new WaitForSeconds(1f);
                    break;
                }
            case 7:
                {
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                    effect.transform.SetParent(leftTransform, false);
                    if (rooter.unit.Type == 1)
                    {
                        effect.transform.localScale = new Vector3(-2f, 2f, 1f);
                    }
                    else
                    {
                        effect.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    effect.transform.localPosition = new Vector3(-20f / leftTransform.transform.localScale.x, 0, 0);
                    effect.GetComponent<Animator>().Play("fly");
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    effect.transform.MoveToLocal(new Vector3(7f / leftTransform.transform.localScale.x, 0, 0), 1f, EasingEquations.Linear);
                    StartCoroutine(SelfDestroy(effect, 1f));
                    yield return new WaitForSeconds(1f);
                    break;
                }
            case 8:
                {
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                    effect.transform.SetParent(leftTransform, false);
                    if (rooter.unit.Type == 1)
                    {
                        effect.transform.localScale = new Vector3(-2f, 2f, 1f);
                    }
                    else
                    {
                        effect.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    effect.transform.localPosition = new Vector3(-20f / leftTransform.transform.localScale.x, 0, 0);
                    effect.transform.MoveToLocal(new Vector3(7f / leftTransform.transform.localScale.x, 0, 0), 1f, EasingEquations.Linear);
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    StartCoroutine(SelfDestroy(effect, 1f));
                    yield return new WaitForSeconds(1f);
                    break;
                }
            case 9:
                {
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                    effect.transform.SetParent(leftTransform, false);
                    if (rooter.unit.Type == 1)
                    {
                        effect.transform.localScale = new Vector3(-2f, 2f, 1f);
                    }
                    else
                    {
                        effect.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    effect.transform.localPosition = new Vector3(-20f / leftTransform.transform.localScale.x, 0, 0);
                    effect.transform.MoveToLocal(new Vector3(7f / leftTransform.transform.localScale.x, 0, 0), 1f, EasingEquations.Linear);
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    StartCoroutine(SelfDestroy(effect, 1f));
                    yield return new WaitForSeconds(1f);
                    break;
                }
            case 10:
                {
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                    effect.transform.SetParent(leftTransform, false);
                    if (rooter.unit.Type == 1)
                    {
                        effect.transform.localScale = new Vector3(1f, 2f, 1f);
                    }
                    else
                    {
                        effect.transform.localScale = new Vector3(1f, 1f, 1f);
                    }

                    effect.GetComponent<Animator>().Play("hit");
                    StartCoroutine(SelfDestroy(effect, 1f));
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(1f);
                    break;
                }
            // Abilities 11 to 17 send the close-soldier prefab matching the firer's Mold, coloured
            // by its faction, moving from -20 to 7 scaled units over 1.5 s.
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
                {
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + hitter.unit.Mold)) as GameObject;
                    effect.transform.SetParent(leftTransform, false);
                    if (rooter.unit.Type == 1)
                    {
                        effect.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    else
                    {
                        effect.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    }
                    // The prefab must carry SwapColor, and its first child must have an Animator,
                    // because both are used directly.
                    SwapColor swap = effect.GetComponent<SwapColor>();
                    swap.Show(hitterFaction);
                    effect.transform.localPosition = new Vector3(-20f / leftTransform.transform.localScale.x, 0, 0);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(7f / leftTransform.transform.localScale.x, 0, 0), 1.5f, EasingEquations.Linear);
                    StartCoroutine(SelfDestroy(effect, 1.5f));
                    yield return new WaitForSeconds(1.5f);
                    break;
                }
            // Abilities 19 and 20 send a copy of the firer's own fight unit past the point. The
            // copy needs IFightUnit and a lastFire object under its first child. It is destroyed
            // at 1.2 s, before its 1.5 s move finishes, and the wait matches that destruction.
            case 19:
            case 20:
                {
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + hitter.unit.Mold)) as GameObject;
                    effect.transform.SetParent(leftTransform, false);
                    if (rooter.unit.Type == 1)
                    {
                        effect.transform.localScale = new Vector3(-4f, 4f, 1f);
                    }
                    else
                    {
                        effect.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    effect.GetComponent<IFightUnit>().SetTroop(hitter);
                    effect.transform.localPosition = new Vector3(-20f / leftTransform.transform.localScale.x, 0, 0);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    foreach (Animator animator in effect.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    {
                        animator.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(10f / leftTransform.transform.localScale.x, 0, 0), 1.5f, EasingEquations.Linear);
                    StartCoroutine(SelfDestroy(effect, 1.2f));
                    yield return new WaitForSeconds(1.2f);
                    break;
                }
        }
    }

    /// <summary>
    /// Waits destroyTime seconds and then destroys go; WeaponMiss uses it to remove its effects.
    /// Although it is static, it still has to be started through a MonoBehaviour's StartCoroutine
    /// to run.
    /// </summary>
    public static IEnumerator SelfDestroy(GameObject go, float destroyTime)
    {
        yield return new WaitForSeconds(destroyTime);
        Destroy(go);
    }
}
