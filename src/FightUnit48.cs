/*
 * Animates one three-soldier unit in a fight scene: the soldiers run in, stand, charge off, and
 * react when an enemy weapon hits them, using effects, projectiles, close-combat soldiers or
 * ramming ships loaded from Resources. Per-soldier data is kept in parallel arrays indexed 0 to 2:
 * the soldiers, their animators, their hit anchors and the three position tables. SetTroop sets
 * the stored troop and soldierCount, which every loop reads, so the other methods depend on it
 * having run. The isLeave flag links Attack to Stand, so a Stand that follows an Attack first runs
 * the soldiers back in. Each public method is a coroutine that waits for its own tweens, so a
 * caller can yield on it to stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class FightUnit48 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Soldier objects, in the same index order as the position tables and commonAnims. Whether
    /// each one is active decides whether it is animated and whether it can be chosen as a hit
    /// target. SetTroop uses indices 0 to 2, so three entries are needed.
    /// </summary>
    public GameObject[] soldiers;

    /// <summary>
    /// Off-screen start positions at positive x. Move, and Stand after an Attack, snap soldier i to
    /// beginPoints[i] and tween it to standPoints[i].
    /// </summary>
    private Vector3[] beginPoints = {
        new Vector3(6, -0.03f, 0),
        new Vector3(6.8f, -0.46f, -0.2f),
        new Vector3(4.4f, 0.43f, 0.2f),
    };

    /// <summary>
    /// Resting positions. Stand and EnemyHit snap active soldiers here, so they always start from a
    /// known place.
    /// </summary>
    private Vector3[] standPoints = {
        new Vector3(0f, -0.03f, 0),
        new Vector3(-0.7f, -0.46f, -0.2f),
        new Vector3(-0.6f, 0.43f, 0.2f),
    };

    /// <summary>
    /// Targets at large negative x that Attack sends the soldiers toward. They are not used
    /// anywhere else, because a later Stand restarts the soldiers from beginPoints.
    /// </summary>
    private Vector3[] leavePoints = {
        new Vector3(-12f, -0.03f, 0),
        new Vector3(-15.7f, -0.46f, -0.2f),
        new Vector3(-10.6f, 0.43f, 0.2f),
    };

    /// <summary>
    /// Renderers whose SwapColor component SetTroop tints with the troop's faction.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];

    public Transform[] weaponPoints;

    /// <summary>
    /// Per-soldier anchors. Every hit effect, projectile and spawned attacker is parented under the
    /// chosen soldier's anchor with SetParent(..., false), so all their local coordinates, such as
    /// the -7 or -20 start x, are measured from that soldier.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// Per-soldier animators. This file drives them with the states "move", "assault", "hit" and
    /// "dead".
    /// </summary>
    public Animator[] commonAnims;

    /// <summary>
    /// Troop stored by SetTroop. SoldierNum reads it and SetTroop uses its faction.
    /// </summary>
    private Troop troop;

    /// <summary>
    /// Number of leading soldiers the loops visit: 1, 2 or 3 after SetTroop, and 0 before it. It is
    /// not lowered when ActiveFalse hides a soldier; the activeSelf checks skip that soldier
    /// instead.
    /// </summary>
    int soldierCount = 0;

    /// <summary>
    /// True between an Attack and the next Move or Stand, meaning the soldiers were last sent
    /// toward leavePoints.
    /// </summary>
    bool isLeave = false;
    /// <summary>
    /// Plays the entry run. Each active soldier starts the move animation, is snapped to its begin
    /// point and tweens linearly to its stand point over 1 s. The method then waits the same 1 s,
    /// so a caller that yields on it resumes when they arrive.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // The snap comes before the tween so the run always covers the same path, wherever
                // the soldier was left.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1f, EasingEquations.Linear);
            }
        }
        // The soldiers are now heading for their stand points, so a later Stand must not replay
        // the return run.
        isLeave = false;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Puts the unit in its idle pose. If an Attack came last, the active soldiers first reappear
    /// at beginPoints and charge back to standPoints in 0.5 s, half the time Move takes. In every
    /// case each active soldier then gets the move animation and an exact snap to its stand point.
    /// </summary>
    public IEnumerator Stand()
    {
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
            // The flag is cleared only after the return run's wait, so the whole run plays before
            // the pose below is applied.
            isLeave = false;
        }

        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // This snap leaves the soldier exactly on its stand point, whether or not the
                // return run was played.
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        // Yielding a plain value makes Unity resume the coroutine on the next frame, so Stand
        // takes about one frame when no return run is needed.
        yield return 0;
    }

    /// <summary>
    /// Charges the active soldiers off toward leavePoints over 1 s with the assault animation, then
    /// waits 1 s. The sound plays once per active soldier, so three soldiers start three
    /// overlapping copies. Setting isLeave makes the next Stand bring them back in.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                // The tween starts from wherever the soldier is now, normally its stand point, and
                // no snap is applied first.
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        isLeave = true;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Plays one enemy attack landing on this unit. All active soldiers are reset to the stand pose
    /// and one of them is picked at random as the target. enemyWeapon.id chooses the effect; an id
    /// with no case plays no effect, but the dead branch below still runs. dead decides whether the
    /// target goes back to its move animation and whether the death blast and hiding follow. In the
    /// close-combat and ramming cases the method returns while the attacker is still retreating;
    /// its removal is left to SelfDestroy.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Gathers the indices of the soldiers that are still visible, so a hidden soldier is never
        // chosen as the target.
        List<int> aliveIndex = new List<int>() { };
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                aliveIndex.Add(i);
            }
        }
        // A faction above 16 is replaced by 0 before it is passed to SwapColor on spawned
        // close-combat soldiers. For example, 20 becomes 0 and 16 stays 16. The ramming cases pass
        // the whole troop instead and do not use this value.
        int faction=enemy.Faction;
        if (faction > 16)
        {
            faction = 0;
        }
        // Random.Range with int arguments excludes the upper bound, so with two visible soldiers
        // at indices 0 and 2 the list is [0, 2] and the roll picks position 0 or 1. At least one
        // soldier must be active, or the empty list is indexed.
        int hitSoldier = aliveIndex[Random.Range(0,aliveIndex.Count)];
        Transform hitPoint = hitPoints[hitSoldier];
        switch (enemyWeapon.id)
        {
            // Beam hit, with no travel: the effect appears on the target at once together with
            // HitEffect. After 0.1 s its removal is scheduled for 1 s later, and the target plays
            // hit for 0.3 s. Unlike the melee cases, the target returns to move even when dead;
            // the dead animation replaces it afterwards.
            case 1:
                GameObject spear = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;

                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 1, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");

                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);

                StartCoroutine(FightController.SelfDestroy(spear, 1f));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            // Shell projectile. It spawns 10 units left of the target, mirrored on x, and flies
            // linearly for 0.5 s. On arrival it is destroyed and replaced by HitEffect, and the
            // target shows hit for 0.3 s.
            case 6:
                GameObject cannon = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-1, 1, 1);
                // The stop point falls 1.0 to 1.2 units left of the anchor, for example -1.1, so
                // the shell ends just short of the soldier. The y offset of up to ±0.1 is applied
                // to both start and end, so the flight path stays level.
                float cannonX = Random.Range(-1.2f, -1f);
                float cannonY = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, cannonY, 0);
                cannon.transform.MoveToLocal(new Vector3(cannonX, cannonY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            // Same flight and timing as case 6, but the stop range is closer (-0.6 to -0.4) and
            // the prefab's own animator plays "fly" while it travels.
            case 7:
                GameObject missle = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                float missleX = Random.Range(-0.6f, -0.4f);
                float missleY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, missleY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(missleX, missleY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            // Identical in path, timing and stop range to case 6; only the prefab differs.
            case 8:
                GameObject fort = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1, 1, 1);
                float fortX = Random.Range(-1.2f, -1f);
                float fortY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, fortY, 0);
                fort.transform.MoveToLocal(new Vector3(fortX, fortY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            // Identical in path, timing and stop range to case 6; only the prefab differs.
            case 9:
                GameObject rail = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1, 1, 1);
                float railX = Random.Range(-1.2f, -1f);
                float railY = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, railY, 0);
                rail.transform.MoveToLocal(new Vector3(railX, railY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            // Same timing as case 1, with the wave prefab and sound.
            case 10:
                GameObject wave = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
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
            // Close-combat attacker. The prefab path ends in the enemy unit's Mold, so Mold 5
            // loads ".../CloseSoldiers/unit5". The soldier spawns 7 units left of the target,
            // mirrored and tinted, and runs in for 0.7 s. It attacks, and 0.4 s later the hit
            // lands and the target shows hit for 0.3 s. After 0.1 s more it turns round and runs
            // back out. Cases 12 to 17 follow the same pattern with other stop ranges and delays.
            case 11:
                string bigBlade = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = GameObject.Instantiate(Resources.Load(bigBlade)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                // Uses the faction clamped above.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // The stop point lies 0.3 to 0.5 units left of the anchor, which sets how close
                // the attacker stands when it swings.
                float bladeX = Random.Range(-0.5f,-0.3f);
                float bladeY = 0;
                // A z of -0.01 places the attacker slightly in front of objects at z 0 under the
                // same anchor.
                bladeSoldier.transform.localPosition = new Vector3(-7, bladeY, -0.01f);
                // The animator sits on the prefab's first child, so each CloseSoldiers prefab must
                // keep that layout.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bladeX,bladeY,-0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");

                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A dying target is left in its hit pose here, so the dead animation in the branch
                // below follows without a flash of "move".
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // Setting the x scale back to positive mirrors the attacker again, turning it
                // round for the retreat.
                bladeSoldier.transform.localScale = new Vector3(1, 1, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, bladeY, -0.01f), 0.7f, EasingEquations.Linear);
                // Removal is timed to match the 0.7 s retreat tween, so the attacker disappears as
                // it gets back to its start point.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            // Like case 11, but the strike lands 0.3 s after the attack starts and the target
            // holds hit for 0.4 s. The total is still 0.7 s, but the impact comes earlier.
            case 12:
                string axe = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = GameObject.Instantiate(Resources.Load(axe)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1, 1, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                // The stop point lies 0.45 to 0.6 units left of the anchor.
                float axeX = Random.Range(-0.6f, -0.45f);
                float axeY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, axeY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axeX, axeY, -0.01f), 0.7f, EasingEquations.Linear);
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
                axeSoldier.transform.MoveToLocal(new Vector3(-7, axeY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            // Same timing as case 11 (0.4 s to impact, 0.3 s of hit), with a stop point 0.5 to 0.7
            // units left and the blade sound.
            case 13:
                string spearCloser = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = GameObject.Instantiate(Resources.Load(spearCloser)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1, 1, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                float spearX = Random.Range(-0.7f, -0.5f);
                float spearY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, spearY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spearX, spearY, -0.01f), 0.7f, EasingEquations.Linear);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7, spearY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;
            // Same timing as case 12 (0.3 s to impact, 0.4 s of hit), with a stop point 0.5 to
            // 0.65 units left.
            case 14:
                string dagger = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = GameObject.Instantiate(Resources.Load(dagger)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1, 1, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float daggerX = Random.Range(-0.65f, -0.5f);
                float daggerY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, daggerY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(daggerX, daggerY, -0.01f), 0.7f, EasingEquations.Linear);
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
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, daggerY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            // Same timing as case 12, with a stop point 1.0 to 1.3 units left, so this attacker
            // strikes from further away.
            case 15:
                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = GameObject.Instantiate(Resources.Load(halberdPath)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1, 1, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                float halberdX = Random.Range(-1.3f, -1f);
                float halberdY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, halberdY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberdX, halberdY, -0.01f), 0.7f, EasingEquations.Linear);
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
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, halberdY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            // Same timing as case 12, with a stop point 0.6 to 0.8 units left.
            case 16:
                string sword = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = GameObject.Instantiate(Resources.Load(sword)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1, 1, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float swordX = Random.Range(-0.8f, -0.6f);
                float swordY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, swordY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swordX, swordY, -0.01f), 0.7f, EasingEquations.Linear);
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
                swordSoldier.transform.MoveToLocal(new Vector3(-7, swordY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            // Larger attacker: scaled 1.5, lowered to y -0.2, with a stop point 1.3 to 1.5 units
            // left. Its run-in and retreat each take 0.8 s, and it waits 0.4 s to impact and holds
            // hit for 0.4 s.
            case 17:
                string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = GameObject.Instantiate(Resources.Load(titanPath)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float titanX = Random.Range(-1.5f, -1.3f);
                float titanY = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7, titanY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titanX, titanY, -0.01f), 0.8f, EasingEquations.Linear);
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
                // Keeps the 1.5 size while turning round by making the x scale positive.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, titanY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ramming ship. A full fight-unit prefab picked by Mold is spawned 20 units left,
            // mirrored at double size, and configured from the enemy troop. It rams in for 0.8 s
            // to a point 1.4 to 1.6 units left, a ram effect is attached, and 0.1 s later the
            // large blast plays on the target. It then backs off to x -12 over 0.6 s and is
            // removed when that tween ends.
            case 19:
                string ramName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = GameObject.Instantiate(Resources.Load(ramName)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2, 2, 1);
                // The spawned unit is set up through the same IFightUnit interface this class
                // implements, so it builds its own look from the enemy troop.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ramX = Random.Range(-1.6f, -1.4f);
                float ramY = 0.25f;
                ramShip.transform.localPosition = new Vector3(-20, ramY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every animator under the ship's "lastFire" child plays "lastFireBig", and the
                // loop handles any number of them. The ship prefab must have children named
                // "lastFire" and "weapon1" under its first child.
                Animator[] aniRam = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < aniRam.Length; i++)
                {
                    aniRam[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ramX, ramY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEff = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                // The effect is parented under the first child of "weapon1", so it moves with the
                // ship.
                ramEff.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat ends at -12, not the -20 start, and removal is timed to the same 0.6
                // s.
                ramShip.transform.MoveToLocal(new Vector3(-12, ramY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same as case 19, except the ship stops further out (1.8 to 2.2 units left), uses the
            // drill effect and waits 0.2 s instead of 0.1 s before the blast.
            case 20:
                string drillName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = GameObject.Instantiate(Resources.Load(drillName)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2, 2, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float drillX = Random.Range(-2.2f, -1.8f);
                float drillY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20, drillY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] aniDrill = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < aniDrill.Length;i++)
                {
                    aniDrill[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drillX, drillY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEff = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drillEff.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-12, drillY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // A killed target gets the large blast on its anchor and the dead animation. Waiting on
        // ActiveFalse keeps EnemyHit running 1.5 s longer, so the caller resumes only after the
        // soldier is hidden.
        if (dead)
        {
            GameObject blust = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }

    /// <summary>
    /// Hides the given soldier after 1.5 s, long enough for the death animation to be seen. From
    /// then on the activeSelf checks drop it from every loop and from target selection, until
    /// SetTroop reactivates it.
    /// </summary>
    IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    /// <summary>
    /// Shows one, two or three soldiers according to currentPower as a share of MaxPower. Above
    /// 0.667 gives 3, above 0.334 gives 2, and anything else, including zero, gives 1. With
    /// MaxPower 300, a power of 201 shows 3, exactly 200 shows 2, and exactly 100 shows 1, because
    /// both comparisons are strict.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        // All three are reactivated first, then the count is applied.
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        // Only the leading soldiers stay visible, so soldierCount and the active flags agree. The
        // loops in the other methods rely on this.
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
        // Colours are applied to all three bodies, hidden ones included.
        for (int i = 0; i < 3; i++)
        {
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }

    /// <summary>
    /// Uses the same thresholds as SetTroop, but reads the stored troop's values each time it is
    /// called instead of returning soldierCount. It does not count soldiers hidden by ActiveFalse.
    /// </summary>
    public int SoldierNum()
    {
        if (troop.currentPower > troop.MaxPower * 0.667)
        {
            return 3;
        }
        if (troop.currentPower > troop.MaxPower * 0.334)
        {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// Small impact burst on the given anchor, scaled 1.5 and offset randomly by up to ±0.1 on x
    /// and y, so repeated hits do not overlap exactly. Callers start it without yielding, so it
    /// runs alongside their own timing; the coroutine ends when the 0.8 s self-destroy finishes.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hitEffect = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float rndX = Random.Range(-0.1f, 0.1f);
        float rndY = Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(rndX, rndY, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.8f));
    }

    /// <summary>
    /// Large version of HitEffect, used by the ramming cases. It loads the same blast prefab as the
    /// death branch but adds the same ±0.1 jitter, plays "blust" and is removed after 0.7 s.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hitEffect = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1);
        float rndX = Random.Range(-0.1f, 0.1f);
        float rndY = Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(rndX, rndY, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));

    }
}
