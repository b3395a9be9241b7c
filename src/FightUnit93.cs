//漩涡
using System.Collections;
using UnityEngine;

/// <summary>
/// Drives the on-screen animation of one unit in battle. Move, Stand and Attack play this unit's
/// own actions. EnemyHit plays what an enemy weapon does to this unit, picking the visuals by the
/// weapon's id. All of them are coroutines, so each returns only after its waits are done.
/// </summary>
public class FightUnit93 : MonoBehaviour, IFightUnit
{   //预制体参数，两个武器攻击点,两个偏移点
    /// <summary>
    /// Spawn parents for weapon 0: Attack puts one waveLaunch effect under each transform here, all
    /// in the same frame.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Spawn parents for weapon 1: Attack puts one missleLaunch effect under each transform here,
    /// 0.1 s apart in array order.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Points where incoming hits land. EnemyHit, DeadEffect and DeadBlust pick an index with
    /// Random.Range(0, Length), which for ints never reaches Length, so any element can be picked.
    /// The array must not be empty: Range(0, 0) returns 0, and indexing an empty array throws.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// Replaces the hit point when EnemyHit gets shield = true. It must then be non-empty, for the
    /// same reason as hitPoints.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Wreck-part animators. Awake switches them off, and only the dead branch of EnemyHit switches
    /// them back on, so they stay still until this unit dies.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Main body animator. EnemyHit moves it between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set only by SetTroop, and read only there, to get the faction for the recolour.
    /// </summary>
    Troop troop;
    /// <summary>
    /// The SwapColor component on this renderer's object is what SetTroop recolours with the
    /// troop's faction.
    /// </summary>
    public SpriteRenderer body;//改色部分
    /// <summary>
    /// Local start position for Move, 5 units along +x from standPoint.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Local resting position: Move ends here and Stand snaps here.
    /// </summary>
    Vector3 standPoint = new Vector3(0f, 0, 0);
    /// <summary>
    /// Runs when the object is created, before any coroutine here can be started.
    /// </summary>
    void Awake()
    {
        //休眠残骸
        for (int i = 0; i < breakPart.Length; i++)
        {
            // Turning the Animator component off leaves each wreck part in its unanimated pose
            // until the dead branch re-enables it.
            breakPart[i].enabled = false;
        }
        // Makes sure the body animator is running, whatever the prefab stored, before it is told
        // to play "normal".
        commonAnim.enabled = true;
        // Starts from "normal" so the later hit/normal switching in EnemyHit has a known starting
        // state.
        commonAnim.Play("normal");
    }

