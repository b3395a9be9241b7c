/*
 * Plays the battle-screen animations of a single combat unit as Unity coroutines: its entry, idle
 * pose, its own attacks and its reaction to being hit, all reached through the IFightUnit methods.
 * Move and Stand place the unit at standPoint. Attack either charges it off to leavePoint (order
 * 0) or fires a shell from each weapon2Points slot (order 1). EnemyHit stages the attacker's beam,
 * shell, soldier or ship arriving at a random hitPoints anchor and, when dead is true, a death
 * sequence that ends by deactivating the object. The isLeave flag links calls: Attack order 0 sets
 * it, and the next Stand flies the unit back in from beginPoint before clearing it.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Each public coroutine waits roughly as long as its visuals take, so a caller that yields on it
/// resumes after the motion. In EnemyHit's close-combat and ship cases the attacker's retreat, and
/// in the dead case the death explosions, keep running after it returns.
/// </summary>
public class FightUnit64 : MonoBehaviour, IFightUnit {

    /// <summary>
    /// Local x positions relative to the parent: the unit enters from x = 5, rests at the origin
    /// and charges off toward x = -10.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    private Vector3 standPoint = new Vector3(0, 0, 0);
    private Vector3 leavePoint = new Vector3(-10, 0, 0);

    public Transform weapon1Point;
    /// <summary>
    /// Muzzle anchors for Attack order 1; one smoke puff and one shell are spawned per entry, so
    /// the array length sets the volley size and the attack's length.
    /// </summary>
    public Transform[] weapon2Points;

    /// <summary>
    /// Anchors for incoming hits. EnemyHit, DeadEffect and DeadBlust pick one with the int
    /// Random.Range(0, Length), whose upper bound is exclusive, so the array needs at least one
    /// entry or the index throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for shield effects, read only when EnemyHit gets shield true for weapon ids 1 and
    /// 10; the same non-empty rule applies.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators, kept disabled from Awake until death, when EnemyHit enables them and plays
    /// hurt.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine-flame animators, switched between lastFire and lastFireBig as the unit moves, and
    /// disabled on death.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator whose normal, hit and dead states show the unit's condition.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set by SetTroop; within this class it only supplies the faction used to tint body.
    /// </summary>
    private Troop troop;
    public SpriteRenderer body;
    /// <summary>
    /// True after Attack order 0 has sent the unit to leavePoint; Stand reads it to bring the unit
    /// back in, and Move or Stand clear it.
    /// </summary>
    private bool isLeave = false;

    /// <summary>
    /// Starts from an intact look: damage animators off so they stay still until death, flames on,
    /// body in normal.
    /// </summary>
    void Awake() {
        for (int i = 0; i < breakPart.Length; i++) {
            breakPart[i].enabled = false;
        }
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Entry: snaps to beginPoint, then gives MoveToLocal standPoint with a 1 s duration. The 1 s
    /// wait matches that duration, so a caller yielding on Move resumes once the unit has arrived.
    /// isLeave is cleared because the unit is back in place whatever Attack did before.
    /// </summary>
    public IEnumerator Move() {
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }
        commonAnim.Play("normal");
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        isLeave = false;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Idle pose. If a previous Attack order 0 left the unit at leavePoint, it re-enters from
    /// beginPoint in 0.5 s, half the time Move takes, with big flames before settling. Otherwise it
    /// only resets the flames and snaps to standPoint.
    /// </summary>
    public IEnumerator Stand() {
        if (isLeave) {
            for (int i = 0; i < lastFire.Length; i++) {
                lastFire[i].Play("lastFireBig");
            }
            transform.localPosition = beginPoint;
            transform.MoveToLocal(standPoint, 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            // The flag is cleared after the 0.5 s wait, once the re-entry time has passed.
            isLeave = false;
        }
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }
        // The position is set directly on both paths, so after Stand the unit sits exactly at
        // standPoint.
        transform.localPosition = standPoint;
        // Waits a single frame.
        yield return 0;
    }

    /// <summary>
    /// Plays the unit's own attack. Only orders 0 and 1 do anything beyond resetting the flames;
    /// any other value ends at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder) {
        // Flames reset to normal first; order 0 overrides this straight away with lastFireBig.
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }
        // Order 0: the unit charges toward leavePoint over 0.8 s and sets isLeave so the next
        // Stand brings it back.
        if (weaponOrder == 0) {
            for (int i = 0; i < lastFire.Length; i++) {
                lastFire[i].Play("lastFireBig");
            }
            commonAnim.Play("normal");
            transform.MoveToLocal(leavePoint, 0.8f, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            isLeave = true;
            yield return new WaitForSeconds(0.8f);
        }
        else if (weaponOrder == 1) {
            // Order 1: a volley with one shot per weapon2Points entry, 0.1 s apart. Example: 3
            // points give 0.1 × 3 + 0.3 = 0.6 s of waiting in total.
            for (int i = 0; i < weapon2Points.Length; i++) {
                // Muzzle smoke, handed to SelfDestroy with a 0.5 s delay.
                GameObject target = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                target.transform.SetParent(weapon2Points[i], false);
                target.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                target.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(target, 0.5f));

                // The shell starts 0.5 left of the muzzle and is sent to local x = -10 over 1 s.
                // Its 1 s SelfDestroy delay matches the flight time. Because it is parented to the
                // muzzle, that path is measured in the muzzle's local space.
                GameObject requiem = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                requiem.transform.SetParent(weapon2Points[i], false);
                requiem.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                requiem.transform.localPosition = new Vector3(-0.5f, 0, 0);
                requiem.transform.MoveToLocal(new Vector3(-10, 0, 0), 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(requiem, 1f));


                yield return new WaitForSeconds(0.1f);
            }
            // Extra pause after the last shot before the caller continues.
            yield return new WaitForSeconds(0.3f);
        }


    }

    /// <summary>
    /// Stages one incoming attack by enemy with enemyWeapon and then, if dead, the destruction of
    /// this unit. The visual is chosen by enemyWeapon.id; ids the switch doesn't list, such as 2 to
    /// 5 or 18, play no hit and go straight to the dead check. The death block runs after any
    /// branch, shielded ones included.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge) {
        int faction;
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }
        // One anchor is chosen per call, so every effect of this attack lands at the same spot.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        faction = enemy.Faction;
        // Faction values above 16 become 0 before reaching SwapColor: 17 becomes 0, while 16 stays
        // 16.
        if (faction > 16) {
            faction = 0;
        }
        int order = enemyWeapon.id;
        switch (order) {
            // Beam hit. With shield, the effect appears at a random fieldPoints anchor and the
            // unit plays no hit. Without shield, it lands on hitPoint with sparks and the hit
            // animation.
            case 1:   //集成光束炮
                GameObject beam;
                if (shield) {
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    beam.transform.SetParent(fieldPoint, false);
                    beam.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    beam.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(0.1f);

                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    // The field effect gets 0.6 s before SelfDestroy, longer than the 0.3 s this
                    // branch waits in total.
                    StartCoroutine(FightController.SelfDestroy(beam, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else {
                    beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    beam.transform.SetParent(hitPoint, false);
                    // Twice as wide as the field effect, at scale 1 × 0.5.
                    beam.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    beam.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // HitEffect runs as its own coroutine, so its sparks and cleanup carry on
                    // while this method continues.
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);

                    StartCoroutine(FightController.SelfDestroy(beam, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Both branches return the body to normal, even when dead is true; the dead block
                // below then switches it to dead.
                commonAnim.Play("normal");
                break;

            // Shell cases 6 to 9 share one pattern. The projectile starts 10 units left of
            // hitPoint at a random height within ±0.1. It moves level in 0.5 s to a random stop
            // just left of the point and is destroyed on arrival as the sparks play. The negative
            // x scale mirrors the sprite horizontally.
            case 6:  //加农炮炮弹
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // Example: x1 = -0.6 and y1 = 0.05 give a flight from (-10, 0.05) to (-0.6, 0.05).
                float x1 = Random.Range(-0.7f, -0.5f);
                float y1 = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, y1, 0);
                cannon.transform.MoveToLocal(new Vector3(x1, y1, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // The shell is destroyed right after the 0.5 s wait, which matches its flight
                // time, so the HitEffect sparks take its place.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:   //导弹炮炮弹
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // The missile stops closer, with x in [-0.2, 0], and unlike the other shells plays
                // its own fly animation during the flight.
                float x2 = Random.Range(-0.2f, 0f);
                float y2 = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, y2, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(x2, y2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing and stop range as case 6, with the fortShell prefab.
            case 8:    //要塞炸弹炮炮弹
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float x3 = Random.Range(-0.7f, -0.5f);
                float y3 = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, y3, 0);
                fort.transform.MoveToLocal(new Vector3(x3, y3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing and stop range as case 6, with the railgunShell prefab.
            case 9:   //轨道炮炮弹
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float x4 = Random.Range(-0.7f, -0.5f);
                float y4 = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, y4, 0);
                rail.transform.MoveToLocal(new Vector3(x4, y4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same layout as case 1, with wave prefabs and the wave sound. It assigns the beam
            // variable declared in case 1, which C# allows because all switch sections share one
            // scope.
            case 10:    //震波炸弹炮
                if (shield) {
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    beam.transform.SetParent(fieldPoint, false);
                    beam.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    beam.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);

                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(beam, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else {
                    beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    beam.transform.SetParent(hitPoint, false);
                    beam.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    beam.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);

                    StartCoroutine(FightController.SelfDestroy(beam, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;

            // Close-combat cases 11 to 17 share one script. Each loads a soldier prefab by the
            // enemy's Mold (Mold 3 gives .../CloseSoldiers/unit3) and tints it with the clamped
            // faction. The soldier runs from x = -7 to a stop just left of hitPoint in 0.8 s,
            // plays its attack, triggers the hit, then turns round and goes back. The cases differ
            // in stop range, pause lengths, attack sound and, for 17, size and height.
            case 11:    //斩剑兵
                string prefabPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(prefabPath));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // The prefab needs a SwapColor component on its root and an Animator on its first
                // child, or these calls throw.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);

                float x11 = Random.Range(-0.3f, -0.2f);
                float y11 = 0;
                // The -0.01 z offset is kept for both the approach and the return trip.
                bladeSoldier.transform.localPosition = new Vector3(-7, y11, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(x11, y11, -0.01f), 0.8f, EasingEquations.Linear);
                // The wait equals the 0.8 s move, so the attack animation starts on arrival.
                yield return new WaitForSeconds(0.8f);

                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead, normal is skipped, so the body stays in hit until the dead block
                // switches it to dead.
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // A positive x scale flips the soldier horizontally for the retreat.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat is not awaited: EnemyHit moves on at once, and the 0.8 s SelfDestroy
                // delay matches the 0.8 s move back to x = -7. The time awaited in this case is
                // 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s.
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, y11, -0.01f), 0.8f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;

            // The pauses are 0.3 s before the blow and 0.4 s after it, the reverse of case 11,
            // with the same 0.7 s sum.
            case 12:	//战斧兵
                prefabPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(prefabPath));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(faction);

                float x12 = Random.Range(-0.3f, -0.2f);
                float y12 = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, y12, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(x12, y12, -0.01f), 0.8f, EasingEquations.Linear);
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
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, y12, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;

            case 13:	//矛兵
                prefabPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(prefabPath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(faction);

                // The spear soldier stops in [-0.4, -0.2], and its timing matches case 11.
                float x13 = Random.Range(-0.4f, -0.2f);
                float y13 = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, y13, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(x13, y13, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, y13, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;

            case 14:	//匕首
                prefabPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(prefabPath));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);

                // Stop range [-0.35, -0.2]; same timing as case 11.
                float x14 = Random.Range(-0.35f, -0.2f);
                float y14 = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, y14, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(x14, y14, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, y14, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;

            case 15:	//雄戟兵
                prefabPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(prefabPath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);

                // The halberd soldier stops farthest out, with x in [-0.75, -0.6].
                float x15 = Random.Range(-0.75f, -0.6f);
                float y15 = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, y15, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(x15, y15, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, y15, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;

            case 16:	//轻剑
                prefabPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(prefabPath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(faction);

                // Stop range [-0.45, -0.25], with the 0.3/0.4 pause split of case 12.
                float x16 = Random.Range(-0.45f, -0.25f);
                float y16 = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, y16, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(x16, y16, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, y16, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;

            // Drawn at scale 0.75 instead of 0.5 and 0.1 lower. It waits 0.4 s on each side of the
            // blow, so it takes 1.7 s, 0.1 s longer than case 11.
            case 17:	//泰坦盾卫
                prefabPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(prefabPath));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(faction);

                float x17 = Random.Range(-0.6f, -0.5f);
                float y17 = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, y17, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(x17, y17, -0.01f), 0.8f, EasingEquations.Linear);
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
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, y17, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;

            // Ramming ship. Spawns the enemy's full fight-unit prefab and gives it the enemy troop
            // through IFightUnit.SetTroop, then mirrors it with x scale -1. The prefab's first
            // child must hold an Animator, a lastFire child and a weapon1 child that has a child
            // of its own, or these lookups throw.
            case 19:	//撞船
                prefabPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(prefabPath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);

                // Stop x in [-1, -0.8] at a fixed height of 0.16, starting 10 units left.
                float x19 = Random.Range(-1f, -0.8f);
                float y19 = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, y19, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The spawned ship's flames go big for the charge.
                Animator[] ramAnims = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator ramAnim in ramAnims) {
                    ramAnim.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(x19, y19, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The impact effect is parented under the ship's weapon1 point, so it follows the
                // ship.
                GameObject ramHitted = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramHitted.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // HitEffectBig uses the blustS prefab and the bigBlust sound instead of the small
                // sparks.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to x = -6 in 0.6 s, and its SelfDestroy delay is also
                // 0.6 s; neither is awaited.
                ramShip.transform.MoveToLocal(new Vector3(-6, y19, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;

            // Same as case 19, with the drill effect, a stop range of [-1.2, -1] and 0.2 s instead
            // of 0.1 s between impact and hit.
            case 20:	//穿甲艇
                prefabPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(prefabPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);

                float x20 = Random.Range(-1.2f, -1f);
                float y20 = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, y20, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");

                Animator[] drillAnims = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator drillAnim in drillAnims) {
                    drillAnim.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(x20, y20, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillHitted = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillHitted.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, y20, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Death runs after whatever branch the switch took. EnemyHit returns right after starting
        // the timed coroutines, so a caller yielding on it does not wait for them. DeadEffect's
        // last spawn comes at 1.25 s and DeadBlust's at 1.2 s, both before ActiveFalse hides the
        // object at 1.5 s. Deactivating the GameObject stops any coroutine still running on this
        // component.
        if (dead) {
            //死亡相关
            GameObject deadEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            deadEffect.transform.SetParent(hitPoint, false);
            deadEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            deadEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // These animators were disabled in Awake; enabling them here is what lets hurt play.
            for (int i = 0; i < breakPart.Length; i++) {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling the flame Animators stops them updating rather than switching them to
            // another state.
            for (int i = 0; i < lastFire.Length; i++) {
                lastFire[i].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit once the death effects have spawned. The delay must stay above DeadEffect's
    /// 1.25 s and DeadBlust's 1.2 s, or their later explosions are cut off.
    /// </summary>
    private IEnumerator ActiveFalse() {
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and tints the body by its faction, passed as is without EnemyHit's clamp;
    /// body needs a SwapColor component.
    /// </summary>
    public void SetTroop(Troop t) {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Returns a fixed count of 1 for this unit.
    /// </summary>
    public int SoldierNum() {
        return 1;
    }

    /// <summary>
    /// Small spark burst at a random offset within ±0.1 of hitPoint, for example (0.04, -0.07). It
    /// yields on the SelfDestroy coroutine started with a 0.7 s delay, so it ends only when that
    /// one does; callers start it without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint) {

        GameObject hitPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitPrefab.transform.SetParent(hitPoint, false);
        hitPrefab.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x1 = UnityEngine.Random.Range(-0.1f, 0.1f);
        float y1 = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitPrefab.transform.localPosition = new Vector3(x1, y1, 0f);
        hitPrefab.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hitPrefab, 0.7f));
    }

    /// <summary>
    /// Same steps as HitEffect, with the blustS prefab, the blust state and the bigBlust sound;
    /// used for ram and drill impacts.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint) {

        GameObject hitPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitPrefab.transform.SetParent(hitPoint, false);
        hitPrefab.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x1 = UnityEngine.Random.Range(-0.1f, 0.1f);
        float y1 = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitPrefab.transform.localPosition = new Vector3(x1, y1, 0f);
        hitPrefab.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitPrefab, 0.7f));
    }

    /// <summary>
    /// Five small hits on random anchors, one every 0.25 s. The first comes only after a full
    /// delay, so they land at 0.25 s through 1.25 s.
    /// </summary>
    IEnumerator DeadEffect() {
        int i = 0;
        while (i < 5) {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
            i++;
        }
    }

    /// <summary>
    /// Three big explosions built inline with the same steps as HitEffectBig, at 0.4, 0.8 and 1.2
    /// s, each at a newly chosen random anchor.
    /// </summary>
    IEnumerator DeadBlust() {
        int i = 0;
        while (i < 3) {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject hitPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            hitPrefab.transform.SetParent(hitPoint, false);
            hitPrefab.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float x1 = UnityEngine.Random.Range(-0.1f, 0.1f);
            float y1 = UnityEngine.Random.Range(-0.1f, 0.1f);
            hitPrefab.transform.localPosition = new Vector3(x1, y1, 0f);
            hitPrefab.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(hitPrefab, 0.7f));
            i++;
        }
    }
}
