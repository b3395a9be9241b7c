/*
 * Drives the on-screen animation of one single-bodied combat unit in a battle scene. The unit
 * slides in or snaps to its standing spot, fires its own weapons, and plays the look and sound of
 * being struck by an enemy weapon chosen by weapon id. Every public action is a coroutine for the
 * caller to run with StartCoroutine, and each one first restarts the lastFire animators. EnemyHit
 * picks a landing point and spawns the matching projectile, soldier or ship prefab beneath it. It
 * then moves the shared commonAnim animator through its normal, hit and dead states. A fatal hit
 * hands off to helper coroutines that scatter explosions and deactivate the unit 1.5 seconds
 * later, while spawned effects are removed with Destroy or FightController.SelfDestroy after fixed
 * delays that mostly match their tween lengths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inspector-assigned arrays and animators are read without null checks. hitPoints is indexed
/// with a random draw, so it needs at least one element, and fieldPoints needs one too whenever a
/// shielded hit arrives.
/// </summary>
public class FightUnit37 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Mount points used when Attack gets weaponOrder 0; a beam launch is spawned at every entry in
    /// the same frame.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Mount points for weaponOrder 1; missile launches are spawned at these one after another, 0.1
    /// seconds apart.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Places where incoming hits and death explosions land, drawn at random each time.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Landing points used by EnemyHit in place of hitPoints when the shield flag is set, so
    /// shielded hits appear at the field instead of on the hull.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage-piece animators, kept disabled from Awake until a fatal hit enables them and plays
    /// hurt.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine-flame animators: enabled in Awake, restarted at the start of every action, and
    /// disabled once the unit dies.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator shared by every coroutine here, using the states normal, hit and dead.
    /// Overlapping coroutines can overwrite one another's state on it.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Local-space entry position for Move, 5 units along x from the standing spot.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Local-space resting position: reached at the end of Move and set at once by Stand.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// Troop last passed to SetTroop; in this class it is only written there and used to colour the
    /// body.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Sprite whose SwapColor component receives the troop's faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Puts the unit into its idle look before any action runs: damage parts frozen, engine flames
    /// running and the body in normal.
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
    /// Jumps to beginPoint, then tweens linearly to standPoint over 1 second. The yield waits the
    /// same 1 second, so the caller resumes when the slide ends.
    /// </summary>
    public IEnumerator Move()
    {
        // Every action restarts the flame animation, so it plays from its start each time.
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }
    /// <summary>
    /// Places the unit without the entry slide; yielding 0 lets the caller continue after one
    /// frame.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;
        yield return 0;
    }
    /// <summary>
    /// Fires the unit's own weapons. weaponOrder 0 and 1 choose a weapon set; any other value only
    /// restarts the flames and finishes in the same frame.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        if (weaponOrder == 0)
        {
            // All beams spawn in one frame, so the total wait is a flat 1 second however many
            // mounts there are.
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                GameObject spear = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/beamLaunch"));
                // Passing false keeps the prefab's local values, so the effect sits on the mount
                // point and the scale set next is relative to it.
                spear.transform.SetParent(weapon1Points[i], false);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spear.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // SelfDestroy runs on this object. Its 1 second delay matches the wait below, so
                // the launch effects are gone about when Attack returns.
                StartCoroutine(FightController.SelfDestroy(spear, 1));
            }
            yield return new WaitForSeconds(1);
        }
        else if (weaponOrder == 1)
        {
            // Launches are staggered by the 0.1 second wait inside the loop; with 4 mounts, Attack
            // takes 4 × 0.1 + 1 = 1.4 seconds.
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                GameObject missle = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/missleLaunch"));
                missle.transform.SetParent(weapon2Points[i], false);
                missle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                missle.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(missle, 1));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// Plays this unit being struck by enemyWeapon, choosing a branch by enemyWeapon.id. Ids
    /// without a case play nothing, but the dead block after the switch still runs.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Factions above 16 fall back to 0 before melee soldiers are coloured, so 20 becomes 0
        // while 16 is kept; only the soldier cases use this value.
        int faction = enemy.Faction;
        if (faction > 16)
            faction = 0;
        // A hull point is always drawn first and is replaced by a field point when shield is set,
        // so both arrays are indexed in that case.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        if (shield)
            hitPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
        // posX and posY are declared in case 6 and ramLastFires in case 19. A switch block shares
        // one scope, so later cases reuse them after giving them fresh values.
        switch (enemyWeapon.id)
        {
            // Beam hit: the effect appears at the point at once, with no flight and no shield
            // check. The body shows hit for 0.3 seconds and then returns to normal even on a fatal
            // hit, which the dead block then replaces.
            case 1:
                GameObject spear = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // Scheduled after the 0.1 second wait, so the beam effect lives about 1.1 seconds
                // in all.
                StartCoroutine(FightController.SelfDestroy(spear, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Shell: spawned 10 units left of the landing point, mirrored by the negative x scale,
            // and tweened in over 0.5 seconds.
            case 6:
                GameObject cannon = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // The stopping point is drawn just short of the landing point; for posX = -0.6,
                // the shell covers 9.4 units in 0.5 seconds.
                float posX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float posY = UnityEngine.Random.Range(-0.1f, 0.1f);
                // Start and stop share the same y, so the flight is horizontal.
                cannon.transform.localPosition = new Vector3(-10, posY, 0);
                cannon.transform.MoveToLocal(new Vector3(posX, posY, 0), 0.5f, EasingEquations.Linear);
                // The wait equals the tween time, so the shell is destroyed on arrival and the
                // impact flash starts at that moment.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                // A shielded hit shows the field for 0.5 seconds and leaves the body as it was; an
                // unshielded one plays hit for 0.3 seconds. Normal is set afterwards either way.
                if (shield)
                {
                    GameObject field = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/etherField"));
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
                break;
            // Missile: same flight and shield handling as the shell, but it plays its own fly
            // animation and stops nearer the landing point, between -0.2 and 0.
            case 7:
                GameObject missle = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                posX = UnityEngine.Random.Range(-0.2f, 0f);
                posY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, posY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(posX, posY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                if (shield)
                {
                    GameObject field = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/etherField"));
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
                break;
            // Fort shell: same timing, stopping range and shield handling as case 6, with a
            // different prefab.
            case 8:
                GameObject fort = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                posX = UnityEngine.Random.Range(-0.7f, -0.5f);
                posY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, posY, 0);
                fort.transform.MoveToLocal(new Vector3(posX, posY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                if (shield)
                {
                    GameObject field = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/etherField"));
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
                break;
            // Railgun shell: same as case 6 with its own prefab.
            case 9:
                GameObject rail = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                posX = UnityEngine.Random.Range(-0.7f, -0.5f);
                posY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, posY, 0);
                rail.transform.MoveToLocal(new Vector3(posX, posY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                if (shield)
                {
                    GameObject field = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/etherField"));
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
                break;
            // Wave hit: handled like case 1 but with the wave prefab and sound; shield is not
            // checked here either.
            case 10:
                GameObject wave = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/waveHit"));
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
                break;
            // Melee soldier: the prefab is chosen by the attacker's Mold, so Mold 3 loads
            // CloseSoldiers/unit3. Its root needs a SwapColor and its first child an Animator.
            case 11:
                string pathBlade = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = Instantiate(Resources.Load<GameObject>(pathBlade));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                posX = UnityEngine.Random.Range(-0.3f, -0.2f);
                // Soldiers stay level with the landing point; only x is drawn at random.
                posY = 0f;
                bladeSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The soldier marches in from 7 units left over 0.8 seconds, and the matching wait
                // starts the attack on arrival.
                bladeSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The attack pose plays, and the impact lands 0.4 seconds later.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a fatal hit the body is left in hit, so the dead block takes over without a
                // flash of normal.
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                // A positive x scale turns the soldier to face away before it marches back to -7.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                // The retreat is not awaited, so EnemyHit moves on while the soldier walks off;
                // SelfDestroy with the same 0.8 seconds removes it on arrival. Up to this point
                // the case has waited 0.8 + 0.4 + 0.3 + 0.1 = 1.6 seconds.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same as case 11, with a shorter 0.3 second wind-up, a longer 0.4 second hit pose and
            // the lighter blade sound.
            case 12:
                string pathAxe = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = Instantiate(Resources.Load<GameObject>(pathAxe));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                posX = UnityEngine.Random.Range(-0.3f, -0.2f);
                posY = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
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
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Same as case 11 apart from the blade sound and a stopping point between -0.4 and
            // -0.2.
            case 13:
                string pathSpear = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = Instantiate(Resources.Load<GameObject>(pathSpear));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                posX = UnityEngine.Random.Range(-0.4f, -0.2f);
                posY = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Same as case 11 apart from the blade sound and a stopping point between -0.35 and
            // -0.2.
            case 14:
                string pathDagger = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = Instantiate(Resources.Load<GameObject>(pathDagger));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                posX = UnityEngine.Random.Range(-0.35f, -0.2f);
                posY = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Same timing as case 12, but it stops farther out, between -0.75 and -0.6.
            case 15:
                string pathHalberd = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = Instantiate(Resources.Load<GameObject>(pathHalberd));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                posX = UnityEngine.Random.Range(-0.75f, -0.6f);
                posY = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Same timing as case 12, stopping between -0.45 and -0.25.
            case 16:
                string pathSword = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = Instantiate(Resources.Load<GameObject>(pathSword));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                posX = UnityEngine.Random.Range(-0.45f, -0.25f);
                posY = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Larger soldier: scale 0.75 instead of 0.5 on the way in and out, placed 0.1 lower,
            // with 0.4 second waits for both wind-up and hit pose, for 1.7 seconds before the
            // retreat.
            case 17:
                string pathTitan = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = Instantiate(Resources.Load<GameObject>(pathTitan));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                posX = UnityEngine.Random.Range(-0.6f, -0.5f);
                posY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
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
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, posY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ramming ship: a full fight-unit prefab chosen by Mold is spawned mirrored. SetTroop
            // hands it the attacker's whole troop, not the faction value limited above.
            case 19:
                string pathRam = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = Instantiate(Resources.Load<GameObject>(pathRam));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                posX = UnityEngine.Random.Range(-1f, -0.8f);
                posY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, posY, -0.01f);
                // The prefab's first child needs an Animator, a child named lastFire holding flame
                // animators, and a weapon1 child with at least one child of its own.
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every flame animator under lastFire switches to the big flame while the ship
                // charges in.
                Animator[] ramLastFires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator item in ramLastFires)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented to the ship's weapon mount, so it moves with the ship
                // and goes when the ship is destroyed.
                GameObject ramEffect = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship impacts use the larger explosion rather than the small flash.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off to -6 while still facing the target and is destroyed as the
                // 0.6 second tween ends; this is not awaited.
                ramShip.transform.MoveToLocal(new Vector3(-6f, posY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Drill ship: same as case 19 with the drill effect, stopping between -1.2 and -1, and
            // a 0.2 second grind before the impact.
            case 20:
                string pathDrill = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = Instantiate(Resources.Load<GameObject>(pathDrill));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                posX = UnityEngine.Random.Range(-1.2f, -1f);
                posY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, posY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                ramLastFires = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator item in ramLastFires)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6f, posY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            default:
                break;
        }

        // Fatal hit: runs after the weapon case, so the explosion and dead pose follow the impact.
        // Everything below only starts coroutines, so EnemyHit ends in this frame.
        if (dead)
        {
            GameObject bigBlust = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            bigBlust.transform.SetParent(hitPoint, false);
            bigBlust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            bigBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // Damage parts are enabled only here, so their hurt animation never plays before
            // death.
            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // Five small hits over 1.25 seconds and three large blasts over 1.2 seconds both
            // finish before ActiveFalse hides the unit at 1.5 seconds; deactivating the GameObject
            // stops any coroutines still running on it.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            for (int i = 0; i < lastFire.Length; i++)
            {
                // Disabling these animators stops the engine flames updating on the wreck.
                lastFire[i].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// Hides the destroyed unit 1.5 seconds after the fatal hit rather than destroying its
    /// GameObject.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and recolours the body with the troop's raw Faction, without the fallback
    /// to 0 that EnemyHit applies.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// Always reports a count of 1.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small impact flash at a random offset of up to 0.1 in x and y from the hit point. The yield
    /// keeps this coroutine alive through SelfDestroy's 0.7 seconds, though callers start it
    /// without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject bigBlust = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        bigBlust.transform.SetParent(hitPoint, false);
        bigBlust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float posX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float posY = UnityEngine.Random.Range(-0.1f, 0.1f);
        bigBlust.transform.localPosition = new Vector3(posX, posY, 0);
        bigBlust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(bigBlust, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect but with the larger explosion prefab, its blust animation and the louder
    /// sound.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject bigBlust = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        bigBlust.transform.SetParent(hitPoint, false);
        bigBlust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float posX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float posY = UnityEngine.Random.Range(-0.1f, 0.1f);
        bigBlust.transform.localPosition = new Vector3(posX, posY, 0);
        bigBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(bigBlust, 0.7f));
    }
    /// <summary>
    /// Fires a small hit at a freshly drawn hull point every 0.25 seconds, five times, ending 1.25
    /// seconds after it starts.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }
    /// <summary>
    /// Three large blasts 0.4 seconds apart at random hull points, each removed after 0.7 seconds;
    /// it is the same effect as HitEffectBig written inline.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject bigBlust = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            bigBlust.transform.SetParent(hitPoint, false);
            bigBlust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float posX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float posY = UnityEngine.Random.Range(-0.1f, 0.1f);
            bigBlust.transform.localPosition = new Vector3(posX, posY, 0);
            bigBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(bigBlust, 0.7f));
        }
    }
}
