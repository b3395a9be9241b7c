/*
 * Plays the battle visuals for one combat unit as coroutines: entering the field, standing, firing
 * its weapons and reacting to an incoming attack. Each public coroutine first replays the lastFire
 * animators, then moves the transform or spawns effect prefabs under the weaponPoints, hitPoints
 * and fieldPoints anchors set in the inspector. Each step is timed with WaitForSeconds, so a
 * caller that yields on a coroutine resumes when its main action has played. EnemyHit picks a
 * projectile, close-combat soldier or ship prefab from the attacking weapon's id; if the unit
 * died, it then runs an explosion sequence and deactivates the object 1.5 seconds later. SetTroop
 * tints the body by faction, and SoldierNum reports a fixed count of one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FightUnit82 : MonoBehaviour, IFightUnit {
    /// <summary>
    /// Firing anchors. Attack spawns one smoke puff and one shell per entry, 0.1 s apart, so the
    /// array's length sets both the volley size and how long Attack runs.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Impact anchors, picked at random by EnemyHit, DeadEffect and DeadBlust with the int overload
    /// of Random.Range, whose upper bound is exclusive. With three points, indices 0 to 2 are
    /// drawn. The array needs at least one element: an empty one yields index 0 and the lookup
    /// throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Alternative impact anchors that EnemyHit uses instead of hitPoints when shield is true, so
    /// this array must also be non-empty whenever a shielded hit can arrive.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators. They stay disabled from Awake until death, when EnemyHit enables each one
    /// and plays "hurt", so breakage only shows on a destroyed unit.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine-fire animators: enabled in Awake, replayed with "lastFire" at the start of every
    /// public coroutine, and disabled again in the death block.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main body animator. The code here switches it between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Troop handed over by SetTroop; the shown code reads it only there, to get the faction for
    /// the body tint.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Sprite whose SwapColor component receives the troop's faction in SetTroop, so the referenced
    /// object must carry that component.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// Sets the starting look before any coroutine runs: damage animators off, fire animators on,
    /// and the body animator on in "normal".
    /// </summary>
    void Awake() {
        for (int i = 0; i < breakPart.Length; ++i) {
            breakPart[i].enabled = false;
        }

        for ( int i=0; i<lastFire.Length; ++i ) {
            lastFire[i].enabled = true;
        }

        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Entry position, five units along local x from the resting spot; Move snaps the unit here
    /// before sending it to standPoint.
    /// </summary>
    Vector3 beginPoint = new Vector3(5f, 0f, 0f);
    /// <summary>
    /// Resting local position, shared by Move as its destination and by Stand as its snap target.
    /// </summary>
    Vector3 standPoint = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Snaps to beginPoint and has MoveToLocal take the unit to standPoint in 1 second with linear
    /// easing. The 1 second wait matches that duration, so a caller yielding on Move resumes as the
    /// unit arrives.
    /// </summary>
    public IEnumerator Move() {
        for ( int i=0; i<lastFire.Length; ++i ) {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f,EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Places the unit straight at standPoint with no travel. Yielding 0 waits a single frame, so
    /// callers can treat Stand like the other coroutines.
    /// </summary>
    public IEnumerator Stand() {
        for (int i = 0; i < lastFire.Length; ++i) {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Fires from every weapon point in turn. With three weapon points, shots leave at 0, 0.1 and
    /// 0.2 s and the coroutine ends at 3 × 0.1 + 0.3 = 0.6 s, while the shells are still in flight.
    /// </summary>
    public IEnumerator Attack( int weaponOrder ) {
        for (int i = 0; i < lastFire.Length; ++i) {
            lastFire[i].Play("lastFire");
        }
        for ( int i=0; i<weaponPoints.Length; ++i ) {
            // Muzzle smoke is parented with worldPositionStays false, so it takes the weapon
            // point's local frame and sits on the barrel. It is passed to
            // FightController.SelfDestroy with a 0.5 s delay.
            GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
            fog.transform.SetParent(weaponPoints[i],false);
            fog.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            fog.GetComponentInChildren<Animator>().Play("fog");
            StartCoroutine(FightController.SelfDestroy(fog, 0.5f));

            // The shell starts half a unit out on negative x, and MoveToLocal carries it to x =
            // -10 in 1 s. SelfDestroy gets the same 1 s, so the shell's lifetime ends with its
            // flight.
            GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            cannon.transform.SetParent(weaponPoints[i], false);
            cannon.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            cannon.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
            cannon.transform.MoveToLocal( new Vector3(-10f, 0f, 0f), 1f, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            StartCoroutine(FightController.SelfDestroy(cannon, 1f));
            // Stagger between barrels; the fire sound is played once per shell.
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Shows one incoming attack on this unit. The visual depends only on enemyWeapon.id; an id
    /// with no case, such as 2 to 5 or 18, shows nothing and goes straight to the death check at
    /// the end. Branch lengths differ: 0.4 s for cases 1 and 10, 0.8 or 1.0 s for 6 to 9, 1.6 to
    /// 1.7 s for the soldiers, and 1.3 or 1.4 s for the ships. Retreats and the death sequence keep
    /// running after the coroutine returns.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge) {
        for (int i = 0; i < lastFire.Length; ++i) {
            lastFire[i].Play("lastFire");
        }
        // The int overload of Random.Range excludes its upper bound, so any valid index can come
        // out. The choice is replaced below when shield is true.
        Transform hitPoint = hitPoints[ Random.Range(0,hitPoints.Length) ];
        // The faction is only passed to SwapColor for the close-combat soldiers. Values above 16
        // are drawn as 0, so faction 20 shows as 0 while faction 5 stays 5.
        int faction = enemy.Faction;
        if ( faction > 16 ) {
            faction = 0;
        }
        // The swap to a field point holds for every weapon branch, so beams, waves and soldiers
        // also strike a field point. Only cases 6 to 9 add the etherField visual.
        if (shield) {
            hitPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
        }
        switch (enemyWeapon.id) {
            //spear
            case 1:
                // The hit effect plays at the point at once, the body flinches 0.1 s later and
                // returns to "normal" after 0.3 s, 0.4 s in all. This branch resets to "normal"
                // even when dead is true; the death block below then sets "dead".
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1f, 0.5f, 1f);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine( HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //adv
            case 6:
                // Projectile pattern shared by cases 6 to 9: the prefab starts at x = -10 on the
                // hit point's frame and flies for 0.5 s to a random x and height. The wait matches
                // the flight, so the impact effect and Destroy happen on arrival. The negative x
                // scale mirrors the prefab.
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // x and y are declared in this case and reused by every later case, because all
                // switch sections share one scope. Here x falls within [-0.7, -0.5] and y within
                // ±0.1, both ends included for the float overload.
                float x = Random.Range(-0.7f, -0.5f);
                float y = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10f, y, 0f);
                cannon.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                // With a shield, a 0.5 s etherField replaces the flinch; without one, the body
                // plays "hit" for 0.3 s. The branch lasts 1.0 s or 0.8 s in total.
                if (shield) {
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine( FightController.SelfDestroy(field, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            //fort
            case 7:
                // Same flight and shield handling as case 6, but this prefab plays its own "fly"
                // animation and stops closer, with x in [-0.2, 0].
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = Random.Range(-0.2f, 0f);
                y = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, y, 0f);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                if (shield) {
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            //shoot
            case 8:
                // Same path, timing and shield handling as case 6, using the fortShell prefab.
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = Random.Range(-0.7f, -0.5f);
                y = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, y, 0f);
                fort.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                if (shield) {
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            //rail
            case 9:
                // Same path, timing and shield handling as case 6, using the railgunShell prefab.
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                x = Random.Range(-0.7f, -0.5f);
                y = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, y, 0f);
                rail.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                if (shield) {
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                } else {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            //wave
            case 10:
                // Same 0.4 s pattern as case 1, with the waveHit prefab and its own sound.
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1f, 0.5f, 1f);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            //blade or common
            case 11:
                // The prefab path is built from the attacker's Mold, so Mold 3 loads
                // ".../CloseSoldiers/unit3". A prefab must exist for every Mold that can attack
                // with ids 11 to 17, or Instantiate receives null from Resources.Load.
                string name = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(name));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // The soldier prefab needs SwapColor on its root and an Animator on its first
                // child, because both are fetched without checks.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);

                // The soldier runs in from x = -7 and stops 0.2 to 0.3 units from the hit point.
                // The -0.01 z offset is kept on both legs of the run.
                x = Random.Range(-0.3f, -0.2f);
                y = 0f;
                bladeSoldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                // Timeline: 0.8 s run-in, attack animation, impact and flinch 0.4 s later, then
                // 0.3 s of "hit". With 0.1 s more before the retreat, the branch lasts 1.6 s.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead, the body stays in "hit" so the death block can switch it straight to
                // "dead".
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Making the x scale positive turns the soldier around for the retreat to x = -7
                // over 0.8 s. SelfDestroy gets the same 0.8 s. The coroutine does not wait for
                // this, so the retreat overlaps whatever runs next.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            //axe or big common
            case 12:
                // Same as case 11 except the impact comes 0.3 s after the attack and the flinch
                // lasts 0.4 s, which still totals 1.6 s.
                name = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(name));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(faction);

                x = Random.Range(-0.3f, -0.2f);
                y = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            //spear or hammer
            case 13:
                // Same timing as case 11; the stop point is drawn from [-0.4, -0.2].
                name = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(name));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(faction);

                x = Random.Range(-0.4f, -0.2f);
                y = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            //dagger or guardian
            case 14:
                // Same timing as case 11; the stop point is drawn from [-0.35, -0.2].
                name = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(name));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);

                x = Random.Range(-0.35f, -0.2f);
                y = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            //halberd or honorGuard
            case 15:
                // Uses case 12's 0.3 s and 0.4 s timing and stops farther out, in [-0.75, -0.6].
                name = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(name));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);

                x = Random.Range(-0.75f, -0.6f);
                y = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            //sword or others
            case 16:
                // Uses case 12's 0.3 s and 0.4 s timing and stops within [-0.45, -0.25].
                name = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(name));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(faction);

                x = Random.Range(-0.45f, -0.25f);
                y = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            //titan or musket
            case 17:
                // Larger soldier, scale 0.75 instead of 0.5, placed 0.1 lower. It stops in [-0.6,
                // -0.5], and with 0.4 s both before impact and in the flinch it runs 1.7 s.
                name = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(name));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(faction);

                x = Random.Range(-0.6f, -0.5f);
                y = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            //ram
            case 19:
                // Loads the attacker's full fight-unit prefab, chosen by Mold, and calls
                // SetTroop(enemy) on it so the attacker's own tint logic runs. The prefab's root
                // must carry an IFightUnit component.
                name = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(name));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);

                // The ship flies in from x = -10 at a fixed height of 0.16 and stops 0.8 to 1.0
                // units from the hit point.
                x = Random.Range(-1.0f, -0.8f);
                y = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10f, y, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The prefab's first child must contain a "lastFire" child and a "weapon1" child
                // that has at least one child of its own. Transform.Find returns null otherwise,
                // and the chained calls throw.
                Animator[] lastFireAnims = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in lastFireAnims) {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented inside the ship's weapon, so it moves with the ship
                // and has no SelfDestroy of its own.
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off only to x = -6 over 0.6 s, without turning, and SelfDestroy
                // gets the same 0.6 s. Total branch time is 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s.
                ramShip.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            //drill
            case 20:
                // Same as case 19, except the ship stops farther out, in [-1.2, -1.0], and waits
                // 0.2 s before the impact, so the branch lasts 1.4 s.
                name = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(name));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);

                x = Random.Range(-1.2f, -1.0f);
                y = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10f, y, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                lastFireAnims = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in lastFireAnims) {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead) {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Runs after any branch, including an unmatched id, at the same hitPoint, which may be a
        // field point. Small bursts then land at 0.25 to 1.25 s and large ones at 0.4, 0.8 and 1.2
        // s, and the object is deactivated at 1.5 s. Deactivating a GameObject stops its
        // coroutines, so that delay must stay above 1.25 s or the last bursts never appear.
        if (dead) {
            GameObject blustL = (GameObject)Instantiate( Resources.Load("Prefabs/Battle/FightEffect/blustL") );
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blustL.transform.SetParent(hitPoint,false);
            blustL.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blustL.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // The damage animators are enabled only here, so the "hurt" animations start at death.
            for (int i=0; i<breakPart.Length; ++i ) {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling the fire animators freezes the engine fire of the destroyed unit.
            for (int i = 0; i < lastFire.Length; ++i) {
                lastFire[i].enabled = false;
            }
            StartCoroutine( ActiveFalse() );
        }
    }

    /// <summary>
    /// Hides the object after the death bursts rather than destroying it; it stays in the scene,
    /// inactive.
    /// </summary>
    IEnumerator ActiveFalse() {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs a non-null troop, because its Faction is read at once to tint the body through
    /// SwapColor.
    /// </summary>
    public void SetTroop(Troop t) {
        troop = t;
        body.GetComponent<SwapColor>().Show( troop.Faction );
    }
    /// <summary>
    /// Fixed count of one for this unit type.
    /// </summary>
    public int SoldierNum() {
        return 1;
    }

    /// <summary>
    /// Small impact burst. The random jitter of ±0.1 on each axis keeps repeated hits on one anchor
    /// from stacking exactly. Yielding on SelfDestroy makes this coroutine last as long as that
    /// one.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint) {
        GameObject blustS = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blustS.transform.SetParent(hitPoint, false);
        blustS.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        blustS.transform.localPosition = new Vector3(x, y, 0f);
        blustS.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blustS, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect but with the blustS prefab, the "blust" animation and the louder sound.
    /// Only the ship branches, 19 and 20, use it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint) {
        GameObject blustS = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blustS.transform.SetParent(hitPoint, false);
        blustS.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        blustS.transform.localPosition = new Vector3(x, y, 0f);
        blustS.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blustS, 0.7f));
    }

    /// <summary>
    /// Five small bursts at random hit points, 0.25 s apart, so the last one lands at 1.25 s,
    /// inside ActiveFalse's 1.5 s window.
    /// </summary>
    IEnumerator DeadEffect() {
        for ( int i=0; i<5; ++i ) {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine( HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]) );
        }
    }
    /// <summary>
    /// Three large bursts, 0.4 s apart, at 0.4, 0.8 and 1.2 s. The body matches HitEffectBig but
    /// starts SelfDestroy without waiting on it, so the loop's timing depends only on its own
    /// waits.
    /// </summary>
    IEnumerator DeadBlust() {
        for ( int i=0; i<3; ++i ) {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blustS = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blustS.transform.SetParent(hitPoint, false);
            blustS.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float x = Random.Range(-0.1f, 0.1f);
            float y = Random.Range(-0.1f, 0.1f);
            blustS.transform.localPosition = new Vector3(x, y, 0f);
            blustS.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blustS, 0.7f));        
        }
    }

}
