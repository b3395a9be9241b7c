/*
 * Drives the on-screen life of one battle unit as Unity coroutines that a caller starts one at a
 * time and can wait on: entering, standing, firing and being hit. SetTroop has to run first,
 * because it stores the Troop that Move, Stand and Attack query for the DIVING effect, and it
 * tints the body by faction. Move, Stand and Attack each begin by switching between a diving look
 * and a normal look. Then they place the unit or fire from every weapon point. EnemyHit picks an
 * incoming effect by the attacking weapon's id and spawns it under a randomly chosen hit point. If
 * the unit is marked dead, it then plays a chain of explosions and hides the whole object 1.5
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FastEasingFunctions;

/// <summary>
/// Implements IFightUnit. The arrays and Animators below are assigned on the prefab, and Awake
/// reads breakPart and commonAnim, so both must be set before the object wakes. Effects are loaded
/// from Resources by path when needed, so every path used here must exist, or Instantiate receives
/// null and throws.
/// </summary>
public class FightUnit98 : MonoBehaviour, IFightUnit
{
	//结算时调用的一些方法
    public Transform[] weaponPoints;                     // 武器对应点 从左到右  与武器严格对位，用于炮弹发射

    /// <summary>
    /// Every incoming effect and death burst is parented under one of these points. The point is
    /// picked with the int form of Random.Range, which excludes the upper bound, so with 3 points
    /// the index is 0, 1 or 2. An empty array gives Range(0,0) = 0, and the lookup throws.
    /// </summary>
    public Transform[] hitPoints;                        // 攻击点  用于代替伤害图标，受攻击时会使这些点随机闪动伤害图标
                                                        //  骰子式的爆炸怪
    public Animator[] breakPart;                         // 激活死亡时的破损物件
                                                        //  4个翅膀的破损物件
    public Animator[] lastFire;                          // 待机动画 会设置无效 需要激活 从左到右
                                                        //  尾部的喷气口
    public Animator commonAnim; 
	                                                    //通用的动画组件 用于各种动画的播放
                                                        //  总控制箱
    Troop troop;

    /// <summary>
    /// SetTroop fetches a SwapColor component from this renderer's object and passes it the troop's
    /// faction, so the prefab must carry SwapColor here.
    /// </summary>
    public SpriteRenderer body;                         //战斗单位的本体 需要更改颜色  
                                                        //  星球底盘
    public GameObject dive;                             //潜水时的特效
                                                        //  星球铁栅栏


    Vector3 beginPoint= new Vector3(5, 0,0);                 //飞船进场时的初始坐标
    /// <summary>
    /// Move places the unit at beginPoint (5,0,0) and sends it here over 1 second, which is a
    /// linear 5 local units per second. Stand snaps straight here with no travel.
    /// </summary>
    Vector3 standPoint = new Vector3(0, 0, 0);               //飞船的默认停靠坐标

    /// <summary>
    /// Runs once when the object wakes, before any coroutine here is started. The break parts
    /// therefore stay frozen through entry, idle and hits, until EnemyHit with dead set enables
    /// them again.
    /// </summary>
    void Awake()
    {

        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;                //初始失活破损部件
        }
        commonAnim.enabled = true;                      //通用常态动画激活
    }

	//当飞船行动且未死亡时 会最先调用的方法
    public IEnumerator Move()
    {
        // With DIVING, the dive object is shown, the common Animator plays "diving" and every
        // exhaust object is hidden; otherwise the reverse happens. Move, Stand and Attack repeat
        // this same block, so a change to either look has to be made in all three.
        if(troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)          //停用待机动画
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)          //激活待机动画
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }

        // The position is reset before the move is requested, so a unit already sitting at
        // standPoint still re-enters from x = 5.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        // Waits exactly as long as the move duration, so a caller that waits on Move resumes with
        // the unit at rest at standPoint.
        yield return new WaitForSeconds(1f);
    }
	//当飞船行动且未死亡 没有特殊情况的时候调用的方法
    public IEnumerator Stand()
    {

        // Same diving check as Move. It runs on every Stand, so the look follows the troop's
        // current effects even when the unit does not re-enter.
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)          //停用待机动画
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)          //激活待机动画
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }

        // Places the unit directly at standPoint with no travel, unlike Move.
        transform.localPosition = standPoint;

        // Yielding 0 waits a single frame, so a caller waiting on Stand continues on the next
        // frame.
        yield return 0;
    }
	//当飞船行动,未死亡，且本轮攻击目标不是自身时，会最先调用这个方法  需要播放本轮攻击动画
    public IEnumerator Attack(int weaponOrder)                  //weaponOrder为进攻武器在该战斗单位中的编号
    {
        // Refreshes the diving or normal look before firing, in the same way as Move and Stand.
        if (troop.EffectListContain(TroopEffect.DIVING))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)          //停用待机动画
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)          //激活待机动画
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }


        // One launch effect is created per weapon point, each loaded from Resources anew. It is
        // parented without keeping its world position, so it sits at the point's local origin and
        // follows it. With three weapon points, three effects spawn and the wave sound is
        // requested three times in the same frame.
        for (int i = 0; i < weaponPoints.Length; i++)       //所有攻击点发射子弹
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveLaunch"));
			go.transform.SetParent(weaponPoints[i], false);

			// The scale is set after parenting, so it is relative to the weapon point's own scale.
			go.transform.localScale=new Vector3(0.5f,0.5f,1);
			go.GetComponent<Animator>().Play("launch");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			// Each effect is handed to FightController.SelfDestroy with a 1-second argument. That
			// coroutine is started on this component, so it runs alongside the wait below instead
			// of delaying the loop.
			StartCoroutine(FightController.SelfDestroy(go,1));

		}
		// A caller waiting on Attack resumes 1 second after all launches started in the same
		// frame.
		yield return new WaitForSeconds(1f);
       

    }

    /// <summary>
    /// 受敌方攻击时调用
    /// </summary>
    /// <param name="enemy">敌人对象，供动画制作需要判断所属或引用</param>
    /// <param name="enemyWeapon">敌人武器对象，传入本次攻击接口</param>
    /// <param name="dead">是否会死亡，供特殊效果判定</param>
    /// 
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead,bool shield,bool dodge)
    {

        // Unlike Move, Stand and Attack, this does not check DIVING. A hit always forces the
        // normal look, shows the exhaust objects and restarts their "lastFire" state.
        dive.SetActive(false);
        commonAnim.Play("normal");                              // 一切动画开始前都需要激活常态动画
        for (int i = 0; i < lastFire.Length; i++)          //激活待机动画
        {
            lastFire[i].gameObject.SetActive(true);
            lastFire[i].Play("lastFire");
        }

        // The chosen point is used for the whole hit, including the death blast below, so all
        // effects of one hit share a parent.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0,hitPoints.Length)];            //随机获取一个受击点

        // Faction values above 16 become 0 before they are used to tint the spawned soldiers: 17
        // becomes 0, while 16 and below pass through unchanged. Only cases 11 to 17 use this
        // value. Cases 19 and 20 pass the raw troop to SetTroop instead.
        int enemyFaction = enemy.Faction;
        if (enemyFaction > 16)
        {
            enemyFaction = 0;
        }

        // Each case waits inside this coroutine, so how long a caller waits on EnemyHit depends on
        // the id. It is 0.4 seconds for 1 and 10, 0.8 for 6 to 9, 1.6 for 11 to 16, 1.7 for 17,
        // 1.3 for 19 and 1.4 for 20. Any other id adds no wait and goes straight to the death
        // check.
        switch (enemyWeapon.id)                                           // 根据武器id做分支                   随机偏移


        {
            // The effect spawns on the hit point itself with no travel, and the flash starts in
            // the same frame as the impact.
            case 1:

                #region beamLauncher
                //根据进攻方武器的不同需要调用不同的攻击方式
                GameObject go1;
                go1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                go1.transform.SetParent(hitPoint, false);
                go1.transform.localScale = new Vector3(1, 0.5f, 1);
                go1.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却
                // SelfDestroy is requested only after the 0.1-second wait, so its 1-second
                // argument counts from then, which is 1.1 seconds after the effect spawned.
                StartCoroutine(FightController.SelfDestroy(go1, 1));

                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                // On a killing hit the unit stays in the hit state here, and the death block below
                // switches it to "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                break;
            #endregion

            // Cases 6 to 9 share one pattern. The shell starts 10 units left of the hit point in
            // local space, mirrored by its negative x scale, and moves in 0.5 seconds to a random
            // spot just left of the point at the same random height. It is destroyed as it
            // arrives, when the flash starts.
            case 6:
                #region streamOfShell
                GameObject go5;
                go5 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                go5.transform.SetParent(hitPoint, false);
                go5.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Example: a length of -0.6 and a height of 0.05 send the shell from (-10, 0.05,
                // 0) to (-0.6, 0.05, 0), which is 9.4 units in 0.5 seconds.
                float go5Length5 = UnityEngine.Random.Range(-0.7f, -0.5f);
                float go5Yheight5 = UnityEngine.Random.Range(-0.1f, 0.1f);
                go5.transform.localPosition = new Vector3(-10, go5Yheight5, 0);
                go5.transform.MoveToLocal(new Vector3(go5Length5, go5Yheight5, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);              //0.5秒冷却
                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                // Destroyed outright rather than through SelfDestroy, since the impact is shown by
                // the HitEffect started just before.
                Destroy(go5);

                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                break;
            #endregion

            // Unlike cases 6, 8 and 9, the missile's Animator plays "fly" for the trip, and it
            // stops closer to the point, between -0.2 and 0 in x.
            case 7:
                #region streamOfMissile
                GameObject go2;
                go2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                go2.transform.SetParent(hitPoint, false);
                go2.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float go2Length2 = UnityEngine.Random.Range(-0.2f, 0f);
                float go2Yheight2 = UnityEngine.Random.Range(-0.1f, 0.1f);
                go2.transform.localPosition = new Vector3(-10, go2Yheight2, 0);
                go2.GetComponent<Animator>().Play("fly");
                go2.transform.MoveToLocal(new Vector3(go2Length2, go2Yheight2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);              //0.5秒冷却
                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                Destroy(go2);

                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }

                break;
            #endregion            
            // Same timing and offsets as case 6; only the prefab differs.
            case 8:
                #region fortLauncher
                GameObject go3;
                go3 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                go3.transform.SetParent(hitPoint, false);
                go3.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float go3Length3 = UnityEngine.Random.Range(-0.7f, -0.5f);
                float go3Yheight3 = UnityEngine.Random.Range(-0.1f, 0.1f);
                go3.transform.localPosition = new Vector3(-10, go3Yheight3, 0);
                go3.transform.MoveToLocal(new Vector3(go3Length3, go3Yheight3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);              //0.5秒冷却
                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                Destroy(go3);
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                break;
            #endregion
            // Same as case 6 with another prefab; the wait inside EnemyHit is again 0.8 seconds.
            case 9:
                #region railLauncher

                GameObject go4;
                go4 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                go4.transform.SetParent(hitPoint, false);
                go4.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float go4Length4 = UnityEngine.Random.Range(-0.7f, -0.5f);
                float go4Yheight4 = UnityEngine.Random.Range(-0.1f, 0.1f);
                go4.transform.localPosition = new Vector3(-10, go4Yheight4, 0);
                go4.transform.MoveToLocal(new Vector3(go4Length4, go4Yheight4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);              //0.5秒冷却
                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                Destroy(go4);

                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                break;
            #endregion
            // Same shape as case 1 with the wave prefab and sound: the impact plays in place, with
            // no travel.
            case 10:
                #region waveLauncher
                GameObject go6;
                go6 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                go6.transform.SetParent(hitPoint, false);
                go6.transform.localScale = new Vector3(1, 0.5f, 1);
                go6.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却
                StartCoroutine(FightController.SelfDestroy(go6, 1));

                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                break;
            #endregion
            // Cases 11 to 17 load a prefab from the CloseSoldiers folder chosen by the attacker's
            // unit Mold and tint it with the clamped faction. It runs in from x = -7 over 0.8
            // seconds, attacks, the hit flashes, and then it is mirrored and sent back to -7. The
            // prefab needs SwapColor on its root and an Animator with "assault" and "attack"
            // states on its first child.
            case 11:
                #region closeShip1
                GameObject go7;
                // The Mold value is appended to the folder path as text, so a Mold of 3 loads
                // .../CloseSoldiers/unit3.
                string path7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
                go7 = (GameObject)Instantiate(Resources.Load(path7));
                go7.transform.SetParent(hitPoint, false);
                go7.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                go7.GetComponent<SwapColor>().Show(enemyFaction);
                float go7Length7 = UnityEngine.Random.Range(-0.3f, -0.2f);
                float go7Yheight7 = 0;
                // The z offset of -0.01 is kept on both legs of the move, so the soldier stays on
                // the same depth throughout.
                go7.transform.localPosition = new Vector3(-7, go7Yheight7, -0.01f);
                go7.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go7.transform.MoveToLocal(new Vector3(go7Length7, go7Yheight7,-0.01f), 0.8f, EasingEquations.Linear);
                // The wait equals the run-in duration, so the attack starts on arrival.
                yield return new WaitForSeconds(0.8f);              //0.8秒冷却

                go7.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);              //0.4秒冷却

                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                // Flipping the x scale from -0.5 to 0.5 mirrors the soldier for the return leg.
                go7.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                go7.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go7.transform.MoveToLocal(new Vector3(-7, go7Yheight7, -0.01f), 0.8f, EasingEquations.Linear);
                // EnemyHit does not wait for the return leg. The 0.8 passed to SelfDestroy matches
                // the 0.8-second move, and the caller resumes while the soldier is still leaving.
                StartCoroutine(FightController.SelfDestroy(go7, 0.8f));
                break;
            #endregion
            // Differs from case 11 in the blade sound and in timing: 0.3 seconds to the flash and
            // 0.4 in the hit state, instead of 0.4 and 0.3, so the total is still 1.6 seconds.
            case 12:
                #region closeShip2
                GameObject go8;
                string path8 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                go8 = (GameObject)Instantiate(Resources.Load(path8));
                go8.transform.SetParent(hitPoint, false);
                go8.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                go8.GetComponent<SwapColor>().Show(enemyFaction);
                float go8Length8 = UnityEngine.Random.Range(-0.3f, -0.2f);
                float go8Yheight8 = 0;
                go8.transform.localPosition = new Vector3(-7, go8Yheight8, -0.01f);
                go8.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go8.transform.MoveToLocal(new Vector3(go8Length8, go8Yheight8, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);              //0.8秒冷却

                go8.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却

                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.4f);              //0.4秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                go8.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                go8.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go8.transform.MoveToLocal(new Vector3(-7, go8Yheight8, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(go8, 0.8f));
                break;
            #endregion
            // Same timing as case 11, with the blade sound and a wider stop range of -0.4 to -0.2.
            case 13:
                #region closeShip3
                GameObject go9;
                string path9 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                go9 = (GameObject)Instantiate(Resources.Load(path9));
                go9.transform.SetParent(hitPoint, false);
                go9.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                go9.GetComponent<SwapColor>().Show(enemyFaction);
                float go9Length9 = UnityEngine.Random.Range(-0.4f, -0.2f);
                float go9Yheight9 = 0;
                go9.transform.localPosition = new Vector3(-7, go9Yheight9, -0.01f);
                go9.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go9.transform.MoveToLocal(new Vector3(go9Length9, go9Yheight9, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);              //0.8秒冷却

                go9.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);              //0.4秒冷却

                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                go9.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                go9.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go9.transform.MoveToLocal(new Vector3(-7, go9Yheight9, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(go9, 0.8f));
                break;
            #endregion
            // Same as case 13 except for the stop range, -0.35 to -0.2.
            case 14:
                #region closeShip4

                GameObject go10;
                string path10 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                go10 = (GameObject)Instantiate(Resources.Load(path10));
                go10.transform.SetParent(hitPoint, false);
                go10.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                go10.GetComponent<SwapColor>().Show(enemyFaction);
                float go10Length10 = UnityEngine.Random.Range(-0.35f, -0.2f);
                float go10Yheight10 = 0;
                go10.transform.localPosition = new Vector3(-7, go10Yheight10, -0.01f);
                go10.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go10.transform.MoveToLocal(new Vector3(go10Length10, go10Yheight10, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);              //0.8秒冷却

                go10.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);              //0.4秒冷却

                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                go10.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                go10.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go10.transform.MoveToLocal(new Vector3(-7, go10Yheight10, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(go10, 0.8f));
                break;
            #endregion
            // Stops farther left, between -0.75 and -0.6, with case 12's timing of 0.3 seconds
            // then 0.4.
            case 15:
                #region closeShip5

                GameObject go11;
                string path11 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                go11 = (GameObject)Instantiate(Resources.Load(path11));
                go11.transform.SetParent(hitPoint, false);
                go11.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                go11.GetComponent<SwapColor>().Show(enemyFaction);
                float go11Length11 = UnityEngine.Random.Range(-0.75f, -0.6f);
                float go11Yheight11 = 0;
                go11.transform.localPosition = new Vector3(-7, go11Yheight11, -0.01f);
                go11.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go11.transform.MoveToLocal(new Vector3(go11Length11, go11Yheight11, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);              //0.8秒冷却

                go11.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却

                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.4f);              //0.4秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                go11.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                go11.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go11.transform.MoveToLocal(new Vector3(-7, go11Yheight11, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(go11, 0.8f));
                break;
            #endregion
            // Case 12 timing with a stop range of -0.45 to -0.25.
            case 16:
                #region closeShip6
                GameObject go12;
                string path12 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                go12 = (GameObject)Instantiate(Resources.Load(path12));
                go12.transform.SetParent(hitPoint, false);
                go12.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                go12.GetComponent<SwapColor>().Show(enemyFaction);
                float go12Length12 = UnityEngine.Random.Range(-0.45f, -0.25f);
                float go12Yheight12 = 0;
                go12.transform.localPosition = new Vector3(-7, go12Yheight12, -0.01f);
                go12.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go12.transform.MoveToLocal(new Vector3(go12Length12, go12Yheight12, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);              //0.8秒冷却

                go12.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却

                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.4f);              //0.4秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                go12.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                go12.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go12.transform.MoveToLocal(new Vector3(-7, go12Yheight12, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(go12, 0.8f));
                break;
            #endregion
            // Uses scale 0.75 instead of 0.5 on both legs and a fixed height of -0.1. It waits 0.4
            // seconds both before the flash and in the hit state, so EnemyHit waits 1.7 seconds in
            // total.
            case 17:
                #region closeShip7
                GameObject go13;
                string path13 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                go13 = (GameObject)Instantiate(Resources.Load(path13));
                go13.transform.SetParent(hitPoint, false);
                go13.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                go13.GetComponent<SwapColor>().Show(enemyFaction);
                float go13Length13 = UnityEngine.Random.Range(-0.6f, -0.5f);
                float go13Yheight13 = -0.1f;
                go13.transform.localPosition = new Vector3(-7, go13Yheight13, -0.01f);
                go13.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go13.transform.MoveToLocal(new Vector3(go13Length13, go13Yheight13, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);              //0.8秒冷却

                go13.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);              //0.4秒冷却

                StartCoroutine(HitEffect(hitPoint));          //启动闪烁特效
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.4f);              //0.4秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                go13.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                go13.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go13.transform.MoveToLocal(new Vector3(-7, go13Yheight13, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(go13, 0.8f));
                break;
            #endregion
            // Cases 19 and 20 spawn a full copy of the attacker's own fight-unit prefab, found by
            // its Mold, and call SetTroop on it with the attacking troop. The prefab therefore
            // needs an IFightUnit component and the child layout used below.
            case 19:
                #region assaultShip
                GameObject go14;
                string path14 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                go14 = (GameObject)Instantiate(Resources.Load(path14));
                go14.transform.SetParent(hitPoint, false);
                // Scale (-1,1,1) mirrors the copy at full size, unlike the half-size soldier
                // prefabs.
                go14.transform.localScale = new Vector3(-1,1,1);
                go14.GetComponent<IFightUnit>().SetTroop(enemy);
                float go14Length14 = UnityEngine.Random.Range(-1f, -0.8f);
                float go14Yheight14 = 0.16f;
                go14.transform.localPosition = new Vector3(-10, go14Yheight14, -0.01f);
                // The first child must hold an Animator with a "normal" state and a direct child
                // named lastFire, whose Animators all switch to "lastFireBig". Transform.Find
                // returns null when the name is absent, and the next call then throws.
                go14.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                var go14lasfires = go14.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach(var item in go14lasfires)
                {
                    item.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go14.transform.MoveToLocal(new Vector3(go14Length14, go14Yheight14, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);              //0.8秒冷却

                // The ram effect is parented under the first child of weapon1 on the copy and gets
                // no timer of its own, so it stays attached to that copy.
                GameObject ram14 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ram14.transform.SetParent(go14.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                // HitEffectBig replaces HitEffect here: a larger burst with the big blast sound.
                StartCoroutine(HitEffectBig(hitPoint));          //启动爆炸特效
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The copy backs off to x = -6 in 0.6 seconds, not to the -10 it came from, and
                // the 0.6 passed to SelfDestroy equals that duration.
                go14.transform.MoveToLocal(new Vector3(-6, go14Yheight14, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(go14, 0.6f));
                break;
                #endregion
            // Same flow as case 19 with a drill effect, a stop range of -1.2 to -1.0, and 0.2
            // seconds before the burst instead of 0.1.
            case 20:
                #region assaultShipAttract
                GameObject go15;
                string path15 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                go15 = (GameObject)Instantiate(Resources.Load(path15));
                go15.transform.SetParent(hitPoint, false);
                go15.transform.localScale = new Vector3(-1, 1, 1);
                go15.GetComponent<IFightUnit>().SetTroop(enemy);
                float go15Length15 = UnityEngine.Random.Range(-1.2f, -1f);
                float go15Yheight15 = 0.16f;
                go15.transform.localPosition = new Vector3(-10, go15Yheight15, -0.01f);
                go15.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                var go15lasfires = go15.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var item in go15lasfires)
                {
                    item.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go15.transform.MoveToLocal(new Vector3(go15Length15, go15Yheight15, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);              //0.8秒冷却

                GameObject drill15 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drill15.transform.SetParent(go15.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);              //0.2秒冷却

                StartCoroutine(HitEffectBig(hitPoint));          //启动爆炸特效
                commonAnim.Play("hit");                           //播放受击动画
                yield return new WaitForSeconds(0.3f);              //0.3秒冷却
                if (!dead)
                {
                    commonAnim.Play("normal");                        //不死亡的话恢复常态
                }
                yield return new WaitForSeconds(0.1f);              //0.1秒冷却

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                go15.transform.MoveToLocal(new Vector3(-6, go15Yheight15, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(go15, 0.6f));


                break;
                #endregion

            // Any other id, including 0, plays no incoming effect, but a killing hit still runs
            // the death block below.
            default:
			break;
        }

        // Runs after the case's own waits, so on a killing hit the death sequence starts only once
        // the attack effect has landed.
        if (dead)
        {
            GameObject deco99;

            // One large blast at the hit point chosen above. The prefab's Animator sits on its
            // first child and is played directly.
            deco99 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));

            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            deco99.transform.SetParent(hitPoint, false);
            deco99.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            deco99.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            //死亡流程
            //default死亡流程
            commonAnim.Play("dead");                              //激活死亡常态

            // The break parts, frozen since Awake, are enabled here and started from "hurt".
            for (int i = 0; i < breakPart.Length; i++)          //激活破损部件
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }

            // DeadEffect and DeadBlust run side by side. DeadEffect makes small bursts at 0.25,
            // 0.5, 0.75, 1.0 and 1.25 seconds, and DeadBlust makes large ones at 0.4, 0.8 and 1.2
            // seconds. Both finish before ActiveFalse hides the object at 1.5 seconds.
            StartCoroutine(DeadEffect());                   //爆炸效果

            StartCoroutine(DeadBlust());                    //骰子怪效果

            // Disabling the Animator components freezes the exhaust objects without hiding them,
            // since they were activated at the top of this method.
            for (int i = 0; i < lastFire.Length; i++)          //停用待机动画
            {
                lastFire[i].enabled = false;
            }

            // Started without waiting, so EnemyHit ends in this frame and the caller does not wait
            // for the death sequence.
            StartCoroutine(ActiveFalse());                      // 死亡动画播放后会隐藏飞船

        }


        yield break;
    }

    /// <summary>
    /// Deactivating the GameObject also stops every coroutine Unity is running on this component,
    /// so anything still pending from this unit ends at that moment.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Spawns one small burst under the given point at a random offset of up to 0.1 in x and y,
    /// with the small blast sound. For example, offsets of 0.05 and -0.08 place it at (0.05, -0.08,
    /// 0). Yielding the inner coroutine makes HitEffect last as long as SelfDestroy does, but every
    /// caller here starts it without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {

        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        go.transform.SetParent(hitPoint, false);
        go.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float length = UnityEngine.Random.Range(-0.1f, 0.1f);
        float yHeight = UnityEngine.Random.Range(-0.1f, 0.1f);
        go.transform.localPosition = new Vector3(length, yHeight, 0);
        // The prefab's Animator is expected on its first child, not on its root.
        go.transform.GetChild(0).GetComponent<Animator>().Play("hit");

        yield return StartCoroutine(FightController.SelfDestroy(go, 0.7f));


    }


    /// <summary>
    /// Same placement as HitEffect, but with the blustS prefab, the "blust" state and the big blast
    /// sound. It is used by cases 19 and 20.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {

        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        go.transform.SetParent(hitPoint, false);
        go.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float length = UnityEngine.Random.Range(-0.1f, 0.1f);
        float yHeight = UnityEngine.Random.Range(-0.1f, 0.1f);
        go.transform.localPosition = new Vector3(length, yHeight, 0);
        go.transform.GetChild(0).GetComponent<Animator>().Play("blust");


        yield return StartCoroutine(FightController.SelfDestroy(go, 0.7f));


    }


    /// <summary>
    /// Each pass picks its own random hit point, so several bursts can land on the same point.
    /// </summary>
    IEnumerator DeadEffect()
    {
                                                                        //死亡时爆炸频繁
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);            //每隔0.25秒制造一次爆炸效果
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }


    }


    /// <summary>
    /// Builds the large burst inline, as HitEffectBig does, but starts SelfDestroy without waiting,
    /// so the next 0.4-second delay begins at once.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(.4f);            //每隔0.4秒制造一次爆炸效果
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject deco99;

            deco99 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));

            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            deco99.transform.SetParent(hitPoint, false);
            deco99.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float length = UnityEngine.Random.Range(-0.1f, 0.1f);
            float yHeight = UnityEngine.Random.Range(-0.1f, 0.1f);
            deco99.transform.localPosition = new Vector3(length, yHeight, 0);
            deco99.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            StartCoroutine(FightController.SelfDestroy(deco99, 0.7f));
        }

    }


    //internal methods
    public void SetTroop(Troop t)
    {
        // Must run before Move, Stand or Attack, which read troop. Calling it again with another
        // troop also changes the body tint to that troop's faction.
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Always reports 1 for this unit, whatever the troop holds.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

}                         
