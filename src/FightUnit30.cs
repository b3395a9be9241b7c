/*
 * Plays the on-screen life of one battle unit: sliding in, standing, firing, taking hits by weapon
 * type, and blowing up when killed. Callers run the public coroutines (Move or Stand, Attack,
 * EnemyHit) and wait on them. Each of these first restarts the lastFire animators. It then loads
 * effect prefabs from Resources under weaponPoints or hitPoints, plays sounds through
 * SoundController and times every step with WaitForSeconds. A killing hit turns on the breakPart
 * animators, starts timed chains of explosions over random hitPoints and deactivates the object
 * 1.5 seconds later. SetTroop colours the body by faction, and every Inspector array and
 * commonAnim must be assigned before Awake runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One unit's fight visuals, used through IFightUnit. Every timing lives in the coroutines below,
/// so the total length of an action is the sum of its WaitForSeconds values.
/// </summary>
public class FightUnit30:MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Muzzle anchors for Attack. Each entry fires once, in array order, so the shot count equals
    /// the array length.
    /// </summary>
    public Transform[] weaponPoints;

    /// <summary>
    /// Anchors where incoming hits and death blasts appear. They are indexed with Random.Range(0,
    /// Length), so the array needs at least one entry or indexing fails.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// Damage animators that stay disabled from Awake until the death branch of EnemyHit enables
    /// them and plays "hurt".
    /// </summary>
    public Animator[] breakPart;

    /// <summary>
    /// Flame animators that are enabled in Awake, replayed at the start of every public coroutine,
    /// and disabled on death.
    /// </summary>
    public Animator[] lastFire;

    /// <summary>
    /// Main body animator, switched between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Stored by SetTroop.
    /// </summary>
    Troop troop;

    /// <summary>
    /// Renderer whose SwapColor component is given the troop's faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;


    /// <summary>
    /// Move starts here, 5 units to the right of standPoint on the local x axis.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    private Vector3 standPoint = new Vector3(0, 0, 0);


    /// <summary>
    /// Sets the starting animation state before any coroutine runs. Damage parts stay off so they
    /// show only after death, and flames and the body start in their idle states.
    /// </summary>
    void Awake()
    {
        for (int i = 0;i < breakPart.Length;i++)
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
    /// Entry animation. It snaps to beginPoint, then hands MoveToLocal the target standPoint and a
    /// time of 1. The coroutine waits exactly 1 second, so a caller that yields on Move resumes
    /// once that time has passed: x goes from 5 to 0.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // The snap is needed because MoveToLocal starts from the current local position, whatever
        // a previous action left there.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Places the unit at standPoint at once, without the slide, and finishes after a single frame.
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
    /// Fires one volley when weaponOrder is 0. Any other value only restarts the flames and ends on
    /// the next step.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        if (weaponOrder == 0)
        {
            // For each weapon point it spawns a smoke puff and a shell, plays the cannon sound,
            // then waits 0.1 s. With 3 points the loop takes 0.3 s, and the final 0.3 s wait
            // brings the coroutine to 0.6 s.
            for (int i = 0; i < weaponPoints.Length; i++)
            {
                GameObject gunFog = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")) as GameObject;
                // Passing false to SetParent keeps the prefab's local values, so the scale and
                // position set next are relative to the weapon point.
                gunFog.transform.SetParent(weaponPoints[i], false);
                gunFog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                gunFog.GetComponentInChildren<Animator>().Play("fog");
                // The smoke object is passed to FightController.SelfDestroy along with 0.5f, as a
                // separate coroutine so the loop does not wait for it.
                StartCoroutine(FightController.SelfDestroy(gunFog, 0.5f));
                GameObject canoon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                canoon.transform.SetParent(weaponPoints[i], false);
                canoon.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                // The shell starts just ahead of the muzzle at -0.5 and is sent to -10 on local x
                // over the same 1-second value later given to SelfDestroy.
                canoon.transform.localPosition = new Vector3(-0.5f, 0, 0);
                canoon.transform.MoveToLocal(new Vector3(-10, 0, 0), 1, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(canoon, 1f));
                yield return new WaitForSeconds(0.1f);
            }
            // Extra pause after the last shot, so the caller resumes only once the volley has had
            // time to play out.
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Plays the incoming attack chosen by enemyWeapon.id on this unit, then runs the death
    /// sequence if dead is true. Ids that match no case skip the attack effects, but a dead unit is
    /// still blown up. The caller's wait depends on the case: for example, 0.4 s for case 1, 0.8 s
    /// for case 6 and 1.6 s for case 11. The melee retreat and the ship withdrawal keep running
    /// after the coroutine returns.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // One random anchor is used for the whole hit and for the death blast. Int Random.Range
        // excludes its upper bound, so with 3 hit points the index is 0, 1 or 2.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        int face;
        // Colour index for the spawned melee soldiers. A faction above 16 falls back to 0, so
        // Faction 20 gives 0 and Faction 5 gives 5.
        if (enemy.Faction > 16)
        {
            face = 0;
        }
        else
        {
            face = enemy.Faction;
        }
        // The cases fall into four groups. Cases 1 and 10 play an impact animation in place. Cases
        // 6 to 9 fly a projectile in from x = -10 over 0.5 s. Cases 11 to 17 bring a melee soldier
        // from -7, make it strike and send it back. Cases 19 and 20 ram with a full enemy ship.
        switch(enemyWeapon.id)
        {
            case 1: //长枪
                GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // The in-place effect is handed to SelfDestroy only after 0.1 s, while the spark
                // from HitEffect is already running.
                StartCoroutine(FightController.SelfDestroy(spear, 1));
                // The body shows "hit" for 0.3 s and then returns to "normal" even if dead is
                // true. The death branch after the switch then replaces it with "dead".
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 6: //加农炮
                GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // Negative x scale mirrors the sprite horizontally, so the shell faces this unit
                // as it flies in from the left.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // The landing point is random: x in [-0.7, -0.5] and y in [-0.1, 0.1]. It starts
                // at the same y, so the projectile travels in a straight horizontal line.
                float ranX = Random.Range(-0.7f, -0.5f);
                float ranY = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, ranY, 0);
                cannon.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                // The projectile is destroyed right after its 0.5 s flight, at the moment the
                // impact spark starts, so the two effects never show together.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7: //火箭筒
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // ranX and ranY were declared in case 6, and C# scopes them to the whole switch
                // block, so every later case assigns them before use. This range, [-0.2, 0], lands
                // the rocket closer to the anchor than the shells.
                ranX = Random.Range(-0.2f, 0f);
                ranY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, ranY, 0);
                // Unlike the plain shells, the rocket prefab carries an Animator that plays "fly"
                // during the approach.
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f); //要等单位line的延迟
                commonAnim.Play("normal");
                break;
            // Same flight as case 6, with a different shell prefab and the same timing and landing
            // range.
            case 8: //要塞炮
                GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranX = Random.Range(-0.7f, -0.5f);
                ranY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, ranY, 0);
                fort.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same flight as case 6 again, using the railgun shell prefab.
            case 9: //电磁炮
                GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranX = Random.Range(-0.7f, -0.5f);
                ranY = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, ranY, 0);
                rail.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same pattern as case 1, with the wave prefab and sound.
            case 10: //水流炮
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
            case 11: //大剑
                // The soldier prefab is chosen by the attacker's unit Mold. For example, Mold 3
                // loads ".../CloseSoldiers/unit3", so a prefab is needed for every Mold that can
                // carry this weapon.
                string bladeFightPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = Instantiate(Resources.Load(bladeFightPath)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // The soldier is coloured with face, the clamped faction computed above.
                bladeSoldier.GetComponent<SwapColor>().Show(face);
                ranX = Random.Range(-0.3f, -0.2f);
                ranY = 0;
                // z of -0.01 places the soldier slightly toward the camera from the hit anchor, so
                // it is drawn in front of this unit.
                bladeSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                // The soldier's child animator plays "assault" while it runs, then "attack" once
                // it arrives after 0.8 s. The next wait of 0.4 s lines the spark up with the blow.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a killing hit the body keeps its "hit" state rather than returning to
                // "normal", until the death branch plays "dead".
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                // Turning around: positive scale mirrors the soldier back, and it runs to -7 while
                // SelfDestroy receives the same 0.8 that MoveToLocal uses.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same melee sequence as case 11, but the blade sound is used and the strike comes 0.3
            // s after "attack", with a 0.4 s hit state.
            case 12: //战斧
				
                string axeFightPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = Instantiate(Resources.Load(axeFightPath)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(face);
                ranX = Random.Range(-0.3f, -0.2f);
                ranY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);//特效再快一些
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Melee sequence with a reach of [-0.4, -0.2] and the 0.4 s / 0.3 s timing of case 11.
            case 13: //长矛
                string spearFightPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = Instantiate(Resources.Load(spearFightPath)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(face);
                ranX = Random.Range(-0.4f, -0.2f);
                ranY = 0;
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
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Melee sequence with a stop range of [-0.35, -0.2].
            case 14: //匕首
                string daggerFightPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = Instantiate(Resources.Load(daggerFightPath)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(face);
                ranX = Random.Range(-0.35f, -0.2f);
                ranY = 0;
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
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Melee sequence that stops farther out, in [-0.75, -0.6], with the 0.3 s / 0.4 s
            // timing of case 12.
            case 15: //方天画戟
                string halberdFightPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = Instantiate(Resources.Load(halberdFightPath)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(face);
                ranX = Random.Range(-0.75f, -0.6f);
                ranY = 0;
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
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Melee sequence with a stop range of [-0.45, -0.25] and the timing of case 12.
            case 16://青钢剑
                string swordFightPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = Instantiate(Resources.Load(swordFightPath)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(face);
                ranX = Random.Range(-0.45f, -0.25f);
                ranY = 0;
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
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // A larger melee unit. It uses 0.75 scale instead of 0.5, sits 0.1 lower on y, and
            // holds the hit state for 0.4 s after a 0.4 s windup.
            case 17: //巨人
                string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = Instantiate(Resources.Load(titanPath)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(face); 
                ranX = Random.Range(-0.6f, -0.5f);
                ranY = -0.1f;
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
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ramming attack by a copy of the enemy's own fight unit rather than an effect prefab.
            case 19://撞击战舰
                // Loads the full unit prefab from Prefabs/Battle/Fight by Mold, not the
                // CloseSoldiers folder used by the melee cases.
                string ramFightPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = Instantiate(Resources.Load(ramFightPath)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                // The copied unit gets the attacking troop through its IFightUnit.SetTroop, so the
                // prefab must have a component implementing that interface.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                ranX = Random.Range(-1f, -0.8f);
                // A fixed y of 0.16 with a scale of -1 brings the ship in mirrored at full size,
                // level with the anchor.
                ranY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, ranY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The copy's flame animators are found under a child named "lastFire" of its first
                // child, and are switched to "lastFireBig" for the charge. The prefab must contain
                // that child, or Find returns null.
                Animator[] lock_fire_rams = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator lock_fire_ram in lock_fire_rams)
                {
                    lock_fire_ram.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented under the copy's "weapon1" child, so it is placed at,
                // and moves with, the ship's front.
                GameObject ramEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // A ram uses the bigger blast from HitEffectBig instead of the small spark.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship withdraws only to x = -6 over 0.6 s, and SelfDestroy receives the same
                // 0.6.
                ramShip.transform.MoveToLocal(new Vector3(-6, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same ramming sequence as case 19, with its own effect prefab, a deeper stop in
            // [-1.2, -1], and a 0.2 s wait before impact.
            case 20://钻地战舰
                string drillFightPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = Instantiate(Resources.Load(drillFightPath)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                ranX = Random.Range(-1.2f, -1f);
                ranY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, ranY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] lock_fire_drills = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach(Animator lock_fire_drill in lock_fire_drills)
                {
                    lock_fire_drill.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
				yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            // Unknown weapon ids show no attack at all, but the death branch below still runs.
            default:
                break;
        }

        // The death branch runs after the attack's own timing, on the same hitPoint that was
        // struck.
        if (dead)
        {
            GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // "dead" replaces any hit or normal state left by the switch, whatever weapon case
            // ran.
            commonAnim.Play("dead");
            // The damage animators become visible only now, since Awake disabled them.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // Both chains run alongside this coroutine, which does not wait for them. DeadEffect
            // takes 1.25 s and DeadBlust 1.2 s, so both finish before ActiveFalse hides the unit
            // at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling the flame animators freezes them, so a destroyed unit no longer shows
            // moving engine fire.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // Deactivating the GameObject also stops any coroutines still running on it. Any death
            // effect longer than 1.5 s would be cut off.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the unit 1.5 s after it is started. The object is deactivated, not destroyed.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and colours the body by its full Faction value, without the above-16
    /// fallback that EnemyHit uses for melee soldiers.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// This unit always counts as one soldier.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small spark at a random offset of up to 0.1 in x and y around the given anchor. Repeated
    /// hits on one anchor therefore do not stack exactly. The coroutine ends only when
    /// SelfDestroy's coroutine does.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(ranX, ranY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect, but it loads the blustS prefab, plays its "blust" state and the big blast
    /// sound. Used for ship rams.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(ranX, ranY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Five sparks 0.25 s apart, each on a freshly chosen random hit point, the last one at 1.25 s.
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
    /// Three big blasts 0.4 s apart, at 0.4, 0.8 and 1.2 s, each on its own random anchor with a
    /// random offset of up to 0.1.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            // A new random anchor is picked for every blast, so one anchor may be picked more than
            // once.
            Transform randomHit = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(randomHit, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float ranX = Random.Range(-0.1f, 0.1f);
            float ranY = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(ranX, ranY, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
