/*
 * Drives the battle visuals of one fight unit: coroutines play its entry, its idle stand, its
 * outgoing weapon fire and the impact of an enemy weapon, plus a death sequence that ends by
 * deactivating the GameObject. Each public coroutine first restarts every lastFire animator. It
 * then spawns effect prefabs from Resources, parents them under the serialized weapon or hit point
 * transforms and times them with WaitForSeconds, so a caller that yields on it waits for the whole
 * action. EnemyHit chooses its visual by the attacking weapon's id and shares commonAnim,
 * hitPoints and the private effect coroutines. Awake sets the animators' starting states.
 */
using System.Collections;
using UnityEngine;

public class FightUnit39 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Local-space start of the entry move, 5 units along x; Move snaps here and then travels to
    /// standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0f, 0f);

    /// <summary>
    /// Local-space resting position, the local origin, used as the end of Move and the snap target
    /// of Stand.
    /// </summary>
    private Vector3 standPoint = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Parents for the launch effects of weaponOrder 0 in Attack; one effect is spawned per entry,
    /// in array order.
    /// </summary>
    public Transform[] weapon1Points;

    /// <summary>
    /// Parents for the fog and shell effects of weaponOrder 1 in Attack; one pair per entry.
    /// </summary>
    public Transform[] weapon2Points;

    /// <summary>
    /// Candidate impact anchors: EnemyHit, DeadEffect and DeadBlust each pick one at random.
    /// Random.Range with int bounds excludes the upper bound, so the index stays within
    /// 0..Length-1, and the array needs at least one entry.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// Animators kept disabled from Awake until the death branch of EnemyHit enables them and plays
    /// "hurt".
    /// </summary>
    public Animator[] breakPart;

    /// <summary>
    /// Animators that every public coroutine restarts on "lastFire"; the death branch disables
    /// them.
    /// </summary>
    public Animator[] lastFire;

    /// <summary>
    /// Main animator of the unit, switched between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Troop assigned through SetTroop.
    /// </summary>
    private Troop troop;

    /// <summary>
    /// Renderer whose SwapColor component SetTroop recolors with the troop's faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Sets the starting animator states before any coroutine runs: break parts frozen, lastFire
    /// and commonAnim running, commonAnim in "normal".
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            // Disabling the Animator component holds these parts still until the death branch
            // turns them back on.
            breakPart[i].enabled = false;
        }
        for (int j = 0; j < lastFire.Length; j++)
        {
            lastFire[j].enabled = true;
        }
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Entry coroutine: snaps the unit to beginPoint and moves it to standPoint over one second,
    /// then yields for that same second, so a caller that yields on Move resumes once the unit has
    /// arrived.
    /// </summary>
    public IEnumerator Move()
    {
        for (int j = 0; j < lastFire.Length; j++)
        {
            lastFire[j].Play("lastFire");
        }
        // The snap comes first, so the move always starts 5 units right of the resting spot,
        // wherever the unit was.
        base.transform.localPosition = beginPoint;
        // MoveToLocal is given the target, a 1-second duration and linear easing; the following
        // one-second wait matches that duration.
        base.transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Places the unit at standPoint with no movement and waits one frame (yield return 0), for
    /// units that skip the entry move.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int j = 0; j < lastFire.Length; j++)
        {
            lastFire[j].Play("lastFire");
        }
        base.transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Outgoing fire: weaponOrder 0 spawns a launch effect at every weapon1 point, and 1 spawns a
    /// fog puff plus a travelling shell at every weapon2 point. Any other value only restarts
    /// lastFire and ends at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int j = 0; j < lastFire.Length; j++)
        {
            lastFire[j].Play("lastFire");
        }
        // Branch 0 waits 0.01 s per point and then 1 s more. With 4 weapon1 points the caller
        // waits 4 × 0.01 + 1 = 1.04 s.
        if (weaponOrder == 0)
        {
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // Resources.Load returns an Object, and the cast with as gives a GameObject
                // reference for the instantiated copy.
                GameObject spear = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch")) as GameObject;
                // SetParent with worldPositionStays false keeps the prefab's local transform, so
                // the effect sits exactly on the weapon point.
                spear.transform.SetParent(weapon1Points[i], false);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spear.GetComponent<Animator>().Play("launch");
                // The short wait staggers consecutive launches, and this point's sound plays just
                // after its effect starts.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // The effect is handed to FightController.SelfDestroy with a 1-second delay,
                // started as a coroutine on this unit.
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
            }
            yield return new WaitForSeconds(1f);
        }
        else if (weaponOrder == 1)
        {
            // Branch 1 waits 0.1 s per point and then 0.3 s. With 3 weapon2 points the caller
            // waits 3 × 0.1 + 0.3 = 0.6 s.
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                GameObject fog = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")) as GameObject;
                fog.transform.SetParent(weapon2Points[i], false);
                fog.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                // The fog prefab keeps its Animator on a child, so GetComponentInChildren is used
                // instead of GetComponent.
                fog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(fog, 0.5f));
                GameObject cannon = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                cannon.transform.SetParent(weapon2Points[i], false);
                cannon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                // The shell starts half a unit left of the weapon point and is sent to x = -10 in
                // the point's local space over 1 s, the same delay passed to SelfDestroy.
                cannon.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
                cannon.transform.MoveToLocal(new Vector3(-10f, 0f, 0f), 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(cannon, 1f));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Plays the impact of an enemy weapon on this unit, chosen by enemyWeapon.id, and then the
    /// death sequence if dead is true. An id without a case skips the impact visual entirely,
    /// though a true dead flag still runs the death branch. Case durations before the death check,
    /// traced from the waits: 1 and 10 take 0.4 s; 6 to 9 take 0.8 s; 11 to 16 take 1.6 s; 17 takes
    /// 1.7 s; 19 takes 1.3 s; 20 takes 1.4 s.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int j = 0; j < lastFire.Length; j++)
        {
            lastFire[j].Play("lastFire");
        }
        // One hit point is drawn per call and reused by every effect of the chosen case and by the
        // death blast.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        int faction = enemy.Faction;
        // Faction values above 16 are replaced with 0 before being handed to SwapColor in the
        // soldier cases. For example, 20 becomes 0 while 16 is kept. SetTroop does no such
        // clamping on its own faction.
        if (faction > 16)
        {
            faction = 0;
        }
        switch (enemyWeapon.id)
        {
            // Instant hit: a beam effect appears on the hit point together with the small hit
            // effect, and commonAnim flashes "hit" for 0.3 s.
            case 1:
                {
                    GameObject spear = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                    spear.transform.SetParent(hitPoint, false);
                    spear.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    spear.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // SelfDestroy starts only after the 0.1 s wait, so the effect's removal is
                    // counted from that point, 1.1 s after it appeared.
                    StartCoroutine(FightController.SelfDestroy(spear, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // In the non-soldier cases "normal" is restored even when dead is true; the
                    // death branch then replaces it with "dead".
                    commonAnim.Play("normal");
                    break;
                }
            // Projectile case: a shell spawned 10 units left of the hit point flies in over 0.5 s
            // and is destroyed on arrival, when the hit effect starts.
            case 6:
                {
                    GameObject cannon2 = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    cannon2.transform.SetParent(hitPoint, false);
                    // A negative x scale mirrors the prefab so that it faces along its flight from
                    // the left.
                    cannon2.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    // The landing x is drawn in [-0.7, -0.5] and the y in [-0.1, 0.1]. The same y
                    // is used for the start point, so the flight is horizontal; for example, y =
                    // 0.05 flies from (-10, 0.05) to about (-0.6, 0.05).
                    float ranX = Random.Range(-0.7f, -0.5f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    cannon2.transform.localPosition = new Vector3(-10f, ranY, 0f);
                    cannon2.transform.MoveToLocal(new Vector3(ranX, ranY, 0f), 0.5f, EasingEquations.Linear);
                    // This wait matches the 0.5 s flight, so the Destroy below runs when the shell
                    // reaches its landing point.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Object.Destroy(cannon2);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            // Same flight pattern as case 6 with a missile prefab, whose "fly" animation plays
            // during the flight and whose landing x range, [-0.2, 0], lies closer to the hit
            // point.
            case 7:
                {
                    GameObject missle = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    missle.transform.SetParent(hitPoint, false);
                    missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    float ranX = Random.Range(-0.2f, 0f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    missle.transform.localPosition = new Vector3(-10f, ranY, 0f);
                    missle.GetComponent<Animator>().Play("fly");
                    missle.transform.MoveToLocal(new Vector3(ranX, ranY, 0f), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Object.Destroy(missle);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            // Same flight, timing and landing range as case 6, using the fortShell prefab.
            case 8:
                {
                    GameObject fort = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    fort.transform.SetParent(hitPoint, false);
                    fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    float ranX = Random.Range(-0.7f, -0.5f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    fort.transform.localPosition = new Vector3(-10f, ranY, 0f);
                    fort.transform.MoveToLocal(new Vector3(ranX, ranY, 0f), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Object.Destroy(fort);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            // Same flight, timing and landing range as case 6, using the railgunShell prefab.
            case 9:
                {
                    GameObject rail = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    rail.transform.SetParent(hitPoint, false);
                    rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    float ranX = Random.Range(-0.7f, -0.5f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    rail.transform.localPosition = new Vector3(-10f, ranY, 0f);
                    rail.transform.MoveToLocal(new Vector3(ranX, ranY, 0f), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Object.Destroy(rail);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            // Same instant-hit sequence as case 1 with the wave prefab and its own sound.
            case 10:
                {
                    GameObject wave = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                    wave.transform.SetParent(hitPoint, false);
                    wave.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    wave.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(wave, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            // Close-combat case: a soldier prefab chosen by the enemy unit's Mold is tinted with
            // the clamped faction, walks in from x = -7, attacks, and walks back out. Cases 12 to
            // 17 repeat this with different landing ranges, scales and wait splits.
            case 11:
                {
                    // The path is built by string concatenation, so Mold 5 loads
                    // "Prefabs/Battle/FightEffect/CloseSoldiers/unit5". The prefab needs a
                    // SwapColor on its root and an Animator on its first child.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject bladeSoldier = Object.Instantiate(Resources.Load(path)) as GameObject;
                    bladeSoldier.transform.SetParent(hitPoint, false);
                    bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    bladeSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = Random.Range(-0.3f, -0.2f);
                    float ranY = 0f;
                    // The soldier starts 7 units left at a z of -0.01, and that z is kept for both
                    // legs of the move.
                    bladeSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    // Waits out the 0.8 s approach before the attack animation starts.
                    yield return new WaitForSeconds(0.8f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    // The 0.4 s gap between the attack animation and the hit lets the attack play
                    // before the impact effect appears.
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // When the unit is dying, the "hit" state is left in place for the death
                    // branch to replace with "dead".
                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);
                    // Flipping x scale back to positive mirrors the soldier so it faces away as it
                    // retreats.
                    bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    // The 0.8 s passed to SelfDestroy matches the 0.8 s retreat. EnemyHit does not
                    // wait for the retreat: the death check runs while the soldier is still
                    // leaving.
                    StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                    break;
                }
            // Same close-combat sequence as case 11, landing in [-0.3, -0.2], with the hit at 0.3
            // s after the attack and 0.4 s on "hit".
            case 12:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject axeSoldier = Object.Instantiate(Resources.Load(path)) as GameObject;
                    axeSoldier.transform.SetParent(hitPoint, false);
                    axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    axeSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = Random.Range(-0.3f, -0.2f);
                    float ranY = 0f;
                    axeSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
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
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);
                    axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                    break;
                }
            // Same close-combat sequence as case 11, with the landing range widened to [-0.4,
            // -0.2].
            case 13:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject spearSoldier = Object.Instantiate(Resources.Load(path)) as GameObject;
                    spearSoldier.transform.SetParent(hitPoint, false);
                    spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    spearSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = Random.Range(-0.4f, -0.2f);
                    float ranY = 0f;
                    spearSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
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
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);
                    spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                    break;
                }
            // Same close-combat sequence as case 11, landing in [-0.35, -0.2].
            case 14:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject daggerSoldier = Object.Instantiate(Resources.Load(path)) as GameObject;
                    daggerSoldier.transform.SetParent(hitPoint, false);
                    daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    daggerSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = Random.Range(-0.35f, -0.2f);
                    float ranY = 0f;
                    daggerSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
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
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);
                    daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                    break;
                }
            // Same sequence as case 12, landing farther from the hit point, in [-0.75, -0.6].
            case 15:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject halberdSoldier = Object.Instantiate(Resources.Load(path)) as GameObject;
                    halberdSoldier.transform.SetParent(hitPoint, false);
                    halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    halberdSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = Random.Range(-0.75f, -0.6f);
                    float ranY = 0f;
                    halberdSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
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
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);
                    halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                    break;
                }
            // Same sequence as case 12, landing in [-0.45, -0.25].
            case 16:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject swordSoldier = Object.Instantiate(Resources.Load(path)) as GameObject;
                    swordSoldier.transform.SetParent(hitPoint, false);
                    swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    swordSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = Random.Range(-0.45f, -0.25f);
                    float ranY = 0f;
                    swordSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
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
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);
                    swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                    break;
                }
            // Larger soldier: scale 0.75 instead of 0.5 and a fixed y of -0.1. The hit comes 0.4 s
            // after the attack, and "hit" is held for 0.4 s.
            case 17:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject titanSoldier = Object.Instantiate(Resources.Load(path)) as GameObject;
                    titanSoldier.transform.SetParent(hitPoint, false);
                    titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                    titanSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = Random.Range(-0.6f, -0.5f);
                    float ranY = -0.1f;
                    titanSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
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
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);
                    // The retreat keeps the larger 0.75 scale, only flipping its sign.
                    titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                    break;
                }
            // Ship ram case: the enemy's own fight unit prefab, loaded by Mold, is mirrored, given
            // the enemy troop through IFightUnit.SetTroop, and flown in from x = -10. It strikes
            // with the ram effect and then backs off to x = -6.
            case 19:
                {
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    // Mold 3, for example, gives "Prefabs/Battle/Fight/fightUnit3". The prefab
                    // needs an IFightUnit on its root and a first child holding an Animator plus
                    // "lastFire" and "weapon1" children.
                    GameObject ramShip = Object.Instantiate(Resources.Load(path)) as GameObject;
                    ramShip.transform.SetParent(hitPoint, false);
                    // A full -1 x scale mirrors the attacker at its normal size so it faces this
                    // unit.
                    ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                    ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float ranX = Random.Range(-1f, -0.8f);
                    float ranY = 0.16f;
                    ramShip.transform.localPosition = new Vector3(-10f, ranY, -0.01f);
                    ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    // Every Animator under the attacker's lastFire child is switched to the
                    // "lastFireBig" state for the approach.
                    Animator[] fireAnimators = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator animator in fireAnimators)
                    {
                        animator.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ramShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    // After the 0.8 s approach, the next statement attaches the ram effect under
                    // the first child of the attacker's weapon1 transform, so the effect moves
                    // with the ship.
                    yield return new WaitForSeconds(0.8f);
                    (Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject).transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    // The big blast comes 0.1 s after the ram sound.
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The retreat stops at x = -6 and takes 0.6 s, the same delay given to
                    // SelfDestroy, so the ship is removed there.
                    ramShip.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                    break;
                }
            // Same ram sequence as case 19 with the drill effect, a landing x in [-1.2, -1] and a
            // 0.2 s gap before the big blast.
            case 20:
                {
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject drillShip = Object.Instantiate(Resources.Load(path)) as GameObject;
                    drillShip.transform.SetParent(hitPoint, false);
                    drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                    drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float ranX = Random.Range(-1.2f, -1f);
                    float ranY = 0.16f;
                    drillShip.transform.localPosition = new Vector3(-10f, ranY, -0.01f);
                    drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    Animator[] fireAnimators = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator animator in fireAnimators)
                    {
                        animator.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    (Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject).transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                    break;
                }
        }
        // Death sequence: a large blast on the chosen hit point, commonAnim in "dead", break parts
        // animated, staggered extra explosions, and deactivation 1.5 s later.
        if (dead)
        {
            GameObject blust = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // The break-part animators were disabled in Awake, so they must be re-enabled before
            // "hurt" can play.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // The lastFire animators stop here, so later lastFire restarts have no running
            // animator to act on.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // Starts the delayed deactivation; EnemyHit returns straight away without waiting for
            // it.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Waits 1.5 s and then deactivates the unit's GameObject. Deactivation stops every coroutine
    /// on this object, and the delay lets DeadEffect (last spawn at 1.25 s) and DeadBlust (last at
    /// 1.2 s) finish spawning first.
    /// </summary>
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolors the body sprite with its Faction through SwapColor, unclamped.
    /// Case 19 and case 20 call this on a freshly loaded attacker prefab.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Always reports one soldier for this unit.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Spawns the small hit effect at a random offset of up to 0.1 on each axis around the hit
    /// point and plays its "hit" animation on the first child. It yields on SelfDestroy, so it
    /// finishes when that coroutine does.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject signal = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        signal.transform.SetParent(hitPoint, false);
        signal.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        signal.transform.localPosition = new Vector3(ranX, ranY, 0f);
        signal.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Because it yields on the nested coroutine, a caller yielding on HitEffect would wait for
        // it too; EnemyHit instead starts it and continues without waiting.
        yield return StartCoroutine(FightController.SelfDestroy(signal, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect but with the blustS prefab, its "blust" animation and a larger sound; used
    /// by the ship ram cases.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject signal = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        signal.transform.SetParent(hitPoint, false);
        signal.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        signal.transform.localPosition = new Vector3(ranX, ranY, 0f);
        signal.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(signal, 0.7f));
    }

    /// <summary>
    /// Fires five small hit effects 0.25 s apart, each on a freshly drawn random hit point, so the
    /// last one starts 1.25 s after the death branch began.
    /// </summary>
    private IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Fires three blustS explosions 0.4 s apart, at 0.4, 0.8 and 1.2 s, each on a random hit point
    /// with a random offset of up to 0.1 per axis. Each explosion is handed to SelfDestroy with a
    /// 0.7 s delay.
    /// </summary>
    private IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float ranX = Random.Range(-0.1f, 0.1f);
            float ranY = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(ranX, ranY, 0f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
