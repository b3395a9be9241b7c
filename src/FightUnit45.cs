/*
 * Animates a squad of up to three soldiers through the IFightUnit battle steps, using Unity
 * coroutines. SetTroop must run first: it stores the troop, turns on one to three soldiers
 * according to current versus maximum power, and recolors the bodies. Move, Stand and Attack slide
 * each active soldier between three parallel position tables. The isLeave flag tells Stand when
 * Attack has sent the squad off the left side, so Stand brings it back in from the right. EnemyHit
 * resets the squad, picks one active soldier at random and plays an incoming effect chosen by the
 * enemy weapon id. On a fatal hit it ends with a death blast and hides that soldier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

public class FightUnit45 : MonoBehaviour, IFightUnit
{


    /// <summary>
    /// Index-aligned with hitPoints and commonAnims: soldier i is hit at hitPoints[i] and animated
    /// by commonAnims[i]. SetTroop touches indices 0 to 2, so each array needs at least three
    /// entries. A soldier's activeSelf is the only record of whether it still stands, and every
    /// loop skips inactive ones.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Parent transforms for incoming effects. Every spawned projectile, attacker or blast is
    /// placed relative to the chosen soldier's entry here.
    /// </summary>
    public Transform[] hitPoints;
    public Animator[] commonAnims;

    /// <summary>
    /// Set only by SetTroop and read by SoldierNum, so SoldierNum needs SetTroop to have run.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Number of soldier slots the loops visit (1 to 3), fixed by SetTroop from the power ratio. It
    /// is not lowered when EnemyHit hides a dead soldier; the activeSelf checks skip that slot
    /// instead.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// True after Attack has run the squad to leavePoints, until Move or Stand brings it back.
    /// Stand reads it to decide whether to replay the entrance.
    /// </summary>
    private bool isLeave = false;
    public SpriteRenderer[] bodys = new SpriteRenderer[3];

    /// <summary>
    /// Entry points to the right of the stand line. Slot i keeps the same y and z in beginPoints,
    /// standPoints and leavePoints, so every move below is horizontal only. For slot 0, Move
    /// travels from x 6 to x 0 over its 1-second duration.
    /// </summary>
    private Vector3[] beginPoints = new Vector3[3]
    {
        new Vector3(6,-0.03f,0),
        new Vector3(6.8f,-0.46f,-0.2f),
        new Vector3(4.4f,0.43f,0.2f)
    };

    private Vector3[] standPoints = new Vector3[3]
    {
        new Vector3(0,-0.03f,0),
        new Vector3(-0.7f,-0.46f,-0.2f),
        new Vector3(-0.6f,0.43f,0.2f)
    };

    /// <summary>
    /// Exit points to the left. Attack runs soldiers here, for example slot 0 from x 0 to x -12, 12
    /// units in one second.
    /// </summary>
    private Vector3[] leavePoints = new Vector3[3]
    {
        new Vector3(-12,-0.03f,0),
        new Vector3(-15.7f,-0.46f,-0.2f),
        new Vector3(-10.6f,0.43f,0.2f)
    };



    #region IFightUnit Methods

    /// <summary>
    /// Entrance: places each active soldier at its begin point and starts MoveToLocal toward its
    /// stand point with duration 1. It then waits the same 1 second, so the caller resumes once the
    /// squad has arrived. It clears isLeave because the squad is back in place.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; ++i)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // Snapping to the begin point first makes the entrance start from the same spot,
                // wherever the soldier was left.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1, EasingEquations.Linear);
            }
        }
        isLeave = false;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Settles the squad in its standing pose. If the previous step was Attack, the soldiers are
    /// off to the left, so they re-enter from the right at twice Move's pace (same distance, 0.5
    /// duration) before the normal settle.
    /// </summary>
    public IEnumerator Stand()
    {
        if (isLeave)
        {
            for (int i = 0; i < soldierCount; ++i)
            {
                if (soldiers[i].activeSelf)
                {
                    commonAnims[i].Play("assault");
                    soldiers[i].transform.localPosition = beginPoints[i];
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);
                }
            }
            yield return new WaitForSeconds(0.5f);
            // Cleared only after the half-second wait, so the flag stays true while the re-entry
            // is still moving.
            isLeave = false;
        }
        // Runs in both branches and snaps each active soldier exactly onto its stand point, so the
        // final position does not depend on where the re-entry move left it.
        for (int i = 0; i < soldierCount; ++i)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
    }

    /// <summary>
    /// Charge: every active soldier plays assault and runs to its leave point with duration 1, and
    /// the wait matches that duration. The assault sound is played inside the loop, so it fires
    /// once per active soldier.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < soldierCount; ++i)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        // Marks the squad as gone, so the next Stand re-enters it from beginPoints.
        isLeave = true;
        yield return new WaitForSeconds(1f);

    }

    /// <summary>
    /// Plays one incoming hit on this squad. It resets active soldiers to their stand points and
    /// collects their indices, then picks one at random as the target. It plays the sequence for
    /// enemyWeapon.id and, when dead is true, finishes with a blast, the dead animation and
    /// deactivation of that soldier. A weapon id with no case goes straight to the dead check.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // At least one soldier must be active, because the random pick below indexes this list.
        List<int> aliveSoldier = new List<int>();
        for (int i = 0; i < soldierCount; ++i)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                aliveSoldier.Add(i);
            }

        }

        // Faction values above 16 fall back to 0 before they reach SwapColor.Show on the spawned
        // attackers.
        int faction = enemy.Faction;
        if (faction > 16) faction = 0;

        // The integer Random.Range excludes its upper bound, so every entry can be picked.
        // Example: soldiers 0 and 2 active gives aliveSoldier [0, 2], and Range(0, 2) returns 0 or
        // 1, selecting soldier 0 or soldier 2.
        int hitSoldier = aliveSoldier[UnityEngine.Random.Range(0, aliveSoldier.Count)];

        Transform hitPoint = hitPoints[hitSoldier];


        // The cases take three shapes. Ids 1 and 10 play an effect on the spot. Ids 6 to 9 fly a
        // shell in from local x -10 with a 0.5 duration. Ids 11 to 17 and 19 to 20 spawn an
        // attacker model chosen by enemy.unit.Mold that runs in, strikes and runs back out.
        switch (enemyWeapon.id)
        {
            case 1://矛射
                // SetParent with false keeps the prefab's local values, so the effect is
                // positioned relative to the target's hit point.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 1, 1);
                spear.GetComponent<Animator>().Play("hit");

                SoundController.Instance.PlaySound("Effect/Fight/spear");

                StartCoroutine(HitEffect(hitPoint));
                // The short wait puts the soldier's hit animation just behind the effect. The
                // spear's removal goes to FightController.SelfDestroy with 1 and is not waited on.
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear, 1f));

                commonAnims[hitSoldier].Play("hit");

                yield return new WaitForSeconds(0.3f);
                // There is no dead check here: the soldier returns to move, and the dead block
                // after the switch then plays dead over it.
                commonAnims[hitSoldier].Play("move");
                break;

            case 6://加农炮
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));

                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                cannon.transform.SetParent(hitPoint, false);
                // Negative x scale mirrors the shell. It starts 10 units left of the hit point at
                // a random height within ±0.1 and stops just left of it, at x between -1.2 and -1.
                cannon.transform.localScale = new Vector3(-1, 1, 1);
                // randomX and randomY are declared in this section and reused by later ones; C#
                // allows this because all switch sections share one scope. Each section assigns
                // them before reading.
                float randomX = UnityEngine.Random.Range(-1.2f, -1f);
                float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, randomY, 0);
                cannon.transform.MoveToLocal(new Vector3(randomX, randomY, 0), 0.5f, EasingEquations.Linear);

                // Waiting the full 0.5 flight duration means the impact effect and Destroy happen
                // when the shell reaches its end point.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 7://导弹
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));

                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                // Stops closer to the target than the other shell cases, at x between -0.6 and
                // -0.4.
                randomX = UnityEngine.Random.Range(-0.6f, -0.4f);
                randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, randomY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(randomX, randomY, 0), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 8://远程加农炮
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));

                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1, 1, 1);
                randomX = UnityEngine.Random.Range(-1.2f, -1f);
                randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, randomY, 0);
                fort.transform.MoveToLocal(new Vector3(randomX, randomY, 0), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 9://轨道炮
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));

                SoundController.Instance.PlaySound("Effect/Fight/bombFly");

                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1, 1, 1);
                randomX = UnityEngine.Random.Range(-1.2f, -1f);
                randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, randomY, 0);
                rail.transform.MoveToLocal(new Vector3(randomX, randomY, 0), 0.5f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);

                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 10://法师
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
            case 11://骑士
                // The attacker prefab path ends with the enemy's Mold value, and ids 11 to 17 all
                // use this pattern.
                string knightPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject knightSoldier = (GameObject)Instantiate(Resources.Load(knightPath));
                knightSoldier.transform.SetParent(hitPoint, false);
                knightSoldier.transform.localScale = new Vector3(-1, 1, 1);
                // Recolored with the clamped faction computed above.
                knightSoldier.GetComponent<SwapColor>().Show(faction);
                randomX = UnityEngine.Random.Range(-0.5f, -0.3f);
                randomY = 0;
                // Starts 7 units left of the target at z -0.01 with y fixed at 0. It stops 0.3 to
                // 0.5 units left of the hit point.
                knightSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                // Child 0 of the prefab must carry the Animator that plays assault and attack.
                knightSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                knightSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                knightSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");

                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");

                // Timing from spawn: 0.7 s run, 0.4 s swing, then the hit, 0.3 s and 0.1 s. The
                // attacker turns back 1.5 s in.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);

                // On a fatal hit the soldier stays in hit, so the dead animation after the switch
                // follows directly.
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);

                // Restoring positive x scale flips the attacker for the retreat to x -7.
                // SelfDestroy gets the same 0.7 as the move duration.
                knightSoldier.transform.localScale = new Vector3(1, 1, 1);
                knightSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                knightSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(knightSoldier, 0.7f));

                break;
            case 12://狼骑兵
                string raiderPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;

                GameObject raiderSoldier = (GameObject)Instantiate(Resources.Load(raiderPath));
                raiderSoldier.transform.SetParent(hitPoint, false);
                raiderSoldier.transform.localScale = new Vector3(-1, 1, 1);
                raiderSoldier.GetComponent<SwapColor>().Show(faction);
                
                // The melee cases differ mainly in stop range and timings. Here the swing is 0.3 s
                // and the recoil 0.4 s, still 1.5 s before the retreat.
                randomX = UnityEngine.Random.Range(-0.6f, -0.45f);
                randomY = 0;
                raiderSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                raiderSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                raiderSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);

                raiderSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");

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

                raiderSoldier.transform.localScale = new Vector3(1, 1, 1);
                raiderSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                raiderSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(raiderSoldier, 0.7f));
                break;
            case 13://枪骑兵
                string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spearPath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                randomX = UnityEngine.Random.Range(-0.7f, -0.5f);
                randomY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                spearSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.7f, EasingEquations.Linear);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            case 14://短剑兵
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordPath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                randomX = UnityEngine.Random.Range(-0.65f, -0.5f);
                randomY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                swordSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.7f, EasingEquations.Linear);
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

                swordSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            case 15://戟士
                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberdPath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                // Stops farther out than the other melee cases, 1 to 1.3 units short of the
                // target.
                randomX = UnityEngine.Random.Range(-1.3f, -1f);
                randomY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                halberdSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.7f, EasingEquations.Linear);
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

                halberdSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            case 16://重剑
                string titanSwordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordTitanSoldier = (GameObject)Instantiate(Resources.Load(titanSwordPath));
                swordTitanSoldier.transform.SetParent(hitPoint, false);
                swordTitanSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordTitanSoldier.GetComponent<SwapColor>().Show(faction);
                randomX = UnityEngine.Random.Range(-0.8f, -0.6f);
                randomY = 0;
                swordTitanSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                swordTitanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                swordTitanSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);

                swordTitanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");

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

                swordTitanSoldier.transform.localScale = new Vector3(1, 1, 1);
                swordTitanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                swordTitanSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordTitanSoldier, 0.7f));
                break;
            case 17://巨剑
                string titanOne1Path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titanOne1Path));
                titanSoldier.transform.SetParent(hitPoint, false);
                // Scaled 1.5 on both axes (mirrored on x) and placed 0.2 lower. Its run and
                // retreat use 0.8 instead of 0.7, giving 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s before it
                // turns back.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                randomX = UnityEngine.Random.Range(-1.5f, -1.3f);
                randomY = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                titanSoldier.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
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
                // Keeps the 1.5 size while flipping x back for the retreat.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);

                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19://破船炮
                // Ids 19 and 20 load a full fight unit prefab rather than an effect. It is
                // mirrored, doubled in size, and given the enemy troop through IFightUnit.SetTroop
                // before it moves.
                string ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramPath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                randomX = UnityEngine.Random.Range(-1.6f, -1.4f);
                randomY = 0.25f;
                // Enters from x -20, farther out than the melee attackers, at a fixed y of 0.25,
                // and stops 1.4 to 1.6 units short.
                ramShip.transform.localPosition = new Vector3(-20, randomY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Child 0 must contain a child named lastFire, and every Animator under it plays
                // lastFireBig.
                foreach (Animator a in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    a.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                ramShip.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The impact effect goes under the first child of weapon1 inside child 0, so it
                // moves with the ship.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);

                SoundController.Instance.PlaySound("Effect/Fight/ram");

                yield return new WaitForSeconds(0.1f);
                // Ship hits use the big blast coroutine instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);

                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Retreats to x -12 without flipping scale. SelfDestroy uses the same 0.6 as the
                // move.
                ramShip.transform.MoveToLocal(new Vector3(-12, randomY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20://钻头炮
                string drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                randomX = UnityEngine.Random.Range(-2.2f, -1.8f);
                randomY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, randomY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (Animator a in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    a.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                drillShip.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);

                SoundController.Instance.PlaySound("Effect/Fight/ram");

                // Waits 0.2 s here, against 0.1 s for id 19, before the blast.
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
                drillShip.transform.MoveToLocal(new Vector3(-12, randomY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }


        // Runs after every case, including ids with no case, so a fatal hit ends with this blast
        // and the dead animation.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));

            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");

            blust.transform.SetParent(hitPoint, false);
            // Same blustS prefab and blust state as HitEffectBig, at 1.5 scale on the target's hit
            // point.
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            commonAnims[hitSoldier].Play("dead");

            // Yielding on ActiveFalse keeps EnemyHit running until the soldier is hidden, 1.5 s
            // after the dead animation starts.
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }

    /// <summary>
    /// Hides soldier num after 1.5 s so the dead animation can play first. After that, the
    /// activeSelf checks leave it out of every loop.
    /// </summary>
    private IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    /// <summary>
    /// Must run before the other methods. It stores the troop and sets soldierCount from
    /// currentPower as a share of MaxPower: above 0.667 gives three soldiers, above 0.334 two,
    /// otherwise one. Example with MaxPower 300: currentPower 201 is above 200.1, so three. 200 is
    /// not, but it is above 100.2, so two. 100 gives one.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        // All three are reactivated first, then the surplus is hidden.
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

        // Loops over all three bodies, including hidden ones.
        for (int i = 0; i < 3; i++)
        {
            // Uses troop.Faction directly, without the above-16 fallback that EnemyHit applies to
            // enemies.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }

    /// <summary>
    /// Recomputes the count with the same thresholds as SetTroop from the stored troop's current
    /// values. It can differ from soldierCount if the power changed after SetTroop, and it ignores
    /// soldiers hidden by EnemyHit.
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

    #endregion

    #region Support Methods

    /// <summary>
    /// Small impact burst at the hit point, offset at random by up to 0.1 on x and y. Callers start
    /// it without waiting, so it runs alongside the soldier's hit animation. The coroutine ends by
    /// yielding FightController.SelfDestroy with 0.7.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hit = GameObject.Instantiate((GameObject)Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        var randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
        var randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(randomX, randomY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// Larger variant used by the ship cases: blustS prefab, blust state and the big blast sound.
    /// It uses the same random offset and the same 0.7 argument to SelfDestroy.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hit = GameObject.Instantiate((GameObject)Resources.Load("Prefabs/Battle/FightEffect/blustS"));

        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        var randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
        var randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(randomX, randomY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }
    #endregion
}
