/*
 * Drives the on-screen animation of a squad of up to three soldiers in a battle scene. SetTroop
 * uses the troop's power ratio to decide how many soldiers are shown, and colours their bodies.
 * The coroutines Move, Stand, Attack and EnemyHit then animate only the soldiers that are still
 * active. Attack sends the squad off toward leavePoints and sets isLeave, so the next Stand brings
 * the soldiers back in from beginPoints before settling them. EnemyHit picks one active soldier at
 * random, plays a weapon-specific effect at that soldier's hit point, and on a fatal hit plays an
 * explosion and hides that soldier. soldierCount stays 0 until SetTroop runs, so every loop
 * animates nobody before then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// soldiers, hitPoints, commonAnims and bodys are parallel arrays indexed by soldier slot 0 to 2.
/// Each needs at least three entries, because SetTroop touches slots 0, 1 and 2 directly and the
/// position arrays have exactly three.
/// </summary>
public class FightUnit13 : MonoBehaviour,IFightUnit {
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    public Transform[] hitPoints;
    /// <summary>
    /// Stored by SetTroop and read only by SoldierNum, which therefore needs SetTroop to have run
    /// first.
    /// </summary>
    private Troop troop;
    public Animator[] commonAnims;
    /// <summary>
    /// How many leading slots (0, 1 or 2 upward) the animation loops visit. The loops still check
    /// activeSelf, because ActiveFalse can hide a slot below this count after a fatal hit.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// Set by Attack once the soldiers have been sent toward leavePoints. Cleared by Move, and by
    /// Stand after its re-entry run.
    /// </summary>
    private bool isLeave;
    /// <summary>
    /// Per-slot start of an entry run. Each slot keeps the same y and z in beginPoints, standPoints
    /// and leavePoints, so all movement between them is along x only. For example, slot 0 goes from
    /// x 6 to 0 on entry and from 0 to -12 on Attack.
    /// </summary>
    private Vector3[] beginPoints = new[] {
        new Vector3 (6, -0.03f, 0),
        new Vector3 (6.8f, -0.46f, -0.2f),
        new Vector3 (4.4f, 0.43f, 0.2f),
    };
    /// <summary>
    /// Resting position of each slot. Move, Stand and EnemyHit all end with the soldiers here.
    /// </summary>
    private Vector3[] standPoints = new[] {
        new Vector3 (0, -0.03f, 0),
        new Vector3 (-0.7f, -0.46f, -0.2f),
        new Vector3 (-0.6f, 0.43f, 0.2f),
    };
    /// <summary>
    /// Exit targets that Attack moves the soldiers toward.
    /// </summary>
    private Vector3[] leavePoints = new[] {
        new Vector3 (-12f, -0.03f, 0),
        new Vector3 (-15.7f, -0.46f, -0.2f),
        new Vector3 (-10.6f, 0.43f, 0.2f),
    };
    /// <summary>
    /// One renderer per slot, each expected to carry a SwapColor that SetTroop recolours with the
    /// troop's faction.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];

    /// <summary>
    /// Entry animation: each active soldier is placed at its begin point and sent to its stand
    /// point with MoveToLocal over 1 second, linear.
    /// </summary>
    public IEnumerator Move () {
        for (int i = 0; i < soldierCount; i++) {
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play ("move");
                // Snapping to the begin point first makes the entry start from the same place,
                // wherever an earlier coroutine left the soldier.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal (standPoints[i], 1f, EasingEquations.Linear);
            }
        }
        isLeave = false;
        // The wait equals the MoveToLocal duration, so a caller that yields on Move resumes when
        // the entry time is over.
        yield return new WaitForSeconds (1f);
    }

    /// <summary>
    /// Brings the squad to its idle pose. If Attack ran last, it first replays a faster 0.5 second
    /// entry run with the "assault" animation.
    /// </summary>
    public IEnumerator Stand () {
        if (isLeave) {
            for (int i = 0; i < soldierCount; i++) {
                if (soldiers[i].activeSelf) {
                    commonAnims[i].Play ("assault");
                    soldiers[i].transform.localPosition = beginPoints[i];
                    soldiers[i].transform.MoveToLocal (standPoints[i], 0.5f, EasingEquations.Linear);
                }
            }
            yield return new WaitForSeconds (0.5f);
            // Cleared only after the wait, so the flag stays true while the re-entry is still
            // running.
            isLeave = false;
        }
        // Snapping every active soldier to its stand point pins the final position exactly,
        // whether or not the re-entry branch ran. Idle uses the "move" animation.
        for (int i = 0; i < soldierCount; i++) {
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play ("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        // Yielding 0 waits a single frame before the coroutine ends.
        yield return 0;
    }

    /// <summary>
    /// Every active soldier plays "assault" and heads to its leave point over 1 second. The
    /// coroutine ends after that same second.
    /// </summary>
    public IEnumerator Attack (int weaponOrder) {
        for (int i = 0; i < soldierCount; i++) {
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play ("assault");
                soldiers[i].transform.MoveToLocal (leavePoints[i], 1f, EasingEquations.Linear);
                // PlaySound is called inside the loop, once for each active soldier.
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
            }
        }
        // Makes the next Stand run the re-entry branch instead of only snapping to stand points.
        isLeave = true;
        yield return new WaitForSeconds (1f);
    }

    /// <summary>
    /// dead triggers the explosion and deactivation at the end. dodge is consulted only by the
    /// close-combat cases 11 to 17, where it replaces the hit reaction with a "dodge" animation.
    /// </summary>
    public IEnumerator EnemyHit (Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge) {
        // Collects the slot indices of active soldiers so the target is drawn only from visible
        // soldiers.
        List<int> realList = new List<int> ();
        int faction;
        for (int i = 0; i < soldierCount; i++) {
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play ("move");
                // Every active soldier is reset to idle at its stand point before the incoming
                // effect plays.
                soldiers[i].transform.localPosition = standPoints[i];
                realList.Add (i);
            }
        }
        // Faction values above 16 are replaced by 0 before SwapColor.Show colours the attacker.
        // For example, 17 becomes 0 while 16 is kept.
        faction = enemy.Faction;
        if (faction > 16) {
            faction = 0;
        }
        // The integer overload of Random.Range excludes its maximum. With slots 0 and 2 active,
        // realList is [0, 2] and Range(0, 2) yields 0 or 1, so slot 0 or slot 2 is hit. At least
        // one soldier must be active: with none, Range(0, 0) returns 0 and realList[0] is out of
        // range.
        int hitSoldier = realList[UnityEngine.Random.Range (0, realList.Count)];
        Transform hitPoint = hitPoints[hitSoldier];
        // An id with no case plays no effect and goes straight to the dead check below.
        switch (enemyWeapon.id) {
            case 1://枪兵
                // The effect appears directly on the hit point with no travel, unlike the
                // projectile cases.
                GameObject spear = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent (hitPoint, false);
                spear.transform.localScale = new Vector3 (1f, 1f, 1f);
                spear.GetComponent<Animator> ().Play ("hit");
                SoundController.Instance.PlaySound ("Effect/Fight/spear");
                // HitEffect is started without being awaited, so its spark runs alongside the rest
                // of this case.
                StartCoroutine (HitEffect (hitPoint));
                yield return new WaitForSeconds (0.1f);
                // The effect object is handed to FightController.SelfDestroy 0.1 seconds after
                // spawning, in a separate coroutine.
                StartCoroutine (FightController.SelfDestroy (spear, 1f));
                // The target holds "hit" for 0.3 seconds and then returns to "move".
                commonAnims[hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
                commonAnims[hitSoldier].Play ("move");
                break;
            case 6: //炮
                // Projectile case: the shell is spawned under the hit point and flown in
                // horizontally over 0.5 seconds.
                GameObject cannon = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
                cannon.transform.SetParent (hitPoint, false);
                // A negative x scale mirrors the shell prefab. Cases 7, 8 and 9 do the same.
                cannon.transform.localScale = new Vector3 (-1f, 1f, 1f);
                float rx = Random.Range (-1.2f, -1f);
                float ry = Random.Range (-0.1f, 0.1f);
                // The shell starts at local x -10 with the same y as its target, so the flight is
                // horizontal. For example, ry 0.05 and rx -1.1 give a path from (-10, 0.05) to
                // (-1.1, 0.05).
                cannon.transform.localPosition = new Vector3 (-10, ry, 0);
                cannon.transform.MoveToLocal (new Vector3 (rx, ry, 0), 0.5f, EasingEquations.Linear);
                // The wait matches the flight time, so the spark, the destroy and the "hit" pose
                // fall at the moment of arrival.
                yield return new WaitForSeconds (0.5f);
                StartCoroutine (HitEffect (hitPoint));
                // The shell is destroyed at impact rather than left for a timed destroy.
                Destroy (cannon);
                commonAnims[hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
                commonAnims[hitSoldier].Play ("move");
                break;
            case 7: //火箭炮
                GameObject missle = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
                missle.transform.SetParent (hitPoint, false);
                missle.transform.localScale = new Vector3 (-1f, 1f, 1f);
                // This projectile stops closer to the target than cases 6, 8 and 9: x is drawn
                // from -0.6 to -0.4 instead of -1.2 to -1.
                float rx2 = Random.Range (-0.6f, -0.4f);
                float ry2 = Random.Range (-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3 (-10, ry2, 0);
                // Only this projectile plays a "fly" state on its own Animator while moving.
                missle.GetComponent<Animator> ().Play ("fly");
                missle.transform.MoveToLocal (new Vector3 (rx2, ry2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.5f);
                StartCoroutine (HitEffect (hitPoint));
                Destroy (missle);
                commonAnims[hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
                commonAnims[hitSoldier].Play ("move");
                break;
            case 8: //火炮
                // Same flow as case 6, with the fortShell prefab.
                GameObject fort = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
                fort.transform.SetParent (hitPoint, false);
                fort.transform.localScale = new Vector3 (-1f, 1f, 1f);
                float rx3 = Random.Range (-1.2f, -1f);
                float ry3 = Random.Range (-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3 (-10, ry3, 0);
                fort.transform.MoveToLocal (new Vector3 (rx3, ry3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.5f);
                StartCoroutine (HitEffect (hitPoint));
                Destroy (fort);
                commonAnims[hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
                commonAnims[hitSoldier].Play ("move");
                break;
            case 9:
                // Same flow as case 6, with the railgunShell prefab.
                GameObject rail = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
                rail.transform.SetParent (hitPoint, false);
                rail.transform.localScale = new Vector3 (-1f, 1f, 1f);
                float rx4 = Random.Range (-1.2f, -1f);
                float ry4 = Random.Range (-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3 (-10, ry4, 0);
                rail.transform.MoveToLocal (new Vector3 (rx4, ry4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.5f);
                StartCoroutine (HitEffect (hitPoint));
                Destroy (rail);
                commonAnims[hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
                commonAnims[hitSoldier].Play ("move");
                break;
            case 10: //耐离子炮
                // Same flow as case 1, with the waveHit prefab and its own sound.
                GameObject wave = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent (hitPoint, false);
                wave.transform.localScale = new Vector3 (1f, 1f, 1f);
                wave.GetComponent<Animator> ().Play ("hit");
                SoundController.Instance.PlaySound ("Effect/Fight/wave");
                StartCoroutine (HitEffect (hitPoint));
                yield return new WaitForSeconds (0.1f);
                StartCoroutine (FightController.SelfDestroy (wave, 1f));
                commonAnims[hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
                commonAnims[hitSoldier].Play ("move");
                break;
            case 11: //剑士
                // The attacker prefab is chosen by the enemy unit's Mold. For example, Mold 5
                // loads ".../CloseSoldiers/unit5". If no resource exists at that path,
                // Resources.Load returns null and Instantiate throws.
                string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject) Instantiate (Resources.Load (path));
                bladeSoldier.transform.SetParent (hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3 (-1f, 1f, 1f);
                // Colours the attacker with the clamped faction computed above.
                bladeSoldier.GetComponent<SwapColor> ().Show (faction);
                // Stopping x is randomised within a band for this weapon. y stays 0, so the run is
                // level with the hit point.
                float rnx = Random.Range (-0.5f, -0.3f);
                float rny = 0f;
                // The attacker starts 7 units out on x, with z set to -0.01 rather than 0.
                bladeSoldier.transform.localPosition = new Vector3 (-7, rny, -0.01f);
                // The attacker's Animator sits on its first child, not on the prefab root, in
                // every close-combat case.
                bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal (new Vector3 (rnx, rny, -0.01f), 0.7f, EasingEquations.Linear);
                // The wait matches the 0.7 second run-in, so the "attack" state starts on arrival.
                yield return new WaitForSeconds (0.7f);
                bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                SoundController.Instance.PlaySound ("Effect/Fight/bigBlade");
                // A dodge holds 0.9 seconds with no spark. A hit waits 0.4 seconds for the swing,
                // then sparks and holds "hit" for 0.3 seconds, 0.7 seconds in total.
                if (dodge) {
                    commonAnims[hitSoldier].Play ("dodge");
                    yield return new WaitForSeconds (0.9f);
                } else {
                    yield return new WaitForSeconds (0.4f);
                    StartCoroutine (HitEffect (hitPoint));
                    commonAnims[hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.3f);
                }
                // A dying soldier stays in the "hit" pose until the dead block plays "dead".
                if (!dead) {
                    commonAnims[hitSoldier].Play ("move");
                }
                yield return new WaitForSeconds (0.1f);
                // Flipping x scale back to +1 turns the attacker around for the run back out.
                bladeSoldier.transform.localScale = new Vector3 (1f, 1f, 1f);
                bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                // The attacker runs back to its x -7 start over 0.7 seconds. The same 0.7 is
                // passed to SelfDestroy.
                bladeSoldier.transform.MoveToLocal (new Vector3 (-7, rny, -0.01f), 0.7f, EasingEquations.Linear);
                // The method does not wait for the retreat: the case ends immediately while the
                // attacker is still leaving.
                StartCoroutine (FightController.SelfDestroy (bladeSoldier, 0.7f));
                break;
            case 12: //大斧
                string path1 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject) Instantiate (Resources.Load (path1));
                axeSoldier.transform.SetParent (hitPoint, false);
                axeSoldier.transform.localScale = new Vector3 (-1f, 1f, 1f);
                axeSoldier.GetComponent<SwapColor> ().Show (faction);
                // rnx and rny are declared in case 11, but all switch sections share one scope, so
                // this and later cases reuse them after assigning fresh values.
                rnx = Random.Range (-0.6f, -0.45f);
                rny = 0f;
                axeSoldier.transform.localPosition = new Vector3 (-7, rny, -0.01f);
                axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal (new Vector3 (rnx, rny, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.7f);
                axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                SoundController.Instance.PlaySound ("Effect/Fight/blade");
                if (dodge) {
                    commonAnims[hitSoldier].Play ("dodge");
                    yield return new WaitForSeconds (0.9f);
                } else {
                    // Cases 12, 15 and 16 land the blow after 0.3 seconds and hold "hit" for 0.4
                    // seconds. This moves the impact earlier while keeping the same 0.7 second
                    // total.
                    yield return new WaitForSeconds (0.3f);
                    StartCoroutine (HitEffect (hitPoint));
                    commonAnims[hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.4f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play ("move");
                }
                yield return new WaitForSeconds (0.1f);
                axeSoldier.transform.localScale = new Vector3 (1f, 1f, 1f);
                axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal (new Vector3 (-7, rny, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine (FightController.SelfDestroy (axeSoldier, 0.7f));
                break;
            case 13: //长矛
                string path2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject) Instantiate (Resources.Load (path2));
                spearSoldier.transform.SetParent (hitPoint, false);
                spearSoldier.transform.localScale = new Vector3 (-1f, 1f, 1f);
                spearSoldier.GetComponent<SwapColor> ().Show (faction);
                // This weapon stops between x -0.7 and -0.5.
                rnx = Random.Range (-0.7f, -0.5f);
                rny = 0f;
                spearSoldier.transform.localPosition = new Vector3 (-7, rny, -0.01f);
                spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal (new Vector3 (rnx, rny, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.7f);
                spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                SoundController.Instance.PlaySound ("Effect/Fight/blade");
                if (dodge) {
                    commonAnims[hitSoldier].Play ("dodge");
                    yield return new WaitForSeconds (0.9f);
                } else {
                    yield return new WaitForSeconds (0.4f);
                    StartCoroutine (HitEffect (hitPoint));
                    commonAnims[hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.3f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play ("move");
                }
                yield return new WaitForSeconds (0.1f);
                spearSoldier.transform.localScale = new Vector3 (1f, 1f, 1f);
                spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal (new Vector3 (-7, rny, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine (FightController.SelfDestroy (spearSoldier, 0.7f));
                break;
            case 14: //匕首
                string path3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject) Instantiate (Resources.Load (path3));
                daggerSoldier.transform.SetParent (hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3 (-1f, 1f, 1f);
                daggerSoldier.GetComponent<SwapColor> ().Show (faction);
                // This weapon stops between x -0.65 and -0.5.
                rnx = Random.Range (-0.65f, -0.5f);
                rny = 0f;
                daggerSoldier.transform.localPosition = new Vector3 (-7, rny, -0.01f);
                daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal (new Vector3 (rnx, rny, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.7f);
                daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                SoundController.Instance.PlaySound ("Effect/Fight/blade");
                if (dodge) {
                    commonAnims[hitSoldier].Play ("dodge");
                    yield return new WaitForSeconds (0.9f);
                } else {
                    yield return new WaitForSeconds (0.4f);
                    StartCoroutine (HitEffect (hitPoint));
                    commonAnims[hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.3f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play ("move");
                }
                yield return new WaitForSeconds (0.1f);
                daggerSoldier.transform.localScale = new Vector3 (1f, 1f, 1f);
                daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal (new Vector3 (-7, rny, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine (FightController.SelfDestroy (daggerSoldier, 0.7f));
                break;
            case 15: //戟
                string path4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject) Instantiate (Resources.Load (path4));
                halberdSoldier.transform.SetParent (hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3 (-1f, 1f, 1f);
                halberdSoldier.GetComponent<SwapColor> ().Show (faction);
                // This weapon stops furthest out among the standard-size attackers, between x -1.3
                // and -1.
                rnx = Random.Range (-1.3f, -1f);
                rny = 0f;
                halberdSoldier.transform.localPosition = new Vector3 (-7, rny, -0.01f);
                halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal (new Vector3 (rnx, rny, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.7f);
                halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                SoundController.Instance.PlaySound ("Effect/Fight/blade");
                if (dodge) {
                    commonAnims[hitSoldier].Play ("dodge");
                    yield return new WaitForSeconds (0.9f);
                } else {
                    yield return new WaitForSeconds (0.3f);
                    StartCoroutine (HitEffect (hitPoint));
                    commonAnims[hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.4f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play ("move");
                }
                yield return new WaitForSeconds (0.1f);
                halberdSoldier.transform.localScale = new Vector3 (1f, 1f, 1f);
                halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal (new Vector3 (-7, rny, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine (FightController.SelfDestroy (halberdSoldier, 0.7f));
                break;
            case 16: //长剑
                string path5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject) Instantiate (Resources.Load (path5));
                swordSoldier.transform.SetParent (hitPoint, false);
                swordSoldier.transform.localScale = new Vector3 (-1f, 1f, 1f);
                swordSoldier.GetComponent<SwapColor> ().Show (faction);
                // This weapon stops between x -0.8 and -0.6.
                rnx = Random.Range (-0.8f, -0.6f);
                rny = 0f;
                swordSoldier.transform.localPosition = new Vector3 (-7, rny, -0.01f);
                swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal (new Vector3 (rnx, rny, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.7f);
                swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                SoundController.Instance.PlaySound ("Effect/Fight/blade");
                if (dodge) {
                    commonAnims[hitSoldier].Play ("dodge");
                    yield return new WaitForSeconds (0.9f);
                } else {
                    yield return new WaitForSeconds (0.3f);
                    StartCoroutine (HitEffect (hitPoint));
                    commonAnims[hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.4f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play ("move");
                }
                yield return new WaitForSeconds (0.1f);
                swordSoldier.transform.localScale = new Vector3 (1f, 1f, 1f);
                swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal (new Vector3 (-7, rny, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine (FightController.SelfDestroy (swordSoldier, 0.7f));
                break;
            case 17: //大剑
                string path6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject) Instantiate (Resources.Load (path6));
                titanSoldier.transform.SetParent (hitPoint, false);
                // This attacker is drawn 1.5 times larger and still mirrored on x. It also runs
                // 0.2 lower and takes 0.8 seconds instead of 0.7 each way.
                titanSoldier.transform.localScale = new Vector3 (-1.5f, 1.5f, 1);
                titanSoldier.GetComponent<SwapColor> ().Show (faction);
                rnx = Random.Range (-1.5f, -1.3f);
                rny = -0.2f;
                titanSoldier.transform.localPosition = new Vector3 (-7, rny, -0.01f);
                titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal (new Vector3 (rnx, rny, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.8f);
                titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                SoundController.Instance.PlaySound ("Effect/Fight/blade");
                if (dodge) {
                    commonAnims[hitSoldier].Play ("dodge");
                    yield return new WaitForSeconds (0.9f);
                } else {
                    yield return new WaitForSeconds (0.4f);
                    StartCoroutine (HitEffect (hitPoint));
                    commonAnims[hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.4f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play ("move");
                }
                yield return new WaitForSeconds (0.1f);
                // Turning around keeps the 1.5 magnitude and only flips the sign of x.
                titanSoldier.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
                titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal (new Vector3 (-7, rny, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine (FightController.SelfDestroy (titanSoldier, 0.8f));
                break;
            case 19: //撞锤舰
                // Ship cases load a whole fight-unit prefab from Prefabs/Battle/Fight, chosen by
                // Mold, rather than a close-combat soldier.
                string path7 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject) Instantiate (Resources.Load (path7));
                ramShip.transform.SetParent (hitPoint, false);
                ramShip.transform.localScale = new Vector3 (-2, 2f, 1f);
                // The spawned prefab's root must carry an IFightUnit component. It receives the
                // enemy troop before it is animated.
                ramShip.GetComponent<IFightUnit> ().SetTroop (enemy);
                rnx = Random.Range (-1.6f, -1.4f);
                rny = 0.25f;
                // The ship starts further out than the soldiers, at x -20, and flies at y 0.25.
                ramShip.transform.localPosition = new Vector3 (-20, rny, -0.01f);
                ramShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
                // Needs a child named "lastFire" under the first child. GetComponentsInChildren
                // also returns an Animator on lastFire itself, and every one found is switched to
                // "lastFireBig".
                Animator[] anis = ramShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
                foreach (Animator ani in anis) {
                    ani.Play ("lastFireBig");
                }
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                ramShip.transform.MoveToLocal (new Vector3 (rnx, rny, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.8f);
                GameObject ramE = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The impact effect is attached under first child, then "weapon1", then that
                // object's first child. Passing false keeps the effect's local position and scale
                // relative to that new parent.
                ramE.transform.SetParent (ramShip.transform.GetChild (0).Find ("weapon1").GetChild (0), false);
                SoundController.Instance.PlaySound ("Effect/Fight/ram");
                yield return new WaitForSeconds (0.1f);
                // Ship impacts use the larger HitEffectBig explosion instead of HitEffect.
                StartCoroutine (HitEffectBig (hitPoint));
                commonAnims[hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
                if (!dead) {
                    commonAnims[hitSoldier].Play ("move");
                }
                yield return new WaitForSeconds (0.1f);
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                // The ship withdraws only to x -12, not back to its -20 start, over 0.6 seconds.
                // The same 0.6 is passed to SelfDestroy.
                ramShip.transform.MoveToLocal (new Vector3 (-12, rny, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine (FightController.SelfDestroy (ramShip, 0.6f));
                break;
            case 20:
                string path8 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject) Instantiate (Resources.Load (path8));
                drillShip.transform.SetParent (hitPoint, false);
                drillShip.transform.localScale = new Vector3 (-2, 2f, 1f);
                drillShip.GetComponent<IFightUnit> ().SetTroop (enemy);
                // This ship stops between x -2.2 and -1.8, further out than case 19.
                rnx = Random.Range (-2.2f, -1.8f);
                rny = 0.25f;
                drillShip.transform.localPosition = new Vector3 (-20, rny, -0.01f);
                drillShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
                Animator[] anis1 = drillShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
                foreach (Animator ani in anis1) {
                    ani.Play ("lastFireBig");
                }
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                drillShip.transform.MoveToLocal (new Vector3 (rnx, rny, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds (0.8f);
                GameObject drillE = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillE.transform.SetParent (drillShip.transform.GetChild (0).Find ("weapon1").GetChild (0), false);
                SoundController.Instance.PlaySound ("Effect/Fight/ram");
                // This ship waits 0.2 seconds after its effect before impact, where case 19 waits
                // 0.1.
                yield return new WaitForSeconds (0.2f);
                StartCoroutine (HitEffectBig (hitPoint));
                commonAnims[hitSoldier].Play ("hit");
                yield return new WaitForSeconds (0.3f);
                if (!dead) {
                    commonAnims[hitSoldier].Play ("move");
                }
                yield return new WaitForSeconds (0.1f);
                SoundController.Instance.PlaySound ("Effect/Fight/assault");
                drillShip.transform.MoveToLocal (new Vector3 (-12, rny, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine (FightController.SelfDestroy (drillShip, 0.6f));
                break;
        }
        // Runs after any case, or after no case, whenever the hit is fatal.
        if (dead) {
            GameObject blustS = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
            blustS.transform.SetParent (hitPoint, false);
            blustS.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
            blustS.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
            commonAnims[hitSoldier].Play ("dead");
            // Yielding on ActiveFalse keeps EnemyHit running until the soldier is hidden 1.5
            // seconds later. Later calls then leave that slot out of realList.
            yield return StartCoroutine (ActiveFalse (hitSoldier));
        }

    }
    /// <summary>
    /// Delays the hiding so the "dead" animation and the explosion can play first.
    /// </summary>
    private IEnumerator ActiveFalse (int num) {
        yield return new WaitForSeconds (1.5f);
        // The slot stays hidden, and soldierCount is unchanged, until SetTroop reactivates it.
        soldiers[num].SetActive (false);
    }

    /// <summary>
    /// Call this before any coroutine: it stores the troop, sets soldierCount and decides which
    /// slots are visible.
    /// </summary>
    public void SetTroop (Troop t) {
        troop = t;
        // All three soldiers are reactivated first, then the count trims the extras.
        soldiers[0].SetActive (true);
        soldiers[1].SetActive (true);
        soldiers[2].SetActive (true);
        // The comparisons are strict. With MaxPower 300 the cut-offs are 200.1 and 100.2, so
        // currentPower 250 gives 3 soldiers, 150 gives 2, and 100 or 0 gives 1.
        if (t.currentPower > t.MaxPower * 0.667) {
            soldierCount = 3;

        } else if (t.currentPower > t.MaxPower * 0.334) {
            soldierCount = 2;
            soldiers[2].SetActive (false);
        } else {
            soldierCount = 1;
            soldiers[1].SetActive (false);
            soldiers[2].SetActive (false);
        }
        // All three bodies are recoloured, including hidden ones.
        for (int i = 0; i < 3; i++) {
            bodys[i].GetComponent<SwapColor> ().Show (troop.Faction);
        }
    }

    /// <summary>
    /// Re-evaluates the SetTroop thresholds on the stored troop's current values instead of
    /// returning soldierCount. A change to currentPower after SetTroop therefore shows here but not
    /// in which slots are visible.
    /// </summary>
    public int SoldierNum () {
        if (troop.currentPower > troop.MaxPower * 0.667) {
            return 3;
        } else if (troop.currentPower > troop.MaxPower * 0.334) {
            return 2;
        }
        return 1;
    }

    /// <summary>
    /// Spawns a small spark under the given hit point with its own sound. Callers start it without
    /// waiting on it.
    /// </summary>
    private IEnumerator HitEffect (Transform hitPoint) {
        GameObject a = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound ("Effect/Fight/smallBlust");
        a.transform.SetParent (hitPoint, false);
        a.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
        // Each spark is offset by up to 0.1 on x and y, so repeated hits at one point do not
        // overlap exactly.
        float x = Random.Range (-0.1f, 0.1f);
        float y = Random.Range (-0.1f, 0.1f);
        a.transform.localPosition = new Vector3 (x, y, 0f);
        // As with the other effects, the spark's Animator is on its first child.
        a.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
        // This coroutine ends only once FightController.SelfDestroy, given 0.7 seconds, has
        // finished.
        yield return StartCoroutine (FightController.SelfDestroy (a, 0.7f));
    }

    /// <summary>
    /// Same flow as HitEffect, but it uses the blustS explosion and "bigBlust" sound that the death
    /// block also uses. Ship impacts call it.
    /// </summary>
    private IEnumerator HitEffectBig (Transform hitPoint) {
        GameObject blustS = (GameObject) Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
        blustS.transform.SetParent (hitPoint, false);
        blustS.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
        float x = Random.Range (-0.1f, 0.1f);
        float y = Random.Range (-0.1f, 0.1f);
        blustS.transform.localPosition = new Vector3 (x, y, 0f);
        blustS.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
        yield return StartCoroutine (FightController.SelfDestroy (blustS, 0.7f));
    }
}
