/*
 * Plays the battle animation of one unit on screen. Awake puts its animators into their starting
 * states, and Move and Stand place the unit. Attack spawns launch effects at the unit's weapon
 * points. EnemyHit plays the incoming attack, chosen by the attacker's weapon id, and when the hit
 * is fatal it runs a death sequence that ends by deactivating the object. The public methods are
 * coroutines: their timing comes from WaitForSeconds steps placed between Resources prefab spawns,
 * MoveToLocal slides and Animator state changes. lastFire is replayed at the start of each public
 * coroutine, and commonAnim goes back to "normal" after a hit unless the unit dies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit. Random picks from hitPoints and fieldPoints need at least one entry:
/// Random.Range(0, 0) returns 0, and indexing an empty array throws.
/// </summary>
public class FightUnit32 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Muzzle anchors for weaponOrder 0. Attack spawns one beamLaunch under each anchor, so the
    /// array length sets how many beams fire.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Muzzle anchors for weaponOrder 1. Each anchor gets a gunFog puff and a shell, with 0.1 s
    /// between anchors.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Impact anchors. EnemyHit picks one at random for each hit, and DeadEffect and DeadBlust pick
    /// again for each burst.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors that replace the chosen hit point when EnemyHit is called with shield set.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage-state animators. They stay disabled from Awake until the death branch of EnemyHit
    /// enables them and plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Animators replayed with "lastFire" at the start of every public coroutine and disabled in
    /// the death branch.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator, switched between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Assigned only in SetTroop.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Sprite whose SwapColor component receives the troop's Faction in SetTroop.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// Local entry position: Move snaps the unit here, 5 units along x, before sliding it to
    /// standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f, 0f, 0);
    /// <summary>
    /// Local resting position. Move ends here, and Stand sets it directly.
    /// </summary>
    private Vector3 standPoint = new Vector3(0f, 0f, 0);

    /// <summary>
    /// Runs before any coroutine here. It leaves breakPart inactive and starts lastFire and the
    /// body in their default states, so the unit first appears undamaged.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            // With its Animator disabled, a breakPart plays nothing until the death branch sets
            // enabled back to true.
            breakPart[i].enabled = false;
        }
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].enabled = true;
        }
        // The body is enabled and set to "normal" so that later "hit" and "dead" switches start
        // from the idle state.
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }


    /// <summary>
    /// Entry animation. It places the unit at beginPoint, starts a one-second linear MoveToLocal to
    /// standPoint and then waits the same one second, so a caller yielding on it resumes once the
    /// slide's duration has passed.
    /// </summary>
    public IEnumerator Move() {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        // Snapping to beginPoint first means every call enters from x = 5, wherever the unit was
        // before.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Puts the unit at standPoint with no slide. yield return 0 ends the coroutine after one
    /// frame.
    /// </summary>
    public IEnumerator Stand() {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;
        yield return 0;
    }

    /// <summary>
    /// Plays this unit's outgoing fire. weaponOrder 0 fires beams from weapon1Points, and 1 fires
    /// shells from weapon2Points. Any other value only replays lastFire and ends at once. With 2
    /// weapon1Points the coroutine takes 2 × 0.01 + 1 = 1.02 s. With 3 weapon2Points it takes 3 ×
    /// 0.1 + 0.3 = 0.6 s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder) {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        if (weaponOrder == 0)
        {
            // The loop yields inside each pass, so beams launch one after another 0.01 s apart
            // rather than all in the same frame.
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // SetParent with worldPositionStays false places the beamLaunch at the muzzle's
                // local origin. It is then scaled to half size.
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
                spear.transform.SetParent(weapon1Points[i], false);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spear.GetComponent<Animator>().Play("launch");
                // The spear sound plays 0.01 s after the launch animation starts. The effect is
                // then handed to FightController.SelfDestroy with a one-second delay.
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
            }
            // The closing one-second wait equals the delay given to SelfDestroy for the last beam.
            yield return new WaitForSeconds(1f);
        }
        else if (weaponOrder == 1)
        {
            // Each muzzle gets both a fog puff and a shell before the 0.1 s stagger to the next
            // muzzle.
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                // GetComponentInChildren finds the fog's Animator on the prefab root or on any
                // child.
                GameObject gunfog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                gunfog.transform.SetParent(weapon2Points[i], false);
                gunfog.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                gunfog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(gunfog, 0.5f));

                // The shell starts 0.5 units left of the muzzle and moves to x = -10 in the
                // muzzle's local space over one second, then gets the same one-second SelfDestroy
                // delay.
                GameObject bullet = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                bullet.transform.SetParent(weapon2Points[i], false);
                bullet.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bullet.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
                bullet.transform.MoveToLocal(new Vector3(-10f, 0f, 0f), 1f, EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(bullet, 1f));
                // Shots from successive muzzles are 0.1 s apart, and the 0.3 s wait after the loop
                // follows the last one.
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Plays an attack by enemy landing on this unit. It picks a hit point (a fieldPoint when
    /// shield is set), then branches on enemyWeapon.id. Ids 1 and 10 play an impact at the point, 6
    /// to 9 fly a projectile in from x = -10, 11 to 17 bring an enemy soldier prefab in from x = -7
    /// and back, and 19 and 20 ram with an enemy ship prefab. After the branch, dead decides
    /// whether the death sequence runs.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge) {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // With int bounds, Random.Range excludes the upper bound, so with 3 hit points the index
        // is 0, 1 or 2.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        // side is passed to SwapColor.Show for the soldier prefabs. A Faction above 16 becomes 0,
        // so 20 becomes 0 while 16 stays 16.
        int side = enemy.Faction;
        if (side > 16)
        {
            side = 0;
        }
        // Only the hit point changes here. The etherField effect is added only in the projectile
        // cases 6 to 9, and the beam, wave and melee cases still play the body's "hit" state.
        if (shield)
        {
            hitPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
        }
        // Ids with no case, such as 2 to 5 or 18, play nothing and go straight to the death check.
        switch (enemyWeapon.id)
        {
            // Beam: the impact effect and a HitEffect blast start together. The body switches to
            // "hit" 0.1 s later and holds it for 0.3 s, so this case takes 0.4 s.
            case 1://beam
                GameObject spear = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/beamHit");
                spear = Instantiate(spear);
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(1f, 0.5f, 1f);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // SelfDestroy is started only after the 0.1 s wait, not at spawn.
                StartCoroutine(FightController.SelfDestroy(spear, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Projectile: an x scale of -0.5 mirrors the shell. It starts 10 units left of the hit
            // point and reaches x between -0.7 and -0.5 after 0.5 s. The 0.5 s wait matches the
            // flight time, and the shell is destroyed at that moment, as the blast starts.
            case 6://cannon
                GameObject cannon = (GameObject) Resources.Load("Prefabs/Battle/FightEffect/canoonShell");
                cannon = Instantiate(cannon);
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // The same randomY is used for the start and the end, so the shell flies level.
                // For randomY = 0.05 and randomX = -0.6 it goes from (-10, 0.05) to (-0.6, 0.05).
                float randomX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10f, randomY, 0f);
                cannon.transform.MoveToLocal(new Vector3(randomX, randomY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                UnityEngine.Object.Destroy(cannon);
                // When shielded, the field animation and its 0.5 s wait replace the body's "hit".
                // A shielded shell takes 0.5 + 0.5 = 1 s, an unshielded one 0.5 + 0.3 = 0.8 s.
                if (shield)
                {
                    GameObject relief = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/etherField");
                    relief = Instantiate(relief);
                    relief.transform.SetParent(hitPoint, false);
                    relief.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    relief.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(relief, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // The body returns to "normal" even when dead is true; the death branch below then
                // switches it to "dead".
                commonAnim.Play("normal");
                break;
            // Missile: same as the cannon, but its prefab plays its own "fly" state and it stops
            // nearer the point, at x between -0.2 and 0.
            case 7://missile
                GameObject missile = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/missleHit");
                missile = Instantiate(missile);
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missile.transform.SetParent(hitPoint, false);
                missile.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // randomX and randomY are declared in case 6 and only assigned here, because all
                // sections of a C# switch share one scope.
                randomX = UnityEngine.Random.Range(-0.2f, 0f);
                randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missile.transform.localPosition = new Vector3(-10f, randomY, 0f);
                missile.GetComponent<Animator>().Play("fly");
                missile.transform.MoveToLocal(new Vector3(randomX, randomY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                UnityEngine.Object.Destroy(missile);
                if (shield)
                {
                    GameObject relief = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/etherField");
                    relief = Instantiate(relief);
                    relief.transform.SetParent(hitPoint, false);
                    relief.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    relief.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(relief, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Fort shell: the same arc, timing and shield handling as the cannon, using the
            // fortShell prefab.
            case 8://fort
                GameObject fort = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/fortShell");
                fort = Instantiate(fort);
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                randomX = UnityEngine.Random.Range(-0.7f, -0.5f);
                randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, randomY, 0f);
                fort.transform.MoveToLocal(new Vector3(randomX, randomY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                UnityEngine.Object.Destroy(fort);
                if (shield)
                {
                    GameObject relief = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/etherField");
                    relief = Instantiate(relief);
                    relief.transform.SetParent(hitPoint, false);
                    relief.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    relief.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(relief, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Railgun shell: the same arc, timing and shield handling as the cannon, using the
            // railgunShell prefab.
            case 9://railgun
                GameObject rail = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/railgunShell");
                rail = Instantiate(rail);
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                randomX = UnityEngine.Random.Range(-0.7f, -0.5f);
                randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, randomY, 0f);
                rail.transform.MoveToLocal(new Vector3(randomX, randomY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                UnityEngine.Object.Destroy(rail);
                if (shield)
                {
                    GameObject relief = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/etherField");
                    relief = Instantiate(relief);
                    relief.transform.SetParent(hitPoint, false);
                    relief.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    relief.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(relief, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Wave: handled like the beam, with the waveHit prefab and the wave sound. It takes
            // 0.4 s.
            case 10://wave
                GameObject wave = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/waveHit");
                wave = Instantiate(wave);
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1f, 0.5f, 1f);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Melee: the soldier prefab is chosen by the enemy's unit Mold. Mold 5, for example,
            // loads "Prefabs/Battle/FightEffect/CloseSoldiers/unit5". If no asset is at that path,
            // Resources.Load returns null and Instantiate throws.
            case 11://blade
                string url = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject blade = (GameObject)Resources.Load(url);
                blade = Instantiate(blade);
                blade.transform.SetParent(hitPoint, false);
                // An x scale of -0.5 mirrors the soldier for the approach. Before the walk back it
                // is set to +0.5, mirroring it the other way.
                blade.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // The soldier is colored with side, the clamped Faction of the attacking troop,
                // not with this unit's own troop.
                blade.GetComponent<SwapColor>().Show(side);
                randomX = UnityEngine.Random.Range(-0.3f, -0.2f);
                randomY = 0;
                // The soldier starts 7 units left at z = -0.01. The Animator on its first child
                // plays "assault" while walking and "attack" once it arrives, so the prefab needs
                // that child.
                blade.transform.localPosition = new Vector3( -7f, randomY, -0.01f);
                blade.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                blade.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                blade.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // Timeline: 0.8 s approach, 0.4 s swing, 0.3 s hit and a 0.1 s pause. The
                // coroutine returns after 1.6 s while the 0.8 s walk back is still playing.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a fatal hit the body stays in "hit" here, so the death branch's "dead"
                // follows without a return to "normal".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                blade.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                blade.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                blade.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                // The walk back and the SelfDestroy delay both use 0.8 s, the same span as the
                // move back to x = -7.
                StartCoroutine(FightController.SelfDestroy(blade, 0.8f));
                break;
            // Axe: same sequence as the blade but with a 0.3 s swing and a 0.4 s hit hold, also
            // 1.6 s in total.
            case 12://axe
                url = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axe = (GameObject)Resources.Load(url);
                axe = Instantiate(axe);
                axe.transform.SetParent(hitPoint, false);
                axe.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axe.GetComponent<SwapColor>().Show(side);
                randomX = UnityEngine.Random.Range(-0.3f, -0.2f);
                randomY = 0;
                axe.transform.localPosition = new Vector3(-7f, randomY, -0.01f);
                axe.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axe.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axe.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                axe.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                axe.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axe.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axe, 0.8f));
                break;
            // cavalar: blade timing, stopping at x between -0.4 and -0.2.
            case 13://cavalar
                url = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject cavalar = (GameObject)Resources.Load(url);
                cavalar = Instantiate(cavalar);
                cavalar.transform.SetParent(hitPoint, false);
                cavalar.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                cavalar.GetComponent<SwapColor>().Show(side);
                randomX = UnityEngine.Random.Range(-0.4f, -0.2f);
                randomY = 0;
                cavalar.transform.localPosition = new Vector3(-7f, randomY, -0.01f);
                cavalar.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                cavalar.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                cavalar.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                cavalar.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                cavalar.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                cavalar.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(cavalar, 0.8f));
                break;
            // dagger: blade timing, stopping at x between -0.35 and -0.2.
            case 14://dagger
                url = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject dagger = (GameObject)Resources.Load(url);
                dagger = Instantiate(dagger);
                dagger.transform.SetParent(hitPoint, false);
                dagger.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                dagger.GetComponent<SwapColor>().Show(side);
                randomX = UnityEngine.Random.Range(-0.35f, -0.2f);
                randomY = 0;
                dagger.transform.localPosition = new Vector3(-7f, randomY, -0.01f);
                dagger.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                dagger.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                dagger.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                dagger.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                dagger.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                dagger.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(dagger, 0.8f));
                break;
            // halberd: axe timing (0.3 s swing, 0.4 s hold), stopping farther from the point, at x
            // between -0.75 and -0.6.
            case 15://halberd
                url = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberd = (GameObject)Resources.Load(url);
                halberd = Instantiate(halberd);
                halberd.transform.SetParent(hitPoint, false);
                halberd.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                halberd.GetComponent<SwapColor>().Show(side);
                randomX = UnityEngine.Random.Range(-0.75f, -0.6f);
                randomY = 0;
                halberd.transform.localPosition = new Vector3(-7f, randomY, -0.01f);
                halberd.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberd.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberd.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                halberd.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                halberd.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberd.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberd, 0.8f));
                break;
            // sword: axe timing, stopping at x between -0.45 and -0.25.
            case 16://sword
                url = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject sword = (GameObject)Resources.Load(url);
                sword = Instantiate(sword);
                sword.transform.SetParent(hitPoint, false);
                sword.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                sword.GetComponent<SwapColor>().Show(side);
                randomX = UnityEngine.Random.Range(-0.45f, -0.25f);
                randomY = 0;
                sword.transform.localPosition = new Vector3(-7f, randomY, -0.01f);
                sword.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                sword.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                sword.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                sword.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                sword.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                sword.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(sword, 0.8f));
                break;
            // titan: scaled to 0.75 instead of 0.5 and placed lower at y = -0.1. It uses a 0.4 s
            // swing and a 0.4 s hold, so 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s in total.
            case 17://titan
                url = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titan = (GameObject)Resources.Load(url);
                titan = Instantiate(titan);
                titan.transform.SetParent(hitPoint, false);
                titan.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                titan.GetComponent<SwapColor>().Show(side);
                randomX = UnityEngine.Random.Range(-0.6f, -0.5f);
                randomY = -0.1f;
                titan.transform.localPosition = new Vector3(-7f, randomY, -0.01f);
                titan.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titan.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titan.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                titan.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                titan.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titan.transform.MoveToLocal(new Vector3(-7f, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titan, 0.8f));
                break;
            // Ram: the enemy's own fight-unit prefab is loaded by Mold, e.g. Mold 12 gives
            // "Prefabs/Battle/Fight/fightUnit12". It is mirrored with an x scale of -1 and given
            // the enemy troop through IFightUnit.SetTroop.
            case 19://ram
                url = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Resources.Load(url);
                ramShip = Instantiate(ramShip);
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                randomX = UnityEngine.Random.Range(-1f, -0.8f);
                randomY = 0.16f;
                
                // The ship starts 10 units left at y = 0.16 and rams to x between -1 and -0.8. Its
                // first child must contain a "lastFire" child and a "weapon1" child with at least
                // one child of its own; Find returns null otherwise.
                ramShip.transform.localPosition = new Vector3(-10f, randomY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every Animator under "lastFire" is switched to "lastFireBig" for the charge.
                Animator[] frames = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator an in frames)
                {
                    an.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEffect = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect");
                ramEffect = Instantiate(ramEffect);
                // Parenting ramEffect under the ship's weapon makes it move with the ship when it
                // pulls back.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // The ship cases use HitEffectBig instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                // Timeline: 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s, then a 0.6 s pull-back to x = -6, with
                // SelfDestroy given the same 0.6 s.
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(-6f, randomY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // drill: same as the ram, but with drillEffect, a stop at x between -1.2 and -1, and a
            // 0.2 s delay before the blast, so 1.4 s before the pull-back.
            case 20://drill
                url = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Resources.Load(url);
                drillShip = Instantiate(drillShip);
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                randomX = UnityEngine.Random.Range(-1.2f, -1f);
                randomY = 0.16f;

                drillShip.transform.localPosition = new Vector3(-10f, randomY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] frames2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator an in frames2)
                {
                    an.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(randomX, randomY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect");
                drillEffect = Instantiate(drillEffect);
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
                drillShip.transform.MoveToLocal(new Vector3(-6f, randomY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;

        }
        //死亡
        if (dead)
        {
            //流血效果
            GameObject blust = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/blustL");
            // Death: the large blustL blast, the body's "dead" state and the enabled breakPart
            // animators start in the same frame. lastFire is then disabled, and ActiveFalse hides
            // the object 1.5 s later.
            blust = Instantiate(blust);
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            //主体死亡效果
            commonAnim.Play("dead");
            //切换为破败效果
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect and DeadBlust run side by side. Their last bursts come at 1.25 s and 1.2
            // s, before ActiveFalse's 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            for (int i = 0; i < lastFire.Length; i++)
            {
                // Disabling the lastFire Animators stops them, so they stop playing from the death
                // frame on.
                lastFire[i].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// Deactivating the GameObject stops every coroutine still running on this component, so
    /// anything still waiting after 1.5 s does not resume.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolors the body with its Faction. Unlike EnemyHit's side, the Faction
    /// here is passed without the above-16 clamp.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Returns a fixed 1.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small blast placed within ±0.1 of the hit point on each axis. Yielding on the SelfDestroy
    /// coroutine keeps this coroutine running until that one finishes.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/hitEffect");
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust = Instantiate(blust);
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(randomX, randomY, 0f);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect but with the blustS prefab, its "blust" state and the big blast sound.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/blustS");
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust = Instantiate(blust);
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(randomX, randomY, 0f);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Five small blasts on random hit points, 0.25 s apart: the first at 0.25 s, the last at 1.25
    /// s.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }
    /// <summary>
    /// Three big blasts on random hit points at 0.4, 0.8 and 1.2 s. Each is spawned inline like
    /// HitEffectBig, and its SelfDestroy is started without waiting on it.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)Resources.Load("Prefabs/Battle/FightEffect/blustS");
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust = Instantiate(blust);
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float randomX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float randomY = UnityEngine.Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(randomX, randomY, 0f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
