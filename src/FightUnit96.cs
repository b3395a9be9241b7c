/*
 * Plays the battle animations for a three-soldier unit: entering, standing, firing its own attack,
 * and being struck by an enemy weapon. SetTroop must run first. It stores the troop, decides from
 * the troop's power how many of the three soldier slots are shown, and sets soldierCount, which
 * bounds every loop in the coroutines. The arrays soldiers, weaponPoints, hitPoints and
 * commonAnims are indexed by the same slot number, 0 to 2, as are the three position tables.
 * EnemyHit picks one shown slot and plays an effect chosen by the enemy weapon id at that slot's
 * hit point. On a kill it hides the slot after a delay, and later loops skip it through their
 * activeSelf checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Implements IFightUnit, so other code can drive it through the interface, as EnemyHit does when
/// it calls SetTroop on a spawned ship.
/// </summary>
public class FightUnit96 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Soldier objects by slot. SetTroop turns slots on or off and a death in EnemyHit turns one
    /// off, so activeSelf is what every loop tests to find who is still standing.
    /// </summary>
    public GameObject[] soldiers;
    /// <summary>
    /// Per-slot parents for the launch effect spawned in Attack.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Per-slot parents for every incoming effect in EnemyHit, so each projectile, attacker and
    /// blast is positioned relative to the struck soldier.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Per-slot animators; the states played on them here are move, hit and dead.
    /// </summary>
    public Animator[] commonAnims;
    /// <summary>
    /// Assigned only in SetTroop. SoldierNum dereferences it, so SoldierNum needs SetTroop to have
    /// run first.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// SetTroop reads indexes 0 to 2 and needs a SwapColor component on each entry; values set in
    /// the inspector replace this three-slot default.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];
    /// <summary>
    /// Number of slots shown, 1 to 3, fixed by SetTroop and zero until then, so every loop does
    /// nothing before SetTroop. A death does not lower it; the activeSelf tests cover that.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// Start positions for Move. They lie 5 to 7.5 units to the right of the matching stand
    /// positions on x, with the same y and z, so each soldier slides in sideways along its own row.
    /// </summary>
    private Vector3[] beginPoints = new Vector3[] 
        {
            new Vector3(6, -0.03f, 0),
            new Vector3(6.8f, -0.46f, -0.2f),
            new Vector3(4.4f, 0.43f, 0.2f)
        };
    /// <summary>
    /// Resting positions per slot. Move ends here, and Stand and EnemyHit snap soldiers back here.
    /// The z values of 0, -0.2 and 0.2 keep the three slots at distinct depths.
    /// </summary>
    private Vector3[] standPoints = new Vector3[]
        {
            new Vector3(0, -0.03f, 0),
            new Vector3(-0.7f, -0.46f, -0.2f),
            new Vector3(-0.6f, 0.43f, 0.2f)
        };
    /// <summary>
    /// Positions far to the left of the stand positions, keeping each slot's y and z.
    /// </summary>
    private Vector3[] leavePoints = new Vector3[]
        {
            new Vector3(-12, -0.03f, 0),
            new Vector3(-15.7f, -0.46f, -0.2f),
            new Vector3(-10.6f, 0.43f, 0.2f)
        };


    /// <summary>
    /// Slides every shown soldier from its begin point to its stand point, then returns after one
    /// second, which matches the duration passed to MoveToLocal.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            // Slots hidden by SetTroop or by a death are skipped, and their positions are left as
            // they were.
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // The position is set before the tween, so it starts from beginPoints whatever
                // Stand or EnemyHit left behind.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1, EasingEquations.Linear);
            }
        }
        // Waiting the same one second as the tween lets a caller that yields on Move resume when
        // the soldiers arrive.
        yield return new WaitForSeconds(1);

        //播放移动
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                // Replays the move state on arrival for each soldier still shown.
                commonAnims[i].Play("move");
            }
        }
    }


    /// <summary>
    /// Snaps shown soldiers to their stand points with no tween. Yielding 0 waits one frame, so a
    /// caller resumes on the next frame.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        yield return 0;
    }


    /// <summary>
    /// For each shown soldier in slot order, spawns a launch effect on its weapon point, plays the
    /// launch sound and waits 0.1 seconds before the next soldier, then waits one more second. With
    /// three soldiers the launches fall at 0, 0.1 and 0.2 seconds, and the coroutine ends at about
    /// 1.3 seconds.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        //播放攻击
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // The prefab is loaded from Resources and instantiated fresh for every launch. Its
                // cleanup is handed to FightController.SelfDestroy with a one-second delay.
                GameObject launch = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch"));
                // With worldPositionStays false the effect keeps its local placement under the
                // weapon point rather than its world position.
                launch.transform.SetParent(weaponPoints[i], false);
                // Forces unit local scale whatever scale the prefab itself carries.
                launch.transform.localScale = new Vector3(1, 1, 1);
                launch.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(launch, 1));
                // This wait sits inside the if, so hidden slots add no delay.
                yield return new WaitForSeconds(0.1f);
            }
        }
        yield return new WaitForSeconds(1);
    }

    //普攻
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        //把存活的选出来
        List<int> length = new List<int>();
        // Resets every shown soldier to its stand position and collects the shown slot indexes, so
        // the target is drawn only from soldiers still standing. At least one must be shown: with
        // an empty list, Random.Range(0, 0) returns 0 and length[0] throws before any effect
        // plays.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                length.Add(i);
            }
        }
        int enemyFaction = enemy.Faction;
        // Faction values above 16 become 0. The clamped value is used only for the SwapColor tint
        // of the melee attackers in cases 11 to 17.
        if (enemyFaction > 16)
        {
            enemyFaction = 0;
        }
        //随机挑选一个播放动画
        int hitSoldier = length[Random.Range(0, length.Count)];
        // The integer Random.Range excludes its upper bound. With slots 0 and 2 shown, the list is
        // [0, 2], and a draw of 0 or 1 picks slot 0 or slot 2 with equal chance.
        Transform hitPoint = hitPoints[hitSoldier];
        //选择攻击特效
        int weaponID = enemyWeapon.id;
        // Each case stages one weapon's visuals and timing against the chosen slot. Cases 1 and 10
        // place an effect on the target, 6 to 9 fire projectiles, 11 to 17 bring in melee
        // attackers, and 19 and 20 bring in ships. Any other id, 18 included, plays nothing but
        // still reaches the death step below.
        switch (weaponID)
        {
            case 1:
                // The beam effect appears at the hit point at once, and the hit effect starts in
                // parallel. The soldier reacts 0.1 seconds later and returns to move 0.3 seconds
                // after that.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 1, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // Cleanup is scheduled after the 0.1 second wait, so the beam lives about 1.1
                // seconds from spawn.
                StartCoroutine(FightController.SelfDestroy(spear, 1));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // Here the return to move is not gated on dead; on a kill the death step below
                // then plays the dead state over it.
                commonAnims[hitSoldier].Play("move");
                break;
            case 6:
                // Projectile cases 6 to 9 share one pattern. The projectile spawns under the hit
                // point at local x of -10, mirrored by a negative x scale, and tweens in over 0.5
                // seconds. After the same 0.5 second wait, the hit effect starts and the
                // projectile is destroyed outright.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-1, 1, 1);
                // The landing point is random, x between -1.2 and -1.0 and y between -0.1 and 0.1.
                // The same y is used for the start, so the shell flies level.
                float x = Random.Range(-1.2f, -1.0f);
                float y = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, y, 0);
                cannon.transform.MoveToLocal(new Vector3(x, y, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // The shell is destroyed on the same frame the hit effect starts, so the impact
                // takes its place.
                Destroy(cannon);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 7:
                // Same as case 6, but it plays the missile's fly animation and lands closer, with
                // x between -0.6 and -0.4.
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                float x7 = Random.Range(-0.6f, -0.4f);
                float y7 = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, y7, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(x7, y7, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 8:
                //炮台
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                // The fort shell follows case 6 exactly, with its own prefab.
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1, 1, 1);
                float x8 = Random.Range(-1.2f, -1.0f);
                float y8 = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, y8, 0);
                fort.transform.MoveToLocal(new Vector3(x8, y8, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 9:
                // The railgun shell also repeats case 6's path, timing and landing range.
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1, 1, 1);
                float x9 = Random.Range(-1.2f, -1.0f);
                float y9 = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, y9, 0);
                rail.transform.MoveToLocal(new Vector3(x9, y9, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 10:
                // Same timing as case 1, with the wave prefab and sound.
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 1, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 11:
                //长柄双刃兵
                string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                // Melee cases 11 to 17 load a close-combat prefab chosen by the enemy unit's Mold
                // and tint it with the clamped faction. The attacker runs in from local x of -7
                // facing the target and attacks. After the hit it turns round by restoring a
                // positive x scale and runs back to -7.
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bladePath));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                // Needs a SwapColor component on the prefab root; its animator sits on the first
                // child and is reached through GetChild(0).
                bladeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // The random stop point sets how far in front of the target the attacker halts. y
                // stays 0, so it keeps to the target's row, and z stays -0.01 for the whole run.
                float xx = Random.Range(-0.5f, -0.3f);
                float yy = 0;
                bladeSoldier.transform.localPosition = new Vector3(-7, yy, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(xx, yy, -0.01f), 0.7f, EasingEquations.Linear);
                // The wait matches the 0.7 second tween, so the attack starts on arrival. The
                // timeline is 0.7 run, 0.4 swing, 0.3 reaction and 0.1 pause, which makes 1.5
                // seconds before the return starts.
                yield return new WaitForSeconds(0.7f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a kill the soldier is left in its hit state, and the death step takes over
                // from there.
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, yy, -0.01f), 0.7f, EasingEquations.Linear);
                // The coroutine does not wait for the run back. Cleanup is scheduled with the same
                // 0.7 seconds as the return tween, so EnemyHit reaches the death step while the
                // attacker is still leaving.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            case 12:
                //轻斧兵
                string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axePath));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                axeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Halts between -0.6 and -0.45. The swing takes 0.3 seconds and the reaction 0.4,
                // so the hit lands sooner than in case 11, but the total before the return is
                // still 1.5 seconds.
                float xx2 = Random.Range(-0.6f, -0.45f);
                float yy2 = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, yy2, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(xx2, yy2, -0.01f), 0.7f, EasingEquations.Linear);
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
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(1, 1, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, yy2, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            case 13:
                //骑兵
                string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spearPath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                spearSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Halts between -0.7 and -0.5, with the same 0.4 and 0.3 second waits as case 11.
                float xx3 = Random.Range(-0.7f, -0.5f);
                float yy3 = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, yy3, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(xx3, yy3, -0.01f), 0.7f, EasingEquations.Linear);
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
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(1, 1, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, yy3, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            case 14:
                //匕首兵
                string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(daggerPath));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Same timing as case 12, halting between -0.65 and -0.5.
                float xx4 = Random.Range(-0.65f, -0.5f);
                float yy4 = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, yy4, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(xx4, yy4, -0.01f), 0.7f, EasingEquations.Linear);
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
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(1, 1, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, yy4, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            case 15:
                //长柄战斧兵
                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberdPath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Stops farther out, between -1.3 and -1.0; timing as case 12.
                float xx15 = Random.Range(-1.3f, -1.0f);
                float yy15 = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, yy15, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(xx15, yy15, -0.01f), 0.7f, EasingEquations.Linear);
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
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(1, 1, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, yy15, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            case 16:
                //剑兵
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordPath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Stops between -0.8 and -0.6; timing as case 12.
                float xx16 = Random.Range(-0.8f, -0.6f);
                float yy16 = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, yy16, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(xx16, yy16, -0.01f), 0.7f, EasingEquations.Linear);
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
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(1, 1, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, yy16, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            case 17:
                //泰坦
                string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titanPath));
                titanSoldier.transform.SetParent(hitPoint, false);
                // The titan is drawn 1.5 times larger, lowered to y of -0.2, and runs in and out
                // over 0.8 seconds. Its timeline is 0.8, 0.4, 0.4 and 0.1, so 1.7 seconds pass
                // before the return.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                float xx17 = Random.Range(-1.5f, -1.3f);
                float yy17 = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7, yy17, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(xx17, yy17, -0.01f), 0.8f, EasingEquations.Linear);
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
                yield return new WaitForSeconds(0.1f);
                // Flipping back keeps the 1.5 magnitude; a value of 1 here would shrink the titan
                // as it leaves.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, yy17, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19:
                //新撞击船
                string ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                // Ship cases load a full battle unit prefab chosen by Mold rather than an effect.
                // The ship receives the enemy troop through IFightUnit.SetTroop before it moves.
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramPath));
                ramShip.transform.SetParent(hitPoint, false);
                // A scale of -2 mirrors the ship and doubles its size. It starts far off at x of
                // -20 and y of 0.25.
                ramShip.transform.localScale = new Vector3(-2f, 2f, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float x19 = Random.Range(-1.6f, -1.4f);
                float y19 = 0.25f;
                ramShip.transform.localPosition = new Vector3(-20, y19, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every animator under the lastFire child plays lastFireBig while the ship charges
                // in. The prefab's first child must contain an object named lastFire, or Find
                // returns null and this line throws.
                Animator[] anims = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in anims)
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(x19, y19, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented under the first child of weapon1, so it moves with
                // the ship and is destroyed along with it.
                GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                effect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ships use the larger blast instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship retreats only to x of -12, over 0.6 seconds, and cleanup is scheduled
                // with the same 0.6.
                ramShip.transform.MoveToLocal(new Vector3(-12f, y19, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20:
                //新钻头船
                string drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2f, 2f, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // The drill ship stops farther out, with x between -2.2 and -1.8, and waits 0.2
                // rather than 0.1 seconds after contact before the blast. Otherwise it follows
                // case 19.
                float x20 = Random.Range(-2.2f, -1.8f);
                float y20 = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, y20, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] anims2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in anims2)
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(x20, y20, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject effect2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                effect2.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-12f, y20, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            default:
                break;
        }
        // Runs after whichever case played, so a kill ends with the large blast at the hit point
        // and the dead state. EnemyHit does not finish until ActiveFalse has hidden the slot 1.5
        // seconds later.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }


    /// <summary>
    /// Waits 1.5 seconds so the dead animation plays before the slot is hidden. After that, every
    /// loop here skips the slot.
    /// </summary>
    private IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    /// <summary>
    /// Stores the troop and decides how many slots to show from its share of MaxPower: above 0.667
    /// gives three, above 0.334 gives two, and anything else one. With MaxPower 300 the cut-offs
    /// are 200.1 and 100.2. Power 201 shows three, 200 shows two, 100 shows one, and zero power
    /// still shows one.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        // All three are reactivated first, then trimmed.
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
            soldiers[2].SetActive(false);
        }
        else
        {
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }
        // All three bodies are tinted, including inactive ones.
        for (int i = 0; i < 3; i++)
        {
            // Each entry of bodys needs a SwapColor component. The unclamped troop.Faction is
            // passed here, unlike the clamped enemy faction in EnemyHit.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }

    }

    /// <summary>
    /// Recomputes the count with the same thresholds as SetTroop from the troop's current power. It
    /// can differ from soldierCount if the power changed after SetTroop ran, and it ignores which
    /// soldiers are active.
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
        return 1;
    }

    //击中特效
    private IEnumerator HitEffect(Transform hitPoint)
    {
        // Spawns the small impact at the hit point, offset up to 0.1 in x and y, then yields until
        // SelfDestroy finishes after 0.7 seconds. Callers start it without waiting, so it runs
        // alongside the rest of their sequence.
        GameObject eff = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        eff.transform.SetParent(hitPoint, false);
        eff.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        eff.transform.localPosition = new Vector3(x, y, 0);
        eff.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(eff, 0.7f));
    }

    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        // Same as HitEffect, with the blustS prefab, the blust state and the big blast sound; it
        // is used for ship impacts.
        GameObject eff = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        eff.transform.SetParent(hitPoint, false);
        eff.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        eff.transform.localPosition = new Vector3(x, y, 0);
        eff.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(eff, 0.7f));
    }
}
