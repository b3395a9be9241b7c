/*
 * Animates a three-soldier battle unit as it enters from the right, rests, charges off to the
 * left, and reacts when an enemy weapon strikes it. SetTroop must run first: it stores the troop,
 * sets soldierCount from the troop's power ratio, hides the soldiers beyond that count and colors
 * every body. Move, Stand, Attack and EnemyHit each loop over the first soldierCount soldiers and
 * skip any that are inactive. The isLeave flag links Attack, which sends the soldiers to
 * leavePoints, to the next Stand, which brings them back in from beginPoints. EnemyHit picks one
 * random active soldier, plays an effect chosen by the enemy weapon id at that soldier's hit
 * point, and on a killing blow hides that soldier after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FightUnit36 : MonoBehaviour,IFightUnit {

    /// <summary>
    /// Soldier objects indexed 0 to 2. hitPoints, commonAnims, bodys and the three position tables
    /// below all use the same index, and SetTroop touches all three entries, so every array needs
    /// at least three elements.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    public Transform[] hitPoints;
    public Animator[] commonAnims;

    /// <summary>
    /// Entry positions per soldier, offset to the right of the matching standPoints. Move and Stand
    /// snap soldiers here before tweening them to standPoints.
    /// </summary>
    private Vector3[] beginPoints = new Vector3[] {
        new Vector3 (6, -0.03f, 0),
        new Vector3(6.8f, -0.46f, -0.2f),
        new Vector3(4.4f, 0.43f, 0.2f)
    };
    /// <summary>
    /// Resting positions per soldier. Most code paths end by snapping active soldiers back here.
    /// </summary>
    private Vector3[] standPoints = new Vector3[] {
        new Vector3 (0, -0.03f, 0),
        new Vector3(-0.7f, -0.46f, -0.2f),
        new Vector3(-0.6f, 0.43f, 0.2f)
    };
    /// <summary>
    /// Exit positions far to the left, used only as the tween target in Attack.
    /// </summary>
    private Vector3[] leavePoints = new Vector3[] {
        new Vector3 (-12, -0.03f, 0),
        new Vector3(-15.7f, -0.46f, -0.2f),
        new Vector3(-10.6f, 0.43f, 0.2f)
    };

    /// <summary>
    /// Stored by SetTroop and read again by SoldierNum.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Number of leading soldiers (1, 2 or 3) that the loops visit, set only in SetTroop. A soldier
    /// hidden later by ActiveFalse stays inside this count, which is why each loop also checks
    /// activeSelf.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// True after Attack has sent the soldiers off to leavePoints. Move and Stand clear it.
    /// </summary>
    private bool isLeave;

    /// <summary>
    /// Snaps each active soldier to its entry point and tweens it to its resting point over one
    /// second. The one-second wait lets a caller that yields on this coroutine resume only once the
    /// walk-in has had time to finish.
    /// </summary>
    public IEnumerator Move()
    {
        for(int a=0;a<soldierCount;a++)
        {
            if (soldiers [a].activeSelf) {
                commonAnims [a].Play ("move");
                soldiers [a].transform.localPosition = beginPoints [a];
                soldiers [a].transform.MoveToLocal (standPoints [a], 1,EasingEquations.Linear);
            }
        }
        // Soldiers are now coming back onto the field, so the next Stand does not need to run its
        // re-entry pass.
        isLeave = false;
        yield return new WaitForSeconds (1);
    }
    /// <summary>
    /// Settles the unit at its resting positions. When the previous action was Attack, the soldiers
    /// first re-enter from beginPoints at twice the Move speed.
    /// </summary>
    public IEnumerator Stand()
    {
        // Only runs after Attack. Without this pass, the soldiers would jump straight from
        // leavePoints to standPoints.
        if (isLeave) {
            for (int a = 0; a < soldierCount; a++) {
                if (soldiers [a].activeSelf) {
                    commonAnims [a].Play ("assault");
                    soldiers [a].transform.localPosition = beginPoints [a];
                    soldiers [a].transform.MoveToLocal (standPoints [a], 0.5f,EasingEquations.Linear);
                }
            }
            yield return new WaitForSeconds (0.5f);
            isLeave = false;
        }
        // Every active soldier is snapped to its resting point with the "move" animation, whether
        // or not the re-entry pass ran.
        for (int b = 0; b < soldierCount; b++)
        {
            if (soldiers [b].activeSelf) {
                commonAnims [b].Play ("move");
                soldiers [b].transform.localPosition = standPoints [b];
            }
        }
        // Ends after one frame, so Stand without the re-entry pass is close to instant.
        yield return 0;
    }

    /// <summary>
    /// Charges every active soldier toward leavePoints over one second and plays the assault sound
    /// once per soldier, so up to three copies can overlap.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int a = 0; a < soldierCount; a++) {
            if (soldiers [a].activeSelf) {
                commonAnims [a].Play ("assault");
                soldiers [a].transform.MoveToLocal (leavePoints [a], 1,EasingEquations.Linear);
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
            }
        }
        // Tells the next Stand that the soldiers are off-screen and must walk back in.
        isLeave = true;
        yield return new WaitForSeconds (1);
    }

    /// <summary>
    /// Plays one enemy strike on a single random soldier. Every active soldier is first reset to
    /// its resting pose, the weapon id selects the animation, dodge swaps the hit for a dodge in
    /// the close-combat cases, and dead finally blows up and hides the struck soldier. Ids that
    /// match no case skip straight to the dead check.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge)
    {
        // Collects the indexes of the active soldiers. At least one must be active, because
        // liveList is indexed directly below.
        List<int> liveList = new List<int> ();
        for (int a = 0; a < soldierCount; a++) {
            if (soldiers [a].activeSelf) {
                commonAnims [a].Play ("move");
                soldiers [a].transform.localPosition = standPoints [a];
                liveList.Add (a);
            }
        }
        // Factions above 16 are mapped to 0 before they are passed to SwapColor.Show for the enemy
        // figures.
        int eFaction = enemy.Faction;
        if (eFaction > 16) {
            eFaction = 0;
        }
        // The int overload of Random.Range excludes its upper bound. With liveList {0, 2},
        // Range(0, 2) returns 0 or 1, so soldier 0 or soldier 2 is chosen with equal odds.
        int hitSoldier = liveList[Random.Range(0,liveList.Count)];
        Transform hitPoint = hitPoints [hitSoldier];
        // Ids 1 and 10 play an effect in place, ids 6 to 9 fly a shell in from x -10, ids 11 to 17
        // walk an enemy foot soldier in from x -7 and back, and ids 19 and 20 drive an enemy ship
        // in from x -20.
        switch (enemyWeapon.id) {
        case 1:
            // Parenting with worldPositionStays false places the effect in hitPoint's local space,
            // so it appears on the struck soldier.
            GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
            spear.transform.SetParent (hitPoint, false);
            spear.transform.localScale = new Vector3 (1, 1, 1);
            spear.GetComponent<Animator> ().Play ("hit");
            SoundController.Instance.PlaySound ("Effect/Fight/spear");
            // HitEffect is started without yielding, so the spark and this case's timeline run
            // side by side.
            StartCoroutine (this.HitEffect(hitPoint));
            yield return new WaitForSeconds (0.1f);
            // The effect is handed to FightController.SelfDestroy 0.1 s after it appears. The hit
            // pose is held 0.3 s before returning to "move", even when dead is true, and the dead
            // block then switches the soldier to "dead".
            StartCoroutine (FightController.SelfDestroy (spear, 1));
            commonAnims [hitSoldier].Play ("hit");
            yield return new WaitForSeconds (0.3f);
            commonAnims [hitSoldier].Play ("move");
            break;
        case 6:
            // Shell sequence: spawn at local x -10 with a random y, fly flat to the impact point
            // over 0.5 s, then destroy the shell at the moment the hit spark starts.
            GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
            cannon.transform.SetParent (hitPoint, false);
            // The negative x scale mirrors the shell sprite horizontally.
            cannon.transform.localScale = new Vector3 (-1, 1, 1);
            // Random.Range with floats includes both ends. The shell stops between 1.2 and 1 units
            // to the left of the hit point, for example at -1.1.
            float cX = Random.Range (-1.2f, -1);
            // The same cY is used for the start and the target, so the flight path is horizontal.
            float cY = Random.Range (-0.1f, 0.1f);
            cannon.transform.localPosition = new Vector3 (-10, cY, 0);
            cannon.transform.MoveToLocal (new Vector3 (cX, cY, 0), 0.5f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.5f);
            StartCoroutine (this.HitEffect(hitPoint));
            // Destroyed directly rather than through SelfDestroy, because the shell only needs to
            // vanish on impact.
            Destroy (cannon);
            commonAnims [hitSoldier].Play ("hit");
            yield return new WaitForSeconds (0.3f);
            commonAnims [hitSoldier].Play ("move");
            break;
        case 7:
            // Same flight as the cannon shell, but it plays its own "fly" animation and lands
            // closer, between -0.6 and -0.4.
            GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
            SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
            missle.transform.SetParent (hitPoint, false);
            missle.transform.localScale = new Vector3 (-1, 1, 1);
            float mX = Random.Range (-0.6f, -0.4f);
            float mY = Random.Range (-0.1f, 0.1f);
            missle.transform.localPosition = new Vector3 (-10, mY, 0);
            missle.GetComponent<Animator>().Play("fly");
            missle.transform.MoveToLocal (new Vector3 (mX, mY, 0), 0.5f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.5f);
            StartCoroutine (this.HitEffect(hitPoint));
            Destroy (missle);
            commonAnims [hitSoldier].Play ("hit");
            yield return new WaitForSeconds (0.3f);
            commonAnims [hitSoldier].Play ("move");
            break;
        case 8:
            // Same sequence and landing range as the cannon shell, with a different prefab.
            GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
            SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
            fort.transform.SetParent (hitPoint, false);
            fort.transform.localScale = new Vector3 (-1, 1, 1);
            float fX = Random.Range (-1.2f, -1);
            float fY = Random.Range (-0.1f, 0.1f);
            fort.transform.localPosition = new Vector3 (-10, fY, 0);
            fort.transform.MoveToLocal (new Vector3 (fX, fY, 0), 0.5f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.5f);
            StartCoroutine (this.HitEffect(hitPoint));
            Destroy (fort);
            commonAnims [hitSoldier].Play ("hit");
            yield return new WaitForSeconds (0.3f);
            commonAnims [hitSoldier].Play ("move");
            break;
        case 9:
            // Same sequence and landing range as the cannon shell, with a different prefab.
            GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
            SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
            rail.transform.SetParent (hitPoint, false);
            rail.transform.localScale = new Vector3 (-1, 1, 1);
            float rX = Random.Range (-1.2f, -1);
            float rY = Random.Range (-0.1f, 0.1f);
            rail.transform.localPosition = new Vector3 (-10, rY, 0);
            rail.transform.MoveToLocal (new Vector3 (rX, rY, 0), 0.5f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.5f);
            StartCoroutine (this.HitEffect(hitPoint));
            Destroy (rail);
            commonAnims [hitSoldier].Play ("hit");
            yield return new WaitForSeconds (0.3f);
            commonAnims [hitSoldier].Play ("move");
            break;
        case 10:
            // Plays in place like the id 1 effect, with its own prefab and sound.
            GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
            wave.transform.SetParent (hitPoint, false);
            wave.transform.localScale = new Vector3 (1, 1, 1);
            wave.GetComponent<Animator> ().Play ("hit");
            SoundController.Instance.PlaySound ("Effect/Fight/wave");
            StartCoroutine (this.HitEffect(hitPoint));
            yield return new WaitForSeconds (0.1f);
            StartCoroutine (FightController.SelfDestroy (wave, 1));
            commonAnims [hitSoldier].Play ("hit");
            yield return new WaitForSeconds (0.3f);
            commonAnims [hitSoldier].Play ("move");
            break;
        case 11:
            // Prefab path built from the enemy unit's Mold, so Mold 5 loads
            // "Prefabs/Battle/FightEffect/CloseSoldiers/unit5". A prefab must exist for every Mold
            // that can use this weapon.
            string bName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bName));
            bladeSoldier.transform.SetParent (hitPoint, false);
            // Mirrored on x so the figure faces the soldier while it advances. The scale is set
            // back to +1 before it withdraws.
            bladeSoldier.transform.localScale = new Vector3 (-1, 1, 1);
            // Tinted with the clamped enemy faction, not with this unit's faction.
            bladeSoldier.GetComponent<SwapColor>().Show(eFaction);
            float blX = Random.Range (-0.5f, -0.3f);
            float blY = 0;
            // The z of -0.01 is kept for the whole trip, which separates the figure in depth from
            // the soldier sprites.
            bladeSoldier.transform.localPosition = new Vector3 (-7, blY, -0.01f);
            // The figure's Animator sits on its first child, so the prefab must have that child.
            bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            // Timeline when dodge is false: 0.7 s approach, 0.4 s swing wind-up, 0.3 s hit pose
            // and 0.1 s pause, so 1.5 s before the retreat starts. When dodge is true: 0.7 + 0.9 +
            // 0.1 = 1.7 s, with no spark.
            bladeSoldier.transform.MoveToLocal (new Vector3 (blX, blY, -0.01f), 0.7f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound ("Effect/Fight/bigBlade");
            // On a dodge, the struck soldier plays "dodge" and no HitEffect is spawned.
            if (dodge) {
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.9f);
            } else {
                yield return new WaitForSeconds (0.4f);
                StartCoroutine (this.HitEffect(hitPoint));
                commonAnims [hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
            }
            // A dying soldier is left in its hit or dodge pose, and the dead block below replaces
            // it with "dead".
            if (!dead) {
                commonAnims [hitSoldier].Play ("move");
            }
            yield return new WaitForSeconds (0.1f);
            // Flipped back to face left so the figure walks away from the soldier.
            bladeSoldier.transform.localScale = new Vector3 (1, 1, 1);
            bladeSoldier.transform.GetChild (0).GetComponent <Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            bladeSoldier.transform.MoveToLocal (new Vector3 (-7, blY, -0.01f), 0.7f,EasingEquations.Linear);
            // The destroy delay matches the 0.7 s retreat tween. This coroutine does not wait for
            // the retreat, so EnemyHit can finish while the figure is still leaving.
            StartCoroutine (FightController.SelfDestroy (bladeSoldier, 0.7f));
            break;
        case 12:
            // Same as case 11, except the impact comes earlier: a 0.3 s wind-up and a 0.4 s hit
            // pose, which keeps the same total time. It stops between -0.6 and -0.45.
            string axeName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axeName));
            axeSoldier.transform.SetParent (hitPoint, false);
            axeSoldier.transform.localScale = new Vector3 (-1, 1, 1);
            axeSoldier.GetComponent<SwapColor> ().Show (eFaction);
            float axX = Random.Range (-0.6f, -0.45f);
            float axY = 0;
            axeSoldier.transform.localPosition = new Vector3 (-7, axY, -0.01f);
            axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            axeSoldier.transform.MoveToLocal (new Vector3 (axX, axY, -0.01f), 0.7f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound ("Effect/Fight/blade");
            if (dodge) {
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.9f);
            } else {
                yield return new WaitForSeconds (0.3f);
                StartCoroutine (this.HitEffect(hitPoint));
                commonAnims [hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.4f);
            }
            if (!dead) {
                commonAnims [hitSoldier].Play ("move");
            }
            yield return new WaitForSeconds (0.1f);
            axeSoldier.transform.localScale = new Vector3 (1, 1, 1);
            axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            axeSoldier.transform.MoveToLocal (new Vector3 (-7, axY, -0.01f), 0.7f,EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (axeSoldier, 0.7f));
            break;
        case 13:
            // Same timing as case 11, with the lighter blade sound and a stop between -0.7 and
            // -0.5.
            string pName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(pName));
            spearSoldier.transform.SetParent (hitPoint, false);
            spearSoldier.transform.localScale = new Vector3 (-1, 1, 1);
            spearSoldier.GetComponent<SwapColor> ().Show (eFaction);
            float spX = Random.Range (-0.7f, -0.5f);
            float spY = 0;
            spearSoldier.transform.localPosition = new Vector3 (-7, spY, -0.01f);
            spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            spearSoldier.transform.MoveToLocal (new Vector3 (spX, spY, -0.01f), 0.7f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound ("Effect/Fight/blade");
            if (dodge) {
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.9f);
            } else {
                yield return new WaitForSeconds (0.4f);
                StartCoroutine (this.HitEffect(hitPoint));
                commonAnims [hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
            }
            if (!dead) {
                commonAnims [hitSoldier].Play ("move");
            }
            yield return new WaitForSeconds (0.1f);
            spearSoldier.transform.localScale = new Vector3 (1, 1, 1);
            spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            spearSoldier.transform.MoveToLocal (new Vector3 (-7, spY, -0.01f), 0.7f,EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (spearSoldier, 0.7f));
            break;
        case 14:
            // Same timing as case 11, with a stop between -0.65 and -0.5.
            string dName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(dName));
            daggerSoldier.transform.SetParent (hitPoint, false);
            daggerSoldier.transform.localScale = new Vector3 (-1, 1, 1);
            daggerSoldier.GetComponent<SwapColor> ().Show (eFaction);
            float daX = Random.Range (-0.65f, -0.5f);
            float daY = 0;
            daggerSoldier.transform.localPosition = new Vector3 (-7, daY, -0.01f);
            daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            daggerSoldier.transform.MoveToLocal (new Vector3 (daX, daY, -0.01f), 0.7f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound ("Effect/Fight/blade");
            if (dodge) {
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.9f);
            } else {
                yield return new WaitForSeconds (0.4f);
                StartCoroutine (this.HitEffect(hitPoint));
                commonAnims [hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
            }
            if (!dead) {
                
                commonAnims [hitSoldier].Play ("move");
            }
            yield return new WaitForSeconds (0.1f);
            daggerSoldier.transform.localScale = new Vector3 (1, 1, 1);
            daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            daggerSoldier.transform.MoveToLocal (new Vector3 (-7, daY, -0.01f), 0.7f,EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (daggerSoldier, 0.7f));
            break;
        case 15:
            // Uses case 12's early-impact timing and stops farther out, between -1.3 and -1,
            // leaving room for a longer weapon.
            string hName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(hName));
            halberdSoldier.transform.SetParent (hitPoint, false);
            halberdSoldier.transform.localScale = new Vector3 (-1, 1, 1);
            halberdSoldier.GetComponent<SwapColor> ().Show (eFaction);
            float haX = Random.Range (-1.3f, -1f);
            float haY = 0;
            halberdSoldier.transform.localPosition = new Vector3 (-7, haY, -0.01f);
            halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            halberdSoldier.transform.MoveToLocal (new Vector3 (haX, haY, -0.01f), 0.7f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound ("Effect/Fight/blade");
            if (dodge) {
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.9f);
            } else {
                yield return new WaitForSeconds (0.3f);
                StartCoroutine (this.HitEffect(hitPoint));
                commonAnims [hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.4f);
            }
            if (!dead) {
                commonAnims [hitSoldier].Play ("move");
            }
            yield return new WaitForSeconds (0.1f);
            halberdSoldier.transform.localScale = new Vector3 (1, 1, 1);
            halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            halberdSoldier.transform.MoveToLocal (new Vector3 (-7, haY, -0.01f), 0.7f,EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (halberdSoldier, 0.7f));
            break;
        case 16:
            // Early-impact timing like case 12, stopping between -0.8 and -0.6.
            string sName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(sName));
            swordSoldier.transform.SetParent (hitPoint, false);
            swordSoldier.transform.localScale = new Vector3 (-1, 1, 1);
            swordSoldier.GetComponent<SwapColor>().Show(eFaction);
            float swX = Random.Range (-0.8f, -0.6f);
            float swY = 0;
            swordSoldier.transform.localPosition = new Vector3 (-7, swY, -0.01f);
            swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            swordSoldier.transform.MoveToLocal (new Vector3 (swX, swY, -0.01f), 0.7f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.7f);
            swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound ("Effect/Fight/blade");
            if (dodge) {
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.9f);
            } else {
                yield return new WaitForSeconds (0.3f);
                StartCoroutine (this.HitEffect(hitPoint));
                commonAnims [hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.4f);
            }
            if (!dead) {
                commonAnims [hitSoldier].Play ("move");
            }
            yield return new WaitForSeconds (0.1f);
            swordSoldier.transform.localScale = new Vector3 (1, 1, 1);
            swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            swordSoldier.transform.MoveToLocal (new Vector3 (-7, swY, -0.01f), 0.7f,EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (swordSoldier, 0.7f));
            break;
        case 17:
            // A figure scaled up by 1.5 and placed 0.2 lower. Its approach and retreat take 0.8 s,
            // so without a dodge it runs 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s before withdrawing.
            string tName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
            GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(tName));
            titanSoldier.transform.SetParent (hitPoint, false);
            titanSoldier.transform.localScale = new Vector3 (-1.5f, 1.5f, 1);
            titanSoldier.GetComponent<SwapColor>().Show(eFaction);
            float tiX = Random.Range (-1.5f, -1.3f);
            float tiY = -0.2f;
            titanSoldier.transform.localPosition = new Vector3 (-7, tiY, -0.01f);
            titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            titanSoldier.transform.MoveToLocal (new Vector3 (tiX, tiY, -0.01f), 0.8f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.8f);
            titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
            SoundController.Instance.PlaySound ("Effect/Fight/blade");
            if (dodge) {
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.9f);
            } else {
                yield return new WaitForSeconds (0.4f);
                StartCoroutine (this.HitEffect(hitPoint));
                commonAnims [hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.4f);
            }
            if (!dead) {
                commonAnims [hitSoldier].Play ("move");
            }
            yield return new WaitForSeconds (0.1f);
            // Keeps the 1.5 magnitude while flipping x back to positive.
            titanSoldier.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
            titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            titanSoldier.transform.MoveToLocal (new Vector3 (-7, tiY, -0.01f), 0.8f,EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (titanSoldier, 0.8f));
            break;
        case 19:
            // Loads a full fight unit prefab for the enemy Mold, for example
            // "Prefabs/Battle/Fight/fightUnit19" when Mold is 19, and configures it through its
            // own IFightUnit.SetTroop. The prefab therefore needs a component implementing
            // IFightUnit.
            string rName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
            GameObject ramShip = (GameObject)Instantiate(Resources.Load(rName));
            ramShip.transform.SetParent (hitPoint, false);
            // Doubled in size and mirrored so the ship faces the soldier.
            ramShip.transform.localScale = new Vector3 (-2, 2, 1);
            ramShip.GetComponent<IFightUnit> ().SetTroop (enemy);
            float rmX = Random.Range (-1.6f, -1.4f);
            float rmY = 0.25f;
            ramShip.transform.localPosition = new Vector3 (-20, rmY, -0.01f);
            // Expects this hierarchy: child 0 holding an Animator, a "lastFire" child under it
            // whose Animators play "lastFireBig", and a "weapon1" child with its own first child.
            ramShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
            foreach (Animator anim in ramShip.transform.GetChild (0).Find("lastFire").GetComponentsInChildren<Animator>()) {
                anim.Play ("lastFireBig");
            }
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            ramShip.transform.MoveToLocal (new Vector3 (rmX, rmY, -0.01f), 0.8f,EasingEquations.Linear);
            // Neither this case nor case 20 reads dodge, so the hit always lands.
            yield return new WaitForSeconds (0.8f);
            GameObject reff = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
            // The ram effect is parented to the ship's weapon tip, so it moves with the ship and
            // is removed along with it when the ship is destroyed.
            reff.transform.SetParent (ramShip.transform.GetChild (0).Find ("weapon1").GetChild (0), false);
            SoundController.Instance.PlaySound ("Effect/Fight/ram");
            yield return new WaitForSeconds (0.1f);
            // Ship impacts use the larger explosion from HitEffectBig instead of the small spark.
            StartCoroutine (this.HitEffectBig(hitPoint));
            commonAnims [hitSoldier].Play ("hit");
            yield return new WaitForSeconds (0.3f);
            if (!dead) {
                commonAnims [hitSoldier].Play ("move");
            }
            yield return new WaitForSeconds (0.1f);
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            // The ship withdraws only to x -12, not to its -20 start, and is destroyed on the same
            // 0.6 s schedule as the tween.
            ramShip.transform.MoveToLocal (new Vector3 (-12, rmY, -0.01f), 0.6f,EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (ramShip, 0.6f));
            break;
        case 20:
            string dsName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
            // Same sequence as case 19 with a drill effect. The impact comes 0.2 s after arrival
            // instead of 0.1 s, and the ship stops farther out, between -2.2 and -1.8.
            GameObject drillShip = (GameObject)Instantiate(Resources.Load(dsName));
            drillShip.transform.SetParent (hitPoint, false);
            drillShip.transform.localScale = new Vector3 (-2, 2, 1);
            drillShip.GetComponent<IFightUnit> ().SetTroop (enemy);
            float drX = Random.Range (-2.2f, -1.8f);
            float drY = 0.25f;
            drillShip.transform.localPosition = new Vector3 (-20, drY, -0.01f);
            drillShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
            foreach (Animator anim in drillShip.transform.GetChild (0).Find("lastFire").GetComponentsInChildren<Animator>()) {
                anim.Play ("lastFireBig");
            }
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            drillShip.transform.MoveToLocal (new Vector3 (drX, drY, -0.01f), 0.8f,EasingEquations.Linear);
            yield return new WaitForSeconds (0.8f);
            GameObject dreff = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
            dreff.transform.SetParent (drillShip.transform.GetChild (0).Find ("weapon1").GetChild (0), false);
            SoundController.Instance.PlaySound ("Effect/Fight/ram");
            yield return new WaitForSeconds (0.2f);
            StartCoroutine (this.HitEffectBig(hitPoint));
            commonAnims [hitSoldier].Play ("hit");
            yield return new WaitForSeconds (0.3f);
            if (!dead) {
                commonAnims [hitSoldier].Play ("move");
            }
            yield return new WaitForSeconds (0.1f);
            SoundController.Instance.PlaySound ("Effect/Fight/assault");
            drillShip.transform.MoveToLocal (new Vector3 (-12, drY, -0.01f), 0.6f,EasingEquations.Linear);
            StartCoroutine (FightController.SelfDestroy (drillShip, 0.6f));
            break;
        }
        // Runs after whichever case was chosen, including ids with no case. Waiting on ActiveFalse
        // makes EnemyHit finish only once the soldier has been hidden, 1.5 s later.
        if (dead) {
            // This explosion is parented to hitPoint and is not destroyed here.
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
            blust.transform.SetParent (hitPoint, false);
            blust.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
            blust.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
            commonAnims [hitSoldier].Play ("dead");
            yield return StartCoroutine (ActiveFalse(hitSoldier));
        }
    }
    /// <summary>
    /// Hides soldier num after 1.5 s so the "dead" animation can play first. Later loops then skip
    /// that soldier, but soldierCount is not lowered.
    /// </summary>
    IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds (1.5f);
        soldiers [num].SetActive (false);
    }

    /// <summary>
    /// Chooses how many soldiers to show from currentPower relative to MaxPower. For example, with
    /// MaxPower 300 and currentPower 200, 200 is not above 200.1 but is above 100.2, so two
    /// soldiers show. Power at or below 34% of MaxPower, including 0, still shows one soldier.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        // All three are switched on first.
        soldiers [0].SetActive (true); 
        soldiers [1].SetActive (true);
        soldiers [2].SetActive (true);
        // Soldiers are always hidden from the end of the list, so soldierCount covers exactly the
        // visible ones at this point.
        if (t.currentPower > t.MaxPower * 0.667) {
            soldierCount = 3;
        } else if (t.currentPower > t.MaxPower * 0.334) {
            soldierCount = 2;
            soldiers [2].SetActive (false);
        } else {
            soldierCount = 1;
            soldiers [1].SetActive (false);
            soldiers [2].SetActive (false);
        }
        // All three bodies are colored, hidden ones too. Each entry in bodys needs a SwapColor.
        for (int a = 0; a < 3; a++) {
            bodys [a].GetComponent<SwapColor> ().Show (troop.Faction);
        }
    }

    /// <summary>
    /// Recomputes the count from the stored troop's current power with the same thresholds as
    /// SetTroop. It can therefore differ from soldierCount if the troop's power has changed since
    /// SetTroop ran. It does not count active objects, so a soldier hidden by ActiveFalse still
    /// counts.
    /// </summary>
    public int SoldierNum()
    {
        if (troop.currentPower > troop.MaxPower * 0.667) {
            return 3;
        } else if (troop.currentPower > troop.MaxPower * 0.334) {
            return 2;
        } else {
            return 1;
        }
    }

    /// <summary>
    /// Public array of sprite renderers that SetTroop colors by faction. All three entries are
    /// read, so all three must be assigned.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];

    /// <summary>
    /// Spawns the small spark at the hit point with up to 0.1 units of random offset on each axis,
    /// so repeated hits do not stack exactly. It yields until FightController.SelfDestroy finishes
    /// with the 0.8 value, but callers start it without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound ("Effect/Fight/smallBlust");
        hit.transform.SetParent (hitPoint, false);
        hit.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
        float ranx = Random.Range (-0.1f, 0.1f);
        float rany = Random.Range (-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3 (ranx, rany, 0);
        hit.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
        yield return StartCoroutine (FightController.SelfDestroy (hit, 0.8f));
    }

    /// <summary>
    /// The ship-impact counterpart of HitEffect. It uses the same prefab and sound as the death
    /// explosion in EnemyHit, adds the same random jitter, and passes 0.7 to SelfDestroy.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
        blust.transform.SetParent (hitPoint, false);
        blust.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
        float ranx = Random.Range (-0.1f, 0.1f);
        float rany = Random.Range (-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3 (ranx, rany, 0);
        blust.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
        yield return StartCoroutine (FightController.SelfDestroy (blust, 0.7f));
    }
}
