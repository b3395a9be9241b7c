/*
 * Plays the battle animation for one unit as coroutines that a caller starts. Move and Stand put
 * it back at its stand point, Attack fires shells from each weapon point, and EnemyHit shows an
 * incoming attack chosen by the enemy weapon's id. Every effect is loaded from Resources by path
 * and parented to one of this unit's hit, field or weapon points, so all positions are in that
 * point's local space. Enemy soldier and ship prefabs are spawned under this unit's own hit point,
 * not on the attacker. A fatal hit enables the break-part animators and runs death coroutines that
 * deactivate the object after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit. Other units can also spawn this prefab by path, for example as the
/// visiting ship in EnemyHit cases 19 and 20, and then call SetTroop on it.
/// </summary>
public class FightUnit25 : MonoBehaviour, IFightUnit
{

    /// <summary>
    /// Muzzle transforms that Attack fires from in array order. With an empty array, Attack only
    /// waits its final 0.3 s.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Anchors for incoming hit and death effects. EnemyHit and the death coroutines index this
    /// with Random.Range(0, Length), so it must not be empty or the index throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for shield effects. These are read only when shield is true for weapon ids 1 and 10,
    /// and then the array must be non-empty.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators that Awake disables so they stay still, and that a fatal hit re-enables to
    /// play "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Main body animator. The code drives it with the states "normal", "hit" and "dead".
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set only through SetTroop. Within this class it is read only for the body colour.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Sprite whose SwapColor component SetTroop uses to recolour the unit for its faction.
    /// </summary>
    public SpriteRenderer body;

    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Local origin that Move and Stand snap the unit back to.
    /// </summary>
    Vector3 standPoint = new Vector3(0, 0, 0);

    // Use this for initialization
    void Awake()
    {
        // Freezes every damage animator until death, so "hurt" poses do not show while the unit is
        // alive.
        foreach (var item in breakPart)
        {
            item.enabled = false;
        }
        commonAnim.enabled = true;
    }
    /// <summary>
    /// Resets to the idle animation at the stand point, then holds 0.5 s so the caller's wait
    /// covers the move.
    /// </summary>
    public IEnumerator Move()
    {
        commonAnim.Play("normal");
        transform.localPosition = standPoint;
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Same reset as Move, but yield return 0 waits only one frame.
    /// </summary>
    public IEnumerator Stand()
    {
        commonAnim.Play("normal");
        transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Only weaponOrder 1 has a sequence. Any other value matches no case and the coroutine ends at
    /// once without waiting.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        switch (weaponOrder)
        {
            case 1:
                // Each point takes 0.1 s before firing and 0.2 s after. With three weapon points
                // that is 3 × 0.3 = 0.9 s, plus the 0.3 s tail, for 1.2 s in total.
                for (int i = 0; i < weaponPoints.Length; i++)
                {
                    yield return new WaitForSeconds(0.1f);

                    // The muzzle puff sits at the weapon point at 0.75 scale and is handed to
                    // FightController.SelfDestroy with 0.5 s, about when the next shot starts.
                    GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                    obj.transform.SetParent(weaponPoints[i], false);
                    obj.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    obj.GetComponentInChildren<Animator>().Play("fog");
                    StartCoroutine(FightController.SelfDestroy(obj, 0.5f));

                    // The shell starts 0.5 units along local -x from the muzzle. MoveToLocal then
                    // sends it to x = -10 with duration 1 and linear easing, so it leaves along -x
                    // of the weapon point's space.
                    GameObject bullet = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                    bullet.transform.SetParent(weaponPoints[i], false);
                    bullet.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    bullet.transform.localPosition = new Vector3(-0.5f, 0, 0);
                    bullet.transform.MoveToLocal(new Vector3(-10, 0, 0), 1, EasingEquations.Linear);
                    SoundController.Instance.PlaySound("Effect/Fight/cannon");
                    // The 1 s passed to SelfDestroy matches the shell's 1 s move duration.
                    StartCoroutine(FightController.SelfDestroy(bullet, 1f));
                    // This wait, plus the 0.1 s at the top of the loop, spaces the shots 0.3 s
                    // apart.
                    yield return new WaitForSeconds(0.2f);
                }
                yield return new WaitForSeconds(0.3f);
                break;
        }
    }
    /// <summary>
    /// Plays how the enemy's weapon reaches this unit, then the death sequence if dead is true. The
    /// caller waits only for the branch chosen by enemyWeapon.id. Death coroutines are started and
    /// left running, so EnemyHit can finish while explosions are still playing.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {

        // One hit point is picked per call and reused for the impact and for the death explosion
        // at the end. For example, with 4 hit points, Random.Range(0, 4) gives an index from 0 to
        // 3.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        int faction = enemy.Faction;
        // Faction values above 16 fall back to 0 before any SwapColor colouring here. For example,
        // 17 becomes 0, while 16 and any negative value pass through unchanged. SetTroop does not
        // apply this limit.
        if (faction > 16)
        {
            faction = 0;
        }
        // Ids with no case below, such as 2 to 5 or 18, play no incoming effect, but the death
        // block after the switch still runs.
        switch (enemyWeapon.id)
        {
            case 1:
                // A shielded hit shows the field effect on a random field point and never plays
                // "hit" on the body. It lasts 0.1 + 0.2 = 0.3 s, against 0.4 s for the unshielded
                // branch.
                if (shield)
                {
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject obj2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    obj2.transform.SetParent(fieldPoint, false);
                    obj2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    obj2.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(obj2, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    // The impact is stretched to 1 × 0.5 scale at the chosen hit point. HitEffect
                    // is started in parallel, so a second burst overlaps it.
                    GameObject obj1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    obj1.transform.SetParent(hitPoint, false);
                    obj1.transform.localScale = new Vector3(1f, 0.5f, 1);
                    obj1.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(obj1, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Both branches return to idle here, even when dead is true; the death block then
                // switches to "dead".
                commonAnim.Play("normal");
                break;
            case 6:
                // Cases 6 to 9 share one shape: a projectile enters at local x = -10 with a random
                // y and moves 0.5 s to a random x just left of the hit point at the same y. After
                // the matching 0.5 s wait, the impact plays and Destroy removes the projectile at
                // once.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // The negative x scale mirrors the sprite horizontally, so it travels toward +x
                // with its image flipped.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // For example, ranX1 = -0.6 and ranY1 = 0.05 give a flat path from (-10, 0.05) to
                // (-0.6, 0.05).
                float ranX1 = Random.Range(-0.7f, -0.5f);
                float ranY1 = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, ranY1, 0);
                cannon.transform.MoveToLocal(new Vector3(ranX1, ranY1, 0), 0.5f, EasingEquations.Linear);
                // The wait equals the MoveToLocal duration, so the impact and Destroy happen where
                // the projectile was sent to land.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //导弹的攻击
            case 7:
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // Unlike cases 6, 8 and 9, the end x is taken from [-0.2, 0], so it lands almost
                // on the hit point.
                float ranX2 = Random.Range(-0.2f, 0); ;
                float ranY2 = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, ranY2, 0);
                // Starts the projectile's own "fly" animation before the move.
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(ranX2, ranY2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float ranX3 = Random.Range(-0.7f, -0.5f);
                float ranY3 = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, ranY3, 0);
                fort.transform.MoveToLocal(new Vector3(ranX3, ranY3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //leigun
            case 9:
                // Same timing as cases 6 and 8, with a different prefab.
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float ranX4 = Random.Range(-0.7f, -0.5f);
                float ranY4 = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, ranY4, 0);
                rail.transform.MoveToLocal(new Vector3(ranX4, ranY4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //水炮
            case 10:
                // Same structure and timing as case 1, with the wave field and wave impact prefabs
                // and the wave sound.
                if (shield)
                {
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject obj2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    obj2.transform.SetParent(fieldPoint, false);
                    obj2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    obj2.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(obj2, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject obj1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    obj1.transform.SetParent(hitPoint, false);
                    obj1.transform.localScale = new Vector3(1f, 0.5f, 1);
                    obj1.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(obj1, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            //突击兵等一系列的近身攻击
            case 11:
                // Cases 11 to 17 load a soldier prefab by the enemy unit's Mold, for example Mold
                // 4 gives "…/CloseSoldiers/unit4". The prefab needs a SwapColor on the root and an
                // Animator on child 0.
                string path1 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(path1));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Colours the soldier with the limited faction value computed above.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                float ranX5 = Random.Range(-0.3f, -0.2f);
                float ranY5 = 0;
                // The soldier starts 7 units to the left of the hit point, with z = -0.01 on both
                // legs of its trip.
                bladeSoldier.transform.localPosition = new Vector3(-7, ranY5, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(ranX5, ranY5, -0.01f), 0.8f, EasingEquations.Linear);

                // After this 0.8 s approach, the strike waits 0.4 s, the body shows "hit" for 0.3
                // s, and 0.1 s passes, so case 11 takes 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s before the
                // death block.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A dying unit does not return to idle here, so the "dead" state set below follows
                // directly.
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);

                // Flipping the x scale sign turns the soldier around for its exit.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The 0.8 s retreat to x = -7 is not waited on. The coroutine moves on to the
                // death block while the soldier is still walking away.
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, ranY5, -0.01f), 0.8f, EasingEquations.Linear);

                // The 0.8 s passed to SelfDestroy matches the retreat duration.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            case 12:
                string path2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(path2));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float ranX6 = Random.Range(-0.3f, -0.2f);
                float ranY6 = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, ranY6, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(ranX6, ranY6, -0.01f), 0.8f, EasingEquations.Linear);

                // Case 12 swaps the wait lengths around the strike (0.3 s, then 0.4 s) but still
                // adds up to 1.6 s.
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);

                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, ranY6, -0.01f), 0.8f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            case 13:
                string path3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(path3));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                // Only the stopping range differs from case 11: [-0.4, -0.2].
                float ranX7 = Random.Range(-0.4f, -0.2f);
                float ranY7 = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, ranY7, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(ranX7, ranY7, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);

                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, ranY7, -0.01f), 0.8f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            case 14:
                string path4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(path4));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float ranX8 = Random.Range(-0.35f, -0.2f);
                float ranY8 = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, ranY8, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(ranX8, ranY8, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);

                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, ranY8, -0.01f), 0.8f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            case 15:
                string path5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(path5));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                // This case stops farther from the hit point, at [-0.75, -0.6], and uses the 0.3 s
                // and 0.4 s timing of case 12.
                float ranX9 = Random.Range(-0.75f, -0.6f);
                float ranY9 = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, ranY9, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(ranX9, ranY9, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);

                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, ranY9, -0.01f), 0.8f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            case 16:
                string path6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(path6));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float ranX10 = Random.Range(-0.6f, -0.5f);
                // Here the soldier's y is fixed at -0.1 instead of 0, both on the way in and on
                // the way out.
                float ranY10 = -0.1f;
                swordSoldier.transform.localPosition = new Vector3(-7, ranY10, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(ranX10, ranY10, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);

                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, ranY10, -0.01f), 0.8f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            case 17:
                string path7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(path7));
                titanSoldier.transform.SetParent(hitPoint, false);
                // A larger 0.75 scale is used, together with a farther stop at [-0.9, -0.75]. The
                // waits total 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s.
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float ranX11 = Random.Range(-0.9f, -0.75f);
                float ranY11 = 0;
                titanSoldier.transform.localPosition = new Vector3(-7, ranY11, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(ranX11, ranY11, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);

                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);

                // The return scale keeps the 0.75 size and only flips its sign.
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, ranY11, -0.01f), 0.8f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            //撞击船
            case 19:
                // Cases 19 and 20 spawn the enemy's full fight unit prefab by Mold, for example
                // Mold 25 gives "Prefabs/Battle/Fight/fightUnit25". It must carry an IFightUnit
                // component.
                string path8 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(path8));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1);
                // Handing the enemy troop to the spawned unit lets that unit colour itself through
                // its own SetTroop.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // The int -1 is converted, so the float overload of Random.Range is used and x
                // lands in [-1, -0.8].
                float ranX12 = Random.Range(-1, -0.8f);
                float ranY12 = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, ranY12, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The prefab's child 0 must contain a "lastFire" child. Every Animator under it
                // plays "lastFireBig" during the charge.
                Animator[] lastFire = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var item in lastFire)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ranX12, ranY12, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);
                GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // The strike effect is attached under the first child of "weapon1" on the spawned
                // ship, so it moves with the ship.
                effect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);

                // The ship impact uses the larger HitEffectBig. The total time before the death
                // block is 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Unlike the soldiers, the ship keeps its scale and backs out to x = -6 over 0.6
                // s, which is the same value passed to SelfDestroy.
                ramShip.transform.MoveToLocal(new Vector3(-6, ranY12, -0.01f), 0.6f, EasingEquations.Linear);

                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            //钻头船攻击
            case 20:
                string path9 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(path9));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                // Stops slightly farther than case 19, at [-1.2, -1]. The 0.2 s pause before
                // impact makes the total 1.4 s.
                float ranX13 = Random.Range(-1.2f, -1f);
                float ranY13 = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, ranY13, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] lastFire1 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var item in lastFire1)
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(ranX13, ranY13, -0.01f), 0.8f, EasingEquations.Linear);

                yield return new WaitForSeconds(0.8f);
                GameObject effect1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                effect1.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, ranY13, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
            // Unknown weapon ids show nothing and go straight to the death check.
            default:
                break;
        }
        // The death block runs after whichever branch played, at the same hit point.
        if (dead == true)
        {
            // The large blast is anchored at the chosen hit point at 0.75 scale. Its child 0 must
            // have the Animator that plays "blust".
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            obj.transform.SetParent(hitPoint, false);
            obj.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            obj.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Damage parts are enabled only here, since Awake left them off.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }

            // These three coroutines run in parallel. DeadEffect spawns its 5th burst at 1.25 s
            // and DeadBlust its 3rd at 1.2 s, both before ActiveFalse hides the unit at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the whole unit 1.5 s after death starts. Once the GameObject is inactive, Unity stops
    /// coroutines still running on this component.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolours the body from troop.Faction. The troop must be non-null,
    /// because Faction is read right away.
    /// </summary>
    public void SetTroop(Troop t)
    {
        this.troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);

    }

    /// <summary>
    /// This unit type reports exactly one soldier, whatever troop is set.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Plays a small impact at a random offset within ±0.1 of the given point. Yielding on the
    /// SelfDestroy coroutine keeps HitEffect running until that finishes, although callers start it
    /// without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(ranX, ranY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect, but uses the blustS prefab, the "blust" state and the big-blast sound.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(ranX, ranY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Five small bursts, each after 0.25 s, on a random hit point each time, at 0.25 s, 0.5 s and
    /// so on up to 1.25 s.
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
    /// Three large bursts 0.4 s apart, at 0.4, 0.8 and 1.2 s. Each picks a new random hit point,
    /// unlike the single point EnemyHit uses.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float ranX = Random.Range(-0.1f, 0.1f);
            float ranY = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(ranX, ranY, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // This is not yielded, so each burst's cleanup runs alongside the next 0.4 s wait.
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
