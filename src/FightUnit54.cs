/*
 * Drives the on-screen behaviour of one battle unit: entering the scene, standing, and above all
 * reacting to an enemy's hit. EnemyHit picks one of the hitPoints at random. It then branches on
 * the enemy weapon id to bring in a beam, shell, close-combat soldier or ramming ship, plays
 * impact effects through HitEffect or HitEffectBig, and switches commonAnim between "hit" and
 * "normal". On a fatal hit it plays "dead", wakes the breakPart animators that Awake switched off,
 * freezes the lastFire animators, starts two staggered explosion coroutines and hides the object
 * after 1.5 seconds. SetTroop stores the troop and tints the body by its faction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IFightUnit for a single-body unit. Every timed step runs as a coroutine started on
/// this component, and Unity stops such coroutines when the GameObject is deactivated.
/// </summary>
public class FightUnit54 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Local position Move starts from, 5 units along x from standPoint, so the unit enters from
    /// the same side each time.
    /// </summary>
    Vector3 beginPoint = new Vector3 (5, 0, 0);
    /// <summary>
    /// Resting local position: Move ends here, and Stand snaps straight to it.
    /// </summary>
    Vector3 standPoint = new Vector3 (0, 0, 0);

    /// <summary>
    /// Anchors that effects are parented to. Each pick uses Random.Range(0, Length), whose integer
    /// upper bound is exclusive, so 3 points give indices 0 to 2. The array must hold at least one
    /// entry, or the index lookup throws.
    /// </summary>
    public Transform[] hitPoints;

    /// <summary>
    /// Animators for damage pieces. They are kept disabled from Awake until the unit dies, when
    /// each is enabled and plays "hurt".
    /// </summary>
    public Animator[] breakPart;

    /// <summary>
    /// Exhaust-style animators. They restart "lastFire" in Move, Stand and each hit, and are
    /// disabled on death.
    /// </summary>
    public Animator[] lastFire;

    /// <summary>
    /// Body animator, switched between the "hit", "normal" and "dead" states.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Troop passed in through SetTroop; its Faction chooses the body colour.
    /// </summary>
    private Troop troop;

    /// <summary>
    /// Renderer whose SwapColor component receives the faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Sets each animator's starting enabled state before any coroutine runs: break pieces idle,
    /// exhaust and body live.
    /// </summary>
    private void Awake ()
    {
        for (int i = 0; i < breakPart.Length; i++) {
            breakPart [i].enabled = false;
        }
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire [i].enabled = true;
        }
        commonAnim.enabled = true;
    }

    /// <summary>
    /// Snaps to beginPoint, then hands standPoint and a 1 second duration to MoveToLocal. The 1
    /// second wait that follows means a caller yielding on Move resumes only after that span.
    /// </summary>
    public IEnumerator Move ()
    {
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire [i].Play ("lastFire");
        }
        this.transform.localPosition = beginPoint;
        this.transform.MoveToLocal (standPoint, 1f);
        yield return new WaitForSeconds (1f);
    }

    /// <summary>
    /// Places the unit at standPoint at once and yields a single frame, with no entry movement.
    /// </summary>
    public IEnumerator Stand ()
    {
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire [i].Play ("lastFire");
        }
        this.transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Yields one frame and does nothing else; weaponOrder is not read here.
    /// </summary>
    public IEnumerator Attack (int weaponOrder)
    {
        yield return 0;
    }

    /// <summary>
    /// Plays the reaction to one enemy attack. enemyWeapon.id picks the visual, and dead decides
    /// whether the body returns to "normal" and whether the death sequence runs. shield and dodge
    /// are not read in this method. A caller yielding on it resumes once the chosen case's waits
    /// end; the death coroutines are started but not awaited.
    /// </summary>
    public IEnumerator EnemyHit (Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++) {
            lastFire [i].Play ("lastFire");
        }
        // One hit point is chosen for the whole call, so the incoming visual, its impact effects
        // and the death blast share the same anchor.
        Transform hitPoint = hitPoints [Random.Range (0, hitPoints.Length)];
        int faction = enemy.Faction;
        // Faction values above 16 fall back to 0 before reaching SwapColor.Show. For example, 17
        // or 40 become 0 while 16 stays 16; negative values pass through unchanged.
        if (faction > 16) {
            faction = 0;
        }
        // Ids with no case, such as 2 to 5 or 18, play no incoming visual, and control goes
        // straight to the dead check below.
        switch (enemyWeapon.id) {
            case 1:
                {
                    // The beam impact is spawned directly on the hit point rather than flown in.
                    // Its x scale of 1 is not mirrored, unlike the shells below.
                    GameObject spear = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
                    spear.transform.SetParent (hitPoint, false);
                    spear.transform.localScale = new Vector3 (1f, 0.5f, 1);
                    spear.GetComponent<Animator> ().Play ("hit");

                    SoundController.Instance.PlaySound ("Effect/Fight/spear");

                    StartCoroutine (HitEffect (hitPoint));

                    // The 0.1 second pause lets the beam start before it is handed to SelfDestroy
                    // with a 1 second argument and the body reacts.
                    yield return new WaitForSeconds (0.1f);
                    StartCoroutine (FightController.SelfDestroy (spear, 1f));

                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    // Played even when dead is true; the dead block after the switch then plays
                    // "dead" in the same frame.
                    commonAnim.Play ("normal");

                    break;
                }
            case 6:
                {
                    // The shell starts 10 units left of the hit point in local space and is moved
                    // in over 0.5 seconds. Its negative x scale mirrors it to face the target.
                    GameObject cannon = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));

                    SoundController.Instance.PlaySound ("Effect/Fight/bombFly");

                    cannon.transform.SetParent (hitPoint, false);
                    cannon.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
                    // Landing x is random in [-0.7, -0.5], and ranY is reused for both start and
                    // end, so the shell flies level. For example, ranY 0.05 gives a path from
                    // (-10, 0.05) to about (-0.6, 0.05).
                    float x = Random.Range (-0.7f, -0.5f);
                    float ranY = Random.Range (-0.1f, 0.1f);
                    cannon.transform.localPosition = new Vector3 (-10, ranY, 0);

                    cannon.transform.MoveToLocal (new Vector3 (x, ranY, 0), 0.5f);

                    // Waiting the same 0.5 seconds as the move puts the impact effect and Destroy
                    // at the moment the shell arrives.
                    yield return new WaitForSeconds (0.5f);

                    StartCoroutine (HitEffect (hitPoint));

                    Destroy (cannon);

                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    commonAnim.Play ("normal");

                    break;
                }
            case 7:
                {
                    // Same flight as the cannon case, but this prefab plays "fly" and lands
                    // closer, with x in [-0.2, 0].
                    GameObject missle = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleHit"));

                    SoundController.Instance.PlaySound ("Effect/Fight/bombFly");

                    missle.transform.SetParent (hitPoint, false);
                    missle.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
                    float x = Random.Range (-0.2f, 0f);
                    float ranY = Random.Range (-0.1f, 0.1f);
                    missle.transform.localPosition = new Vector3 (-10, ranY, 0);

                    missle.GetComponent<Animator> ().Play ("fly");

                    missle.transform.MoveToLocal (new Vector3 (x, ranY, 0), 0.5f);

                    yield return new WaitForSeconds (0.5f);

                    StartCoroutine (HitEffect (hitPoint));

                    Destroy (missle);

                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    commonAnim.Play ("normal");

                    break;
                }
            case 8:
                {
                    // Same path and timing as the cannon case; only the loaded prefab differs.
                    GameObject fort = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/fortShell"));

                    SoundController.Instance.PlaySound ("Effect/Fight/bombFly");

                    fort.transform.SetParent (hitPoint, false);
                    fort.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
                    float x = Random.Range (-0.7f, -0.5f);
                    float ranY = Random.Range (-0.1f, 0.1f);
                    fort.transform.localPosition = new Vector3 (-10, ranY, 0);

                    fort.transform.MoveToLocal (new Vector3 (x, ranY, 0), 0.5f);

                    yield return new WaitForSeconds (0.5f);

                    StartCoroutine (HitEffect (hitPoint));

                    Destroy (fort);

                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    commonAnim.Play ("normal");

                    break;
                }
            case 9:
                {
                    // Same path and timing as the cannon and fort shells, with its own prefab.
                    GameObject rail = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));

                    SoundController.Instance.PlaySound ("Effect/Fight/bombFly");

                    rail.transform.SetParent (hitPoint, false);
                    rail.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
                    float x = Random.Range (-0.7f, -0.5f);
                    float ranY = Random.Range (-0.1f, 0.1f);
                    rail.transform.localPosition = new Vector3 (-10, ranY, 0);

                    rail.transform.MoveToLocal (new Vector3 (x, ranY, 0), 0.5f);

                    yield return new WaitForSeconds (0.5f);

                    StartCoroutine (HitEffect (hitPoint));

                    Destroy (rail);

                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    commonAnim.Play ("normal");

                    break;
                }
            case 10:
                {
                    // Follows the beam case with a different prefab and sound: spawned on the hit
                    // point, a 0.1 second pause, then the body reacts for 0.3 seconds.
                    GameObject wave = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
                    wave.transform.SetParent (hitPoint, false);
                    wave.transform.localScale = new Vector3 (1f, 0.5f, 1);
                    wave.GetComponent<Animator> ().Play ("hit");

                    SoundController.Instance.PlaySound ("Effect/Fight/wave");

                    StartCoroutine (HitEffect (hitPoint));

                    yield return new WaitForSeconds (0.1f);
                    StartCoroutine (FightController.SelfDestroy (wave, 1f));

                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    commonAnim.Play ("normal");

                    break;
                }
            case 11:
                {
                    // Close-combat cases load a soldier prefab named from the enemy unit's Mold;
                    // for example, Mold 4 gives ".../CloseSoldiers/unit4". Resources.Load returns
                    // null for a missing path and Instantiate then throws, so each Mold that can
                    // use weapon ids 11 to 17 needs such a prefab.
                    string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject bladeSoldier = (GameObject)Instantiate (Resources.Load (bladePath));
                    bladeSoldier.transform.SetParent (hitPoint, false);
                    bladeSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);

                    // Tints the soldier with the faction clamped above.
                    bladeSoldier.GetComponent<SwapColor> ().Show (faction);

                    // The soldier stops at a random x in [-0.3, -0.2] beside the hit point, coming
                    // from x -7. Both ends keep the same -0.01 z offset, so only x changes during
                    // the approach.
                    float x = Random.Range (-0.3f, -0.2f);
                    float ranY = 0;
                    bladeSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);
                    // The first child holds the soldier's Animator. "assault" runs during the 0.8
                    // second approach, and "attack" plays once the soldier arrives.
                    bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal (new Vector3 (x, ranY, -0.01f), 0.8f);

                    yield return new WaitForSeconds (0.8f);

                    bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                    SoundController.Instance.PlaySound ("Effect/Fight/bigBlade");
                    yield return new WaitForSeconds (0.4f);

                    // Impact lands 0.4 seconds into the attack, 1.2 seconds after the case began.
                    StartCoroutine (HitEffect (hitPoint));
                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    // On a fatal hit the body stays on "hit" here; the dead block below replaces
                    // it with "dead".
                    if (!dead) {
                        commonAnim.Play ("normal");
                    }

                    yield return new WaitForSeconds (0.1f);

                    // Flipping x scale to positive turns the soldier around before it walks back
                    // to x -7 over 0.8 seconds, and SelfDestroy gets that same 0.8 second
                    // argument. The case waits 0.8 + 0.4 + 0.3 + 0.1 = 1.6 seconds before break,
                    // and the retreat continues after EnemyHit has moved on.
                    bladeSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
                    bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal (new Vector3 (-7, ranY, -0.01f), 0.8f);
                    StartCoroutine (FightController.SelfDestroy (bladeSoldier, 0.8f));

                    break;
                }
            case 12:
                {
                    // Same pattern as the blade case; the attack sound and the 0.3/0.4 split of
                    // the middle waits differ, still totalling 1.6 seconds.
                    string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject axeSoldier = (GameObject)Instantiate (Resources.Load (axePath));
                    axeSoldier.transform.SetParent (hitPoint, false);
                    axeSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
                    axeSoldier.GetComponent<SwapColor> ().Show (faction);
                    float x = Random.Range (-0.3f, -0.2f);
                    float ranY = 0;
                    axeSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);

                    axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal (new Vector3 (x, ranY, -0.01f), 0.8f);

                    yield return new WaitForSeconds (0.8f);

                    axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                    SoundController.Instance.PlaySound ("Effect/Fight/blade");

                    yield return new WaitForSeconds (0.3f);
                    StartCoroutine (HitEffect (hitPoint));
                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.4f);

                    if (!dead) {
                        commonAnim.Play ("normal");
                    }

                    yield return new WaitForSeconds (0.1f);

                    axeSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
                    axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal (new Vector3 (-7, ranY, -0.01f), 0.8f);
                    StartCoroutine (FightController.SelfDestroy (axeSoldier, 0.8f));
                    break;
                }
            case 13:
                {
                    // Spear soldier stops in a wider band, x in [-0.4, -0.2]; its waits match the
                    // blade case.
                    string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject spearSoldier = (GameObject)Instantiate (Resources.Load (spearPath));
                    spearSoldier.transform.SetParent (hitPoint, false);
                    spearSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
                    spearSoldier.GetComponent<SwapColor> ().Show (faction);
                    float x = Random.Range (-0.4f, -0.2f);
                    float ranY = 0;
                    spearSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);

                    spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal (new Vector3 (x, ranY, -0.01f), 0.8f);

                    yield return new WaitForSeconds (0.8f);

                    spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                    SoundController.Instance.PlaySound ("Effect/Fight/blade");
                    yield return new WaitForSeconds (0.4f);

                    StartCoroutine (HitEffect (hitPoint));
                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    if (!dead) {
                        commonAnim.Play ("normal");
                    }

                    yield return new WaitForSeconds (0.1f);

                    spearSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
                    spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal (new Vector3 (-7, ranY, -0.01f), 0.8f);
                    StartCoroutine (FightController.SelfDestroy (spearSoldier, 0.8f));
                    break;
                }
            case 14:
                {
                    // Dagger soldier stops at x in [-0.35, -0.2]; its waits match the blade case.
                    string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject daggerSoldier = (GameObject)Instantiate (Resources.Load (daggerPath));
                    daggerSoldier.transform.SetParent (hitPoint, false);
                    daggerSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
                    daggerSoldier.GetComponent<SwapColor> ().Show (faction);
                    float x = Random.Range (-0.35f, -0.2f);
                    float ranY = 0;
                    daggerSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);

                    daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal (new Vector3 (x, ranY, -0.01f), 0.8f);

                    yield return new WaitForSeconds (0.8f);

                    daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                    SoundController.Instance.PlaySound ("Effect/Fight/blade");
                    yield return new WaitForSeconds (0.4f);

                    StartCoroutine (HitEffect (hitPoint));
                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    if (!dead) {
                        commonAnim.Play ("normal");
                    }

                    yield return new WaitForSeconds (0.1f);

                    daggerSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
                    daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal (new Vector3 (-7, ranY, -0.01f), 0.8f);
                    StartCoroutine (FightController.SelfDestroy (daggerSoldier, 0.8f));
                    break;
                }
            case 15:
                {
                    // Halberd soldier stops farther out, x in [-0.75, -0.6], with the 0.3/0.4 wait
                    // split.
                    string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject halberdSoldier = (GameObject)Instantiate (Resources.Load (halberdPath));
                    halberdSoldier.transform.SetParent (hitPoint, false);
                    halberdSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);
                    halberdSoldier.GetComponent<SwapColor> ().Show (faction);
                    float x = Random.Range (-0.75f, -0.6f);
                    float ranY = 0;
                    halberdSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);

                    halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal (new Vector3 (x, ranY, -0.01f), 0.8f);

                    yield return new WaitForSeconds (0.8f);

                    halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                    SoundController.Instance.PlaySound ("Effect/Fight/blade");
                    yield return new WaitForSeconds (0.3f);

                    StartCoroutine (HitEffect (hitPoint));
                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.4f);

                    if (!dead) {
                        commonAnim.Play ("normal");
                    }

                    yield return new WaitForSeconds (0.1f);

                    halberdSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
                    halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal (new Vector3 (-7, ranY, -0.01f), 0.8f);
                    StartCoroutine (FightController.SelfDestroy (halberdSoldier, 0.8f));
                    break;
                }
            case 16:
                {
                    // Sword soldier stops at x in [-0.45, -0.25], with the 0.3/0.4 wait split.
                    string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject swordSoldier = (GameObject)Instantiate (Resources.Load (swordPath));
                    swordSoldier.transform.SetParent (hitPoint, false);
                    swordSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1);

                    swordSoldier.GetComponent<SwapColor> ().Show (faction);

                    float x = Random.Range (-0.45f, -0.25f);
                    float ranY = 0;
                    swordSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);
                    swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal (new Vector3 (x, ranY, -0.01f), 0.8f);

                    yield return new WaitForSeconds (0.8f);

                    swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                    SoundController.Instance.PlaySound ("Effect/Fight/blade");
                    yield return new WaitForSeconds (0.3f);

                    StartCoroutine (HitEffect (hitPoint));
                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.4f);

                    if (!dead) {
                        commonAnim.Play ("normal");
                    }

                    yield return new WaitForSeconds (0.1f);

                    swordSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
                    swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal (new Vector3 (-7, ranY, -0.01f), 0.8f);
                    StartCoroutine (FightController.SelfDestroy (swordSoldier, 0.8f));

                    break;
                }
            case 17:
                {
                    // Larger soldier, using scale 0.75 instead of 0.5 and y -0.1. Its waits come
                    // to 0.8 + 0.4 + 0.4 + 0.1 = 1.7 seconds, and the return flip keeps the 0.75
                    // size.
                    string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject titanSoldier = (GameObject)Instantiate (Resources.Load (titanPath));
                    titanSoldier.transform.SetParent (hitPoint, false);
                    titanSoldier.transform.localScale = new Vector3 (-0.75f, 0.75f, 1);
                    titanSoldier.GetComponent<SwapColor> ().Show (faction);
                    float x = Random.Range (-0.6f, -0.5f);
                    float ranY = -0.1f;
                    titanSoldier.transform.localPosition = new Vector3 (-7, ranY, -0.01f);

                    titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal (new Vector3 (x, ranY, -0.01f), 0.8f);

                    yield return new WaitForSeconds (0.8f);

                    titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
                    SoundController.Instance.PlaySound ("Effect/Fight/blade");
                    yield return new WaitForSeconds (0.4f);

                    StartCoroutine (HitEffect (hitPoint));
                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.4f);

                    if (!dead) {
                        commonAnim.Play ("normal");
                    }

                    yield return new WaitForSeconds (0.1f);

                    titanSoldier.transform.localScale = new Vector3 (0.75f, 0.75f, 1);
                    titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal (new Vector3 (-7, ranY, -0.01f), 0.8f);
                    StartCoroutine (FightController.SelfDestroy (titanSoldier, 0.8f));

                    break;
                }
            case 19:
                {
                    // Ramming cases spawn a full fight unit prefab for the enemy's Mold instead of
                    // a soldier, and pass it the enemy troop through IFightUnit.SetTroop. The
                    // prefab's first child must contain "lastFire" and "weapon1" nodes.
                    string rampath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject ramShip = (GameObject)Instantiate (Resources.Load (rampath));
                    ramShip.transform.SetParent (hitPoint, false);
                    ramShip.transform.localScale = new Vector3 (-1f, 1f, 1);
                    ramShip.GetComponent<IFightUnit> ().SetTroop (enemy);

                    // The ship stops at x in [-1, -0.8], farther out than the soldiers, at y 0.16,
                    // coming from x -10.
                    float x = Random.Range (-1f, -0.8f);
                    float ranY = 0.16f;
                    ramShip.transform.localPosition = new Vector3 (-10, ranY, -0.01f);
                    ramShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
                    // Each animator under the ship's lastFire node plays "lastFireBig" during the
                    // charge.
                    foreach (Animator animator in ramShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ()) {
                        animator.Play ("lastFireBig");
                    }
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    ramShip.transform.MoveToLocal (new Vector3 (x, ranY, -0.01f), 0.8f);

                    // After the 0.8 second approach, a ram effect is attached under weapon1's
                    // first child so it moves with the ship. Find returns null when a node is
                    // missing, and the chained calls then throw.
                    yield return new WaitForSeconds (0.8f);
                    ((GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/ramEffect"))).transform.SetParent (ramShip.transform.GetChild (0).Find ("weapon1").GetChild (0), false);
                    SoundController.Instance.PlaySound ("Effect/Fight/ram");
                    yield return new WaitForSeconds (0.1f);

                    // Ship impacts use the larger blustS explosion instead of HitEffect.
                    StartCoroutine (HitEffectBig (hitPoint));
                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    if (!dead) {
                        commonAnim.Play ("normal");
                    }

                    yield return new WaitForSeconds (0.1f);
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    // The ship backs off only to x -6 over 0.6 seconds, matching the SelfDestroy
                    // argument. This case waits 0.8 + 0.1 + 0.3 + 0.1 = 1.3 seconds before break.
                    ramShip.transform.MoveToLocal (new Vector3 (-6, ranY, -0.01f), 0.6f);
                    StartCoroutine (FightController.SelfDestroy (ramShip, 0.6f));

                    break;
                }
            case 20:
                {
                    // Drill ship follows the ram ship's flow, stopping at x in [-1.2, -1], with
                    // drillEffect and a 0.2 second pause after contact, for 1.4 seconds in all.
                    string drillpath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject drillShip = (GameObject)Instantiate (Resources.Load (drillpath));
                    drillShip.transform.SetParent (hitPoint, false);
                    drillShip.transform.localScale = new Vector3 (-1f, 1f, 1);
                    drillShip.GetComponent<IFightUnit> ().SetTroop (enemy);

                    float x = Random.Range (-1.2f, -1f);
                    float ranY = 0.16f;
                    drillShip.transform.localPosition = new Vector3 (-10, ranY, -0.01f);
                    drillShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
                    foreach (Animator animator in drillShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ()) {
                        animator.Play ("lastFireBig");
                    }
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal (new Vector3 (x, ranY, -0.01f), 0.8f);

                    yield return new WaitForSeconds (0.8f);
                    ((GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/drillEffect"))).transform.SetParent (drillShip.transform.GetChild (0).Find ("weapon1").GetChild (0), false);
                    SoundController.Instance.PlaySound ("Effect/Fight/ram");
                    yield return new WaitForSeconds (0.2f);

                    StartCoroutine (HitEffectBig (hitPoint));
                    commonAnim.Play ("hit");

                    yield return new WaitForSeconds (0.3f);

                    if (!dead) {
                        commonAnim.Play ("normal");
                    }

                    yield return new WaitForSeconds (0.1f);
                    SoundController.Instance.PlaySound ("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal (new Vector3 (-6, ranY, -0.01f), 0.6f);
                    StartCoroutine (FightController.SelfDestroy (drillShip, 0.6f));

                    break;
                }
        }

        // Runs after whichever case played and has no waits of its own, so EnemyHit ends in this
        // frame while the death coroutines keep running.
        if (dead) {
            GameObject dieEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
            dieEffect.transform.SetParent (hitPoint, false);
            // The large blast sits on the same hit point the attack used.
            dieEffect.transform.localScale = new Vector3 (0.75f, 0.75f, 1f);
            dieEffect.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");

            commonAnim.Play ("dead");
            // These animators were disabled in Awake; enabling them only now keeps the damage
            // pieces still until death.
            for (int i = 0; i < breakPart.Length; i++) {
                breakPart [i].enabled = true;
                breakPart [i].Play ("hurt");
            }
            // DeadEffect ends at 5 × 0.25 = 1.25 seconds and DeadBlust at 3 × 0.4 = 1.2 seconds.
            // Both finish before ActiveFalse deactivates the object at 1.5 seconds, and
            // deactivation stops any coroutine still running on this component.
            StartCoroutine (DeadEffect ());
            StartCoroutine (DeadBlust ());
            // A disabled Animator stops updating, so the exhaust holds its current frame.
            for (int i = 0; i < lastFire.Length; i++) {
                lastFire [i].enabled = false;
            }

            StartCoroutine (ActiveFalse ());
        }
    }

    /// <summary>
    /// Waits 1.5 seconds, then deactivates the whole unit's GameObject.
    /// </summary>
    IEnumerator ActiveFalse ()
    {
        yield return new WaitForSeconds (1.5f);
        this.gameObject.SetActive (false);
    }

    /// <summary>
    /// Stores the troop and passes its Faction to the body's SwapColor without the above-16 clamp
    /// used in EnemyHit.
    /// </summary>
    public void SetTroop (Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor> ().Show (troop.Faction);
    }

    /// <summary>
    /// Reports one soldier for this unit in every case.
    /// </summary>
    public int SoldierNum ()
    {
        return 1;
    }

    /// <summary>
    /// Spawns a small impact under hitPoint, offset randomly by up to 0.1 on x and y, and plays its
    /// child's "hit" animation. It completes only when the SelfDestroy coroutine, given 0.7
    /// seconds, does. Callers in this class start it without waiting, so impacts overlap the body
    /// animation.
    /// </summary>
    IEnumerator HitEffect (Transform hitPoint)
    {
        GameObject hitEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound ("Effect/Fight/smallBlust");
        hitEffect.transform.SetParent (hitPoint, false);
        hitEffect.transform.localScale = new Vector3 (0.75f, 0.75f, 1);
        float ranx = Random.Range (-0.1f, 0.1f);
        float rany = Random.Range (-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3 (ranx, rany, 0);
        hitEffect.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
        yield return StartCoroutine (FightController.SelfDestroy (hitEffect, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect but with the blustS prefab, the bigBlust sound and the child's "blust"
    /// animation.
    /// </summary>
    IEnumerator HitEffectBig (Transform hitPoint)
    {
        GameObject hitEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
        hitEffect.transform.SetParent (hitPoint, false);
        hitEffect.transform.localScale = new Vector3 (0.75f, 0.75f, 1);
        float ranx = Random.Range (-0.1f, 0.1f);
        float rany = Random.Range (-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3 (ranx, rany, 0);
        hitEffect.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");

        yield return StartCoroutine (FightController.SelfDestroy (hitEffect, 0.7f));
    }

    /// <summary>
    /// Five small impacts at random hit points, one every 0.25 seconds. The first comes 0.25
    /// seconds after death, so none coincides with the main blast.
    /// </summary>
    IEnumerator DeadEffect ()
    {
        for (int i = 0; i < 5; i++) {
            yield return new WaitForSeconds (0.25f);
            StartCoroutine (HitEffect (hitPoints [Random.Range (0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Three larger blasts at random hit points, one every 0.4 seconds, built inline like
    /// HitEffectBig. Each is handed to SelfDestroy without waiting, so the loop spacing stays at
    /// 0.4 seconds.
    /// </summary>
    IEnumerator DeadBlust ()
    {
        for (int i = 0; i < 3; i++) {
            yield return new WaitForSeconds (0.4f);

            Transform hitPoint = hitPoints [Random.Range (0, hitPoints.Length)];
            GameObject hitEffect = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
            hitEffect.transform.SetParent (hitPoint, false);
            hitEffect.transform.localScale = new Vector3 (0.75f, 0.75f, 1);
            float ranx = Random.Range (-0.1f, 0.1f);
            float rany = Random.Range (-0.1f, 0.1f);
            hitEffect.transform.localPosition = new Vector3 (ranx, rany, 0);
            hitEffect.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");

            StartCoroutine (FightController.SelfDestroy (hitEffect, 0.7f));
        }
    }
}
