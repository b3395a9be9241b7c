/*
 * Plays the battle animations of one three-soldier fight unit. Move, Stand and Attack animate
 * every active soldier at once. EnemyHit picks one active soldier and plays an incoming-attack
 * sequence chosen by the enemy weapon id; if the hit is fatal it then explodes and hides that
 * soldier. SetTroop must run before the others, because it sets soldierCount, the number of slots
 * every loop visits, and it decides which soldiers start active. The isLeave flag links Attack to
 * the next Stand: a unit that has run off screen comes back in before standing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All per-soldier arrays are parallel and indexed 0–2: soldiers, weaponPoints, hitPoints,
/// commonAnims, bodys and the three point tables all refer to the same slot at the same index.
/// </summary>
public class FightUnit59 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Slots at or beyond soldierCount are never visited by the animation loops. Slots below it are
    /// also skipped once ActiveFalse has deactivated them.
    /// </summary>
    public GameObject[] soldiers;
    public Transform[] weaponPoints;
    /// <summary>
    /// Each hit effect, projectile and visiting enemy model is parented under the hit point of the
    /// chosen soldier. Their local positions are therefore relative to that soldier.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// The state names used here are "move", "assault", "hit" and "dead". The controllers assigned
    /// in the inspector must contain them.
    /// </summary>
    public Animator[] commonAnims;
    /// <summary>
    /// SetTroop recolours all three of these, hidden soldiers included, through their SwapColor
    /// component.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];
    private Troop troop;
    /// <summary>
    /// Set only by SetTroop, to 1, 2 or 3. A death in EnemyHit hides a soldier but leaves this
    /// count unchanged, so later loops rely on activeSelf to skip the dead.
    /// </summary>
    private int soldierCount;
    /// <summary>
    /// True after Attack has run the soldiers off to leavePoints. Stand then brings them back in
    /// before it snaps them to their stand points.
    /// </summary>
    private bool isLeave;

    /// <summary>
    /// Entry positions, roughly 4.4–6.8 units to the right of each stand point. Z differs per slot
    /// (0, -0.2, 0.2) so the three soldiers keep a fixed draw order.
    /// </summary>
    private Vector3[] beginPoints = new Vector3[3]
    {
    new Vector3(6f, -0.03f, 0f),
    new Vector3(6.8f, -0.46f, -0.2f),
    new Vector3(4.4f, 0.43f, 0.2f)
    };

    /// <summary>
    /// Resting formation. Move and Stand end here, and EnemyHit snaps every active soldier here
    /// before the hit plays.
    /// </summary>
    private Vector3[] standPoints = new Vector3[3]
    {
    new Vector3(0f, -0.03f, 0f),
    new Vector3(-0.7f, -0.46f, -0.2f),
    new Vector3(-0.6f, 0.43f, 0.2f)
    };

    /// <summary>
    /// Exit positions far to the left, x from -10.6 to -15.7, where Attack sends the soldiers.
    /// </summary>
    private Vector3[] leavePoints = new Vector3[3]
    {
    new Vector3(-12f, -0.03f, 0f),
    new Vector3(-15.7f, -0.46f, -0.2f),
    new Vector3(-10.6f, 0.43f, 0.2f)
    };

    /// <summary>
    /// Entry animation. Each active soldier is placed at its begin point and tweened to its stand
    /// point over 1 second. The coroutine then waits the same 1 second, so a caller yielding on it
    /// resumes when the soldiers arrive.
    /// </summary>
    public IEnumerator Move()
    {
        for (int index = 0; index < soldierCount; ++index)
        {
            if (soldiers[index].activeSelf)
            {
                commonAnims[index].Play("move");
                // The start position is set explicitly, so entry always starts from the same spot
                // whatever position the soldier was left in.
                soldiers[index].transform.localPosition = beginPoints[index];
                soldiers[index].transform.MoveToLocal(standPoints[index], 1f, EasingEquations.Linear);
            }
        }
        // Cleared here so a following Stand does not replay the re-entry.
        isLeave = false;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Returns the unit to its idle pose. After an Attack it first replays a faster 0.5-second
    /// entry from the begin points. In every case it then snaps all active soldiers to their stand
    /// points.
    /// </summary>
    public IEnumerator Stand()
    {
        // Only true after Attack, so a Stand directly after Move or EnemyHit skips the re-entry
        // and finishes in the same frame.
        if (isLeave)
        {
            for (int index = 0; index < soldierCount; ++index)
            {
                if (soldiers[index].activeSelf)
                {
                    commonAnims[index].Play("assault");
                    soldiers[index].transform.localPosition = beginPoints[index];
                    soldiers[index].transform.MoveToLocal(standPoints[index], 0.5f, EasingEquations.Linear);
                }
            }
            yield return new WaitForSeconds(0.5f);

            isLeave = false;
        }

        // Setting the position again also corrects any tween that had not quite reached its target
        // when the wait ended.
        for (int index = 0; index < soldierCount; ++index)
        {
            if (soldiers[index].activeSelf)
            {
                commonAnims[index].Play("move");
                soldiers[index].transform.localPosition = standPoints[index];
            }
        }
    }

    /// <summary>
    /// Sends every active soldier off to the left at once over 1 second and waits that long. The
    /// weaponOrder argument is not read here.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int index = 0; index < soldierCount; ++index)
        {
            if (soldiers[index].activeSelf)
            {
                commonAnims[index].Play("assault");
                soldiers[index].transform.MoveToLocal(leavePoints[index], 1f, EasingEquations.Linear);
                // Called inside the loop, so the assault sound starts once per active soldier, up
                // to three overlapping copies.
                SoundController.Instance.PlaySound("Effect/Fight/assault");
            }
        }
        // Marks the unit as off screen so the next Stand brings it back in.
        isLeave = true;
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Plays one incoming attack on this unit. It first resets all active soldiers to standing. It
    /// then picks one at random as the target and runs the animation for enemyWeapon.id. If dead is
    /// true, it finally blows up that soldier and waits until it is hidden. The shield and dodge
    /// flags are not read.
    /// </summary>
    public IEnumerator EnemyHit(
      Troop enemy,
      UnitWeapon enemyWeapon,
      bool dead,
      bool shield,
      bool dodge)
    {
        // Collects the indices of soldiers that are both within soldierCount and still active, so
        // the target is never an already-hidden soldier.
        List<int> intList = new List<int>();
        for (int index = 0; index < soldierCount; ++index)
        {
            if (soldiers[index].activeSelf)
            {
                commonAnims[index].Play("move");
                soldiers[index].transform.localPosition = standPoints[index];
                intList.Add(index);
            }
        }
        // Faction values above 16 are replaced by 0 before being passed to SwapColor.Show for the
        // close-combat models.
        int num1 = enemy.Faction;
        if (num1 > 16)
            num1 = 0;
        // The int overload of Random.Range excludes its upper bound, so any list index can be
        // chosen. For example, with active slots [0, 2], Range(0, 2) returns 0 or 1, giving
        // soldier 0 or soldier 2.
        int hitSoldier = intList[Random.Range(0, intList.Count)];
        Transform hitPoint = hitPoints[hitSoldier];
        // Weapon ids without a case play no attack animation. Execution falls through to the dead
        // check with the soldiers already reset.
        switch (enemyWeapon.id)
        {
            // Instant-impact effect. The beam animation and the hit burst start together. The beam
            // is handed to SelfDestroy after 0.1 s, and the soldier flinches for 0.3 s.
            case 1:
                GameObject beam = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                beam.transform.SetParent(hitPoint, false);
                beam.transform.localScale = new Vector3(1f, 1f, 1f);
                beam.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Started, not awaited, so the burst runs alongside the rest of this sequence.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(beam, 1f));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //轰雷/大地神炮炮弹
            case 6:
                // Shell projectile. It flies in from 10 units left of the hit point and is
                // destroyed on arrival, when the burst and flinch are played.
                GameObject cannon = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the sprite horizontally, unlike the beam and wave
                // effects, which keep a positive scale.
                cannon.transform.localScale = new Vector3(-1f, 1f, 1f);
                float missleX1 = Random.Range(-1.2f, -1.0f);
                float missleY1 = Random.Range(-0.1f, 0.1f);
                // The shell starts and ends at the same random y (±0.1), so its path is a level
                // line that lands 1.0–1.2 units short of the hit point.
                cannon.transform.localPosition = new Vector3(-10f, missleY1, 0f);
                cannon.transform.MoveToLocal(new Vector3(missleX1, missleY1, 0f), 0.5f, EasingEquations.Linear);
                // The wait equals the 0.5-second tween, so Destroy runs when the shell reaches its
                // end point.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //合金炮子弹
            case 7:
                // Same flight as the shell cases but with a "fly" animation and a closer landing
                // point, 0.4–0.6 units short.
                GameObject missle = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-1f, 1f, 1f);
                float missleX2 = Random.Range(-0.6f, -0.4f);
                float missleY2 = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, missleY2, 0f);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(missleX2, missleY2, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //大型炮
            case 8:
                // Same flight and timing as case 6; only the prefab differs.
                GameObject fort = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-1f, 1f, 1f);
                float missleX3 = Random.Range(-1.2f, -1.0f);
                float missleY3 = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, missleY3, 0f);
                fort.transform.MoveToLocal(new Vector3(missleX3, missleY3, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //电磁炮
            case 9:
                // Same flight and timing as case 6; only the prefab differs.
                GameObject rail = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-1f, 1f, 1f);
                float missleX4 = Random.Range(-1.2f, -1.0f);
                float missleY4 = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, missleY4, 0f);
                rail.transform.MoveToLocal(new Vector3(missleX4, missleY4, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //波动炮
            case 10:
                // Instant effect with the same timing as case 1, using the wave prefab and sound.
                GameObject wave = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1f, 1f, 1f);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnims[hitSoldier].Play("move");
                break;
            //陆上单位肉搏-大刀
            case 11:
                // Close-combat cases 11–17 share one pattern. The model is chosen by
                // enemy.unit.Mold and tinted with the clamped faction. It runs in from x = -7,
                // attacks, the target flinches, then it turns round and runs back. Each case
                // varies only its stop distance, scale and timings.
                string BladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = Object.Instantiate(Resources.Load(BladePath)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                // SwapColor must be on the prefab root; the Animator is looked up on its first
                // child.
                bladeSoldier.GetComponent<SwapColor>().Show(num1);
                float bladeX = Random.Range(-0.5f, -0.3f);
                float bladeY = 0f;
                // The z of -0.01 keeps the visiting model slightly nearer the camera than the hit
                // point it is parented to.
                bladeSoldier.transform.localPosition = new Vector3(-7f, bladeY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bladeX, bladeY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                // The attack animation plays once the 0.7-second run-in wait has elapsed. The
                // burst and flinch follow 0.4 s later, so impact comes about 1.1 s after spawning.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A dying soldier is left in its hit pose here; the dead block below switches it
                // to "dead".
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                // Flipping x back to positive turns the model to face away before it runs back out
                // to x = -7.
                bladeSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, bladeY, -0.01f), 0.7f, EasingEquations.Linear);
                // The delay argument equals the 0.7-second return tween. The coroutine does not
                // wait for either, so EnemyHit moves on while the model is still leaving.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.7f));
                break;
            //陆上单位肉搏-战斧
            case 12:
                string AxePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = Object.Instantiate(Resources.Load(AxePath)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(num1);
                // Stops 0.45–0.6 units short. Impact comes 0.3 s after the attack starts, and the
                // flinch lasts 0.4 s, the reverse of case 11.
                float axeX = Random.Range(-0.6f, -0.45f);
                float axeY = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7f, axeY, -0.01f);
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
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, axeY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.7f));
                break;
            //陆上单位肉搏-长矛
            case 13:
                string SpearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoliber = Object.Instantiate(Resources.Load(SpearPath)) as GameObject;
                spearSoliber.transform.SetParent(hitPoint, false);
                spearSoliber.transform.localScale = new Vector3(-1f, 1f, 1f);
                spearSoliber.GetComponent<SwapColor>().Show(num1);
                float spearX = Random.Range(-0.7f, -0.5f);
                float spearY = 0f;
                spearSoliber.transform.localPosition = new Vector3(-7f, spearY, -0.01f);
                spearSoliber.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoliber.transform.MoveToLocal(new Vector3(spearX, spearY, -0.01f), 0.7f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.7f);
                spearSoliber.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                spearSoliber.transform.localScale = new Vector3(1f, 1f, 1f);
                spearSoliber.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoliber.transform.MoveToLocal(new Vector3(-7f, spearY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoliber, 0.7f));
                break;
            //陆上单位肉搏-短匕
            case 14:
                string DaggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = Object.Instantiate(Resources.Load(DaggerPath)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(num1);
                float daggerX = Random.Range(-0.65f, -0.5f);
                float daggerY = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7f, daggerY, -0.01f);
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
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, daggerY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.7f));
                break;
            //陆上单位肉搏-戈矛
            case 15:

                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = Object.Instantiate(Resources.Load(halberdPath)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(num1);
                // Stops 1.0–1.3 units short, farther than the other hand-weapon cases.
                float halberdX = Random.Range(-1.3f, -1.0f);
                float halberdY = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7f, halberdY, -0.01f);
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
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, halberdY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.7f));
                break;
            //陆上单位肉搏-战剑
            case 16:
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = Object.Instantiate(Resources.Load(swordPath)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-1f, 1f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(num1);
                float swordX = Random.Range(-0.8f, -0.6f);
                float swordY = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7f, swordY, -0.01f);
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
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(1f, 1f, 1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, swordY, -0.01f), 0.7f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.7f));
                break;
            //陆上单位肉搏-巨剑
            case 17:
                string TitanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = Object.Instantiate(Resources.Load(TitanPath)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                // The model is drawn at 1.5× size and lowered to y = -0.2. Its run-in, return and
                // wait all use 0.8 s instead of 0.7 s.
                titanSoldier.transform.localScale = new Vector3(-1.5f, 1.5f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(num1);
                float titanX = Random.Range(-1.5f, -1.3f);
                float titanY = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7f, titanY, -0.01f);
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
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, titanY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            //钢铁战船-冲击战舰
            case 19:
                // Ship cases 19–20 load a whole fight-unit prefab of the enemy's mold and drive it
                // as the attacker.
                string ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = Object.Instantiate(Resources.Load(ramPath)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-2f, 2f, 1f);
                // The spawned unit is given the enemy troop, so its own SetTroop decides how many
                // of its soldiers show and recolours them.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ramX = Random.Range(-1.6f, -1.4f);
                float ramY = 0.25f;
                // It enters from x = -20 at twice normal size, mirrored, and raised 0.25 units.
                ramShip.transform.localPosition = new Vector3(-20f, ramY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Expects a first child holding "lastFire" (animators under it) and "weapon1"
                // (with at least one child of its own); the lookups assume both exist.
                Animator[] fireAni1 = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < fireAni1.Length; i++)
                {
                    fireAni1[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ramX, ramY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented to the ship's weapon mount and is not scheduled for
                // removal itself. It goes away when the ship object is destroyed.
                GameObject ramEffect = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship impacts use the larger explosion burst instead of the small hit burst.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat goes only to x = -12, over 0.6 s, matching the SelfDestroy delay.
                ramShip.transform.MoveToLocal(new Vector3(-12f, ramY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            //钢铁战船-穿甲战舰
            case 20:
                string drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = Object.Instantiate(Resources.Load(drillPath)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-2f, 2f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // Stops farther out than case 19 (1.8–2.2 units). It waits 0.2 s instead of 0.1 s
                // before impact.
                float drillX = Random.Range(-2.2f, -1.8f);
                float drillY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20f, drillY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] fireAni = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < fireAni.Length; i++)
                {
                    fireAni[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drillX, drillY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnims[hitSoldier].Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnims[hitSoldier].Play("move");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12f, drillY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }

        // Runs after any weapon case, including an unhandled id. The explosion appears at the
        // target's hit point and the target plays "dead".
        if (dead)
        {
            GameObject blustS = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blustS.transform.SetParent(hitPoint, false);
            blustS.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            blustS.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            
            commonAnims[hitSoldier].Play("dead");
            // Awaited, so EnemyHit ends only after the 1.5-second delay and the soldier being
            // hidden.
            yield return StartCoroutine(ActiveFalse(hitSoldier));
        }
    }

    /// <summary>
    /// Hides the soldier after 1.5 s, giving the dead animation time to play. Later loops skip it
    /// through activeSelf.
    /// </summary>
    private IEnumerator ActiveFalse(int num)
    {
        yield return new WaitForSeconds(1.5f);
        soldiers[num].SetActive(false);
    }

    /// <summary>
    /// Stores the troop and shows 1, 2 or 3 soldiers by remaining power. All three are activated
    /// first, then the surplus is hidden.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        soldiers[0].SetActive(true);
        soldiers[1].SetActive(true);
        soldiers[2].SetActive(true);
        // Example with MaxPower 100. Power 70 exceeds 66.7 and gives 3 soldiers. Power 50 exceeds
        // 33.4 and gives 2. Power 33 gives 1.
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
        // All three bodies are recoloured, including hidden ones.
        for (int index = 0; index < 3; ++index)
            bodys[index].GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Recomputes the count from the troop's current power with the same thresholds as SetTroop. It
    /// can therefore differ from soldierCount if power has changed since SetTroop. It requires
    /// SetTroop to have stored a troop.
    /// </summary>
    public int SoldierNum()
    {
        if (troop.currentPower > troop.MaxPower * 0.667)
            return 3;
        // The strict > in SetTroop and the <= here agree at the boundary: power exactly 33.4 of
        // 100 gives 1 in both.
        return troop.currentPower <= troop.MaxPower * 0.334 ? 1 : 2;
    }

    /// <summary>
    /// Small hit burst at a random offset of up to ±0.1 in x and y around the hit point. It plays a
    /// small explosion sound each time.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject beam = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        beam.transform.SetParent(hitPoint, false);
        beam.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        beam.transform.localPosition = new Vector3(ranX, ranY, 0f);
        beam.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Callers start this coroutine without waiting, so the 0.7-second SelfDestroy delay does
        // not hold up the attack sequence.
        yield return StartCoroutine(FightController.SelfDestroy(beam, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect, but with the larger explosion prefab and sound used by the dead block;
    /// the ship attacks call it.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = Object.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(ranX, ranY, 0f);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
}
