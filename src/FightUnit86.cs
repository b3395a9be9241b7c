/*
 * Drives the on-screen behaviour of one battle unit: its entry slide, standing pose and its
 * reaction when an enemy weapon hits it. EnemyHit picks one random hit point and branches on the
 * weapon id. Depending on the id it spawns a beam, a flying shell, a close-combat soldier or a
 * ramming ship. It then runs the timed sequence with coroutine waits and switches commonAnim
 * between "hit" and "normal". When the hit is fatal, it plays the body's "dead" state and starts
 * the break-part, explosion and deactivation coroutines. The hitPoints and lastFire arrays are
 * shared by every sequence, and SetTroop recolours the body from the troop's faction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements IFightUnit. Attack only waits one frame and SoldierNum is a constant, so the visible
/// work happens in Move, Stand and EnemyHit.
/// </summary>
public class FightUnit86 : MonoBehaviour, IFightUnit
{

    /// <summary>
    /// Anchors for hit effects. Every effect is parented under one of them, picked with
    /// Random.Range(0, Length), so the array must hold at least one entry or the index throws.
    /// </summary>
    public Transform[] hitPoints;


    /// <summary>
    /// Damage animators. Awake disables them and they are only enabled and played ("hurt") in the
    /// dead branch of EnemyHit, so they stay on their first frame until death.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine-fire animators. Move, Stand and EnemyHit restart their "lastFire" state each time
    /// they run.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main body animator. EnemyHit drives it through the "hit", "normal" and "dead" states.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Set by SetTroop. In the code shown it is read only there, to pick the body colour.
    /// </summary>
    private Troop troop;


    /// <summary>
    /// Move places the unit here and tweens it to standPoint. With these values it slides 5 local
    /// units along x into place.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Resting local position, used by both Move and Stand.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);



    /// <summary>
    /// Its SwapColor component is recoloured by SetTroop.
    /// </summary>
    public SpriteRenderer body;


    // Use this for initialization
    private void Awake()
    {

        // Damage animators stay frozen until the death sequence enables them.
        for (var i = 0; i < breakPart.Length; i++)
            breakPart[i].enabled = false;
        // Engine-fire and body animators start enabled so Move or Stand can play them at once.
        for (var i = 0; i < lastFire.Length; i++)
            lastFire[i].enabled = true;
        commonAnim.enabled = true;
    }


    /// <summary>
    /// Restarts the engine fire, snaps to beginPoint and tweens to standPoint. The 1 s wait matches
    /// the 1 s tween, so a caller that yields on Move resumes when the unit has arrived.
    /// </summary>
    public IEnumerator Move()
    {
        for (var i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");

        // The position is reset first so the tween always starts from the same point, even if the
        // unit was already standing.
        transform.localPosition=beginPoint;
        transform.MoveToLocal(standPoint,1f,EasingEquations.Linear);
        yield return new WaitForSeconds(1f);

    }
    /// <summary>
    /// Same end state as Move but without the slide: the unit is placed at standPoint directly.
    /// </summary>
    public IEnumerator Stand()
    {

        for (var i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");

        transform.localPosition = standPoint;
        // Yielding 0 waits a single frame, like yield return null.
        yield return 0;
    }

    /// <summary>
    /// Attack does nothing but wait one frame, so every attack-side animation must come from the
    /// other unit's EnemyHit.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        yield return 0;
    }

    /// <summary>
    /// Plays the reaction to one enemy attack; a caller that yields on this coroutine resumes when
    /// the chosen sequence finishes. Close-combat and ship sequences keep moving their spawned
    /// attacker after the coroutine ends.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {

        for (var i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");

        // One hit point is chosen per call and shared by the projectile, the HitEffect calls and
        // the death explosion. The follow-up bursts in DeadEffect and DeadBlust pick their own
        // points.
        var hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        // The faction is only used to tint close-combat soldiers through SwapColor.Show.
        int faction = enemy.Faction;
        // Factions above 16 are mapped to 0 before colouring. For example 17 becomes 0, while 16
        // and anything lower pass through unchanged.
        if (faction > 16)
        {
            faction = 0;
        }

        // Weapon ids with no case (for example 2 to 5 or 18) play no hit animation at all, but the
        // dead branch below still runs.
        switch (enemyWeapon.id)
        {

            // Beam hit: the effect appears directly on the hit point and the small explosion
            // starts at once. The body shows "hit" 0.1 s later and returns to "normal" after
            // another 0.3 s.
            case 1:
                {
                    GameObject spear = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;

                    spear.transform.SetParent(hitPoint, false);
                    // Half height on y keeps the beam flat. Unlike the shells, x stays positive,
                    // so the sprite is not mirrored.
                    spear.transform.localScale = new Vector3(1f, 0.5f, 1);
                    spear.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    //C开始击中特效
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // SelfDestroy is started only after the 0.1 s wait, so the beam lives about
                    // 1.1 s in total.
                    StartCoroutine(FightController.SelfDestroy(spear, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }

            // Cannon shell: spawned 10 units to the left on the hit point's local axis and tweened
            // in over 0.5 s. The wait matches the flight, so the explosion and Destroy happen when
            // it lands.
            case 6:
                {
                    var cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    cannon.transform.SetParent(hitPoint, false);
                    // A negative x scale mirrors the shell sprite horizontally at half size.
                    cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    // Landing x is in [-0.7, -0.5] and y is in [-0.1, 0.1]. With ranY = 0.05 and
                    // tempX = -0.6, the shell flies from (-10, 0.05) to (-0.6, 0.05) with no
                    // vertical change.
                    var tempX = UnityEngine.Random.Range(-0.7f, -0.5f);
                    var ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
                    cannon.transform.localPosition = new Vector3(-10, ranY, 0);
                    cannon.transform.MoveToLocal(new Vector3(tempX, ranY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    // The shell is removed immediately; the explosion from HitEffect is a separate
                    // object and plays on.
                    Destroy(cannon);

                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal"); ;

                    break;
                }

            // Cases 7 to 10 have no braces, so their locals share the switch block's scope. That
            // is why each uses distinct names (tempX2, tempX3, ...) that must not collide with
            // each other.
            case 7:
                var missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // The missile lands closer than the shells: x in [-0.2, 0] instead of [-0.7,
                // -0.5]. Unlike cases 6, 8 and 9, it also plays a "fly" state during the flight.
                var tempX2 = UnityEngine.Random.Range(-0.2f, 0f);
                var ranY2 = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, ranY2, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(tempX2, ranY2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);

                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal"); ;

                break;

            case 8:
                // Same flight, landing range and timing as the cannon shell, with a different
                // prefab.
                var fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                var tempX3 = UnityEngine.Random.Range(-0.7f, -0.5f);
                var ranY3 = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, ranY3, 0);
                fort.transform.MoveToLocal(new Vector3(tempX3, ranY3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);

                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal"); ;

                break;

            case 9:
                // Same flight, landing range and timing as the cannon shell, with a different
                // prefab.
                var rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                var tempX4 = UnityEngine.Random.Range(-0.7f, -0.5f);
                var ranY4 = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, ranY4, 0);
                rail.transform.MoveToLocal(new Vector3(tempX4, ranY4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);

                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;

            // Wave hit follows the beam pattern of case 1: an in-place effect, an immediate small
            // explosion and self-destruction 1 s after the 0.1 s wait.
            case 10:
                var wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;

                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1f, 0.5f, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));


                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;

            // Close-combat soldier. The prefab is chosen by the attacker's Mold, for example Mold
            // 3 loads "Prefabs/Battle/FightEffect/CloseSoldiers/unit3". The soldier runs in from x
            // = -7 over 0.8 s, strikes, then turns and runs back over 0.8 s. The coroutine itself
            // returns after 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s, while the retreat is still moving.
            case 11:
                {


                    // This case has its own brace block, so names such as temppath and tempX5 can
                    // be reused by case 19.
                    var temppath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    var bladeSoldier = Instantiate(Resources.Load(temppath)) as GameObject;
                    bladeSoldier.transform.SetParent(hitPoint, false);
                    bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    // Uses the clamped faction computed above, not enemy.Faction directly.
                    bladeSoldier.GetComponent<SwapColor>().Show(faction);

                    var tempX5 = UnityEngine.Random.Range(-0.3f, -0.2f);
                    // ranY5 is an int here and is widened to float inside the Vector3.
                    var ranY5 = 0;
                    // The same z of -0.01 is kept on both legs of the run, so the soldier's depth
                    // never changes during the tween.
                    bladeSoldier.transform.localPosition = new Vector3(-7f, ranY5, -0.01f);
                    // The soldier's Animator is expected on its first child, with "assault" and
                    // "attack" states.
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(tempX5, ranY5, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    // The 0.4 s wait lets the attack animation play before the explosion and the
                    // body's "hit" state.
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // On a fatal hit the body is left on "hit" so the dead branch can switch it
                    // straight to "dead".
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // Flipping x back to positive turns the soldier around for the retreat.
                    bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY5, -0.01f), 0.8f, EasingEquations.Linear);
                    // The self-destroy delay equals the 0.8 s retreat tween, so the soldier is
                    // removed as it reaches x = -7.
                    StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                    break;
                }
            // Axe soldier: same run as case 11, but the strike lands after 0.3 s and the body
            // holds "hit" for 0.4 s. The total is still 1.6 s.
            case 12:
                {
                    var temppath2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    var axeSoldier = Instantiate(Resources.Load(temppath2)) as GameObject;
                    axeSoldier.transform.SetParent(hitPoint, false);
                    axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    axeSoldier.GetComponent<SwapColor>().Show(faction);

                    var tempX6 = UnityEngine.Random.Range(-0.3f, -0.2f);
                    var ranY6 = 0;
                    axeSoldier.transform.localPosition = new Vector3(-7f, ranY6, -0.01f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(tempX6, ranY6, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(-7f, ranY6, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                    break;
                }
            // Spear soldier: same timing as case 11, stopping at x in [-0.4, -0.2].
            case 13:
                {
                    var temppath3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    var spearSoldier = Instantiate(Resources.Load(temppath3)) as GameObject;
                    spearSoldier.transform.SetParent(hitPoint, false);
                    spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    spearSoldier.GetComponent<SwapColor>().Show(faction);

                    var tempX7 = UnityEngine.Random.Range(-0.4f, -0.2f);
                    var ranY7 = 0;
                    spearSoldier.transform.localPosition = new Vector3(-7f, ranY7, -0.01f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(tempX7, ranY7, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(-7f, ranY7, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                    break;
                }
            // Dagger soldier: same timing as case 11, stopping at x in [-0.35, -0.2].
            case 14:
                {
                    var temppath4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    var daggerSoldier = Instantiate(Resources.Load(temppath4)) as GameObject;
                    daggerSoldier.transform.SetParent(hitPoint, false);
                    daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    daggerSoldier.GetComponent<SwapColor>().Show(faction);
                    var tempX8 = UnityEngine.Random.Range(-0.35f, -0.2f);
                    var ranY8 = 0;
                    daggerSoldier.transform.localPosition = new Vector3(-7f, ranY8, -0.01f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(tempX8, ranY8, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(-7f, ranY8, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                    break;
                }
            // Halberd soldier: timing as case 12, stopping farther out at x in [-0.75, -0.6] so
            // the long weapon reaches.
            case 15:
                {
                    var temppath5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    var halberdSoldier = Instantiate(Resources.Load(temppath5)) as GameObject;
                    halberdSoldier.transform.SetParent(hitPoint, false);
                    halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    halberdSoldier.GetComponent<SwapColor>().Show(faction);
                    var tempX9 = UnityEngine.Random.Range(-0.75f, -0.6f);
                    var ranY9 = 0;
                    halberdSoldier.transform.localPosition = new Vector3(-7f, ranY9, -0.01f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(tempX9, ranY9, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(-7f, ranY9, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                    break;
                }
            // Sword soldier: timing as case 12, stopping at x in [-0.45, -0.25].
            case 16:
                {
                    var temppath6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    var swordSoldier = Instantiate(Resources.Load(temppath6)) as GameObject;
                    swordSoldier.transform.SetParent(hitPoint, false);
                    swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    swordSoldier.GetComponent<SwapColor>().Show(faction);
                    var tempX10 = UnityEngine.Random.Range(-0.45f, -0.25f);
                    var ranY10 = 0;
                    swordSoldier.transform.localPosition = new Vector3(-7f, ranY10, -0.01f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(tempX10, ranY10, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(-7f, ranY10, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                    break;
                }
            // Titan soldier: drawn at 0.75 scale and 0.1 lower than the others. It strikes after
            // 0.4 s and holds "hit" for 0.4 s, so the coroutine returns after 1.7 s.
            case 17:
                {
                    var temppath7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    var titanSoldier = Instantiate(Resources.Load(temppath7)) as GameObject;
                    titanSoldier.transform.SetParent(hitPoint, false);
                    titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                    titanSoldier.GetComponent<SwapColor>().Show(faction);
                    var tempX11 = UnityEngine.Random.Range(-0.6f, -0.5f);
                    var ranY11 = -0.1f;
                    titanSoldier.transform.localPosition = new Vector3(-7f, ranY11, -0.01f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(tempX11, ranY11, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // The retreat flip keeps the larger 0.75 scale.
                    titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(-7f, ranY11, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                    break;
                }

            // Ramming ship. It loads the attacker's full fight-unit prefab by Mold and hands it
            // the whole enemy troop through SetTroop, so its colour comes from that prefab rather
            // than the clamped faction. The ship enters from x = -10 at y 0.16 over 0.8 s and
            // rams. The big explosion follows, and the ship backs off to x = -6.
            case 19:
                {


                    var temppath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    var ramShip = Instantiate(Resources.Load(temppath)) as GameObject;
                    ramShip.transform.SetParent(hitPoint, false);
                    ramShip.transform.localScale = new Vector3(-1f, 1f, 1);
                    // The loaded prefab must carry a component implementing IFightUnit, or this
                    // call throws.
                    ramShip.GetComponent<IFightUnit>().SetTroop(enemy);

                    var tempX5 = UnityEngine.Random.Range(-1f, -0.8f);
                    var ranY5 = 0.16f;
                    ramShip.transform.localPosition = new Vector3(-10f, ranY5, -0.01f);
                    ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    // Looks up the child named "lastFire" under the ship's first child and plays
                    // "lastFireBig" on every animator below it.
                    var gjet5 = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (var v in gjet5)
                        v.Play("lastFireBig");

                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    //小船冲撞特效动作 开始
                    ramShip.transform.MoveToLocal(new Vector3(tempX5, ranY5, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    // The ram effect is parented under the first child of "weapon1", so it rides
                    // along with the ship's weapon.
                    var CloserShipRamAnim = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                    CloserShipRamAnim.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);

                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    //小船冲撞特效动作 结束
                    StartCoroutine(HitEffectBig(hitPoint));

                    // Uses HitEffectBig rather than HitEffect, giving the larger "blustS"
                    // explosion.
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");

                    // The retreat covers only 4 units, to x = -6, in 0.6 s. The self-destroy delay
                    // matches that tween.
                    ramShip.transform.MoveToLocal(new Vector3(-6f, ranY5, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                    break;
                }
            // Drill ship: same as case 19, but it stops farther out, at x in [-1.2, -1], and waits
            // 0.2 s after the effect spawns before the explosion.
            case 20:
                {

                    var temppath2 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    var drillShip = Instantiate(Resources.Load(temppath2)) as GameObject;
                    drillShip.transform.SetParent(hitPoint, false);
                    drillShip.transform.localScale = new Vector3(-1f, 1f, 1);
                    drillShip.GetComponent<IFightUnit>().SetTroop(enemy);

                    var tempX6 = UnityEngine.Random.Range(-1.2f, -1f);
                    var ranY6 = 0.16f;
                    drillShip.transform.localPosition = new Vector3(-10f, ranY6, -0.01f);
                    drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    var gjet = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (var v in gjet)
                        v.Play("lastFireBig");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(tempX6, ranY6, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);

                    var CloserShipDrillAnim = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                    // Like the ram effect, the drill effect follows the ship's "weapon1" child.
                    CloserShipDrillAnim.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);

                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(HitEffectBig(hitPoint));

                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(-6f, ranY6, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                    break;
                }

        }

        // The death sequence starts only after the chosen hit sequence has finished. For
        // close-combat cases that is about 1.6 s after EnemyHit began.
        if (dead)
        {
            GameObject bustL = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            bustL.transform.SetParent(hitPoint, false);
            // The large explosion's animator sits on its first child, like the other effect
            // prefabs.
            bustL.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            bustL.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            //播放死亡动作
            commonAnim.Play("dead");
            // The damage parts only become visible and animated here.
            for (var i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect and DeadBlust run in parallel: small hits at 0.25 s steps and big blasts
            // at 0.4 s steps, on freshly picked hit points.
            StartCoroutine(DeadEffect());

            StartCoroutine(DeadBlust());

            // The engine-fire animators are disabled rather than stopped, so they freeze on their
            // current frame. Move, Stand and EnemyHit call Play on them but never re-enable them.
            for (var i = 0; i < lastFire.Length; i++)
                lastFire[i].enabled = false;

            // This runs last. After 1.5 s the object is deactivated, and deactivation stops any
            // coroutine still running on this component.
            StartCoroutine(ActiveFalse());

        }
    }

    /// <summary>
    /// The 1.5 s delay outlasts DeadEffect (last burst at 1.25 s) and DeadBlust (last at 1.2 s), so
    /// every burst is spawned before the unit disappears.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }


    public void SetTroop(Troop t)
    {
        // Stores the troop and recolours the body by the troop's faction, with no clamping, unlike
        // the soldiers in EnemyHit.
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);

    }

    /// <summary>
    /// 小船士兵数
    /// </summary>
    /// <returns></returns>
    public int SoldierNum()
    {
        // Always 1, whatever troop is set.
        return 1;
    }

    /// <summary>
    /// 小船单段击中特效
    /// </summary>
    /// <param name="hitPoint"></param>
    /// <returns></returns>
    IEnumerator HitEffect(Transform hitPoint)
    {
        // Small explosion at hitPoint, offset at random by up to 0.1 on x and y. For example,
        // tempX = 0.05 and tempY = -0.08 place it at (0.05, -0.08, 0) under the hit point. The
        // yield on the nested StartCoroutine makes HitEffect finish only when SelfDestroy
        // finishes. Callers start it without waiting, so it never delays their sequence.
        var bustSmall = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");

        bustSmall.transform.SetParent(hitPoint, false);
        bustSmall.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        var tempX = UnityEngine.Random.Range(-0.1f, 0.1f);
        var tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
        bustSmall.transform.localPosition = new Vector3(tempX, tempY, 0);
        bustSmall.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        // A delay of 0.7 s gives the "hit" animation time to play before removal.
        yield return StartCoroutine(FightController.SelfDestroy(bustSmall, 0.7f));
    }

    /// <summary>
    /// Large variant of HitEffect, with the "blustS" prefab, its "blust" state and the big blast
    /// sound. EnemyHit uses it only for the ship rams.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        var bustSmall = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");

        bustSmall.transform.SetParent(hitPoint, false);
        bustSmall.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        var tempX = UnityEngine.Random.Range(-0.1f, 0.1f);
        var tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
        bustSmall.transform.localPosition = new Vector3(tempX, tempY, 0);
        bustSmall.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        // Like HitEffect, it finishes only when the nested SelfDestroy does.
        yield return StartCoroutine(FightController.SelfDestroy(bustSmall, 0.7f));
    }
    /// <summary>
    /// 死亡小船连续特效
    /// </summary>
    /// <returns></returns>
    IEnumerator DeadEffect()
    {
        // Five small hits, spaced 0.25 s apart: the first at 0.25 s and the last at 1.25 s. Each
        // one picks a new random hit point.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }

    }

    /// <summary>
    /// Three big blasts at 0.4, 0.8 and 1.2 s, built the same way as HitEffectBig.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            var hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            var bustSmall = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");

            bustSmall.transform.SetParent(hitPoint, false);
            bustSmall.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            var tempX = UnityEngine.Random.Range(-0.1f, 0.1f);
            var tempY = UnityEngine.Random.Range(-0.1f, 0.1f);
            bustSmall.transform.localPosition = new Vector3(tempX, tempY, 0);
            bustSmall.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            // Unlike HitEffectBig, the self-destroy is started without being awaited, so the 0.4 s
            // spacing is not stretched by the 0.7 s lifetime.
            StartCoroutine(FightController.SelfDestroy(bustSmall, 0.7f));
        }

    }


}
