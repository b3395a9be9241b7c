/*
 * Plays the battle animations for a squad of up to three soldiers behind the IFightUnit interface.
 * The squad can march in, stand, charge off as an attack, and react when an enemy strikes it. Each
 * coroutine walks soldier slots 0 to soldierCount-1 across parallel arrays: GameObjects,
 * animators, effect anchors, and the begin, stand and leave positions. It skips any slot whose
 * GameObject is inactive. SetTroop must run first, because it sets the troop and soldierCount that
 * the loops and SoldierNum read. The isLeave flag ties Attack to the next Stand, so a squad that
 * charged off to the left is rushed back in from the right.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Every serialized array is indexed by soldier slot, so entry i of soldiers, commonAnims,
/// weaponPoints, hitPoints and shieldPoints must all belong to the same soldier. Each array needs
/// at least three entries, because SetTroop touches slots 0 to 2 directly.
/// </summary>
public class FightUnit18 : MonoBehaviour,IFightUnit {
    /// <summary>
    /// Only SetTroop and ActiveFalse switch these on and off. The coroutines use activeSelf as the
    /// only test of whether a slot still takes part, so a soldier killed in EnemyHit drops out of
    /// later Move, Stand and Attack calls.
    /// </summary>
    public GameObject[] soldiers;

    /// <summary>
    /// EnemyHit anchors its effects here when the hit is dodged and not shielded.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// EnemyHit uses this default anchor for effects and attacker prefabs when the hit is neither
    /// shielded nor dodged.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// EnemyHit uses this anchor whenever shield is true, even if dodge is also true.
    /// </summary>
    public Transform[] shieldPoints;
    /// <summary>
    /// EnemyHit and the movement coroutines play the states "move", "assault", "shield", "hit",
    /// "dodge" and "dead" on these. "move" also serves as the resting state after Stand and after a
    /// hit.
    /// </summary>
    public Animator[] commonAnims;

    /// <summary>
    /// SetTroop recolours indexes 0 to 2 unconditionally, so all three entries must be assigned and
    /// carry a SwapColor component.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];
    /// <summary>
    /// Local start positions for entering, to the right of the matching stand points (x 6.0, 6.8
    /// and 4.4 against 0.0, -0.7 and -0.6). Y and z equal the stand points, so the entry tween is
    /// purely horizontal.
    /// </summary>
    private Vector3[] beginPoints = new Vector3[]{
        new Vector3(6.0f,-0.030f,0),
        new Vector3(6.8f,-0.460f,-0.2f),
        new Vector3(4.4f,0.430f,0.2f)
    };
    /// <summary>
    /// Resting local positions per slot. The differing y and z values (z of 0, -0.2 and 0.2)
    /// stagger the three soldiers and fix their relative depth; every movement array repeats these
    /// y and z values.
    /// </summary>
    private Vector3[] standPoints = new Vector3[]{
        new Vector3(0.0f,-0.030f,0),
        new Vector3(-0.7f,-0.460f,-0.2f),
        new Vector3(-0.6f,0.430f,0.2f)
    };
    /// <summary>
    /// Targets of the Attack charge, far to the left (x -12, -15.7 and -10.6) with the same y and z
    /// as the stand points. Slot 0, for example, travels from 0.0 to -12.0 in one second.
    /// </summary>
    private Vector3[] leavePoints = new Vector3[]{
        new Vector3(-12.0f,-0.030f,0),
        new Vector3(-15.7f,-0.460f,-0.2f),
        new Vector3(-10.6f,0.430f,0.2f)
    };

    /// <summary>
    /// Stored by SetTroop and read by SoldierNum and the recolouring loop. SoldierNum dereferences
    /// it, so calling that before SetTroop fails on a null reference.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Set by SetTroop to 1, 2 or 3 and used as the loop bound everywhere. It is not lowered when a
    /// soldier dies; the activeSelf checks handle dead slots instead.
    /// </summary>
    private int soldierCount;

    /// <summary>
    /// True after Attack has sent the squad to leavePoints. Stand consumes it to run the rush-back,
    /// and Move clears it because Move repositions the squad itself.
    /// </summary>
    private bool isLeave;

    /// <summary>
    /// Teleports each active soldier to its begin point and tweens it to its stand point over one
    /// second with the "move" animation. The coroutine then yields for that same second, so a
    /// caller that waits on it resumes once the soldiers have arrived.
    /// </summary>
    public IEnumerator Move(){
        for(int i=0;i<soldierCount;i++){
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play("move");
                // Snapping to the begin point first makes every entry start from the same place,
                // wherever the soldier was left by an earlier Attack.
                soldiers[i].transform.localPosition = beginPoints[i];
                soldiers[i].transform.MoveToLocal(standPoints[i], 1.0f, EasingEquations.Linear);
            }
        }
        isLeave = false;
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Returns the squad to its resting pose. If the last action was Attack, the soldiers first
    /// reappear at the begin points and rush to the stand points in 0.5 s with "assault". In every
    /// case each active soldier is then snapped to its stand point and set to "move".
    /// </summary>
    public IEnumerator Stand(){
        if(isLeave){
            for(int i=0;i<soldierCount;i++){
                if (soldiers[i].activeSelf) {
                    commonAnims[i].Play("assault");
                    soldiers[i].transform.localPosition = beginPoints[i];
                    soldiers[i].transform.MoveToLocal(standPoints[i], 0.5f, EasingEquations.Linear);
                }
            }
            // The 0.5 s wait matches the tween length, so the snap that follows does not cut the
            // rush short. isLeave is cleared only after that wait.
            yield return new WaitForSeconds(0.5f);
            isLeave = false;
        }
        // This loop runs whether or not the rush happened. It guarantees the exact stand position
        // and idle animation even after a plain call with no prior Attack.
        for(int i=0;i<soldierCount;i++){
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
            }
        }
        // Yielding 0 waits a single frame, so a caller waiting on Stand resumes on the next frame.
        yield return 0;
    }

    /// <summary>
    /// Charges every active soldier from wherever it currently stands to its leave point in one
    /// second, playing "assault" and the charge sound once per active soldier. With three soldiers
    /// active, the same sound starts three times.
    /// </summary>
    public IEnumerator Attack(int weaponOrder){
        for(int i=0;i<soldierCount;i++){
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play("assault");
                soldiers[i].transform.MoveToLocal(leavePoints[i], 1.0f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        // Marks the squad as gone so that the next Stand brings it back in from the right instead
        // of snapping it from the far left.
        isLeave = true;
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// Plays an incoming attack against one random active soldier. The visuals are chosen by
    /// enemyWeapon.id; shield and dodge choose the anchor and the reaction, and dead adds a blast
    /// and removes the soldier. An id with no matching case shows no attack visuals, but the dead
    /// handling below still runs.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge){
        List<int> availableSoldier = new List<int>();
        // Before the strike plays, every active soldier is put back at its stand point in "move".
        // Their indexes are also gathered here as the pool of possible targets.
        for(int i=0;i<soldierCount;i++){
            if (soldiers[i].activeSelf) {
                commonAnims[i].Play("move");
                soldiers[i].transform.localPosition = standPoints[i];
                availableSoldier.Add(i);
            }
        }

        // Any faction above 16 is passed to SwapColor as 0 when the enemy's close-combat prefabs
        // are recoloured. Factions 0 to 16 pass through unchanged.
        int enemyFaction = enemy.Faction;
        if (enemyFaction > 16) {
            enemyFaction = 0;
        }

        // The target is picked uniformly from the active slots. For example, if only slots 0 and 2
        // are active, Random.Range(0,2) yields 0 or 1, which maps to soldier 0 or 2. At least one
        // soldier must be active: with an empty list, Random.Range(0,0) returns 0 and indexing the
        // list throws.
        int hitSoldier = availableSoldier[Random.Range(0,availableSoldier.Count)];
        Transform hitPoint = hitPoints[hitSoldier];
        // Shield is checked first, so a hit flagged as both shielded and dodged uses the shield
        // anchor. The dodge anchor only applies when shield is false.
        if (shield) {
            hitPoint = shieldPoints[hitSoldier];
        } else if (dodge) {
            hitPoint = weaponPoints[hitSoldier];
        }
        // The cases fall into four shapes. Ids 1 and 10 are impact effects at the anchor; ids 6 to
        // 9 are shells flown in from the left; ids 11 to 17 are an enemy soldier that runs in,
        // strikes and runs back; ids 19 and 20 are an enemy ship that rams and withdraws.
        switch(enemyWeapon.id){
            case 1://---滑行炮
                // The effect appears directly on the anchor with no flight. The small hit effect
                // starts in the same frame.
                GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 1, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                // After 0.1 s the effect is handed to FightController.SelfDestroy with a
                // one-second delay. The defender then shows "shield" for 0.5 s or "hit" for 0.3 s.
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear,1));
                if (shield) {
                    commonAnims[hitSoldier].Play ("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play ("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                    commonAnims[hitSoldier].Play("move");
                break;
            case 6://---加农炮
				// The shell prefab is mirrored with x scale -1 and starts at local x -10 beside
				// the anchor. It flies in 0.5 s to a random point near the anchor, with x in
				// [-1.2, -1.0) and y in [-0.1, 0.1]. The start y equals the end y, so the flight
				// is level.
				GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				cannon.transform.SetParent(hitPoint, false);
				cannon.transform.localScale = new Vector3(-1, 1, 1);
				float canoon_x = Random.Range(-1.2f, -1.0f);
				float canoon_y = Random.Range(-0.1f, 0.1f);
				cannon.transform.localPosition = new Vector3(-10, canoon_y, 0);
                cannon.transform.MoveToLocal(new Vector3(canoon_x, canoon_y, 0), 0.5f, EasingEquations.Linear);
            // On a dodge, the defender plays "dodge" at 0.3 s, before the shell lands. At 0.5 s,
            // when the flight ends, the large blast plays and the shell is destroyed, followed by
            // a further 0.2 s, for 0.7 s in all. No shield or hit reaction is played on this path.
            if (dodge) {
                yield return new WaitForSeconds (0.3f);
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.2f);
                StartCoroutine (HitEffectBig (hitPoint));
                Destroy (cannon);
                yield return new WaitForSeconds (0.2f);
            } else {
                // Without a dodge, the wait equals the 0.5 s flight, so the small hit effect and
                // the shell's removal line up with its arrival. The shield or hit reaction then
                // adds 0.5 s or 0.3 s.
                yield return new WaitForSeconds (0.5f);
                StartCoroutine (HitEffect (hitPoint));
                Destroy (cannon);
                if (shield) {
                    commonAnims [hitSoldier].Play ("shield");
                    yield return new WaitForSeconds (0.5f);
                } else {
                    commonAnims [hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.3f);
                }
            }
                commonAnims[hitSoldier].Play("move");
                break;
            case 7://---投射机
				// This case uses the same flight and timing as id 6, but the prefab's own Animator
				// plays "fly" during the flight, and the landing x is drawn from [-0.6, -0.4),
				// closer to the anchor.
				GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1, 1, 1);
                float missle_x = Random.Range(-0.6f,-0.4f);
                float missle_y = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, missle_y, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(missle_x, missle_y, 0), 0.5f, EasingEquations.Linear);
            if (dodge) {
                yield return new WaitForSeconds (0.3f);
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.2f);
                StartCoroutine (HitEffectBig (hitPoint));
                Destroy (missle);
                yield return new WaitForSeconds (0.2f);
            } else {
                yield return new WaitForSeconds (0.5f);
                StartCoroutine (HitEffect (hitPoint));
                Destroy (missle);
                if (shield) {
                    commonAnims [hitSoldier].Play ("shield");
                    yield return new WaitForSeconds (0.5f);
                } else {
                    commonAnims [hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.3f);
                }
                // Here "move" is restored only on the non-dodge path.
                commonAnims[hitSoldier].Play("move");
            }
                break;
            case 8://---要塞炮
				// Id 8 follows id 7's structure, with the id 6 landing range [-1.2, -1.0) and no
				// flight animation on the shell.
				GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1, 1, 1);
                float fort_x = Random.Range(-1.2f,-1.0f);
                float fort_y = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, fort_y, 0);
                fort.transform.MoveToLocal(new Vector3(fort_x, fort_y, 0), 0.5f, EasingEquations.Linear);
            if (dodge) {
                yield return new WaitForSeconds (0.3f);
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.2f);
                StartCoroutine (HitEffectBig (hitPoint));
                Destroy (fort);
                yield return new WaitForSeconds (0.2f);
            } else {
                yield return new WaitForSeconds (0.5f);
                StartCoroutine (HitEffect (hitPoint));
                Destroy (fort);
                if (shield) {
                    commonAnims [hitSoldier].Play ("shield");
                    yield return new WaitForSeconds (0.5f);
                } else {
                    commonAnims [hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.3f);
                }
                commonAnims[hitSoldier].Play("move");
            }
                break;
            case 9://---轨炮
				// Id 9 has the same flight, landing range and reactions as id 8; only the prefab
				// differs.
				GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1, 1, 1);
                float rail_x = Random.Range(-1.2f,-1.0f);
                float rail_y = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, rail_y, 0);
                rail.transform.MoveToLocal(new Vector3(rail_x, rail_y, 0), 0.5f, EasingEquations.Linear);
            if (dodge) {
                yield return new WaitForSeconds (0.3f);
                commonAnims [hitSoldier].Play ("dodge");
                yield return new WaitForSeconds (0.2f);
                StartCoroutine (HitEffectBig (hitPoint));
                Destroy (rail);
                yield return new WaitForSeconds (0.2f);
            } else {
                yield return new WaitForSeconds (0.5f);
                StartCoroutine (HitEffect (hitPoint));
                Destroy (rail);
                if (shield) {
                    commonAnims [hitSoldier].Play ("shield");
                    yield return new WaitForSeconds (0.5f);
                } else {
                    commonAnims [hitSoldier].Play ("hit");
                    yield return new WaitForSeconds (0.3f);
                }
                commonAnims[hitSoldier].Play("move");
            }
                break;


            case 10://---浪涌
                // The structure and timing are identical to id 1, with a different effect prefab
                // and sound.
                GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 1, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave,1));
                if (shield) {
                    commonAnims[hitSoldier].Play ("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play ("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnims[hitSoldier].Play("move");
                break;
            case 11://---大剑
                // The attacker prefab is chosen by the enemy unit's Mold, so a missing prefab for
                // that value leaves Instantiate without a valid object. It is parented to the
                // anchor, so every position below is relative to the struck soldier.
                string b11 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+ enemy.unit.Mold;
                GameObject bladeSoldier = Instantiate(Resources.Load(b11)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-1,1,1);
                bladeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                float blade_x = Random.Range(-0.5f,-0.3f);
                float blade_y = 0;
                // The attacker starts 7 units left of the anchor at z -0.01. It keeps that z for
                // the whole approach and retreat.
                bladeSoldier.transform.localPosition = new Vector3(-7,blade_y,-0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(blade_x, blade_y, -0.01f), 0.7f, EasingEquations.Linear);
                // This wait equals the 0.7 s approach, so "attack" begins on arrival. The 0.4 s
                // wind-up before the hit effect is slightly longer than for ids 12, 15 and 16.
                yield return new WaitForSeconds(0.7f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                
                if (shield) {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // On a kill, the defender keeps its hit or shield pose so the "dead" animation
                // below follows directly. A survivor returns to "move".
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // The total time from spawn to retreat is 0.7 + 0.4 + (0.5 shielded or 0.3
                // unshielded) + 0.1, that is 1.7 s or 1.5 s.
                bladeSoldier.transform.localScale = new Vector3(1,1,1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, blade_y, -0.01f), 0.7f, EasingEquations.Linear);
                // The SelfDestroy delay matches the 0.7 s retreat tween. The retreat runs in
                // parallel with the dead handling after the switch.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier,0.7f));
                break;
            case 12://---双斧
                // Same sequence as id 11, but the stop x is drawn from [-0.6, -0.45), the strike
                // sound differs, and the wind-up is 0.3 s.
                string b12 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+ enemy.unit.Mold;
                GameObject axeSoldier = Instantiate(Resources.Load(b12)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1,1,1);
                axeSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                float axe_x = Random.Range(-0.6f,-0.45f);
                float axe_y = 0;
                axeSoldier.transform.localPosition = new Vector3(-7,axe_y,-0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axe_x, axe_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                
                if (shield) {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(1,1,1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, axe_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier,0.7f));
                break;
            case 13://---枪兵
                // Same sequence as id 11 with stop x in [-0.7, -0.5), the shared strike sound, and
                // a 0.4 s wind-up.
                string b13 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+ enemy.unit.Mold;
                GameObject spearSoldier = Instantiate(Resources.Load(b13)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-1,1,1);
                spearSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                float spear_x = Random.Range(-0.7f,-0.5f);
                float spear_y = 0;
                spearSoldier.transform.localPosition = new Vector3(-7,spear_y,-0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spear_x, spear_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                
                if (shield) {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(1,1,1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, spear_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier,0.7f));
                break;
            case 14://---匕首手
                // Same sequence as id 13 with stop x in [-0.65, -0.5).
                string b14 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+ enemy.unit.Mold;
                GameObject daggerSoldier = Instantiate(Resources.Load(b14)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1,1,1);
                daggerSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                float dagger_x = Random.Range(-0.65f,-0.5f);
                float dagger_y = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7,dagger_y,-0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(dagger_x, dagger_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                
                if (shield) {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(1,1,1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, dagger_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier,0.7f));
                break;
            case 15://---矛兵
                // Same sequence with a farther stop x in [-1.3, -1.0) and a 0.3 s wind-up.
                string b15 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+ enemy.unit.Mold;
                GameObject halberdSoldier = Instantiate(Resources.Load(b15)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1,1,1);
                halberdSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                float halberd_x = Random.Range(-1.3f,-1.0f);
                float halberd_y = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7,halberd_y,-0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberd_x, halberd_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                
                if (shield) {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(1,1,1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, halberd_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier,0.7f));
                break;
            case 16://---剑兵
                // Same as id 13 except for the 0.3 s wind-up.
                string b16 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+ enemy.unit.Mold;
                GameObject swordSoldier = Instantiate(Resources.Load(b16)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1,1,1);
                swordSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                float sword_x = Random.Range(-0.7f,-0.5f);
                float sword_y = 0;
                swordSoldier.transform.localPosition = new Vector3(-7,sword_y,-0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(sword_x, sword_y, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                
                if (shield) {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(1,1,1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, sword_y, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier,0.7f));
                break;
            case 17://---泰坦兵
                // The attacker is scaled to 1.5 and lowered to y -0.2. Its stop x lies in [-1.5,
                // -1.3), and its approach and retreat each take 0.8 s instead of 0.7 s.
                string b17 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit"+ enemy.unit.Mold;
                GameObject titanSoldier = Instantiate(Resources.Load(b17)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-1.5f,1.5f,1);
                titanSoldier.GetComponent<SwapColor>().Show(enemyFaction);
                float titan_x = Random.Range(-1.5f,-1.3f);
                float titan_y = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7,titan_y,-0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titan_x, titan_y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                
                
                if (shield) {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // Only the sign of x changes here, so the attacker keeps its 1.5 size while it
                // turns to leave.
                titanSoldier.transform.localScale = new Vector3(1.5f,1.5f,1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, titan_y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier,0.8f));
                break;
            case 19://---撞船
                // The rammer is a full fight-unit prefab chosen by Mold. The code expects it to
                // carry an IFightUnit component and a first child containing "lastFire" and
                // "weapon1" descendants; the lookups below fail if any of these is missing.
                string b19 = "Prefabs/Battle/Fight/fightUnit"+ enemy.unit.Mold;
                GameObject ramShip = Instantiate(Resources.Load(b19)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2f,2f,1);
                // Binding the enemy troop lets the spawned unit configure and colour itself from
                // that troop, the same way this class's own SetTroop does.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ram_x = Random.Range(-1.6f,-1.4f);
                float ram_y = 0.25f;
                // The ship is doubled and mirrored with scale (-2, 2). It starts at local x -20,
                // much farther out than close soldiers, and covers the distance to x in [-1.6,
                // -1.4) in 0.8 s.
                ramShip.transform.localPosition = new Vector3(-20,ram_y,-0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every Animator under "lastFire" plays "lastFireBig" for the whole approach.
                Animator[] anims = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in anims) {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ram_x, ram_y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject effect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                // The impact effect is attached to the ship's "weapon1" child, so it moves with
                // the ship. The large blast follows on the defender 0.1 s later.
                effect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(HitEffectBig(hitPoint));
                
                if (shield) {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship withdraws to x -12 in 0.6 s without flipping its scale. The SelfDestroy
                // delay matches that tween.
                ramShip.transform.MoveToLocal(new Vector3(-12, ram_y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip,0.6f));
                break;
            case 20://---钻探
                // Same ram sequence with a different effect, a stop x in [-2.2, -1.8), and 0.2 s
                // between the effect and the blast.
                string b20 = "Prefabs/Battle/Fight/fightUnit"+ enemy.unit.Mold;
                GameObject drillShip = Instantiate(Resources.Load(b20)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2f,2f,1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float drill_x = Random.Range(-2.2f,-1.8f);
                float drill_y = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20,drill_y,-0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] drillAnims = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in drillAnims) {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drill_x, drill_y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                
                if (shield) {
                    commonAnims[hitSoldier].Play("shield");
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnims[hitSoldier].Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                if (!dead) {
                    commonAnims[hitSoldier].Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12, drill_y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip,0.6f));
                break;
        }
            
        // On a kill, the large blast is parented to the chosen anchor and the defender plays
        // "dead". This runs after any case, including an unmatched id.
        if (dead) {
			GameObject bust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            bust.transform.SetParent(hitPoint, false);
            bust.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            bust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnims[hitSoldier].Play("dead");
            // Waiting on ActiveFalse makes EnemyHit finish only after the soldier is deactivated,
            // 1.5 s after "dead" starts.
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }
        
    /// <summary>
    /// Waits 1.5 s and then deactivates the soldier, which removes it from the target pool and from
    /// every later movement loop.
    /// </summary>
    IEnumerator ActiveFalse(int num){
        yield return new WaitForSeconds (1.5f);
        soldiers[num].SetActive (false);
    }

    /// <summary>
    /// Binds the troop and shows 1 to 3 soldiers based on remaining power. All three are turned on
    /// first.
    /// </summary>
    public void SetTroop(Troop t){
        troop = t;
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        // The thresholds are strict. With MaxPower 100, a currentPower of 80 gives 3 soldiers, 50
        // gives 2, and exactly 66.7 or 20 gives 2 and 1. A MaxPower of 0 always yields 1.
        if (t.currentPower > t.MaxPower * 0.667) {
            soldierCount = 3;
        } else if (t.currentPower > t.MaxPower * 0.334) {
            soldierCount = 2;
            soldiers[2].SetActive(false);
        } else {
            soldierCount = 1;
            soldiers[1].SetActive(false);
            soldiers[2].SetActive(false);
        }
        // All three bodies are recoloured, including hidden ones.
        for (int i=0; i<3; i++) {
            // The troop's own faction is used here without the above-16 substitution that EnemyHit
            // applies.
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
    }

    /// <summary>
    /// Recomputes the count from the troop's current power with the same thresholds as SetTroop,
    /// rather than returning soldierCount. If power changed after SetTroop, the two can differ.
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
    /// Spawns the small hit effect at a random offset of up to ±0.1 on x and y from the anchor,
    /// scaled by 1.5. It then waits on FightController.SelfDestroy with a 0.8 s delay. Callers
    /// start this without yielding on it, so it overlaps the reaction animations.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint){
        GameObject hit = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(1.5f, 1.5f, 1);

        float x = Random.Range(-0.1f,0.1f);
        float y = Random.Range(-0.1f,0.1f);
        hit.transform.localPosition = new Vector3(x,y,0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit,0.8f));
    }

    /// <summary>
    /// Works like HitEffect, using the large blast prefab, its "blust" state, the big blast sound
    /// and a 0.7 s delay. EnemyHit uses it for dodged shells and for ship impacts.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint){
        GameObject hit = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(1.5f, 1.5f, 1);

        float x = Random.Range(-0.1f,0.1f);
        float y = Random.Range(-0.1f,0.1f);
        hit.transform.localPosition = new Vector3(x,y,0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit,0.7f));
    }
}
