/*
 * Drives the on-screen animation of one combat unit during a fight: its entry, idling, firing its
 * two weapon groups, and its reaction to incoming enemy attacks, including its own destruction.
 * The public methods are coroutines, and the yields inside them set how long a caller that waits
 * on them is held. Each of the four public coroutines first replays the exhaust animators in
 * lastFire. EnemyHit chooses an effect by the attacker's weapon id, spawns prefabs from Resources
 * under a random hitPoint, moves them with MoveToLocal, and drives commonAnim through "hit" and
 * "normal". When dead is true it then starts the death coroutines, and 1.5 seconds later it
 * deactivates the unit's GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit and always reports one soldier. Every array indexed through Random.Range
/// (hitPoints, and fieldPoints when shield is set) must be non-empty, because Random.Range(0, 0)
/// returns 0 and indexing an empty array throws.
/// </summary>
public class FightUnit7 : MonoBehaviour, IFightUnit {

    /// <summary>
    /// Muzzle anchors for weapon order 0. Attack spawns one beamLaunch effect per entry, so the
    /// number of entries sets the number of shots. At 0.01 s apart, extra entries barely lengthen
    /// the attack.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Anchors for weapon order 1. Each entry gets a gunFog puff and a shell, 0.1 s apart, so four
    /// entries take 0.4 s plus the 0.3 s tail.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Anchors that incoming effects are parented to. EnemyHit, DeadEffect and DeadBlust each pick
    /// one at random per effect.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for shield-block effects, used only by weapon ids 1 and 10 when shield is true.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage-state animators. Awake disables them, and only the death branch of EnemyHit enables
    /// them again and plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Exhaust animators. Every public coroutine replays "lastFire" on them, Awake enables them,
    /// and the death branch disables them.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main body animator, driven through the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Local position Move starts from: five units along +x from standPoint.
    /// </summary>
    Vector3 beginPoint = new Vector3(5f, 0f, 0f);
    /// <summary>
    /// Local resting position. Move ends here, and Stand snaps here.
    /// </summary>
    Vector3 standPoint = new Vector3(0f, 0f, 0f);

    private Troop troop;

    /// <summary>
    /// Renderer whose SwapColor component SetTroop recolours by faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Unity runs Awake when the component loads, so the unit is in this state before any coroutine
    /// here starts.
    /// </summary>
    private void Awake()
    {
        // 封存受伤，且开启尾焰
        for (int i = 0; i < breakPart.Length; i++)
            breakPart[i].enabled = false;

        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].enabled = true;

        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Entry animation. The caller is held for the same one second that MoveToLocal is given, so
    /// the next step begins once the unit has arrived.
    /// </summary>
    public IEnumerator Move() {
        // 尾焰
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }

        // Resetting to beginPoint first makes every call start from (5, 0, 0), rather than from
        // wherever the unit was left.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Places the unit at standPoint with no motion, as an alternative to Move.
    /// </summary>
    public IEnumerator Stand()
    {
        // 尾焰
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        transform.localPosition = standPoint;

        // Yielding 0 hands control back for a single frame, so a caller waiting on Stand resumes
        // on the next frame.
        yield return 0;
    }

    /// <summary>
    /// Plays the unit's own shots. weaponOrder 0 uses weapon1Points and 1 uses weapon2Points; any
    /// other value plays only the exhaust and returns without waiting.
    /// </summary>
    public IEnumerator Attack(int weaponOrder) {
        // 尾焰
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }

        if (weaponOrder == 0) {
            // 主武器 长戟

            for (int i = 0; i < weapon1Points.Length; i++) {
                // Each main-weapon point gets its own beamLaunch instance at half scale. Passing
                // false to SetParent keeps the prefab's local offsets relative to the anchor.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
                spear.transform.SetParent(weapon1Points[i], false);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spear.GetComponent<Animator>().Play("launch");

                // The 0.01 s gap staggers the shots and plays the spear sound just after each
                // launch starts. With three points the loop takes 0.03 s.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Each launch effect goes to FightController.SelfDestroy with a one-second delay,
                // the same length as the wait below.
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
            }

            // Holds the caller one second after the last launch, so three points give about 1.03 s
            // in all.
            yield return new WaitForSeconds(1f);
        }
        else if (weaponOrder == 1) {
            // 副武器 大炮

            for (int i = 0; i < weapon2Points.Length; i++) {
                // The fog puff is given a 0.5 s SelfDestroy delay, half the shell's.
                GameObject beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                beam.transform.SetParent(weapon2Points[i], false);
                beam.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                beam.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(beam, 0.5f));

                // The shell is spawned under the same anchor, half a unit to the left. It is then
                // sent to local x = -10 over one second, with a one-second SelfDestroy delay.
                GameObject shell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                shell.transform.SetParent(weapon2Points[i], false);
                shell.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                shell.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
                shell.transform.MoveToLocal(new Vector3(-10f, 0f, 0f), 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(shell, 1f));

                // Shots leave 0.1 s apart, so four anchors take 0.4 s in the loop.
                yield return new WaitForSeconds(0.1f);
            }

            // The caller resumes 0.3 s after the last shell leaves, while the shells are still
            // moving; for four anchors that is 0.7 s in all.
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Plays the reaction to one incoming attack from enemy, chosen by enemyWeapon.id, and then the
    /// destruction sequence if dead is true. shield switches the beam and pulse cases to a field
    /// effect on a fieldPoint. Weapon ids with no case, such as 2 to 5 or 18, show no attack
    /// effect, but the death branch still runs.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge) {
        // 尾焰
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire[i].Play("lastFire");
        }

        // One hit point is chosen per call and shared by the attack effect and the death blast.
        // The int overload of Random.Range excludes its upper bound, so the index stays in range.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        int faction = enemy.Faction;

        // Faction values above 16 become 0 before they reach SwapColor.Show on the melee soldiers;
        // for example, 17 becomes 0 while 16 is kept.
        if (faction > 16) {
            faction = 0;
        }

        int enemyWeaponType = enemyWeapon.id;

        // cannonX and cannonY are declared in case 6 and reassigned in later cases. A switch block
        // is one scope in C#, so removing or moving those declarations stops the later cases from
        // compiling.
        switch (enemyWeaponType)
        {
            // With shield, a field effect appears on a fieldPoint and the body never plays "hit".
            // Without it, beamHit and a hit burst go on hitPoint. The shielded path takes 0.3 s,
            // the unshielded 0.4 s.
            case 1:
                // 光束
                if (shield) {
                    GameObject beam;
                    Transform fieldPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    beam.transform.SetParent(fieldPoint, false);
                    beam.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    beam.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // The beamField sound follows the impact sound by 0.1 s, so the two are heard
                    // in sequence.
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(beam, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    beam.transform.SetParent(hitPoint, false);
                    beam.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    beam.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // HitEffect is started but not awaited, so its burst and 0.7 s cleanup run
                    // alongside the rest of this case.
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // The one-second SelfDestroy delay is counted from here, 0.1 s after the beam
                    // was spawned.
                    StartCoroutine(FightController.SelfDestroy(beam, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }

                // Both branches end in "normal", including the shielded one that never left it,
                // and this happens whether or not dead is set. The death branch below switches to
                // "dead" afterwards.
                commonAnim.Play("normal");
                break;
            // The shell flies in from x = -10 to a random point just left of hitPoint over 0.5 s,
            // and is removed with Destroy on arrival. The case takes 0.8 s in all.
            case 6:
                // 大炮
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // A negative x scale mirrors the prefab horizontally; the other projectiles and
                // the approaching melee soldiers use the same flip.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // 随机位置
                float cannonX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float cannonY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10f, cannonY, 0f);
                cannon.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0f), 0.5f, EasingEquations.Linear);

                // This wait matches the 0.5 s move, so the burst and the Destroy happen when the
                // shell reaches its landing point.
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                // Destroy is called at once, with no SelfDestroy delay, so the shell disappears in
                // the same frame the burst starts.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing as the cannon, but the missile lands closer, with x in [-0.2, 0].
            case 7:
                // 导弹
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // 随机位置
                cannonX = UnityEngine.Random.Range(-0.2f, 0f);
                cannonY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, cannonY, 0f);
                // Only the missile plays an animation of its own during the approach; the other
                // projectile prefabs get no Play call.
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same path and timing as case 6, using the fortShell prefab.
            case 8:
                // 要塞炮弹
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // 随机位置
                cannonX = UnityEngine.Random.Range(-0.7f, -0.5f);
                cannonY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, cannonY, 0f);
                fort.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same path and timing as case 6, using the railgunShell prefab.
            case 9:
                // 磁轨炮炮弹
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // 随机位置
                cannonX = UnityEngine.Random.Range(-0.7f, -0.5f);
                cannonY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, cannonY, 0f);
                rail.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0f), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same structure and timing as case 1, using the wave prefabs and the wave sound.
            case 10:
                // 高能脉冲
                if (shield)
                {
                    GameObject beam;
                    Transform fieldPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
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
                else
                {
                    GameObject beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    beam.transform.SetParent(hitPoint, false);
                    beam.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    beam.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(beam, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }

                commonAnim.Play("normal");
                break;
            // The prefab path is built from enemy.unit.Mold; for example, a Mold of 3 loads
            // CloseSoldiers/unit3. The prefab needs a SwapColor on its root and an Animator on
            // child 0 with "assault" and "attack" states.
            case 11:
                // 单兵作战-大剑
                string b1Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(b1Path));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // Recoloured with the faction after the clamp above.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // The stopping x is random in [-0.3, -0.2]. Each melee case uses its own range,
                // which sets how close the soldier ends up to hitPoint.
                cannonX = UnityEngine.Random.Range(-0.3f, -0.2f);
                cannonY = 0f;
                // Starts at x = -7, nearer than the projectiles' -10, and covers the distance in
                // 0.8 s at a fixed z of -0.01.
                bladeSoldier.transform.localPosition = new Vector3(-7f, cannonY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(cannonX, cannonY, -0.01f), 0.8f, EasingEquations.Linear);

                // Timeline for this case: 0.8 s approach, 0.4 s swing, 0.3 s hit and 0.1 s pause,
                // so 1.6 s pass before the method continues. The 0.8 s retreat is not waited on.
                yield return new WaitForSeconds(0.8f);

                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");

                yield return new WaitForSeconds(0.4f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");

                yield return new WaitForSeconds(0.3f);
                // When dead is true, "normal" is skipped, and the body stays in "hit" until the
                // death branch plays "dead".
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);

                // Setting a positive x scale turns the soldier around for the retreat back to x =
                // -7.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, cannonY, -0.01f), 0.8f, EasingEquations.Linear);
                // The 0.8 s SelfDestroy delay equals the retreat duration.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));

                break;
            // Same flow as case 11, but with a 0.3 s swing and a 0.4 s hit hold, which still
            // totals 1.6 s before continuing.
            case 12:
                // 单兵作战-斧
                string b2Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(b2Path));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                cannonX = UnityEngine.Random.Range(-0.3f, -0.2f);
                cannonY = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7f, cannonY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(cannonX, cannonY, -0.01f), 0.8f, EasingEquations.Linear);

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
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, cannonY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));

                break;
            // Same flow and timing as case 11, with the stopping x in [-0.4, -0.2].
            case 13:
                // 单兵作战-矛
                string b3Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(b3Path));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                cannonX = UnityEngine.Random.Range(-0.4f, -0.2f);
                cannonY = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7f, cannonY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(cannonX, cannonY, -0.01f), 0.8f, EasingEquations.Linear);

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
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, cannonY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));

                break;
            // Same flow and timing as case 11, with the stopping x in [-0.35, -0.2].
            case 14:
                // 单兵作战-匕首
                string b4Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(b4Path));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                cannonX = UnityEngine.Random.Range(-0.35f, -0.2f);
                cannonY = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7f, cannonY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(cannonX, cannonY, -0.01f), 0.8f, EasingEquations.Linear);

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
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, cannonY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));

                break;
            // Same timing as case 12, stopping farther out with x in [-0.75, -0.6].
            case 15:
                // 单兵作战-戟
                string b5Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(b5Path));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                cannonX = UnityEngine.Random.Range(-0.75f, -0.6f);
                cannonY = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7f, cannonY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(cannonX, cannonY, -0.01f), 0.8f, EasingEquations.Linear);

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
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, cannonY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));

                break;
            // Same timing as case 12, with the stopping x in [-0.45, -0.25].
            case 16:
                // 单兵作战-剑
                string b6Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(b6Path));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                cannonX = UnityEngine.Random.Range(-0.45f, -0.25f);
                cannonY = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7f, cannonY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(cannonX, cannonY, -0.01f), 0.8f, EasingEquations.Linear);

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
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, cannonY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));

                break;
            // A larger soldier at 0.75 scale that stops with x in [-0.9, -0.75]. Its 0.8 + 0.4 +
            // 0.4 + 0.1 gives 1.7 s before continuing, the longest melee case.
            case 17:
                // 单兵作战-泰坦
                string b7Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(b7Path));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                cannonX = UnityEngine.Random.Range(-0.9f, -0.75f);
                cannonY = 0f;
                titanSoldier.transform.localPosition = new Vector3(-7f, cannonY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(cannonX, cannonY, -0.01f), 0.8f, EasingEquations.Linear);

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

                // The scale is flipped back to positive at 0.75, matching the approach size.
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, cannonY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));

                break;
            // A full enemy fight-unit prefab, "fightUnit" plus Mold, is spawned mirrored at scale
            // -1. It needs an IFightUnit on its root, and a child 0 that has an Animator, a
            // "lastFire" child and a "weapon1" child with at least one child of its own.
            case 19:
                // 冲角
                string b9Path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(b9Path));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                // The spawned ship receives the enemy troop through its own SetTroop immediately
                // after instantiation.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // The ship stops with x in [-1, -0.8] at a fixed y of 0.16, which is kept for both
                // the approach and the back-off.
                cannonX = UnityEngine.Random.Range(-1f, -0.8f);
                cannonY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10f, cannonY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Find with a plain name searches only the direct children of child 0.
                // GetComponentsInChildren also includes any Animator on the "lastFire" object
                // itself.
                var fires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();

                // Every exhaust animator on the incoming ship switches to "lastFireBig" for the
                // charge.
                foreach (var fire in fires) {
                    fire.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(cannonX, cannonY, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);

                // The ram effect is parented to the first child of the ship's weapon1, so it moves
                // with the ship.
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");

                yield return new WaitForSeconds(0.1f);

                // Ship impacts use HitEffectBig instead of HitEffect. The timeline of 0.8 + 0.1 +
                // 0.3 + 0.1 gives 1.3 s before continuing.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");

                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to x = -6 over 0.6 s, with the same 0.6 s passed to
                // SelfDestroy, and its scale stays mirrored during the back-off.
                ramShip.transform.MoveToLocal(new Vector3(-6f, cannonY, -0.01f), 0.6f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));


                break;
            // Same as the ram, but with the stopping x in [-1.2, -1], the drillEffect prefab and a
            // 0.2 s contact wait, giving 1.4 s before continuing.
            case 20:
                // 钻头
                string c1Path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(c1Path));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                cannonX = UnityEngine.Random.Range(-1.2f, -1f);
                cannonY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10f, cannonY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                var fires2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();

                foreach (var fire in fires2)
                {
                    fire.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(cannonX, cannonY, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);

                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6f, cannonY, -0.01f), 0.6f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));


                break;
        }

        // Runs after any attack case, including ids that have no case of their own.
        if (dead) {
            // The large blustL blast goes on the same hit point chosen at the start of this call.
            GameObject bigBlust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            bigBlust.transform.SetParent(hitPoint, false);
            bigBlust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            bigBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            // Switches the body to "dead", replacing the "normal" or "hit" state left by the case
            // above.
            commonAnim.Play("dead");

            // The damage animators, disabled since Awake, are enabled before their "hurt" state is
            // played.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }

            // Both are started without waiting. DeadEffect fires five small bursts over 1.25 s and
            // DeadBlust three larger ones over 1.2 s, so EnemyHit ends right after starting them.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());

            // The exhaust animators are disabled here, not replayed, which stops their animation
            // on the destroyed unit.
            for (int i = 0; i < lastFire.Length; i++)
            {
                // 尾焰
                lastFire[i].enabled = false;
            }

            // The 1.5 s delay leaves room for the bursts above, which have all been started by
            // 1.25 s. Deactivating the GameObject also stops any coroutines still running on this
            // component.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Waits 1.5 s, then deactivates the whole unit; no code here reactivates it.
    /// </summary>
    IEnumerator ActiveFalse() {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolours the body with troop.Faction as given. The above-16 clamp that
    /// EnemyHit applies is not used here.
    /// </summary>
    public void SetTroop(Troop t) {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// This unit always reports a single soldier.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Spawns one small hitEffect burst near hitPoint, and finishes when the SelfDestroy coroutine
    /// it starts finishes. Callers in this class start it without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint) {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);

        // The offset is up to 0.1 on each axis, for example (0.04, -0.07), so repeated bursts on
        // one point do not overlap exactly.
        float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(ranX, ranY, 0f);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");

        // Yielding on StartCoroutine makes this coroutine wait until the nested one completes.
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect, but with the blustS prefab, its "blust" state and the bigBlust sound;
    /// used for ship impacts.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);

        float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(ranX, ranY, 0f);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Five small bursts at random hit points, one every 0.25 s. The wait comes before each burst,
    /// so the first appears 0.25 s into the death and the last at 1.25 s.
    /// </summary>
    IEnumerator DeadEffect() {
        for (int i = 0; i < 5; i++) {
            yield return new WaitForSeconds(0.25f);

            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Three blustS blasts at random hit points, one every 0.4 s, the last at 1.2 s. It repeats
    /// HitEffectBig's spawn steps inline but does not wait on their cleanup.
    /// </summary>
    IEnumerator DeadBlust() {
        for (int i = 0; i < 3; i++) {
            yield return new WaitForSeconds(0.4f);

            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];

            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);

            float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(ranX, ranY, 0f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
