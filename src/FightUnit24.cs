/*
 * Animates one fighting unit of up to three soldiers on the battle screen, using coroutines that a
 * caller can yield on. SetTroop must run first: it stores the troop, sets soldierCount from the
 * troop's remaining power, hides the extra soldier slots and recolours the bodies. Move, Stand and
 * Attack tween every visible soldier between three fixed per-slot positions. The isLeave flag
 * records that Attack sent them off to the left, so that the next Stand brings them back in from
 * the right. EnemyHit stages an incoming blow on one random visible soldier, and on a kill it
 * plays an explosion and hides that soldier after 1.5 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Slot index i (0 to 2) is shared across soldiers, hitPoints, shieldPoints, commonAnims, bodys and
/// the three position arrays, so each of these must be filled in the same slot order.
/// </summary>
public class FightUnit24 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Soldier slots in index order; SetTroop activates slots 0 to soldierCount-1, and ActiveFalse
    /// later hides killed ones.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Per-slot anchors that unshielded hit effects, projectiles and attacking enemy prefabs are
    /// parented to in EnemyHit.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Per-slot anchors that replace hitPoints in EnemyHit when the shield flag is set.
    /// </summary>
    public Transform[] shieldPoints;
    /// <summary>
    /// Per-slot animators driven with the states "move", "assault", "hit", "shield" and "dead".
    /// </summary>
    public Animator[] commonAnims;

    /// <summary>
    /// Read only by SetTroop, which indexes entries 0, 1 and 2 and expects a SwapColor component on
    /// each.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];

    /// <summary>
    /// Assigned by SetTroop; SoldierNum reads its power each time it is called, so it throws if
    /// SetTroop has not run.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Number of leading slots the loops visit: 3, 2 or 1 as set by SetTroop, and 0 before that, so
    /// the loops do nothing then. A soldier hidden by ActiveFalse does not lower it; the activeSelf
    /// checks skip that soldier instead.
    /// </summary>
    private int soldierCount;

    //攻击状态
    //0：出现，1：站立，2：攻击，3：被击中

    //State=0
    private Vector3[] beginPoints = new Vector3[]{ new Vector3(6, -0.03f, 0), new Vector3(6.8f, -0.46f, -0.2f), new Vector3(4.4f, 0.43f, 0.2f) };
    //State=1
    private Vector3[] standPoints = new Vector3[] { new Vector3(0, -0.03f, 0), new Vector3(-0.7f, -0.46f, -0.2f), new Vector3(-0.6f, 0.43f, 0.2f)};
    //State=2
    private Vector3[] leavePoints = new Vector3[] { new Vector3(-12, -0.03f, 0), new Vector3(-15.7f, -0.46f, -0.2f), new Vector3(-10.6f, 0.43f, 0.2f)};

    /// <summary>
    /// Set by Attack once soldiers head to leavePoints, and cleared by Move or by Stand after it
    /// has brought them back in.
    /// </summary>
    private bool isLeave = false;

    /// <summary>
    /// Each visible soldier snaps to its beginPoints entry on the right and is handed to
    /// MoveToLocal toward its standPoints entry with a 1.0 duration. For slot 1 that is a trip from
    /// x 6.8 to x -0.7, 7.5 units. The 1 s wait lets a caller that yields on Move resume as the
    /// entry ends.
    /// </summary>
    public IEnumerator Move ()
    {
        for(int i = 0;i < soldierCount; i++)
        {
            if( soldiers[i].activeSelf )
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1.0f, EasingEquations.Linear);
            }
        }
        // Clearing here keeps a later Stand from replaying the entry after a fresh Move.
        isLeave = false;
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// After an Attack (isLeave true), soldiers cannot walk back from the far-left leavePoints.
    /// They re-enter from beginPoints on the right at double speed (0.5 s) with the "assault"
    /// animation. In every case the method then snaps all visible soldiers to standPoints in
    /// "move", so they end exactly on their marks whether or not a tween is still running.
    /// </summary>
    public IEnumerator Stand ()
    {
        if( isLeave )
        {
            for(int i = 0;i < soldierCount; i++)
            {
                if( soldiers[i].activeSelf )
                {
                    commonAnims[i].Play("assault");
                    soldiers[i].transform.localPosition = beginPoints[i];
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);
                }
            }
            // Waiting the full tween length before the snap below keeps the snap from cutting the
            // re-entry short.
            yield return new WaitForSeconds(0.5f);
            isLeave = false;
        }
        for(int i = 0;i < soldierCount; i++)
        {
            if( soldiers[i].activeSelf )
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        // Yielding 0 only defers completion to the next frame.
        yield return 0;
    }

    /// <summary>
    /// Every visible soldier plays "assault" and is sent toward its leavePoints entry (x from -10.6
    /// to -15.7) over 1 s. The sound is started once per visible soldier, so up to three copies
    /// overlap. Setting isLeave makes the next Stand run the re-entry.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for(int i = 0;i < soldierCount; i++)
        {
            if( soldiers[i].activeSelf )
            {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1.0f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        isLeave = true;
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Stages one enemy blow. It resets the visible soldiers to their stand spots, picks a random
    /// one, and plays a weapon-specific effect chosen by enemyWeapon.id. It then plays "shield" or
    /// "hit", and if dead it plays the explosion and waits until the soldier is hidden. At least
    /// one soldier must be visible, because an empty aliveNum makes the index on the pick throw.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Holds slot indices, not counts; for example, with slot 1 already hidden and three slots
        // in use it holds [0, 2].
        List<int> aliveNum = new List<int>();
        for(int i = 0;i < soldierCount; i++)
        {
            if( soldiers[i].activeSelf )
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                aliveNum.Add(i);
            }
        }
        //hitPoint选择第几个士兵，哪里受击
        int enemyFaction = enemy.Faction;
        // Only the melee cases 11 to 17 use this value, for recolouring. A faction of 16 passes
        // through unchanged, while 17 or 20 becomes 0.
        if(enemyFaction>16)
        {
            enemyFaction=0;
        }
        // The int overload of Random.Range excludes its upper bound. With aliveNum [0, 2] it draws
        // 0 or 1, so it hits soldier 0 or soldier 2.
        int hitSoldier=aliveNum[UnityEngine.Random.Range(0, aliveNum.Count)];
        Transform hitPoint=hitPoints[hitSoldier];
        // Every effect below, the death blast included, is parented to this anchor, so a shielded
        // blow lands on the shield point of the same soldier.
        if(shield)
        {
            hitPoint=shieldPoints[hitSoldier];
        }
        // Ids 1 and 10 spawn an instant impact, and 6 to 9 fly a shell in from x -10 in the
        // anchor's local space. Ids 11 to 17 send in an enemy foot soldier, and 19 and 20 send in
        // a whole enemy unit. Any other id matches no case and plays nothing, leaving only the
        // dead branch after the switch.
        switch (enemyWeapon.id)
        {
            case 1:
                //光枪
                GameObject spear=(GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                // SetParent with worldPositionStays false puts the effect at the anchor's local
                // origin and makes it follow the anchor.
                spear.transform.SetParent(hitPoint,false);
                spear.transform.localScale=new Vector3(1,1,1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // HitEffect is started, not awaited, so the spark and its sound overlap the beam.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // The 0.1 s pause comes first, and only then is the effect handed to SelfDestroy
                // with 1.0.
                StartCoroutine(FightController.SelfDestroy(spear, 1.0f));
                // A shield holds 0.5 s and a plain hit 0.3 s. In cases 1 to 10, "move" is replayed
                // even when dead is set; the dead branch then overrides it with "dead".
                if(shield)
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


            // The shell starts 10 units left of the anchor at a random height and ends between x
            // -1.2 and -1.0 at that same height, so its flight is level. With canY 0.05 and canX
            // -1.1, for example, it covers 8.9 units in 0.5 s.
            case 6:
                //火炮命中特效
                GameObject cannon = (GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint,false);
                // A negative x scale mirrors the shell; cases 7, 8 and 9 use the same value.
                cannon.transform.localScale=new Vector3(-1,1,1);
                float canX = UnityEngine.Random.Range(-1.2f, -1.0f);
                float canY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition=new Vector3(-10,canY,0);
                cannon.transform.MoveToLocal(new Vector3(canX,canY,0),0.5f,EasingEquations.Linear);
                // The wait equals the tween length, so impact and destruction happen when the
                // shell arrives.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));

                // The shell is destroyed at once on arrival rather than through SelfDestroy,
                // leaving only the spark from HitEffect.
                Destroy(cannon);
                if(shield)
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
            // Same flight as case 6, but the missile also plays its "fly" animation and stops
            // closer, between x -0.6 and -0.4.
            case 7:
                //导弹命中特效
                GameObject missle=(GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint,false);
                missle.transform.localScale=new Vector3(-1,1,1);
                // canX and canY are declared inside case 6, but the whole switch body is one C#
                // scope. Each later case therefore reuses them and must assign both before
                // reading.
                canX = UnityEngine.Random.Range(-0.6f, -0.4f);
                canY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition=new Vector3(-10,canY,0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(canX,canY,0),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                if(shield)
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
            // Same as case 6 with the fortShell prefab.
            case 8:
                //要塞命中特效
                GameObject fort = (GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint,false);
                fort.transform.localScale=new Vector3(-1,1,1);
                canX = UnityEngine.Random.Range(-1.2f, -1.0f);
                canY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition=new Vector3(-10,canY,0);
                fort.transform.MoveToLocal(new Vector3(canX,canY,0),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));

                Destroy(fort);
                if(shield)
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
            // Same as case 6 with the railgunShell prefab.
            case 9:
                //轨道炮命中特效
                GameObject rail = (GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint,false);
                rail.transform.localScale=new Vector3(-1,1,1);
                canX = UnityEngine.Random.Range(-1.2f, -1.0f);
                canY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition=new Vector3(-10,canY,0);
                rail.transform.MoveToLocal(new Vector3(canX,canY,0),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));

                Destroy(rail);
                if(shield)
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
            // Same timing as case 1 with the waveHit prefab and the wave sound.
            case 10:
                //光波
                GameObject wave=(GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint,false);
                wave.transform.localScale=new Vector3(1,1,1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1.0f));
                if(shield)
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

            // Loads a foot-soldier prefab named after the attacker's Mold; Mold 5, for example,
            // gives ".../CloseSoldiers/unit5". The timeline runs 0.7 s approach, "attack", then
            // 0.4 s wind-up before the spark. After that comes 0.3 or 0.5 s of reaction and 0.1 s,
            // about 1.5 s in total for a plain hit. Then it turns and runs back, and EnemyHit does
            // not wait for the retreat.
            case 11:
                //短剑
                string bladeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier=(GameObject)Instantiate(UnityEngine.Resources.Load(bladeSoldierPath));
                bladeSoldier.transform.SetParent(hitPoint,false);
                bladeSoldier.transform.localScale=new Vector3(-1,1,1);
                // The prefab root needs a SwapColor component, and it receives the faction capped
                // above at 16.
                bladeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                canX = UnityEngine.Random.Range(-0.5f, -0.3f);
                canY = 0;
                bladeSoldier.transform.localPosition=new Vector3(-7,canY,-0.01f);
                // The prefab's first child must hold the Animator, as every melee and ship case
                // reads it there.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(canX,canY,-0.01f),0.7f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if(shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // When dead is set, "move" is skipped here so the "dead" state played after the
                // switch is not preceded by a flicker.
                if(!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                // Restoring a positive x scale turns the attacker around for the retreat.
                bladeSoldier.transform.localScale=new Vector3(1,1,1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat reuses canY, so the return path is level and ends at the x -7 start.
                // It is handed to SelfDestroy with 0.7, the same as the run time.
                bladeSoldier.transform.MoveToLocal(new Vector3(-7,canY,-0.01f),0.7f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;

            // Same flow as case 11, but it stops between x -0.6 and -0.45, uses the "blade" sound
            // and a 0.3 s wind-up.
            case 12:
                //斧头
                string axeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier=(GameObject)Instantiate(UnityEngine.Resources.Load(axeSoldierPath));
                axeSoldier.transform.SetParent(hitPoint,false);
                axeSoldier.transform.localScale=new Vector3(-1,1,1);
                axeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                canX = UnityEngine.Random.Range(-0.6f, -0.45f);
                canY = 0;
                axeSoldier.transform.localPosition=new Vector3(-7,canY,-0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(canX,canY,-0.01f),0.7f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                if(shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if(!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale=new Vector3(1,1,1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7,canY,-0.01f),0.7f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;

            // Same flow as case 11, but it stops between x -0.7 and -0.5 and uses the "blade"
            // sound with a 0.4 s wind-up.
            case 13:
                //长矛
                string spearSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier=(GameObject)Instantiate(UnityEngine.Resources.Load(spearSoldierPath));
                spearSoldier.transform.SetParent(hitPoint,false);
                spearSoldier.transform.localScale=new Vector3(-1,1,1);
                spearSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                canX = UnityEngine.Random.Range(-0.7f, -0.5f);
                canY = 0;
                spearSoldier.transform.localPosition=new Vector3(-7,canY,-0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(canX,canY,-0.01f),0.7f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if(shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if(!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale=new Vector3(1,1,1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7,canY,-0.01f),0.7f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;

            // Same flow as case 11, but it stops between x -0.65 and -0.5 and uses the "blade"
            // sound with a 0.4 s wind-up.
            case 14:
                //匕首
                string daggerSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier=(GameObject)Instantiate(UnityEngine.Resources.Load(daggerSoldierPath));
                daggerSoldier.transform.SetParent(hitPoint,false);
                daggerSoldier.transform.localScale=new Vector3(-1,1,1);
                daggerSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                canX = UnityEngine.Random.Range(-0.65f, -0.5f);
                canY = 0;
                daggerSoldier.transform.localPosition=new Vector3(-7,canY,-0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(canX,canY,-0.01f),0.7f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if(shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if(!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale=new Vector3(1,1,1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7,canY,-0.01f),0.7f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;

            // Same flow as case 11, but it stops farthest out among the foot soldiers, between x
            // -1.3 and -1.0, with a 0.3 s wind-up.
            case 15:
                //戟
                string halberdSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier=(GameObject)Instantiate(UnityEngine.Resources.Load(halberdSoldierPath));
                halberdSoldier.transform.SetParent(hitPoint,false);
                halberdSoldier.transform.localScale=new Vector3(-1,1,1);
                halberdSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                canX = UnityEngine.Random.Range(-1.3f, -1f);
                canY = 0;
                halberdSoldier.transform.localPosition=new Vector3(-7,canY,-0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(canX,canY,-0.01f),0.7f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                if(shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if(!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale=new Vector3(1,1,1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7,canY,-0.01f),0.7f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;

             // Same flow as case 11, but it stops between x -0.7 and -0.5 with a 0.3 s wind-up.
             case 16:
                //剑
                string swordSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier=(GameObject)Instantiate(UnityEngine.Resources.Load(swordSoldierPath));
                swordSoldier.transform.SetParent(hitPoint,false);
                swordSoldier.transform.localScale=new Vector3(-1,1,1);
                swordSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                canX = UnityEngine.Random.Range(-0.7f, -0.5f);
                canY = 0;
                swordSoldier.transform.localPosition=new Vector3(-7,canY,-0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(canX,canY,-0.01f),0.7f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                if(shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if(!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale=new Vector3(1,1,1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7,canY,-0.01f),0.7f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            
            // An enlarged attacker at 1.5 scale, placed 0.2 lower, with 0.8 s runs both ways and a
            // stop between x -1.5 and -1.3.
            case 17:
                 //巨刃
                string titanSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier=(GameObject)Instantiate(UnityEngine.Resources.Load(titanSoldierPath));
                titanSoldier.transform.SetParent(hitPoint,false);
                titanSoldier.transform.localScale=new Vector3(-1.5f,1.5f,1);
                titanSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                canX = UnityEngine.Random.Range(-1.5f, -1.3f);
                canY = -0.2f;
                titanSoldier.transform.localPosition=new Vector3(-7,canY,-0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(canX,canY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                if(shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if(!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                // The 1.5 magnitude is kept when flipping, so the attacker stays enlarged as it
                // leaves.
                titanSoldier.transform.localScale=new Vector3(1.5f,1.5f,1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7,canY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;

            // Loads a full fight-unit prefab by the attacker's Mold. The prefab needs an
            // IFightUnit component, which receives the enemy troop so its own soldier count and
            // colours follow that troop's power and faction. The prefab's first child must contain
            // "lastFire" and "weapon1" (with at least one child); otherwise Find returns null and
            // the calls on it throw.
            case 19:
                //战斗运输舰冲撞
                string ramShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip=(GameObject)Instantiate(UnityEngine.Resources.Load(ramShipPath));
                ramShip.transform.SetParent(hitPoint,false);
                ramShip.transform.localScale=new Vector3(-2f,2f,1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                canX = UnityEngine.Random.Range(-1.6f, -1.4f);
                canY = 0.25f;
                // The ship starts 20 units out, twice the shell distance, and covers about 18.5
                // units in 0.8 s.
                ramShip.transform.localPosition=new Vector3(-20,canY,-0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every Animator under "lastFire", nested ones included, is switched to the big
                // exhaust state for the charge.
                foreach (var fire in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(canX,canY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is attached to the ship's weapon mount, so it travels with the
                // ship.
                GameObject ramEffect=(GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // The larger blast replaces the small spark for ship impacts.
                StartCoroutine(HitEffectBig(hitPoint));
                if(shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if(!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship pulls back only to x -12 in 0.6 s rather than to its -20 start, and it
                // is handed to SelfDestroy with the same 0.6.
                ramShip.transform.MoveToLocal(new Vector3(-12,canY,-0.01f),0.6f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;

            // Same as case 19 with the drill effect. The stop lies farther out, between x -2.2 and
            // -1.8, and the pause before impact is 0.2 s instead of 0.1 s.
            case 20:
                //战斗钻地船攻击
                string drillShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip=(GameObject)Instantiate(UnityEngine.Resources.Load(drillShipPath));
                drillShip.transform.SetParent(hitPoint,false);
                drillShip.transform.localScale=new Vector3(-2f,2f,1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                canX = UnityEngine.Random.Range(-2.2f, -1.8f);
                canY = 0.25f;
                drillShip.transform.localPosition=new Vector3(-20,canY,-0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (var fire in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(canX,canY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect=(GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                if(shield)
                {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if(!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12,canY,-0.01f),0.6f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
                
        }
        // The blast uses the same anchor as the blow, so a shielded kill explodes at the shield
        // point. Yielding on ActiveFalse keeps EnemyHit running the extra 1.5 s until the soldier
        // is hidden.
        if(dead)
        {
            GameObject blust=(GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/blustS"));
                SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint,false);
            blust.transform.localScale=new Vector3(1.5f,1.5f,1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }


    /// <summary>
    /// After 1.5 s the slot is deactivated. Later loops and random picks skip it through their
    /// activeSelf checks, while soldierCount stays unchanged.
    /// </summary>
    IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    /// <summary>
    /// Stores the troop and derives soldierCount from its share of MaxPower. It also hides the
    /// slots above that count and recolours all three bodies by the troop's faction.
    /// </summary>
    public void SetTroop (Troop t)
    {
        troop = t;
        // All three slots are reactivated first, then trimmed to soldierCount.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        // With MaxPower 100, power 67 exceeds 66.7 and gives 3 soldiers, 66 gives 2, and 34
        // exceeds 33.4 and still gives 2. A power of 33 or less, including 0, gives 1, so at least
        // one soldier always shows.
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
        // All three bodies are recoloured, including hidden ones. bodys must hold three entries.
        for(int i=0;i<3;++i)
        {
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }

    /// <summary>
    /// Repeats the SetTroop thresholds against the troop's current power on every call. If that
    /// power has changed since SetTroop, or soldiers were hidden by ActiveFalse, the result can
    /// differ from soldierCount and from the number of visible soldiers.
    /// </summary>
    public int SoldierNum ()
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
     /// Spawns the small spark at a random offset of up to 0.1 in x and y from the anchor, at 1.5
     /// scale, with its Animator on the first child. Callers start it without yielding, so its wait
     /// on SelfDestroy (0.8) does not delay EnemyHit.
     /// </summary>
     IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hit= (GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint,false);
        hit.transform.localScale=new Vector3(1.5f,1.5f,1);
        float hitX=UnityEngine.Random.Range(-0.1f,0.1f);
        float hitY=UnityEngine.Random.Range(-0.1f,0.1f);
        hit.transform.localPosition=new Vector3(hitX,hitY,0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.8f));
    }

    /// <summary>
    /// Same as HitEffect, but it uses the blustS prefab that the death branch also uses, the big
    /// blast sound and the "blust" state, with 0.7 passed to SelfDestroy.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hit= (GameObject)Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint,false);
        hit.transform.localScale=new Vector3(1.5f,1.5f,1);
        float hitX=UnityEngine.Random.Range(-0.1f,0.1f);
        float hitY=UnityEngine.Random.Range(-0.1f,0.1f);
        hit.transform.localPosition=new Vector3(hitX,hitY,0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }
}
