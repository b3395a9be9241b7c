/*
 * Animates one fight unit in a battle scene. It slides the unit in, fires cannon volleys, and
 * plays the visuals and sounds of being struck by each enemy weapon type, ending in a staged
 * destruction when the hit is fatal. The combat actions are coroutines, so a caller that yields on
 * one waits out its staging. EnemyHit picks a random hit point and branches on the attacking
 * weapon's id to spawn projectiles or close-combat attackers loaded from Resources. If dead is
 * set, it then starts three timed coroutines that layer explosions and finally deactivate the
 * object. Effects are parented under the anchor transforms assigned to this component, and the
 * shared commonAnim animator moves between "normal", "hit" and "dead" throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every effect is found by its Resources path, so each prefab named below has to sit under a
/// Resources folder. Otherwise Resources.Load returns null and Instantiate throws.
/// </summary>
public class FightUnit23 : MonoBehaviour, IFightUnit {
    /// <summary>
    /// Muzzle anchors for the weapon-order-1 volley. Attack spawns one smoke puff and one shell per
    /// entry, 0.1 s apart, so the entry count sets both the number of shots and the length of the
    /// volley.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Anchors where incoming hits land; EnemyHit and the death effects pick one at random for each
    /// effect. This array must be non-empty, because Random.Range(0, 0) returns 0 and hitPoints[0]
    /// would then throw.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for shield-impact effects, used only when a weapon with id 1 or 10 strikes with
    /// shield set. They are picked at random like hitPoints, so the same non-empty rule applies.
    /// </summary>
    public Transform[] fieldPoints;

    /// <summary>
    /// Animators of the parts that break apart on death. Awake disables them so they stay frozen,
    /// and only the death branch of EnemyHit re-enables them and sends them to "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Main body animator; its "normal", "hit" and "dead" states are the only reaction the unit
    /// itself shows.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Assigned in SetTroop, where its Faction drives the body colour.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Needs a SwapColor component, which SetTroop uses to tint it by faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Resets visual state before the first frame. The break-part animators are switched off so the
    /// wreck pieces sit still, and the body animator is forced on and into "normal" regardless of
    /// how the prefab was saved.
    /// </summary>
    private void Awake() {
        for (int i = 0; i < breakPart.Length; i++) {
            breakPart[i].enabled = false;
        }
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }

    // 出战位置 固定的
    Vector3 beginPoint = new Vector3(5f, 0f, 0f);
    /// <summary>
    /// Positions are local to the parent, so Move slides the unit from beginPoint (5, 0, 0) to this
    /// origin, a 5-unit trip along x.
    /// </summary>
    Vector3 standPoint = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Snaps to beginPoint first so the slide always starts from the same spot, even if the unit
    /// was left elsewhere. It then starts a 1 s linear MoveToLocal and waits the same 1 s, so a
    /// caller yielding on this resumes when the unit arrives.
    /// </summary>
    public IEnumerator Move() {
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Places the unit straight at standPoint with no tween. yield return 0 waits a single frame,
    /// which keeps this a coroutine like the other actions.
    /// </summary>
    public IEnumerator Stand() {
        transform.localPosition = standPoint;
        yield return 0;

    }

    /// <summary>
    /// Only weaponOrder 1 does anything; any other value ends at once with no effect. Trace with
    /// three muzzle points: shots leave at 0 s, 0.1 s and 0.2 s and the loop ends at 0.3 s. The
    /// trailing wait ends the coroutine at 0.6 s, while the last shell is still flying until 1.2 s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder) {
        if (weaponOrder == 1) {
            for (int i = 0; i < weapon2Points.Length; i++) {
                GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                // SetParent with worldPositionStays false keeps the prefab's local values, so the
                // puff sits on the muzzle point and inherits its scale and rotation.
                fog.transform.SetParent(weapon2Points[i], false);
                fog.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                // GetComponentInChildren also searches the root, so the Animator may be on the
                // prefab root or on any descendant; the first one found is used.
                fog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(fog, 0.5f));

                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                cannon.transform.SetParent(weapon2Points[i], false);
                cannon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                // The shell starts 0.5 units along local -x from the muzzle and is tweened to x =
                // -10 over 1 s, a 9.5-unit flight. Because it stays parented to the muzzle, it
                // moves with that transform.
                cannon.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
                cannon.transform.MoveToLocal(new Vector3(-10f, 0f, 0f), 1f, EasingEquations.Linear);

                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                // The 1 s delay handed to SelfDestroy matches the 1 s flight time.
                StartCoroutine(FightController.SelfDestroy(cannon, 1f));
                yield return new WaitForSeconds(0.1f);
            }
            // An extra pause after the last shot, before control returns to the caller.
            yield return new WaitForSeconds(0.3f);
        }

    }

    /// <summary>
    /// Plays the reaction to one enemy attack, and the caller yields on it to wait out the staging.
    /// enemyWeapon.id selects the branch; ids with no case (for example 2 to 5 or 18) show nothing,
    /// and only ids 1 and 10 read shield. Whatever branch runs, dead then starts the destruction
    /// sequence, which continues after this coroutine returns. enemy.unit.Mold picks the attacker
    /// prefab in the close-combat and ship branches.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge) {
        // 受击部分
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // Faction values above 16 are reset to 0 before being passed to the soldiers'
        // SwapColor.Show. For example, Faction 20 becomes 0 while 16 stays 16. The ship branches
        // pass the whole Troop to SetTroop and do not use this value.
        int partener = enemy.Faction;
        if (partener > 16) {
            partener = 0;
        }
        switch (enemyWeapon.id) {
            // The shielded path totals 0.3 s (0.1 + 0.2) and the unshielded path 0.4 s (0.1 +
            // 0.3). Both return the body to "normal" afterwards.
            case 1: // 枪
                    // 防护罩
                    // 未能撞破防护罩
                if (shield) {
                    // 激光矛戳防护罩的效果 1个点
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    // Shielded: the impact flashes on a random fieldPoint instead of the hull, and
                    // the body animator never plays "hit", so the unit looks untouched.
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    field.transform.SetParent(fieldPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // The 0.1 s gap makes the strike sound and the shield sound play in sequence
                    // rather than together.
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                } else {
                    // Unshielded: the beam-hit sprite is stretched wider than tall (1 × 0.5) at
                    // the hit point. HitEffect runs alongside it, adding its own randomly offset
                    // spark and sound.
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);

                    // The 1 s SelfDestroy delay is counted from here, 0.1 s after the sprite
                    // appeared.
                    StartCoroutine(FightController.SelfDestroy(field, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // This runs even when dead is set. The death block below switches the animator to
                // "dead" immediately afterwards, so "normal" is not seen on a fatal hit.
                commonAnim.Play("normal");
                break;
            // The four shell branches (6 to 9) share one pattern. A projectile is spawned 10 units
            // out along local -x from the hit point, flies for 0.5 s to a random stop just short
            // of it, and is removed on arrival. The body then plays "hit" for 0.3 s, so each
            // branch lasts 0.8 s. None of them reads shield.
            case 6:// 榴弹炮
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the sprite horizontally.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // Worked case: beginX -0.6 and ranY 0.05 give a flight from (-10, 0.05) to (-0.6,
                // 0.05), a 9.4-unit straight line at constant height.
                float beginX = Random.Range(-0.7f, -0.5f);
                float ranY = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10f, ranY, 0f);

                cannon.transform.MoveToLocal(new Vector3(beginX, ranY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // The shell is destroyed directly because the 0.5 s wait already equals the flight
                // time, so it disappears at the moment of impact.
                Destroy(cannon);

                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:// 光束炮
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // beginX and ranY are declared in case 6 and reused here, since the sections of a
                // C# switch share one scope; each case assigns them before reading. The missile
                // stops closer to the hit point, between -0.2 and 0 on x.
                beginX = Random.Range(-0.2f, 0f);
                ranY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, ranY, 0f);

                // The missile is the only projectile that gets an explicit Play call ("fly"); the
                // other shell prefabs get none.
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(beginX, ranY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);

                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:// 炮台加农炮
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                beginX = Random.Range(-0.7f, -0.5f);
                ranY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, ranY, 0f);

                fort.transform.MoveToLocal(new Vector3(beginX, ranY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);

                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:// 电磁轰炸机
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                beginX = Random.Range(-0.7f, -0.5f);
                ranY = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, ranY, 0f);

                rail.transform.MoveToLocal(new Vector3(beginX, ranY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);

                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Mirrors case 1 with the wave prefabs and wave sound: the same anchors, scales and
            // waits, and the same 0.3 s and 0.4 s totals.
            case 10: // 电子波武器
                     // 防护罩
                     // 未能撞破防护罩
                if (shield) {
                    // 不打战舰
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    field.transform.SetParent(fieldPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                } else {
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);

                    StartCoroutine(FightController.SelfDestroy(field, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Close-combat branches 11 to 17 share one script. A soldier prefab chosen by
            // enemy.unit.Mold walks in from x = -7 over 0.8 s, swings, triggers the hit, then
            // turns and walks back out. Only the stop range, swing timing, scale and sounds differ
            // between them. The coroutine returns while the soldier is still retreating.
            case 11: //大刀
                // With Mold 3 the path is "Prefabs/Battle/FightEffect/CloseSoldiers/unit3". A Mold
                // with no matching prefab makes Resources.Load return null, and Instantiate then
                // throws.
                string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(path));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // The prefab root must carry SwapColor, and its child 0 needs an Animator with the
                // "assault" and "attack" states used below.
                bladeSoldier.GetComponent<SwapColor>().Show(partener);
                // 先走到击中点
                beginX = Random.Range(-0.3f, -0.2f);
                ranY = 0f;
                // The -0.01 z offset separates the soldier in depth from the hit point. y stays
                // fixed so the walk is level.
                bladeSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(beginX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                // Trace: a 0.8 s walk, a 0.4 s swing, the hit, a 0.3 s recoil and a 0.1 s pause.
                // Impact lands 1.2 s in, and the coroutine ends at 1.6 s with the 0.8 s retreat
                // still running.
                yield return new WaitForSeconds(0.8f);

                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a fatal hit the body stays in "hit" here, so the death block's "dead" follows
                // with no flash of "normal".
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // 向后走，消失
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                // The SelfDestroy delay matches the 0.8 s retreat tween.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same as case 11, except the swing wait is 0.3 s and the recoil 0.4 s, so impact
            // comes at 1.1 s. The total is still 1.6 s, and the swing uses the "blade" clip
            // instead of "bigBlade".
            case 12: //战斧
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(path));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(partener);
                // 先走到击中点
                beginX = Random.Range(-0.3f, -0.2f);
                ranY = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(beginX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // 向后走，消失
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Stops between -0.4 and -0.2 on x, with the timing of case 11 and the "blade" sound.
            case 13: // 长矛
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(path));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(partener);
                // 先走到击中点
                beginX = Random.Range(-0.4f, -0.2f);
                ranY = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(beginX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // 向后走，消失
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Stops between -0.35 and -0.2, again with the timing of case 11.
            case 14: // 匕首
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(path));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(partener);
                // 先走到击中点
                beginX = Random.Range(-0.35f, -0.2f);
                ranY = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(beginX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // 向后走，消失
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Stops farthest out among the soldiers, between -0.75 and -0.6, with the 0.3 s swing
            // and 0.4 s recoil of case 12.
            case 15: // 方天画戟
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(path));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(partener);
                // 先走到击中点
                beginX = Random.Range(-0.75f, -0.6f);
                ranY = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(beginX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // 向后走，消失
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Stops between -0.45 and -0.25, with the 0.3 s and 0.4 s timing.
            case 16: // 青龙偃月刀
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(path));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(partener);
                // 先走到击中点
                beginX = Random.Range(-0.45f, -0.25f);
                ranY = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(beginX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // 向后走，消失
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // A larger attacker: scale 0.75 instead of 0.5, y lowered to -0.1, and a stop between
            // -0.6 and -0.5. It uses a 0.4 s swing plus a 0.4 s recoil, so impact comes at 1.2 s
            // and the coroutine ends at 1.7 s.
            case 17: // 泰坦铠甲
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(path));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(partener);
                // 先走到击中点
                beginX = Random.Range(-0.6f, -0.5f);
                ranY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(beginX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // 向后走，消失
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ship branches 19 and 20 spawn a full fight-unit prefab for the attacker, also chosen
            // by enemy.unit.Mold, rather than an effect sprite.
            case 19: // 冲角战舰
                // With Mold 5 the path is "Prefabs/Battle/Fight/fightUnit5". The root must have a
                // component implementing IFightUnit; otherwise GetComponent returns null and the
                // SetTroop call throws.
                path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(path));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // 先走到击中点
                beginX = Random.Range(-1f, -0.8f);
                ranY = 0.16f;
                // The ship starts 10 units out at height 0.16 and stops between -1 and -0.8 on x.
                // It is drawn at full scale (1, mirrored on x) rather than the soldiers' 0.5.
                ramShip.transform.localPosition = new Vector3(-10f, ranY, -0.01f);
                // 演出待机
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Child 0 must contain a "lastFire" node, and every Animator beneath it switches
                // to "lastFireBig" for the charge. Find returns null if that node is missing, and
                // the next call would then throw.
                Animator[] fires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator fire in fires) {
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(beginX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                // 冲撞效果
                GameObject tag = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                tag.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                // Trace: a 0.8 s approach, 0.1 s of contact, 0.3 s of hit and a 0.1 s pause, so
                // the coroutine ends at 1.3 s while the ship backs off.
                yield return new WaitForSeconds(0.1f);

                // Ship impacts use the larger explosion from HitEffectBig instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);

                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // 向后走，消失
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off to x = -6 over 0.6 s without a scale flip, so it reverses
                // rather than turning around.
                ramShip.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Identical to case 19 except for the drill effect, the stop range of -1.2 to -1 and
            // the 0.2 s contact wait, which brings the total to 1.4 s.
            case 20: // 穿甲战舰
                path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(path));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // 先走到击中点
                beginX = Random.Range(-1.2f, -1f);
                ranY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10f, ranY, -0.01f);
                // 演出待机
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] fires2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator fire in fires2) {
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(beginX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                // 冲撞效果
                GameObject tag2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                tag2.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);

                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);

                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // 向后走，消失
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }

        // 死亡
        if (dead) {
            // Runs for every weapon id, including ids with no case above. The big explosion
            // appears on the same hitPoint as the hit. The body then plays "dead", the break parts
            // come alive, and three coroutines run the aftermath. EnemyHit returns right after
            // starting them, so a caller yielding on it resumes while the wreck is still
            // exploding.
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Re-enabling is required because Awake disabled these animators, and a disabled
            // Animator does not advance its state.
            for (int i = 0; i < breakPart.Length; i++) {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Timeline from here: DeadEffect sparks at 0.25, 0.5, 0.75, 1.0 and 1.25 s, and
            // DeadBlust explosions at 0.4, 0.8 and 1.2 s. ActiveFalse hides the unit at 1.5 s,
            // after all of those have started.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Deactivating the GameObject also stops every coroutine still running on this component. The
    /// 1.5 s delay therefore has to stay longer than the 1.25 s and 1.2 s death schedules, or their
    /// last effects would be cut off.
    /// </summary>
    private IEnumerator ActiveFalse() {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and tints body through its SwapColor by troop.Faction. t must not be null,
    /// since Faction is read at once.
    /// </summary>
    public void SetTroop(Troop t) {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Returns a constant 1, whatever troop was set.
    /// </summary>
    public int SoldierNum() {
        return 1;
    }

    /// <summary>
    /// Spawns a small impact spark with a sound, jittered up to ±0.1 on x and y from the anchor so
    /// that repeated hits on one point do not stack exactly. For example, l = 0.05 and h = -0.08
    /// place it at (0.05, -0.08). Yielding on the SelfDestroy coroutine makes this one last as long
    /// as that one. Callers start it without waiting.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint) {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float l = Random.Range(-0.1f, 0.1f);
        float h = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(l, h, 0f);

        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");

        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// Uses the same jittered placement and 0.7 s SelfDestroy as HitEffect, but with the blustS
    /// explosion, its "blust" state and the bigBlust sound. It is used for the ship impacts.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint) {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float l = Random.Range(-0.1f, 0.1f);
        float h = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(l, h, 0f);

        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");

        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// Fires five sparks, one every 0.25 s, each on a freshly chosen random hit point, with repeats
    /// allowed, so the last fires at 1.25 s.
    /// </summary>
    private IEnumerator DeadEffect() {
        for (int i = 0; i < 5; i++) {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Fires three larger explosions every 0.4 s on random hit points, built inline the same way as
    /// HitEffectBig; the last comes at 1.2 s.
    /// </summary>
    private IEnumerator DeadBlust() {
        for (int i = 0; i < 3; i++) {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float l = Random.Range(-0.1f, 0.1f);
            float h = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(l, h, 0f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
