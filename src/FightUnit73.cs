/*
 * Animates one troop's on-screen squad of up to three soldiers during a battle. SetTroop decides
 * how many soldiers show from the troop's power ratio and recolours their bodies. Move, Attack,
 * Stand and EnemyHit then animate the squad. Move brings active soldiers from their start points
 * to their stand points. Attack sends them charging off to leave points and sets isLeave, which
 * makes the next Stand replay an entry from the start points before settling. EnemyHit picks one
 * random active soldier, plays an incoming-attack sequence chosen by the enemy weapon id on that
 * soldier's hit point, and when dead is set plays an explosion and deactivates that soldier; every
 * per-soldier array is indexed by the same slot number 0 to 2, and the coroutines only touch the
 * first soldierCount slots, which stay at zero until SetTroop runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 处理战斗单位攻击动画和生命值的组件
/// </summary>
public class FightUnit73 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// SetTroop addresses slots 0 to 2 directly, so at least three entries are needed; each slot
    /// index is shared with commonAnims, hitPoints, bodys and the three position tables.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// EnemyHit parents every incoming projectile, attacker and explosion under the chosen
    /// soldier's entry here, so all the local coordinates used there are relative to that soldier's
    /// hit point.
    /// </summary>
    public Transform[] hitPoints;//受击点
    /// <summary>
    /// SetTroop recolours exactly indexes 0 to 2 through each entry's SwapColor component.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];//身体

    /// <summary>
    /// Each animator drives the soldier in the same slot; the states played in this class are move,
    /// assault, hit and dead.
    /// </summary>
    public Animator[] commonAnims;//我方一般部队动画

    /// <summary>
    /// Start points lie to the right, at positive x; Move and Stand place soldiers here before
    /// moving them to standPoints.
    /// </summary>
    private Vector3[] beginPoints = new Vector3[]    //我方部队初始位置
    {
        new Vector3(6, -0.03f, 0),
        new Vector3(6.8f, -0.46f, -0.2f),
        new Vector3(4.4f, 0.43f, 0.2f)
    };

    /// <summary>
    /// Resting line the soldiers settle on; EnemyHit also snaps every active soldier back here
    /// before the hit plays.
    /// </summary>
    private Vector3[] standPoints = new Vector3[]   //我方部队出击位置
    {
        new Vector3(0, -0.03f, 0),
        new Vector3(-0.7f, -0.46f, -0.2f),
        new Vector3(-0.6f, 0.43f, 0.2f)
    };

    /// <summary>
    /// Attack moves soldiers here, far to the left of the resting line; the next Stand brings them
    /// back from beginPoints rather than retracing this path.
    /// </summary>
    private Vector3[] leavePoints = new Vector3[]    //我方部队离开位置
    {
        new Vector3(-12, -0.03f, 0),
        new Vector3(-15.7f, -0.46f, -0.2f),
        new Vector3(-10.6f, 0.43f, 0.2f)
    };

    /// <summary>
    /// Set by SetTroop and read again by SoldierNum, which therefore has no troop to read before
    /// SetTroop runs.
    /// </summary>
    private Troop troop;   //此单位的一般部队属性

    /// <summary>
    /// Upper bound for every per-soldier loop. It is set only by SetTroop and is not lowered when a
    /// soldier dies; dead soldiers are skipped by their activeSelf check instead.
    /// </summary>
    private int soldierCount = 0;  //剩余的部队数量

    /// <summary>
    /// Set by Attack and cleared by Move, or by Stand once it has replayed the entry, so Stand can
    /// tell whether the soldiers are away at leavePoints.
    /// </summary>
    private bool isLeave = false;  //是否有士兵处于离开状态

    /// <summary>
    /// 移动到攻击位置
    /// </summary>
    /// <returns></returns>
    public IEnumerator Move()
    {
        // Only the first soldierCount slots are considered, and within them only active ones,
        // because a soldier hidden by ActiveFalse keeps its slot.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // Snapping to the start point first makes the move begin from the same place
                // whatever position an earlier coroutine left behind.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1.0f, EasingEquations.Linear);
            }
        }
        isLeave = false;
        // The one-second wait equals the MoveToLocal duration, so a caller that yields on Move
        // resumes once the move time is over.
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// 待机
    /// </summary>
    /// <returns></returns>
    public IEnumerator Stand()
    {
        // After Attack the soldiers are at leavePoints; they re-enter from beginPoints over 0.5 s
        // in the assault state before the idle snap below.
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
            yield return new WaitForSeconds(0.5f);
            // Cleared after the entry, so a second Stand in a row only performs the idle snap
            // below.
            isLeave = false;
        }

        // Runs in both paths and pins each active soldier exactly on its stand point in the move
        // state.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        // yield return 0 waits a single frame, so without a preceding Attack, Stand finishes on
        // the next frame.
        yield return 0;
    }

    /// <summary>
    /// 攻击
    /// </summary>
    /// <returns></returns>
    public IEnumerator Attack(int weaponOrder)
    {
        // Each active soldier charges from its current spot to its leave point over 1 s; the
        // assault sound is played once per active soldier, so up to three times in the same frame.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1.0f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        // Marks the squad as away so the following Stand replays the entry from beginPoints.
        isLeave = true;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// 受敌人攻击的协程
    /// </summary>
    /// <param name="enemy">攻击我方的敌方一般部队</param>
    /// <param name="dead">检测我方是否死亡</param>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead,bool shield,bool dodge)
    {
        // Indices of soldiers that can be hit; the random target is drawn only from these.
        List<int> hasSoldierList = new List<int>();

        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // Every active soldier is reset to idle on its stand point, so the hit sequence
                // starts from a known layout even after Attack left them at leavePoints; isLeave
                // is left as it was.
                soldiers[i].transform.localPosition = standPoints[i];
                hasSoldierList.Add(i);
            }
        }


        int faction = enemy.Faction;
        // Faction values above 16 are replaced by 0 before being passed to SwapColor for the melee
        // attackers; SetTroop's own recolour uses troop.Faction without this step.
        if (faction > 16)
        {
            faction = 0;
        }
        // Random.Range with int arguments excludes the upper bound, so with active soldiers in
        // slots 0 and 2 the draw is 0 or 1 and picks slot 0 or slot 2. The list must not be empty:
        // Range(0, 0) returns 0 and indexing an empty list throws.
        int hitSoldier = hasSoldierList[UnityEngine.Random.Range(0, hasSoldierList.Count)];
        // The chosen soldier's hit point is the parent for every effect below, and hitSoldier also
        // selects the animator that plays the hit.
        Transform hitPoint = hitPoints[hitSoldier];


        GameObject critical;
        float ran;
        float ranY;

        // Each case plays a different incoming sequence for the enemy weapon id; ids without a
        // case skip straight to the death check after the switch.
        switch (enemyWeapon.id)
        {
            case 1:  //长枪
                // Instant-impact effect: it spawns on the hit point with no flight, and the
                // soldier's hit reaction starts 0.1 s later.
                critical = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                critical.transform.SetParent(hitPoint, false);
                critical.transform.localScale = new Vector3(1, 1, 1);
                critical.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");

                // Started without yield, so the spark runs alongside this coroutine rather than
                // delaying it.
                StartCoroutine(HitEffect(hitPoint));

                yield return new WaitForSeconds(0.1f);

                // The beam effect is handed to SelfDestroy with a delay of one second, longer than
                // the 0.3 s hit reaction that follows.
                StartCoroutine(FightController.SelfDestroy(critical, 1 + 0));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // The soldier returns to move here even when dead is true; the death block after
                // the switch then plays dead on the same animator.
                commonAnims[hitSoldier].Play("move");
                break;
            case 19:
                // Case 19 uses the enemy's own fight-unit prefab, chosen by its Mold, as the
                // attacker rather than a generic effect.
                string ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramPath));
                ramShip.transform.SetParent(hitPoint, false);
                // A negative x scale mirrors the ship horizontally, and the factor 2 doubles its
                // size relative to the hit point.
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
                // Hands the enemy troop to the spawned unit's IFightUnit so that unit is set up
                // for the attacking troop.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                ran = UnityEngine.Random.Range(-1.6f, -1.4f);
                ranY = 0.25f;
                // Starts 20 units left of the hit point and closes to a random x between -1.6 and
                // -1.4 in 0.8 s; ranY is fixed, so the ship stays level.
                ramShip.transform.localPosition = new Vector3(-20, ranY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Find and GetChild(0) rely on the prefab layout: child 0 holds an Animator and a
                // lastFire object, and weapon1 below it has at least one child.
                foreach (Animator fireAnim in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    fireAnim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ran, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is parented to the ship's weapon, so it moves with the ship.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);

                // When dead, the soldier stays in its hit state here, so the death animation below
                // follows without a return to move.
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat goes to x = -12 over 0.6 s, and the ship is passed to SelfDestroy
                // with the same 0.6 s; this coroutine does not wait for either.
                ramShip.transform.MoveToLocal(new Vector3(-12, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same sequence as case 19 with the drill effect, a closer stop between -2.2 and -1.8,
            // and a 0.2 s gap before impact instead of 0.1 s.
            case 20:
                string drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                ran = UnityEngine.Random.Range(-2.2f, -1.8f);
                ranY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, ranY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator fireAnim in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    fireAnim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(ran, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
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
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            case 6:     //火炮
                // Projectile cases 6 to 9 share one pattern: spawn 10 units left of the hit point
                // at a random height within ±0.1, fly to a random stop short of the soldier in 0.5
                // s, then spark and remove the shell.
                critical = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                critical.transform.SetParent(hitPoint, false);
                // An x scale of -1 mirrors the shell horizontally.
                critical.transform.localScale = new Vector3(-1, 1, 1);
                ran = UnityEngine.Random.Range(-1.2f, -1f);
                ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                // The same ranY is used for start and end, so the shell flies level; for example,
                // ranY = 0.05 and ran = -1.1 give a flight from (-10, 0.05) to (-1.1, 0.05).
                critical.transform.localPosition = new Vector3(-10, ranY, 0);
                critical.transform.MoveToLocal(new Vector3(ran, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // The shell is destroyed at once on arrival, while the spark from HitEffect keeps
                // running on its own.
                Destroy(critical);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 7: //开花弹发射器
                // Same flight as case 6 but with a fly animation and a nearer stop between -0.6
                // and -0.4.
                critical = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                critical.transform.SetParent(hitPoint, false);
                critical.transform.localScale = new Vector3(-1, 1, 1);
                ran = UnityEngine.Random.Range(-0.6f, -0.4f);
                ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                critical.transform.localPosition = new Vector3(-10, ranY, 0);
                critical.GetComponent<Animator>().Play("fly");
                critical.transform.MoveToLocal(new Vector3(ran, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(critical);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 8:    //要塞键
                // Same flight pattern and stop range as case 6 with its own shell prefab.
                critical = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                critical.transform.SetParent(hitPoint, false);
                critical.transform.localScale = new Vector3(-1, 1, 1);
                ran = UnityEngine.Random.Range(-1.2f, -1f);
                ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                critical.transform.localPosition = new Vector3(-10, ranY, 0);
                critical.transform.MoveToLocal(new Vector3(ran, ranY, 0), 0.5f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(critical);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 9:
                // Same flight pattern as case 8 with the railgunShell prefab.
                critical = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                critical.transform.SetParent(hitPoint, false);
                critical.transform.localScale = new Vector3(-1, 1, 1);
                ran = UnityEngine.Random.Range(-1.2f, -1f);
                ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                critical.transform.localPosition = new Vector3(-10, ranY, 0);
                critical.transform.MoveToLocal(new Vector3(ran, ranY, 0), 0.5f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(critical);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 10:
                // Case 10 follows case 1's instant-impact pattern with the wave effect and sound.
                critical = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                critical.transform.SetParent(hitPoint, false);
                critical.transform.localScale = new Vector3(1, 1, 1);
                critical.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");

                StartCoroutine(HitEffect(hitPoint));

                yield return new WaitForSeconds(0.1f);

                StartCoroutine(FightController.SelfDestroy(critical, 1 + 0));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 11:
                // Melee cases 11 to 17 load a close-combat prefab chosen by the enemy's Mold,
                // recolour it to the adjusted faction, run it in from x = -7, strike, then turn
                // and run back to -7.
                string bladepath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject blader = (GameObject)Instantiate(Resources.Load(bladepath));
                blader.transform.SetParent(hitPoint, false);
                // Mirrored on x for the approach; the retreat below sets x scale back to positive
                // so the sprite turns around.
                blader.transform.localScale = new Vector3(-1, 1, 1);

                //改色
                SwapColor sc1 = blader.GetComponent<SwapColor>();
                sc1.Show(faction);

                // Each melee case has its own stop range, from -0.5 to -0.3 here out to -1.5 to
                // -1.3 in case 17.
                ran = UnityEngine.Random.Range(-0.5f, -0.3f);
                ranY = 0;
                blader.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                blader.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                blader.transform.MoveToLocal(new Vector3(ran, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                // Timing for this case: a 0.7 s approach, 0.4 s windup, 0.3 s hit reaction and 0.1
                // s pause, so 1.5 s pass before the break; the 0.7 s retreat then runs while
                // EnemyHit moves on.
                yield return new WaitForSeconds(0.7f);
                blader.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);

                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                // The x scale flips back to positive before the retreat.
                blader.transform.localScale = new Vector3(1, 1, 1);
                blader.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                blader.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);

                // SelfDestroy is given 0.7 s, matching the retreat's duration.
                StartCoroutine(FightController.SelfDestroy(blader, 0.7f));
                break;
            case 12:
                string axepath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axer = (GameObject)Instantiate(Resources.Load(axepath));
                axer.transform.SetParent(hitPoint, false);
                axer.transform.localScale = new Vector3(-1, 1, 1);

                //改色
                SwapColor sc2 = axer.GetComponent<SwapColor>();
                sc2.Show(faction);

                // Axe variant: stop between -0.6 and -0.45, a shorter 0.3 s windup and a longer
                // 0.4 s hit reaction than case 11.
                ran = UnityEngine.Random.Range(-0.6f, -0.45f);
                ranY = 0;
                axer.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                axer.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axer.transform.MoveToLocal(new Vector3(ran, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                axer.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);

                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                axer.transform.localScale = new Vector3(1, 1, 1);
                axer.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axer.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axer, 0.7f));
                break;
            case 13:
                string spearpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearer = (GameObject)Instantiate(Resources.Load(spearpath));
                spearer.transform.SetParent(hitPoint, false);
                spearer.transform.localScale = new Vector3(-1, 1, 1);

                //改色
                SwapColor sc3 = spearer.GetComponent<SwapColor>();
                sc3.Show(faction);

                // Spear variant: stop between -0.7 and -0.5, with case 11's 0.4 s windup and 0.3 s
                // reaction but the ordinary blade sound.
                ran = UnityEngine.Random.Range(-0.7f, -0.5f);
                ranY = 0;
                spearer.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                spearer.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearer.transform.MoveToLocal(new Vector3(ran, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                spearer.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);

                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                spearer.transform.localScale = new Vector3(1, 1, 1);
                spearer.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearer.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearer, 0.7f));
                break;
            case 14:
                string daggerpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject dagger = (GameObject)Instantiate(Resources.Load(daggerpath));
                dagger.transform.SetParent(hitPoint, false);
                dagger.transform.localScale = new Vector3(-1, 1, 1);

                //改色
                SwapColor sc4 = dagger.GetComponent<SwapColor>();
                sc4.Show(faction);

                // Dagger variant: stop between -0.65 and -0.5, timed like case 12.
                ran = UnityEngine.Random.Range(-0.65f, -0.5f);
                ranY = 0;
                dagger.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                dagger.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                dagger.transform.MoveToLocal(new Vector3(ran, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                dagger.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);

                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                dagger.transform.localScale = new Vector3(1, 1, 1);
                dagger.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                dagger.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(dagger, 0.7f));
                break;
            case 15:
                string halberdpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberder = (GameObject)Instantiate(Resources.Load(halberdpath));
                halberder.transform.SetParent(hitPoint, false);
                halberder.transform.localScale = new Vector3(-1, 1, 1);

                //改色
                SwapColor sc5 = halberder.GetComponent<SwapColor>();
                sc5.Show(faction);

                // Halberd variant: it stops farther off than cases 11 to 16, between -1.3 and
                // -1.0.
                ran = UnityEngine.Random.Range(-1.3f, -1f);
                ranY = 0;
                halberder.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                halberder.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberder.transform.MoveToLocal(new Vector3(ran, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                halberder.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);

                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                halberder.transform.localScale = new Vector3(1, 1, 1);
                halberder.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberder.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberder, 0.7f));
                break;
            case 16:
                string swordpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject sworder = (GameObject)Instantiate(Resources.Load(swordpath));
                sworder.transform.SetParent(hitPoint, false);
                sworder.transform.localScale = new Vector3(-1, 1, 1);

                //改色
                SwapColor sc6 = sworder.GetComponent<SwapColor>();
                sc6.Show(faction);

                // Sword variant: stop between -0.8 and -0.6, timed like case 12.
                ran = UnityEngine.Random.Range(-0.8f, -0.6f);
                ranY = 0;
                sworder.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                sworder.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                sworder.transform.MoveToLocal(new Vector3(ran, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                sworder.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);

                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                sworder.transform.localScale = new Vector3(1, 1, 1);
                sworder.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                sworder.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(sworder, 0.7f));
                break;
            case 17:
                string titanpath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titaner = (GameObject)Instantiate(Resources.Load(titanpath));
                titaner.transform.SetParent(hitPoint, false);
                // Case 17 is a larger attacker, with 1.5 scale, a lower ranY of -0.2, and 0.8 s
                // for both the approach and the retreat.
                titaner.transform.localScale = new Vector3(-1.5f, 1.5f, 1);

                //改色
                SwapColor sc7 = titaner.GetComponent<SwapColor>();
                sc7.Show(faction);

                ran = UnityEngine.Random.Range(-1.5f, -1.3f);
                ranY = -0.2f;
                titaner.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                titaner.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titaner.transform.MoveToLocal(new Vector3(ran, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titaner.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);

                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                // Restores positive x at the same 1.5 size for the retreat.
                titaner.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                titaner.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titaner.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titaner, 0.8f));
                break;
            // Unknown weapon ids play nothing, but a dead hit still runs the death block.
            default:
                break;
        }

        // Runs after whichever case played, so the explosion follows the weapon animation; the hit
        // soldier is then hidden, but soldierCount is unchanged.
        if (dead)
        {   //部队死亡

            //武器器械播放死亡动画并销毁

            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // Overrides whatever state the case left the animator in, including move from the beam
            // and projectile cases.
            commonAnims[hitSoldier].Play("dead");

            // Yielding on ActiveFalse keeps EnemyHit running for another 1.5 s, so a caller that
            // waits on EnemyHit resumes with the soldier already hidden.
            yield return StartCoroutine(ActiveFalse(hitSoldier));

        }
    }

    /// <summary>
    /// The 1.5 s delay lets the dead state and the explosion show before the soldier is hidden; num
    /// must be a valid soldiers index.
    /// </summary>
    private IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        // Deactivating, not destroying, keeps the slot, and every loop skips it by activeSelf.
        soldiers[num].SetActive(false);
    }

    #region 私有函数
    /// <summary>
    /// 设置单位的部队属性
    /// </summary>
    /// <param name="t">单位对应的部队数据</param>
    public void SetTroop(Troop t)
    {
        // Stored for SoldierNum; the faction used for recolouring below is read from it.
        troop = t;

        // All three are enabled first.
        soldiers[0].SetActive(true);
        // Re-enabling here also revives any soldier hidden by an earlier death, so each SetTroop
        // rebuilds the squad from the troop's power alone.
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);

        // The power ratio picks the count: above 66.7% shows 3, above 33.4% shows 2, otherwise 1.
        // With MaxPower 100 and currentPower 50, 50 > 66.7 fails and 50 > 33.4 holds, so 2
        // soldiers show and slot 2 is hidden. A currentPower of 0 still shows one soldier.
        if (t.currentPower > t.MaxPower * 0.667)
        {
            //可显示3个兵数
            soldierCount = 3;
        }
        else if (t.currentPower > t.MaxPower * 0.334)
        {
            //可显示2个兵数
            soldierCount = 2;
            // The hidden slots lie at or beyond soldierCount, so the per-soldier loops never reach
            // them anyway.
            soldiers[2].SetActive(false);
        }
        else
        {
            //可显示1个兵数
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }

        // All three are recoloured, including hidden ones.
        for (int i = 0; i < 3; i++)
        {
            // Every body must carry a SwapColor component, since GetComponent is called on each of
            // the three.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }

    }

    /// <summary>
    /// Recomputes the count from the stored troop with SetTroop's thresholds on every call; it does
    /// not reflect soldiers hidden by ActiveFalse, and it needs SetTroop to have set troop first.
    /// </summary>
    public int SoldierNum()
    {
        if (troop.currentPower > troop.MaxPower * 0.667)
        {
            //可显示3个兵数
            return 3;
        }
        else if (troop.currentPower > troop.MaxPower * 0.334)
        {
            //可显示2个兵数
            return 2;
        }
        else
        {
            //可显示1个兵数
            return 1;
        }

    }


    /// <summary>
    /// 受击者受击动画
    /// </summary>
    /// <param name="hitPoint">受击位置</param>
    /// <returns></returns>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        // Small spark shared by most weapon cases; each call spawns a new instance on the given
        // hit point.
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        // A random offset within ±0.1 on both axes varies where repeated sparks appear on one hit
        // point.
        float ran = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(ran, ranY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Yielding on SelfDestroy keeps this coroutine alive for that call; callers start it
        // without waiting, so the delay does not hold up EnemyHit.
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.8f));
    }
    /// <summary>
    /// 受击者受击动画
    /// </summary>
    /// <param name="hitPoint">受击位置</param>
    /// <returns></returns>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        // Larger explosion used by cases 19 and 20; it uses the same blustS prefab and sound as
        // the death block.
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(1.5f, 1.5f, 1);

        float ran = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(ran, ranY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        // Given 0.7 s here instead of HitEffect's 0.8 s.
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    #endregion


}
