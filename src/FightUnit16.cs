/*
 * Drives the battle-screen animation of one friendly fighting unit of up to three soldier sprites,
 * through the IFightUnit methods. SetTroop must run first: it picks how many soldiers show from
 * the troop's power ratio, recolours the bodies, and sets soldierCount, which bounds every later
 * loop. Move walks soldiers from beginPoints to standPoints, Attack sends them off to leavePoints
 * and sets isLeave, and Stand reads that flag to bring them back in before settling them. EnemyHit
 * snaps soldiers to their rest spots, picks one at random and plays the enemy weapon's effect,
 * projectile, melee attacker or ship at that soldier's hit or shield point, then optionally plays
 * a death blast and hides him. All timing comes from coroutine waits, so a caller that yields on
 * these methods sees their full length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/******
 * 
 * 用于显示包含16个士兵的格斗单位
 * 公共方法实现接口IFightUnit
 * 
 * 链接：挂载在Prefabs/Battle/Fight下
 * 
 ******/

public class FightUnit16 : MonoBehaviour,IFightUnit
{
    /// <summary>
    /// Soldier objects indexed 0 to 2, kept in parallel with commonAnims, hitPoints, shieldPoints
    /// and the three position arrays. SetTroop touches indices 0, 1 and 2 directly, so at least
    /// three entries are needed.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Per-soldier anchor that EnemyHit parents every incoming effect to when the hit is not
    /// shielded.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Per-soldier anchor that replaces hitPoints when EnemyHit is called with shield set, so
    /// effects land where the shield is drawn.
    /// </summary>
    public Transform[] shieldPoints;
    /// <summary>
    /// One Animator per soldier. The code plays the states "move", "assault", "hit", "shield" and
    /// "dead" on them by name.
    /// </summary>
    public Animator[] commonAnims;
    /// <summary>
    /// Three body renderers that SetTroop recolours through the SwapColor component each must
    /// carry.
    /// </summary>
    public SpriteRenderer[] bodys=new SpriteRenderer[3];
    /// <summary>
    /// Troop given to SetTroop. SoldierNum reads it later, so it must be set before that call.
    /// </summary>
    private Troop troop;

    /// <summary>
    /// Number of soldier slots, from 1 to 3, that the animation loops visit. A soldier hidden by a
    /// death is not subtracted here; the activeSelf checks in each loop skip him instead.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// Set by Attack once soldiers have run off to leavePoints, cleared by Move and by Stand after
    /// it brings them back in.
    /// </summary>
    private bool isLeave;

    //士兵运动位置列表-分别表示开战后，士兵走到待机位置，攻击完成后，士兵离开/受击后回到的待机位置
    private Vector3[] beginPoints = new Vector3[] { new Vector3(6, -0.03f, 0), new Vector3(6.8f, -0.46f, -0.2f), new Vector3(4.4f, 0.43f, 0.2f) };
    /// <summary>
    /// Rest positions. Each index keeps the same y and z across all three arrays, so soldiers only
    /// slide along x. For example, soldier 1 stays at y -0.46, z -0.2 while moving from x 6.8 to
    /// -0.7 in Move.
    /// </summary>
    private Vector3[] standPoints = new Vector3[] { new Vector3(0, -0.03f, 0), new Vector3(-0.7f, -0.46f, -0.2f), new Vector3(-0.6f, 0.43f, 0.2f) };
    /// <summary>
    /// Exit positions for Attack, well off to the left. In the same 1-unit duration soldier 1
    /// covers 15 units of x (from -0.7 to -15.7), while soldier 0 covers 12 (from 0 to -12).
    /// </summary>
    private Vector3[] leavePoints = new Vector3[] { new Vector3(-12, -0.03f, 0), new Vector3(-15.7f, -0.46f, -0.2f), new Vector3(-10.6f, 0.43f, 0.2f) };


