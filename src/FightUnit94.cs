/*
 * Plays the battle animations for one unit. Awake sets its animators to the starting state, Move
 * and Stand place it, Attack spawns launch effects at its weapon points, and EnemyHit stages an
 * incoming attack, chosen by the enemy weapon's id, against this unit. Each public coroutine first
 * restarts the lastFire animators, and each step is timed with WaitForSeconds, so a caller that
 * yields on the coroutine waits until the sequence ends. EnemyHit shares hitPoints, fieldPoints
 * and commonAnim with the helper coroutines HitEffect, HitEffectBig, DeadEffect and DeadBlust.
 * When dead is true, it also schedules ActiveFalse, which hides the object 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit, so other code can drive it through the interface. Case 19 below does this
/// for enemy fight units: it calls SetTroop through IFightUnit on an instantiated prefab.
/// </summary>
public class FightUnit94 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Local position where Move places the unit before it heads to standPoint. Move starts the
    /// unit 5 units along local x.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Local resting position. Move ends here, and Stand snaps to it at once.
    /// </summary>
    Vector3 standPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// Launch anchors for Attack(0). Each anchor gets one launch effect, and all of them are
    /// spawned in the same frame.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Launch anchors for Attack(1). Each anchor gets one effect, spawned 0.1 seconds apart.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Impact anchors. EnemyHit, DeadEffect and DeadBlust pick one with Random.Range(0, Length),
    /// which excludes the upper bound. With 3 entries, the index is 0, 1 or 2. The array must not
    /// be empty, or the indexing throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Impact anchors used instead of hitPoints when EnemyHit is called with shield true. Like
    /// hitPoints, the array must be non-empty for that call.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Animators that Awake keeps disabled until EnemyHit reports a death. Only then are they
    /// enabled and set to "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Animators that Awake enables and that each public coroutine restarts on "lastFire". The
    /// death branch of EnemyHit disables them again.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator, cycled between "normal", "hit" and "dead" by Awake and EnemyHit.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Troop passed to SetTroop.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Renderer whose SwapColor component SetTroop recolours with the troop's faction.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// Sets the starting animator state. The damage parts stay off so they cannot play before
    /// death, the lastFire parts run, and the body starts in "normal".
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }
    /// <summary>
    /// Entry animation. It snaps the unit to beginPoint, then hands standPoint and a duration of 1
    /// to MoveToLocal. It waits 1 second to match that duration, so a caller yielding on Move
    /// resumes at the moment the move is meant to finish.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // The snap must happen before MoveToLocal is called, so the move always starts from
        // beginPoint and never from wherever the unit was left.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Places the unit at standPoint with no movement, for when no entry animation is wanted.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;
        // Yielding a plain value makes Unity resume the coroutine on the next frame, so Stand
        // lasts one frame.
        yield return 0;
    }
    /// <summary>
    /// Plays the launch effects for one weapon. weaponOrder 0 uses weapon1Points and weaponOrder 1
    /// uses weapon2Points. Any other value only restarts lastFire and ends without waiting.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // All weapon1Points launch in the same frame, followed by a single 1-second wait. The
        // duration does not depend on how many points there are.
        if (weaponOrder == 0)
        {
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // Each launch is a fresh instance loaded from Resources and parented to its
                // anchor. Passing false to SetParent keeps the prefab's local transform, so the
                // effect sits at the anchor.
                GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveLaunch"));
                ani.transform.SetParent(weapon1Points[i], false);
                ani.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                ani.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                // The instance is handed to FightController.SelfDestroy with a 1-second argument.
                // That coroutine runs on this object, so deactivating this object also stops it.
                StartCoroutine(FightController.SelfDestroy(ani, 1));
            }
            yield return new WaitForSeconds(1);
        }
        else if (weaponOrder == 1)
        {
            // The weapon2Points launch one after another, 0.1 seconds apart, and then wait 1
            // second. With 4 points, the call takes 4 × 0.1 + 1 = 1.4 seconds.
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch"));
                ani.transform.SetParent(weapon2Points[i], false);
                ani.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                ani.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(ani, 1));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1);
        }

    }
    /// <summary>
    /// Stages an attack against this unit. It picks an impact anchor and branches on enemyWeapon.id
    /// to a projectile, a melee soldier or a ramming ship sequence. If dead is true, it then plays
    /// the death sequence. Ids with no case skip straight to that death check. shield swaps the
    /// anchor to fieldPoints, and in cases 6 to 9 it also replaces the body's hit reaction with a
    /// field effect. When dead is true, the close-combat cases keep "hit" playing instead of
    /// returning to "normal".
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // The faction value is clamped before being passed to SwapColor in the close-combat
        // soldier cases. Any value above 16 becomes 0. For example, 20 becomes 0, while 16 stays
        // 16.
        int faction = enemy.Faction;
        if (faction > 16)
        {
            faction = 0;
        }
        // The anchor is chosen once and reused for every effect in the case, so the projectile,
        // its impact and any field effect all land on the same point.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // With a shield, the impact is moved to a fieldPoints anchor.
        if (shield)
        {
            hitPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
        }
        switch (enemyWeapon.id)
        {
            // Cases 1 and 10 follow the same pattern with different prefab, scale and sound. The
            // effect appears at the anchor, HitEffect starts at the same moment, and after 0.1
            // seconds the effect is handed to SelfDestroy. The body then plays "hit" for 0.3
            // seconds and returns to "normal" even if dead, so the whole case takes 0.4 seconds.
            case 1:
                {
                    GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(1, 0.5f, 1);
                    ani.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // SelfDestroy is only started after the 0.1-second wait. Counted from spawn,
                    // the effect's delay therefore ends at 1.1 seconds.
                    StartCoroutine(FightController.SelfDestroy(ani, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            // Cases 6 to 9 fire a projectile. It starts at local x -10 on a random y within ±0.1
            // of the anchor and is sent by MoveToLocal to a random x just short of the anchor over
            // 0.5 seconds. After 0.5 seconds it is removed with Destroy and replaced by a
            // HitEffect. Example: posex -0.6 and posey 0.05 send it from (-10, 0.05) to (-0.6,
            // 0.05).
            case 6:
                {
                    GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    ani.transform.SetParent(hitPoint, false);
                    // The negative x scale mirrors the projectile horizontally, which matches its
                    // travel from the negative-x side.
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float posex = Random.Range(-0.7f, -0.5f);

                    float posey = Random.Range(-0.1f, 0.1f);
                    ani.transform.localPosition = new Vector3(-10, posey, 0);
                    ani.transform.MoveToLocal(new Vector3(posex, posey, 0), 0.5f);
                    // This wait matches the 0.5-second MoveToLocal duration, so the impact spawns
                    // when the projectile is due to arrive.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    // Destroy is called directly rather than through SelfDestroy, so the
                    // projectile is removed in the same frame the impact effect appears.
                    Destroy(ani);
                    // With a shield, the body skips its hit reaction and a field effect plays for
                    // 0.5 seconds. Without a shield, "hit" plays for 0.3 seconds. Either way, the
                    // body then returns to "normal".
                    if (shield)
                    {
                        GameObject ani2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        ani2.transform.SetParent(hitPoint, false);
                        ani2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        ani2.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(ani2, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("normal");
                    break;
                }
            // Same projectile sequence as case 6, except this prefab's Animator is also set to
            // "fly" during travel, and the landing x is drawn from -0.2 to 0, closer to the
            // anchor.
            case 7:
                {
                    GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float posex = Random.Range(-0.2f, 0f);

                    float posey = Random.Range(-0.1f, 0.1f);
                    ani.transform.localPosition = new Vector3(-10, posey, 0);
                    // Playing "fly" only works if the missleHit prefab has an Animator on its root
                    // object.
                    ani.GetComponent<Animator>().Play("fly");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, 0), 0.5f);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(ani);
                    if (shield)
                    {
                        GameObject ani2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        ani2.transform.SetParent(hitPoint, false);
                        ani2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        ani2.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(ani2, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }

                    commonAnim.Play("normal");
                    break;
                }
            // Same sequence and landing range as case 6, with a different projectile prefab.
            case 8:
                {
                    GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float posex = Random.Range(-0.7f, -0.5f);

                    float posey = Random.Range(-0.1f, 0.1f);
                    ani.transform.localPosition = new Vector3(-10, posey, 0);
                    ani.transform.MoveToLocal(new Vector3(posex, posey, 0), 0.5f);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(ani);
                    if (shield)
                    {
                        GameObject ani2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        ani2.transform.SetParent(hitPoint, false);
                        ani2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        ani2.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(ani2, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }

                    commonAnim.Play("normal");
                    break;
                }
            // Same sequence and landing range as case 6, with a different projectile prefab.
            case 9:
                {
                    GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float posex = Random.Range(-0.7f, -0.5f);

                    float posey = Random.Range(-0.1f, 0.1f);
                    ani.transform.localPosition = new Vector3(-10, posey, 0);
                    ani.transform.MoveToLocal(new Vector3(posex, posey, 0), 0.5f);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(ani);
                    if (shield)
                    {
                        GameObject ani2 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        ani2.transform.SetParent(hitPoint, false);
                        ani2.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        ani2.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(ani2, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("normal");
                    break;
                }
            // Same timing as case 1, with a different hit effect and sound.
            case 10:
                {
                    GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(1, 0.5f, 1);
                    ani.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(ani, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            // Cases 11 to 17 send in a close-combat soldier whose prefab path is built from
            // enemy.unit.Mold. If Mold is 3, the path ends in "unit3". The soldier is recoloured
            // with the clamped faction. It runs in from local x -7, plays its attack, triggers
            // HitEffect, then turns around and runs back to -7 before being handed to SelfDestroy.
            // In case 11, EnemyHit waits 0.8 + 0.4 + 0.3 + 0.1 = 1.6 seconds before leaving the
            // switch.
            case 11:
                {
                    // The prefab must exist at this path, and it must have a SwapColor on its root
                    // and an Animator on its first child. Otherwise the calls below fail.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject ani = (GameObject)Instantiate(Resources.Load(path));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    ani.GetComponent<SwapColor>().Show(faction);
                    float posex = Random.Range(-0.3f, -0.2f);
                    float posey = 0f;
                    // The z offset of -0.01 is kept for the whole run, so the soldier sits
                    // slightly in front of the anchor on z.
                    ani.transform.localPosition = new Vector3(-7f, posey, -0.01f);

                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, -0.01f), 0.8f);
                    // This wait matches the 0.8-second run-in, so the attack animation starts on
                    // arrival.
                    yield return new WaitForSeconds(0.8f);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // When dead is true, the body stays on "hit" so that the death branch after
                    // the switch can switch it straight to "dead".
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // Making the x scale positive mirrors the soldier to face back toward -7 for
                    // the retreat.
                    ani.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(-7, posey, -0.01f), 0.8f);
                    // The return run and SelfDestroy both use 0.8 seconds, and EnemyHit does not
                    // wait for them, so the death branch can start while the soldier is still
                    // retreating.
                    StartCoroutine(FightController.SelfDestroy(ani, 0.8f));
                    break;
                }
            // Same as case 11, except for the blade sound and the split of the wait around the
            // hit: 0.3 seconds before the hit and 0.4 seconds after it.
            case 12:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject ani = (GameObject)Instantiate(Resources.Load(path));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    ani.GetComponent<SwapColor>().Show(faction);
                    float posex = Random.Range(-0.3f, -0.2f);
                    float posey = 0f;
                    ani.transform.localPosition = new Vector3(-7f, posey, -0.01f);

                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, -0.01f), 0.8f);
                    yield return new WaitForSeconds(0.8f);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    ani.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(-7, posey, -0.01f), 0.8f);
                    StartCoroutine(FightController.SelfDestroy(ani, 0.8f));
                    break;
                }
            // Same timing as case 11, with the blade sound and a landing x drawn from -0.4 to
            // -0.2.
            case 13:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject ani = (GameObject)Instantiate(Resources.Load(path));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    ani.GetComponent<SwapColor>().Show(faction);
                    float posex = Random.Range(-0.4f, -0.2f);
                    float posey = 0f;
                    ani.transform.localPosition = new Vector3(-7f, posey, -0.01f);

                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, -0.01f), 0.8f);
                    yield return new WaitForSeconds(0.8f);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    ani.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(-7, posey, -0.01f), 0.8f);
                    StartCoroutine(FightController.SelfDestroy(ani, 0.8f));
                    break;
                }
            // Same timing as case 11, with the blade sound and a landing x drawn from -0.35 to
            // -0.2.
            case 14:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject ani = (GameObject)Instantiate(Resources.Load(path));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    ani.GetComponent<SwapColor>().Show(faction);
                    float posex = Random.Range(-0.35f, -0.2f);
                    float posey = 0f;
                    ani.transform.localPosition = new Vector3(-7f, posey, -0.01f);

                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, -0.01f), 0.8f);
                    yield return new WaitForSeconds(0.8f);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    ani.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(-7, posey, -0.01f), 0.8f);
                    StartCoroutine(FightController.SelfDestroy(ani, 0.8f));
                    break;
                }
            // Same timing as case 12, with the soldier stopping farther out, between -0.75 and
            // -0.6.
            case 15:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject ani = (GameObject)Instantiate(Resources.Load(path));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    ani.GetComponent<SwapColor>().Show(faction);
                    float posex = Random.Range(-0.75f, -0.6f);
                    float posey = 0f;
                    ani.transform.localPosition = new Vector3(-7f, posey, -0.01f);

                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, -0.01f), 0.8f);
                    yield return new WaitForSeconds(0.8f);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    ani.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(-7, posey, -0.01f), 0.8f);
                    StartCoroutine(FightController.SelfDestroy(ani, 0.8f));
                    break;
                }
            // Same timing as case 12, with a landing x drawn from -0.45 to -0.25.
            case 16:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject ani = (GameObject)Instantiate(Resources.Load(path));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    ani.GetComponent<SwapColor>().Show(faction);
                    float posex = Random.Range(-0.45f, -0.25f);
                    float posey = 0f;
                    ani.transform.localPosition = new Vector3(-7f, posey, -0.01f);

                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, -0.01f), 0.8f);
                    yield return new WaitForSeconds(0.8f);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    ani.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(-7, posey, -0.01f), 0.8f);
                    StartCoroutine(FightController.SelfDestroy(ani, 0.8f));
                    break;
                }
            // Like the other soldier cases but at 0.75 scale and lowered to y -0.1. It waits 0.4
            // seconds on both sides of the hit, so EnemyHit takes 0.8 + 0.4 + 0.4 + 0.1 = 1.7
            // seconds here.
            case 17:
                {
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject ani = (GameObject)Instantiate(Resources.Load(path));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    ani.GetComponent<SwapColor>().Show(faction);
                    float posex = Random.Range(-0.6f, -0.5f);
                    float posey = -0.1f;
                    ani.transform.localPosition = new Vector3(-7f, posey, -0.01f);

                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, -0.01f), 0.8f);
                    yield return new WaitForSeconds(0.8f);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // The retreat flip keeps the larger 0.75 scale used on the approach.
                    ani.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    ani.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(-7, posey, -0.01f), 0.8f);
                    StartCoroutine(FightController.SelfDestroy(ani, 0.8f));
                    break;
                }
            // Cases 19 and 20 bring in a whole fight-unit prefab, chosen by enemy.unit.Mold, as a
            // ramming ship. SetTroop is called on it through IFightUnit so the prefab's own
            // SetTroop can set it up. It flies in from x -10, spawns a ram effect on its weapon
            // anchor, triggers HitEffectBig, and then pulls back to x -6 over 0.6 seconds.
            case 19:
                {
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject ani = (GameObject)Instantiate(Resources.Load(path));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-1f, 1f, 1);
                    // The cast target must implement IFightUnit on its root. Otherwise
                    // GetComponent returns null and this call throws.
                    ani.GetComponent<IFightUnit>().SetTroop(enemy);
                    float posex = Random.Range(-1f, -0.8f);
                    float posey = 0.16f;
                    ani.transform.localPosition = new Vector3(-10f, posey, -0.01f);

                    ani.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    // Transform.Find returns null when no child has that name. The prefab's first
                    // child therefore needs a child named "lastFire" here and one named "weapon1"
                    // below.
                    foreach (var item in ani.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    {
                        item.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, -0.01f), 0.8f);
                    yield return new WaitForSeconds(0.8f);

                    GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/" + "ramEffect"));
                    // The ram effect is parented to the ship's first weapon1 anchor rather than to
                    // hitPoint, so it stays attached to the ship.
                    obj.transform.SetParent(ani.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    // HitEffectBig is used instead of HitEffect, giving a larger burst than the
                    // projectile and soldier cases.
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The ship retreats only to x -6, not back to its start at -10.
                    ani.transform.MoveToLocal(new Vector3(-6, posey, -0.01f), 0.6f);
                    StartCoroutine(FightController.SelfDestroy(ani, 0.6f));
                    break;
                }
            // Same as case 19 but with a drill effect, a 0.2-second wait before the impact instead
            // of 0.1, and a landing x drawn from -1.2 to -1.
            case 20:
                {
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject ani = (GameObject)Instantiate(Resources.Load(path));
                    ani.transform.SetParent(hitPoint, false);
                    ani.transform.localScale = new Vector3(-1f, 1f, 1);
                    ani.GetComponent<IFightUnit>().SetTroop(enemy);
                    float posex = Random.Range(-1.2f, -1f);
                    float posey = 0.16f;
                    ani.transform.localPosition = new Vector3(-10f, posey, -0.01f);

                    ani.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    foreach (var item in ani.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    {
                        item.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(posex, posey, -0.01f), 0.8f);
                    yield return new WaitForSeconds(0.8f);

                    GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/" + "drillEffect"));
                    obj.transform.SetParent(ani.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ani.transform.MoveToLocal(new Vector3(-6, posey, -0.01f), 0.6f);
                    StartCoroutine(FightController.SelfDestroy(ani, 0.6f));
                    break;
                }
            // Ids with no case spawn no attack effect. The death check below still runs, so a
            // death is still shown.
            default:
                break;
        }

        // The death sequence starts after the attack case has finished its waits. It puts a large
        // burst on the same anchor, plays "dead" on the body, and wakes the breakPart animators on
        // "hurt". It also starts the repeating bursts and stops lastFire. The call returns without
        // waiting for any of the timed effects.
        if (dead)
        {
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/" + "blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            obj.transform.SetParent(hitPoint, false);
            obj.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            obj.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // breakPart animators were disabled in Awake, so each must be enabled before Play can
            // run it.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // ActiveFalse hides the object 1.5 seconds later. Deactivating a GameObject stops
            // coroutines running on its components, so only steps scheduled before then happen.
            // DeadEffect's last burst is at 1.25 seconds and DeadBlust's at 1.2 seconds.
            StartCoroutine(ActiveFalse());
        }


    }
    /// <summary>
    /// Hides the unit 1.5 seconds after the death sequence starts.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and recolours the body by passing troop.Faction, unchanged, to the body's
    /// SwapColor. The same method is also reached through IFightUnit when this prefab is
    /// instantiated as an enemy ship in cases 19 and 20.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// Reports a fixed count of 1 for this unit type.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Small impact burst at a random offset of up to ±0.1 on x and y from the anchor. Yielding on
    /// the nested SelfDestroy coroutine makes HitEffect end only when that coroutine ends.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/" + "hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        ani.transform.SetParent(hitPoint, false);
        ani.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float posex = Random.Range(-0.1f, 0.1f);
        float posey = Random.Range(-0.1f, 0.1f);
        ani.transform.localPosition = new Vector3(posex, posey, 0);
        // The hitEffect prefab must have an Animator on its first child.
        ani.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(ani, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect but uses the larger burst prefab, its "blust" state and a louder sound. It
    /// is used for the ramming ships.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/" + "blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        ani.transform.SetParent(hitPoint, false);
        ani.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float posex = Random.Range(-0.1f, 0.1f);
        float posey = Random.Range(-0.1f, 0.1f);
        ani.transform.localPosition = new Vector3(posex, posey, 0);
        ani.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(ani, 0.7f));
    }
    /// <summary>
    /// Five extra small hits on random hitPoints, 0.25 seconds apart, at 0.25, 0.5, 0.75, 1.0 and
    /// 1.25 seconds. All of them happen before ActiveFalse fires at 1.5 seconds.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            // A new anchor is drawn on each pass, so the same point can be picked more than once.
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }
    /// <summary>
    /// Three large bursts on random hitPoints, 0.4 seconds apart, at 0.4, 0.8 and 1.2 seconds. They
    /// overlap with DeadEffect's small hits.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject ani = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/" + "blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            ani.transform.SetParent(hitPoint, false);
            ani.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float posex = Random.Range(-0.1f, 0.1f);
            float posey = Random.Range(-0.1f, 0.1f);
            ani.transform.localPosition = new Vector3(posex, posey, 0);
            ani.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // Each burst is handed to SelfDestroy with 0.7 seconds, but the coroutine stops if
            // this object is deactivated first.
            StartCoroutine(FightController.SelfDestroy(ani, 0.7f));
        }
    }
}
