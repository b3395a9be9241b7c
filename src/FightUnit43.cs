/*
 * Plays the battle animations of one unit that implements IFightUnit: entering the field,
 * standing, and, most of all, reacting to being struck. EnemyHit picks a presentation by the
 * attacker's weapon id. Ranged ids spawn a projectile or beam under a randomly chosen hit point.
 * Melee ids spawn the attacker's soldier prefab, which runs in, strikes and runs back, while ids
 * 19 and 20 bring in a copy of the attacking ship for a ram. Each listed case ends in HitEffect or
 * HitEffectBig and puts commonAnim into "hit". When dead is true, a death sequence follows: break
 * parts start animating, DeadEffect and DeadBlust scatter explosions over hitPoints, and
 * ActiveFalse hides the object after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All timing is driven by coroutines on this MonoBehaviour, so the caller is expected to run Move,
/// Stand, Attack and EnemyHit through StartCoroutine; the waits use scaled game time.
/// </summary>
public class FightUnit43 : MonoBehaviour , IFightUnit
{
    /// <summary>
    /// Anchors for impact effects; EnemyHit and the death coroutines index it with Random.Range(0,
    /// Length), so an empty array gives index 0 and throws IndexOutOfRangeException.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Stay disabled from Awake until EnemyHit reports a kill, when they are enabled and play
    /// "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Replayed with "lastFire" at the start of Move, Stand and EnemyHit, and disabled once the
    /// unit dies.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main body animator, cycled through "hit", "normal" and "dead" states by EnemyHit.
    /// </summary>
    public Animator commonAnim;
    Troop troop;
    /// <summary>
    /// Recoloured by SetTroop through its SwapColor component.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// Local start position for Move, 10 units along +x from standPoint, so the unit enters from
    /// that side.
    /// </summary>
    Vector3 beginPoint = new Vector3(10, 0, 0);
    /// <summary>
    /// Resting local position used by both Move and Stand.
    /// </summary>
    Vector3 standPoint = new Vector3(0,0,0);
    /// <summary>
    /// Resets the animators so break parts stay frozen until death while exhaust and body
    /// animations run.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
            breakPart[i].enabled = false;
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].enabled = true;
        commonAnim.enabled = true;
    }
    /// <summary>
    /// Enter animation: snaps to beginPoint, then passes standPoint and a duration of 1 to
    /// MoveToLocal; the one-second wait keeps the caller blocked for as long as that duration.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");

        // Setting the start position first means Move can be replayed on a unit that already
        // stands at standPoint.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1,EasingEquations.Linear);

        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Places the unit at standPoint without any travel, waiting only a single frame.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");
        transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Performs no animation; yielding 0 only waits one frame, so a caller yielding on it continues
    /// on the next frame.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {

        yield return 0;
    }
    /// <summary>
    /// Plays the impact from one enemy attack; only enemy, enemyWeapon.id and dead are read. The
    /// time the caller waits depends on the case; for example, id 1 waits 0.1 + 0.3 = 0.4 s, and
    /// ids 6 to 9 wait 0.5 + 0.3 = 0.8 s. An id with no case skips straight to the death check.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {

        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");
        // Factions above 16 fall back to 0 before being handed to SwapColor, for example 20
        // becomes 0 while 16 and negative values pass through unchanged.
        int faction = enemy.Faction;
        if (faction > 16)
            faction = 0;
        // One hit point is chosen per call, and every spawned effect in the switch is parented to
        // it.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        switch (enemyWeapon.id)
        {
            #region  远程武器

            case 1://子弹
                // Beam-style hit: it is spawned already at the hit point rather than flown in, and
                // its sound and impact start at the same moment.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                // Scale 0.5 on y flattens the beam to half height while keeping its x direction.
                spear.transform.localScale = new Vector3(1, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // The beam is handed to SelfDestroy with 1 after only 0.1 s, so it lingers while
                // the body plays "hit".
                StartCoroutine(FightController.SelfDestroy(spear, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 6://普通炮弹
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // A negative x scale mirrors the shell so it faces +x, the direction it travels
                // from its start at x = -10.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Landing spot is randomised inside the hit point: x in [-0.7, -0.5] and y in
                // [-0.1, 0.1], with y1 reused for the start so the flight is horizontal.
                float x1 = Random.Range(-0.7f, -0.5f);
                float y1 = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, y1, 0);
                cannon.transform.MoveToLocal(new Vector3(x1, y1, 0), 0.5f, EasingEquations.Linear);
                // Waiting the same 0.5 s as the flight before HitEffect and Destroy makes the
                // impact coincide with arrival.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7://高爆炸弹
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // This shell lands closer to the hit point than the others, with x in [-0.2, 0].
                float x2 = Random.Range(-0.2f, 0f);
                float y2 = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, y2, 0);
                // Unlike cases 6, 8 and 9, this prefab's own Animator is put into "fly" for the
                // trip.
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(x2, y2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8://末日烈焰
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float x3 = Random.Range(-0.7f, -0.5f);
                float y3 = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, y3, 0);
                fort.transform.MoveToLocal(new Vector3(x3, y3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9://电浆炮弹
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float x4 = Random.Range(-0.7f, -0.5f);
                float y4 = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, y4, 0);
                rail.transform.MoveToLocal(new Vector3(x4, y4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same flow as case 1 with a different prefab and sound.
            case 10://烈风魔弹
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
                break;
            #endregion
            #region 近战武器
            case 11://大剑
                // Melee attacks spawn a soldier prefab chosen by the attacker's Mold, so a prefab
                // must exist for every Mold that can carry ids 11 to 17. Its child 0 must hold an
                // Animator, or the Play calls throw.
                string resourcespath1 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(resourcespath1));
                bladeSoldier.transform.SetParent(hitPoint, false);
                // Mirrored on x so the soldier faces +x while running in from x = -7.
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // The soldier is tinted with the clamped faction from the top of this method.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // Stopping point in front of the target; only x is random, and y stays 0.
                float x5 = Random.Range(-0.3f, -0.2f);
                float y5 = 0;
                // The z of -0.01 is kept on every position this soldier is given.
                bladeSoldier.transform.localPosition = new Vector3(-7, y5, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(x5, y5, -0.01f), 0.8f, EasingEquations.Linear);
                // The run-in takes 0.8 s, matching the MoveToLocal duration, before the soldier
                // switches to its attack animation.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // The 0.4 s wind-up before the impact differs per weapon: 11, 13, 14 and 17 use
                // 0.4 then 0.3, while 12, 15 and 16 swap them to 0.3 then 0.4, so each totals 0.7
                // s.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A killed unit stays in "hit" here so that the death block after the switch can
                // take it straight to "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Positive x scale turns the soldier around for the retreat.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat is not waited on; EnemyHit leaves the switch right away, so the
                // death sequence starts while the soldier is still running back.
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, y5, -0.01f), 0.8f, EasingEquations.Linear);
                // The 0.8 passed with the soldier matches the 0.8 s retreat.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            case 12://单手斧
                string resourcespath2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(resourcespath2));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float x6 = Random.Range(-0.3f, -0.2f);
                float y6 = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, y6, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(x6, y6, -0.01f), 0.8f, EasingEquations.Linear);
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
                axeSoldier.transform.MoveToLocal(new Vector3(-7, y6, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            case 13://矛
                string resourcespath3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(resourcespath3));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                // Only the x stopping range changes between the melee cases, for example [-0.4,
                // -0.2] here and [-0.75, -0.6] for case 15.
                float x7 = Random.Range(-0.4f, -0.2f);
                float y7 = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, y7, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(x7, y7, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7, y7, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            case 14://匕首
                string resourcespath4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(resourcespath4));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float x8 = Random.Range(-0.35f, -0.2f);
                float y8 = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, y8, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(x8, y8, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, y8, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            case 15://战戟
                string resourcespath5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(resourcespath5));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                float x9 = Random.Range(-0.75f, -0.6f);
                float y9 = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, y9, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(x9, y9, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, y9, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            case 16://长剑
                string resourcespath6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(resourcespath6));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float x10 = Random.Range(-0.45f, -0.25f);
                float y10 = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, y10, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(x10, y10, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.MoveToLocal(new Vector3(-7, y10, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            case 17://灾难战锤
                string resourcespath7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(resourcespath7));
                titanSoldier.transform.SetParent(hitPoint, false);
                // This soldier uses scale 0.75 instead of 0.5, keeps it when turned around, and
                // runs along y = -0.1.
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float x11 = Random.Range(-0.6f, -0.5f);
                float y11 = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, y11, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(x11, y11, -0.01f), 0.8f, EasingEquations.Linear);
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
                titanSoldier.transform.MoveToLocal(new Vector3(-7, y11, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19://冲撞
                // The ram uses the attacker's full fight unit prefab. Its child 0 needs an
                // Animator, a "lastFire" child and a "weapon1" child with its own child 0;
                // otherwise Find or GetChild yields null and the later calls throw.
                string shipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(shipPath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1);
                // The copy receives the attacking troop through SetTroop, so it is set up from the
                // enemy's data rather than this unit's.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float x12 = Random.Range(-1f, -0.8f);
                float y12 = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, y12, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every Animator under the copy's lastFire node plays "lastFireBig" during the
                // charge.
                Animator[] ramLastfires1 = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var item in ramLastfires1)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(x12, y12, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented under the copy's weapon1 child so it follows the
                // ship.
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Rams use the larger HitEffectBig burst instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The copy backs off only to x = -6, not to its start at -10, over 0.6 s, and 0.6
                // is passed with it to SelfDestroy.
                ramShip.transform.MoveToLocal(new Vector3(-6, y12, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20://冲撞
                string shipPath2 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(shipPath2));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // Same as case 19 except for the drill prefab, a farther stop in [-1.2, -1], and a
                // 0.2 s delay before impact instead of 0.1.
                float x13 = Random.Range(-1.2f, -1f);
                float y13 = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, y13, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] ramLastfires2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var item in ramLastfires2)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(x13, y13, -0.01f), 0.8f, EasingEquations.Linear);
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
                drillShip.transform.MoveToLocal(new Vector3(-6, y13, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
                #endregion
        }
        // Runs after the case's own waits, so the kill reaction follows the impact rather than
        // replacing it.
        if (dead == true)
        {
            GameObject bombL = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            bombL.transform.SetParent(hitPoint, false);
            bombL.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            bombL.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Break parts were disabled in Awake, so enabling them here is what lets "hurt"
            // actually play.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // Both explosion loops run in parallel, and neither is waited on.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Turning off the exhaust animators freezes them on their current frame.
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].enabled = false;
            // Hides the unit 1.5 s later; DeadEffect ends after 5 × 0.25 = 1.25 s and DeadBlust
            // after 3 × 0.4 = 1.2 s, so both finish before deactivation, which would stop
            // coroutines running on this object.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Fixed delay before hiding; it must stay longer than the death loops it follows.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and recolours the body with troop.Faction directly, without the above-16
    /// fallback used for enemies in EnemyHit.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }


    /// <summary>
    /// Always reports one soldier for this unit type.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Small impact at a random offset of up to 0.1 on each axis from the given point. The final
    /// yield waits for SelfDestroy, but callers start this without yielding, so they do not wait
    /// for it.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(x, y, 0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // SelfDestroy receives 0.7 with the effect, the same as HitEffectBig and DeadBlust.
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }
    /// <summary>
    /// Same flow as HitEffect but with the blustS prefab, the bigBlust sound and the "blust" state;
    /// only the ram cases use it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(x, y, 0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    /// <summary>
    /// Death burst of small hits: each of its 5 rounds waits 0.25 s first, and each round picks a
    /// fresh random hit point.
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
    /// Three larger explosions, each after a 0.4 s wait, built inline the same way as HitEffectBig
    /// but without waiting on SelfDestroy.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            // Points are drawn independently each round, so the same hit point can be chosen more
            // than once.
            Transform point = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            effect.transform.SetParent(point, false);
            effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float x = Random.Range(-0.1f, 0.1f);
            float y = Random.Range(-0.1f, 0.1f);
            effect.transform.localPosition = new Vector3(x, y, 0);
            effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
        }
    }
}