    //移动到战斗位置
    public IEnumerator Move()
    {
        // Snaps to beginPoint first, so the entry always covers the same path, (5,0,0) to (0,0,0),
        // wherever the unit was before.
        transform.localPosition = beginPoint;
        // MoveToLocal receives the target, a 1 s duration and linear easing. The wait below uses
        // the same 1 s, so the caller resumes when the slide ends.
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        // Keep this equal to the duration above. A shorter wait would let the caller carry on
        // while the unit is still sliding in.
        yield return new WaitForSeconds(1);
    }
    //战斗，站立状态
    public IEnumerator Stand()
    {
        // Places the unit at its resting point with no animation.
        transform.localPosition = standPoint;
        // Yielding 0 holds the coroutine for one frame and then ends it.
        yield return 0;
    }
    //攻击,远程/近战
    public IEnumerator Attack(int weaponOrder)
    {
        //武器一攻击
        if (weaponOrder == 0)
        {
            //生成漩涡波
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // Resources.Load returns null when the path does not exist. Instantiate then
                // throws, so the prefab must be present under a Resources folder.
                GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveLaunch")) as GameObject;
                // Passing false keeps the prefab's local values, so the effect sits on the weapon
                // point itself and moves with it.
                wave.transform.SetParent(weapon1Points[i], false);
                // Half size on x and y, with z left at 1.
                wave.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                // Assumes the prefab has an Animator at its root with a "launch" state.
                wave.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                // Each effect gets its own SelfDestroy coroutine with a 1 s delay, so the loop
                // never waits on it.
                StartCoroutine(FightController.SelfDestroy(wave, 1));
            }
            //等攻击结束
            yield return new WaitForSeconds(1);
        }
        //武器二攻击
        else if (weaponOrder == 1)
        {
            //生成
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                // Same spawn rules as weapon 0, with the missile launch prefab.
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch")) as GameObject;
                missle.transform.SetParent(weapon2Points[i], false);
                missle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                missle.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                //销毁
                StartCoroutine(FightController.SelfDestroy(missle, 1));
                // This stagger is inside the loop. With 3 points the launches come at 0 s, 0.1 s
                // and 0.2 s, and the final 1 s wait makes the whole attack 1.3 s. A weaponOrder
                // other than 0 or 1 matches no branch, and the coroutine ends at once without
                // spawning anything.
                yield return new WaitForSeconds(0.1f);
            }
            //等攻击结束
            yield return new WaitForSeconds(1);
        }
    }

    //敌人击中,参数为敌人,输出敌人死亡动画
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        #region 初始化部分
        // The faction is read once here and only used later, to recolour the spawned melee
        // soldiers.
        int faction = enemy.Faction;
        //越界
        if (faction > 16)
        {
            // Any faction above 16 falls back to 0 before it reaches SwapColor.Show; 16 itself is
            // kept. Values below 0 are not changed here.
            faction = 0;
        }
        //找自己受击点
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        //找被击中的部分
        if (shield)
        {
            // With a shield the impact moves to a random field point. Only the projectile cases 6
            // to 9 also spawn the field effect; every other case just hits at this point.
            hitPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
        }
        #endregion

        // Each case spawns its own visuals at hitPoint and waits until its sequence is done. An id
        // that matches no case shows no hit at all, but the dead branch below still runs.
        switch (enemyWeapon.id)//取得敌人的武器类型
        {
            #region 矛
            // Instant hit: the beam effect and a hit spark play together, then the body flashes
            // "hit" for 0.3 s. From the start this case takes 0.4 s.
            case 1://1类型的武器是矛
                //在受击点生成刺击效果
                GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1f, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                //开个协程特效生成表示受击
                StartCoroutine(HitEffect(hitPoint));
                // The short delay means SelfDestroy and the body's "hit" start 0.1 s after the
                // beam appears.
                yield return new WaitForSeconds(0.1f);
                //刺击效果到自毁时间
                StartCoroutine(FightController.SelfDestroy(spear, 1f));

                //开个协程攻击方播动画恢复
                commonAnim.Play("hit");
                // After 0.3 s the body goes back to "normal", even when dead is true. The dead
                // branch then switches it to "dead".
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            #endregion
            #region 能量炮
            // Projectile case: the shell flies in for 0.5 s, then the hit effect plays. It ends
            // after 0.5 s of field effect with a shield, or 0.3 s of body "hit" without one, so
            // 1.0 s or 0.8 s in total.
            case 6://6类型的武器是能量炮
                //在受击点生成能量炮效果
                GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the shell so it faces the other way from the
                // unscaled prefab.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //子弹飞着
                float randCannonX = Random.Range(-0.7f, -0.5f);
                // The shell keeps the same y for start and end, so it flies level. Its end x is
                // random between -0.7 and -0.5, just short of the hit point.
                float randCannonY = Random.Range(-0.1f, 0.1f);
                // Starts 10 units to the left of the hit point, in the hit point's local space.
                cannon.transform.localPosition = new Vector3(-10, randCannonY, 0);
                // The 0.5 s duration here matches the wait below, so the shell has arrived when
                // the hit effect starts.
                cannon.transform.MoveToLocal(new Vector3(randCannonX, randCannonY, 0), 0.5f, EasingEquations.Linear);
                // The shell is removed with Destroy right after the hit effect starts, with no
                // delay, so it vanishes at impact.
                yield return new WaitForSeconds(0.5f);
                //生成特效
                StartCoroutine(HitEffect(hitPoint));
                //几乎要删除

                Destroy(cannon);
                //如果被扰频器干扰
                if (shield)
                {
                    //受击点生成扰频器干扰效果
                    GameObject decoyer = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                    // The field effect is parented to the same point as the hit effect, which with
                    // a shield is a fieldPoints entry.
                    decoyer.transform.SetParent(hitPoint, false);
                    decoyer.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    decoyer.GetComponent<Animator>().Play("field");
                    // The field branch plays no body "hit" animation: the body stays in its
                    // current state, then the line after the if/else sets "normal".
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    //自毁
                    StartCoroutine(FightController.SelfDestroy(decoyer, 0.5f));
                    //等受击动画结束
                    yield return new WaitForSeconds(0.5f);
                }
                //没被干扰
                else
                {
                    //播被击动画
                    commonAnim.Play("hit");
                    // The unshielded path ends 0.2 s sooner than the shielded one, which waits 0.5
                    // s.
                    yield return new WaitForSeconds(0.3f);
                }
                // Both branches join here. The body is back to "normal" before any death
                // animation.
                commonAnim.Play("normal");
                break;
            #endregion
            #region 导弹炮
            // Same flight, shield and timing as case 6. The differences: the missile prefab also
            // plays a "fly" animation, and it stops closer to the hit point.
            case 7://7类型的武器是导弹炮
                   //生成导弹实体
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                //在受击点生成导弹炮效果
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //导弹飞着
                float randMissleX = Random.Range(-0.2f, 0f);
                // End x is random between -0.2 and 0, closer than the shells' -0.7 to -0.5. The y
                // stays level as in case 6.
                float randMissleY = Random.Range(-0.1f, 0.1f);
                // Same 10-unit start to the left as the other projectiles.
                missle.transform.localPosition = new Vector3(-10, randMissleY, 0);
                // Assumes the missile prefab has a root Animator with a "fly" state; the shell
                // prefabs get no Play call.
                missle.GetComponent<Animator>().Play("fly");
                // As in case 6, the move time and the wait below are both 0.5 s.
                missle.transform.MoveToLocal(new Vector3(randMissleX, randMissleY, 0), 0.5f, EasingEquations.Linear);
                // The sequence is the same as case 6 from here: hit effect, instant Destroy, then
                // the field or hit branch.
                yield return new WaitForSeconds(0.5f);
                //导弹飞行时间结束呼叫击中特效
                StartCoroutine(HitEffect(hitPoint));
                // The missile is removed in the same frame as the hit effect starts.
                Destroy(missle);
                //如果被扰频器干扰
                if (shield)
                {
                    //受击点生成扰频器干扰效果
                    GameObject decoyer = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                    decoyer.transform.SetParent(hitPoint, false);
                    decoyer.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    decoyer.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    //自毁
                    StartCoroutine(FightController.SelfDestroy(decoyer, 0.5f));
                    //等受击动画结束
                    yield return new WaitForSeconds(0.5f);
                }
                //没被干扰
                else
                {
                    //播被击动画
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Shared end of the case-7 branches, as in case 6.
                commonAnim.Play("normal");
                break;
            #endregion
            #region 要塞弹
            // Fortress shell: the same code path, numbers and shield handling as case 6, with a
            // different prefab.
            case 8://8类型的武器是要塞炮
                //生成要塞炮实体
                GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                //在受击点生成要塞炮效果
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //导弹飞着
                float randFortX = Random.Range(-0.7f, -0.5f);
                float randFortY = Random.Range(-0.1f, 0.1f);
                // Starts at x = -10 with the same random y as its end point, so the flight stays
                // level.
                fort.transform.localPosition = new Vector3(-10, randFortY, 0);
                fort.transform.MoveToLocal(new Vector3(randFortX, randFortY, 0), 0.5f, EasingEquations.Linear);
                // Kept equal to the 0.5 s move, as in the other projectile cases.
                yield return new WaitForSeconds(0.5f);
                //导弹飞行时间结束呼叫击中特效
                StartCoroutine(HitEffect(hitPoint));
                //几乎要删除

                Destroy(fort);
                //如果被扰频器干扰
                if (shield)
                {
                    //受击点生成扰频器干扰效果
                    GameObject decoyer = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                    decoyer.transform.SetParent(hitPoint, false);
                    decoyer.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    decoyer.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    //自毁
                    StartCoroutine(FightController.SelfDestroy(decoyer, 0.5f));
                    //等受击动画结束
                    yield return new WaitForSeconds(0.5f);
                }
                //没被干扰
                else
                {
                    //播被击动画
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            #endregion
            #region 电磁轨道炮
            // Railgun shell: again the case-6 sequence, with its own prefab and the same timings.
            case 9://9类型的武器是电磁轨道炮
                //生成电磁轨道炮实体
                GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                // Every projectile case plays the same "bombFly" sound when the shell spawns.
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                //在受击点生成电磁轨道炮效果
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //导弹飞着
                float randRailX = Random.Range(-0.7f, -0.5f);
                float randRailY = Random.Range(-0.1f, 0.1f);
                // The end x range of -0.7 to -0.5 is the same as cases 6 and 8.
                rail.transform.localPosition = new Vector3(-10, randRailY, 0);
                rail.transform.MoveToLocal(new Vector3(randRailX, randRailY, 0), 0.5f, EasingEquations.Linear);
                // Waits out the flight before the impact effect and the instant Destroy.
                yield return new WaitForSeconds(0.5f);
                //导弹飞行时间结束呼叫击中特效
                StartCoroutine(HitEffect(hitPoint));
                //几乎要删除

                Destroy(rail);
                //如果被扰频器干扰
                if (shield)
                {
                    //受击点生成扰频器干扰效果
                    GameObject decoyer = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                    decoyer.transform.SetParent(hitPoint, false);
                    decoyer.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    decoyer.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    //自毁
                    StartCoroutine(FightController.SelfDestroy(decoyer, 0.5f));
                    //等受击动画结束
                    yield return new WaitForSeconds(0.5f);
                }
                //没被干扰
                else
                {
                    //播被击动画
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            #endregion
            #region 漩涡波
            // Same timing as case 1 (0.1 s, then 0.3 s of "hit"), using the wave hit prefab and
            // sound.
            case 10://10类型的武器是漩涡波
                //在受击点生成漩涡波效果
                GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                wave.transform.SetParent(hitPoint, false);
                // Stretched to full width on x but half height, the same scale as the case-1 beam.
                wave.transform.localScale = new Vector3(1f, 0.5f, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                //开个协程特效生成表示受击
                StartCoroutine(HitEffect(hitPoint));
                // The wave's SelfDestroy (1 s) and the body's hit flash start after this 0.1 s
                // delay.
                yield return new WaitForSeconds(0.1f);
                //漩涡波效果到自毁时间
                StartCoroutine(FightController.SelfDestroy(wave, 1f));

                //开个协程攻击方播动画恢复
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            #endregion
            #region 战斗兵-大剑兵
            // Melee soldier: charge in for 0.8 s, attack for 0.4 s, body "hit" for 0.3 s, a 0.1 s
            // pause, then run back. The coroutine ends at 1.6 s while the soldier is still running
            // back, because the 0.8 s retreat is not awaited.
            case 11://11类型的武器是大剑
                // The prefab path adds the enemy unit's Mold, so Mold 3 gives
                // ".../CloseSoldiers/unit3". Cases 11 to 17 all build the path this way, whatever
                // their weapon id.
                string prebute1 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                //在受击点生成战斗兵实体
                GameObject bladeSoldier = Instantiate(Resources.Load(prebute1)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                //动作朝左
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //改色-----------------
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                //开始一定距离的“匀速冲锋运动”
                float randBladearriveX = Random.Range(-0.3f, -0.2f);
                // Fixed y: the soldier runs along the hit point's line. Only the end x is random.
                float randBladeY = 0f;
                // The z of -0.01 is kept for the whole charge and retreat, so the soldier keeps
                // the same depth throughout.
                bladeSoldier.transform.localPosition = new Vector3(-7, randBladeY, -0.01f);
                //冲锋动作
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                // The prefab's first child must carry the Animator with "assault" and "attack"
                // states. GetChild(0) throws if there is no child.
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The 0.8 s run matches the wait below, so "attack" starts on arrival.
                bladeSoldier.transform.MoveToLocal(new Vector3(randBladearriveX, randBladeY, -0.01f), 0.8f, EasingEquations.Linear);
                // The charge is 7 units, from x = -7 to a random end between -0.3 and -0.2.
                yield return new WaitForSeconds(0.8f);
                //攻击动作
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                // The big blade uses its own sound; cases 12 to 17 share the "blade" sound.
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // The swing lasts 0.4 s before the hit effect. Cases 12, 15 and 16 use 0.3 s here
                // and then 0.4 s of body "hit", so their total is also 1.6 s.
                yield return new WaitForSeconds(0.4f);
                //生成特效
                StartCoroutine(HitEffect(hitPoint));
                //攻击方播动画恢复
                commonAnim.Play("hit");
                // The body shows "hit" for 0.3 s in this case.
                yield return new WaitForSeconds(0.3f);
                // When dead, the body stays in "hit" so the dead branch can go straight to "dead"
                // without a "normal" frame in between.
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                // The 0.1 s pause before the soldier turns to leave.
                yield return new WaitForSeconds(0.1f);
                //往回跑
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Runs back to its start at x = -7 in 0.8 s. The break comes right after, so
                // EnemyHit does not wait for it.
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, randBladeY, -0.01f), 0.8f, EasingEquations.Linear);
                //返回后销毁
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                // The soldier is handed to SelfDestroy with the same 0.8 s as its return run.
                break;
            #endregion
            #region 战斗兵-斧头兵
            // Axe soldier: the case-11 sequence, with a 0.3 s swing, 0.4 s of "hit" and the
            // "blade" sound.
            case 12://12类型的武器是斧头
                string prebute2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                //在受击点生成斧头兵
                GameObject axeSoldier = Instantiate(Resources.Load(prebute2)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                //动作朝左
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //改色-----------------
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                //开始一定距离的“匀速冲锋运动”
                float randAxearriveX = Random.Range(-0.3f, -0.2f);
                float randAxeY = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7, randAxeY, -0.01f);
                //冲锋动作
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(randAxearriveX, randAxeY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                //攻击动作
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                // The swing is 0.1 s shorter than case 11's, and the "hit" wait below is 0.1 s
                // longer, so the total is the same.
                yield return new WaitForSeconds(0.3f);
                //生成特效
                StartCoroutine(HitEffect(hitPoint));
                //攻击方播动画恢复
                commonAnim.Play("hit");
                // The extra 0.1 s of "hit" makes up for the shorter swing above.
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                //往回跑
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, randAxeY, -0.01f), 0.8f, EasingEquations.Linear);
                //返回后销毁
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            #endregion
            #region 战斗兵-长矛兵
            // Spear soldier: the case-11 timings (0.4 s swing, 0.3 s hit) and a random stop
            // between -0.4 and -0.2.
            case 13://13类型的武器是长矛
                string prebute3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                //在受击点生成长矛兵
                GameObject spearSoldier = Instantiate(Resources.Load(prebute3)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                //动作朝左
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //改色-----------------
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                //开始一定距离的“匀速冲锋运动”
                float randSpearX = Random.Range(-0.4f, -0.2f);
                // The y stays 0, as in the other ordinary soldiers; only the titan differs.
                float randSpearY = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7, randSpearY, -0.01f);
                //冲锋动作
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(randSpearX, randSpearY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                //攻击动作
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                //生成特效
                StartCoroutine(HitEffect(hitPoint));
                //攻击方播动画恢复
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                //往回跑
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, randSpearY, -0.01f), 0.8f, EasingEquations.Linear);
                //返回后销毁
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            #endregion
            #region 战斗兵-匕首兵
            // Dagger soldier: the case-11 timings, stopping at a random x between -0.35 and -0.2.
            case 14://14类型的武器是匕首
                string prebute4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                //在受击点生成匕首兵
                GameObject daggerSoldier = Instantiate(Resources.Load(prebute4)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                //动作朝左
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //改色-----------------
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                //开始一定距离的“匀速冲锋运动”
                float randDaggerX = Random.Range(-0.35f, -0.2f);
                float randDaggerY = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7, randDaggerY, -0.01f);
                //冲锋动作
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(randDaggerX, randDaggerY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                //攻击动作
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                //生成特效
                StartCoroutine(HitEffect(hitPoint));
                //攻击方播动画恢复
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                //往回跑
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, randDaggerY, -0.01f), 0.8f, EasingEquations.Linear);
                //返回后销毁
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            #endregion
            #region 战斗兵-戟兵
            // Halberd soldier: stops farther out, at a random x between -0.75 and -0.6. Its timing
            // matches case 12.
            case 15://15类型的武器是戟
                string prebute5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                //在受击点生成戟兵
                GameObject halberdSoldier = Instantiate(Resources.Load(prebute5)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                //动作朝左
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //改色-----------------
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                //开始一定距离的“匀速冲锋运动”
                float randHalberdX = Random.Range(-0.75f, -0.6f);
                float randHalberdY = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7, randHalberdY, -0.01f);
                //冲锋动作
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(randHalberdX, randHalberdY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                //攻击动作
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                // Same 0.3 s swing and 0.4 s hit split as the axe case.
                yield return new WaitForSeconds(0.3f);
                //生成特效
                StartCoroutine(HitEffect(hitPoint));
                //攻击方播动画恢复
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                //往回跑
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, randHalberdY, -0.01f), 0.8f, EasingEquations.Linear);
                //返回后销毁
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            #endregion
            #region 战斗兵-单手剑兵
            // One-handed sword soldier: stops at a random x between -0.45 and -0.25, with the
            // case-12 timings.
            case 16://16类型的武器是单手剑
                string prebute6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                //在受击点生成单手剑兵
                GameObject swordSoldier = Instantiate(Resources.Load(prebute6)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                //动作朝左
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                //改色-----------------
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                //开始一定距离的“匀速冲锋运动”
                float randswordX = Random.Range(-0.45f, -0.25f);
                float randswordY = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7, randswordY, -0.01f);
                //冲锋动作
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(randswordX, randswordY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                //攻击动作
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                //生成特效
                StartCoroutine(HitEffect(hitPoint));
                //攻击方播动画恢复
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                //往回跑
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, randswordY, -0.01f), 0.8f, EasingEquations.Linear);
                //返回后销毁
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            #endregion
            #region 战斗兵-泰坦兵
            // Titan: scaled 0.75 instead of 0.5, runs 0.1 below the hit point, and has a 0.4 s
            // swing plus 0.4 s of "hit". That makes 1.7 s before the coroutine ends.
            case 17://17类型的武器是泰坦的拳
                string prebute7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                //在受击点生成泰坦兵
                GameObject titanSoldier = Instantiate(Resources.Load(prebute7)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                //动作朝左
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                //改色-----------------
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                //开始一定距离的“匀速冲锋运动”
                float randtitanX = Random.Range(-0.6f, -0.5f);
                // The fixed y offset is used both here and for the retreat, so the titan comes and
                // goes along the same line.
                float randtitanY = -0.1f;
                // Starts 7 units to the left, like the other soldiers, but 0.1 lower.
                titanSoldier.transform.localPosition = new Vector3(-7, randtitanY, -0.01f);
                //冲锋动作
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(randtitanX, randtitanY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                //攻击动作
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                //生成特效
                StartCoroutine(HitEffect(hitPoint));
                //攻击方播动画恢复
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                //往回跑
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                // The retreat flip keeps the 0.75 size, so the titan only turns around and does
                // not shrink.
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Same 0.8 s return as the soldiers, paired with the SelfDestroy delay below.
                titanSoldier.transform.MoveToLocal(new Vector3(-7, randtitanY, -0.01f), 0.8f, EasingEquations.Linear);
                //返回后销毁
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            #endregion
            #region 冲撞级战舰
            // Ramming ship: a whole fight-unit prefab charges in, the ram effect plays, then it
            // backs out 0.6 s toward x = -6. EnemyHit ends 1.3 s after the charge starts, without
            // waiting for the retreat.
            case 19://19类型的武器是冲撞级战舰
                // Loads a full fight unit by Mold, such as ".../Fight/fightUnit5" for Mold 5,
                // instead of the small soldier prefabs.
                string prebute8 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                //在受击点生成冲撞级战舰
                GameObject ramShip = Instantiate(Resources.Load(prebute8)) as GameObject;
                // The ship is parented to the hit point, so all its positions are measured from
                // the point being rammed.
                ramShip.transform.SetParent(hitPoint, false);
                //动作朝左
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1);
                //改色-----------------
                //传入兵
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                //开始一定距离的“匀速冲锋运动”
                float randRamAX = Random.Range(-1f, -0.8f);
                // Fixed y of 0.16 for the approach and the retreat. Only the stop x is random,
                // between -1 and -0.8.
                float randRamAY = 0.16f;
                // Starts 10 units to the left, farther out than the soldiers' 7.
                ramShip.transform.localPosition = new Vector3(-10, randRamAY, -0.01f);
                //发动机开动
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Needs child 0 of the ship to contain "lastFire". Transform.Find returns null if
                // it is missing, and the GetComponentsInChildren call then throws.
                foreach (Animator fire in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    // Every engine-flame animator under "lastFire" plays "lastFireBig" while the
                    // ship charges.
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The 0.8 s approach matches the wait below.
                ramShip.transform.MoveToLocal(new Vector3(randRamAX, randRamAY, -0.01f), 0.8f, EasingEquations.Linear);
                // The ram effect is added only after the ship has arrived.
                yield return new WaitForSeconds(0.8f);
                //攻击动作
                GameObject rambeak = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                // The ram effect goes on the first child of "weapon1", so it moves with the ship
                // when the ship backs away.
                rambeak.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                // A 0.1 s delay before the big impact, compared with 0.2 s for the drill ship.
                yield return new WaitForSeconds(0.1f);
                //生成特效
                StartCoroutine(HitEffectBig(hitPoint));
                //攻击方播动画恢复
                commonAnim.Play("hit");
                // The body shows "hit" for 0.3 s; as with the soldiers, "normal" is skipped when
                // dead.
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                //往回跑
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Backs out to x = -6, not to its -10 start, over 0.6 s with no flip of scale.
                ramShip.transform.MoveToLocal(new Vector3(-6f, randRamAY, -0.01f), 0.6f, EasingEquations.Linear);
                //返回后销毁
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            #endregion

            #region 钻击级战舰
            // Drilling ship: the case-19 sequence with a drill effect, a stop between -1.2 and -1,
            // and a 0.2 s drill before impact. EnemyHit ends at 1.4 s.
            case 20://20类型的武器是钻击级战舰
                string prebute9 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                //在受击点生成钻击级战舰
                GameObject drillShip = Instantiate(Resources.Load(prebute9)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                //动作朝左
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1);
                //改色-----------------
                //传入兵
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                //开始一定距离的“匀速冲锋运动”
                float randDrillAX = Random.Range(-1.2f, -1f);
                // Same fixed 0.16 y as the ramming ship.
                float randDrillAY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, randDrillAY, -0.01f);
                //发动机开动
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator fire in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(randDrillAX, randDrillAY, -0.01f), 0.8f, EasingEquations.Linear);
                // Arrival wait matching the 0.8 s move.
                yield return new WaitForSeconds(0.8f);
                //攻击动作
                GameObject drill = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                // Like the ram, the drill is parented under "weapon1"'s first child, so the ship
                // must have that child too.
                drill.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                // The drill runs 0.2 s before HitEffectBig, twice the ram's delay.
                yield return new WaitForSeconds(0.2f);
                //生成特效
                StartCoroutine(HitEffectBig(hitPoint));
                //攻击方播动画恢复
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                //往回跑
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Same 0.6 s back-out toward x = -6, paired with the SelfDestroy delay below.
                drillShip.transform.MoveToLocal(new Vector3(-6f, randDrillAY, -0.01f), 0.6f, EasingEquations.Linear);
                //返回后销毁
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                // Last case. Any other weapon id skips the switch with no visuals and no waiting.
                break;
                #endregion
        }

        //如果敌方已死亡
        if (dead == true)
        {
            //开个协程特效生成爆炸
            GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            // Death starts right after the weapon sequence, at the same hitPoint, which may be a
            // field point when shield was true.
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            // The blustL prefab must have its Animator on the first child, with a "blust" state.
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            //播放残骸
            commonAnim.Play("dead");
            // Wreck parts are switched on only here, so the "hurt" animations start together with
            // the body's "dead".
            for (int i = 0; i < breakPart.Length; i++)
            {
                // Re-enabling the Animator is needed before Play does anything, because Awake
                // turned these off.
                breakPart[i].enabled = true;
                // Every wreck part plays the same "hurt" state.
                breakPart[i].Play("hurt");
            }
            //生成后续特效
            StartCoroutine(DeadEffect());
            // DeadEffect and DeadBlust run in parallel, without being awaited. Their last effects
            // start at 1.25 s and 1.2 s, before ActiveFalse hides the unit at 1.5 s.
            StartCoroutine(DeadBlust());
            //1.5s后隐藏自己
            StartCoroutine(ActiveFalse());
        }


    }
    /// <summary>
    /// Hides the unit after the death effects have played.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        // 1.5 s is after the last timed death effect (1.25 s).
        yield return new WaitForSeconds(1.5f);
        // Deactivating the GameObject also stops every coroutine still running on this component.
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and recolours the body with its faction.
    /// </summary>
    public void SetTroop(Troop t)
    {
        // troop is read in the next line, which needs t to be non-null.
        troop = t;
        // The raw troop.Faction is passed here; the cap above 16 is applied only in EnemyHit.
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// This unit always counts as one soldier.
    /// </summary>
    public int SoldierNum()
    {
        // The value does not depend on the troop.
        return 1;
    }
    /// <summary>
    /// Small impact flash at a random spot near the given point.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        // Uses the smallBlust sound; HitEffectBig uses bigBlust.
        GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        // Each call lands at a random offset of up to 0.1 on x and y, so repeated hits on one
        // point do not overlap exactly.
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(x, y, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Yielding on SelfDestroy makes this coroutine end when SelfDestroy ends. Callers start it
        // and do not wait.
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Same steps as HitEffect, with the blustS prefab, its "blust" state and the big sound. Only
    /// cases 19 and 20 use it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        // The same blustS prefab is used for each of DeadBlust's three blasts.
        GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(x, y, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        // Ends together with the SelfDestroy it starts, after the 0.7 s delay.
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Spreads five small hit flashes over random hit points while the unit dies.
    /// </summary>
    IEnumerator DeadEffect()
    {
        // Five flashes at 0.25 s, 0.5 s, 0.75 s, 1.0 s and 1.25 s after the death branch starts.
        for (int i = 0; i < 5; i++)
        {
            // The wait comes before each flash, so the first one is 0.25 s after the big
            // explosion.
            yield return new WaitForSeconds(0.25f);
            // A new random point is picked each round, so one point can be hit more than once.
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            StartCoroutine(HitEffect(hitPoint));
        }
    }
    /// <summary>
    /// Three large blasts, interleaved with DeadEffect's flashes.
    /// </summary>
    IEnumerator DeadBlust()
    {
        // The blasts fall at 0.4 s, 0.8 s and 1.2 s.
        for (int i = 0; i < 3; i++)
        {
            // Waiting first keeps these from landing in the same frame as the blustL explosion.
            yield return new WaitForSeconds(0.4f);
            // A separate random pick from the flashes, so blasts and flashes can share a point.
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float x = Random.Range(-0.1f, 0.1f);
            float y = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(x, y, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // Each blast has its own SelfDestroy, so the loop never waits on them.
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
