/*
 * Animates one battle unit through coroutines that the IFightUnit interface exposes: entering,
 * standing, firing one of two weapon groups, and reacting to an incoming hit. Each public
 * coroutine first replays the lastFire animators, then moves the unit or spawns effect prefabs
 * from Resources under the unit's own anchor transforms. It then yields WaitForSeconds, so a
 * caller that yields on it waits out the animation's timing. EnemyHit picks an effect sequence by
 * the attacker's weapon id and, when told the unit is dead, chains death effects that end with the
 * GameObject being deactivated. SetTroop recolours the body by faction; Awake only resets the
 * animators.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit as a single-model unit whose SoldierNum is fixed at 1.
/// </summary>
public class FightUnit87 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Attack(0) fires from these in order, one launch flash and one shell per entry, pausing 0.6 s
    /// per point.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Attack(1) spawns one launch effect per entry, 0.1 s apart.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Anchors for incoming damage. EnemyHit and the death coroutines pick one with Random.Range(0,
    /// Length), so the array must hold at least one transform.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Disabled in Awake and only enabled, playing "hurt", when EnemyHit is told the unit is dead.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Replayed in state "lastFire" at the start of Stand, Move, Attack and EnemyHit. They are
    /// enabled in Awake and disabled once the unit dies.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator, switched between the states normal, hit and dead.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Local start of the entry slide in Move, 5 units to the right of standPoint.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    Vector3 standPoint = new Vector3(0, 0, 0);

    Troop troop;
    /// <summary>
    /// Recoloured by SetTroop through its SwapColor component.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Resets the animators: damage parts frozen, lastFire animators running, body on normal. Awake
    /// runs once per component, so this does not repeat after ActiveFalse hides the unit.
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
    /// Places the unit at standPoint with no slide. yield return 0 ends the coroutine after one
    /// frame, so a caller yielding on it waits a single frame.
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
    /// Entry slide: the unit jumps to beginPoint, then MoveToLocal is called toward standPoint with
    /// duration 1 and linear easing. The coroutine waits the same 1 s, so the caller resumes as the
    /// slide ends.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// weaponOrder 0 fires the weapon1Points group and 1 fires the weapon2Points group. Any other
    /// value only replays the lastFire animators and returns at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        if (weaponOrder == 0)
        {
            // Points fire one after another: with two points this branch takes 0.6 + 0.6 + 0.3 =
            // 1.5 s.
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // Parented with worldPositionStays false, so the flash sits at the point's local
                // origin and follows it. It is passed to FightController.SelfDestroy with 1 s.
                var t = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunLaunch")) as GameObject;
                t.transform.SetParent(weapon1Points[i], false);
                t.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                t.GetComponent<Animator>().Play("launch");
                StartCoroutine(FightController.SelfDestroy(t, 1));

                // The shell appears 0.6 s after its flash, while the flash's 1 s lifetime is still
                // running.
                yield return new WaitForSeconds(0.6f);

                var s = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                s.transform.SetParent(weapon1Points[i], false);
                s.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                // The shell starts 0.5 left of the point and moves to x = -10 over 0.6 s.
                // SelfDestroy is given the same 0.6 s, so the hand-off lines up with the end of
                // the move.
                s.transform.localPosition = new Vector3(-0.5f, 0, 0);
                s.transform.MoveToLocal(new Vector3(-10, 0, 0), 0.6f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(s, 0.6f));
            }
            // Extra pause after the last shell before the coroutine ends.
            yield return new WaitForSeconds(0.3f);
        }
        else if (weaponOrder == 1)
        {
            // Launches are staggered by 0.1 s; with three points this branch lasts 0.3 + 1 = 1.3
            // s.
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                var t = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch")) as GameObject;
                t.transform.SetParent(weapon2Points[i], false);
                t.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                t.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(t, 1));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Plays the attacker's effect on this unit, chosen by enemyWeapon.id. Ids with no case, such
    /// as 2 or 18, skip straight to the death check. The cases follow three patterns: flashes
    /// placed on the anchor (1, 10), projectiles flown in from x = -10 (6 to 9), and enemy prefabs
    /// that charge in from the left, strike and withdraw (11 to 17 from CloseSoldiers, 19 and 20
    /// from Fight/fightUnit).
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Any faction above 16 is replaced by 0 before it reaches SwapColor.Show for a spawned
        // attacker. Values of 16 and below, negatives included, pass unchanged.
        int faction = enemy.Faction;
        if (faction > 16) faction = 0;
        // One anchor is drawn per call, and every effect of this hit, the death explosion
        // included, is parented to it.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        switch (enemyWeapon.id)
        {
            // Flash pattern: the hit effect starts together with the beam. The coroutine returns
            // after 0.1 + 0.3 = 0.4 s with the body back on normal.
            case 1:
                // 激光
                GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");

                // Started without yield, so the body animation begins 0.1 s later instead of
                // waiting out HitEffect's 0.7 s.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;

            // Projectile pattern shared with cases 7, 8 and 9: spawn at x = -10, fly 0.5 s to a
            // random spot just left of the anchor, then impact. The whole sequence takes 0.8 s.
            case 6:
                // 轮炮
                GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // A negative x scale mirrors the prefab horizontally.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Landing x lies in [-0.7, -0.5] and y in [-0.1, 0.1]. The same y is used for the
                // start, so the flight is horizontal.
                float cannonrandomX = Random.Range(-0.7f, -0.5f);
                float cannonrandomY = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, cannonrandomY, 0);
                cannon.transform.MoveToLocal(new Vector3(cannonrandomX, cannonrandomY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Destroyed right after the 0.5 s wait that matches the MoveToLocal duration, so
                // the shell disappears on arrival as the impact effect starts.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;

            case 7:
                // 飞弹
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Missiles land nearer the anchor than the shells, with x in [-0.2, 0].
                float missleRandomX = Random.Range(-0.2f, 0f);
                float missleRandomy = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, missleRandomy, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(missleRandomX, missleRandomy, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;

            case 8:
                // 要塞炮
                GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float fortRandomX = Random.Range(-0.7f, -0.5f);
                float fortRandomy = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, fortRandomy, 0);
                fort.transform.MoveToLocal(new Vector3(fortRandomX, fortRandomy, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same flow as case 6, using the railgunShell prefab that Attack(0) also fires.
            case 9:
                // 轨道炮
                GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float railRandomX = Random.Range(-0.7f, -0.5f);
                float railRandomY = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, railRandomY, 0);
                rail.transform.MoveToLocal(new Vector3(railRandomX, railRandomY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;

            // Same flash flow as case 1, with the waveHit prefab and the wave sound.
            case 10: // 波浪加农炮
                GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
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

            // Melee pattern shared by cases 11 to 17. The prefab is loaded by the enemy's Mold, so
            // Mold 3 loads "CloseSoldiers/unit3". If no prefab exists there, Resources.Load
            // returns null and Instantiate throws.
            case 11:
                // 光剑
                string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = Instantiate(Resources.Load(bladePath)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Tints the attacker with the clamped faction. The prefab root must carry
                // SwapColor, and its first child must carry the Animator used below.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                float bladeX = Random.Range(-0.3f, -0.2f);
                float bladeY = 0;
                // Starts 7 units left of the anchor at z = -0.01. It runs for 0.8 s to a random x
                // in [-0.3, -0.2], and the 0.8 s wait matches the run.
                bladeSoldier.transform.localPosition = new Vector3(-7, bladeY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bladeX, bladeY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                // Impact lands 0.4 s into the attack animation. The time before withdrawal is 0.8
                // + 0.4 + 0.3 + 0.1 = 1.6 s.
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead, the body stays on hit here, and the death block after the switch
                // switches it to dead.
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // A positive x scale turns the attacker around for the run back to x = -7. The
                // coroutine does not wait for this 0.8 s retreat; it only passes the object to
                // SelfDestroy with the same 0.8 s.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, bladeY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;

            case 12:
                // 斧剑兵
                string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = Instantiate(Resources.Load(axePath)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float axeX = Random.Range(-0.3f, -0.2f);
                float axeY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, axeY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axeX, axeY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                // Here impact comes 0.3 s after attack and the body holds hit for 0.4 s, so the
                // total before withdrawal is still 1.6 s.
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
                axeSoldier.transform.MoveToLocal(new Vector3(-7, axeY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;

            case 13:
                // 破刺兵
                string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = Instantiate(Resources.Load(spearPath)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                float spearX = Random.Range(-0.4f, -0.2f);
                float spearY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, spearY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spearX, spearY, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7, spearY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;

            case 14:
                // 游刃匕首兵
                string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = Instantiate(Resources.Load(daggerPath)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float daggerX = Random.Range(-0.35f, -0.2f);
                float daggerY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, daggerY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(daggerX, daggerY, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, daggerY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;

            case 15:
                // 钩锁兵
                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = Instantiate(Resources.Load(halberdPath)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                // This attacker stops farther from the anchor than the other melee attackers, with
                // x in [-0.75, -0.6].
                float halberdX = Random.Range(-0.75f, -0.6f);
                float halberdY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, halberdY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberdX, halberdY, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, halberdY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;

            case 16:
                // 艾尔圣骑士
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = Instantiate(Resources.Load(swordPath)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float swordX = Random.Range(-0.45f, -0.25f);
                float swordY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, swordY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swordX, swordY, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.MoveToLocal(new Vector3(-7, swordY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;

            case 17:
                // 泰坦驱逐兵
                string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = Instantiate(Resources.Load(titanPath)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                // Drawn at 0.75 instead of 0.5 and 0.1 lower. Both of its post-attack waits are
                // 0.4 s, so it withdraws after 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s.
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float titanX = Random.Range(-0.6f, -0.5f);
                float titanY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, titanY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titanX, titanY, -0.01f), 0.8f, EasingEquations.Linear);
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
                titanSoldier.transform.MoveToLocal(new Vector3(-7, titanY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;

            // Ship pattern shared with case 20. The enemy's own fight-unit prefab is spawned from
            // Fight/fightUnit plus Mold, handed the attacking troop, and flown in from x = -10.
            case 19:
                // 撞击舰
                string ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = Instantiate(Resources.Load(ramPath)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1);
                // Calls SetTroop on the spawned prefab's IFightUnit. On this class that tints the
                // body with troop.Faction, without the clamp applied to melee attackers.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ramX = Random.Range(-1f, -0.8f);
                float ramY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, ramY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The prefab's first child needs a child named lastFire. Every Animator on it and
                // below switches to lastFireBig during the charge.
                Animator[] lastFIres = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < lastFIres.Length; i++)
                {
                    lastFIres[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ramX, ramY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"))).transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // HitEffectBig places the blustS explosion instead of the small hit effect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Withdraws only to x = -6 over 0.6 s, the same time passed to SelfDestroy.
                ramShip.transform.MoveToLocal(new Vector3(-6, ramY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;

            case 20:
                // 流星钻击舰
                string drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = Instantiate(Resources.Load(drillPath)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // Stops slightly farther out than the ram ship and waits 0.2 s instead of 0.1 s
                // before impact. The sequence therefore lasts 0.8 + 0.2 + 0.3 + 0.1 = 1.4 s,
                // against 1.3 s for case 19.
                float drillX = Random.Range(-1.2f, -1f);
                float drillY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, drillY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] lastFIres2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < lastFIres2.Length; i++)
                {
                    lastFIres2[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drillX, drillY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"))).transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6, drillY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }

        // Runs after whichever case played, so the attacker's sequence up to its withdrawal
        // finishes before the unit explodes.
        if (dead)
        {
            // Large explosion on the anchor chosen for this hit. Its first child must hold the
            // Animator that plays blust.
            GameObject l = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            l.transform.SetParent(hitPoint, false);
            l.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            l.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            // The breakPart animators, disabled since Awake, are switched on here so their hurt
            // state can play.
            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect and DeadBlust run alongside each other, and this coroutine returns
            // without waiting for them.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());

            // Disabled so they stop updating on the destroyed unit.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }

            // Hides the unit 1.5 s after death.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Deactivating the GameObject stops every coroutine this component still runs. The 1.5 s delay
    /// outlasts DeadEffect (5 × 0.25 = 1.25 s) and DeadBlust (3 × 0.4 = 1.2 s), so all their spawns
    /// happen first.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and tints body with troop.Faction through SwapColor. body must carry that
    /// component, and a null troop throws on the Faction read.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Fixed at 1 for this unit type, whatever the troop.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small impact at a random offset within ±0.1 of the anchor. Yielding on SelfDestroy keeps
    /// this coroutine alive until that coroutine ends, though every caller here starts it without
    /// waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hit = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomX = Random.Range(-0.1f, 0.1f);
        float randomY = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(randomX, randomY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// Same placement as HitEffect, but with the blustS prefab and the big sound; used by the ship
    /// cases.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hit = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomX = Random.Range(-0.1f, 0.1f);
        float randomY = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(randomX, randomY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// Five small hits at freshly drawn anchors, one every 0.25 s, the first after 0.25 s.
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
    /// Three blustS explosions at freshly drawn anchors, one every 0.4 s, each built the same way
    /// as in HitEffectBig.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject hit = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            hit.transform.SetParent(hitPoint, false);
            hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float randomX = Random.Range(-0.1f, 0.1f);
            float randomY = Random.Range(-0.1f, 0.1f);
            hit.transform.localPosition = new Vector3(randomX, randomY, 0);
            hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
        }
    }

}
