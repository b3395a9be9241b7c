/*
 * Drives the battle-scene visuals of one ship: engine-trail animators, launch effects at its
 * weapon points, effects of incoming attacks at its hit points, and a destruction sequence. Move,
 * Stand, Attack and EnemyHit are coroutines that a caller runs and waits on, and their
 * WaitForSeconds lengths set how long each step holds that caller. EnemyHit picks an effect branch
 * from the attacker's weapon id and plays it at a randomly drawn hit point. When its dead flag is
 * set, it then starts the explosion coroutines and a timed deactivation. The shared commonAnim
 * animator moves among its "normal", "hit" and "dead" states across these calls.
 */
using UnityEngine;
using System.Collections;
using TransformAnimation;

/// <summary>
/// 90度战斗船身
/// </summary>
public class FightUnit90 : MonoBehaviour, IFightUnit
{
    /// <summary>
    //第一个武器发射的点（远程）
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    //第二个武器发射的点（远程）
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    //受击点（远程）
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    //可能被屏蔽的点（以太场）
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// 破损的位置
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// 尾焰
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// 通用动画，被攻击时播放
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Troop this ship represents, assigned in SetTroop; its Faction selects the hull colour.
    /// </summary>
    private Troop troop;

    /// <summary>
    /// 船身
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Puts the ship in its idle look before any battle coroutine runs. Damage-part animators stay
    /// off until the dead branch of EnemyHit turns them on, while the trail animators and
    /// commonAnim run from the start.
    /// </summary>
    void Awake()
    {
        // A disabled Animator does not advance, so the break parts hold their default pose instead
        // of playing damage while the ship is alive.
        for (int i = 0; i < breakPart.Length; i++)
            breakPart[i].enabled = false;
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].enabled = true;
        commonAnim.enabled = true;
        // commonAnim starts in normal, the state each hit branch of EnemyHit returns to after a
        // flinch.
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Local-space entry position, five units to the positive X side of standPoint; Move places the
    /// ship here before sliding it in.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Resting local position: Move ends on it and Stand snaps to it.
    /// </summary>
    Vector3 standPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// Entry animation: restarts the engine trails, moves the ship to beginPoint, then tweens it
    /// linearly to standPoint over 1 second. The 1-second wait matches the tween, so a caller
    /// waiting on this coroutine resumes when the ship arrives.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");
        // Set before the tween starts, so every entry runs from the same point wherever the ship
        // was before.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Skips the entry slide: the ship snaps straight to standPoint with its trails running.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");
        transform.localPosition = standPoint;
        // Yielding 0 waits a single frame, so a caller waiting on Stand resumes on the next frame.
        yield return 0;
    }

    /// <summary>
    /// Plays this ship's own firing effects. weaponOrder 0 fires from weapon1Points and 1 fires
    /// from weapon2Points; any other value only restarts the trails and ends without waiting.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");

        // Order 0 spawns one launch effect per point in the same frame, then holds for 1 second;
        // with 3 points the caller waits 1.0s in total.
        if (weaponOrder == 0)
        {
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                GameObject launch = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveLaunch")) as GameObject;
                // With worldPositionStays false, the prefab keeps its local transform, so the
                // effect sits exactly on the weapon point and follows it.
                launch.transform.SetParent(weapon1Points[i], false);
                launch.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                launch.GetComponent<Animator>().Play("launch");
                // The sound plays once per point, so several points give overlapping copies in the
                // same frame.
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                // Each launch object gets its own SelfDestroy call with a 1-second delay, matching
                // the wait after the loop.
                StartCoroutine(FightController.SelfDestroy(launch, 1f));
            }
            yield return new WaitForSeconds(1);
        }
        else if (weaponOrder == 1)
        {
            // Order 1 staggers the launches by 0.1s per point, then holds for 1 second; with 4
            // points the caller waits 4 × 0.1 + 1 = 1.4s.
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                GameObject launch = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch")) as GameObject;
                launch.transform.SetParent(weapon2Points[i], false);
                launch.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                launch.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(launch, 1f));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Plays one incoming attack on this ship and, when dead is true, its destruction. The enemy
    /// Troop supplies the faction and the Mold used to load attacker prefabs, and enemyWeapon.id
    /// chooses the branch. shield redirects the impact to a field point and, in the four shell and
    /// missile branches, adds a field flash. An id that matches no case plays nothing and goes
    /// straight to the dead check.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield,bool dodge)
    {
        // Trails restart here, as in the other entry coroutines.
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");

        // Faction values above 16 are replaced with 0 before they reach SwapColor: 17 becomes 0,
        // while 16 stays 16. Only the melee soldier branches use this local.
        int faction = enemy.Faction;
        if (faction > 16)
            faction = 0;

        // The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
        // Length−1. hitPoints must be non-empty, because Random.Range(0, 0) returns 0 and indexing
        // an empty array throws.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // With shield set, the point is drawn again from fieldPoints, which then must be non-empty
        // too. Every branch below, melee ones included, lands on this point.
        if (shield)
            hitPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];

        switch (enemyWeapon.id)
        {
            // Beam impact: the effect appears directly at the point with no travel, and the ship
            // flinches 0.1s later for 0.3s. The caller therefore waits 0.4s before the dead check.
            case (int)UnitWeaponType.Beam:
                {
                    GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                    spear.transform.SetParent(hitPoint, false);
                    // Scale (1, 0.5, 1) halves only the height, unlike the uniform 0.5 scale of
                    // the launch effects.
                    spear.transform.localScale = new Vector3(1, 0.5f, 1);
                    spear.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // Removal is started only after the first 0.1s wait, not at spawn.
                    StartCoroutine(FightController.SelfDestroy(spear, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            // Cannon shell: flies from local x = −10 toward the hit point for 0.5s, is destroyed
            // on arrival and replaced by the hit effect. shield then chooses between a field flash
            // and a flinch.
            case (int)UnitWeaponType.CannonMissile:
                {
                    GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    cannon.transform.SetParent(hitPoint, false);
                    // Negative X scale mirrors the shell horizontally, in line with its travel
                    // toward positive X.
                    cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);

                    // The shell stops 0.5 to 0.7 units short of the point on its negative X side.
                    // The same ranY is used for start and end, so the path is horizontal; for
                    // example, ranX2 = −0.6 and ranY = 0.05 give a flight from (−10, 0.05) to
                    // (−0.6, 0.05).
                    float ranX2 = UnityEngine.Random.Range(-0.7f, -0.5f);
                    float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                    cannon.transform.localPosition = new Vector3(-10, ranY, 0);
                    cannon.transform.MoveToLocal(new Vector3(ranX2, ranY, 0), 0.5f, EasingEquations.Linear);
                    // The wait equals the 0.5s tween, so Destroy runs as the shell arrives.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(cannon);

                    // Shielded, an etherField effect flashes at the point for 0.5s and the ship
                    // does not flinch. Unshielded, the ship plays hit for 0.3s. The caller waits
                    // 1.0s or 0.8s in total.
                    if (shield)
                    {
                        GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                        field.transform.SetParent(hitPoint, false);
                        field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        field.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    // Returns commonAnim to normal on both paths; when dead is true, the dead
                    // block below then switches it to dead.
                    commonAnim.Play("normal");
                }
                break;
            // Missile: same sequence and timing as the cannon shell. It stops closer, 0 to 0.2
            // units before the point, and its prefab is put into a fly state first.
            case (int)UnitWeaponType.MissileMissile:
                {
                    GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    missle.transform.SetParent(hitPoint, false);
                    missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);

                    float ranX2 = UnityEngine.Random.Range(-0.2f, 0f);
                    float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                    missle.transform.localPosition = new Vector3(-10, ranY, 0);
                    // Started before the tween so the missile animates for the whole flight; the
                    // shell branches call no Play on their prefab.
                    missle.GetComponent<Animator>().Play("fly");
                    missle.transform.MoveToLocal(new Vector3(ranX2, ranY, 0), 0.5f, EasingEquations.Linear);
                    // Wait matches the 0.5s flight, as in the shell branches.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(missle);

                    if (shield)
                    {
                        GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                        field.transform.SetParent(hitPoint, false);
                        field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        field.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("normal");
                }
                break;
            // Fortify shell: same timing, stop range (−0.7 to −0.5) and shield handling as the
            // cannon branch; only the prefab differs.
            case (int)UnitWeaponType.FortifyMissile:
                {
                    GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    fort.transform.SetParent(hitPoint, false);
                    fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);

                    float ranX2 = UnityEngine.Random.Range(-0.7f, -0.5f);
                    float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                    fort.transform.localPosition = new Vector3(-10, ranY, 0);
                    fort.transform.MoveToLocal(new Vector3(ranX2, ranY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(fort);

                    if (shield)
                    {
                        GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                        field.transform.SetParent(hitPoint, false);
                        field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        field.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("normal");
                }
                break;
            // Railgun shell: same timing, stop range and shield handling as the cannon branch,
            // with its own prefab.
            case (int)UnitWeaponType.RailgunMissile:
                {
                    GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    rail.transform.SetParent(hitPoint, false);
                    rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);

                    float ranX2 = UnityEngine.Random.Range(-0.7f, -0.5f);
                    float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                    rail.transform.localPosition = new Vector3(-10, ranY, 0);
                    rail.transform.MoveToLocal(new Vector3(ranX2, ranY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(rail);

                    if (shield)
                    {
                        GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                        field.transform.SetParent(hitPoint, false);
                        field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        field.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("normal");
                }
                break;
            // Wave impact: same timing as the beam branch (a 0.1s delay, then a 0.3s flinch, 0.4s
            // in total) with the wave prefab and sound.
            case (int)UnitWeaponType.Wave:
                {
                    GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                    wave.transform.SetParent(hitPoint, false);
                    wave.transform.localScale = new Vector3(1, 0.5f, 1);
                    wave.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(wave, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            // Melee soldier: loads the attacker's close-combat prefab by Mold (Mold 3 would load
            // CloseSoldiers/unit3) and tints it with the adjusted faction. It runs the soldier in
            // from x = −7, strikes, and runs it back out. The caller waits 0.8 + 0.4 + 0.3 + 0.1 =
            // 1.6s before the dead check, while the retreat continues afterwards.
            case (int)UnitWeaponType.EdgedSoldier:
                {
                    string assaultName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject edgedSoldier = Instantiate(Resources.Load(assaultName)) as GameObject;
                    edgedSoldier.transform.SetParent(hitPoint, false);
                    // Negative X scale faces the soldier toward the ship on the approach; it is
                    // set positive again for the retreat.
                    edgedSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    edgedSoldier.GetComponent<SwapColor>().Show(faction);
                    // Stopping point is 0.2 to 0.3 units before the hit point; the other soldier
                    // branches differ mainly in this range and in their wait lengths.
                    float ranX = UnityEngine.Random.Range(-0.3f, -0.2f);
                    float ranY = 0;
                    edgedSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    // The soldier's Animator sits on its first child, not on the root, so each
                    // state change goes through GetChild(0).
                    edgedSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    edgedSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    // Wait matches the 0.8s approach tween, so the attack state starts on arrival.
                    yield return new WaitForSeconds(0.8f);
                    edgedSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    yield return new WaitForSeconds(0.4f);
                    // Impact and flinch come 0.4s after the attack state starts, so they land with
                    // the swing.
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // When dead, the ship stays in hit, and the dead block follows without a
                    // return to normal in between.
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // Positive X scale turns the soldier around before it runs back.
                    edgedSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    edgedSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The retreat ends at the same x = −7 the soldier started from.
                    edgedSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    // The 0.8s removal delay equals the retreat tween's duration.
                    StartCoroutine(FightController.SelfDestroy(edgedSoldier, 0.8f));
                }
                break;
            // Axe soldier: same stages as the edged soldier, but the strike lands at 0.3s and the
            // flinch is held for 0.4s, so the caller still waits 0.8 + 0.3 + 0.4 + 0.1 = 1.6s.
            case (int)UnitWeaponType.AxeSoldier:
                {
                    string assaultName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject axeSoldier = Instantiate(Resources.Load(assaultName)) as GameObject;
                    axeSoldier.transform.SetParent(hitPoint, false);
                    axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    axeSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = UnityEngine.Random.Range(-0.3f, -0.2f);
                    float ranY = 0;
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
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                }
                break;
            // Spear soldier: stops 0.2 to 0.4 units short and uses the edged soldier's 0.4s/0.3s
            // timing; the caller waits 1.6s.
            case (int)UnitWeaponType.SpearSoldier:
                {
                    string assaultName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject spearSoldier = Instantiate(Resources.Load(assaultName)) as GameObject;
                    spearSoldier.transform.SetParent(hitPoint, false);
                    spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    spearSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = UnityEngine.Random.Range(-0.4f, -0.2f);
                    float ranY = 0;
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
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                }
                break;
            // Dagger soldier: stops 0.2 to 0.35 units short, with the same timing as the spear
            // soldier and 1.6s before the dead check.
            case (int)UnitWeaponType.DaggerSoldier:
                {
                    string assaultName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject daggerSoldier = Instantiate(Resources.Load(assaultName)) as GameObject;
                    daggerSoldier.transform.SetParent(hitPoint, false);
                    daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    daggerSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = UnityEngine.Random.Range(-0.35f, -0.2f);
                    float ranY = 0;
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
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                }
                break;
            // Halberd soldier: stops farther out, 0.6 to 0.75 units short, with the axe soldier's
            // 0.3s/0.4s timing; the caller waits 1.6s.
            case (int)UnitWeaponType.HalberdSoldier:
                {
                    string assaultName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject halberdSoldier = Instantiate(Resources.Load(assaultName)) as GameObject;
                    halberdSoldier.transform.SetParent(hitPoint, false);
                    halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    halberdSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = UnityEngine.Random.Range(-0.75f, -0.6f);
                    float ranY = 0;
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
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                }
                break;
            // Sword soldier: stops 0.25 to 0.45 units short, with 0.3s/0.4s timing and 1.6s in
            // total.
            case (int)UnitWeaponType.SwordSoldier:
                {
                    string assaultName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject swordSoldier = Instantiate(Resources.Load(assaultName)) as GameObject;
                    swordSoldier.transform.SetParent(hitPoint, false);
                    swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    swordSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = UnityEngine.Random.Range(-0.45f, -0.25f);
                    float ranY = 0;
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
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                }
                break;
            // Titan soldier: drawn larger at scale 0.75 instead of 0.5, placed 0.1 lower, and
            // stops 0.5 to 0.6 units short. A 0.4s strike and a 0.4s flinch make the caller wait
            // 0.8 + 0.4 + 0.4 + 0.1 = 1.7s.
            case (int)UnitWeaponType.TitanSoldier:
                {
                    string assaultName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject titanSoldier = Instantiate(Resources.Load(assaultName)) as GameObject;
                    titanSoldier.transform.SetParent(hitPoint, false);
                    titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    titanSoldier.GetComponent<SwapColor>().Show(faction);
                    float ranX = UnityEngine.Random.Range(-0.6f, -0.5f);
                    float ranY = -0.1f;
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
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // The flip keeps the 0.75 size used on the approach.
                    titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                }
                break;
            // Ramming ship: instantiates the attacker's own fight-unit prefab by Mold, mirrored
            // with X scale −1 and coloured through its SetTroop. It flies in from x = −10, plays
            // the ram effect, then pulls back to x = −6 over 0.6s. The caller waits 0.8 + 0.1 +
            // 0.3 + 0.1 = 1.3s.
            case (int)UnitWeaponType.RamShip:
                {
                    string assaultName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject ramShip = Instantiate(Resources.Load(assaultName)) as GameObject;
                    ramShip.transform.SetParent(hitPoint, false);
                    ramShip.transform.localScale = new Vector3(-1, 1, 1);
                    // The spawned unit gets the enemy troop itself, so its colour comes from
                    // enemy.Faction through its own SetTroop, not from the faction local above.
                    ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float ranX = UnityEngine.Random.Range(-1f, -0.8f);
                    // A fixed ranY of 0.16 keeps the ship slightly above the hit point on both
                    // approach and retreat.
                    float ranY = 0.16f;
                    ramShip.transform.localPosition = new Vector3(-10, ranY, -0.01f);
                    // The spawned unit's visuals hang under its first child. That child must
                    // contain "lastFire" and "weapon1" nodes, or Find returns null and the
                    // following calls throw.
                    ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    // This local array shadows the field: it holds the spawned ship's trail
                    // animators, switched to the big trail state for the charge.
                    Animator[] lastFire = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator fire in lastFire)
                        fire.Play("lastFireBig");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ramShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                    // The ram effect is parented under the spawned ship's weapon1 node, so it
                    // travels with the ship.
                    effect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    // A ram uses the larger blustS burst through HitEffectBig instead of the small
                    // hit effect.
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The retreat stops at x = −6, short of the −10 start, and takes 0.6s instead
                    // of 0.8s.
                    ramShip.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                    // The removal delay equals the 0.6s retreat tween.
                    StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                }
                break;
            // Drill ship: same as the ram branch, but with the drill effect, a farther stop 1.0 to
            // 1.2 units short, and a 0.2s drill before impact. The caller waits 1.4s.
            case (int)UnitWeaponType.DrillShip:
                {
                    string assaultName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject drillShip = Instantiate(Resources.Load(assaultName)) as GameObject;
                    drillShip.transform.SetParent(hitPoint, false);
                    drillShip.transform.localScale = new Vector3(-1, 1, 1);
                    drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float ranX = UnityEngine.Random.Range(-1.2f, -1f);
                    float ranY = 0.16f;
                    drillShip.transform.localPosition = new Vector3(-10, ranY, -0.01f);
                    drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    Animator[] lastFire = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator fire in lastFire)
                        fire.Play("lastFireBig");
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
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                }
                break;
        }

        // Runs after whichever branch finished, so the destruction starts once that branch's waits
        // are over.
        if (dead)
        {
            // One large blast at the chosen hit point. The ship then switches to dead, and each
            // break part is enabled and set to hurt.
            GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // Both explosion chains and the deactivation run as separate coroutines, so EnemyHit
            // ends right away without waiting for them.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Trails are disabled so the wreck no longer shows engine flame.
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].enabled = false;
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the ship 1.5s after death. DeadEffect's last burst comes at 1.25s and DeadBlust's at
    /// 1.2s, so all bursts spawn before SetActive(false), which also stops coroutines running on
    /// this object.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolours the hull through the SwapColor component on body, which must
    /// be present there.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// 舰船数量
    /// </summary>
    /// <returns></returns>
    public int SoldierNum()
    {
        // Fixed at 1, since this unit represents a single ship.
        return 1;
    }

    /// <summary>
    /// Small impact: spawns hitEffect at the point with an offset of up to ±0.1 on X and Y, plays
    /// the child's hit state, and passes the object to SelfDestroy with 0.7s. EnemyHit starts it
    /// without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        // The float overload of Random.Range includes both ends, so each offset lies in [−0.1,
        // 0.1].
        float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(ranX, ranY, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Yielding on the started coroutine makes HitEffect end only when SelfDestroy does.
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

    /// <summary>
    /// Same steps as HitEffect, with the blustS prefab, the big blast sound and the blust state;
    /// used by the ram and drill branches.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(ranX, ranY, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

    /// <summary>
    /// 死亡后的爆炸动画
    /// </summary>
    /// <returns></returns>
    IEnumerator DeadEffect()
    {
        // Five small hits, one every 0.25s, each at a freshly drawn hit point; the last lands
        // 1.25s after the chain starts, as in 5 × 0.25.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Three big blasts at 0.4s intervals (0.4, 0.8 and 1.2s), each at its own random hit point and
    /// offset. The loop body repeats HitEffectBig's steps inline, without waiting on SelfDestroy.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            hitEffect.transform.SetParent(hitPoint, false);
            hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
            hitEffect.transform.localPosition = new Vector3(ranX, ranY, 0);
            hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
        }
    }
}
