/*
 * Animates one fight unit of up to three soldiers in a battle scene, through coroutines the caller
 * runs in order. SetTroop sets how many soldiers show from the troop's power ratio and tints them.
 * Move walks them from their begin points to their stand points. Attack runs them on to their
 * leave points and sets isLeave, so the next Stand replays a short entry first. EnemyHit plays the
 * incoming blow chosen by the enemy weapon's id on one random active soldier, and when dead is
 * true it switches that soldier off after a blast. The soldiers, hitPoints, commonAnims and bodys
 * arrays and the three point arrays are all indexed by the same soldier slot, 0 to 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit, so other code can spawn it from a prefab and drive it through SetTroop
/// and the coroutines; cases 19 and 20 of EnemyHit use the same interface on the enemy's own unit
/// prefab.
/// </summary>
public class FightUnit22 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Each loop bounded by soldierCount also checks activeSelf, so a slot switched off by
    /// ActiveFalse is skipped without soldierCount changing.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Anchors where incoming projectiles, melee attackers and blasts are parented; every effect
    /// position in EnemyHit is local to the chosen soldier's hit point.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// One Animator per soldier slot; the states played here are move, assault, hit and dead.
    /// </summary>
    public Animator[] commonAnims;
    /// <summary>
    /// Kept by SetTroop so SoldierNum can recompute the count from the troop's current power.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Upper bound of every soldier loop, 1 to 3, set only in SetTroop; because higher slots are
    /// switched off first, slots below this bound are the ones that can be active.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// Local start positions on the positive x side; Move and the run-in branch of Stand snap
    /// soldiers here before tweening them to standPoints.
    /// </summary>
    private Vector3[] beginPoints = new Vector3[]
    {
        new Vector3(6,-0.03f,0),
        new Vector3(6.8f,-0.46f,-0.2f),
        new Vector3(4.4f,0.43f,0.2f)
    };

    /// <summary>
    /// Resting formation near local x 0; Stand and EnemyHit snap soldiers here so a blow always
    /// lands on a soldier at a fixed place.
    /// </summary>
    private Vector3[] standPoints = new Vector3[]
    {
        new Vector3(0,-0.03f,0),
        new Vector3(-0.7f,-0.46f,-0.2f),
        new Vector3(-0.6f,0.43f,0.2f)
    };
    /// <summary>
    /// Far negative x positions that Attack runs soldiers to, which leaves them off their stand
    /// spots until the next Stand.
    /// </summary>
    private Vector3[] leavePoints = new Vector3[]
    {
        new Vector3(-12,-0.03f,0),
        new Vector3(-15.7f,-0.46f,-0.2f),
        new Vector3(-10.6f,0.43f,0.2f)
    };
    /// <summary>
    /// Tinted with the troop's faction in SetTroop; all three are tinted whatever the soldier
    /// count, and each must carry a SwapColor component.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];
    /// <summary>
    /// Set by Attack and read by Stand, so Stand knows the soldiers are at their leave points and
    /// must run back in.
    /// </summary>
    private bool isLeave = false;

    /// <summary>
    /// Each active soldier plays move and slides linearly from its begin point to its stand point
    /// over 1 second; MoveToLocal is only started here, so the 1-second wait is what holds the
    /// caller until the soldiers arrive.
    /// </summary>
    public IEnumerator Move()
    {
        for (var i = 0; i < soldierCount;i++) {
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play("move");
                // Snapping to the begin point first makes the tween start from the same place
                // whatever the soldier's last position was.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i],1, EasingEquations.Linear);
            }
        }
        // After Move the soldiers stand at their stand points, so any leave state from an earlier
        // Attack no longer applies.
        isLeave = false;
        yield return new WaitForSeconds(1);
    }
    /// <summary>
    /// If the previous Attack left the soldiers at their leave points, this first re-runs them in
    /// from the begin points in 0.5 seconds; in every case it then snaps each active soldier to its
    /// stand point with the move animation.
    /// </summary>
    public IEnumerator Stand()
    {
        if (isLeave) {
            for (var i = 0; i < soldierCount; i++) {
                if (soldiers[i].activeSelf) {
                    commonAnims[i].Play("assault");
                    soldiers[i].transform.localPosition = beginPoints[i];
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);
                }
            }
            yield return new WaitForSeconds(0.5f);
            // isLeave is cleared only after the 0.5-second wait, so if the coroutine is stopped
            // during the run-in, the next Stand repeats it.
            isLeave = false;
        }
        // This snap runs on every call, so the formation ends exactly at the stand points even
        // when no run-in happened.
        for (var i = 0; i < soldierCount; i++) {
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        // Yielding 0 waits one frame before the coroutine ends.
        yield return 0;
    }
    /// <summary>
    /// Every active soldier runs from wherever it stands to its leave point in 1 second, and the
    /// 1-second wait holds the caller until they arrive.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (var i = 0; i < soldierCount; i++) {
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1, EasingEquations.Linear);
                // The sound is started once per active soldier, so with three soldiers it starts
                // three times in the same frame.
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        // Tells the next Stand to bring the soldiers back in from their begin points.
        isLeave = true;
        yield return new WaitForSeconds(1);
    }
    //对方的士兵，对方的武器，结果
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead,bool shield,bool dodge)
    {
        // Resets each active soldier to its stand pose and position and records its slot number
        // for the random pick below.
        List<int> activeSoldiers = new List<int>();
        int hitSoldier = 0;
        for (var i = 0; i < soldierCount; i++) {
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                activeSoldiers.Add(i);
            }
        }
        // Faction values above 16 fall back to 0 before being passed to SwapColor for melee
        // attackers; values up to 16 pass through unchanged.
        int enemyFaction = enemy.Faction;
        if (enemyFaction > 16) {
            enemyFaction = 0;
        }
        // Random.Range with int arguments excludes the upper bound, so with active slots [0, 2] it
        // returns index 0 or 1 and hits slot 0 or 2. At least one soldier must be active, because
        // an empty list has no element to read.
        hitSoldier = activeSoldiers[Random.Range(0, activeSoldiers.Count)];
        Transform hitPoint = hitPoints[hitSoldier];
        // Each case spawns a different visual for the enemy weapon id; an id with no case plays no
        // blow, and only the dead branch below still runs.
        switch (enemyWeapon.id) {
            // Cases 1 and 10 play an effect prefab directly on the hit point and start the hit
            // effect at once; after 0.1 s the effect is handed to SelfDestroy with a 1-second
            // delay, and the soldier shows hit for 0.3 s before returning to move.
            case 1:
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                // Scale 1 keeps this effect unmirrored, unlike the flying shells below that use -1
                // on x.
                spear.transform.localScale = new Vector3(1,1,1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            // Cases 6 to 9 fly a shell from local x -10 on a random row to a random stop just
            // short of the soldier, then destroy it on impact. Example: posX -1.1 and posY 0.05
            // give a flight from (-10, 0.05) to (-1.1, 0.05) in 0.5 s.
            case 6:
                GameObject tauCannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                tauCannon.transform.SetParent(hitPoint, false);
                // -1 on x mirrors the prefab horizontally.
                tauCannon.transform.localScale = new Vector3(-1, 1, 1);
                // posY is shared by the start and end points, so the shell flies level.
                float posX = Random.Range(-1.2f, -1f);
                float posY = Random.Range(-0.1f, 0.1f);
                tauCannon.transform.localPosition = new Vector3(-10, posY, 0);
                tauCannon.transform.MoveToLocal(new Vector3(posX, posY,0),0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Destroy runs at the end of the 0.5 s flight, in the same frame the hit effect
                // starts.
                Destroy(tauCannon);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 7:
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                // posX and posY were declared in the case 6 section; all sections of a switch
                // share one scope, so later sections assign them without declaring them again.
                posX = Random.Range(-0.6f, -0.4f);
                posY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, posY, 0);
                // Unlike the other shells, the missile prefab has its own Animator, which plays
                // fly during the flight.
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(posX,posY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 8:
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1, 1, 1);
                posX = Random.Range(-1.2f, -1f);
                posY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, posY, 0);
                fort.transform.MoveToLocal(new Vector3(posX, posY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 9:
                GameObject railGun = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                railGun.transform.SetParent(hitPoint, false);
                railGun.transform.localScale = new Vector3(-1, 1, 1);
                posX = Random.Range(-1.2f, -1f);
                posY = Random.Range(-0.1f, 0.1f);
                railGun.transform.localPosition = new Vector3(-10, posY, 0);
                railGun.transform.MoveToLocal(new Vector3(posX, posY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(railGun);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            case 10:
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
            // Cases 11 to 17 spawn a melee soldier prefab picked by the enemy unit's Mold, tint it
            // with enemyFaction, run it in from local x -7, play attack and the hit, then turn it
            // round and run it back to -7. Example for case 11: a 0.7 s run-in, a 0.4 s swing, a
            // 0.3 s hit pose and a 0.1 s pause, so the retreat starts 1.5 s after the spawn.
            case 11:
                // With Mold 3 the path ends in unit3; the prefab must exist under Resources and
                // carry SwapColor, with an Animator on its first child.
                string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bladePath));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                bladeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                posX = Random.Range(-0.5f, -0.3f);
                posY = 0f;
                // A z of -0.01 places the attacker slightly in front of the hit point along z.
                bladeSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(posX, posY,-0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When the blow is fatal the soldier is left in its hit pose, so the dead
                // animation below follows on from it.
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // Setting the x scale back to positive turns the attacker round for its retreat
                // toward -7.
                bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, posY, -0.01f), 0.7f, EasingEquations.Linear);
                // The SelfDestroy delay equals the 0.7 s retreat, and this coroutine does not wait
                // for it, so the dead branch below overlaps the retreat.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            case 12:
                string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axePath));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                axeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                // Each melee case has its own stop range and swing timing; case 12 waits 0.3 s
                // before the hit and 0.4 s in the hit pose, the reverse of case 11.
                posX = Random.Range(-0.6f, -0.45f);
                posY = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(1, 1, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, posY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            case 13:
                string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spearPath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                spearSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                posX = Random.Range(-0.7f, -0.5f);
                posY = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(1, 1, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, posY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            case 14:
                string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(daggerPath));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                posX = Random.Range(-0.65f, -0.5f);
                posY = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(1, 1, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, posY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            case 15:
                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberdPath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                posX = Random.Range(-1.3f, -1f);
                posY = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(1, 1, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, posY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            case 16:
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordPath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                posX = Random.Range(-0.8f, -0.6f);
                posY = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(1, 1, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, posY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            // Case 17 draws its attacker at 1.5 times size and 0.2 lower, and uses 0.8 s for both
            // the run-in and the retreat.
            case 17:
                string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titanPath));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                posX = Random.Range(-1.5f, -1.3f);
                posY = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7, posY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // The retreat keeps the 1.5 size and only reverses the x sign to turn it round.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, posY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Cases 19 and 20 spawn the enemy's fight unit prefab at double size and mirrored,
            // give it the enemy troop through IFightUnit.SetTroop, fly it in from local x -20 to a
            // stop near the soldier, then send it back out to -12.
            case 19:
                string ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramPath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                posX = Random.Range(-1.6f, -1.4f);
                posY = 0.25f;
                ramShip.transform.localPosition = new Vector3(-20, posY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every Animator under the ship's lastFire child plays lastFireBig while the ship
                // flies in.
                foreach(var an in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>()) {
                    an.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is parented under the first child of the ship's weapon1
                // transform, so it moves with the ship and gets no destroy call of its own here.
                effect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ships use HitEffectBig, which plays the big blast prefab and sound instead of
                // the small hit.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship retreats only to -12, not back to its -20 start, and SelfDestroy is
                // given the same 0.6 s as the move.
                ramShip.transform.MoveToLocal(new Vector3(-12, posY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20:
                string drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // The drill stops farther out than the ram, at -2.2 to -1.8, and waits 0.2 s
                // between its effect and the hit, twice the ram's 0.1 s.
                posX = Random.Range(-2.2f, -1.8f);
                posY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, posY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach(var an in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>()) {
                    an.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(posX, posY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12, posY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // A fatal blow adds a blast on the hit point and the dead animation, then waits on
        // ActiveFalse, so the caller resumes only once the soldier is switched off 1.5 s later.
        if (dead) {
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
    /// Deactivating the soldier removes its slot from every later loop and from the random pick in
    /// EnemyHit; soldierCount itself is left unchanged.
    /// </summary>
    private IEnumerator ActiveFalse(int num) {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }
    public void SetTroop(Troop t){
        troop = t;
        // All three soldiers are turned on before the cut.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        // Compares currentPower with fixed fractions of MaxPower. Example: MaxPower 90 gives
        // cut-offs 60.03 and 30.06; power 61 shows three soldiers, 45 shows two, and 30 shows one.
        // The strict greater-than means power exactly at a cut-off falls to the lower count.
        if (t.currentPower > t.MaxPower * 0.667)
        {
            soldierCount = 3;
        }
        else if (t.currentPower > t.MaxPower * 0.334)
        {
            soldierCount = 2;
            // Higher slots are switched off first, so the remaining soldiers always fill slots
            // from 0 upward.
            soldiers[2].SetActive(false);
        }
        else {
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }
        for (var i = 0; i < 3; i++) {
            // Uses troop.Faction directly, without the fallback to 0 that EnemyHit applies to
            // enemy factions above 16.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }
    /// <summary>
    /// Uses the same cut-offs as SetTroop but reads the troop's current power, so it can differ
    /// from soldierCount and the active soldiers if the power changed after SetTroop or a soldier
    /// was switched off in EnemyHit. SetTroop must have been called first so troop is set.
    /// </summary>
    public int SoldierNum() {
        if (troop.currentPower > troop.MaxPower * 0.667) {
            return 3;
        }
        if (troop.currentPower > troop.MaxPower * 0.334) {
            return 2;
        }
        return 1;
    }
    /// <summary>
    /// Spawns the small hit effect at a random offset of up to 0.1 in x and y around the hit point,
    /// plays hit on its first child's Animator, then waits on SelfDestroy with 0.8 s. EnemyHit
    /// starts it without waiting, so the blow's own timing is unaffected.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float randX = Random.Range(-0.1f, 0.1f);
        float randY = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(randX, randY, 0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.8f));
    }
    /// <summary>
    /// Works like HitEffect but with the blustS prefab, the big blast sound, the blust state and a
    /// 0.7 s delay; the dead branch of EnemyHit uses the same prefab and sound.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint){
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float randX = Random.Range(-0.1f, 0.1f);
        float randY = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(randX, randY, 0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

}