    //移动动画
    public IEnumerator Move()
    {
        // Only the first soldierCount slots are visited. Slots hidden by SetTroop are beyond that
        // bound anyway.
        for (int i = 0; i < soldierCount; i++)
        {
            // Skips soldiers hidden by a death in EnemyHit.
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // Snaps to the start point before the tween, so every entrance begins at the same
                // spot wherever the soldier was left.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1, EasingEquations.Linear);
            }

        }
        // A fresh entrance means the unit is no longer away, so a later Stand will not replay the
        // run-in.
        isLeave = false;
        // This wait matches the 1-unit duration passed to MoveToLocal above, so a caller yielding
        // on Move resumes when the walk has had its full time.
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// 站立-表示从攻击点跑到守候的动画
    /// </summary>
    /// <returns></returns>
    public IEnumerator Stand()
    {
        // Only after an Attack have the soldiers left the screen. In that case they are first
        // rushed back from beginPoints with the "assault" animation before standing.
        if (isLeave)
        {
            for (int i = 0; i < soldierCount; i++)
            {
                if (soldiers[i].activeSelf)
                {
                    commonAnims[i].Play("assault");
                    soldiers[i].transform.localPosition = beginPoints[i];
                    // Half the duration of Move's entrance, so the return after an attack is
                    // quicker.
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);

                }

            }
            // Waits out the 0.5 run-in before clearing the flag and settling the soldiers.
            yield return new WaitForSeconds(0.5f);
            isLeave = false;
        }
        // Always runs, with or without the run-in, and snaps every active soldier exactly onto its
        // rest spot with the "move" animation.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }

        }
        // Yielding 0 waits one frame, so Stand finishes at once when no run-in was needed.
        yield return 0;
    }

    /// <summary>
    /// 攻击动画
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        // Each active soldier charges from where he stands to his leavePoints slot.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1, EasingEquations.Linear);
                // Inside the loop, so the assault sound plays once for each active soldier, up to
                // three times together.
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }

        }
        // Records that the soldiers are off-screen so the next Stand brings them back in first.
        isLeave = true;
        // Matches the 1-unit tween duration, so the caller resumes once the charge has had its
        // time.
        yield return new WaitForSeconds(1f);
    }


    /// <summary>
    /// Waits 1.5 so the "dead" animation started by EnemyHit can play before the soldier is hidden.
    /// After that, every loop here skips him through activeSelf.
    /// </summary>
    private IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }
    /// <summary>
    /// 敌人攻击时的承受动画
    /// </summary>
    /// <param name="enemy">敌方兵团</param>
    /// <param name="enemyWeapon">武器类型：对应UnitWeapon表里的那些武器</param>
    /// <returns></returns>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Indices of the soldiers still shown. One of these becomes the target of the hit.
        List<int> ws = new List<int>();
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // Cancels any leftover offset from an earlier move, so effects line up with
                // soldiers at their rest spots.
                soldiers[i].transform.localPosition = standPoints[i];
                ws.Add(i);
            }
        }

        int enemyClan = enemy.Faction;
        // Faction values above 16 are replaced by 0 before they reach SwapColor for the melee
        // attackers.
        if (enemyClan > 16) enemyClan = 0;
        // Unity's integer Random.Range excludes its upper bound, so any entry of ws can be chosen.
        // With two active soldiers [0, 1], the index drawn is 0 or 1. At least one soldier must be
        // active, or this indexing fails.
        int hitSoldier = ws[UnityEngine.Random.Range(0, ws.Count)];
        Transform hitPoint = hitPoints[hitSoldier];
        // With shield set, every effect below is parented to the shield anchor instead of the body
        // anchor.
        if (shield) hitPoint = shieldPoints[hitSoldier];
        // Branches on the UnitWeapon id. Ids without a case fall to default, which plays nothing,
        // but the death branch below still runs.
        switch (enemyWeapon.id)
        {
            case 1://spear
                // Spear case: the hit prefab appears directly at the target, with no travel, and
                // plays its own "hit" animation.
                GameObject spear = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 1, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Started without waiting, so the impact burst runs alongside the rest of this
                // case.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // The prefab is handed to FightController.SelfDestroy with the value 1 and left to
                // that coroutine.
                StartCoroutine(FightController.SelfDestroy(spear, 1));
                //士兵受击
                if (shield)
                {
                    // The shield reaction is held 0.5, longer than the 0.3 of a plain hit.
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // The ranged cases always return the soldier to "move". When dead is set, the
                // death branch after the switch then replaces it with "dead".
                commonAnims[hitSoldier].Play("move");
                break;
            case 6://cannon
                // Cannon case: the shell is spawned at the hit anchor and then flown in from the
                // left.
                GameObject cannon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // A negative x scale mirrors the shell horizontally.
                cannon.transform.localScale = new Vector3(-1f, 1, 1);
                // Float Random.Range includes both ends, so the shell lands at an x from -1.2 to
                // -1 beside the anchor. It starts at x -10 with the same y, so its flight is
                // level.
                float posChannon_x = UnityEngine.Random.Range(-1.2f, -1);
                float posChannon_y = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10f, posChannon_y, 0);
                cannon.transform.MoveToLocal(new Vector3(posChannon_x, posChannon_y, 0), 0.5f, EasingEquations.Linear);
                // This wait matches the 0.5 flight, so the burst and the removal of the shell
                // happen on arrival.
                yield return new WaitForSeconds(0.5f);
                //士兵受击
                StartCoroutine(HitEffect(hitPoint));
                // The shell is destroyed directly rather than through SelfDestroy, because its
                // flight is over.
                Destroy(cannon);
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnims[hitSoldier].Play("move");
                break;
            case 7://missle
                // Missile case: like the cannon, except the missile plays its own "fly" animation
                // and lands closer, at x -0.6 to -0.4.
                GameObject missle = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1f, 1, 1);
                float posMissle_x = UnityEngine.Random.Range(-0.6f, -0.4f);
                float posMissle_y = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, posMissle_y, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(posMissle_x, posMissle_y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                //士兵受击
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnims[hitSoldier].Play("move");
                break;
            case 8://fort
                // Fort case: the same steps as the cannon, with the fortShell prefab.
                GameObject fort = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1f, 1, 1);
                float posFort_x = UnityEngine.Random.Range(-1.2f, -1);
                float posFort_y = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, posFort_y, 0);
                fort.transform.MoveToLocal(new Vector3(posFort_x, posFort_y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                //士兵受击
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnims[hitSoldier].Play("move");
                break;
            case 9://rail
                // Rail case: the same steps as the cannon, with the railgunShell prefab.
                GameObject rail = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1f, 1, 1);
                float posRail_x = UnityEngine.Random.Range(-1.2f, -1);
                float posRail_y = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, posRail_y, 0);
                rail.transform.MoveToLocal(new Vector3(posRail_x, posRail_y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                //士兵受击
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnims[hitSoldier].Play("move");
                break;
            case 10://wave
                // Wave case: spawned on the target without travel, like the spear, with its own
                // sound.
                GameObject wave = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 1, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnims[hitSoldier].Play("move");
                break;
            case 11://bladeSword
                // Melee attackers are loaded by the enemy unit's Mold. For example, Mold 5 gives
                // "Prefabs/Battle/FightEffect/CloseSoldiers/unit5". Cases 11 to 17 all use this
                // folder.
                string bladeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(bladeSoldierPath));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                // Tinted with the clamped enemy faction.
                bladeSoldier.GetComponent<SwapColor>().Show(enemyClan);
                // Random stop x, from -0.5 to -0.3 beside the anchor. The start at -7 keeps the
                // same y, so the walk is level.
                float blade_x = UnityEngine.Random.Range(-0.5f, -0.3f);
                float blade_y = 0;
                bladeSoldier.transform.localPosition = new Vector3(-7f, blade_y, -0.01f);
                // The Animator sits on the prefab's first child, so every CloseSoldiers prefab
                // needs one there.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(blade_x, blade_y, -0.01f), 0.7f, EasingEquations.Linear);
                // Waits out the 0.7 approach before switching to the "attack" state.
                yield return new WaitForSeconds(0.7f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // Swing time before the impact burst. With shield set, this case runs 0.7 + 0.4 +
                // 0.5 + 0.1 = 1.7 before its break, plus the 1.5 of the death branch if dead is
                // set.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Melee cases leave a dying soldier in his hit or shield pose instead of "move",
                // until the death branch plays "dead".
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The attacker returns to its start x of -7 in the same 0.7 it took to arrive, and
                // its removal is handed to SelfDestroy with that same 0.7.
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, blade_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            case 12://Axe
                string AxeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                // Axe case: the same sequence as case 11, with a stop at x -0.6 to -0.45, the
                // "blade" sound and a shorter 0.3 swing.
                GameObject axeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(AxeSoldierPath));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                axeSoldier.GetComponent<SwapColor>().Show(enemyClan);
                float axe_x = UnityEngine.Random.Range(-0.6f, -0.45f);
                float axe_y = 0;
                axeSoldier.transform.localPosition = new Vector3(-7f, axe_y, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axe_x, axe_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(1, 1, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, axe_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            case 13://spearSword
                string spearSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                // Spear-sword case: the same sequence, with a stop at x -0.7 to -0.5 and a 0.4
                // swing.
                GameObject spearSoldier = (GameObject)GameObject.Instantiate(Resources.Load(spearSoldierPath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                spearSoldier.GetComponent<SwapColor>().Show(enemyClan);
                float spear_x = UnityEngine.Random.Range(-0.7f, -0.5f);
                float spear_y = 0;
                spearSoldier.transform.localPosition = new Vector3(-7f, spear_y, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spear_x, spear_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(1, 1, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, spear_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            case 14://daggerSword
                string daggerSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                // Dagger case: the same sequence, with a stop at x -0.65 to -0.5 and a 0.4 swing.
                GameObject daggerSoldier = (GameObject)GameObject.Instantiate(Resources.Load(daggerSoldierPath));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(enemyClan);
                float dagger_x = UnityEngine.Random.Range(-0.65f, -0.5f);
                float dagger_y = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7f, dagger_y, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(dagger_x, dagger_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(1, 1, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, dagger_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            case 15://halberdSword
                string halberdSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                // Halberd case: the same sequence, with a stop further out, at x -1.3 to -1, and a
                // 0.3 swing.
                GameObject halberdSoldier = (GameObject)GameObject.Instantiate(Resources.Load(halberdSoldierPath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(enemyClan);
                float halberd_x = UnityEngine.Random.Range(-1.3f, -1f);
                float halberd_y = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7f, halberd_y, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberd_x, halberd_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(1, 1, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, halberd_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            case 16://swordSword
                string swordSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                // Sword case: the same sequence, with a stop at x -0.7 to -0.5 and a 0.3 swing.
                GameObject swordSoldier = (GameObject)GameObject.Instantiate(Resources.Load(swordSoldierPath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordSoldier.GetComponent<SwapColor>().Show(enemyClan);
                float sword_x = UnityEngine.Random.Range(-0.7f, -0.5f);
                float sword_y = 0;
                swordSoldier.transform.localPosition = new Vector3(-7f, sword_y, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(sword_x, sword_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(1, 1, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, sword_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            case 17://titanSword
                string titanSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)GameObject.Instantiate(Resources.Load(titanSoldierPath));
                titanSoldier.transform.SetParent(hitPoint, false);
                // Titan case: drawn at 1.5 scale and 0.2 lower, with 0.8 for both its approach and
                // its retreat instead of 0.7.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(enemyClan);
                float titan_x = UnityEngine.Random.Range(-1.5f, -1.3f);
                float titan_y = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7f, titan_y, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titan_x, titan_y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                // Flips back to +1.5 for the retreat, keeping the enlarged size.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, titan_y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19://rammingBoat
                // Ship attackers come from the fight-unit prefabs,
                // "Prefabs/Battle/Fight/fightUnit" plus Mold, not from the effect folders.
                string ramSoldierPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)GameObject.Instantiate(Resources.Load(ramSoldierPath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
                // The spawned ship gets the enemy troop through its own IFightUnit.SetTroop, so it
                // is set up from that troop like any unit on the field.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ram_x = UnityEngine.Random.Range(-1.6f, -1.4f);
                float ram_y = 0.25f;
                // Enters from x -20, further out than the melee soldiers, and is drawn at double
                // size, mirrored.
                ramShip.transform.localPosition = new Vector3(-20f, ram_y, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The ship's first child must contain a "lastFire" object. Every Animator under it
                // is set to "lastFireBig".
                Animator[] anis = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator item in anis)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ram_x, ram_y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is attached under the first child of "weapon1", so the prefab
                // needs that path as well.
                GameObject ramEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ships trigger the larger blast through HitEffectBig instead of the small hit
                // burst.
                StartCoroutine(HitEffectBig(hitPoint));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship retreats only to x -12 over 0.6, and its removal is handed to
                // SelfDestroy with that same 0.6.
                ramShip.transform.MoveToLocal(new Vector3(-12f, ram_y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20://drillShip
                string drillSoldierPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                // Drill case: the same steps as the ram, with a stop at x -2.2 to -1.8, the
                // drillEffect prefab and a 0.2 pause before the blast.
                GameObject drillShip = (GameObject)GameObject.Instantiate(Resources.Load(drillSoldierPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float drill_x = UnityEngine.Random.Range(-2.2f, -1.8f);
                float drill_y = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20f, drill_y, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] ansd = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator item in ansd)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drill_x, drill_y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                if (shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12f, drill_y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            // Unlisted weapon ids play nothing. The soldiers have still been snapped to standing
            // and a target has still been chosen.
            default:
                break;
        }
        // Runs after any weapon case, including default.
        if (dead)
        {
            GameObject bs = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            bs.transform.SetParent(hitPoint, false);
            // The blast is parented to the same anchor as the hit and drawn at 1.5 scale.
            bs.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            bs.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            // Yielding keeps EnemyHit running for the 1.5 of ActiveFalse, so the caller resumes
            // only once the soldier is hidden.
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }



    /// <summary>
    /// Must run before the animation methods, because it sets soldierCount and the visible
    /// soldiers.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        // All three are switched on first; only the surplus ones are then turned off.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        // Worked case with MaxPower 300: 0.667 × 300 = 200.1, so a power of 201 shows 3 soldiers.
        // A power of 200 is above 0.334 × 300 = 100.2 and shows 2. A power of 100, or zero, shows
        // 1.
        if (t.currentPower > t.MaxPower *0.667)
        {
            soldierCount = 3;
        }
        else if (t.currentPower > t.MaxPower * 0.334)
        {
            soldierCount = 2;
            soldiers[2].SetActive(false);
        }
        else
        {
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }
        // The loop recolours all three bodies, including hidden ones. bodys must hold three
        // entries.
        for (int i = 0; i < 3; i++)
        {
            // The troop's Faction is passed as is, without the 16 limit that EnemyHit applies to
            // enemy factions.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }
    /// <summary>
    /// 用于计算开始格斗的时候，士兵的人数
    /// </summary>
    /// <returns></returns>
    public int SoldierNum()
    {
        // Uses the same thresholds as SetTroop on the stored troop, so SetTroop must have run
        // first. It counts from power alone, not from which soldiers are still active.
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
    /// Small impact burst, started without waiting by every weapon case except the ships.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject boomm = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        boomm.transform.SetParent(hitPoint, false);
        boomm.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        // Float Random.Range includes both ends, so the burst lands up to 0.1 from the anchor on
        // each axis and repeated hits do not stack exactly.
        float Num_x = UnityEngine.Random.Range(-0.1f, 0.1f);
        float Num_y = UnityEngine.Random.Range(-0.1f, 0.1f);
        boomm.transform.localPosition = new Vector3(Num_x, Num_y, 0);
        boomm.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Yields on SelfDestroy with 0.8, so this coroutine lasts as long as that call.
        yield return StartCoroutine(FightController.SelfDestroy(boomm, 0.8f));
    }

    /// <summary>
    /// Larger blast used by the ship cases. It is the same prefab as the death blast, playing
    /// "blust", and is handed to SelfDestroy with 0.7.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject boomm = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        boomm.transform.SetParent(hitPoint, false);
        boomm.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float Num_x = UnityEngine.Random.Range(-0.1f, 0.1f);
        float Num_y = UnityEngine.Random.Range(-0.1f, 0.1f);
        boomm.transform.localPosition = new Vector3(Num_x, Num_y, 0);
        boomm.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(boomm, 0.7f));
    }
}
