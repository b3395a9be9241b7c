/*
 * Drives the battle visuals for one combat unit: placing it on screen, firing its weapons, playing
 * how each kind of enemy weapon reaches and hits it, and the staged death sequence. Every public
 * coroutine first reads the assigned troop's effect list and picks one of two looks. With the
 * DiveControl effect it shows the dive object, plays "diving" and hides the lastFire objects;
 * without it, it shows the normal look. SetTroop must therefore run before Move, Stand, Attack or
 * EnemyHit. EnemyHit picks a hit sequence from the enemy weapon id, then, when dead is true,
 * starts DeadEffect, DeadBlust and ActiveFalse in parallel and returns without waiting for them.
 * Short-lived effects are loaded from Resources, parented under weapon or hit points, and passed
 * to FightController.SelfDestroy with a delay.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Implements IFightUnit. A caller drives it by yielding on the returned IEnumerators, so the waits
/// inside each method set how long the caller pauses.
/// </summary>
public class FightUnit79 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Muzzle anchors. Attack fires one shot from each, in array order, 0.1 s apart.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Candidate impact anchors. Each hit and each death explosion picks one at random, so an empty
    /// array makes that index access throw.
    /// </summary>
    public Transform[] hitPoints;
    public Transform[] fieldPoints;
    /// <summary>
    /// These animators are kept disabled from Awake until death, when each one is enabled and told
    /// to play "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Animators on the lastFire objects. The objects are hidden in the dive look and shown in the
    /// normal look, and the animators are disabled on death.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator, driven through the "normal", "diving", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Assigned only by SetTroop and read at the start of every public coroutine to test for
    /// DiveControl, so it stays null until SetTroop runs.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Its SwapColor component is tinted with the troop's faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// Active only while the troop carries the DiveControl effect.
    /// </summary>
    public GameObject dive;

    /// <summary>
    /// Local position where Move places the unit before sliding it in, 5 units to the right of
    /// standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Resting local position. Move uses it as the target, and Stand sets it directly.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Unity calls this when the object is first activated. It switches off the breakPart animators
    /// so the damage animations stay still until death, and forces commonAnim on. Both fields must
    /// be assigned in the inspector, or this throws.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }

        commonAnim.enabled = true;
    }

    /// <summary>
    /// Entry animation. It chooses the dive or normal look, snaps to beginPoint and starts a move
    /// toward standPoint. It then holds the caller for one second, the same value passed as
    /// MoveToLocal's duration argument.
    /// </summary>
    public IEnumerator Move()
    {
        // The test is negated here, unlike in Stand and Attack, but each state still gets the same
        // look: without DiveControl the unit takes the normal look.
        if (!troop.EffectListContain(SideSceneState.DiveControl))
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }
        else
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        // Snapping first makes every entry start from x = 5, wherever a previous call left the
        // unit.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Puts the unit at its resting point at once, with the current dive or normal look. The yield
    /// return 0 gives the caller a one-frame pause.
    /// </summary>
    public IEnumerator Stand()
    {
        // Same look switch as Move, with the test written the positive way round.
        if (troop.EffectListContain(SideSceneState.DiveControl))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }
        transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Fires a volley. After refreshing the dive look, each weapon point in turn gets a muzzle fog
    /// and a shell flying left, 0.1 s apart, and the caller then waits another 0.3 s. With three
    /// weapon points the caller waits 3 × 0.1 + 0.3 = 0.6 s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        // Because the look is re-read on every call, a troop that gains or loses DiveControl
        // between calls changes appearance on the next call.
        if (troop.EffectListContain(SideSceneState.DiveControl))
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }
        else
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
            }
        }

        // An empty weaponPoints array skips the volley, and the caller waits only the final 0.3 s.
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            // The fog is scaled to 0.75 and handed to SelfDestroy with 0.5 s. That coroutine runs
            // on this component, so it stops if this GameObject is deactivated first.
            GameObject pic = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
            pic.transform.SetParent(weaponPoints[i], false);
            pic.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            pic.GetComponentInChildren<Animator>().Play("fog");
            StartCoroutine(FightController.SelfDestroy(pic, 0.5f));

            // The shell has the same parenting pattern as the fog, but its SelfDestroy delay is 1
            // s.
            GameObject shell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            shell.transform.SetParent(weaponPoints[i], false);
            shell.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            // The shell starts 0.5 to the left of its muzzle and is sent toward local x = -10 with
            // a duration argument of 1, matching its 1 s SelfDestroy delay.
            shell.transform.localPosition = new Vector3(-0.5f, 0, 0);
            shell.transform.MoveToLocal(new Vector3(-10, 0), 1, EasingEquations.Linear);
            // The cannon sound plays once per weapon point.
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            StartCoroutine(FightController.SelfDestroy(shell, 1f));

            // This stagger spaces the shots. Without it, all muzzles would fire in the same frame.
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Plays how an enemy weapon reaches and hits this unit. It refreshes the look first, picks one
    /// random hit point for the whole call, and lets enemyWeapon.id choose the sequence. When dead
    /// is true, the death sequence starts after that sequence, and EnemyHit returns at once, so the
    /// caller does not wait for the explosions or the deactivation. shield changes only ids 7, 8
    /// and 9.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        if (!troop.EffectListContain(SideSceneState.DiveControl))
        {
            dive.SetActive(false);
            commonAnim.Play("normal");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(true);
                // Only this normal-look branch restarts the "lastFire" clip on every animator;
                // Move, Stand and Attack only toggle visibility.
                lastFire[i].Play("lastFire");
            }
        }
        else
        {
            dive.SetActive(true);
            commonAnim.Play("diving");
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].gameObject.SetActive(false);
            }
        }

        // The int overload of Random.Range excludes its upper bound, so with 4 hit points the
        // index is 0 to 3. Every effect below is parented to this one transform.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // A faction above 16 falls back to colour index 0 for the attacking soldiers. For example,
        // faction 20 becomes 0 while 16 stays 16; negative values pass through unchanged.
        int iconIndex = enemy.Faction;
        if (iconIndex > 16)
        {
            iconIndex = 0;
        }

        // Ids 6 and 10 are instant impacts, 7 to 9 are projectiles that a shield can stop, 11 to
        // 17 are soldiers that run in and back out, and 19 and 20 are a fight-unit prefab for the
        // enemy's Mold that charges in. Any other id, 18 included, falls to the default plain hit.
        switch (enemyWeapon.id)
        {
            // Instant impact. The effect plays at once and the body shows "hit" after 0.1 s. The
            // caller waits 0.1 + 0.3 = 0.4 s in total before the body returns to "normal".
            case 6:
                {
                    GameObject hitLaser = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    hitLaser.transform.SetParent(hitPoint, false);
                    hitLaser.transform.localScale = new Vector3(1f, 0.5f, 1);
                    hitLaser.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    // HitEffect is started without waiting, so its explosion overlaps this pause.
                    yield return new WaitForSeconds(0.1f);

                    // SelfDestroy is started only after the 0.1 s wait, so its 1 s delay counts
                    // from 0.1 s after the effect was created.
                    StartCoroutine(FightController.SelfDestroy(hitLaser, 1f));

                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }

            // Projectile. A shell, mirrored by its negative x scale, starts 10 units left of the
            // hit point and is sent to a random spot just left of it with a duration of 0.5, then
            // destroyed directly. Without a shield the body shows "hit" for 0.3 s, for 0.8 s in
            // total. With a shield, a field effect plays instead and the caller waits 0.5 s more,
            // for 1.0 s in total.
            case 7:
                {
                    GameObject missleShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    missleShell.transform.SetParent(hitPoint, false);
                    missleShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    // The float overload of Random.Range includes both ends, so x lands between
                    // -0.2 and 0. The same y is used for the start and the end, which keeps the
                    // flight horizontal.
                    float changeX = Random.Range(-0.2f, 0f);
                    float changeY = Random.Range(-0.1f, 0.1f);
                    // The y offset is random between -0.1 and 0.1. For example, 0.05 sends the
                    // shell from (-10, 0.05) to roughly (-0.1, 0.05).
                    missleShell.transform.localPosition = new Vector3(-10, changeY, 0);
                    missleShell.GetComponent<Animator>().Play("fly");
                    missleShell.transform.MoveToLocal(new Vector3(changeX, changeY, 0), 0.5f, EasingEquations.Linear);
                    // This wait equals the move duration, so the shell is removed when its move
                    // time runs out.
                    yield return new WaitForSeconds(0.5f);

                    Destroy(missleShell);
                    // Neither branch resets the body animation, so after an unshielded hit it
                    // stays on "hit" until a later call plays another state.
                    if (!shield)
                    {
                        StartCoroutine(HitEffect(hitPoint));
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    else
                    {
                        // The shielded branch plays no "hit" animation and starts no HitEffect, so
                        // a shielded projectile leaves the body animation as it was.
                        GameObject ethField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        ethField.transform.SetParent(hitPoint, false);
                        ethField.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        ethField.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(ethField, 0.5f));

                        yield return new WaitForSeconds(0.5f);
                    }

                    
                    break;
                }

            // Same flow as id 7, but with a different shell, no "fly" clip, and a landing x
            // farther left.
            case 8:
                {
                    GameObject fortShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    fortShell.transform.SetParent(hitPoint, false);
                    fortShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    // The landing x is between -0.7 and -0.5, so these shells stop short of where
                    // id 7's shell lands.
                    float changeX = Random.Range(-0.7f, -0.5f);
                    float changeY = Random.Range(-0.1f, 0.1f);
                    fortShell.transform.localPosition = new Vector3(-10, changeY, 0);
                    fortShell.transform.MoveToLocal(new Vector3(changeX, changeY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);

                    Destroy(fortShell);
                    if (!shield)
                    {
                        StartCoroutine(HitEffect(hitPoint));
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    else
                    {
                        GameObject ethField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        ethField.transform.SetParent(hitPoint, false);
                        ethField.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        ethField.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(ethField, 0.5f));

                        yield return new WaitForSeconds(0.5f);

                    }

                    
                    break;
                }

            // Same as id 8 apart from the shell prefab.
            case 9:
                {
                    GameObject raiShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    raiShell.transform.SetParent(hitPoint, false);
                    raiShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float changeX = Random.Range(-0.7f, -0.5f);
                    float changeY = Random.Range(-0.1f, 0.1f);
                    raiShell.transform.localPosition = new Vector3(-10, changeY, 0);
                    raiShell.transform.MoveToLocal(new Vector3(changeX, changeY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);

                    Destroy(raiShell);
                    if (!shield)
                    {
                        StartCoroutine(HitEffect(hitPoint));
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    else
                    {
                        GameObject ethField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        ethField.transform.SetParent(hitPoint, false);
                        ethField.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        ethField.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(ethField, 0.5f));

                        yield return new WaitForSeconds(0.5f);

                    }

                    break;
                }

            // Same timing as id 6, 0.4 s in total, with a different effect and sound.
            case 10:
                {
                    GameObject waveHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    waveHit.transform.SetParent(hitPoint, false);
                    waveHit.transform.localScale = new Vector3(1, 0.5f, 1);
                    waveHit.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));

                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(waveHit, 1f));

                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }

            // Close assault. A soldier prefab chosen by the enemy unit's Mold (Mold 3 loads
            // ".../CloseSoldiers/unit3") runs in from x = -7 over 0.8 s and strikes. After 0.4 +
            // 0.1 s it turns around and heads back to -7 while SelfDestroy is given 0.8 s. The
            // caller waits 0.8 + 0.4 + 0.1 = 1.3 s, and the walk back is not awaited.
            case 11:
                {
                    // Resources.Load returns null for a missing path, and Instantiate then throws,
                    // so every Mold that can reach ids 11 to 17 needs a matching prefab.
                    GameObject closeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                    closeSoldier.transform.SetParent(hitPoint, false);
                    closeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    // Tints the soldier with the clamped faction index. The prefab must carry
                    // SwapColor on its root and an Animator on child 0.
                    closeSoldier.GetComponent<SwapColor>().Show(iconIndex);
                    float changeX = Random.Range(-0.3f, -0.2f);
                    float changeY = 0f;
                    // The z of -0.01 is kept on both legs of the move, so the soldier stays at the
                    // same depth offset from the hit point throughout.
                    closeSoldier.transform.localPosition = new Vector3(-7, changeY, -0.01f);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(changeX, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");

                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);

                    // When dead is true the body keeps "hit", so the "dead" state played after the
                    // switch follows it directly.
                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);

                    // Making the x scale positive turns the soldier around for the retreat. Only
                    // id 11 plays "attack" on the way out; the other soldier ids that turn around
                    // play "assault".
                    closeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(-7, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(closeSoldier, 0.8f));

                    break;
                }

            // Like id 11, but the soldier plays "attack" on arrival with a "blade" sound and the
            // hit holds for 0.3 s. That gives the caller a 0.8 + 0.3 + 0.1 = 1.2 s wait.
            case 12:
                {
                    GameObject closeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                    closeSoldier.transform.SetParent(hitPoint, false);
                    closeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    closeSoldier.GetComponent<SwapColor>().Show(iconIndex);
                    float changeX = Random.Range(-0.3f, -0.2f);
                    float changeY = 0f;
                    closeSoldier.transform.localPosition = new Vector3(-7, changeY, -0.01f);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(changeX, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");

                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);

                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);

                    closeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(-7, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(closeSoldier, 0.8f));

                    break;
                }

            // Same as id 12, with a wider landing range of -0.4 to -0.2 and a 0.4 s hit hold, for
            // 1.3 s in total.
            case 13:
                {
                    GameObject closeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                    closeSoldier.transform.SetParent(hitPoint, false);
                    closeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    closeSoldier.GetComponent<SwapColor>().Show(iconIndex);
                    float changeX = Random.Range(-0.4f, -0.2f);
                    float changeY = 0f;
                    closeSoldier.transform.localPosition = new Vector3(-7, changeY, -0.01f);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(changeX, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");

                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);

                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);

                    closeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(-7, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(closeSoldier, 0.8f));

                    break;
                }

            // Same as id 12 except for the landing range of -0.35 to -0.2, for 1.2 s in total.
            case 14:
                {
                    GameObject closeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                    closeSoldier.transform.SetParent(hitPoint, false);
                    closeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    closeSoldier.GetComponent<SwapColor>().Show(iconIndex);
                    float changeX = Random.Range(-0.35f, -0.2f);
                    float changeY = 0f;
                    closeSoldier.transform.localPosition = new Vector3(-7, changeY, -0.01f);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(changeX, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");

                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);

                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);

                    closeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(-7, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(closeSoldier, 0.8f));

                    break;
                }

            // The soldier stops farther out, between -0.75 and -0.6. An extra effect spawns at the
            // hit point, and 0.5 s later the larger HitEffectBig fires. The caller waits 0.8 + 0.5
            // + 0.3 + 0.1 = 1.7 s. The soldier keeps its mirrored scale and plays no new clip as
            // it moves back.
            case 15:
                {
                    GameObject closeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                    closeSoldier.transform.SetParent(hitPoint, false);
                    closeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    closeSoldier.GetComponent<SwapColor>().Show(iconIndex);
                    float changeX = Random.Range(-0.75f, -0.6f);
                    float changeY = 0f;
                    closeSoldier.transform.localPosition = new Vector3(-7, changeY, -0.01f);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(changeX, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    GameObject nailHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/nailEffect"));
                    SoundController.Instance.PlaySound("Effect/Fight/nail");
                    nailHit.transform.SetParent(hitPoint, false);
                    // This pause sits between the extra effect and the big hit, and it is the
                    // reason this id runs longer than the other soldier ids.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);

                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(-7, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(closeSoldier, 0.8f));

                    break;
                }

            // Same as id 12 apart from the landing range of -0.45 to -0.25.
            case 16:
                {
                    GameObject closeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                    closeSoldier.transform.SetParent(hitPoint, false);
                    closeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    closeSoldier.GetComponent<SwapColor>().Show(iconIndex);
                    float changeX = Random.Range(-0.45f, -0.25f);
                    float changeY = 0f;
                    closeSoldier.transform.localPosition = new Vector3(-7, changeY, -0.01f);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(changeX, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");

                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);

                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);

                    closeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(-7, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(closeSoldier, 0.8f));

                    break;
                }

            // A larger soldier at 0.75 scale, kept 0.1 below the hit point on both the way in and
            // the way out, with a 0.4 s hit hold, for 1.3 s in total. On the retreat its scale
            // becomes 0.5, smaller than on arrival.
            case 17:
                {
                    GameObject closeSoldier = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold));
                    closeSoldier.transform.SetParent(hitPoint, false);
                    closeSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    closeSoldier.GetComponent<SwapColor>().Show(iconIndex);
                    float changeX = Random.Range(-0.6f, -0.5f);
                    float changeY = -1f * 0.1f;
                    closeSoldier.transform.localPosition = new Vector3(-7, changeY, -0.01f);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(changeX, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");

                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);

                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);

                    closeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    closeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeSoldier.transform.MoveToLocal(new Vector3(-7, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(closeSoldier, 0.8f));

                    break;
                }

            // Ramming. A fight-unit prefab for the enemy Mold is given the enemy troop, enters
            // mirrored from x = -10 at y = 0.16, and stops between -1 and -0.8. It then fires a
            // ram effect on its weapon mount, and the big hit lands 0.1 s later. The caller waits
            // 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s, and the ship then moves back only as far as x = -6
            // with a 0.6 s SelfDestroy delay.
            case 19:
                {
                    GameObject closeShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                    closeShip.transform.SetParent(hitPoint, false);
                    closeShip.transform.localScale = new Vector3(-1f, 1f, 1);
                    // The prefab root must carry a component that implements IFightUnit. Its
                    // SetTroop runs before any of its clips are played.
                    closeShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float changeX = Random.Range(-1f, -0.8f);
                    float changeY = 0.16f;
                    closeShip.transform.localPosition = new Vector3(-10, changeY, -0.01f);
                    // The prefab needs child 0 with an Animator, a "lastFire" child under it, and
                    // "weapon1" with at least one child. Find returns null when a name is missing,
                    // and the next call on it throws.
                    closeShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");

                    // GetComponentsInChildren includes the lastFire object itself, so its own
                    // Animator, if it has one, also plays "lastFireBig".
                    foreach (var item in closeShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    {
                        item.Play("lastFireBig");
                    }

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeShip.transform.MoveToLocal(new Vector3(changeX, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    // The ram effect is parented under the first child of weapon1, so it follows
                    // the ship as the ship moves away.
                    GameObject ram = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                    ram.transform.SetParent(closeShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");

                    yield return new WaitForSeconds(0.1f);

                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);

                    if (!dead)
                    {
                        commonAnim.Play("normal");
                    }
                    yield return new WaitForSeconds(0.1f);

                    // The ship returns only to x = -6 rather than its start at -10, over a
                    // duration of 0.6 that matches its SelfDestroy delay.
                    closeShip.transform.MoveToLocal(new Vector3(-6, changeY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(closeShip, 0.6f));

                    break;
                }

            // Same sequence as id 19, with a drill effect, a landing x between -1.2 and -1, and a
            // 0.2 s pause before the big hit, for 1.4 s in total.
            case 20:
                {
                    GameObject closeShip = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold));
                    closeShip.transform.SetParent(hitPoint, false);
                    closeShip.transform.localScale = new Vector3(-1f, 1f, 1);
                    closeShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    float changeX = Random.Range(-1.2f, -1f);
                    float changeY = 0.16f;
                    closeShip.transform.localPosition = new Vector3(-10, changeY, -0.01f);
                    closeShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");

                    foreach (var item in closeShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    {
                        item.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    closeShip.transform.MoveToLocal(new Vector3(changeX, changeY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    GameObject drill = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                    drill.transform.SetParent(closeShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                    closeShip.transform.MoveToLocal(new Vector3(-6, changeY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(closeShip, 0.6f));

                    break;
                }

            // Covers any other id, including 18, anything below 6 and negatives. It plays a plain
            // hit effect and holds "hit" for 0.3 s before "normal".
            default:
                {
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
        }

        // Death runs after the hit sequence: a large explosion at the same hit point, the "dead"
        // body state, and the damage part animations.
        if (dead)
        {
            GameObject deadBlust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            deadBlust.transform.SetParent(hitPoint, false);
            deadBlust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            deadBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            commonAnim.Play("dead");
            // These animators were disabled in Awake; enabling them here is what lets "hurt" run.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            
            // DeadEffect and DeadBlust run in parallel with each other and with ActiveFalse, and
            // EnemyHit does not yield on any of them.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling these animators stops their animation at its current pose without hiding
            // the objects.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }

            // At 1.5 s the object is deactivated, and Unity then stops every coroutine still
            // running on this component, including any pending SelfDestroy started here.
            // DeadEffect's last hit comes at 1.25 s and DeadBlust's last blast at 1.2 s, both
            // before that point.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Deactivates the unit 1.5 s after the death sequence begins. Only the dead branch of EnemyHit
    /// starts it.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Must run before any of the coroutines, since they all read troop. It tints the body with
    /// troop.Faction directly, without the above-16 fallback that EnemyHit applies to attackers.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Always returns one, so this unit counts as a single soldier.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small impact: an effect placed at a random offset of up to 0.1 in x and y from the hit
    /// point, with a small explosion sound each time. Yielding on SelfDestroy makes this coroutine
    /// end when that one ends, though its callers start it without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject boomEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        boomEffect.transform.SetParent(hitPoint, false);
        boomEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float changeX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float changeY = UnityEngine.Random.Range(-0.1f, 0.1f);
        boomEffect.transform.localPosition = new Vector3(changeX, changeY, 0);
        boomEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(boomEffect, 0.7f));
    }


    /// <summary>
    /// Same as HitEffect but with the larger explosion prefab and sound. Ids 15, 19 and 20 use it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject boomEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        boomEffect.transform.SetParent(hitPoint, false);
        boomEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float changeX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float changeY = UnityEngine.Random.Range(-0.1f, 0.1f);
        boomEffect.transform.localPosition = new Vector3(changeX, changeY, 0);
        boomEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(boomEffect, 0.7f));
    }

    /// <summary>
    /// Five small hits at randomly chosen hit points, 0.25 s apart, landing at 0.25, 0.5, 0.75, 1.0
    /// and 1.25 s after death starts.
    /// </summary>
    IEnumerator DeadEffect()
    {
        // Waiting before each spawn means the first hit comes 0.25 s in rather than at the same
        // moment as the opening explosion.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Three large blasts 0.4 s apart, at 0.4, 0.8 and 1.2 s, each at a freshly chosen random hit
    /// point. Each iteration repeats HitEffectBig's body inline, except that it does not wait on
    /// SelfDestroy.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject deadBlust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            deadBlust.transform.SetParent(hitPoint, false);
            deadBlust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float changeX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float changeY = UnityEngine.Random.Range(-0.1f, 0.1f);
            deadBlust.transform.localPosition = new Vector3(changeX, changeY, 0);
            deadBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(deadBlust, 0.7f));
        }
    }
}
