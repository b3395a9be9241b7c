/*
 * Plays the battle visuals for one fight unit: its entry, its idle state, its own weapon volleys,
 * its reaction to each incoming weapon, and a death sequence. Move, Stand, Attack and EnemyHit are
 * coroutines, and their yields set how long each step takes. Each of them first replays the
 * lastFire animators. Effects are loaded from Resources, parented to anchor transforms set in the
 * Inspector, and later handed to FightController.SelfDestroy or removed with Destroy. In EnemyHit,
 * one randomly chosen hit point is shared by the incoming effect and the death blast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;
using UnityEngine.UI;
public class FightUnit14 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Muzzle anchors for weapon order 0. Attack spawns one beam launch effect under each, so the
    /// array length sets how many beams fire.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Muzzle anchors for weapon order 1. Each one gets a smoke puff and a cannon shell.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Impact anchors. EnemyHit, DeadEffect and DeadBlust pick one with Random.Range(0, Length),
    /// whose int upper bound is exclusive, so any index it returns is valid, but the array must not
    /// be empty.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors where the shield effect appears when an incoming beam or wave is blocked. The array
    /// needs at least one entry for the same Random.Range reason.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage-part animators. They stay disabled until the death sequence enables them and plays
    /// hurt.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine-flame animators. They are replayed at the start of each public coroutine and disabled
    /// on death.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Hull animator, switched between the normal, hit and dead states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set by SetTroop, and in this class only read there to pick the body colour.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Must carry a SwapColor component, which SetTroop recolours by faction.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// Resets the animators to idle: break parts frozen so no damage shows, flames running, and the
    /// hull on normal.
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
    /// Entry start point, 5 units to the right of the stand position in local space. Move slides
    /// the unit from here to standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5,0,0);
    private Vector3 standPoint = new Vector3(0,0,0);
    /// <summary>
    /// Snaps to beginPoint, asks MoveToLocal for the origin over 1 second with linear easing, and
    /// waits that same 1 second, so the coroutine ends as the move's duration runs out.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint,1,EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }
    /// <summary>
    /// Places the unit straight at its stand position without the entry slide. yield return 0 waits
    /// one frame before finishing.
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
    /// Order 0 launches a beam from every weapon1 point, order 1 fires a cannon from every weapon2
    /// point, and any other value returns without spawning anything. With three weapon1 points,
    /// order 0 lasts 3 × 0.01 + 1 = 1.03 seconds. With two weapon2 points, order 1 lasts 2 × 0.1 +
    /// 0.3 = 0.5 seconds.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        if (weaponOrder == 0)
        {
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // One launch effect per muzzle, parented with worldPositionStays false so it takes
                // the muzzle's position, and drawn at half scale.
                var spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch")) as GameObject;
                spear.transform.SetParent(weapon1Points[i], false);
                spear.transform.localScale = new Vector3(0.5f,0.5f,1);
                spear.GetComponent<Animator>().Play("launch");
                // The 0.01 second gap staggers the muzzles slightly. The sound plays after the
                // gap, and the effect is handed to SelfDestroy with 1 second.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(FightController.SelfDestroy(spear,1));
            }
            // The final 1 second pause matches the 1 second given to the last beam's SelfDestroy,
            // so Attack ends when that time is up.
            yield return new WaitForSeconds(1f);
        }
        else if (weaponOrder == 1)
        {
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                // Smoke puff, given 0.5 seconds in SelfDestroy. Its Animator is looked up in the
                // children rather than on the root.
                var gunFog = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")) as GameObject;
                gunFog.transform.SetParent(weapon2Points[i], false);
                gunFog.transform.localScale = new Vector3(0.75f,0.75f,1);
                gunFog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(gunFog, 0.5f));
                var cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                cannon.transform.SetParent(weapon2Points[i], false);
                cannon.transform.localScale = new Vector3(0.5f, 0.5f,1);
                // The shell starts half a unit left of the muzzle and moves to x = -10 over 1
                // second. SelfDestroy gets the same 1 second, so the flight and the lifetime end
                // together.
                cannon.transform.localPosition = new Vector3(-0.5f,0,0);
                cannon.transform.MoveToLocal(new Vector3(-10,0,0), 1, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(cannon, 1));
                // 0.1 seconds between muzzles, then a further 0.3 seconds after the last one.
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }
    /// <summary>
    /// Picks the reaction by the incoming weapon's id, then runs the death sequence if dead is set.
    /// Only ids 1 and 10 look at shield; every other listed id always plays a hit. An id with no
    /// case skips straight to the death check.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon, bool dead, bool shield,bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // One impact anchor is picked per call and reused by the weapon effect and the death blast
        // below, so both land at the same spot.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        // Faction values above 16 are replaced with 0 before they are used to colour attacking
        // soldiers.
        int fac = enemy.Faction;
        if (fac > 16)
        {
            fac = 0;
        }
        // enemyWeapon is dereferenced here, so callers must pass a non-null weapon. Its id alone
        // selects the case.
        var weaponId = enemyWeapon.id;
        switch (weaponId)
        {
            case 1:
                // Blocked beam: a field effect at a random fieldPoint instead of the hit point,
                // with no HitEffect and no hit pose. It lasts 0.1 + 0.2 = 0.3 seconds.
                if (shield)
                {
                    var field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField")) as GameObject;
                    var tempP = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    field.transform.SetParent(tempP, false);
                    field.transform.localScale = new Vector3(0.5f,0.5f,1);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field,0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    // Unblocked beam: an impact effect at the hit point, stretched to scale (1,
                    // 0.5), with a small burst started at the same moment. After 0.1 seconds the
                    // hull switches to hit for 0.3 seconds.
                    var launch = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                    launch.transform.SetParent(hitPoint, false);
                    launch.transform.localScale = new Vector3(1,0.5f,1);
                    launch.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(launch,1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Reached from both branches. If dead is set, the dead state played after the
                // switch replaces this.
                commonAnim.Play("normal");
                break;
            case 6:
                // Cases 6 to 9 share one pattern: a projectile spawned at x = -10 relative to the
                // hit point and mirrored by its negative x scale. It moves over 0.5 seconds to a
                // random spot just short of the anchor, then is destroyed directly while HitEffect
                // bursts there.
                var canoonShell  = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                canoonShell.transform.SetParent(hitPoint, false);
                canoonShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // ranx and rany are declared here. Because a whole switch block is one scope in
                // C#, later cases assign them without redeclaring. With ranx = -0.6 and rany =
                // 0.05, the shell stops 0.6 left of and 0.05 above the anchor.
                var ranx = UnityEngine.Random.Range(-0.7f, -0.5f);
                var rany = UnityEngine.Random.Range(-0.1f, 0.1f);
                canoonShell.transform.localPosition = new Vector3(-10, rany, 0);
                canoonShell.transform.MoveToLocal(new Vector3(ranx, rany, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(canoonShell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:
                var missleHit = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missleHit.transform.SetParent(hitPoint, false);
                missleHit.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // The missile stops nearer the anchor, between -0.2 and 0, than the shells do, and
                // it also plays its fly animation on the way.
                ranx = UnityEngine.Random.Range(-0.2f, 0f);
                rany = UnityEngine.Random.Range(-0.1f, 0.1f);
                missleHit.transform.localPosition = new Vector3(-10, rany, 0);
                missleHit.GetComponent<Animator>().Play("fly");
                missleHit.transform.MoveToLocal(new Vector3(ranx, rany, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missleHit);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:
                var fortShell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fortShell.transform.SetParent(hitPoint, false);
                fortShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranx = UnityEngine.Random.Range(-0.7f, -0.5f);
                rany = UnityEngine.Random.Range(-0.1f, 0.1f);
                fortShell.transform.localPosition = new Vector3(-10, rany, 0);
                fortShell.transform.MoveToLocal(new Vector3(ranx, rany, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fortShell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:
                var railgunShell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                railgunShell.transform.SetParent(hitPoint, false);
                railgunShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranx = UnityEngine.Random.Range(-0.7f, -0.5f);
                rany = UnityEngine.Random.Range(-0.1f, 0.1f);
                railgunShell.transform.localPosition = new Vector3(-10, rany, 0);
                railgunShell.transform.MoveToLocal(new Vector3(ranx, rany, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(railgunShell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 10:
                // Same flow as case 1, but with the wave field and wave hit prefabs and the wave
                // sound.
                if (shield)
                {
                    var field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField")) as GameObject;
                    var tempP = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    field.transform.SetParent(tempP, false);
                    field.transform.localScale = new Vector3(0.5f,0.5f,1);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field,0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    var launch = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                    launch.transform.SetParent(hitPoint, false);
                    launch.transform.localScale = new Vector3(1,0.5f,1);
                    launch.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(launch,1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            case 11:
                // Cases 11 to 17 send in a melee soldier, loaded by the attacker's unit Mold and
                // tinted with the clamped faction. It starts 7 units left of the hit point, runs
                // in over 0.8 seconds to a stop point whose range differs per weapon, and attacks.
                // After the hit it flips its x scale and runs back to -7 over 0.8 seconds.
                // SelfDestroy gets the same 0.8 seconds, and the coroutine returns as soon as the
                // retreat begins.
                var bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                var bladeSoldier = Instantiate(Resources.Load(bladePath)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                // The prefab root must have SwapColor, and child 0 must have the Animator that
                // plays assault and attack.
                bladeSoldier.GetComponent<SwapColor>().Show(fac);
                ranx = UnityEngine.Random.Range(-0.3f, -0.2f);
                rany = 0;
                bladeSoldier.transform.localPosition = new Vector3(-7, rany, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // The blow lands 0.4 seconds into the attack. This case runs 0.8 + 0.4 + 0.3 + 0.1
                // = 1.6 seconds before the retreat starts.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead, the hull stays in its hit pose instead of returning to normal, and
                // the dead state after the switch takes over from it.
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // The positive x scale mirrors the soldier to face away before it runs back out.
                bladeSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, rany, -0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier,0.8f));
                break;
            case 12:
                var axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                var axeSoldier = Instantiate(Resources.Load(axePath)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                axeSoldier.GetComponent<SwapColor>().Show(fac);
                ranx = UnityEngine.Random.Range(-0.3f, -0.2f);
                rany = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, rany, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                // The axe swaps the blade's timings: the blow lands after 0.3 seconds and the hit
                // pose holds for 0.4.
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
                axeSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, rany, -0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier,0.8f));
                break;
            case 13:
                var spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                var spearSoldier = Instantiate(Resources.Load(spearPath)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                spearSoldier.GetComponent<SwapColor>().Show(fac);
                ranx = UnityEngine.Random.Range(-0.4f, -0.2f);
                rany = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, rany, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f),0.8f,EasingEquations.Linear);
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
                spearSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, rany, -0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier,0.8f));
                break;
            case 14:
                var daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                var daggerSoldier = Instantiate(Resources.Load(daggerPath)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                daggerSoldier.GetComponent<SwapColor>().Show(fac);
                ranx = UnityEngine.Random.Range(-0.35f, -0.2f);
                rany = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, rany, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f),0.8f,EasingEquations.Linear);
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
                daggerSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, rany, -0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier,0.8f));
                break;
            case 15:
                var halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                var halberdSoldier = Instantiate(Resources.Load(halberdPath)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                halberdSoldier.GetComponent<SwapColor>().Show(fac);
                // Halberd soldiers stop farther out, between -0.75 and -0.6.
                ranx = UnityEngine.Random.Range(-0.75f, -0.6f);
                rany = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, rany, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f),0.8f,EasingEquations.Linear);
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
                halberdSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat move and the SelfDestroy call share this line and run in that order.
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, rany, -0.01f),0.8f,EasingEquations.Linear);                StartCoroutine(FightController.SelfDestroy(halberdSoldier,0.8f));
                break;
            case 16:
                var swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                var swordSoldier = Instantiate(Resources.Load(swordPath)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                swordSoldier.GetComponent<SwapColor>().Show(fac);
                ranx = UnityEngine.Random.Range(-0.45f, -0.25f);
                rany = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, rany, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f),0.8f,EasingEquations.Linear);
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
                swordSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, rany, -0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier,0.8f));
                break;
            case 17:
                var titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                var titanSoldier = Instantiate(Resources.Load(titanPath)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                // Titan soldiers are drawn at 0.75 scale and 0.1 lower. The same scale is
                // restored, mirrored, for the retreat.
                titanSoldier.transform.localScale = new Vector3(-0.75f,0.75f,1);
                titanSoldier.GetComponent<SwapColor>().Show(fac);
                ranx = UnityEngine.Random.Range(-0.6f, -0.5f);
                rany = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, rany, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f),0.8f,EasingEquations.Linear);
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
                titanSoldier.transform.localScale = new Vector3(0.75f,0.75f,1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, rany, -0.01f),0.8f,EasingEquations.Linear);                StartCoroutine(FightController.SelfDestroy(titanSoldier,0.8f));
                break;
            case 19:
                // Cases 19 and 20 bring in a whole enemy fight-unit prefab chosen by Mold and call
                // SetTroop on it so it takes the enemy colours. The prefab needs a child 0 with an
                // Animator. Under that child it needs a lastFire child with flame animators and a
                // weapon1 child that has at least one child.
                var ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                var ramShip = Instantiate(Resources.Load(ramPath)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1,1,1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                ranx = UnityEngine.Random.Range(-1f, -0.8f);
                rany = 0.16f;
                // The ship starts 10 units left and 0.16 up, with its flames switched to
                // lastFireBig. It flies in over 0.8 seconds and stops about one unit short of the
                // anchor.
                ramShip.transform.localPosition = new Vector3(-10, rany, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                var rams = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var effect in rams)
                {
                    effect.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                var ramE = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                // The ram effect is parented under the ship's weapon anchor so it moves with the
                // ship. As a child of the ship, it is removed whenever the ship is.
                ramE.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ramming uses the larger blustS burst instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs out only to x = -6, over 0.6 seconds, the same time given to
                // SelfDestroy.
                ramShip.transform.MoveToLocal(new Vector3(-6, rany, -0.01f),0.6f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip,0.6f));
                break;
            case 20:
                var drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                var drillShip = Instantiate(Resources.Load(drillPath)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1,1,1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // The drill ship stops slightly farther out than the ram ship, and it waits 0.2
                // rather than 0.1 seconds before the burst.
                ranx = UnityEngine.Random.Range(-1.2f, -1f);
                rany = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, rany, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                var drills = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var effect in drills)
                {
                    effect.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(ranx, rany, -0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                var drillE = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drillE.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6, rany, -0.01f),0.6f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip,0.6f));
                break;
        }
        // The death sequence follows the incoming effect: a large blast at the same hit point, the
        // hull set to dead, the damage parts enabled to play hurt, the flames stopped, then the
        // timed burst coroutines and ActiveFalse. EnemyHit returns without waiting for them.
        if (dead)
        {
            var blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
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
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling the flame animators stops their animation on the wreck.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // ActiveFalse hides the unit after 1.5 seconds. By then DeadEffect's five bursts (5 ×
            // 0.25 = 1.25 s) and DeadBlust's three blasts (3 × 0.4 = 1.2 s) have all spawned.
            // Deactivating a GameObject stops the coroutines running on its MonoBehaviours, so a
            // shorter delay would cut them off.
            StartCoroutine(ActiveFalse());
        }
    }
    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and tints the body with its faction through SwapColor. This is also the
    /// IFightUnit method that EnemyHit calls on the ship prefabs it spawns.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// Reports this unit as a single soldier.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Small impact burst at a random offset of up to 0.1 in x and y from hitPoint. It yields on
    /// the SelfDestroy coroutine, so it finishes when that coroutine does.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        var blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        var rndX = UnityEngine.Random.Range(-0.1f, 0.1f);
        var rndY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(rndX, rndY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }    
    /// <summary>
    /// Larger variant used for ramming, with the blustS prefab and the big blast sound.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        var blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float rndX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float rndY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(rndX, rndY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Five small bursts at random hit points, one every 0.25 seconds.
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
    /// Three large blasts at random hit points, one every 0.4 seconds. Each gets its own random
    /// offset and is handed to SelfDestroy with 0.7 seconds.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            var tempP = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            var blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(tempP, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float rndX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float rndY = UnityEngine.Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(rndX, rndY, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
