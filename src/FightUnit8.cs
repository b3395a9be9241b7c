/*
 * Animates a squad of up to three soldiers in a battle scene as Unity coroutines. Each coroutine
 * waits about as long as its own motion, so a caller can run them one after another. SetTroop sets
 * how many soldier slots are in play from the troop's power ratio, and it must run before the
 * other members, because the loops stop at soldierCount and SoldierNum reads the stored troop.
 * Attack sends the squad off to the left and sets isLeave, which makes the next Stand bring the
 * soldiers back in from the right before settling them. EnemyHit picks one active soldier at
 * random and plays an incoming attack chosen by the enemy weapon id; when told the soldier died,
 * it deactivates that slot so later loops skip it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every per-soldier array is indexed by slot 0, 1 or 2, so soldiers, hitPoints, shieldPoints,
/// commonAnims, bodys and the three position arrays must line up slot for slot; the loops skip
/// slots at or past soldierCount and soldiers whose GameObject was deactivated.
/// </summary>
public class FightUnit8 :MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Each of these arrays needs at least three entries in slot order, because SetTroop touches
    /// soldiers 0 to 2 directly and EnemyHit indexes hitPoints, shieldPoints and commonAnims by the
    /// chosen slot.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    public Transform[] hitPoints;
    public Transform[] shieldPoints;

    /// <summary>
    /// commonAnims[i] drives soldier i; the states played in this class are move, assault, hit,
    /// shield and dead.
    /// </summary>
    public Animator[] commonAnims;

    /// <summary>
    /// Stored by SetTroop and read again by SoldierNum, so SoldierNum follows the troop's power at
    /// the moment it is called.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Number of slots the loops visit, 1 to 3, set only by SetTroop; a soldier killed in EnemyHit
    /// is deactivated but stays counted here, and the activeSelf checks filter it out.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// True between an Attack and the next Move or Stand; it tells Stand that the soldiers were
    /// sent to leavePoints and must run back in.
    /// </summary>
    private bool isLeave=false;

    /// <summary>
    /// Each slot keeps the same y and z in beginPoints, standPoints and leavePoints, so soldiers
    /// only travel along x: they enter from the right (x 4.4 to 6.8), stand near x 0 and leave to
    /// the left (x -10.6 to -15.7).
    /// </summary>
    private Vector3[] beginPoints = {new Vector3(6f,-0.03f,0f),new Vector3(6.8f,-0.46f,-0.2f),new Vector3(4.4f,0.43f,0.2f)};
    private Vector3[] standPoints = { new Vector3(0f, -0.03f, 0f), new Vector3(-0.7f, -0.46f, -0.2f), new Vector3(-0.6f, 0.43f, 0.2f) };
    private Vector3[] leavePoints = { new Vector3(-12f, -0.03f, 0f), new Vector3(-15.7f, -0.46f, -0.2f), new Vector3(-10.6f, 0.43f, 0.2f) };

    /// <summary>
    /// Tinted by SetTroop through each body's SwapColor component; it must hold three renderers
    /// that carry one.
    /// </summary>
    public SpriteRenderer[] bodys=new SpriteRenderer[3];

    /// <summary>
    /// Marches the active soldiers from beginPoints to standPoints with a 1-second MoveToLocal and
    /// waits 1 second, so the caller's yield ends when they arrive.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                // Placing the soldier on its begin point first makes the entrance start from the
                // right even if the soldier was last left at a leave point.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1f, EasingEquations.Linear);
            }
        }

        // Clearing isLeave here means a Stand right after Move does not replay the re-entry.
        isLeave = false;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Settles the squad at standPoints; when the last action was Attack, it first runs the
    /// soldiers in from beginPoints over 0.5 seconds with the assault animation.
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
                    // Soldiers left at leavePoints on the far left are moved to the right-hand
                    // begin point, so the return plays as a fresh entrance rather than a run back
                    // across the screen.
                    soldiers[i].transform.localPosition = beginPoints[i];
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);
                }
            }

            // The wait equals the 0.5-second move, so isLeave is cleared only once the re-entry
            // has had its full time.
            yield return new WaitForSeconds(0.5f);
            isLeave = false;
        }

        // Runs in both cases: it puts each active soldier exactly on its stand point and back in
        // the move animation, whether or not a re-entry happened.
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }

        // Yielding 0 waits a single frame, so a Stand without re-entry finishes almost at once.
        yield return 0;
    }

    /// <summary>
    /// Sends every active soldier toward its leave point with the assault animation over 1 second
    /// and waits that long; the soldiers stay off to the left, and isLeave tells the next Stand to
    /// bring them back.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1f, EasingEquations.Linear);
                // The sound is started once per active soldier in the same frame, so a full squad
                // starts it three times.
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        isLeave = true;

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Plays one incoming enemy attack against this squad. It resets the active soldiers to their
    /// stand points, picks a random active soldier as the target, plays the effect for
    /// enemyWeapon.id and then the target's shield or hit reaction. When dead is true it adds an
    /// explosion, the dead animation and the deactivation of that soldier. Ids with no case skip
    /// straight to the dead check.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge)
    {
        // Collects the slot numbers of active soldiers so the target is drawn only from soldiers
        // still shown; with slots 0 and 2 active it holds [0, 2].
        List<int> shweight = new List<int>();
        for (int i = 0; i < soldierCount; i++)
        {
            if (soldiers[i].activeSelf)
            {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];

                shweight.Add(i);
            }
        }
        int faction = enemy.Faction;
        // Only factions 0 to 16 reach the attackers' SwapColor, and any higher value falls back to
        // 0; this clamped value is used only by the melee cases 11 to 17.
        if (faction > 16)
        {
            faction = 0;
        }

        // The int overload of Random.Range excludes its upper bound, so with two entries it
        // returns 0 or 1 and each active soldier is equally likely; the value taken from the list
        // is a slot number, not a list position.
        int hitSoldier =shweight[UnityEngine.Random.Range(0, shweight.Count)];
        Transform hitPoint = hitPoints[hitSoldier];

        // A shielded hit anchors every effect below to the shield point instead of the body hit
        // point, so projectiles and melee attackers stop at the shield.
        if (shield)
        {
            hitPoint = shieldPoints[hitSoldier];
        }

        // Effects are parented to hitPoint with worldPositionStays false, so every local offset
        // below is measured from the target's hit or shield point. Attackers arrive from negative
        // x, and a local x scale of -1 mirrors a prefab horizontally.
        switch (enemyWeapon.id)
        {
            // Ids 1 and 10 are instant impacts: the effect appears on the hit point at once, the
            // small hit effect starts alongside it, and the soldier's reaction follows 0.1 seconds
            // later.
            case 1:
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1f, 1f, 1f);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");

                // HitEffect is started but not awaited, so its 0.8-second lifetime runs alongside
                // the rest of this coroutine.
                StartCoroutine( HitEffect(hitPoint));

                yield return new WaitForSeconds(0.1f);
                // The beam object is not destroyed here; it is handed to
                // FightController.SelfDestroy with a 1-second delay, which gives its hit animation
                // time to play.
                StartCoroutine( FightController.SelfDestroy(spear, 1f));

                // Shield reactions hold 0.5 seconds and plain hits 0.3 seconds before the soldier
                // returns to move. In the instant and projectile cases, move is played even when
                // dead is true, and the dead block below then replaces it.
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

            // Ids 6 to 9 are projectiles. Each starts 10 units left of the hit point at a random
            // height within 0.1 units and flies in over 0.5 seconds to a random x just short of
            // the hit point. It is destroyed on impact as the hit effect starts.
            case 6:
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-1f, 1f, 1f);

                // Random.Range on floats includes both ends, so the shell lands between 1.2 and
                // 1.0 units left of the hit point; start and end share the same y, so the flight
                // is level.
                var cannonlocalX = UnityEngine.Random.Range(-1.2f, -1.0f);
                var cannonlocalY = UnityEngine.Random.Range(-0.1f, 0.1f);

                cannon.transform.localPosition = new Vector3(-10f, cannonlocalY, 0f);
                cannon.transform.MoveToLocal(new Vector3(cannonlocalX, cannonlocalY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));

                // The shell is removed as soon as its flight ends; the look of the impact comes
                // from HitEffect.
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

            // Unlike the other shells, the missile has its own Animator, set to fly, and it stops
            // closer, 0.6 to 0.4 units left of the hit point.
            case 7:
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1f, 1f, 1f);

                var mislocalX = UnityEngine.Random.Range(-0.6f, -0.4f);
                var mislocalY = UnityEngine.Random.Range(-0.1f, 0.1f);

                missle.transform.localPosition = new Vector3(-10f, mislocalY, 0f);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(mislocalX, mislocalY, 0f), 0.5f, EasingEquations.Linear);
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

            // Fort shells use the same timing, landing band and sound as the cannon shell; only
            // the prefab differs.
            case 8:
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1f, 1f, 1f);

                var fortlocalX = UnityEngine.Random.Range(-1.2f, -1.0f);
                var fortlocalY = UnityEngine.Random.Range(-0.1f, 0.1f);

                fort.transform.localPosition = new Vector3(-10f, fortlocalY, 0f);
                fort.transform.MoveToLocal(new Vector3(fortlocalX, fortlocalY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

                StartCoroutine(HitEffect(hitPoint));

                Destroy( fort);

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

            // Same flight as ids 6 and 8, using the railgun prefab.
            case 9:
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1f, 1f, 1f);

                var raillocalX = UnityEngine.Random.Range(-1.2f, -1.0f);
                var raillocalY = UnityEngine.Random.Range(-0.1f, 0.1f);

                rail.transform.localPosition = new Vector3(-10f, raillocalY, 0f);
                rail.transform.MoveToLocal(new Vector3(raillocalX, raillocalY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);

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

            // Same instant-impact pattern as id 1, with the wave prefab and sound.
            case 10:
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1f, 1f, 1f);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");

                StartCoroutine(HitEffect(hitPoint));

                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));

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

            // Ids 11 to 17 send in a melee attacker. The prefab path is built from the enemy
            // unit's Mold, so Mold 5 loads CloseSoldiers/unit5 whatever the id; the id only picks
            // stopping distance, sound and timing.
            case 11:

                string soldierstr11 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" +enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(soldierstr11));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                // Tints the attacker with the clamped faction, so a faction above 16 is shown as
                // faction 0.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);

                // The attacker stops 0.3 to 0.5 units left of the hit point at the target's
                // height, and z -0.01 gives it a small fixed depth offset from the target.
                var localX1 = UnityEngine.Random.Range(-0.5f, -0.3f);
                var localY1 = 0f;

                bladeSoldier.transform.localPosition = new Vector3(-7f, localY1, -0.01f);
                // The melee animations live on the prefab's first child, so these prefabs must
                // keep their Animator there.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
          
                bladeSoldier.transform.MoveToLocal(new Vector3(localX1, localY1, -0.01f), 0.7f, EasingEquations.Linear);
                // The wait matches the 0.7-second approach, so the attack animation starts on
                // arrival; a further 0.4 seconds pass before the hit lands.
                yield return new WaitForSeconds(0.7f);

                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");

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

                // When the soldier dies, it stays in its hit or shield pose for the dead block
                // below instead of returning to move.
                if (!dead)
                {
                    commonAnims[hitSoldier].Play("move");
                }

                yield return new WaitForSeconds(0.1f);

                // Setting the x scale back to 1 flips the attacker for the run back to x -7. It is
                // handed to SelfDestroy with the same 0.7 seconds as that run.
                bladeSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, localY1, -0.01f), 0.7f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;

            // Ids 12 to 16 repeat the id 11 sequence with the blade sound instead of bigBlade and
            // their own stopping band. Ids 12, 15 and 16 use a 0.3-second strike delay instead of
            // 0.4.
            case 12:
                string soldierstr12 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(soldierstr12));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(faction);

                var localX2 = UnityEngine.Random.Range(-0.6f, -0.45f);
                var localY2 = 0f;

                axeSoldier.transform.localPosition = new Vector3(-7f, localY2, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                axeSoldier.transform.MoveToLocal(new Vector3(localX2, localY2, -0.01f), 0.7f, EasingEquations.Linear);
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
                axeSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, localY2, -0.01f), 0.7f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            case 13:
                string soldierstr13 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(soldierstr13));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(faction);

                var localX3 = UnityEngine.Random.Range(-0.7f, -0.5f);
                var localY3 = 0f;

                spearSoldier.transform.localPosition = new Vector3(-7f, localY3, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                spearSoldier.transform.MoveToLocal(new Vector3(localX3, localY3, -0.01f), 0.7f, EasingEquations.Linear);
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
                spearSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, localY3, -0.01f), 0.7f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.7f));
                break;

            case 14:
                string soldierstr14 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(soldierstr14));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);

                var localX4 = UnityEngine.Random.Range(-0.65f, -0.5f);
                var localY4 = 0f;

                daggerSoldier.transform.localPosition = new Vector3(-7f, localY4, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                daggerSoldier.transform.MoveToLocal(new Vector3(localX4, localY4, -0.01f), 0.7f, EasingEquations.Linear);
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
                daggerSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, localY4, -0.01f), 0.7f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;

            case 15:
                string soldierstr15 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(soldierstr15));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);

                // The halberd attacker stops 1.0 to 1.3 units left of the hit point, the widest
                // band among ids 11 to 16.
                var localX5 = UnityEngine.Random.Range(-1.3f, -1.0f);
                var localY5 = 0f;

                halberdSoldier.transform.localPosition = new Vector3(-7f, localY5, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                halberdSoldier.transform.MoveToLocal(new Vector3(localX5, localY5, -0.01f), 0.7f, EasingEquations.Linear);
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
                halberdSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, localY5, -0.01f), 0.7f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;

            case 16:
                string soldierstr16 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(soldierstr16));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(faction);

                var localX6 = UnityEngine.Random.Range(-0.7f, -0.5f);
                var localY6 = 0f;

                swordSoldier.transform.localPosition = new Vector3(-7f, localY6, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                swordSoldier.transform.MoveToLocal(new Vector3(localX6, localY6, -0.01f), 0.7f, EasingEquations.Linear);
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
                swordSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, localY6, -0.01f), 0.7f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;

            // Id 17 uses a 1.5 scale and sits 0.2 lower, stopping farther out at 1.3 to 1.5 units.
            // Its approach, retreat and SelfDestroy delay each take 0.8 seconds instead of 0.7.
            case 17:
                string soldierstr17 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(soldierstr17));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(faction);

                var localX7 = UnityEngine.Random.Range(-1.5f, -1.3f);
                var localY7 = -0.2f;

                titanSoldier.transform.localPosition = new Vector3(-7f, localY7, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                titanSoldier.transform.MoveToLocal(new Vector3(localX7, localY7, -0.01f), 0.8f, EasingEquations.Linear);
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
                // The return flip keeps the 1.5 magnitude, so the attacker does not shrink to
                // normal size while it retreats.
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, localY7, -0.01f), 0.8f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;

            // Ids 19 and 20 fly in a whole enemy fight unit prefab chosen by Mold, mirrored and at
            // twice the size. They give it the enemy troop through SetTroop, so it is set up like
            // a live unit before it moves.
            case 19:
                string ramstr = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramstr));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2f, 2f, 1f);
                // The prefab's root must carry an IFightUnit component for this setup to run.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);

                var ramlocalX = UnityEngine.Random.Range(-1.6f, -1.4f);
                var ramlocalY = 0.25f;

                // The ship starts 20 units left of the hit point, 0.25 higher, and stops 1.4 to
                // 1.6 units short of it.
                ramShip.transform.localPosition = new Vector3(-20f, ramlocalY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Find looks up a direct child of the prefab's first child, so that child must
                // have children named lastFire and weapon1; every Animator under lastFire is set
                // to lastFireBig for the approach.
                foreach (var anim in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                ramShip.transform.MoveToLocal(new Vector3(ramlocalX,ramlocalY,-0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);

                GameObject ramfire = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is parented under the first child of weapon1, so it appears at
                // the ship's weapon rather than on the target.
                ramfire.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);

                SoundController.Instance.PlaySound("Effect/Fight/ram");

                yield return new WaitForSeconds(0.1f);
                // Ship impacts use HitEffectBig, which spawns the larger blast prefab instead of
                // the small hit effect.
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
                // The ship backs off to x -12 with its mirrored scale unchanged, unlike the melee
                // attackers. It is handed to SelfDestroy with the same 0.6 seconds as that move.
                ramShip.transform.MoveToLocal(new Vector3(-12f, ramlocalY, -0.01f), 0.6f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;


            // Id 20 differs from id 19 only in its stopping band (1.8 to 2.2 units short), the
            // drill effect prefab and a 0.2-second pause before impact instead of 0.1.
            case 20:
                string drillstr = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillstr));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2f, 2f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);

                var drilllocalX = UnityEngine.Random.Range(-2.2f, -1.8f);
                var drilllocalY = 0.25f;

                drillShip.transform.localPosition = new Vector3(-20f, drilllocalY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (var anim in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                drillShip.transform.MoveToLocal(new Vector3(drilllocalX, drilllocalY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f); 

                GameObject drillfire = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillfire.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);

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
                drillShip.transform.MoveToLocal(new Vector3(-12f, drilllocalY, -0.01f), 0.6f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }

        // Runs after every id, including ids with no case: it spawns an explosion at the hit
        // point, and the target plays dead.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // This replaces the move state that the instant and projectile cases set just before.
            commonAnims[hitSoldier].Play("dead");

            // Awaiting ActiveFalse keeps EnemyHit running 1.5 more seconds, so the caller's yield
            // covers the whole death.
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }

    /// <summary>
    /// Deactivating the GameObject removes the slot from every later loop, because they all check
    /// activeSelf; soldierCount is left unchanged.
    /// </summary>
    IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    /// <summary>
    /// Sets the squad size from the troop's strength. All three soldiers are reactivated first.
    /// </summary>
    public void SetTroop(Troop t)
    {
        // Storing the troop first is what lets SoldierNum read it later.
        troop = t;
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);

        // A power ratio above about two thirds keeps three soldiers, above about one third keeps
        // two, and otherwise one. With MaxPower 300 the cut-offs are 200.1 and 100.2, so
        // currentPower 201 gives 3, 200 gives 2 and 100 gives 1.
        if (t.currentPower > t.MaxPower * 0.667)
        {
            soldierCount = 3;
        }
        else if (t.currentPower > t.MaxPower * 0.334)
        {
            soldierCount = 2;
            // The hidden slots are always the highest-numbered ones, so the survivors are slot 0,
            // or slots 0 and 1.
            soldiers[2].SetActive(false);
        }
        else
        {
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }

        // All three bodies are tinted, including hidden ones.
        for (int i = 0; i < 3; i++)
        {
            // Uses troop.Faction as given, unlike EnemyHit, which maps an enemy faction above 16
            // to 0.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }

    /// <summary>
    /// Recomputes the squad size from the stored troop with the same thresholds as SetTroop, so
    /// SetTroop must run first. The result follows the troop's current power, not which soldiers
    /// EnemyHit has deactivated.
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
    /// Spawns the small impact effect at a random spot within 0.1 units of the hit point, plays its
    /// hit animation and waits on FightController.SelfDestroy with a 0.8-second delay. Callers
    /// start it without waiting, so it overlaps the soldier's reaction.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hitEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

        var localX = UnityEngine.Random.Range(-0.1f, 0.1f);
        var localY = UnityEngine.Random.Range(-0.1f, 0.1f);

        hitEffect.transform.localPosition = new Vector3(localX, localY, 0f);

        // The prefab's Animator sits on its first child, not its root.
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");

        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.8f));
    }

    /// <summary>
    /// Works like HitEffect but uses the big blast prefab, the blust animation, the big blast sound
    /// and a 0.7-second delay; it is called only by the ship attacks.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hitEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

        var localX = UnityEngine.Random.Range(-0.1f, 0.1f);
        var localY = UnityEngine.Random.Range(-0.1f, 0.1f);

        hitEffect.transform.localPosition = new Vector3(localX, localY, 0f);

        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");

        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }
}
