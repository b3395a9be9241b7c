/*
 * Plays the battle animation for one troop drawn as up to three soldiers, whose objects,
 * animators, hit points and tint layers sit in parallel arrays indexed 0 to 2. SetTroop has to run
 * first: it sets soldierCount from the troop's share of MaxPower and hides the soldiers beyond
 * that count, and every loop below walks only that many slots. Move, Stand and Attack are
 * coroutines that put soldiers on the begin, stand and leave point tables, and they share the
 * isLeave flag, so a Stand that follows an Attack brings the soldiers back in from the right.
 * EnemyHit plays the enemy weapon against one random active soldier by spawning shells, charging
 * soldiers or ships from Resources, and on a kill hides that soldier after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// soldiers, hitPoints, commonAnims and weaponPoints are never assigned in this class, so they must
/// be set on the component, each with at least three entries in matching order.
/// </summary>
public class FightUnit66 :MonoBehaviour,IFightUnit
{
    /// <summary>
    /// activeSelf on these objects is the alive flag that every loop reads; SetTroop and
    /// ActiveFalse are the only places here that change it.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Every hit effect, shell and spawned attacker is parented to one of these with SetParent(...,
    /// false), so the local coordinates used in EnemyHit are measured from the soldier being
    /// struck.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// One animator per soldier, driven with the states move, assault, hit and dead.
    /// </summary>
    public Animator[] commonAnims;
    /// <summary>
    /// Set by SetTroop and read again by SoldierNum and for the body tint, so both of those need
    /// SetTroop to have run.
    /// </summary>
    private Troop troop;

    //初始坐标
    private Vector3[] beginPoints = new Vector3[]{ new Vector3(6f, -0.03f, 0), new Vector3(6.8f, -0.46f, -0.2f), new Vector3(4.4f, 0.43f, 0.2f) };
    //站位坐标
    private Vector3[] standPoints = new Vector3[]{ new Vector3(0, -0.03f, 0), new Vector3(-0.7f, -0.46f, -0.2f), new Vector3(-0.6f, 0.43f, 0.2f) };
    //离场坐标
    private Vector3[] leavePoints = new Vector3[]{ new Vector3(-12f, -0.03f, 0), new Vector3(-15.7f, -0.46f, -0.2f), new Vector3(-10.6f, 0.43f, 0.2f) };

    //上色的单位图层
    public SpriteRenderer[] bodys = new SpriteRenderer[3];

    //兵数，满编3，2/3兵力2，1/3兵力1
    private int soldierCount;
    //离场标志
    private bool isLeave = false;



    /// <summary>
    /// Entry march. Each active soldier within soldierCount is snapped to its begin point, at x 6,
    /// 6.8 or 4.4, and sent to its stand point near x 0 over 1 second with linear easing. The
    /// one-second wait at the end matches that duration, so a caller that yields on Move resumes
    /// once the soldiers have arrived. Clearing isLeave keeps a later Stand from replaying the
    /// re-entry.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            // Inactive slots are skipped but still counted, so a soldier hidden by ActiveFalse
            // keeps its index and the others keep their own rows in the point tables.
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // Setting the position before the move makes the march start at the right-hand
                // begin point, wherever an earlier action left the soldier.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1,EasingEquations.Linear);
            }
        }
        isLeave = false;

        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Returns the troop to its idle pose. If the last action was Attack, isLeave is true and the
    /// soldiers were sent to the far-left leave points, so they are first put back at the begin
    /// points and run to the stand points in half a second with the assault clip. Otherwise that
    /// block is skipped. In both cases each active soldier then plays move and is pinned to its
    /// stand point.
    /// </summary>
    public IEnumerator Stand()
    {
        if (isLeave)
        {
            for (int i = 0; i < soldierCount; i++)
            {
                if (soldiers[i].activeSelf)
                {
                    commonAnims[i].Play("assault");
                    soldiers[i].transform.localPosition = beginPoints[i];
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);
                }
            }
            // Waiting the same 0.5 seconds passed to MoveToLocal keeps the snap below from landing
            // before the run-in has had its time.
            yield return new WaitForSeconds(0.5f);
            isLeave = false;
        }

        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // The snap makes the final position exact whether or not the re-entry block ran.
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        // yield return 0 waits one frame, so a caller that yields on Stand resumes on the next
        // frame.
        yield return 0;
    }

    /// <summary>
    /// Charge. Each active soldier plays assault and heads from where it stands to its leave point,
    /// at x -12, -15.7 or -10.6, over 1 second. The assault sound is started once per active
    /// soldier, so up to three times. isLeave is set so the next Stand brings the soldiers back in
    /// from the begin points rather than leaving them off to the left.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1, EasingEquations.Linear);

                //突击音效
                SoundController.Instance.PlaySound("Effect/Fight/assault");

            }
        }
        isLeave = true;

        // The wait matches the 1-second duration given to MoveToLocal above.
        yield return new WaitForSeconds(1);
    }

    //敌方 命中攻击 特效 死亡动画
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        //列出存活的兵
        List<int> aliveList = new List<int>();
        // While the indices of active soldiers are collected, each one is also reset to the move
        // pose at its stand point, so the hit lands on a soldier standing in place even after a
        // Move or Attack left it elsewhere.
        int i;
        for (i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                aliveList.Add(i);
            }
        }

        // f is the enemy faction used to tint spawned close-combat soldiers. Any value above 16
        // becomes 0, so faction 20 is drawn with tint 0, while 16 and every lower value, negatives
        // included, pass through unchanged.
        int f = enemy.Faction ;
        if (f > 16)
        {
            f = 0;
        }
        //命中的兵序号
        int hitSoldier = aliveList[UnityEngine.Random.Range(0, aliveList.Count)];
        // The target is drawn evenly from active soldiers only. With soldiers 0 and 2 active,
        // aliveList is [0, 2] and Range(0, 2) returns 0 or 1, which picks soldier 0 or soldier 2.
        Transform hitPoint = hitPoints[hitSoldier];

        // Dispatches on the enemy weapon id. Cases 1 and 10 are in-place impacts, 6 to 9 are
        // shells flying in from the left, 11 to 17 spawn an enemy soldier that runs in and
        // strikes, and 19 and 20 bring in an enemy ship. An id with no case, such as 2 or 18,
        // plays no attack, and the kill branch after the switch still runs.
        switch (enemyWeapon.id)
        {
            case 1://长枪
                // The impact prefab is parented with worldPositionStays false, so it sits at the
                // hit point with its own local transform, then plays its hit clip.
                GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 1, 1);
                spear.GetComponent<Animator>().Play("hit");

                SoundController.Instance.PlaySound("Effect/Fight/spear");

                //击中特效
                StartCoroutine(HitEffect(hitPoint));

                // The 0.1-second pause puts the soldier's flinch just behind the impact. The
                // prefab goes to FightController.SelfDestroy with a 1-second delay, and that call
                // is not awaited.
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear, 1));

                // The 0.3-second gap is the length of the flinch. This case plays move even when
                // dead is set, and the dead clip after the switch then replaces it.
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 6://火炮
                // Shells spawn 10 units left of the hit point with x scale -1 to face right. Each
                // one flies in 0.5 seconds to a random stop 1 to 1.2 left of the hit point, at a
                // random height within 0.1.
                GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
               
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-1, 1, 1);
                // For example, cannonX -1.1 and cannonY 0.05 send the shell from (-10, 0.05) to
                // (-1.1, 0.05). The same y is used at both ends, so the flight is level.
                float cannonX = UnityEngine.Random.Range(-1.2f, -1f);
                float cannonY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, cannonY, 0);
                cannon.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0), 0.5f, EasingEquations.Linear);
                // Waiting out the flight time before HitEffect and Destroy makes the spark appear
                // as the shell stops. Destroy removes the shell object at the end of the frame.
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);


                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 7://火箭筒
                // This follows the cannon path, but the missile stops closer, 0.4 to 0.6 left of
                // the hit point, and plays its fly clip on the way.
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;

                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                float missleX =UnityEngine.Random.Range(-0.6f, -0.4f);
                float missleY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, missleY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(missleX, missleY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 8://重炮
                // Same path, stop range and timing as the cannon, with a different prefab.
                GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;

                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1, 1, 1);
                float fortX = UnityEngine.Random.Range(-1.2f, -1f);
                float fortY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, fortY, 0);
                fort.transform.MoveToLocal(new Vector3(fortX, fortY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 9://电磁炮
                // Same path, stop range and timing as the cannon, with its own prefab.
                GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;

                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1, 1, 1);
                float railX = UnityEngine.Random.Range(-1.2f, -1f);
                float railY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, railY, 0);
                rail.transform.MoveToLocal(new Vector3(railX, railY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 10://水波炮
                // Follows the spear pattern: an impact in place, HitEffect at once, and the
                // soldier's flinch 0.1 seconds later.
                GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 1, 1);
                wave.GetComponent<Animator>().Play("hit");

                SoundController.Instance.PlaySound("Effect/Fight/wave");

                //击中特效
                StartCoroutine(HitEffect(hitPoint));

                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 11://大刀部队
                // Close-combat attackers load a prefab whose name ends with the enemy unit's Mold.
                // If no prefab exists for that Mold, Resources.Load returns null and Instantiate
                // throws here.
                string bstmp = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = Instantiate(Resources.Load(bstmp)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the attacker so it faces right while it charges in
                // from x -7. The scale is set back to +1 before it runs off.
                bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);

                // The clamped faction f tints the attacker as the enemy side.
                bladeSoldier.GetComponent<SwapColor>().Show(f);

                // The stop point is random for each hit. The blade soldier stops 0.3 to 0.5 left
                // of the target, and the other close-combat cases use their own ranges.
                float bspx = UnityEngine.Random.Range(-0.5f, -0.3f);
                float bspy = 0;
                bladeSoldier.transform.localPosition = new Vector3(-7, bspy, -0.01f);
                //突击
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                bladeSoldier.transform.MoveToLocal(new Vector3(bspx, bspy, -0.01f), 0.7f, EasingEquations.Linear);
                // Timing for the blade: 0.7 seconds of run-in, then 0.4 to the strike, 0.3 of
                // flinch and 0.1 before turning, which is 1.5 seconds from spawn to retreat.
                yield return new WaitForSeconds(0.7f);
                //攻击
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");

                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");

                //砍中瞬间
                yield return new WaitForSeconds(0.4f);
                //击中特效
                StartCoroutine(HitEffect(hitPoint));
                //击中人动画
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A dying soldier is left in the hit pose, so the dead clip after the switch
                // follows straight on. A survivor goes back to move.
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);

                bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                //突击
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, bspy, -0.01f), 0.7f, EasingEquations.Linear);
                // The retreat is not awaited. SelfDestroy gets the 0.7-second retreat time and
                // EnemyHit goes on to the kill branch at once, so a death blast can play while the
                // attacker is still running off.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            case 12://飞斧部队
                string astmp = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = Instantiate(Resources.Load(astmp)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1, 1, 1);

                axeSoldier.GetComponent<SwapColor>().Show(f);

                // Repeats the blade sequence with a stop 0.45 to 0.6 left, the lighter blade
                // sound, and 0.3 seconds to the strike then 0.4 of flinch. The total to retreat is
                // still 1.5 seconds.
                float aspx = UnityEngine.Random.Range(-0.6f, -0.45f);
                float aspy = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, aspy, -0.01f);
                //突击
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                axeSoldier.transform.MoveToLocal(new Vector3(aspx, aspy, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                //攻击
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                //砍中瞬间
                yield return new WaitForSeconds(0.3f);
                //击中特效
                StartCoroutine(HitEffect(hitPoint));
                //击中人动画
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(1, 1, 1);
                //突击
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                axeSoldier.transform.MoveToLocal(new Vector3(-7, aspy, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            case 13://长枪部队
                string sstmp = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = Instantiate(Resources.Load(sstmp)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);

                spearSoldier.GetComponent<SwapColor>().Show(f);

                // The spear soldier uses the blade's split of 0.4 seconds to the strike and 0.3 of
                // flinch, with a stop 0.5 to 0.7 left and the lighter blade sound.
                float sspx = UnityEngine.Random.Range(-0.7f, -0.5f);
                float sspy = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, sspy, -0.01f);
                //突击
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(sspx, sspy, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                //攻击
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                //砍中瞬间
                yield return new WaitForSeconds(0.4f);
                //击中特效
                StartCoroutine(HitEffect(hitPoint));
                //击中人动画
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(1, 1, 1);
                //突击
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                spearSoldier.transform.MoveToLocal(new Vector3(-7, sspy, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            case 14://匕首部队
                string dstmp = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = Instantiate(Resources.Load(dstmp)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);

                daggerSoldier.GetComponent<SwapColor>().Show(f);

                // Stops 0.5 to 0.65 left of the target, with 0.3 seconds to the strike and 0.4 of
                // flinch.
                float dspx =UnityEngine.Random.Range(-0.65f, -0.5f);
                float dspy = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, dspy, -0.01f);
                //突击
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                daggerSoldier.transform.MoveToLocal(new Vector3(dspx, dspy, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                //攻击
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                //砍中瞬间
                yield return new WaitForSeconds(0.3f);
                //击中特效
                StartCoroutine(HitEffect(hitPoint));
                //击中人动画
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(1, 1, 1);
                //突击
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                daggerSoldier.transform.MoveToLocal(new Vector3(-7, dspy, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            case 15://戟兵部队
                string hstmp = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = Instantiate(Resources.Load(hstmp)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);

                halberdSoldier.GetComponent<SwapColor>().Show(f);

                // Stops 1 to 1.3 left, the farthest of the normal-size soldiers, with the same 0.3
                // and 0.4 split.
                float hspx = UnityEngine.Random.Range(-1.3f, -1f);
                float hspy = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, hspy, -0.01f);
                //突击
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                halberdSoldier.transform.MoveToLocal(new Vector3(hspx, hspy, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                //攻击
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                //砍中瞬间
                yield return new WaitForSeconds(0.3f);
                //击中特效
                StartCoroutine(HitEffect(hitPoint));
                //击中人动画
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(1, 1, 1);
                //突击
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                halberdSoldier.transform.MoveToLocal(new Vector3(-7, hspy, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;

            case 16://剑士部队
                string swtmp = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = Instantiate(Resources.Load(swtmp)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);

                swordSoldier.GetComponent<SwapColor>().Show(f);

                // Stops 0.6 to 0.8 left, with the same 0.3 and 0.4 split.
                float swpx = UnityEngine.Random.Range(-0.8f, -0.6f);
                float swpy = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, swpy, -0.01f);
                //突击
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                swordSoldier.transform.MoveToLocal(new Vector3(swpx, swpy, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                //攻击
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                //砍中瞬间
                yield return new WaitForSeconds(0.3f);
                //击中特效
                StartCoroutine(HitEffect(hitPoint));
                //击中人动画
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(1, 1, 1);
                //突击
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                swordSoldier.transform.MoveToLocal(new Vector3(-7, swpy, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            case 17://泰坦部队
                string ststmp = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = Instantiate(Resources.Load(ststmp)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                // The titan is drawn at 1.5 times size and 0.2 lower, and each run takes 0.8
                // seconds instead of 0.7. That is why the flip before its retreat has to keep the
                // 1.5 factor.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);

                titanSoldier.GetComponent<SwapColor>().Show(f);

                // It stops 1.3 to 1.5 left. Spawn to retreat totals 0.8 + 0.4 + 0.4 + 0.1 = 1.7
                // seconds.
                float stpx = UnityEngine.Random.Range(-1.5f, -1.3f);
                float stpy = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7, stpy, -0.01f);
                //突击
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
               
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                titanSoldier.transform.MoveToLocal(new Vector3(stpx, stpy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                //攻击
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
               
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                //砍中瞬间
                yield return new WaitForSeconds(0.4f);
                //击中特效
                StartCoroutine(HitEffect(hitPoint));
                //击中人动画
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                //突击
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                titanSoldier.transform.MoveToLocal(new Vector3(-7, stpy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19://冲撞部队
                // Ships are full fight-unit prefabs loaded from the Fight folder rather than from
                // FightEffect. The enemy troop is passed to the spawned unit's SetTroop before it
                // moves. An x scale of -2 doubles its size and turns it to face right.
                string rtmp = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = Instantiate(Resources.Load(rtmp)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
				ramShip.GetComponent<IFightUnit>().SetTroop(enemy);

                float ramX = UnityEngine.Random.Range(-1.6f, -1.4f);
                float ramY = 0.25f;
                // The ship starts 20 units left, farther out than soldiers, and stops 1.4 to 1.6
                // left of the target at height 0.25. Ram timing is 0.8 + 0.1 + 0.3 + 0.1 = 1.3
                // seconds before it leaves.
                ramShip.transform.localPosition = new Vector3(-20, ramY, -0.01f);
               
                    // The prefab needs a first child with an Animator and a child under it named
                    // lastFire. Transform.Find returns null otherwise, and the loop below throws.
                    ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach(Animator anim in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    anim.Play("lastFireBig");
                }
                //突击
               
                SoundController.Instance.PlaySound("Effect/Fight/assault");
               
                ramShip.transform.MoveToLocal(new Vector3(ramX, ramY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                //飞到攻击点
                
                GameObject ramEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                // The ram effect is parented under the first child of weapon1 on the ship body, so
                // it moves with the ship.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);

                SoundController.Instance.PlaySound("Effect/Fight/ram");

                // Ships use HitEffectBig, the blast prefab with the big sound, instead of the
                // small spark.
                yield return new WaitForSeconds(0.1f);
                //击中特效
                StartCoroutine(HitEffectBig(hitPoint));
                //击中人动画
                    commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                     commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
               
                SoundController.Instance.PlaySound("Effect/Fight/assault");
               
                // The exit only goes to x -12, in 0.6 seconds, and SelfDestroy gets the same
                // delay. As with the soldiers, this is not awaited.
                ramShip.transform.MoveToLocal(new Vector3(-12, ramY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20://钻头部队
                string dritmp = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = Instantiate(Resources.Load(dritmp)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
				drillShip.GetComponent<IFightUnit>().SetTroop(enemy);

                // The drill stops farther out, 1.8 to 2.2 left, and waits 0.2 seconds instead of
                // 0.1 before impact. The rest matches the ram sequence.
                float driX = UnityEngine.Random.Range(-2.2f, -1.8f);
                float driY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, driY, -0.01f);
                
                    drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator anim in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    anim.Play("lastFireBig");
                }
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                drillShip.transform.MoveToLocal(new Vector3(driX, driY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                //飞到攻击点

                GameObject drillEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);

                SoundController.Instance.PlaySound("Effect/Fight/ram");

                yield return new WaitForSeconds(0.2f);
                //击中特效
                StartCoroutine(HitEffectBig(hitPoint));
                //击中人动画
                    commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                        commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                drillShip.transform.MoveToLocal(new Vector3(-12, driY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }

        //死亡动画
        if (dead)
        {
            // The kill branch runs after every case, including ids with no case. It puts the blast
            // prefab on the hit point at 1.5 scale, plays dead and waits on ActiveFalse, so
            // EnemyHit ends 1.5 seconds later with the soldier hidden.
            GameObject blast = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;

            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");

            blast.transform.SetParent(hitPoint, false);
            blast.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            blast.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            // Because EnemyHit yields on ActiveFalse, a caller that waits on EnemyHit sees the
            // soldier already deactivated, and the next aliveList leaves it out.
            yield return StartCoroutine(ActiveFalse(hitSoldier));

        }

    }

    /// <summary>
    /// Hides one soldier after 1.5 seconds, which leaves time for the dead clip. soldierCount is
    /// not lowered, so later loops still reach this slot and skip it through activeSelf.
    /// </summary>
    IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    /// <summary>
    /// Stores the troop and sets how many soldiers are shown from its strength. With MaxPower 300,
    /// a currentPower of 201 is above 200.1 and gives 3. A value of 200 is above 100.2 and gives 2,
    /// and 100 gives 1. The tests are strict, so power exactly at MaxPower * 0.667 falls to 2.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;

        // All three are reactivated first, and only the strength thresholds below decide who is
        // hidden.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        if (t.currentPower > t.MaxPower * 0.667)
        {
            soldierCount = 3;
        }
        else if (t.currentPower > t.MaxPower * 0.334)
        {
            soldierCount = 2;
            // At the middle tier only the last soldier is hidden. The others keep indices 0 and 1,
            // and loops bounded by soldierCount 2 never reach index 2.
            soldiers[2].SetActive(false);
        }
        else
        {
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }

        // All three bodies are tinted, including hidden ones.
        for(int i = 0; i < 3; i++)
        {
            // Uses the raw Faction, not the value clamped above 16 that EnemyHit uses for enemy
            // tints.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }

	/// <summary>
	/// Recomputes the count from troop with the same thresholds as SetTroop instead of returning
	/// soldierCount. It therefore follows power changes made after SetTroop and ignores soldiers
	/// hidden by ActiveFalse. troop is null until SetTroop runs.
	/// </summary>
	public int SoldierNum()
	{
		if (troop.currentPower > troop.MaxPower * 0.667)
		{
			return 3;
		}
		else if (troop.currentPower > troop.MaxPower * 0.334)
		{
			return 2;
		}
		else
		{
			return 1;
		}
	}

    /// <summary>
    /// 击中特效
    /// </summary>
    /// <param name="hitPoint"></param>
    /// <returns></returns>
    IEnumerator HitEffect(Transform hitPoint)
    {
        // Small hit spark with its sound, parented to the hit point at 1.5 scale and offset by up
        // to 0.1 in x and y, so each spark lands at a slightly different spot.
        GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;

        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");

        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
         float efx = UnityEngine.Random.Range(-0.1f, 0.1f);
         float efy = UnityEngine.Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(efx,efy,0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Yielding on SelfDestroy makes this coroutine last as long as that call. EnemyHit starts
        // it without waiting, so the spark runs alongside the flinch.
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.8f));
    }

    /// <summary>
    /// 击中爆炸
    /// </summary>
    /// <param name="hitPoint"></param>
    /// <returns></returns>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        // Ship impact with the same placement and jitter as HitEffect. It uses the blast prefab,
        // its blust clip, the big blast sound and a 0.7-second delay for SelfDestroy.
        GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
         float efx = UnityEngine.Random.Range(-0.1f, 0.1f);
         float efy = UnityEngine.Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(efx,efy,0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }
}
