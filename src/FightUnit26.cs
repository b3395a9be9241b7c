/*
 * Drives the battle animations of a single-soldier combat unit through coroutines that a caller
 * runs in turn: Move slides it in to its stand point, Attack with weapon order 1 charges it out to
 * the negative-x side, and Stand either shows it idle or, after such a charge, replays the
 * entrance. EnemyHit stages one incoming blow chosen by the attacker's weapon id, spawning shells,
 * beams, shield fields, close-combat soldiers or ramming ships beside a random hit point, and
 * switches this unit's animator to hit and back. The isLeave flag carries state from Attack to the
 * next Stand. A lethal hit ends with an explosion, the dead animation and deactivation 1.5 seconds
 * later. Effects are loaded from Resources by path; projectiles are destroyed on impact and most
 * other effects are handed to FightController.SelfDestroy with a delay.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Implements IFightUnit. The inspector must supply commonAnim, a body with a SwapColor component,
/// and hitPoints; fieldPoints is also needed for the shielded cases of EnemyHit, because both
/// arrays are indexed at random.
/// </summary>
public class FightUnit26 : MonoBehaviour, IFightUnit
{
    public Transform weapon2Point;
    /// <summary>
    /// Anchors that EnemyHit picks from at random. Every incoming effect, impact blast and death
    /// explosion of a call is parented to the chosen one, so the local positions used below are
    /// offsets from it. The array must hold at least one entry: Random.Range(0, 0) returns 0, and
    /// indexing an empty array throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for the shield fields of weapon ids 1 and 10. One is chosen independently of the hit
    /// point, and the array is read only when the shield flag is set.
    /// </summary>
    public Transform[] fieldPoints;

    /// <summary>
    /// The unit's own animator. The states move, assault, hit and dead are played by name, so its
    /// controller must contain states with exactly these names.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Local positions along x only. The unit enters from beginPoint (x = 6) to standPoint (x = 0).
    /// When attacking, it charges out to leavePoint (x = -10), the same negative-x side from which
    /// every incoming effect in EnemyHit arrives.
    /// </summary>
    private Vector3 beginPoint = new Vector3(6, 0, 0);
    private Vector3 standPoint = new Vector3(0, 0, 0);
    private Vector3 leavePoint = new Vector3(-10, 0, 0);
    /// <summary>
    /// Set by SetTroop; the faction it carries is used to tint the body.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// True after Attack has sent the unit to leavePoint. The next Stand checks it to replay the
    /// entrance, and both Move and that Stand clear it.
    /// </summary>
    private bool isLeave;

    /// <summary>
    /// Sprite whose SwapColor component SetTroop uses to tint the unit by faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Enables the animator and starts move as soon as the object is created, before any coroutine
    /// runs, so the unit does not first appear in the controller's default state.
    /// </summary>
    void Awake()
    {
        commonAnim.enabled = true;
        commonAnim.Play("move");
    }


    /// <summary>
    /// Entrance: places the unit at beginPoint, moves it to standPoint, and waits the same 1 second
    /// passed to MoveToLocal, so a caller yielding on it resumes after arrival. It clears isLeave
    /// because the unit is back in place.
    /// </summary>
    public IEnumerator Move()
    {
        commonAnim.Play("move");
        // Setting the start position first makes the movement begin at x = 6 wherever the unit was
        // left.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        isLeave = false;
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Has two paths. After an Attack (isLeave true), the unit re-enters from beginPoint playing
    /// assault, in half the time Move takes, and the coroutine lasts 0.5 seconds plus one frame.
    /// Otherwise it places the unit directly on standPoint with the move state and ends after one
    /// frame.
    /// </summary>
    public IEnumerator Stand()
    {
        if (isLeave)
        {
            commonAnim.Play("assault");
            transform.localPosition = beginPoint;
            transform.MoveToLocal(standPoint, 0.5f, EasingEquations.Linear);
            isLeave = false;
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            commonAnim.Play("move");
            transform.localPosition = standPoint;
        }
        // Yielding 0 waits one frame, so even the idle path does not finish in the frame it
        // started.
        yield return 0;
    }

    /// <summary>
    /// Only weapon order 1 has an animation; any other value yields nothing and the coroutine ends
    /// at once. The charge leaves the unit at leavePoint, away from its stand position, and sets
    /// isLeave so the following Stand brings it back in from beginPoint.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        if (weaponOrder == 1)
        {
            commonAnim.Play("assault");
            transform.MoveToLocal(leavePoint, 0.8f, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            isLeave = true;
            // Waits the 0.8 seconds of the charge, so a caller yielding on Attack resumes once the
            // unit has gone.
            yield return new WaitForSeconds(0.8f);
        }
    }

    /// <summary>
    /// Plays this unit's reaction to one incoming attack, with the enemy weapon id selecting the
    /// effect. Ids with no case, such as 2 to 5 or 18, skip straight to the dead handling. Branch
    /// lengths range from 0.3 seconds for a shielded beam to 1.7 seconds for id 17, plus 1.5
    /// seconds more when dead is set; the caller waits for this only if it yields on the coroutine.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // One hit point per call: the projectile, melee attacker, blasts and death explosion of
        // this call all attach to it.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // The attacker's faction, used below to tint its melee soldiers. Values above 16 are
        // replaced with 0 before they reach SwapColor.Show: faction 20 gives order 0, while
        // faction 16 stays 16.
        int order = enemy.Faction;
        if (order > 16)
        {
            order = 0;
        }
        // Resets to move before the blow, so an assault or hit state left by an earlier coroutine
        // does not carry into this reaction.
        commonAnim.Play("move");

        int id = enemyWeapon.id;
        switch (id)
        {
            // With shield set, a field appears at a random field point and this unit never plays
            // hit. Without it, a beam hit lands on the hit point and this unit plays hit for 0.3
            // seconds. The shield branch lasts 0.3 seconds in total and the other 0.4.
            case 1:
                {
                    #region 长矛或盾牌形成物体
                    if (shield)
                    {
                        // The field point is chosen independently of hitPoint, so the shield can
                        // appear at a different anchor from the one a later death explosion uses.
                        Transform t = fieldPoints[Random.Range(0, fieldPoints.Length)];

                        GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField")) as GameObject;

                        field.transform.SetParent(t, false);
                        field.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                        field.GetComponent<Animator>().Play("field");

                        SoundController.Instance.PlaySound("Effect/Fight/spear");
                        // A short gap so the weapon sound and the field sound are heard one after
                        // the other.
                        yield return new WaitForSeconds(0.1f);
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        // The field is given 0.6 seconds, longer than the 0.2 seconds this branch
                        // still waits, so it is still present when the coroutine moves on.
                        StartCoroutine(FightController.SelfDestroy(field, 0.6f));

                        yield return new WaitForSeconds(0.2f);

                    }
                    else
                    {
                        GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                        field.transform.SetParent(hitPoint, false);
                        // Wider in x than the shield field (1 against 0.75) and not mirrored,
                        // unlike the projectiles and soldiers below.
                        field.transform.localScale = new Vector3(1, 0.75f, 1);
                        field.GetComponent<Animator>().Play("hit");
                        SoundController.Instance.PlaySound("Effect/Fight/spear");
                        // Started, not awaited: the small blast runs alongside the remaining
                        // waits.
                        StartCoroutine(HitEffect(hitPoint));
                        yield return new WaitForSeconds(0.1f);
                        StartCoroutine(FightController.SelfDestroy(field, 1f));
                        // Hit starts 0.1 seconds after the beam appears and is held for 0.3
                        // seconds before move is restored.
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    #endregion
                    commonAnim.Play("move");
                }
                break;
            // Projectile cases 6 to 9 share one pattern. A shell, mirrored by its negative x
            // scale, starts 10 units to the negative-x side of the hit point at a random height
            // and flies for 0.5 seconds to just short of it. It is destroyed on arrival while the
            // blast plays. For example, ranX = -1.1 and ranY = 0.05 fly the shell from (-10, 0.05)
            // to (-1.1, 0.05).
            case 6://炮台
                GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                {
                    float ranX = Random.Range(-1.2f, -1f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    // Start and end share ranY, so the flight is horizontal.
                    cannon.transform.localPosition = new Vector3(-10, ranY, 0);
                    cannon.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                }
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Destroyed immediately rather than through SelfDestroy, so the shell vanishes in
                // the same frame the impact blast appears.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 7://导弹车
                // Same as case 6, except that the missile also plays its fly animation and lands
                // closer, between -0.6 and -0.4.
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                {
                    float ranX = Random.Range(-0.6f, -0.4f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    missle.transform.localPosition = new Vector3(-10, ranY, 0);
                    missle.GetComponent<Animator>().Play("fly");
                    missle.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                }
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 8://要塞炮
                // Same timing and landing range as case 6, with the fortShell prefab.
                GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                {
                    float ranX = Random.Range(-1.2f, -1f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    fort.transform.localPosition = new Vector3(-10, ranY, 0);
                    fort.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                }
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 9://磁轨炮
                // Same timing and landing range as case 6, with the railgunShell prefab.
                GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                {
                    float ranX = Random.Range(-1.2f, -1f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    rail.transform.localPosition = new Vector3(-10, ranY, 0);
                    rail.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                }
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            // Follows case 1 step for step with the wave prefabs and wave sound; the shield branch
            // reuses the beamField sound.
            case 10://碎波发射器
                if (shield)
                {
                    Transform t = fieldPoints[Random.Range(0, fieldPoints.Length)];

                    GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField")) as GameObject;

                    field.transform.SetParent(t, false);
                    field.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    field.GetComponent<Animator>().Play("field");

                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));

                    yield return new WaitForSeconds(0.2f);

                }
                else
                {
                    GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(1, 0.75f, 1);
                    field.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(field, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Runs after either branch. In the shield branch it is the only state change,
                // because hit was never played there.
                commonAnim.Play("move");
                break;
            // Melee cases 11 to 17 share one script. A soldier prefab chosen by the attacker's
            // Mold is tinted with order and runs in from x = -7 to a random stop in front of the
            // hit point over 0.8 seconds. It attacks, triggers the blast and this unit's hit, then
            // turns by flipping its x scale and runs back to -7. The cases differ only in stop
            // range, scale, sound and the split of the hit timing.
            case 11://大刀
                {
                    // The prefab path is built from Mold: Mold 3 loads CloseSoldiers/unit3.
                    // Resources.Load returns null for a missing path, and Instantiate then throws.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject bladeSoldier = Instantiate(Resources.Load(path)) as GameObject;
                    bladeSoldier.transform.SetParent(hitPoint, false);
                    // The negative x scale mirrors the soldier to face this unit; it is set
                    // positive again before the retreat so the soldier faces away.
                    bladeSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    bladeSoldier.GetComponent<SwapColor>().Show(order);
                    float ranX = Random.Range(-0.5f, -0.3f);
                    float ranY = 0f;
                    // A small negative z offset, kept unchanged through both moves.
                    bladeSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    // The soldier's animations are driven on its first child, so the prefab must
                    // keep its Animator there.
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    // Delay between the attack animation and the impact: 0.4 seconds here and 0.3
                    // in cases 12, 15 and 16.
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // A killed unit keeps the hit pose here, and the dead block after the switch
                    // replaces it with dead.
                    if (!dead)
                    {
                        commonAnim.Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);
                    bladeSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    // SelfDestroy uses the same 0.8 seconds as the retreat, so the soldier is
                    // removed as it reaches x = -7. EnemyHit does not wait for this.
                    StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                }
                break;
            // Same script as case 11, but stops between -0.6 and -0.45, with the impact 0.3
            // seconds after the attack and hit held for 0.4 seconds.
            case 12://轻盾
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject axeSoldier = Instantiate(Resources.Load(path)) as GameObject;
                    axeSoldier.transform.SetParent(hitPoint, false);
                    axeSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    axeSoldier.GetComponent<SwapColor>().Show(order);
                    float ranX = Random.Range(-0.6f, -0.45f);
                    float ranY = 0f;
                    axeSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                    {
                        commonAnim.Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);
                    axeSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                }
                break;
            // Same as case 11 apart from the stop range of -0.7 to -0.5 and the blade sound.
            case 13://重锤
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject spearSoldier = Instantiate(Resources.Load(path)) as GameObject;
                    spearSoldier.transform.SetParent(hitPoint, false);
                    spearSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    spearSoldier.GetComponent<SwapColor>().Show(order);
                    float ranX = Random.Range(-0.7f, -0.5f);
                    float ranY = 0f;
                    spearSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnim.Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);
                    spearSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                }
                break;
            // Same timing and stop range as case 11, with the blade sound.
            case 14://匕首
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject daggerSoldier = Instantiate(Resources.Load(path)) as GameObject;
                    daggerSoldier.transform.SetParent(hitPoint, false);
                    daggerSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    daggerSoldier.GetComponent<SwapColor>().Show(order);
                    float ranX = Random.Range(-0.5f, -0.3f);
                    float ranY = 0f;
                    daggerSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnim.Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);
                    daggerSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                }
                break;
            // Stops farthest out of the soldier cases, between -1 and -0.7, with the 0.3 and 0.4
            // second timing of case 12.
            case 15://战戟
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject halberdSoldier = Instantiate(Resources.Load(path)) as GameObject;
                    halberdSoldier.transform.SetParent(hitPoint, false);
                    halberdSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    halberdSoldier.GetComponent<SwapColor>().Show(order);
                    float ranX = Random.Range(-1f, -0.7f);
                    float ranY = 0f;
                    halberdSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                    {
                        commonAnim.Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);
                    halberdSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                }
                break;
            // Stops between -0.6 and -0.4, with the timing of case 12.
            case 16://剑
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject swordSoldier = Instantiate(Resources.Load(path)) as GameObject;
                    swordSoldier.transform.SetParent(hitPoint, false);
                    swordSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    swordSoldier.GetComponent<SwapColor>().Show(order);
                    float ranX = Random.Range(-0.6f, -0.4f);
                    float ranY = 0f;
                    swordSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                    {
                        commonAnim.Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);
                    swordSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                }
                break;
            // A larger attacker at scale 1 instead of 0.75, stopping between -1.1 and -0.9. Both
            // the impact delay and the hit hold are 0.4 seconds, which makes this the longest
            // reaction at 1.7 seconds.
            case 17://泰坦铁拳
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject titanSoldier = Instantiate(Resources.Load(path)) as GameObject;
                    titanSoldier.transform.SetParent(hitPoint, false);
                    titanSoldier.transform.localScale = new Vector3(-1f, 1f, 1);
                    titanSoldier.GetComponent<SwapColor>().Show(order);
                    float ranX = Random.Range(-1.1f, -0.9f);
                    float ranY = 0f;
                    titanSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                    {
                        commonAnim.Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);
                    // Flips back to face away at the same full scale.
                    titanSoldier.transform.localScale = new Vector3(1f, 1f, 1);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                }
                break;
            // A whole fight unit prefab chosen by Mold rams in. It starts 20 units out at height
            // 0.2, moves over 0.8 seconds to a stop between -1.4 and -1, and triggers a big blast.
            // It then backs off to x = -12 over 0.6 seconds while SelfDestroy removes it, and its
            // scale stays mirrored during the retreat.
            case 19://楔缸
                {
                    #region 楔缸
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject ramShip = Instantiate(Resources.Load(path)) as GameObject;
                    ramShip.transform.SetParent(hitPoint, false);
                    ramShip.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                    // Hands the attacker's troop to the spawned unit through IFightUnit.
                    ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float ranX = Random.Range(-1.4f, -1f);
                    float ranY = 0.2f;
                    ramShip.transform.localPosition = new Vector3(-20, ranY, -0.01f);
                    ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    // Every Animator under the lastFire child of the ship's first child plays
                    // lastFireBig. The prefab must have that child, because Find returns null when
                    // it is missing.
                    Animator[] ta1 = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (var v in ta1)
                    {
                        v.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ramShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                    // The ram effect is parented to the first child of weapon1, so it travels with
                    // the ship.
                    effect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    // A big blast instead of the small one, started without waiting.
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnim.Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The retreat stops at -12 rather than returning to -20, and SelfDestroy uses
                    // the same 0.6 seconds as the move.
                    ramShip.transform.MoveToLocal(new Vector3(-12f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                    #endregion
                }
                break;
            // Same sequence as case 19, with the drill effect, a stop between -1.8 and -1.4, and a
            // 0.2-second gap before the blast, so it runs 1.4 seconds against 1.3.
            case 20://钻头
                {
                    #region muban
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject drillShip = Instantiate(Resources.Load(path)) as GameObject;
                    drillShip.transform.SetParent(hitPoint, false);
                    drillShip.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                    drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float ranX = Random.Range(-1.8f, -1.4f);
                    float ranY = 0.2f;
                    drillShip.transform.localPosition = new Vector3(-20, ranY, -0.01f);
                    drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    Animator[] ta1 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (var v in ta1)
                    {
                        v.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);

                    yield return new WaitForSeconds(0.8f);
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                    effect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnim.Play("move");
                    }
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(-12, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                    #endregion
                }
                break;
        }

        // Runs after every branch, including ids with no case. A killed unit gets the large
        // explosion at the same hit point and the dead animation, and ActiveFalse deactivates it
        // 1.5 seconds later; EnemyHit waits for that before it ends.
        if (dead)
        {
            GameObject obj = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            obj.transform.SetParent(hitPoint, false);
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            yield return StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Gives the dead animation 1.5 seconds before hiding the object. The object is deactivated,
    /// not destroyed.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    #region public
    /// <summary>
    /// Stores the troop and tints the body by its faction. The faction is passed as it is, without
    /// the above-16 substitution that EnemyHit applies.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// This unit always counts as a single soldier.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    #endregion

    #region private
    /// <summary>
    /// Small impact blast, jittered up to 0.1 in x and y around the hit point so repeated hits do
    /// not land on exactly the same spot; its animation plays on the first child. Callers in this
    /// class start it with StartCoroutine without yielding on it, so its 0.7-second SelfDestroy
    /// runs alongside the rest of EnemyHit.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject smallBlust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        smallBlust.transform.SetParent(hitPoint, false);
        smallBlust.transform.localScale = new Vector3(1, 1, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        smallBlust.transform.localPosition = new Vector3(ranX, ranY, 0f);
        smallBlust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(smallBlust, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect, but with the blustS prefab, the bigBlust sound and the blust state. The
    /// ramming cases 19 and 20 use it, while the death explosion in EnemyHit spawns blustS
    /// directly, without jitter.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject bigBlust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        bigBlust.transform.SetParent(hitPoint, false);
        bigBlust.transform.localScale = new Vector3(1, 1, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        bigBlust.transform.localPosition = new Vector3(ranX, ranY, 0f);
        bigBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(bigBlust, 0.7f));
    }
    #endregion
}
