/*
 * Drives the battle-screen animation of one squad of up to three soldiers: it sizes the squad from
 * a troop's power, walks it in, charges it out, and plays the hit and death sequences when an
 * enemy weapon strikes it. SetTroop must run first, because it stores the troop and sets
 * soldierCount, which bounds every loop over the per-slot arrays. Move, Stand and Attack are
 * coroutines that shift each active soldier between three fixed local positions for its slot. The
 * isLeave flag set by Attack tells the next Stand to bring the squad back with a charge. EnemyHit
 * picks one active soldier and stages a weapon-specific effect on its hit point; when the hit is
 * fatal, it plays the death and then hides that soldier, so later loops skip it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit. The arrays soldiers, weaponPoints, hitPoints, commonAnims and bodys share
/// the slot numbers 0 to 2. For slot i, beginPoints, standPoints and leavePoints give the entry,
/// resting and exit positions in local coordinates. Within each slot the three points share y and z
/// and differ only in x, so every move is a horizontal slide from positive x toward negative x.
/// </summary>
public class FightUnit77 : MonoBehaviour, IFightUnit
{
    //士兵移动过程中的开始点
    Vector3[] beginPoints = new Vector3[] { new Vector3(6f, -0.03f, 0f), new Vector3(6.8f, -0.46f, -0.2f), new Vector3(4.4f, 0.43f, 0.2f) };
    //士兵真正到达的点
    Vector3[] standPoints = new Vector3[] { new Vector3(0, -0.03f, 0), new Vector3(-0.7f, -0.46f, -0.2f), new Vector3(-0.6f, 0.43f, 0.2f) };
    //士兵出击时奔跑的点
    Vector3[] leavePoints = new Vector3[] { new Vector3(-12f, -0.03f, 0), new Vector3(-15.7f, -0.46f, -0.2f), new Vector3(-10.6f, 0.43f, 0.2f) };
    //士兵gameobject的三个数组
    public GameObject[] soldiers;
    //武器大炮位置
    public Transform[] weaponPoints;
    //受击位置
    public Transform[] hitPoints;
    //进攻时的动画
    public Animator[] commonAnims;
    //士兵
    Troop troop;
    //士兵个数
    int soldierCount = 0;
    //r人是否离开，在站立的时候判断
    bool isLeave = false;
    /// <summary>
    /// Sized to three so that SetTroop can recolour every slot, including the ones it hides.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];

    /// <summary>
    /// 步兵移动
    /// </summary>
    /// <returns></returns>
    public IEnumerator Move()
    {
        
        // soldierCount comes from SetTroop, which deactivates the slots beyond it. Slots below it
        // that died in EnemyHit are also inactive, and the activeSelf check skips both kinds.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                // The position is reset before the tween starts, so the soldier always walks in
                // from its beginPoints entry, whatever its previous position was.
                commonAnims[i].Play("move");
                //先将士兵调到开始位置，这样是为了让士兵在进入战斗界面的时候时走过来的
                soldiers[i].transform.localPosition = beginPoints[i];
                //士兵慢慢的过来
                soldiers[i].transform.MoveToLocal(standPoints[i], 1f);
            }
        }
        // Clearing isLeave here means a Stand called right after Move skips the return charge.
        isLeave = false;
        // The one-second wait equals the MoveToLocal duration above, so a caller that yields on
        // Move resumes once the walk-in time has passed.
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Returns the squad to standPoints playing "move". After an Attack has set isLeave, it first
    /// replays the entry as a half-second charge from beginPoints; otherwise it only snaps
    /// positions.
    /// </summary>
    public IEnumerator Stand()
    {
        //如果上次已经攻击过了，那么现在要士兵再回来，种族回来是播放的时间的进攻动画
        if (isLeave)
        {
            for (int i = 0; i < soldierCount; i++)
            {
                if (soldiers[i].activeSelf)
                {
                    commonAnims[i].Play("assault");
                    //为了更好的演示效果，先将士兵调到进攻点之前，然后冲锋到站立点
                    soldiers[i].transform.localPosition = beginPoints[i];
                    //士兵快速冲锋
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f);
                }
            }
            // The wait equals the 0.5-second MoveToLocal duration of the charge, and isLeave is
            // cleared only after it.
            yield return new WaitForSeconds(0.5f);
            isLeave = false;
        }
        // This pass runs in both branches. After a charge it snaps each active soldier exactly
        // onto its stand point, wherever the tween left it.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        // Yielding 0 waits one frame before the coroutine ends.
        yield return 0;
    }
    /// <summary>
    /// 步兵进攻,武器的顺序
    /// </summary>
    /// <returns></returns>
    public IEnumerator Attack(int weaponOrder)
    {
        //先只播放进攻的动画，士兵并不移动
        for (int i = 0; i < soldierCount; i++)
        {
            // Each active soldier plays "assault" and runs to its leavePoints x. That point lies
            // 10 to 15 units past its stand point on the negative x side; for slot 1, for example,
            // the run goes from -0.7 to -15.7.
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                //让士兵移动到
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1f);
                // The sound call sits inside the loop, so it plays once per active soldier, up to
                // three times together.
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        //进攻完成之后人就被标记为离开了
        isLeave = true;
        // isLeave stays true until Move or the next Stand clears it. The wait matches the 1-second
        // run.
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// 受到敌人攻击,判断自己死了没有的一个参数
    /// </summary>
    /// <param name="enemyWeapon">敌人的进攻类型</param>
    /// <param name="dead">自己是否能承受一次进攻，m不能则死</param>
    /// <returns></returns>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        //自己本身受攻击的时候应该先调到原始的站立位置
        List<int> alive = new List<int>();
        // Every active soldier is snapped back to its stand point, which also undoes any Attack
        // run-out. Its slot number is added to alive so it can be chosen as the target.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                alive.Add(i);
            }
        }
        // enemyFaction is used only to tint the melee attacker through SwapColor.Show, and any
        // faction above 16 is passed as 0.
        int enemyFaction = enemy.Faction;
        if (enemyFaction > 16)
        {
            enemyFaction = 0;
        }
        //随机一个点受到攻击
        int hitSoldier = alive[UnityEngine.Random.Range(0, alive.Count)];
        //受击点
        Transform hitPoint = hitPoints[hitSoldier];
        // The target is uniform over alive because the integer Random.Range excludes its upper
        // bound. With alive = {0, 2}, Range(0, 2) gives index 0 or 1, so slot 0 or slot 2. The
        // switch then stages a weapon-specific sequence on that soldier's hit point; an id with no
        // case goes straight to the death check.
        switch (enemyWeapon.id)
        {
            //弓兵 
            case 1:
                // Cases 1 and 10 spawn an impact effect directly on hitPoint at unit scale. The
                // small explosion runs alongside it because HitEffect is started but not awaited.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1f, 1f, 1f);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                //播放爆炸的uint
                StartCoroutine(HitEffect(hitPoint));
                //等待一会的如爆炸
                yield return new WaitForSeconds(0.1f);
                //这个武器用过之后就回收掉
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
                //受击的动画
                commonAnims[hitSoldier].Play("hit");
                // Each case holds "hit" for a fixed time and then returns to "move". In cases 1 to
                // 10 that return happens even when dead is true, and the "dead" animation after
                // the switch replaces it.
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //炮兵 
            case 6:
                // Shell cases 6 to 9 parent the shell to hitPoint and mirror it with x scale -1.
                // The shell starts at local x -10 and flies for 0.5 seconds to a random x just
                // short of the hit point.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-1f, 1f, 1f);
                // ranX and ranY are declared in this section, but a C# switch block is one scope,
                // so later cases assign these same variables instead of declaring new ones. The
                // same ranY is used for the start and the end, so the flight is level.
                float ranX = Random.Range(-1.2f, -1.0f);
                float ranY = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10f, ranY, 0);
                cannon.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f);
                //等待炸弹飞过去
                yield return new WaitForSeconds(0.5f);
                //播放爆炸的uint
                StartCoroutine(HitEffect(hitPoint));
                // When the wait ends the shell is destroyed at once, and the explosion started
                // just before carries the visual.
                Destroy(cannon);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //导弹兵
            case 7:
                // Case 7 differs from case 6 only in its prefab, its own "fly" animation, and a
                // closer landing range of -0.6 to -0.4.
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1f, 1f, 1f);
                ranX = Random.Range(-0.6f, -0.4f);
                ranY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, ranY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f);
                //等待炸弹飞过去
                yield return new WaitForSeconds(0.5f);
                //播放爆炸的uint
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //要塞炮兵
            case 8:
                // Cases 8 and 9 repeat case 6 step for step, with the fortShell and railgunShell
                // prefabs.
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1f, 1f, 1f);
                ranX = Random.Range(-1.2f, -1.0f);
                ranY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, ranY, 0);
                fort.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f);
                //等待炸弹飞过去
                yield return new WaitForSeconds(0.5f);
                //播放爆炸的uint
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //轨道炮兵
            case 9:
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1f, 1f, 1f);
                ranX = Random.Range(-1.2f, -1.0f);
                ranY = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, ranY, 0);
                rail.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f);
                //等待炸弹飞过去
                yield return new WaitForSeconds(0.5f);
                //播放爆炸的uint
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //震爆
            case 10:
                // Case 10 follows the same steps and timings as case 1, using the wave prefab and
                // sound.
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1f, 1f, 1f);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //光刃兵
            case 11:
                // Melee cases 11 to 17 load the attacker prefab named by the enemy's unit.Mold and
                // tint it with enemyFaction. They animate its first child: it charges in from
                // local x -7 with "assault", strikes with "attack", then turns and runs back to
                // -7.
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                // This requires a SwapColor on the loaded prefab's root and an Animator on its
                // first child.
                bladeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // The stopping point varies by weapon. Here it is a random x between -0.5 and
                // -0.3, with ranY fixed at 0.
                ranX = Random.Range(-0.5f, -0.3f);
                ranY = 0f;
                bladeSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                
                bladeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f);
                // The wait equals the 0.7-second approach, so the strike starts on arrival.
                yield return new WaitForSeconds(0.7f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                //如果没有死
                //如果死了就在攻击之前就要让他死掉
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                // When dead is true the soldier stays in "hit" here, and the block after the
                // switch plays "dead" while the attacker is already leaving.
                yield return new WaitForSeconds(0.1f);
                // Setting x scale back to 1 flips the attacker to face away. It then retreats over
                // the same 0.7 seconds it took to arrive, and SelfDestroy is given that same 0.7
                // delay.
                bladeSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.7f);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            //斧刃兵
            case 12:
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Case 12 matches case 11 except for a stop range of -0.6 to -0.45, the "blade"
                // sound, and a 0.3-second strike wait with a 0.4-second hit hold; the total is
                // still 0.7.
                ranX = Random.Range(-0.6f, -0.45f);
                ranY = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
               
                axeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f);
                yield return new WaitForSeconds(0.7f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                //如果没有死
                //如果死了就在攻击之前就要让他死掉了
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.7f);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            //光矛兵
            case 13:
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Case 13 stops between -0.7 and -0.5 and uses case 11's 0.4 and 0.3 timings with
                // the "blade" sound.
                ranX = Random.Range(-0.7f, -0.5f);
                ranY = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f);
                yield return new WaitForSeconds(0.7f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                //如果没有死
                //如果死了就在攻击之前就要让他死掉了
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.7f);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));

                break;
            //光锋兵
            case 14:
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Case 14 stops between -0.65 and -0.5, with the same timings as case 13.
                ranX = Random.Range(-0.65f, -0.5f);
                ranY = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f);
                yield return new WaitForSeconds(0.7f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                //如果没有死
                //如果死了就在攻击之前就要让他死掉了
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.7f);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));

                break;
            //光戟兵
            case 15:
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Case 15 stops farther out, between -1.3 and -1.0, and uses case 12's 0.3 and 0.4
                // timings.
                ranX = Random.Range(-1.3f, -1.0f);
                ranY = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f);
                yield return new WaitForSeconds(0.7f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
               
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                //如果没有死
                //如果死了就在攻击之前就要让他死掉了
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.7f);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            //光剑兵
            case 16:
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Case 16 stops between -0.8 and -0.6, with the same timings as case 15.
                ranX = Random.Range(-0.8f, -0.6f);
                ranY = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.7f);
                yield return new WaitForSeconds(0.7f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                //如果没有死
                //如果死了就在攻击之前就要让他死掉了
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.7f);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            //巨神兵
            case 17:
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                titanSoldier.transform.SetParent(hitPoint, false);
                // Case 17 scales the attacker by 1.5, lowers it to y -0.2, and stops it between
                // -1.5 and -1.3. Its approach, retreat and destroy delay are stretched to 0.8
                // seconds.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                ranX = Random.Range(-1.5f, -1.3f);
                ranY = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7f, ranY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                //如果没有死
                //如果死了就在攻击之前就要让他死掉了
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // The flip keeps the 1.5 magnitude, so the attacker leaves at the size it arrived.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, ranY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            //冲撞船
            case 19:
                // Ship cases 19 and 20 load a full fight-unit prefab instead of an effect. They
                // pass the enemy troop to its IFightUnit.SetTroop and show it at double size,
                // mirrored.
                GameObject ramShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                ranX = Random.Range(-1.6f, -1.4f);
                ranY = 0.25f;
                // The ship enters from local x -20, farther out than the melee units. Every
                // Animator under its lastFire node plays "lastFireBig" during the 0.8-second
                // approach.
                ramShip.transform.localPosition = new Vector3(-20f, ranY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator an in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    an.Play("lastFireBig");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f);
                // After this wait, the ram effect is parented under the first child of the ship's
                // weapon1 node, so that path must exist in the prefab.
                yield return new WaitForSeconds(0.8f);
                ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"))).transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ships use HitEffectBig, the blustS blast, instead of the small hit effect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                //如果没有死
                //如果死了就在攻击之前就要让他死掉了
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs out to -12 without flipping, so it stays mirrored, over 0.6
                // seconds; SelfDestroy gets the same 0.6.
                ramShip.transform.MoveToLocal(new Vector3(-12f, ranY, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            //钻探船
            case 20:
                GameObject drillShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // Case 20 matches case 19 except for the drill prefab and effect, a stop range of
                // -2.2 to -1.8, and a 0.2-second wait before the blast.
                ranX = Random.Range(-2.2f, -1.8f);
                ranY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20f, ranY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator an in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    an.Play("lastFireBig");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                ((GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"))).transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                //如果没有死
                //如果死了就在攻击之前就要让他死掉了
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12f, ranY, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        //如果死了
        if (dead)
        {
            // A fatal hit always ends with the blustS blast and the "dead" animation on the chosen
            // soldier, for every weapon id, including ids without a case.
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // Yielding on ActiveFalse means EnemyHit finishes only after the 1.5-second delay and
            // the deactivation, so a caller that waits on EnemyHit sees the soldier already gone.
            commonAnims[hitSoldier].Play("dead");
            //一段时间之后将这个设置为false
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }
    /// <summary>
    /// 将此人设置位false，这样他就会从战场上消失
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    IEnumerator ActiveFalse(int num)
    {
        // The delay lets the blast and the death animation play before the object is deactivated.
        // Deactivation removes the slot from every later activeSelf check; soldierCount itself is
        // not lowered.
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }
    /// <summary>
    /// 设置自己的军队
    /// </summary>
    public void SetTroop(Troop t)
    {
        // Every slot is reactivated here, so a squad that lost soldiers in EnemyHit is rebuilt
        // purely from the troop's current power.
        troop = t;
        // All three slots are switched on first. Only then are the extra ones switched off.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        //如果兵力在2/3以上
        if (t.currentPower > t.MaxPower * 0.667)
        {
            // Worked example with MaxPower 300: the thresholds are 200.1 and 100.2. A currentPower
            // of 250 gives 3 soldiers, 150 gives 2, and 100 gives 1. The comparisons are strict,
            // so a value of exactly 200.1 falls to 2.
            soldierCount = 3;
        }
        //如果在1/3以上
        else if (t.currentPower > t.MaxPower * 0.334)
        {
            soldierCount = 2;
            // Soldiers are dropped from the highest slot down, so right after this call the active
            // slots are exactly 0 to soldierCount - 1.
            soldiers[2].SetActive(false);
        }
        else
        {
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }

        // All three bodies are recoloured, including hidden slots.
        for (int i = 0; i < 3; ++i)
        {
            // Each of the three bodys entries must carry a SwapColor component.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }
    /// <summary>
    /// Recomputes the count from the stored troop's current power, using the same thresholds as
    /// SetTroop, so SetTroop must have run first. The result reflects currentPower at call time,
    /// not the soldierCount set earlier or any soldiers hidden by EnemyHit.
    /// </summary>
    public int SoldierNum()
    {
        //如果兵力在2/3以上
        if (troop.currentPower > troop.MaxPower * 0.667)
        {
            return 3;
        }
        //如果在1/3以上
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
    /// Spawns a small explosion at a random offset of up to 0.1 in x and y around hitPoint. It then
    /// runs until SelfDestroy's 0.7 seconds complete; EnemyHit starts it without waiting, so it
    /// overlaps the hit animation.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject explo = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        explo.transform.SetParent(hitPoint, false);
        explo.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        explo.transform.localPosition = new Vector3(ranX, ranY, 0);
        explo.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(explo, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect but with the blustS prefab, its "blust" state and the big blast sound.
    /// Only the ship cases call it; the death blast in EnemyHit loads the same prefab directly.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject explo = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        explo.transform.SetParent(hitPoint, false);
        explo.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        explo.transform.localPosition = new Vector3(ranX, ranY, 0);
        explo.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(explo, 0.7f));
    }
}
