/*
 * Plays the battle animations for one fighting unit: its entry onto the field, its two attack
 * styles and the effects of being struck by each kind of enemy weapon. A caller drives it through
 * coroutines: Move or Stand places the unit, Attack fires or charges off, EnemyHit shows an
 * incoming blow, and SetTroop tints the body by faction. A charge from Attack(1) leaves the unit
 * off at leavePoint and sets isLeave, which Stand reads to bring the unit back in from beginPoint
 * instead of placing it directly. Effects are loaded from Resources, parented under an anchor
 * transform and mostly removed through FightController.SelfDestroy or Destroy. When EnemyHit is
 * told the unit died, it ends by hiding the whole object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts as a single figure through SoldierNum. Every method that plays an animation depends on
/// commonAnim having the state names move, assault, shoot, shield, hit and dead.
/// </summary>
public class FightUnit97 : MonoBehaviour, IFightUnit {
    /// <summary>
    /// Anchor for the launch effect that Attack(0) spawns.
    /// </summary>
    public Transform weapon1Point;
    public Transform weapon2Point;
    /// <summary>
    /// EnemyHit picks one of these at random for each hit that is not shielded, so the array must
    /// hold at least one entry, or the index into it throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Replaces the random hit point whenever EnemyHit is called with shield set, so shielded blows
    /// always land in the same spot.
    /// </summary>
    public Transform shieldPoint;
    public Animator commonAnim;
    /// <summary>
    /// Stored by SetTroop. In the code shown it is only read there, to pick the body colour.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Local start of every entry. It lies 6 units to the right of standPoint, so Move and the
    /// re-entry in Stand both slide the unit leftward onto its spot.
    /// </summary>
    private Vector3 beginPoint = new Vector3(6, 0, 0);
    private Vector3 standPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// Target of the charge in Attack(1), 10 units to the left of standPoint. The unit stays there
    /// until Stand or Move brings it back.
    /// </summary>
    private Vector3 leavePoint = new Vector3(-10, 0, 0);
    /// <summary>
    /// Set to true only by Attack(1) and cleared by Move and by Stand's re-entry. It tells Stand
    /// whether the unit is currently off at leavePoint.
    /// </summary>
    bool isLeave;
    /// <summary>
    /// Sprite whose SwapColor component SetTroop tints with the troop's faction.
    /// </summary>
    public SpriteRenderer body;
    // Use this for initialization
    private void Awake() {
        // Enabling the animator and starting the move loop here means the unit is already animated
        // before any coroutine is run on it.
        commonAnim.enabled = true;
        commonAnim.Play("move");
    }
    /// <summary>
    /// Snaps to beginPoint, then tweens to standPoint over 1 s. The 1 s wait matches the tween, so
    /// a caller that yields on this coroutine resumes only when the unit has arrived.
    /// </summary>
    public IEnumerator Move() {
        commonAnim.Play("move");
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        isLeave = false;
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// If the last attack was a charge, the unit re-enters from beginPoint in 0.5 s, half the time
    /// Move takes. Otherwise it is set straight to standPoint with no wait.
    /// </summary>
    public IEnumerator Stand() {
        if (isLeave) {
            commonAnim.Play("assault");
            transform.localPosition = beginPoint;
            transform.MoveToLocal(standPoint, 0.5f, EasingEquations.Linear);
            isLeave = false;
            yield return new WaitForSeconds(0.5f);
        }
        else {
            commonAnim.Play("move");
            transform.localPosition = standPoint;
        }
        // Both branches finish with a one-frame yield, so even the instant case gives the caller a
        // frame before it continues.
        yield return 0;
    }

    /// <summary>
    /// weaponOrder 0 fires a ranged shot on the spot and 1 charges off to the left. Any other value
    /// plays nothing and returns at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder) {
        if (weaponOrder == 0) {
            commonAnim.Play("shoot");
            // The launch effect appears 0.2 s into the shoot animation rather than with its first
            // frame.
            yield return new WaitForSeconds(0.2f);
            GameObject go = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveLaunch")) as GameObject;
            // Passing false keeps the prefab's local offsets, so the effect sits relative to
            // weapon1Point instead of where it was spawned.
            go.transform.SetParent(weapon1Point, false);
            go.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            go.GetComponent<Animator>().Play("launch");
            SoundController.Instance.PlaySound("Effect/Fight/wave");
            // The effect's 1 s lifetime matches the wait that follows. The whole shot therefore
            // takes 1.2 s before the unit returns to move.
            StartCoroutine(FightController.SelfDestroy(go, 1));
            yield return new WaitForSeconds(1);
            commonAnim.Play("move");
        }
        else if (weaponOrder == 1) {
            commonAnim.Play("assault");
            // The unit is not returned here. Because isLeave is set, the next Stand call sees it
            // and runs the re-entry from beginPoint.
            transform.MoveToLocal(leavePoint, 0.8f, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            isLeave = true;
            yield return new WaitForSeconds(0.8f);
        }
    }

    /// <summary>
    /// Picks an anchor, then switches on enemyWeapon.id to one of four families of effect. Ids 1
    /// and 10 spawn an effect straight at the anchor. Ids 6 to 9 fly a projectile in from x = -10.
    /// Ids 11 to 17 run a melee soldier in from -7. Ids 19 and 20 drive a ship in from -20. Each
    /// case ends with the shield or hit reaction. An id not listed skips to the death check with no
    /// hit effect. For example, case 1 without a shield yields 0.1 s plus 0.3 s, about 0.4 s in
    /// total.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge) {
        // The integer overload of Random.Range excludes its upper bound. With three hit points it
        // returns 0, 1 or 2.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        if (shield) {
            hitPoint = shieldPoint;
        }
        // Faction values above 16 are replaced by 0 before they reach SwapColor.Show. For example,
        // 17 becomes 0, while 16 is kept.
        int faction = enemy.Faction;
        if (faction > 16) {
            faction = 0;
        }
        // Resets the unit to its idle loop so a hit or shield pose from an earlier call does not
        // carry into this one.
        commonAnim.Play("move");
        switch (enemyWeapon.id) {
            case 1:
                GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 0.75f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Started without yielding, so the small explosion plays alongside the steps below
                // instead of delaying them.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // The beam effect is given 1 s to live, but this method does not wait for that.
                // The reaction below overlaps the effect's fade.
                StartCoroutine(FightController.SelfDestroy(spear, 1f));

                // A shielded hit holds its pose for 0.5 s and an unshielded one for 0.3 s. Every
                // case below uses the same pair of timings.
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("move");
                break;
            // Cases 6, 8 and 9 differ only in the prefab they load. The shell travels 0.5 s and is
            // destroyed at the moment of impact.
            case 6: {
                    GameObject go = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    go.transform.SetParent(hitPoint, false);
                    // The negative x scale mirrors the prefab horizontally. It then travels
                    // rightward from x = -10 toward the anchor.
                    go.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    // The landing point falls just left of the anchor. For example, x = -1.1 and y
                    // = 0.05 give a start of (-10, 0.05), so the path stays level at one height.
                    float canoon_x = UnityEngine.Random.Range(-1.2f, -1.0f);
                    float canoon_y = UnityEngine.Random.Range(-0.1f, 0.1f);
                    go.transform.localPosition = new Vector3(-10, canoon_y, 0);
                    go.transform.MoveToLocal(new Vector3(canoon_x, canoon_y, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    // The shell is removed immediately on arrival, right after the impact
                    // explosion starts, rather than being left to fade.
                    Destroy(go);
                    if (shield) {
                        commonAnim.Play("shield");
                        yield return new WaitForSeconds(0.5f);
                    }
                    else {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("move");
                    break;
                }
            case 7: {
                    GameObject go = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    go.transform.SetParent(hitPoint, false);
                    go.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    // The missile lands nearer the anchor than the shells, between -0.6 and -0.4,
                    // and plays its own fly animation on the way.
                    float canoon_x = UnityEngine.Random.Range(-0.6f, -0.4f);
                    float canoon_y = UnityEngine.Random.Range(-0.1f, 0.1f);
                    go.transform.localPosition = new Vector3(-10, canoon_y, 0);
                    go.GetComponent<Animator>().Play("fly");
                    go.transform.MoveToLocal(new Vector3(canoon_x, canoon_y, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(go);
                    if (shield) {
                        commonAnim.Play("shield");
                        yield return new WaitForSeconds(0.5f);
                    }
                    else {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("move");
                    break;
                }
            case 8: {
                    GameObject go = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    go.transform.SetParent(hitPoint, false);
                    go.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    float canoon_x = UnityEngine.Random.Range(-1.2f, -1.0f);
                    float canoon_y = UnityEngine.Random.Range(-0.1f, 0.1f);
                    go.transform.localPosition = new Vector3(-10, canoon_y, 0);
                    go.transform.MoveToLocal(new Vector3(canoon_x, canoon_y, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(go);
                    if (shield) {
                        commonAnim.Play("shield");
                        yield return new WaitForSeconds(0.5f);
                    }
                    else {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("move");
                    break;
                }
            case 9: {
                    GameObject go = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    go.transform.SetParent(hitPoint, false);
                    go.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    float canoon_x = UnityEngine.Random.Range(-1.2f, -1.0f);
                    float canoon_y = UnityEngine.Random.Range(-0.1f, 0.1f);
                    go.transform.localPosition = new Vector3(-10, canoon_y, 0);
                    go.transform.MoveToLocal(new Vector3(canoon_x, canoon_y, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(go);
                    if (shield) {
                        commonAnim.Play("shield");
                        yield return new WaitForSeconds(0.5f);
                    }
                    else {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("move");
                    break;
                }
            // Same sequence as case 1, using the wave prefab and sound.
            case 10:
                GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1f, 0.75f, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));

                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("move");
                break;
            // Melee case. The soldier prefab path is built from the attacker's Mold, so a Mold of
            // 5 loads ".../CloseSoldiers/unit5". A prefab must exist for every Mold that reaches
            // these cases.
            case 11:
                string path11 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = Instantiate(Resources.Load(path11)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the soldier so it runs rightward toward the unit.
                // It is flipped back at the retreat, so it runs away facing left.
                bladeSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                // Tints the attacker with the clamped faction computed above.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                float bl11x = UnityEngine.Random.Range(-0.5f, -0.3f);
                float bl11y = 0f;
                bladeSoldier.transform.localPosition = new Vector3(-7, bl11y, -0.01f);
                // The soldier's Animator is expected on its first child rather than on the root.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bl11x, bl11y, -0.01f), 0.8f, EasingEquations.Linear);
                // The timeline for this case is: 0.8 s run in, 0.4 s swing, then the explosion,
                // the 0.3 or 0.5 s reaction and 0.1 s more. That is 1.6 s unshielded before the
                // retreat starts.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // When the blow is fatal, the hit or shield pose is kept so the death branch below
                // can switch straight to dead.
                if (!dead) {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                bladeSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat returns to the spawn x of -7 over 0.8 s. EnemyHit does not wait for
                // it, so the death branch can overlap the soldier running off.
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, bl11y, -0.01f), 0.8f, EasingEquations.Linear);
                // The lifetime equals the retreat duration, so the soldier disappears as it
                // reaches -7.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Cases 12 to 16 repeat case 11. They differ in the stopping range, in the swing wait
            // of 0.3 or 0.4 s, and in using the plain blade sound instead of the big one.
            case 12:
                string path12 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = Instantiate(Resources.Load(path12)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                // Stopping point for this soldier. Each melee case uses its own range, from
                // -0.5..-0.3 for the shortest up to -1..-0.7 in case 15.
                float bl12x = UnityEngine.Random.Range(-0.6f, -0.45f);
                float bl12y = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7, bl12y, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(bl12x, bl12y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, bl12y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            case 13:
                string path13 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = Instantiate(Resources.Load(path13)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                float bl13x = UnityEngine.Random.Range(-0.7f, -0.5f);
                float bl13y = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7, bl13y, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(bl13x, bl13y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, bl13y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            case 14:
                string path14 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = Instantiate(Resources.Load(path14)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float bl14x = UnityEngine.Random.Range(-0.5f, -0.3f);
                float bl14y = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7, bl14y, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(bl14x, bl14y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, bl14y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            case 15:
                string path15 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = Instantiate(Resources.Load(path15)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                // The widest stopping range of the 0.75-scale soldiers, so this attacker strikes
                // from the farthest distance among them.
                float bl15x = UnityEngine.Random.Range(-1f, -0.7f);
                float bl15y = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7, bl15y, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(bl15x, bl15y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, bl15y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            case 16:
                string path16 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = Instantiate(Resources.Load(path16)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float bl16x = UnityEngine.Random.Range(-0.6f, -0.4f);
                float bl16y = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7, bl16y, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(bl16x, bl16y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, bl16y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // This soldier is drawn at full scale, 1 instead of 0.75, and stops farther out,
            // between -1.1 and -0.9.
            case 17:
                string path17 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = Instantiate(Resources.Load(path17)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-1f, 1f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float bl17x = UnityEngine.Random.Range(-1.1f, -0.9f);
                float bl17y = 0f;
                titanSoldier.transform.localPosition = new Vector3(-7, bl17y, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(bl17x, bl17y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // The flip keeps the full size of 1 so the retreating figure matches its approach.
                titanSoldier.transform.localScale = new Vector3(1f, 1f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, bl17y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ship ram case. The prefab is a full fight unit from the Fight folder, chosen by
            // Mold. Its own SetTroop is called, so it is coloured through that unit's code and not
            // through SwapColor here. It is drawn at 1.5 scale, mirrored, and enters from x = -20
            // at a height of 0.2.
            case 19:
                string path19 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = Instantiate(Resources.Load(path19)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float bl19x = UnityEngine.Random.Range(-1.4f, -1f);
                float bl19y = 0.2f;
                ramShip.transform.localPosition = new Vector3(-20, bl19y, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The ship prefab must have a child named lastFire under its first child. Every
                // Animator inside it plays lastFireBig while the ship closes in.
                foreach (Animator lastfire in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>()) {
                    lastfire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(bl19x, bl19y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ram = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                // The ram effect is parented under the first child of the ship's weapon1 node, so
                // it is destroyed together with the ship.
                ram.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // A ship hit uses the large explosion instead of the small one used by the other
                // weapons.
                StartCoroutine(HitEffectBig(hitPoint));
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to x = -12, not to its spawn at -20, and is destroyed
                // after 0.6 s, the same time as the move.
                ramShip.transform.MoveToLocal(new Vector3(-12, bl19y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same sequence as case 19. The drill stops farther out, between -1.8 and -1.4, and
            // waits 0.2 s instead of 0.1 s before the impact.
            case 20:
                string path20 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = Instantiate(Resources.Load(path20)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float bl20x = UnityEngine.Random.Range(-1.8f, -1.4f);
                float bl20y = 0.2f;
                drillShip.transform.localPosition = new Vector3(-20, bl20y, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator lastfire in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>()) {
                    lastfire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(bl20x, bl20y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drill = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drill.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                if (shield) {
                    commonAnim.Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12, bl20y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Runs after any case, including ids that played nothing. The explosion is parented under
        // the hit point, the unit switches to dead, and the call waits until the object is hidden.
        if (dead) {
            GameObject bust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            bust.transform.SetParent(hitPoint, false);
            bust.transform.localScale = new Vector3(1f, 1f, 1);
            bust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Because this is yielded, EnemyHit finishes only 1.5 s later, after the unit has been
            // deactivated.
            yield return StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit 1.5 s after the death animation starts, giving the explosion time to play.
    /// </summary>
    IEnumerator ActiveFalse() {
        // Yielded by EnemyHit's death branch, so whoever waits on EnemyHit also waits through this
        // delay.
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Tints the body with troop.Faction as given. Unlike the attacker colour in EnemyHit, values
    /// above 16 are not replaced by 0 here.
    /// </summary>
    public void SetTroop(Troop t) {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// This unit is drawn as one figure.
    /// </summary>
    public int SoldierNum() {
        return 1;
    }

    /// <summary>
    /// Spawns a small explosion under the given anchor, plays its hit animation and removes it
    /// after 0.7 s. Callers start this without yielding, so it overlaps their own timing.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint) {
        GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(1, 1, 1);
        // The offset jitters up to 0.1 either way, so repeated hits on one anchor do not stack
        // exactly. For example, x = 0.04 and y = -0.07 place the explosion just right of and below
        // the anchor.
        float x = UnityEngine.Random.Range(-0.1f, 0.1f);
        float y = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(x, y, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect but with the larger explosion prefab, its blust animation and a louder
    /// sound. Only the ship cases use it.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint) {
        GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(1, 1, 1);
        float x = UnityEngine.Random.Range(-0.1f, 0.1f);
        float y = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(x, y, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
}
