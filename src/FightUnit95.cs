/*
 * Plays the battle visuals for one unit: sliding in, firing its weapons, taking hits from an enemy
 * weapon and, if it dies, a chain of explosions before it hides itself. Each of the four
 * coroutines Move, Stand, Attack and EnemyHit first replays the lastFire animators, then spawns
 * effect prefabs from Resources. The prefabs are parented under this unit's point transforms and
 * removed through FightController.SelfDestroy or Destroy. commonAnim is the shared body state,
 * moved between "normal", "hit" and "dead". Awake must run before any coroutine so that breakPart
 * starts disabled and is only switched on by the death sequence in EnemyHit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Its public coroutines are meant to be yielded on by a caller; helpers started inside them with
/// StartCoroutine run alongside and are not waited for.
/// </summary>
public class FightUnit95 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Anchors for weaponOrder 0 in Attack; one wave effect is spawned per entry.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Anchors for weaponOrder 1 in Attack; one missile effect is spawned per entry.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Impact anchors picked at random by EnemyHit, DeadEffect and DeadBlust. The array must be
    /// non-empty, since Random.Range(0, 0) returns 0 and indexing element 0 of an empty array
    /// throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for the shield effects of weapon ids 1 and 10; as with hitPoints, the array must be
    /// non-empty when those cases run with shield set.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators kept disabled from Awake until the death branch of EnemyHit enables them
    /// and plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Enabled in Awake, replayed at the start of each coroutine, and disabled once the unit dies.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator; the code switches it between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Assigned only by SetTroop and read there for the faction colour.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Must carry a SwapColor component, because SetTroop looks it up with GetComponent and calls
    /// it directly.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Resets every animator to its starting state, so a freshly instantiated unit shows no damage
    /// and sits in "normal" until EnemyHit reports a death.
    /// </summary>
    private void Awake()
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
    /// Start of the entry slide, 5 units to the right of standPoint in local space.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    Vector3 standPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// Places the unit at beginPoint and tweens it to standPoint. The one-second wait equals the
    /// duration passed to MoveToLocal, so a caller yielding on Move resumes when that duration has
    /// elapsed.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }
    /// <summary>
    /// The non-animated counterpart of Move: it snaps straight to standPoint and yields once (one
    /// frame) so that it can be used wherever Move is.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;
        yield return 0;
    }
    /// <summary>
    /// Plays the launch effects for one weapon. Order 0 fires from weapon1Points and order 1 from
    /// weapon2Points; any other value only replays lastFire and returns at once. For three points,
    /// order 0 takes 3 × 0.01 + 1 = 1.03 s and order 1 takes 3 × 0.1 + 0.3 = 0.6 s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        if (weaponOrder == 0)
        {
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // Resources.Load returns an Object; the "as" cast yields null if the asset at this
                // path is not a GameObject, and the next line would then throw.
                GameObject wave = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveLaunch")) as GameObject;
                // Passing false keeps the prefab's local transform, so the wave sits at the
                // anchor's origin and follows the unit.
                wave.transform.SetParent(weapon1Points[i], false);
                wave.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                wave.GetComponent<Animator>().Play("launch");
                // The wave sound starts after this short wait, so each launch animation begins a
                // moment ahead of its sound.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                // Removes the wave after 1 s. The final 1 s wait below covers the last one.
                StartCoroutine(FightController.SelfDestroy(wave, 1));
            }
            yield return new WaitForSeconds(1);
        }
        else if (weaponOrder == 1)
        {
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch")) as GameObject;
                missle.transform.SetParent(weapon2Points[i], false);
                missle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                missle.GetComponent<Animator>().Play("launch");
                // Unlike the wave loop, the sound plays immediately and the 0.1 s wait comes
                // after, so missiles leave one by one at 0.1 s intervals.
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(missle, 1));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Shows an incoming attack landing on this unit. The visual depends on enemyWeapon.id, and the
    /// dead flag adds the death sequence afterwards. shield changes only ids 1 and 10. The
    /// coroutine returns once the incoming effect reaches its end state; retreating soldiers and
    /// ships and the death explosions keep running on their own coroutines.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // One hit point is chosen per call and shared by the incoming effect, its HitEffect and
        // the death blast, so all of them appear at the same spot.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        // wareFaction is passed only to SwapColor on the close-combat soldiers of ids 11 to 17.
        // Values above 16 become 0: faction 20 is shown as 0 and faction 16 stays 16. The ships of
        // ids 19 and 20 receive the raw Faction through SetTroop.
        int wareFaction = enemy.Faction;
        if (wareFaction > 16) wareFaction = 0;
        // Ids with no case here, such as 2 to 5, 18 or anything above 20, play no incoming effect,
        // but the dead branch below still runs.
        switch (enemyWeapon.id)
        {
            // A shielded hit spawns a beamField at a random field point and leaves commonAnim
            // alone. An unshielded hit spawns beamHit at the hit point and flashes "hit". Either
            // path then returns to "normal".
            case 1:
                if (shield)
                {
                    Transform point = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField")) as GameObject;
                    field.transform.SetParent(point, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // The spear sound and the field sound are 0.1 s apart; the whole shielded path
                    // takes 0.3 s while the field itself stays for 0.6 s.
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject beam = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                    beam.transform.SetParent(hitPoint, false);
                    // An x scale of 1 against a y scale of 0.5 stretches the beam horizontally.
                    beam.transform.localScale = new Vector3(1, 0.5f, 1);
                    beam.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // Started without yield, so the impact burst runs alongside the beam.
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(beam, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Reached even when dead is true; the dead branch then overrides it with "dead".
                commonAnim.Play("normal");
                break;
            // A projectile starts 10 units to the left of the hit point and flies level to a
            // random x between −0.7 and −0.5. The negative x scale mirrors it to point right. It
            // is destroyed on arrival, and the case takes 0.5 + 0.3 = 0.8 s.
            case 6:
                GameObject cannon = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float cx = UnityEngine.Random.Range(-0.7f, -0.5f);
                float cy = UnityEngine.Random.Range(-0.1f, 0.1f);
                // The same random y is used for the start and the end point, so the flight is
                // horizontal.
                cannon.transform.localPosition = new Vector3(-10, cy, 0);
                cannon.transform.MoveToLocal(new Vector3(cx, cy, 0), .5f, EasingEquations.Linear);
                // The wait equals the tween duration, so Destroy removes the shell at its end
                // point and the impact burst starts there.
                yield return new WaitForSeconds(.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same flight as case 6, but the missile stops closer, at x between −0.2 and 0, and
            // its own "fly" animation is played during the flight.
            case 7:
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float mx = UnityEngine.Random.Range(-0.2f, 0f);
                float my = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, my, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(mx, my, 0), .5f, EasingEquations.Linear);
                yield return new WaitForSeconds(.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Identical in path and timing to case 6 except for the prefab asset.
            case 8:
                GameObject fort = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float fx = UnityEngine.Random.Range(-0.7f, -0.5f);
                float fy = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, fy, 0);
                fort.transform.MoveToLocal(new Vector3(fx, fy, 0), .5f, EasingEquations.Linear);
                yield return new WaitForSeconds(.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Identical in path and timing to case 6 except for the prefab asset.
            case 9:
                GameObject rail = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float rx = UnityEngine.Random.Range(-0.7f, -0.5f);
                float ry = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, ry, 0);
                rail.transform.MoveToLocal(new Vector3(rx, ry, 0), .5f, EasingEquations.Linear);
                yield return new WaitForSeconds(.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Mirrors case 1 with the wave assets: a waveField on a random field point when
            // shielded, otherwise waveHit at the hit point with a "hit" flash.
            case 10:
                if (shield)
                {
                    Transform point = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField")) as GameObject;
                    field.transform.SetParent(point, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject field = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(1, 0.5f, 1);
                    field.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(field, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // A close-combat soldier loaded by the enemy's Mold, so Mold 3 loads
            // ".../CloseSoldiers/unit3", and tinted with wareFaction. It runs in from x = −7,
            // attacks, and is turned back. This call yields 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s, and the
            // retreat continues afterwards.
            case 11:
                string resPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = Instantiate(Resources.Load(resPath)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // The soldier prefab's root must carry SwapColor.
                bladeSoldier.GetComponent<SwapColor>().Show(wareFaction);
                float bsX = UnityEngine.Random.Range(-0.3f, -0.2f);
                float bsY = 0;
                // z = −0.01 is kept on every position of the soldier, both here and in the tweens.
                bladeSoldier.transform.localPosition = new Vector3(-7, bsY, -0.01f);
                // The prefab's first child must hold an Animator with "assault" and "attack"
                // states.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bsX, bsY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.3f + 0.1f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead, the body stays in "hit" until the dead branch sets "dead", without a
                // flash back to "normal".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Flipping x back to positive turns the soldier around before it runs off.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, bsY, -0.01f), 0.8f, EasingEquations.Linear);
                // The destroy delay equals the 0.8 s retreat tween, so the soldier is removed when
                // it gets back to x = −7.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same sequence as case 11 with the "blade" sound. The hit lands after 0.3 s instead
            // of 0.4 s and the next wait is 0.4 s, so the total is still 1.6 s.
            case 12:
                string resPath2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = Instantiate(Resources.Load(resPath2)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(wareFaction);
                float asX = UnityEngine.Random.Range(-0.3f, -0.2f);
                float asY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, asY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(asX, asY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f + 0.1f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, asY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Same timing as case 11 with the "blade" sound; the stopping point ranges wider, from
            // −0.4 to −0.2.
            case 13:
                string resPath3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = Instantiate(Resources.Load(resPath3)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(wareFaction);
                float ssX = UnityEngine.Random.Range(-0.4f, -0.2f);
                float ssY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, ssY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(ssX, ssY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f + 0.1f);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7, ssY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Same timing as case 11 with the "blade" sound; it stops between −0.35 and −0.2.
            case 14:
                string resPath4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = Instantiate(Resources.Load(resPath4)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(wareFaction);
                float dsX = UnityEngine.Random.Range(-0.35f, -0.2f);
                float dsY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, dsY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(dsX, dsY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f + 0.1f);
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
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, dsY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Timed like case 12, but it stops farthest from the hit point of all the soldiers, at
            // x between −0.75 and −0.6.
            case 15:
                string resPath5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = Instantiate(Resources.Load(resPath5)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(wareFaction);
                float hsX = UnityEngine.Random.Range(-0.75f, -0.6f);
                float hsY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, hsY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(hsX, hsY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f + 0.1f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, hsY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Timed like case 12; it stops between −0.45 and −0.25.
            case 16:
                string resPath6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = Instantiate(Resources.Load(resPath6)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(wareFaction);
                float ssx = UnityEngine.Random.Range(-0.45f, -0.25f);
                float ssy = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, ssy, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(ssx, ssy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f + 0.1f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, ssy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // A larger soldier, at scale 0.75 and 0.1 lower. Both waits around the hit are 0.4 s,
            // so this call yields 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s.
            case 17:
                string resPath7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = Instantiate(Resources.Load(resPath7)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(wareFaction);
                float tix = UnityEngine.Random.Range(-0.6f, -0.5f);
                float tiy = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, tiy, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(tix, tiy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f + 0.1f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f + 0.1f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, tiy, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // A whole enemy fight unit, loaded by Mold from the Fight folder, rams this unit. It
            // flies in from x = −10 to a point between −1 and −0.8 at a height of 0.16, spawns the
            // ram effect, pulls back to x = −6 over 0.6 s and is destroyed as that retreat ends.
            // This call yields 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s.
            case 19:
                string resPath8 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;

                GameObject ramShip = Instantiate(Resources.Load(resPath8)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                // The loaded prefab's root must implement IFightUnit; SetTroop tints it with the
                // enemy's faction.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ramx = UnityEngine.Random.Range(-1f, -0.8f);
                float ramy = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, ramy, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Find returns null when the first child has no "lastFire" child, and this line
                // would then throw, so the ship prefab needs that child together with a "weapon1"
                // child that has its own first child.
                Animator[] litfires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < litfires.Length; i++)
                {
                    litfires[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ramx, ramy, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The effect is parented under the ship's weapon anchor and is not destroyed here;
                // it goes when the ship is destroyed, because Unity destroys children with their
                // parent.
                GameObject ramEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship impacts use the larger HitEffectBig burst in place of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(-6, ramy, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same as case 19 with the drill effect. The ship stops a little farther out, between
            // −1.2 and −1, and waits 0.2 s before the impact, so this call yields 1.4 s.
            case 20:
                string resPath9 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;

                GameObject drillShip = Instantiate(Resources.Load(resPath9)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float drillx = UnityEngine.Random.Range(-1.2f, -1f);
                float drilly = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, drilly, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] litfires2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < litfires2.Length; i++)
                {
                    litfires2[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drillx, drilly, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6, drilly, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Death sequence. It runs after whichever weapon case played, or straight away for an
        // unlisted id.
        if (dead)
        {
            // The large blast sits at the same hit point as the incoming effect and is a child of
            // this unit.
            GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // breakPart was disabled in Awake, so it has to be enabled before "hurt" can play.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect and DeadBlust run in parallel. The small bursts land at 0.25, 0.5, 0.75,
            // 1.0 and 1.25 s and the blasts at 0.4, 0.8 and 1.2 s, all before ActiveFalse hides
            // the unit at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling these animators freezes the flames; none of the coroutines enables them
            // again.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the whole unit 1.5 s after death, which comes after the last burst spawned by
    /// DeadEffect at 1.25 s.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolours the body with its raw Faction. Unlike wareFaction in
    /// EnemyHit, no values are remapped here, and body must already be assigned.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Returns the fixed count 1 whatever troop was set.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Spawns a small burst at a random offset of up to 0.1 in x and y around the given point and
    /// removes it after 0.7 s. It yields on SelfDestroy, but the callers here start it without
    /// waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float hitX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float hitY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(hitX, hitY, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

    /// <summary>
    /// Same placement and lifetime as HitEffect, with the blustS prefab, its "blust" state and the
    /// bigger sound.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hitEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");

        hitEffect.transform.SetParent(hitPoint, false);
        hitEffect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float hitX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float hitY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hitEffect.transform.localPosition = new Vector3(hitX, hitY, 0);
        hitEffect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hitEffect, 0.7f));
    }

    /// <summary>
    /// Five small bursts 0.25 s apart. Each one picks its own random hit point, so the same point
    /// can come up more than once.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            Transform point = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            StartCoroutine(HitEffect(point));
        }
    }

    /// <summary>
    /// Three large blasts 0.4 s apart, each at a random hit point with a ±0.1 offset, and each
    /// removed 0.7 s after it appears.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float bX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float bY = UnityEngine.Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(bX, bY, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
