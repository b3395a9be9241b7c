/*
 * Plays the battle animations for a combat unit drawn as one body: placing it at its stand point,
 * firing a volley from each weapon point, reacting to an incoming enemy weapon, and running a
 * death sequence. Every visual is a prefab loaded from Resources by path, parented to one of this
 * unit's transforms with its local values kept, and removed through FightController.SelfDestroy or
 * Destroy. The animator commonAnim, the hitPoints anchors and the breakPart animators are shared
 * by the attack, hit and death routines. Awake leaves the break parts frozen until EnemyHit
 * reports a kill. After a kill the unit switches itself off 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The IFightUnit members here are coroutines, so callers that yield on them wait for the animation
/// to finish before going on.
/// </summary>
public class FightUnit1 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Each entry fires one shot in Attack, so the array length sets the number of shots and the
    /// length of the volley.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Anchors that incoming hits and blasts are parented to. The array must not be empty:
    /// Random.Range(0, 0) returns 0, and indexing an empty array with 0 throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Damage animators that are frozen from Awake until the death branch of EnemyHit enables them
    /// and plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Needs the states "normal", "hit" and "dead", which are played by name throughout.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Stored by SetTroop and read there only, to tint the body.
    /// </summary>
    Troop troop;
    public SpriteRenderer body;
    /// <summary>
    /// Disables the break-part animators so they stay still while the unit is alive. They are
    /// turned back on only when it dies.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        commonAnim.enabled = true;
    }
    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Local origin that both Move and Stand snap the unit to.
    /// </summary>
    Vector3 standPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// Sets the idle pose at once, then holds for 0.5 s so that a caller yielding on this coroutine
    /// gets a fixed delay.
    /// </summary>
    public IEnumerator Move()
    {
        commonAnim.Play("normal");
        transform.localPosition = standPoint;
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Same placement as Move, but it finishes after a single frame.
    /// </summary>
    public IEnumerator Stand()
    {
        commonAnim.Play("normal");
        transform.localPosition = standPoint;
        yield return 0;
    }
    /// <summary>
    /// Fires one shot from each weapon point in order. Each shot takes 0.1 s before it and 0.2 s
    /// after it, and a final 0.3 s pause follows the last one. With 3 weapon points the volley
    /// lasts 3 × 0.3 + 0.3 = 1.2 s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            yield return new WaitForSeconds(0.1f);
            GameObject fog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
            // With worldPositionStays false the prefab keeps its own local values and appears at
            // the muzzle instead of at its spawn position.
            fog.transform.SetParent(weaponPoints[i], false);
            fog.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            fog.GetComponentInChildren<Animator>().Play("fog");
            StartCoroutine(FightController.SelfDestroy(fog, 0.5f));

            GameObject shell = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
            shell.transform.SetParent(weaponPoints[i], false);
            shell.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            // The shell starts half a unit in front of the muzzle and travels to x = -10 in the
            // weapon point's local space.
            shell.transform.localPosition = new Vector3(-0.5f, 0, 0);
            shell.transform.MoveToLocal(new Vector3(-10, 0, 0), 1, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            // The destroy delay equals the 1-second flight time, so the shell is removed as it
            // reaches the end of its path.
            StartCoroutine(FightController.SelfDestroy(shell, 1f));
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.3f);
    }
    /// <summary>
    /// Plays the arrival of the enemy weapon selected by enemyWeapon.id on a random hit point, then
    /// starts the death sequence if dead is true. Each branch ends with this unit's "hit" pose. Ids
    /// with no case show nothing but still reach the death check. The coroutine does not wait for
    /// the death effects: it returns as soon as they are started.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Random.Range with int arguments excludes the upper bound, so any index from 0 to Length
        // - 1 can be chosen.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];

        // Tint handed to the close-combat soldiers' SwapColor. A faction of 20 becomes 0, and a
        // faction of 5 stays 5.
        int color = enemy.Faction;
        if (color > 16)//海盗
        {
            color = 0;
        }
        // Random landing offsets, declared once here because several cases assign them.
        float ranX;
        float ranY;
        switch (enemyWeapon.id)
        {
            // Beam-style hit: the effect appears on the hit point straight away and no travel is
            // animated. Case 10 follows the same steps with another prefab and sound.
            case 1:
                GameObject spear = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // SelfDestroy is started 0.1 s after spawning with a 1 s delay, so the beam stays
                // for about 1.1 s.
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Projectile cases 6 to 9 share one pattern: spawn 10 units to the left of the hit
            // point, fly for 0.5 s to a random spot just left of it, then burst and remove the
            // projectile.
            case 6:
                GameObject cannon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the sprite so it points the way it flies, toward
                // +x.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranX = UnityEngine.Random.Range(-0.7f, -0.5f);
                ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, ranY, 0);
                // Example: with ranX = -0.6 and ranY = 0.05, the shell flies from (-10, 0.05) to
                // (-0.6, 0.05). The same ranY is used for the start and the end, so the path is
                // level.
                cannon.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Destroy is called right after the 0.5 s wait, which matches the flight time, so
                // the projectile disappears as the burst appears.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:
                GameObject missle = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranX = UnityEngine.Random.Range(-0.2f, 0f);
                ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, ranY, 0);
                // This projectile also plays its own "fly" animation while it travels. The
                // neighbouring projectile cases do not.
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:
                GameObject fort = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranX = UnityEngine.Random.Range(-0.7f, -0.5f);
                ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, ranY, 0);
                fort.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:
                GameObject rail = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                ranX = UnityEngine.Random.Range(-0.7f, -0.5f);
                ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, ranY, 0);
                rail.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 10:
                GameObject wave = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 0.5f, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 11://长剑士
                // Close-combat soldiers come from a prefab chosen by the enemy unit's Mold. For
                // example, Mold 3 gives "Prefabs/Battle/FightEffect/CloseSoldiers/unit3". Cases 11
                // to 17 differ only in sounds, waits, ranX range and scale.
                string bladeSoldierPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(bladeSoldierPrefab));
                bladeSoldier.transform.SetParent(hitPoint, false);
                // The negative x scale makes the soldier face right, toward the hit point, on its
                // run in.
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // The prefab must have SwapColor on its root and an Animator on its first child,
                // because both are reached without null checks.
                bladeSoldier.GetComponent<SwapColor>().Show(color);
                ranX = UnityEngine.Random.Range(-0.3f, -0.2f);
                ranY = 0;
                // The run starts 7 units to the left. The -0.01 z is kept for the whole run in and
                // out.
                bladeSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                bladeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                // The wait matches the 0.8 s tween, so the attack animation starts on arrival.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                // The burst and the target's "hit" pose come 0.4 s after the swing begins, so the
                // blow lands partway through the attack animation.
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When the unit dies it stays in the hit pose, because the death branch after the
                // switch then plays "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Turning the x scale positive flips the soldier to face back the way it came, for
                // the retreat.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                // The destroy delay equals the 0.8 s retreat tween. The coroutine does not wait
                // for it, so the death check runs while the soldier is still leaving.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            case 12://斧兵
                string axeSoldierPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(axeSoldierPrefab));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(color);
                ranX = UnityEngine.Random.Range(-0.3f, -0.2f);
                ranY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                axeSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                // This case swings faster than case 11: 0.3 s before impact, then 0.4 s in the hit
                // pose. Cases 15 and 16 use the same timing.
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            case 13://长矛
                string spearSoldierPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)GameObject.Instantiate(Resources.Load(spearSoldierPrefab));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(color);
                // The stopping point is drawn from a wider range than the other melee cases, so
                // spear soldiers vary more in how close they stop.
                ranX = UnityEngine.Random.Range(-0.4f, -0.2f);
                ranY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                spearSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            case 14://匕首
                string daggerSoldierPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)GameObject.Instantiate(Resources.Load(daggerSoldierPrefab));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(color);
                ranX = UnityEngine.Random.Range(-0.35f, -0.2f);
                ranY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                daggerSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            case 15://长枪
                string halberdSoldierPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)GameObject.Instantiate(Resources.Load(halberdSoldierPrefab));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(color);
                // The stopping range lies further from the hit point, between 0.6 and 0.75 units,
                // than in the other melee cases.
                ranX = UnityEngine.Random.Range(-0.75f, -0.6f);
                ranY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                halberdSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            case 16://单手剑
                string swordSoldierPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)GameObject.Instantiate(Resources.Load(swordSoldierPrefab));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(color);
                ranX = UnityEngine.Random.Range(-0.45f, -0.25f);
                ranY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                swordSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            case 17://泰坦装甲
                string titanSoldierPrefab = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)GameObject.Instantiate(Resources.Load(titanSoldierPrefab));
                titanSoldier.transform.SetParent(hitPoint, false);
                // Drawn at 0.75 scale instead of 0.5, so the run-back scale below uses 0.75 as
                // well, keeping the size the same.
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(color);
                ranX = UnityEngine.Random.Range(-0.6f, -0.5f);
                // Unlike the other soldiers it runs 0.1 below the hit point, and both the approach
                // and the retreat use that height.
                ranY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");

                titanSoldier.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                // Both waits around impact are 0.4 s here, making this the longest melee case
                // before the retreat: 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s.
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            case 19://撞击船
                // Ramming cases load the enemy's full fight-unit prefab, not an effect. For
                // example, Mold 4 gives "Prefabs/Battle/Fight/fightUnit4".
                string ramShipPrefab = $"Prefabs/Battle/Fight/fightUnit{enemy.unit.Mold}";
                GameObject ramShip = (GameObject)GameObject.Instantiate(Resources.Load(ramShipPrefab));
                ramShip.transform.SetParent(hitPoint, false);
                // Scale -1 mirrors the whole ship so it faces the target at full size.
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1);

                IFightUnit fightUnit2 = ramShip.GetComponent<IFightUnit>();
                // Hands the enemy troop to the spawned unit's SetTroop, which for this class tints
                // its body with the troop's faction.
                fightUnit2.SetTroop(enemy);

                // Ships stop between 0.8 and 1.0 units short of the hit point and 0.16 above it.
                ranX = UnityEngine.Random.Range(-1.0f, -0.8f);
                ranY = 0.16f;

                ramShip.transform.localPosition = new Vector3(-10, ranY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The prefab's first child must contain a "lastFire" node. Every Animator under it
                // plays "lastFireBig" during the charge.
                foreach (var item in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    item.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                ramShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject effect13 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The ram effect is attached to the first child of "weapon1" on the spawned ship,
                // so it moves with the ship's weapon.
                effect13.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Rams use the larger burst, 0.1 s after contact, in place of the small hit
                // effect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to x = -6, not its -10 start. It is removed after the
                // 0.6 s tween.
                ramShip.transform.MoveToLocal(new Vector3(-6, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            case 20://杆穿撞击船
                string drillShipPrefab = $"Prefabs/Battle/Fight/fightUnit{enemy.unit.Mold}";
                GameObject drillShip = (GameObject)GameObject.Instantiate(Resources.Load(drillShipPrefab));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1);
                IFightUnit fightUnit20 = drillShip.GetComponent<IFightUnit>();
                fightUnit20.SetTroop(enemy);

                ranX = UnityEngine.Random.Range(-1.2f, -1.0f);
                ranY = 0.16f;

                drillShip.transform.localPosition = new Vector3(-10, ranY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (var item in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    item.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");

                drillShip.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // Same as the ram case, but it stops further out and waits 0.2 s, not 0.1 s,
                // before the burst.
                GameObject effect20 = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                effect20.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            // Ids without a case show no incoming effect, and the unit does not play "hit".
            default:
                break;
           
        }


        // Runs after the weapon visual has finished, so the death plays after the blow lands.
        if (dead)
        {
            GameObject blust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Turns the break-part animators back on, which Awake had disabled, so they can play
            // "hurt".
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // These three coroutines run side by side. DeadEffect fires its last small hit at 1.25
            // s and DeadBlust its last burst at 1.2 s, both before ActiveFalse hides the unit at
            // 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// Hides the unit 1.5 s after death starts. This timing must stay longer than the other death
    /// coroutines so they finish first.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Call before the unit is shown so its body takes the troop's faction colour. The body must
    /// carry a SwapColor component.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// This unit type always reports a soldier count of one.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Small burst at a random offset of up to 0.1 in x and y from the hit point.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(ranX, ranY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // Yielding on the inner coroutine makes HitEffect finish only after the 0.7 s SelfDestroy.
        // EnemyHit starts it without waiting, so hits can overlap.
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Same placement and lifetime as HitEffect, but it uses the "blustS" prefab, its "blust" state
    /// and the louder sound.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(ranX, ranY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Five small hits on random hit points, 0.25 s apart, covering 1.25 s. The same point may be
    /// chosen more than once.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }
    /// <summary>
    /// Three large bursts at 0.4 s intervals on random hit points, repeating HitEffectBig's steps,
    /// each removed after 0.7 s.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(ranX, ranY, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
