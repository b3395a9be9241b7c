/*
 * Plays the battle-scene animations for one fighting unit that implements IFightUnit: coming on
 * screen, standing, its two attacks, and the sequence shown when an enemy hits or destroys it.
 * Each public action is a coroutine that a caller runs and waits on. Where an action waits, the
 * wait matches the duration passed to MoveToLocal, so the caller resumes only after that time has
 * passed. The isLeave flag links Attack and Stand: a weapon-0 attack leaves the unit at
 * leavePoint, and the next Stand flies it back in from beginPoint. EnemyHit picks a random hit
 * point and spawns visuals chosen by the attacking weapon id; on death it starts DeadEffect,
 * DeadBlust and ActiveFalse, which run in parallel.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Expects every serialized array and Animator below to be assigned in the prefab. hitPoints must
/// be non-empty, because several methods index it with Random.Range(0, hitPoints.Length).
/// </summary>
public class FightUnit58 : MonoBehaviour, IFightUnit
{
    public Transform weapon1Point;
    /// <summary>
    /// Muzzles used by weapon order 1. Attack spawns one smoke puff and one shell at each entry, in
    /// array order, 0.1 s apart.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Anchors where incoming projectiles, impacts and death explosions are parented. One is drawn
    /// at random for each hit, so effects land at varied spots on the body.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Damage-part animators. Awake disables them, and they stay disabled until death, when each is
    /// enabled and sent to its "hurt" state.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine-flame animators. Each action switches them between the "lastFire" and "lastFireBig"
    /// states, and death disables them.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator, moved between its "normal", "hit" and "dead" states by the methods below.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Assigned by SetTroop. In this class it is read only inside SetTroop, to colour the body.
    /// </summary>
    private Troop troop;
    public SpriteRenderer body;
    /// <summary>
    /// True after a weapon-0 attack has moved the unit out to leavePoint. Stand reads it to bring
    /// the unit back in, and both Move and Stand clear it.
    /// </summary>
    private bool isLeave;

    /// <summary>
    /// Puts the animators into the resting state before any action runs: break parts frozen so no
    /// damage shows, flames running, body in "normal".
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
        commonAnim.Play("normal");

    }

    /// <summary>
    /// Local x positions: a unit enters from +5, rests at 0, and a weapon-0 attack carries it to
    /// -10.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    private Vector3 standPoint = new Vector3(0, 0, 0);
    private Vector3 leavePoint = new Vector3(-10, 0, 0);
    /// <summary>
    /// Entry animation: the unit snaps to beginPoint and is sent to standPoint with a 1 s duration.
    /// The 1 s wait holds the caller for that same time. isLeave is cleared so that a later Stand
    /// does not replay the re-entry.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Snapping first means the move always starts 5 units right of the rest spot, whatever
        // position the unit was left at.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        isLeave = false;
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Returns the unit to its rest pose. After a weapon-0 attack the unit is still at leavePoint,
    /// so it is first warped to beginPoint and flown in over 0.5 s with big flames. Otherwise this
    /// only resets the flames and position, and it ends after one frame.
    /// </summary>
    public IEnumerator Stand()
    {
        if (isLeave)
        {
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].Play("lastFireBig");
            }
            transform.localPosition = beginPoint;
            transform.MoveToLocal(standPoint, 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            // Cleared only after the wait, so isLeave stays true while the re-entry move is
            // running.
            isLeave = false;

        }
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Hard-sets the rest position in both branches, so the unit ends at standPoint even when
        // no move ran.
        transform.localPosition = standPoint;

        // Yielding 0 makes the caller resume on the next frame instead of the same one.
        yield return 0;
    }
    /// <summary>
    /// Plays the unit's own attack, chosen by weaponOrder. Order 0 charges the whole unit out to
    /// leavePoint, and order 1 fires from every weapon2Points entry. Any other value only resets
    /// the flames and finishes at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        // Flames are reset first; the weapon-0 branch then overrides them with the big flame.
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        if (weaponOrder == 0)
        {
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].Play("lastFireBig");
            }
            commonAnim.Play("normal");
            // Leaves the unit at leavePoint and sets isLeave, so the following Stand must bring it
            // back. The 0.8 s wait matches the move duration.
            transform.MoveToLocal(leavePoint, 0.8f, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            isLeave = true;
            yield return new WaitForSeconds(0.8f);
        }
        else if (weaponOrder == 1)
        {
            // Example with two muzzles: shots at 0 s and 0.1 s, a 0.1 s wait after each, then 0.3
            // s more. The coroutine therefore ends 0.5 s after it starts, while the last shell's 1
            // s move is still under way.
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                // If the prefab path is not found, Resources.Load returns null and Instantiate
                // throws, ending this coroutine part-way through the muzzle loop.
                GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                // Passing false to SetParent keeps the prefab's local values relative to the
                // muzzle, so the scale and position set next are in muzzle space.
                fog.transform.SetParent(weapon2Points[i], false);
                fog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                fog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(fog, 0.5f));

                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                cannon.transform.SetParent(weapon2Points[i], false);
                cannon.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                // The shell starts half a unit ahead of the muzzle and is sent to local x -10. The
                // 1 s delay handed to SelfDestroy equals that move time.
                cannon.transform.localPosition = new Vector3(-0.5f, 0, 0);
                cannon.transform.MoveToLocal(new Vector3(-10, 0, 0), 1, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(cannon, 1f));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }
    /// <summary>
    /// Shows this unit taking a hit from the enemy's weapon, then plays the death sequence if dead
    /// is true. The switch picks the visuals by enemyWeapon.id. Ids not listed in it draw nothing,
    /// but still reach the death block.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)//被攻击
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // One hit point is drawn per call and reused by the projectile, the impact and the death
        // explosion, so all of them appear at the same spot.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // Factions above 16 fall back to 0 before being passed to SwapColor.Show for spawned
        // soldiers. For example, 17 becomes 0, while 16 is kept.
        int faction = enemy.Faction;
        if (faction > 16)
        {
            faction = 0;
        }
        switch (enemyWeapon.id)
        {
            // Instant hit: the beam plays on the hit point right away, and the whole case takes
            // 0.4 s (0.1 + 0.3).
            case 1:
                {
                    GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    spear.transform.SetParent(hitPoint, false);
                    spear.transform.localScale = new Vector3(1, 0.5f, 1);
                    spear.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // The beam is handed to SelfDestroy 0.1 s after it spawns, with a further 1 s
                    // delay.
                    StartCoroutine(FightController.SelfDestroy(spear, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;

            // Projectile cases 6 to 9 share one flow. The projectile spawns at local x -10 on the
            // hit point and is sent to a random spot just left of it in 0.5 s; then comes the
            // impact and flinch, 0.8 s in all.
            case 6://舰炮
                {
                    GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                    cannon.transform.SetParent(hitPoint, false);
                    // Negative x scale mirrors the shell horizontally, the reverse of the +0.5
                    // used for this unit's own outgoing shells.
                    cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    // Random.Range with floats includes both ends, so the shell lands in x
                    // -0.7..-0.5, y -0.1..0.1. For example, -0.6 and 0.05 put it 0.6 left of the
                    // hit point and 0.05 above it.
                    float randomX = Random.Range(-0.7f, -0.5f);
                    float randomY = Random.Range(-0.1f, 0.1f); ;
                    cannon.transform.localPosition = new Vector3(-10, randomY, 0);
                    cannon.transform.MoveToLocal(new Vector3(randomX, randomY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    // The projectile is destroyed directly at impact rather than through
                    // SelfDestroy, so it disappears on the same frame the hit effect starts.
                    Destroy(cannon);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            case 7:
                {
                    GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    missle.transform.SetParent(hitPoint, false);
                    missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    // The missile lands closer than the shells, at x -0.2..0, and plays its own
                    // "fly" animation during the approach.
                    float randomX = Random.Range(-0.2f, 0.0f);
                    float randomY = Random.Range(-0.1f, 0.1f); ;
                    missle.transform.localPosition = new Vector3(-10, randomY, 0);
                    missle.GetComponent<Animator>().Play("fly");
                    missle.transform.MoveToLocal(new Vector3(randomX, randomY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(missle);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            case 8:
                {
                    // Same timing and landing range as case 6 (x -0.7..-0.5); only the prefab
                    // differs.
                    GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    fort.transform.SetParent(hitPoint, false);
                    fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float randomX = Random.Range(-0.7f, -0.5f);
                    float randomY = Random.Range(-0.1f, 0.1f); ;
                    fort.transform.localPosition = new Vector3(-10, randomY, 0);
                    fort.transform.MoveToLocal(new Vector3(randomX, randomY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(fort);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            case 9:
                {
                    // Railgun shell: the same flow and 0.8 s length as cases 6 and 8.
                    GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                    rail.transform.SetParent(hitPoint, false);
                    rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float randomX = Random.Range(-0.7f, -0.5f);
                    float randomY = Random.Range(-0.1f, 0.1f); ;
                    rail.transform.localPosition = new Vector3(-10, randomY, 0);
                    rail.transform.MoveToLocal(new Vector3(randomX, randomY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(rail);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            // Same instant-hit timing as case 1 (0.4 s), with the wave prefab and sound.
            case 10:
                {
                    GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    wave.transform.SetParent(hitPoint, false);
                    wave.transform.localScale = new Vector3(1, 0.5f, 1);
                    wave.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(wave, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            // Melee cases 11 to 17 spawn the attacking soldier, chosen by enemy.unit.Mold, at
            // local x -7. It runs in over 0.8 s, attacks, and this unit flinches; then it is
            // turned round and sent back to x -7. Here the waits are 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s
            // before the retreat starts. The coroutine ends there, while the retreat runs on by
            // itself.
            case 11://大刀
                {
                    // The soldier prefab needs SwapColor on its root and an Animator on its first
                    // child, since the lines below fetch both without checks.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(path));
                    bladeSoldier.transform.SetParent(hitPoint, false);
                    bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    bladeSoldier.GetComponent<SwapColor>().Show(faction);
                    float randomX = Random.Range(-0.3f, -0.2f);
                    float randomY = 0;
                    bladeSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // When dead, the body is left in "hit" so the death block can switch it
                    // straight to "dead".
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // Setting x scale positive turns the soldier around before it runs back to x
                    // -7. SelfDestroy gets the same 0.8 s as the move.
                    bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                }
                break;
            // The axe timing swaps the two middle waits (0.3 s before impact, 0.4 s after), so the
            // total stays 1.6 s.
            case 12://斧兵
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(path));
                    axeSoldier.transform.SetParent(hitPoint, false);
                    axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    axeSoldier.GetComponent<SwapColor>().Show(faction);
                    float randomX = Random.Range(-0.3f, -0.2f);
                    float randomY = 0;
                    axeSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                }
                break;
            // The spear soldier stops in x -0.4..-0.2, a little farther out than the blade and axe
            // at -0.3..-0.2.
            case 13://长枪
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(path));
                    spearSoldier.transform.SetParent(hitPoint, false);
                    spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    spearSoldier.GetComponent<SwapColor>().Show(faction);
                    float randomX = Random.Range(-0.4f, -0.2f);
                    float randomY = 0;
                    spearSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                }
                break;
            // The dagger soldier stops in x -0.35..-0.2 and uses the same 0.4/0.3 timing as case
            // 11.
            case 14://匕首
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(path));
                    daggerSoldier.transform.SetParent(hitPoint, false);
                    daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    daggerSoldier.GetComponent<SwapColor>().Show(faction);
                    float randomX = Random.Range(-0.35f, -0.2f);
                    float randomY = 0;
                    daggerSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                }
                break;
            // The halberd soldier stops farthest out of the foot soldiers, at x -0.75..-0.6, and
            // uses the axe timing.
            case 15://长戟
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(path));
                    halberdSoldier.transform.SetParent(hitPoint, false);
                    halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    halberdSoldier.GetComponent<SwapColor>().Show(faction);
                    float randomX = Random.Range(-0.75f, -0.6f);
                    float randomY = 0;
                    halberdSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                }
                break;
            // The sword soldier stops in x -0.45..-0.25 and uses the axe timing.
            case 16://单手剑
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(path));
                    swordSoldier.transform.SetParent(hitPoint, false);
                    swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    swordSoldier.GetComponent<SwapColor>().Show(faction);
                    float randomX = Random.Range(-0.45f, -0.25f);
                    float randomY = 0;
                    swordSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                }
                break;
            // The titan is drawn at 0.75 instead of 0.5 and placed 0.1 lower. With waits of 0.8 +
            // 0.4 + 0.4 + 0.1 it is the longest melee case, at 1.7 s.
            case 17://泰坦
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(path));
                    titanSoldier.transform.SetParent(hitPoint, false);
                    titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    titanSoldier.GetComponent<SwapColor>().Show(faction);
                    float randomX = Random.Range(-0.6f, -0.5f);
                    float randomY = -0.1f;
                    titanSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                }
                break;

            // Ram: a whole enemy fight-unit prefab (fightUnit + Mold) is spawned mirrored at local
            // x -10, given the enemy troop, and driven to x -1..-0.8. The impact uses HitEffectBig
            // instead of HitEffect, and the waits total 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s before it
            // backs off.
            case 19://突角
                {
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject ramShip = (GameObject)Instantiate(Resources.Load(path));
                    ramShip.transform.SetParent(hitPoint, false);
                    ramShip.transform.localScale = new Vector3(-1f, 1, 1);
                    ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float randomX = Random.Range(-1f, -0.8f);
                    float randomY = 0.16f;
                    ramShip.transform.localPosition = new Vector3(-10, randomY, -0.01f);
                    ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    // The spawned prefab must have a first child holding an Animator, with
                    // "lastFire" and "weapon1" children under it; "weapon1" needs at least one
                    // child of its own. All of these are looked up by name without checks.
                    Animator[] firelist = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator anim in firelist)
                    {
                        anim.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ramShip.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    GameObject rameffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                    // The ram effect is parented to the attacker's weapon, so it follows the ship
                    // rather than this unit.
                    rameffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // Backs off only to x -6, not to the -10 it came from, over 0.6 s. SelfDestroy
                    // uses the same 0.6 s.
                    ramShip.transform.MoveToLocal(new Vector3(-6f, randomY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                }
                break;
            // Drill: the same as case 19, but it lands at x -1.2..-1 and pauses 0.2 s instead of
            // 0.1 s, for 1.4 s before backing off.
            case 20://钻角
                {
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject drillShip = (GameObject)Instantiate(Resources.Load(path));
                    drillShip.transform.SetParent(hitPoint, false);
                    drillShip.transform.localScale = new Vector3(-1f, 1, 1);
                    drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float randomX = Random.Range(-1.2f, -1f);
                    float randomY = 0.16f;
                    drillShip.transform.localPosition = new Vector3(-10, randomY, -0.01f);
                    drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    Animator[] firelist = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator anim in firelist)
                    {
                        anim.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    GameObject drilleffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                    drilleffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(-6f, randomY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                }
                break;
        }
        // The death block runs after the weapon case has finished, so the explosion follows the
        // final hit. It starts three parallel coroutines and returns without waiting for them.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            commonAnim.Play("dead");
            // Enabling the break parts is what first lets their animators run, since Awake
            // disabled them.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Flames stop because their animators are disabled.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // Hides the unit 1.5 s later, after DeadEffect (5 × 0.25 = 1.25 s) and DeadBlust (3 ×
            // 0.4 = 1.2 s) have spawned their last effects.
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// In Unity, deactivating a GameObject also stops every coroutine still running on its
    /// MonoBehaviours.
    /// </summary>
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and colours the body by its faction as given; unlike EnemyHit, no fallback
    /// to 0 for factions above 16 is applied here.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// Always reports one, whatever troop was assigned.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Small impact: spawns hitEffect at a random offset of up to 0.1 in x and y around hitPoint.
    /// It yields on the SelfDestroy coroutine, so it ends when that one does; callers start it
    /// without waiting on it.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomX = Random.Range(-0.1f, 0.1f);
        float randomY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(randomX, randomY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Same placement as HitEffect, with the blustS prefab, its "blust" state and the big blast
    /// sound. Only the ram and drill impacts use it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomX = Random.Range(-0.1f, 0.1f);
        float randomY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(randomX, randomY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Five small hits at 0.25 s steps. Each draws its own hit point, so the same point can come up
    /// more than once.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }
    /// <summary>
    /// Three big blasts at 0.4, 0.8 and 1.2 s. Each uses the same prefab, offset range and 0.7 s
    /// SelfDestroy delay as HitEffectBig, on a newly drawn hit point.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float randomX = Random.Range(-0.1f, 0.1f);
            float randomY = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(randomX, randomY, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
