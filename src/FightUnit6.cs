/*
 * Plays the battle visuals for one unit in a fight scene: entering, standing, firing its two
 * weapon groups, reacting to each kind of incoming enemy weapon, and breaking apart when killed.
 * Each public coroutine first replays the lastFire animators. It then moves Transforms and
 * Animators assigned in the Inspector and spawns effect prefabs, loaded by path from Resources,
 * under the unit's mount points. EnemyHit branches on the attacker's weapon id and spawns a
 * projectile, a shield flash, a faction-tinted close-combat soldier or a ramming ship, then runs a
 * shared death sequence when dead is true. Timing comes from WaitForSeconds yields, so a caller
 * that yields on these coroutines waits for the visible action, while helper coroutines started
 * inside run alongside without being awaited.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightUnit6 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Mount points for the first weapon group; Attack(0) spawns one launch effect on each of them,
    /// in array order.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Mount points for the second weapon group; Attack(1) spawns a muzzle fog and a shell on each
    /// of them.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Places where incoming hits land. EnemyHit, DeadEffect and DeadBlust index this with
    /// Random.Range(0, Length), so it must hold at least one entry. With three entries the index is
    /// 0, 1 or 2, because the int overload excludes its upper bound.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Points where shield flashes appear when a beam or wave attack is blocked; they are used
    /// instead of hitPoints only in the shielded branches of weapon ids 1 and 10.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Animators for damaged pieces. They stay disabled from Awake until the death branch of
    /// EnemyHit enables them and plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Animators replayed with "lastFire" at the start of every public coroutine and disabled on
    /// death, so they stop animating while the wreck fades.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main body animator; it cycles between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set only by SetTroop; within this class it is read only there to choose the body colour.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Body sprite whose SwapColor component SetTroop tints by the troop's faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Runs when Unity creates the component. It resets the animator states so that a freshly
    /// spawned unit shows no damage and idles in "normal".
    /// </summary>
    private void Awake()
    {
        // Disabling these animators keeps the damaged-part animations frozen until a death is
        // shown.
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
    /// Local start position for Move, 5 units along x from the stand position.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Local resting position used by Move as its target and by Stand as a direct placement.
    /// </summary>
    Vector3 standPoint = new Vector3(0f, 0, 0);
    /// <summary>
    /// Entry animation. The unit snaps to beginPoint and MoveToLocal is asked to bring it to
    /// standPoint over 1.0 second with linear easing. The one-second wait matches that duration, so
    /// a caller yielding on Move resumes when the unit arrives.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // The position is set before the move starts so that each entry begins from the same
        // point, wherever the unit was left.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1.0f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Places the unit at standPoint with no travel. This is the counterpart of Move for a unit
    /// that is already on the field.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;

        // Yielding 0 suspends the coroutine until the next frame, so Stand still counts as a
        // coroutine and finishes one frame later.
        yield return 0;
    }

    /// <summary>
    /// Fires one of the unit's two weapon groups; weaponOrder 0 uses weapon1Points and 1 uses
    /// weapon2Points. Any other value only replays lastFire and returns at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int a = 0; a < lastFire.Length; a++)
        {
            lastFire[a].Play("lastFire");
        }
        if (weaponOrder == 0)
        {
            // One beam launch is spawned per mount, 0.01 seconds apart, and then a 1.0 second wait
            // follows. With three mounts the coroutine lasts 3 × 0.01 + 1.0 = 1.03 seconds.
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
                // SetParent with worldPositionStays false keeps the prefab's local transform, so
                // the effect sits exactly on the mount point and follows it.
                spear.transform.SetParent(weapon1Points[i], false);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spear.GetComponent<Animator>().Play("launch");

                // The sound plays after the short wait, so it comes in slightly after the launch
                // animation starts.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");

                // Started rather than yielded, so the next launch does not wait for this effect's
                // 1-second cleanup delay.
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
            }
            yield return new WaitForSeconds(1.0f);
        }
        else if (weaponOrder == 1)
        {
            // Each mount gets a muzzle fog handed to SelfDestroy after 0.5 seconds and a shell
            // sent from x = -0.5 to x = -10 over 1.0 second, mounts 0.1 seconds apart. With two
            // mounts the coroutine lasts 2 × 0.1 + 0.3 = 0.5 seconds, so it returns before the
            // shells finish travelling.
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                fog.transform.SetParent(weapon2Points[i], false);
                fog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                // The fog prefab carries its Animator on a child, hence GetComponentInChildren
                // rather than GetComponent.
                fog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(fog, 0.5f));
                GameObject gun = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                gun.transform.SetParent(weapon2Points[i], false);
                gun.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                // The shell starts half a unit in front of the mount, so it appears to leave the
                // muzzle instead of the mount's centre.
                gun.transform.localPosition = new Vector3(-0.5f, 0, 0);
                gun.transform.MoveToLocal(new Vector3(-10, 0, 0), 1.0f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(gun, 1f));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Shows this unit being struck by an enemy weapon, chosen by enemyWeapon.id. Shield picks the
    /// field-flash branch for ids 1 and 10 only, and dead adds the destruction sequence after the
    /// chosen branch. Ids without a case (for example 2 to 5, 18, or anything above 20) show no
    /// attack at all, but a true dead still runs the death sequence.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // One impact point is drawn per call and shared by the attack branch and the death blast,
        // so both appear in the same place.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        
        // Factions above 16 are mapped to 0 before being passed to SwapColor. A faction of 20 is
        // tinted as 0, while 16 stays 16.
        int faction = enemy.Faction;
        if (faction > 16)
        {
            faction = 0;
        }
        switch (enemyWeapon.id)
        {
            case 1:         //beam
                // When blocked, the flash appears at a random field point and the body never plays
                // "hit". The branch takes 0.1 + 0.2 = 0.3 seconds before returning the body to
                // "normal".
                if (shield)
                {
                    Transform field = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    beam.transform.SetParent(field, false);
                    beam.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    beam.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");

                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");

                    StartCoroutine(FightController.SelfDestroy(beam, 0.6f));

                    yield return new WaitForSeconds(0.2f);

                }
                else
                {
                    GameObject beamHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    beamHit.transform.SetParent(hitPoint, false);
                    beamHit.transform.localScale = new Vector3(1f, 0.5f, 1);
                    beamHit.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // The impact burst is started alongside the beam, not awaited, so the body's
                    // "hit" state begins 0.1 seconds later while the burst is still playing.
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(beamHit, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Reached after either branch. For beams, "normal" is played even when dead is
                // true, and the death branch below then switches the body to "dead".
                commonAnim.Play("normal");
                break;
            case 6:
                // Cannon shell. It starts 10 units to the left of the hit point and moves to a
                // random x in [-0.7, -0.5] at a random y in [-0.1, 0.1] over 0.5 seconds. The
                // 0.5-second wait matches that travel, so the impact burst and Destroy happen when
                // the shell arrives.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                cannon.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the shell so that it faces the direction it
                // travels.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float cannonX = Random.Range(-0.7f, -0.5f);
                float cannonY = Random.Range(-0.1f, 0.1f);
                // The start shares the target's y, so the shell flies on a flat line into the
                // hull.
                cannon.transform.localPosition = new Vector3(-10f, cannonY, 0);
                cannon.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Unlike the beam effects, the projectile is removed at once with Destroy at the
                // moment of impact, not after a delay.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:
                // Missile. This is the same flight pattern as the cannon shell, but the target x
                // is drawn from [-0.2, 0], so it lands closer to the hit point, and its own
                // Animator plays "fly" while it moves.
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float misX = Random.Range(-0.2f, 0f);
                float misY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, misY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(misX, misY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:
                // Fort shell: the same path, timing and landing range as the cannon case (id 6),
                // using a different prefab.
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float fortX = Random.Range(-0.7f, -0.5f);
                float fortY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, fortY, 0);
                fort.transform.MoveToLocal(new Vector3(fortX, fortY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:
                // Rail shell: the same path, timing and landing range as the cannon case, using a
                // different prefab.
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float railX = Random.Range(-0.7f, -0.5f);
                float railY = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, railY, 0);
                rail.transform.MoveToLocal(new Vector3(railX, railY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 10:
                // Wave weapon. The timing matches the beam case (id 1), but it uses the wave
                // prefabs and sound, and the unshielded burst starts before the first wait.
                if (shield)
                {
                    Transform field = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject waveField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    waveField.transform.SetParent(field, false);
                    waveField.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    waveField.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");

                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(waveField, 0.6f));

                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject waveHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    waveHit.transform.SetParent(hitPoint, false);
                    waveHit.transform.localScale = new Vector3(1f, 0.5f, 1);
                    waveHit.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");

                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(waveHit, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Close-combat soldier. Its prefab path is built from the enemy unit's Mold, so Mold 3
            // loads "Prefabs/Battle/FightEffect/CloseSoldiers/unit3". The prefab needs a SwapColor
            // on its root and an Animator on child 0. The soldier runs in from x = -7 over 0.8
            // seconds, attacks, and the body reacts 0.4 seconds later. After a further 0.3 + 0.1
            // seconds the soldier turns round and runs back. The coroutine returns after 1.6
            // seconds while the retreat is still moving.
            case 11:        //bladeSoldier
                string path11 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(path11));
                bladeSoldier.transform.SetParent(hitPoint, false);
                // The soldier starts mirrored (negative x) to face the unit, and the x scale is
                // flipped positive before the retreat so that it faces away.
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Tints the soldier with the range-checked faction, not the raw enemy value.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // Each soldier type gets its own stop distance from the hit point. Here it is a
                // random x in [-0.3, -0.2], so the blade reaches the hull without overlapping it.
                float bladeSoldierX = Random.Range(-0.3f, -0.2f);
                float bladeSoldierY = 0f;
                // The -0.01 z offset places the soldier just off the hit point's plane on the side
                // of negative z.
                bladeSoldier.transform.localPosition = new Vector3(-7f, bladeSoldierY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bladeSoldierX, bladeSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");

                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a killing blow the body stays in "hit" rather than flicking back to "normal",
                // and the death branch after the switch then plays "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, bladeSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
                // Cleanup is handed to SelfDestroy with the same 0.8 seconds as the retreat move,
                // so both are timed to end together.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Axe soldier: the same sequence as the blade soldier, but the impact comes 0.3
            // seconds after the swing and the body holds "hit" for 0.4 seconds, giving the same
            // 1.6-second total.
            case 12:        //axeSoldier
                string path12 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(path12));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float axeSoldierX = Random.Range(-0.3f, -0.2f);
                float axeSoldierY = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7f, axeSoldierY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axeSoldierX, axeSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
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
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, axeSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Spear soldier: the blade soldier's timing with a longer reach, stopping at a random
            // x in [-0.4, -0.2].
            case 13:        //spearSoldier
                string path13 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(path13));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                float spearSoldierX = Random.Range(-0.4f, -0.2f);
                float spearSoldierY = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7f, spearSoldierY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spearSoldierX, spearSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, spearSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Dagger soldier: the blade soldier's timing, stopping at a random x in [-0.35, -0.2].
            case 14:        //daggerSoldier
                string path14 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(path14));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float daggerSoldierX = Random.Range(-0.35f, -0.2f);
                float daggerSoldierY = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7f, daggerSoldierY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(daggerSoldierX, daggerSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, daggerSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Halberd soldier: the axe soldier's timing, stopping farther out at a random x in
            // [-0.75, -0.6] to match a long weapon.
            case 15:        //halberdSoldier
                string path15 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(path15));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                float halberdSoldierX = Random.Range(-0.75f, -0.6f);
                float halberdSoldierY = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7f, halberdSoldierY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberdSoldierX, halberdSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, halberdSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Sword soldier: the axe soldier's timing, stopping at a random x in [-0.45, -0.25].
            case 16:        //swordSoldier
                string path16 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(path16));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float swordSoldierX = Random.Range(-0.45f, -0.25f);
                float swordSoldierY = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7f, swordSoldierY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swordSoldierX, swordSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, swordSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Titan soldier: drawn at 0.75 scale instead of 0.5 and lowered to y = -0.1. Impact
            // follows the swing by 0.4 seconds and "hit" is held for 0.4 seconds, so the sequence
            // lasts 1.7 seconds before the retreat.
            case 17:        //titanSoldier
                string path17 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(path17));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float titanSoldierX = Random.Range(-0.6f, -0.5f);
                float titanSoldierY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7f, titanSoldierY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titanSoldierX, titanSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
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
                // The retreat flip keeps the larger 0.75 scale, with only the sign of x changed.
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, titanSoldierY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ramming ship. The attacker is a full fight unit prefab
            // ("Prefabs/Battle/Fight/fightUnit" + Mold) rather than an effect. Its hierarchy must
            // have an Animator on child 0, a "lastFire" child under that, and a "weapon1" child
            // with at least one child of its own, because Find and GetChild are used without
            // checks. It closes from x = -10 to a random x in [-1, -0.8] in 0.8 seconds, rams, and
            // backs off to x = -6 in 0.6 seconds.
            case 19:          //ramShip
                string path19 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(path19));
                ramShip.transform.SetParent(hitPoint, false);
                // A scale of (-1, 1, 1) mirrors the whole ship at full size so that it faces this
                // unit.
                ramShip.transform.localScale = new Vector3(-1, 1f, 1);
                // Hands the enemy troop to the spawned unit through the same interface this class
                // implements, so the visiting ship can apply its own faction colouring.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ramShipX = Random.Range(-1f, -0.8f);
                float ramShipY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, ramShipY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The engine-flame animators are looked up on the spawned ship and switched to the
                // larger "lastFireBig" state while it charges.
                Animator[] fire1 = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int a = 0; a < fire1.Length; a++)
                {
                    fire1[a].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ramShipX, ramShipY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ram = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is parented under the ship's first weapon mount, so it stays
                // attached to the bow as the ship moves.
                ram.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");

                yield return new WaitForSeconds(0.1f);
                // Ship impacts use the larger burst from HitEffectBig instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship pulls back only to x = -6, not to its -10 start, and SelfDestroy
                // receives the same 0.6 seconds as that move.
                ramShip.transform.MoveToLocal(new Vector3(-6f, ramShipY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Drilling ship: the same hierarchy requirements and path as the ram ship. It stops
            // farther out, at a random x in [-1.2, -1], and waits 0.2 seconds after the drill
            // effect appears before the impact.
            case 20:        //DrillingShip
                string path20 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(path20));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1f, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float drillShipX = Random.Range(-1.2f, -1f);
                float drillShipY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, drillShipY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] fire2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int a = 0; a < fire2.Length; a++)
                {
                    fire2[a].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drillShipX, drillShipY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drill = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drill.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6f, drillShipY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Death sequence, run after whichever weapon branch played. It starts several coroutines
        // that run side by side: five small bursts at 0.25-second steps (1.25 seconds) and three
        // large bursts at 0.4-second steps (1.2 seconds). ActiveFalse then hides the object at 1.5
        // seconds, after both have placed their last effect.
        if (dead)
        {
            // The large blast uses the hit point drawn at the top of this method, so it appears
            // where the killing blow landed.
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // The damaged parts are enabled here for the first time since Awake, so their "hurt"
            // state plays only on death.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Turning off the flame animators freezes the engine fire on the wreck.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit 1.5 seconds after death. Deactivating the GameObject also stops any
    /// coroutines still running on this component, so every death effect must be scheduled within
    /// that window.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and tints the body sprite by the troop's faction. Unlike the soldier
    /// tinting in EnemyHit, the faction is passed on without the range check.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// This unit always counts as one soldier, regardless of the troop it was given.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Spawns a small burst at a random offset of up to 0.1 in x and y around the given point. The
    /// coroutine yields on the SelfDestroy call, so it ends after the 0.7-second delay, but callers
    /// start it without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(x, y, 0);
        // The burst prefab keeps its Animator on child 0, not on the root.
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }
    /// <summary>
    /// The same placement and timing as HitEffect, but with the larger "blustS" burst and a louder
    /// sound, used for ship impacts.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(x, y, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }
    /// <summary>
    /// Five small bursts at newly drawn hit points, each after a 0.25-second wait, so the last
    /// appears 1.25 seconds after death, before ActiveFalse hides the unit.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int a = 0; a < 5; a++)
        {
            yield return new WaitForSeconds(0.25f);
            // Each burst is started rather than yielded, so the 0.25-second spacing does not grow
            // by each burst's own 0.7-second lifetime.
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }
    /// <summary>
    /// Three large bursts at random hit points, 0.4 seconds apart, so the last appears 1.2 seconds
    /// after death. The code repeats HitEffectBig inline but hands each burst to SelfDestroy
    /// without waiting.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int a = 0; a < 3; a++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float x = Random.Range(-0.1f, 0.1f);
            float y = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(x, y, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
