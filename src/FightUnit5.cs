/*
 * Animates a three-soldier battle unit through a set of coroutine phases. Move brings active
 * soldiers from beginPoints to standPoints, Stand holds them there, Attack sends them charging
 * toward leavePoints, and EnemyHit plays an incoming blow on one randomly chosen active soldier,
 * picking its visual by the enemy weapon id. SetTroop stores the troop, decides from its power
 * ratio how many soldiers (1 to 3) stay visible, and recolors the bodies. The isLeave flag links
 * Attack to the next Stand, so soldiers that charged off are brought back in before standing.
 * Soldiers killed in EnemyHit are deactivated after a delay and stay hidden until the next
 * SetTroop.
 */
using Banzai.CommonUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements IFightUnit. soldiers, hitPoints, commonAnims, bodys and the three point tables are
/// all read by the same index 0..2, so each needs at least three entries.
/// </summary>
public class FightUnit5 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Soldier objects whose activeSelf state decides which ones every phase moves and which ones
    /// EnemyHit can choose as a target.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Per-soldier anchors under which projectiles, close attackers, ships and explosions are
    /// parented, so their local coordinates are relative to the struck soldier.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Animators driven with the states move, assault, hit and dead, indexed like soldiers.
    /// </summary>
    public Animator[] commonAnims;
    /// <summary>
    /// Last troop passed to SetTroop; SoldierNum reads it, so SoldierNum needs SetTroop to have run
    /// first.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Number of leading soldiers the phase loops visit (1 to 3), set only by SetTroop; a soldier
    /// inside this range is still skipped if it has been deactivated.
    /// </summary>
    int soldierCount;
    /// <summary>
    /// True after Attack has sent soldiers toward leavePoints, until Move or Stand brings them
    /// back; Stand uses it to decide whether to replay the run-in.
    /// </summary>
    bool isLeave;
    //第一阶段，从左侧出发至战斗姿态
    public IEnumerator Move()
    {
        // Each active soldier is first placed at its begin point, then sent toward its stand point
        // with a 1 second MoveToLocal and the move animation; inactive ones are left where they
        // are.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1f, EasingEquations.Linear);
            }
            else
            {
                continue;
            }
        }
        // Cleared before waiting, so a Stand that follows does not replay the run-in.
        isLeave = false;
        // The wait matches the 1 second move, so callers that yield on Move resume once soldiers
        // have arrived.
        yield return new WaitForSeconds(1f);
    }
    //第二阶段，原地战斗姿态
    public IEnumerator Stand()
    {
        // Only after an Attack: soldiers are off toward leavePoints, so they are put back at
        // beginPoints and run in again, faster (0.5 s) and with the assault animation.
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
                else
                {
                    continue;
                }
            }
            yield return new WaitForSeconds(0.5f);
            // Cleared only after the 0.5 s run-in has had time to finish.
            isLeave = false;
        }
        // Runs on every call: active soldiers get the move animation and are set exactly onto
        // their stand points, whatever position the run-in left them at.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
            else
            {
                continue;
            }
        }
        // Yielding 0 waits a single frame.
        yield return 0;
    }
    //第三阶段，冲刺
    public IEnumerator Attack(int weaponOrder)
    {
        // Every active soldier charges from its current spot toward its leave point over 1 second.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1f, EasingEquations.Linear);
                // Played once per active soldier, so up to three overlapping assault sounds start
                // together.
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
            else
            {
                continue;
            }
        }
        // Tells the next Stand that the soldiers are away and must run back in.
        isLeave = true;
        yield return new WaitForSeconds(1f);
    }
    //第四阶段，打击
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        //先获取活着的士兵，再随机获取一个作为受击对象
        List<int> survival = new List<int>();
        // Tint value for close-combat attackers, taken from enemy.Faction below.
        int tempColor;
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                // Active soldiers are reset to their stand pose and position before the blow, and
                // their indices are collected as candidate targets.
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                survival.Add(i);
            }
            else
            {
                continue;
            }
        }
        tempColor = enemy.Faction;
        // Faction values above 16 fall back to 0, e.g. 20 becomes 0 while 5 stays 5.
        if (tempColor > 16)
        {
            tempColor = 0;
        }
        // Integer Random.Range excludes its upper bound, so this picks one survival entry
        // uniformly; if soldier 1 is hidden, survival is [0, 2] and the target is soldier 0 or 2.
        // The list must not be empty, so at least one counted soldier has to be active.
        int hitSoldier = survival[UnityEngine.Random.Range(0, survival.Count)];
        Transform hitPoint = hitPoints[hitSoldier];
        // Each case builds the attacker's visual under the chosen hit point and times the target's
        // hit animation against it; ids without a case show nothing, though the dead branch below
        // still runs.
        switch (enemyWeapon.id)
        {
            // Beam and wave (case 10) effects appear directly on the target: the hit burst starts
            // at once, the effect is handed to SelfDestroy after 0.1 s, and the soldier holds the
            // hit pose for 0.3 s.
            case 1://矛aoe光束
                GameObject spear = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 1, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear, 1));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            // Projectile cases 6 to 9 share one path: a horizontally flipped shell starts at local
            // x = -10 and flies for 0.5 s to a randomly offset impact point, then is destroyed as
            // the hit burst plays.
            case 6://炮弹
                GameObject cannon = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-1, 1, 1);
                // Impact x lies between -1.2 and -1 from the hit point; y varies up to 0.1 either
                // way and is reused for the start, so the flight is level.
                float cannonX = UnityEngine.Random.Range(-1.2f, -1f);
                float cannoonY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, cannoonY, 0);
                cannon.transform.MoveToLocal(new Vector3(cannonX, cannoonY, 0), 0.5f, EasingEquations.Linear);
                // This wait equals the flight time, so the shell is destroyed on arrival.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 7://导弹
                // Same path as case 6, but the impact lies closer (x between -0.6 and -0.4) and
                // the prefab's own animator plays fly during the flight.
                GameObject missle = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                float missleX = UnityEngine.Random.Range(-0.6f, -0.4f);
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
            // Same timing and offsets as case 6, with its own prefab.
            case 8:
                GameObject fort = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/fortShell"));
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
            case 9:
                GameObject rail = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/railgunShell"));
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
            case 10://波浪
                GameObject wave = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 1, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            // Close-combat cases 11 to 17 spawn an enemy soldier chosen by enemy.unit.Mold, run it
            // in from x = -7, strike, then turn it around and run it back; the cases differ in
            // stop distance, sound, pauses and size.
            case 11://刀盾
                GameObject bladeSoldier = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                bladeSoldier.transform.SetParent(hitPoint, false);
                // Negative x scale mirrors the attacker toward the target; it is set back to
                // positive before the retreat, so it runs back mirrored the other way.
                bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                // Tinted with the clamped faction value from above.
                bladeSoldier.GetComponent<SwapColor>().Show(tempColor);
                float bladeX = UnityEngine.Random.Range(-0.5f, -0.3f);
                float bladeY = 0;
                // z = -0.01 offsets the attacker slightly along z from the hit point.
                bladeSoldier.transform.localPosition = new Vector3(-7, bladeY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bladeX, bladeY, -0.01f), 0.7f, EasingEquations.Linear);
                // Waits out the 0.7 s approach before swinging; from arrival to retreat this case
                // takes 0.4 + 0.3 + 0.1 = 0.8 s.
                yield return new WaitForSeconds(0.7f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A soldier that will die keeps the hit pose, so the dead animation below follows
                // it directly without a return to move.
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);//冲击结束，进入回退
                bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // EnemyHit does not wait for this retreat: it moves on while the attacker runs
                // back, and SelfDestroy is started on this component with the same 0.7 as the run
                // time.
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, bladeY, -0.01f), 0.7f, EasingEquations.Linear);
                //0.7秒之后，脱离战斗，自动销毁
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            case 12://斧盾
                GameObject axeSoldier = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                axeSoldier.GetComponent<SwapColor>().Show(tempColor);
                // Axe variant: stops 0.45 to 0.6 units off, strikes after 0.3 s and holds the hit
                // pose for 0.4 s.
                float axeX = UnityEngine.Random.Range(-0.6f, -0.45f);
                float axeY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, axeY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axeX, axeY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);//冲击结束，进入回退
                axeSoldier.transform.localScale = new Vector3(1, 1, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, axeY, -0.01f), 0.7f, EasingEquations.Linear);
                //0.7秒之后，脱离战斗，自动销毁
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            case 13://枪盾
                GameObject spearSoldier = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                spearSoldier.GetComponent<SwapColor>().Show(tempColor);
                // Spear variant: stops 0.5 to 0.7 units off, with the same 0.4 s and 0.3 s pauses
                // as case 11.
                float spearX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float spearY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, spearY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spearX, spearY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);//冲击结束，进入回退
                spearSoldier.transform.localScale = new Vector3(1, 1, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, spearY, -0.01f), 0.7f, EasingEquations.Linear);
                //0.7秒之后，脱离战斗，自动销毁
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            case 14://匕铠
                GameObject daggerSoldier = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(tempColor);
                float daggerX = UnityEngine.Random.Range(-0.65f, -0.5f);
                float daggerY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, daggerY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(daggerX, daggerY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);//冲击结束，进入回退
                daggerSoldier.transform.localScale = new Vector3(1, 1, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, daggerY, -0.01f), 0.7f, EasingEquations.Linear);
                //0.7秒之后，脱离战斗，自动销毁
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            case 15://戟矛
                GameObject halberdSoldier = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(tempColor);
                // Longest reach of the standard-size attackers: stops 1 to 1.3 units off.
                float halberdX = UnityEngine.Random.Range(-1.3f, -1f);
                float halberdY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, halberdY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberdX, halberdY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);//冲击结束，进入回退
                halberdSoldier.transform.localScale = new Vector3(1, 1, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, halberdY, -0.01f), 0.7f, EasingEquations.Linear);
                //0.7秒之后，脱离战斗，自动销毁
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            case 16://剑盔
                GameObject swordSoldier = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordSoldier.GetComponent<SwapColor>().Show(tempColor);
                float swordX = UnityEngine.Random.Range(-0.8f, -0.6f);
                float swordY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, swordY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swordX, swordY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);//冲击结束，进入回退
                swordSoldier.transform.localScale = new Vector3(1, 1, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, swordY, -0.01f), 0.7f, EasingEquations.Linear);
                //0.7秒之后，脱离战斗，自动销毁
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            case 17://巨甲
                GameObject titanSoldier = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                titanSoldier.transform.SetParent(hitPoint, false);
                // Larger attacker: scaled 1.5, lowered to y = -0.2 and given 0.8 s for both
                // approach and retreat, so from spawn to retreat start takes 0.8 + 0.4 + 0.4 + 0.1
                // = 1.7 s.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(tempColor);
                float titanX = UnityEngine.Random.Range(-1.5f, -1.3f);
                float titanY = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7, titanY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titanX, titanY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);//冲击结束，进入回退
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, titanY, -0.01f), 0.8f, EasingEquations.Linear);
                //0.8秒之后，脱离战斗，自动销毁
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ship cases 19 and 20 spawn a full fight unit prefab chosen by enemy.unit.Mold at
            // double size, start it at x = -20, ram the target with HitEffectBig, and pull it back
            // only to x = -12 without flipping it.
            case 19://撞击战舰
                GameObject ramShip = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
                // Configures the spawned unit from the enemy troop through IFightUnit, the same
                // call this class implements.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ramShipX = UnityEngine.Random.Range(-1.6f, -1.4f);
                float ramShipY = 0.25f;
                ramShip.transform.localPosition = new Vector3(-20, ramShipY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every animator under the lastFire child plays lastFireBig during the charge; the
                // prefab needs child 0 with a lastFire child.
                Animator[] ramFire = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var f in ramFire)
                {
                    f.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ramShipX, ramShipY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEffect = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is parented to the first child of weapon1, so it moves with the
                // ship.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);//冲击结束，进入回退
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(-12, ramShipY, -0.01f), 0.6f, EasingEquations.Linear);
                //0.6秒之后，脱离战斗，自动销毁
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20://钻隙战舰
                GameObject drillShip = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // Drill variant: stops 1.8 to 2.2 units off and waits 0.2 s rather than 0.1 s
                // between effect and impact.
                float drillShipX = UnityEngine.Random.Range(-2.2f, -1.8f);
                float drillShipY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, drillShipY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] drillFire = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var f in drillFire)
                {
                    f.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drillShipX, drillShipY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);//冲击结束，进入回退
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12, drillShipY, -0.01f), 0.6f, EasingEquations.Linear);
                //0.6秒之后，脱离战斗，自动销毁
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            // Unknown weapon ids go straight to the death check.
            default:
                break;
        }
        // Killing blow: an explosion is placed on the hit point, the soldier switches to dead, and
        // EnemyHit only finishes after ActiveFalse has hidden it 1.5 s later.
        if (dead)
        {
            GameObject blust = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }

    /// <summary>
    /// Hides the given soldier after 1.5 s; every phase loop checks activeSelf, so it stays out of
    /// all phases until SetTroop re-enables it.
    /// </summary>
    IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }
    // 单位兵力数量刷新
    public void SetTroop(Troop t)
    {
        // Stored so SoldierNum can recompute the count later.
        troop = t;
        // All three are re-enabled first.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        //设置兵力数量
        if (t.currentPower > t.MaxPower * 0.667)
        {
            // Ratio thresholds: with MaxPower 100, currentPower 70 gives 3 soldiers, 50 gives 2
            // and 30 gives 1; exactly 66.7 is not above the first limit, so it gives 2.
            soldierCount = 3;
        }
        else if (t.currentPower > t.MaxPower * 0.334)
        {
            soldierCount = 2;
            // Hidden soldiers fall outside soldierCount, so no phase loop reaches them.
            soldiers[2].SetActive(false);
        }
        else
        {
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }
        //染色
        for (int i = 0; i < 3; i++)
        {
            // All three bodies get the raw, unclamped troop.Faction, hidden soldiers included, so
            // they already have the right color when re-enabled.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }
    /// <summary>
    /// Recomputes the count from the stored troop with the same thresholds as SetTroop, without
    /// changing soldierCount or which soldiers are visible.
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
    //近战命中效果
    IEnumerator HitEffect(Transform hitPoint)
    {
        // Small burst used by every weapon case except the ship rams; callers start it without
        // waiting, so it plays alongside the rest of the sequence.
        GameObject hitEffact = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");

        hitEffact.transform.SetParent(hitPoint, false);
        hitEffact.transform.localScale = new Vector3(1.5f, 1.5f, 1);

        // Jitters the burst up to 0.1 units around the hit point, so repeated hits do not land on
        // exactly the same spot.
        float x = UnityEngine.Random.Range(-0.1f, 0.1f);
        float y = UnityEngine.Random.Range(-0.1f, 0.1f);

        hitEffact.transform.localPosition = new Vector3(x, y, 0);
        hitEffact.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // This coroutine runs until SelfDestroy, started with 0.8, finishes.
        yield return StartCoroutine(FightController.SelfDestroy(hitEffact, 0.8f));
    }
    //近战命中效果
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        // Larger burst for ship rams; it uses the same blustS prefab as the death explosion and
        // hands it to SelfDestroy with 0.7.
        GameObject hitEffact = Instantiate(Resources.Load<GameObject>("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitEffact.transform.SetParent(hitPoint, false);
        hitEffact.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float x = UnityEngine.Random.Range(-0.1f, 0.1f);
        float y = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitEffact.transform.localPosition = new Vector3(x, y, 0);
        hitEffact.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffact, 0.7f));
    }
    /// <summary>
    /// Run-in start positions, one per soldier index, staggered in x, y and z.
    /// </summary>
    Vector3[] beginPoints = new Vector3[] { new Vector3(6f, -0.03f, 0), new Vector3(6.8f, -0.46f, -0.2f), new Vector3(4.4f, 0.43f, 0.2f) };
    /// <summary>
    /// Positions held while standing and while being hit; Move and Stand send soldiers here or set
    /// them here directly.
    /// </summary>
    Vector3[] standPoints = new Vector3[] { new Vector3(0f, -0.03f, 0), new Vector3(-0.7f, -0.46f, -0.2f), new Vector3(-0.6f, 0.43f, 0.2f) };
    /// <summary>
    /// Charge targets for Attack; the x values differ while the duration is always 1 s, so the
    /// soldiers charge at different speeds.
    /// </summary>
    Vector3[] leavePoints = new Vector3[] { new Vector3(-12f, -0.03f, 0), new Vector3(-15.7f, -0.46f, -0.2f), new Vector3(-10.6f, 0.43f, 0.2f) };
    /// <summary>
    /// Renderers recolored by SetTroop; the array starts with three empty slots, and each one must
    /// be assigned for GetComponent to work.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];
}
