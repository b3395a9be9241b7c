/*
 * Plays the battle animations for one unit: arriving, standing, two kinds of attack, being hit by
 * each enemy weapon type, and dying. It is driven from outside through the IFightUnit coroutines
 * (Move, Stand, Attack, EnemyHit), which the caller is expected to run and wait on, since each one
 * yields for about as long as its visual sequence lasts. Hit effects are loaded from Resources,
 * parented under one of the hitPoints or fieldPoints transforms, animated, then passed to
 * FightController.SelfDestroy or Destroy. The isLeave flag links Attack and Stand: a charge attack
 * moves the body off to leavePoint, and the next Stand brings it back in from beginPoint. On a
 * fatal hit EnemyHit starts several overlapping effect coroutines and finally deactivates the
 * GameObject.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// Implements IFightUnit so the battle code can drive it through the same coroutines as other unit
/// types; SoldierNum always reports 1.
/// </summary>
public class FightUnit65 : MonoBehaviour, IFightUnit
{
    public Transform weapon1Point;
    /// <summary>
    /// Muzzle transforms for weaponOrder 1; each entry fires one smoke puff and one shell, 0.1
    /// seconds apart.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Anchor points for incoming hit effects; EnemyHit, DeadEffect and DeadBlust pick one at
    /// random, so the array needs at least one entry or the index lookup throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchor points for shield effects, used only when EnemyHit gets shield true for weapon ids 1
    /// and 10; needs at least one entry in that case.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage overlays that Awake switches off and the death branch of EnemyHit switches on to play
    /// "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine flame animators, cycled between "lastFire" and "lastFireBig" by every public
    /// coroutine and disabled on death.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator with the states "normal", "hit" and "dead".
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Set by SetTroop; its Faction chooses the body colour.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Must carry a SwapColor component, since SetTroop reads it without a null check.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// True after a charge (Attack with weaponOrder 0) has sent the body to leavePoint; Stand reads
    /// it to play the re-entry and clears it, and Move clears it too.
    /// </summary>
    private bool isLeave = false;
    /// <summary>
    /// Local x of 5 is the off-screen start for Move and for the re-entry in Stand, opposite the
    /// leavePoint side at -10.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    Vector3 standPoint = new Vector3(0f, 0, 0);
    Vector3 leavePoint = new Vector3(-10f, 0, 0);

    /// <summary>
    /// Puts the unit in its undamaged state before any coroutine runs: damage overlays frozen,
    /// engine flames running, body on "normal".
    /// </summary>
    void Awake()
    {
        // Disabling the Animator leaves each overlay in its current state until the death branch
        // re-enables it.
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
    /// Entry sequence: starts at beginPoint and travels to standPoint while the flames play
    /// "lastFire"; the yield of 1 second matches the 1f duration given to MoveToLocal, so the
    /// caller resumes once the move should be done.
    /// </summary>
    public IEnumerator Move()
    {
        for (int j = 0; j < lastFire.Length; j++)
        {
            lastFire[j].Play("lastFire");
        }
        commonAnim.Play("normal");
        // Setting the position first makes the move always start from x=5, wherever the unit was
        // before.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        // Clears any pending re-entry, so a later Stand does not replay the return from
        // beginPoint.
        isLeave = false;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Idle step between actions; if the last attack was a charge it first brings the unit back in,
    /// otherwise it just snaps to standPoint.
    /// </summary>
    public IEnumerator Stand()
    {
        // Re-entry path: Attack(0) left the unit at leavePoint, so it jumps to beginPoint (x=5)
        // and moves to x=0 over 0.5 seconds with big flames.
        if (isLeave)
        {
            for (int j = 0; j < lastFire.Length; j++)
            {
                lastFire[j].Play("lastFireBig");
            }
            transform.localPosition = beginPoint;
            transform.MoveToLocal(standPoint, 0.5f, EasingEquations.Linear);
            yield return new WaitForSeconds(0.5f);
            // Cleared only after the 0.5 second wait, so the flag stays true during the whole
            // re-entry.
            isLeave = false;
        }
        for (int j = 0; j < lastFire.Length; j++)
        {
            lastFire[j].Play("lastFire");
        }
        // Pins the position to standPoint even after the re-entry, in case the move did not land
        // exactly.
        transform.localPosition = standPoint;
        yield return 0;
    }
    /// <summary>
    /// Own attack animation; weaponOrder 0 is a charge off to leavePoint and 1 fires a volley from
    /// weapon2Points; any other value only resets the flames and returns without waiting.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int j = 0; j < lastFire.Length; j++)
        {
            lastFire[j].Play("lastFire");
        }
        // In the charge, the "lastFireBig" loop runs right after the "lastFire" loop in the same
        // frame, so the later Play call sets the state the flames end up in.
        if (weaponOrder == 0)
        {
            for (int j = 0; j < lastFire.Length; j++)
            {
                lastFire[j].Play("lastFireBig");
            }
            commonAnim.Play("normal");
            // The body moves to x=-10 and stays there; it is isLeave, set below, that tells the
            // next Stand to bring it back.
            transform.MoveToLocal(leavePoint, 0.8f, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/assault");
            isLeave = true;
            yield return new WaitForSeconds(0.8f);
        }
        else if (weaponOrder == 1)
        {
            // One iteration per muzzle point, with a 0.1 second yield each; e.g. three points take
            // 0.3 seconds, plus the final 0.3 seconds, 0.6 seconds in all.
            for (int j = 0; j < weapon2Points.Length; j++)
            {
                // The smoke puff is parented with worldPositionStays false, so it sits at the
                // muzzle's local origin and follows the muzzle transform.
                GameObject fog1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                fog1.transform.SetParent(weapon2Points[j], false);
                fog1.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                fog1.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(fog1, 0.5f));
                // The shell starts 0.5 units ahead of the muzzle in local x and is sent to local
                // x=-10, its lifetime given to SelfDestroy as 1f to match the 1f move.
                GameObject shell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                shell.transform.SetParent(weapon2Points[j], false);
                shell.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                shell.transform.localPosition = new Vector3(-0.5f, 0f, 0);
                shell.transform.MoveToLocal(new Vector3(-10f, 0, 0), 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(shell, 1f));
                yield return new WaitForSeconds(0.1f);
            }
            // Extra pause after the last shot so the final shell has started travelling before the
            // caller moves on.
            yield return new WaitForSeconds(0.3f);
        }
    }
    /// <summary>
    /// Plays the incoming effect of enemyWeapon on this unit, chosen by weapon id, then runs the
    /// death sequence if dead is true; shield switches ids 1 and 10 to a shield effect, and ids not
    /// listed fall through to default with no hit effect at all.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int j = 0; j < lastFire.Length; j++)
        {
            lastFire[j].Play("lastFire");
        }
        // Int Random.Range excludes the upper bound, so with 4 hit points the index is 0 to 3; the
        // same point is used for the whole hit and for the death blast.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        // Faction values above 16 are coloured as faction 0 on the melee attackers; for example
        // Faction 20 becomes 0 while Faction 16 stays 16.
        int enemyFac = enemy.Faction;
        if (enemyFac > 16)
        {
            enemyFac = 0;
        }
        int weaponId = enemyWeapon.id;
        switch (weaponId)
        {
            // Beam hit: with a shield, a field effect at a random fieldPoint and no body reaction;
            // without it, a beam hit at hitPoint plus the body's "hit" state. Both branches end on
            // "normal", even when dead.
            case 1:
                if (shield)
                {
                    // The field uses its own random point, independent of the hitPoint picked
                    // above.
                    Transform FieldT1 = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject field1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    field1.transform.SetParent(FieldT1, false);
                    field1.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    field1.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // Second sound 0.1 seconds after the first, so the shield sound follows the
                    // impact sound; the branch lasts 0.3 seconds.
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field1, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    // Unshielded path lasts 0.4 seconds: 0.1 before the body reacts and 0.3 in the
                    // "hit" state.
                    GameObject beamHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    beamHit.transform.SetParent(hitPoint, false);
                    beamHit.transform.localScale = new Vector3(1, 0.5f, 1);
                    beamHit.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // Started, not waited on, so the smoke cloud runs beside this sequence.
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(beamHit, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Projectile case: a shell flies in from local x=-10 under hitPoint to a random x
            // between -0.7 and -0.5, then the impact plays; cases 7, 8 and 9 repeat this with
            // other prefabs and ranges.
            case 6:
                GameObject cannonShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannonShell.transform.SetParent(hitPoint, false);
                // Negative x scale mirrors the prefab so it faces the way it travels.
                cannonShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Float Random.Range includes both ends, so targetX lies in [-0.7, -0.5]; rand
                // gives the same small y offset to start and end so the path is horizontal.
                float targetX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float rand = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannonShell.transform.localPosition = new Vector3(-10f, rand, 0);
                cannonShell.transform.MoveToLocal(new Vector3(targetX, rand, 0), 0.5f, EasingEquations.Linear);
                // Waiting the full 0.5 second flight before the impact keeps the explosion in step
                // with arrival.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Removed right away instead of through SelfDestroy, since the shell's flight is
                // over at the moment of impact.
                Destroy(cannonShell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same flight as case 6 but with its own "fly" animation and a target between -0.2 and
            // 0, closer to hitPoint.
            case 7:
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float missleTargetX = UnityEngine.Random.Range(-0.2f, 0.0f);
                float missleRand = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, missleRand, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(missleTargetX, missleRand, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing and target range as case 6, with a different shell prefab.
            case 8:
                GameObject fortShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fortShell.transform.SetParent(hitPoint, false);
                fortShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float fortTargetX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float fortRand = UnityEngine.Random.Range(-0.1f, 0.1f);
                fortShell.transform.localPosition = new Vector3(-10f, fortRand, 0);
                fortShell.transform.MoveToLocal(new Vector3(fortTargetX, fortRand, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fortShell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing and target range as case 6, with a different shell prefab.
            case 9:
                GameObject railgunShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                railgunShell.transform.SetParent(hitPoint, false);
                railgunShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float railgunTargetX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float railgunRand = UnityEngine.Random.Range(-0.1f, 0.1f);
                railgunShell.transform.localPosition = new Vector3(-10f, railgunRand, 0);
                railgunShell.transform.MoveToLocal(new Vector3(railgunTargetX, railgunRand, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(railgunShell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Mirrors case 1 with wave prefabs and sound: shield field when shield is true,
            // otherwise a wave hit and the "hit" state.
            case 10:
                if (shield)
                {
                    Transform FieldT2 = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject field2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    field2.transform.SetParent(FieldT2, false);
                    field2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    field2.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field2, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject waveHit2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    waveHit2.transform.SetParent(hitPoint, false);
                    waveHit2.transform.localScale = new Vector3(1, 0.5f, 1);
                    waveHit2.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(waveHit2, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Melee attacker: a soldier prefab picked by enemy.unit.Mold runs in from x=-7,
            // strikes, and runs back; cases 12 to 17 share this shape and differ in timing, sound,
            // stop range and size.
            case 11:
                // The path is built from Mold, so a prefab named unit plus that value must exist
                // under CloseSoldiers or the cast of the Resources.Load result fails.
                string blade = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(blade));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Colours the attacker in the clamped enemy faction; the prefab needs SwapColor on
                // its root and an Animator on its first child.
                bladeSoldier.GetComponent<SwapColor>().Show(enemyFac);
                // Stop point between -0.3 and -0.2 local x; the z of -0.01 keeps the soldier in
                // front of the hit point's other children.
                float bladex = UnityEngine.Random.Range(-0.3f, -0.2f);
                float bladey = 0;
                bladeSoldier.transform.localPosition = new Vector3(-7f, bladey, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bladex, bladey, -0.01f), 0.8f, EasingEquations.Linear);
                // Timeline up to the retreat: 0.8 run-in, 0.4 swing, 0.3 in "hit", 0.1 pause, 1.6
                // seconds in all; the method does not wait for the retreat itself.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a fatal hit the body stays in "hit" until the death branch below plays
                // "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Flipping x scale back to positive turns the soldier around for the run back to
                // x=-7.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, bladey, -0.01f), 0.8f, EasingEquations.Linear);
                // Lifetime 0.8f matches the 0.8f retreat move.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same as case 11 except that the swing and "hit" waits are 0.3 and 0.4, still 1.6
            // seconds in total, and a different sound.
            case 12:
                string axe = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axe));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(enemyFac);
                float axex = UnityEngine.Random.Range(-0.3f, -0.2f);
                float axey = 0;
                axeSoldier.transform.localPosition = new Vector3(-7f, axey, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axex, axey, -0.01f), 0.8f, EasingEquations.Linear);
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
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, axey, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Same as case 11 except for a wider stop range of -0.4 to -0.2 and a different sound.
            case 13:
                string spear = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spear));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(enemyFac);
                float speary = 0;
                float spearx = UnityEngine.Random.Range(-0.4f, -0.2f);
                spearSoldier.transform.localPosition = new Vector3(-7f, speary, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spearx, speary, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, speary, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Same as case 11 except for a stop range of -0.35 to -0.2 and a different sound.
            case 14:
                string dagger = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(dagger));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(enemyFac);
                float daggerx = UnityEngine.Random.Range(-0.35f, -0.2f);
                float daggery = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7f, daggery, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(daggerx, daggery, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, daggery, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Stops further away, between -0.75 and -0.6, with the 0.3 and 0.4 swing timing of
            // case 12.
            case 15:
                string halberd = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberd));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(enemyFac);
                float halberdx = UnityEngine.Random.Range(-0.75f, -0.6f);
                float halberdy = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7f, halberdy, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberdx, halberdy, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, halberdy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Stop range -0.45 to -0.25 with the 0.3 and 0.4 swing timing of case 12.
            case 16:
                string sword = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(sword));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(enemyFac);
                float swordx = UnityEngine.Random.Range(-0.45f, -0.25f);
                float swordy = 0;
                swordSoldier.transform.localPosition = new Vector3(-7f, swordy, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swordx, swordy, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, swordy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Larger attacker: scale 0.75 instead of 0.5, a lower track at y=-0.1 and a 0.4 second
            // "hit" wait, 1.7 seconds before the retreat.
            case 17:
                string titan = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titan));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(enemyFac);
                float titanx = UnityEngine.Random.Range(-0.6f, -0.5f);
                float titany = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7f, titany, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titanx, titany, -0.01f), 0.8f, EasingEquations.Linear);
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
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, titany, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ramming ship: a full fight unit prefab picked by enemy.unit.Mold flies in mirrored
            // from x=-10, shows a ram effect on its weapon, and backs off to x=-6.
            case 19:
                // Loads from Battle/Fight rather than FightEffect, so it is a whole unit prefab
                // like this one; it must implement IFightUnit and have a first child with
                // "lastFire" and "weapon1" children.
                string ramC = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramC));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                // SetTroop on the spawned unit applies the enemy's own faction colour, without the
                // above-16 clamp that the melee soldiers get.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // Stop point between -1.0 and -0.8, farther out than the melee soldiers because
                // the ship is larger; y=0.16 lifts it onto the same line.
                float ramX = UnityEngine.Random.Range(-1.0f, -0.8f);
                float ramY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10f, ramY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every Animator under the spawned ship's lastFire child is set to the big flame
                // for the run-in.
                Animator[] lastFires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in lastFires)
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ramX, ramY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The effect is parented to the first child of weapon1, so it sits at the ship's
                // weapon tip.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // The larger blast effect marks the ram impact; timeline is 0.8 + 0.1 + 0.3 + 0.1
                // = 1.3 seconds before the ship backs off.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Backs off only to x=-6 over 0.6 seconds and is handed to SelfDestroy with the
                // same 0.6.
                ramShip.transform.MoveToLocal(new Vector3(-6f, ramY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same as case 19 but with a drill effect, a stop range of -1.2 to -1.0 and a 0.2
            // second wait before impact, 1.4 seconds in total.
            case 20:
                string drillC = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillC));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float drillX = UnityEngine.Random.Range(-1.2f, -1.0f);
                float drillY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10f, drillY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] lastFires2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in lastFires2)
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drillX, drillY, -0.01f), 0.8f, EasingEquations.Linear);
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
                drillShip.transform.MoveToLocal(new Vector3(-6f, drillY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            // Unlisted ids, such as 2 to 5 and 18, show nothing here, but a fatal hit still runs
            // the death branch.
            default:
                break;
        }
        // Death sequence, run after any weapon case: a big blast at hitPoint, body to "dead",
        // overlays and extra effects started, flames stopped, and deactivation scheduled.
        if (dead)
        {
            GameObject dead1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            dead1.transform.SetParent(hitPoint, false);
            dead1.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            dead1.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Re-enables the overlays that Awake froze so "hurt" can play.
            for (int j = 0; j < breakPart.Length; j++)
            {
                breakPart[j].enabled = true;
                breakPart[j].Play("hurt");
            }
            // Both are started without waiting: DeadEffect adds 5 small clouds 0.25 seconds apart
            // (1.25 s) and DeadBlust 3 blasts 0.4 seconds apart (1.2 s), both inside the 1.5
            // seconds before ActiveFalse.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling the Animators freezes the flames in whatever frame they are on.
            for (int j = 0; j < lastFire.Length; j++)
            {
                lastFire[j].enabled = false;
            }
            // EnemyHit returns right after this, so the caller resumes while the death effects are
            // still playing.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit 1.5 seconds after a fatal hit; deactivating the GameObject also stops any
    /// coroutine still running on this component.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolours the body by its raw Faction; called on this unit by outside
    /// code, and by EnemyHit on spawned ram and drill ships.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small impact cloud with a random offset of up to 0.1 in x and y around the given point, so
    /// repeated hits do not stack exactly.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hitCloud = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitCloud.transform.SetParent(hitPoint, false);
        hitCloud.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float rand1 = UnityEngine.Random.Range(-0.1f, 0.1f);
        float rand2 = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitCloud.transform.localPosition = new Vector3(rand1, rand2, 0);
        hitCloud.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Waits on SelfDestroy, so this coroutine ends only when that one does.
        yield return StartCoroutine(FightController.SelfDestroy(hitCloud, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect but with the blustS prefab, its "blust" state and a louder sound; used for
    /// ram and drill impacts.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hitCloud = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitCloud.transform.SetParent(hitPoint, false);
        hitCloud.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float rand1 = UnityEngine.Random.Range(-0.1f, 0.1f);
        float rand2 = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitCloud.transform.localPosition = new Vector3(rand1, rand2, 0);
        hitCloud.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitCloud, 0.7f));
    }
    /// <summary>
    /// Spreads 5 small clouds over random hit points, one every 0.25 seconds, each from its own
    /// HitEffect coroutine.
    /// </summary>
    private IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Three large blasts 0.4 seconds apart at random hit points; the body of HitEffectBig is
    /// inlined here and SelfDestroy is started without being waited on.
    /// </summary>
    private IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject hitCloud = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            hitCloud.transform.SetParent(hitPoint, false);
            hitCloud.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float rand1 = UnityEngine.Random.Range(-0.1f, 0.1f);
            float rand2 = UnityEngine.Random.Range(-0.1f, 0.1f);
            hitCloud.transform.localPosition = new Vector3(rand1, rand2, 0);
            hitCloud.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(hitCloud, 0.7f));
        }

    }
}
