/*
 * Plays the battle animations for one troop drawn as up to three soldiers, using Unity coroutines
 * that pause with WaitForSeconds. SetTroop chooses how many soldiers show from the troop's share
 * of its maximum power and recolors them. Move, Stand and Attack slide the living soldiers between
 * three sets of local positions held in parallel arrays. The isLeave flag records whether Attack
 * sent them off to the left, so that Stand marches them back in. EnemyHit stages one incoming
 * blow, chosen by enemy weapon id, on a random living soldier and, on a kill, plays an explosion
 * and later deactivates that soldier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-soldier arrays (soldiers, hitPoints, shieldPoints, commonAnims, bodys and the three position
/// arrays) are read with the same index. SetTroop touches indices 0 to 2 directly, so each array
/// needs at least three entries.
/// </summary>
public class FightUnit63 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// A soldier counts as alive while its GameObject is active. Every loop below checks activeSelf
    /// instead of trusting soldierCount alone, because deaths deactivate soldiers without lowering
    /// the count.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Anchors for incoming strikes, one per soldier. EnemyHit parents projectiles, attackers and
    /// blasts here, so their local coordinates are measured from the struck soldier.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Replaces the hit point for the struck soldier when EnemyHit is called with shield set.
    /// </summary>
    public Transform[] shieldPoints;
    /// <summary>
    /// One Animator per soldier, driven by state name: "move", "assault", "hit", "shield" and
    /// "dead".
    /// </summary>
    public Animator[] commonAnims;
    /// <summary>
    /// Set by SetTroop and read by SoldierNum; it stays null until SetTroop has run.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Number of soldier slots the loops visit, 1 to 3, fixed by SetTroop. A soldier killed in
    /// EnemyHit is deactivated but still counted here.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// True after Attack has sent the soldiers toward leavePoints. Stand then brings them in from
    /// beginPoints, and both Move and Stand clear it.
    /// </summary>
    private bool isLeave;

    //摆放的初始位置
    private Vector3[] beginPoints = new Vector3[]
    {
        new Vector3(6f, -0.03f, 0f),
        new Vector3(6.8f, -0.46f, -0.2f),
        new Vector3(4.4f, 0.43f, 0.2f)
    };

    //站立的位置
    private Vector3[] standPoints = new Vector3[]
    {
        new Vector3(0f, -0.03f, 0f),
        new Vector3(-0.7f, -0.46f, -0.2f),
        new Vector3(-0.6f, 0.43f, 0.2f)
    };

    //离开的位置
    private Vector3[] leavePoints = new Vector3[]
    {
        new Vector3(-12f, -0.03f, 0f),
        new Vector3(-15.7f, -0.46f, -0.2f),
        new Vector3(-10.6f, 0.43f, 0.2f)
    };

    //身体图
    public SpriteRenderer[] bodys = new SpriteRenderer[3];


    /// <summary>
    /// Each living soldier is snapped to its start point, then walked to its standing point while
    /// playing "move". Each soldier's y and z are the same in all three position arrays, so every
    /// move is purely horizontal: soldier 0 goes from x 6 to x 0.
    /// </summary>
    public IEnumerator Move()
    {
        //走到队伍之后
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // The snap comes before the move so the walk always starts from the same place,
                // whatever position an earlier call left.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1.0f, EasingEquations.Linear);
            }
        }

        // Cleared so that a following Stand skips the march-in and only sets the standing pose.
        isLeave = false;

        // The one-second wait equals the MoveToLocal duration, so a caller yielding on Move
        // resumes when the walk should be done.
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Sets the standing pose. If Attack ran last, the soldiers are first brought back on screen.
    /// </summary>
    public IEnumerator Stand()
    {
        //第一次,或者没返回，直接改变动作
        if (isLeave)
        {
            //正步上前
            for (int i = 0; i < soldierCount; i++)
            {
                // Dead soldiers are inactive and skipped here, so only survivors march back in.
                if (soldiers[i].activeSelf)
                {
                    //播放进攻动作
                    commonAnims[i].Play("assault");
                    // After Attack the soldiers sit at leavePoints on the far left. They reappear
                    // at beginPoints on the right and cover the same distance as in Move in 0.5 s
                    // instead of 1.0 s, playing "assault" rather than "move".
                    soldiers[i].transform.localPosition = beginPoints[i];
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);
                }
            }

            // The wait equals the 0.5 s move, so the snap to standPoints below happens after the
            // march should have ended.
            yield return new WaitForSeconds(0.5f);

            // Reset only after the march, so the flag stays true while the soldiers are still
            // coming in.
            isLeave = false;
        }

        //站着
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                // Runs on every call, including the first one when no march happened, so the
                // soldiers always end at standPoints in the "move" state.
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }

        // Yielding 0 waits a single frame, so this part finishes almost at once.
        yield return 0;
    }

    /// <summary>
    /// Sends every living soldier from its current position toward its leave point over 1.0 s, then
    /// waits out that second.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        //跑步进攻
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                //播放进攻动作
                commonAnims[i].Play("assault");

                // There is no snap first, so each soldier leaves from wherever it stands. For
                // soldier 1 the target is x -15.7, which is 15 units left of its standing x of
                // -0.7.
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1.0f, EasingEquations.Linear);

                // The sound is played inside the loop, so it plays once per living soldier, up to
                // three times together.
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }

        // Tells the next Stand that the soldiers are away and must come back in from beginPoints.
        isLeave = true;

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Stages one enemy strike on this troop and finishes when that strike's timing ends. All
    /// living soldiers are reset to standing and one is picked at random. The switch on
    /// enemyWeapon.id then plays the matching attack at that soldier's hit point, or at its shield
    /// point when shield is set. If dead is set, an explosion and removal of the struck soldier
    /// follow the switch.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge)
    {
        //随机一个存活的士兵
        List<int> aliveSoldierIndex = new List<int>();
        // Every living soldier returns to its standing point in "move", so strikes land on a known
        // layout. Its index is collected for the random pick.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                // This also cancels any pose left over from an earlier call, such as "hit" or
                // "shield".
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];

                aliveSoldierIndex.Add(i);
            }
        }

        //根据敌人信息获取其攻击图片表现
        int enemyType = enemy.Faction;
        // Factions above 16 fall back to 0. The resulting enemyType is only passed to
        // SwapColor.Show for the close-combat attackers in cases 11 to 17.
        if (enemyType > 16)
        {
            enemyType = 0;
        }
       
        // Unity's integer Random.Range excludes its upper bound, so this draws a list position
        // from 0 to Count-1. With soldiers 0 and 2 alive, Range(0, 2) yields 0 or 1, picking
        // soldier 0 or 2. At least one soldier must be active, since indexing an empty list
        // throws.
        int hitSoldier = aliveSoldierIndex[UnityEngine.Random.Range(0, aliveSoldierIndex.Count)];

        Transform hitPoint = hitPoints[hitSoldier];

        // A shielded hit swaps in the shield anchor, so every effect below is placed relative to
        // it instead.
        if (shield)
        {
            hitPoint = shieldPoints[hitSoldier];
        }

        // Each case stages one weapon id. Ids without a case, such as 2 to 5 or 18, play no attack
        // and go straight to the dead check after the switch.
        switch (enemyWeapon.id)
        {
            //标枪
            case 1:
                // Beam and wave strikes (ids 1 and 10) have no travel. The effect appears on the
                // hit point at once, and HitEffect is started alongside it without waiting.
                GameObject beam = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                beam.transform.SetParent(hitPoint, false);
                beam.transform.localScale = new Vector3(1, 1, 1);
                beam.GetComponent<Animator>().Play("hit");

                SoundController.Instance.PlaySound("Effect/Fight/spear");
                //特效
                StartCoroutine(HitEffect(hitPoint));

                // After 0.1 s the beam is handed to SelfDestroy with a 1.0 delay, and the
                // soldier's reaction starts.
                yield return new WaitForSeconds(0.1f);

                StartCoroutine(FightController.SelfDestroy(beam,1.0f));

                // Shield reactions hold for 0.5 s and plain hits for 0.3 s; every case repeats
                // this split.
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

                // In the ranged cases the soldier returns to "move" even when dead is set. The
                // dead branch after the switch then plays "dead" over it.
                commonAnims[hitSoldier].Play("move");
                break;

            //加农
            case 6:
                // Shell cases 6, 8 and 9 share one pattern. The shell is mirrored (x scale -1),
                // spawned at local x -10 beside the hit point, and flown for 0.5 s to a random x
                // just short of it. It is then destroyed while HitEffect shows the burst.
                GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-1, 1, 1);
                // Example: pos -1.1 and posY 0.05 start the shell at (-10, 0.05) and end it at
                // (-1.1, 0.05). Reusing posY keeps the flight level.
                float pos = UnityEngine.Random.Range(-1.2f, -1.0f);

                float posY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, posY, 0);
                cannon.transform.MoveToLocal(new Vector3(pos, posY, 0), 0.5f, EasingEquations.Linear);

                // The wait equals the 0.5 s flight, so the burst starts when the shell arrives.
                yield return new WaitForSeconds(0.5f);




                StartCoroutine(HitEffect(hitPoint));

                // The shell is removed at once with Destroy, not SelfDestroy. The HitEffect
                // started just before keeps running on its own.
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
            //火箭炮
            case 7:
                // The missile follows the shell pattern but stops closer, 0.4 to 0.6 units short,
                // and plays its own "fly" state during the flight.
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                float pos2 = UnityEngine.Random.Range(-0.6f, -0.4f);

                float posY2 = UnityEngine.Random.Range(-0.1f, 0.1f);

                missle.transform.localPosition = new Vector3(-10, posY2, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(pos2, posY2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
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
            //Fort
            case 8:

                GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1, 1, 1);
                // Same landing range as the cannon shell, 1.0 to 1.2 units short of the hit point.
                float pos3 = UnityEngine.Random.Range(-1.2f, -1.0f);

                float posY3 = UnityEngine.Random.Range(-0.1f, 0.1f);

                fort.transform.localPosition = new Vector3(-10, posY3, 0);
                fort.transform.MoveToLocal(new Vector3(pos3, posY3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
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

            //炮弹
            case 9:

                GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1, 1, 1);
                // Same landing range as the cannon and fort shells.
                float pos4 = UnityEngine.Random.Range(-1.2f, -1.0f);

                float posY4 = UnityEngine.Random.Range(-0.1f, 0.1f);

                rail.transform.localPosition = new Vector3(-10, posY4, 0);
                rail.transform.MoveToLocal(new Vector3(pos4, posY4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                //特效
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
            //波动炮
            case 10:
                // Same timing as the beam in case 1, with its own prefab and sound.
                GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 1, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                
                yield return new WaitForSeconds(0.1f);

                // The wave gets the same 1.0 s SelfDestroy delay as the beam, started 0.1 s after
                // it appears.
                StartCoroutine(FightController.SelfDestroy(wave, 1.0f));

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
            //大刀
            case 11:

                // Close-combat cases 11 to 17 load an attacker prefab whose name ends with the
                // enemy unit's Mold. A "unit"+Mold prefab must exist under CloseSoldiers, or
                // Resources.Load returns null and Instantiate fails.
                string prefabPathBlade = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = Instantiate(Resources.Load(prefabPathBlade)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-1,1,1);
                // The attacker is tinted with the clamped faction from above, not the raw one.
                bladeSoldier.GetComponent<SwapColor>().Show(enemyType);
                // The attacker stops 0.3 to 0.5 units short of the hit point. The other close
                // weapons use their own ranges, for example 1.0 to 1.3 for the halberd and 1.3 to
                // 1.5 for the titan.
                float hitDis = UnityEngine.Random.Range(-0.5f, -0.3f);
                float hitY = 0;
                // The attacker enters from local x -7 and keeps z at -0.01 for its whole approach
                // and retreat.
                bladeSoldier.transform.localPosition = new Vector3(-7, hitY, -0.01f);
                // The attacker's animations live on its first child, not on the root object.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(hitDis, hitY, -0.01f), 0.7f, EasingEquations.Linear);

                // Waits out the 0.7 s run before the swing starts.
                yield return new WaitForSeconds(0.7f);

                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // Blade timing: 0.7 s run, 0.4 s swing, then 0.5 s shield or 0.3 s hit, then 0.1
                // s. The retreat therefore starts 1.7 or 1.5 s after the attacker appears.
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
                // Unlike the ranged cases, a killed soldier keeps its hit or shield pose until the
                // dead branch plays "dead".
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                // Setting x scale back to +1 turns the attacker around to run back the way it
                // came.
                bladeSoldier.transform.localScale = new Vector3(1, 1, 1);

                //撤离
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, hitY, -0.01f), 0.7f, EasingEquations.Linear);
                // SelfDestroy gets the same 0.7 s as the retreat move and is not awaited. EnemyHit
                // therefore ends while the attacker is still leaving.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;

            //战斧
            case 12:
                string prefabPathAxe = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = Instantiate(Resources.Load(prefabPathAxe)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                axeSoldier.GetComponent<SwapColor>().Show(enemyType);
                // The axe stops 0.45 to 0.6 units short. Its swing waits 0.3 s and uses the plain
                // "blade" sound instead of "bigBlade".
                float hitDis2 = UnityEngine.Random.Range(-0.6f, -0.45f);
                float hitY2 = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, hitY2, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(hitDis2, hitY2, -0.01f), 0.7f, EasingEquations.Linear);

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
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(1, 1, 1);

                //撤离
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, hitY2, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;

            //长枪
            case 13:

                string prefabPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = Instantiate(Resources.Load(prefabPath)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                spearSoldier.GetComponent<SwapColor>().Show(enemyType);
                // The spear stops 0.5 to 0.7 units short and keeps the 0.4 s swing wait.
                float hitDis3 = UnityEngine.Random.Range(-0.7f, -0.5f);
                float hitY3 = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, hitY3, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(hitDis3, hitY3, -0.01f), 0.7f, EasingEquations.Linear);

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
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(1, 1, 1);

                //撤离
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, hitY3, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            //匕首
            case 14:

                string prefabPath2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = Instantiate(Resources.Load(prefabPath2)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(enemyType);
                // The dagger stops 0.5 to 0.65 units short, with the same 0.7 s run and 0.4 s
                // swing as the spear.
                float hitDis4 = UnityEngine.Random.Range(-0.65f, -0.5f);
                float hitY4 = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, hitY4, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(hitDis4, hitY4, -0.01f), 0.7f, EasingEquations.Linear);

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
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(1, 1, 1);

                //撤离
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, hitY4, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            //方天戟
            case 15:

                string prefabPath3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = Instantiate(Resources.Load(prefabPath3)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(enemyType);
                // The halberd stops 1.0 to 1.3 units short and swings for 0.3 s, so the whole
                // sequence is 0.1 s shorter than the blade's.
                float hitDis5 = UnityEngine.Random.Range(-1.3f, -1.0f);

                float hitY5 = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, hitY5, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(hitDis5, hitY5, -0.01f), 0.7f, EasingEquations.Linear);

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
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(1, 1, 1);
              
                //撤离
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, hitY5, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            //剑
            case 16:
                string prefabPath41 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = Instantiate(Resources.Load(prefabPath41)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordSoldier.GetComponent<SwapColor>().Show(enemyType);
                // The sword uses the spear's stopping range but a 0.3 s swing.
                float hitDis41 = UnityEngine.Random.Range(-0.7f, -0.5f);
                float hitY41 = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, hitY41, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(hitDis41, hitY41, -0.01f), 0.7f, EasingEquations.Linear);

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
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(1, 1, 1);

                //撤离
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, hitY41, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            //提坦剑
            case 17:
                string prefabPath5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = Instantiate(Resources.Load(prefabPath5)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                // The titan is drawn 1.5 times larger and enters lower, at y -0.2. It stops 1.3 to
                // 1.5 units short, and its run, retreat and SelfDestroy use 0.8 s instead of 0.7.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1 );
                titanSoldier.GetComponent<SwapColor>().Show(enemyType);
                float hitDis6 = UnityEngine.Random.Range(-1.5f, -1.3f);
                float hitY6 = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7, hitY6, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(hitDis6, hitY6, -0.01f), 0.8f, EasingEquations.Linear);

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
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);
                // Turning back keeps the 1.5 size and only flips x to positive.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);

                //撤离
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, hitY6, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;

            //撞击船
            case 19:
                // Ship cases 19 and 20 load a full fight unit from Prefabs/Battle/Fight and pass
                // the enemy troop to its SetTroop. That unit then sets itself up from the enemy
                // troop before flying in.
                string prefabPathRam = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = Instantiate(Resources.Load(prefabPathRam)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                // The ship is doubled in size and mirrored. It enters from local x -20 at y 0.25,
                // farther out than the close-combat soldiers.
                ramShip.transform.localScale = new Vector3(-2f, 2, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float hitDisRam = UnityEngine.Random.Range(-1.6f, -1.4f);
                float hitYRam = 0.25f;
                ramShip.transform.localPosition = new Vector3(-20, hitYRam, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every Animator under the "lastFire" node of the first child plays "lastFireBig".
                // The prefab needs "lastFire" and "weapon1" under that child, or Find returns null
                // and the access throws.
                foreach (Animator animator in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    animator.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(hitDisRam, hitYRam, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);            
                GameObject ramEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                // The ram effect is parented to the first child of "weapon1", so it is placed and
                // moves with the ship's weapon.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");

                yield return new WaitForSeconds(0.1f);
                // Ships use the larger HitEffectBig burst instead of HitEffect.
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
                {
                    commonAnims[hitSoldier].Play("move");
                }


                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship keeps its mirrored scale, so it backs out to x -12 facing the soldier.
                // SelfDestroy gets the same 0.6 s as the move.
                ramShip.transform.MoveToLocal(new Vector3(-12, hitYRam, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            //钻头船
            case 20:
                string prefabPathDrill = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = Instantiate(Resources.Load(prefabPathDrill)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2f, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // The drill ship stops farther off, 1.8 to 2.2 units short. It waits 0.2 s after
                // its effect appears, where the ram waits 0.1 s.
                float hitDisDrill = UnityEngine.Random.Range(-2.2f, -1.8f);
                float hitYDrill = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, hitYDrill, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator animator in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    animator.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(hitDisDrill, hitYDrill, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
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
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12, hitYDrill, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }

        // Runs after any case, including ids without one, so a kill always shows the explosion and
        // removes the soldier.
        if (dead)
        {
            //爆炸
            GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            // The blustS explosion from the line above is parented to the same hit point as the
            // strike, at 1.5 scale.
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            hitEffect.transform.SetParent(hitPoint, false);
            hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            // "dead" replaces any pose set in the switch, including the "move" that the ranged
            // cases always restore.
            commonAnims[hitSoldier].Play("dead");

            // Yielding on ActiveFalse delays the end of EnemyHit by 1.5 s, until the soldier is
            // deactivated. Later loops in this class then skip that soldier.
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }

    /// <summary>
    /// Waits 1.5 s so the "dead" animation and explosion can play, then deactivates soldier num.
    /// num must be a valid index into soldiers.
    /// </summary>
    private IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    public void SetTroop(Troop t)
    {
        // All three soldiers are first reset to active.
        troop = t;
        // All three soldiers are turned back on, so a unit reused after deaths shows the number
        // its current power calls for.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        // The thresholds compare against 0.667 and 0.334 of MaxPower. With MaxPower 300, more than
        // 200.1 shows 3 soldiers and more than 100.2 shows 2; otherwise 1 is shown. currentPower
        // 200 therefore gives 2 and hides soldier 2, and zero or negative power still shows one
        // soldier.
        if (t.currentPower > t.MaxPower * 0.667)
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

        //改变颜色
        for (int i = 0; i < 3; i++)
        {
            // All three bodies are recolored, hidden ones included, with the raw faction rather
            // than the clamped value EnemyHit uses.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }

    /// <summary>
    /// Recomputes the count from the troop's current power with the same thresholds as SetTroop. It
    /// can differ from soldierCount if the power changes without another SetTroop call, and it
    /// needs SetTroop to have set troop first.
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
    /// Spawns a small burst on the given anchor with the small blast sound and plays "hit" on the
    /// effect's first child.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        // Each burst lands at a random offset of up to 0.1 units on x and y, so repeated hits do
        // not sit exactly on one spot.
        float hitX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float hitY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(hitX, hitY, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // The coroutine finishes when SelfDestroy does. Callers start it without yielding, so it
        // runs alongside their own timing.
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

    /// <summary>
    /// Works like HitEffect but uses the blustS prefab, its "blust" state and the big blast sound;
    /// only the ship cases call it.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1);

        float hitX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float hitY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(hitX, hitY, 0);

        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }
}
