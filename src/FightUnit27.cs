/*
 * Plays the on-screen behaviour of one battle unit as coroutines: sliding in, standing, firing its
 * cannons, taking each kind of enemy attack, and dying. Each public coroutine first restarts the
 * exhaust animators in lastFire. It then moves transforms, spawns effect prefabs from Resources
 * under the weapon, hit or field points, plays sounds, and yields for set times so a caller that
 * waits on it stays in step with the visuals. Awake sets the starting animator state, and SetTroop
 * stores the troop and tints the body. When EnemyHit is told the unit died, it starts a chain of
 * explosions and deactivates the GameObject 1.5 seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightUnit27 : MonoBehaviour,IFightUnit
{
    /// <summary>
    /// Muzzle points used by Attack for weapon order 1. Each point fires one shell with a smoke
    /// puff, 0.1 seconds after the previous point.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Candidate impact spots. EnemyHit picks one at random per call, and the death coroutines pick
    /// again for each explosion. The array must not be empty: Random.Range(0, 0) returns 0, and
    /// indexing an empty array throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Spots where a shield effect appears when a beam (id 1) or wave (id 10) attack is blocked.
    /// Like hitPoints, this must be non-empty for those cases.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators. They stay disabled from Awake until death, then are enabled and set to
    /// "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Exhaust animators. Every public coroutine restarts "lastFire" on them, and death disables
    /// them.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Hull animator. The code drives it through the states "normal", "hit" and "dead".
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set only by SetTroop. In this class it is read only to pick the body tint.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Must carry a SwapColor component, because SetTroop calls it without a null check.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// Local start of the entrance slide in Move. The unit begins 5 units along +x and travels to
    /// standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5f,0f,0f);
    private Vector3 standPoint = new Vector3(0f,0f,0f);

    /// <summary>
    /// Puts the animators in their living state before any coroutine runs. Break parts are frozen,
    /// exhaust is running, and the hull is on "normal". Death later reverses the first two.
    /// </summary>
    void Awake() {
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        for (int i = 0; i < lastFire.Length;i++)
        {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }
    /// <summary>
    /// Snaps the unit to beginPoint, then tweens it linearly to standPoint. The 1-second wait
    /// matches the tween length, so a caller yielding on Move resumes when the unit arrives.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint,1f,EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Places the unit directly at standPoint with no tween. Yielding 0 makes the coroutine last
    /// one frame.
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
    /// Only weaponOrder 1 has visuals. Any other value just restarts the exhaust and the coroutine
    /// ends at once. With three muzzle points, order 1 lasts 3 × 0.1 + 0.3 = 0.6 seconds.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        if (weaponOrder == 1) {
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                // SetParent with worldPositionStays false keeps the prefab's local values, so
                // scale and position below are relative to the muzzle point. The smoke is removed
                // 0.5 seconds later.
                GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                fog.transform.SetParent(weapon2Points[i], false);
                fog.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                fog.GetComponentInChildren<Animator>().Play("fog");
                StartCoroutine(FightController.SelfDestroy(fog, 0.5f));
                // The shell starts 0.5 units left of the muzzle and slides to local x −10 in 1
                // second. SelfDestroy with the same 1 second removes it about when the slide ends.
                GameObject canoonShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                canoonShell.transform.SetParent(weapon2Points[i], false);
                canoonShell.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                canoonShell.transform.localPosition = new Vector3(-0.5f, 0, 0);
                canoonShell.transform.MoveToLocal(new Vector3(-10f, 0, 0),1f,EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy(canoonShell, 1f));
                // Staggers the muzzles so the shots do not fire on the same frame.
                yield return new WaitForSeconds(0.1f);
            }
            // Extra pause after the last shot before control returns to the caller.
            yield return new WaitForSeconds(0.3f);
        }

    }
    /// <summary>
    /// Plays the incoming attack chosen by enemyWeapon.id, then the death sequence if dead is true.
    /// shield changes only ids 1 and 10. dead also keeps the hull on "hit" in the melee and ship
    /// cases. An id with no case skips straight to the death check.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead,bool shield,bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Chosen once so the projectile, impact and final explosion all land on the same spot.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        // Faction is used as the SwapColor index for spawned soldiers. Any value above 16 falls
        // back to 0, so faction 17 gives 0 while 16 is kept.
        int color = enemy.Faction;
        if (color > 16)
            color = 0;
        int id = enemyWeapon.id;
        switch (id)
        {
            // Beam. If blocked, a shield field flashes on a random field point with two sounds 0.1
            // seconds apart, and the hull is not hit; this branch waits 0.3 seconds. If not
            // blocked, a stretched beam hit appears on hitPoint and the hull plays "hit"; this
            // branch waits 0.4 seconds.
            case 1:
                if (shield)
                {
                    Transform targetPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    field.transform.SetParent(targetPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");                    
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    // SelfDestroy starts 0.1 seconds after spawn, so the field lasts about 0.7
                    // seconds, longer than the 0.3 seconds this branch waits.
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));                    
                    yield return new WaitForSeconds(0.2f);                    
                }
                else
                {
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("hit");                    
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // Started after the 0.1-second wait, so the beam hit stays on screen about 1.1
                    // seconds.
                    StartCoroutine(FightController.SelfDestroy(field, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);                
                }                    
                // Runs after both branches, even when dead. On death the block at the end then
                // replaces this with "dead" in the same frame.
                commonAnim.Play("normal");
                break;
            // Shell attack. The projectile starts at local x −10 and flies for 0.5 seconds to a
            // random stop just left of the hit point. It is destroyed on arrival, when the impact
            // is shown. Negative x scale mirrors the prefab so it faces this unit. Cases 7, 8 and
            // 9 repeat this pattern with other prefabs.
            case 6:
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // startX and startY are declared in this section but are in scope for every case,
                // because all switch sections share one block. Later cases therefore only assign
                // them. The float Random.Range used here includes both ends.
                float startX = UnityEngine.Random.Range(-0.7f, -0.5f);
                float startY = UnityEngine.Random.Range(-0.1f, 0.1f);
                // Start and end share the same random startY, so the projectile flies level. For
                // example, startY = 0.05 means it travels from (−10, 0.05) to about (−0.6, 0.05).
                cannon.transform.localPosition = new Vector3(-10f, startY, 0f);
                cannon.transform.MoveToLocal(new Vector3(startX, startY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Missile. It follows the same flight as the shell, but stops closer to the hit point
            // (x between −0.2 and 0) and plays its own "fly" animation while moving.
            case 7:
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                startX = UnityEngine.Random.Range(-0.2f, 0f);
                startY = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10f, startY, 0f);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(startX, startY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Fort shell. The flight and timing match case 6, using the fortShell prefab.
            case 8:
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                startX = UnityEngine.Random.Range(-0.7f, -0.5f);
                startY = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10f, startY, 0f);
                fort.transform.MoveToLocal(new Vector3(startX, startY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Railgun shell. The flight and timing match case 6, using the railgunShell prefab.
            case 9:
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                startX = UnityEngine.Random.Range(-0.7f, -0.5f);
                startY = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10f, startY, 0f);
                rail.transform.MoveToLocal(new Vector3(startX, startY, 0f), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Wave attack. It has the same shield and hit structure and timing as the beam in case
            // 1, with wave prefabs and the wave sound.
            case 10:
                if (shield)
                {
                    Transform targetPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    field.transform.SetParent(targetPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));                    
                    yield return new WaitForSeconds(0.2f);                    
                }
                else
                {
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(field, 1f));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);                
                }                           
                commonAnim.Play("normal");
                break;
            // Melee assault. The prefab chosen by the enemy unit's Mold is tinted with the clamped
            // faction colour. It runs from local x −7 to a stop near the hit point in 0.8 seconds,
            // strikes, and after the impact turns around by flipping its x scale and runs back to
            // −7. The return run is not awaited. The coroutine yields 0.8 + 0.4 + 0.3 + 0.1 = 1.6
            // seconds while the soldier is still leaving. Cases 12 to 17 differ only in stop
            // range, sound and the split of the strike timing.
            case 11:
                string bladeSoldierName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bladeSoldierName));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                bladeSoldier.GetComponent<SwapColor>().Show(color);
                startX = UnityEngine.Random.Range(-0.3f, -0.2f);
                startY = 0;
                bladeSoldier.transform.localPosition = new Vector3(-7f, startY, -0.01f);
                // The Animator sits on the prefab's first child, so every soldier prefab loaded
                // here needs that layout.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(startX, startY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");                
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);                
                // When the unit is dying, the hull is left on "hit" until the death block plays
                // "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // A positive x scale undoes the mirroring, so the soldier faces away for the
                // retreat.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f, startY, -0.01f), 0.8f, EasingEquations.Linear);
                // Lasts as long as the 0.8-second retreat tween, so the soldier disappears as it
                // reaches x −7.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Axe assault. Same as case 11, except the strike lands after 0.3 seconds and the hull
            // holds "hit" for 0.4 seconds, still 1.6 seconds in total.
            case 12:
                string axeSoldierName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axeSoldierName));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(color);
                startX = UnityEngine.Random.Range(-0.3f, -0.2f);
                startY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7f, startY, -0.01f);  
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(startX, startY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");                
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
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f, startY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Spear assault. Same as case 11, with a stop range of −0.4 to −0.2 and the lighter
            // blade sound.
            case 13:
                string spearSoldierName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spearSoldierName));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(color);
                startX = UnityEngine.Random.Range(-0.4f, -0.2f);
                startY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7f, startY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(startX, startY, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f, startY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Dagger assault. Same as case 13, with a stop range of −0.35 to −0.2.
            case 14: 
                string daggerSoldierName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(daggerSoldierName));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(color);
                startX = UnityEngine.Random.Range(-0.35f, -0.2f);
                startY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7f, startY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(startX, startY, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f, startY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Halberd assault. It stops further out, between −0.75 and −0.6, and uses the 0.3/0.4
            // timing of case 12.
            case 15:
                string halberdSoldierName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberdSoldierName));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(color);
                startX = UnityEngine.Random.Range(-0.75f, -0.6f);
                startY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7f, startY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(startX, startY, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f, startY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Sword assault. Stop range −0.45 to −0.25, with the 0.3/0.4 timing.
            case 16:
                string swordSoldierName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordSoldierName));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(color);
                startX = UnityEngine.Random.Range(-0.45f, -0.25f);
                startY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7f, startY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(startX, startY, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f, startY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Titan assault. It uses a larger 0.75 scale and a lower line at y −0.1, and waits 0.8
            // + 0.4 + 0.4 + 0.1 = 1.7 seconds.
            case 17:
                string titanSoldierName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titanSoldierName));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(color);
                startX = UnityEngine.Random.Range(-0.6f, -0.5f);
                startY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7f, startY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(startX, startY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");                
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
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f, startY, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ramming ship. It spawns a full fight-unit prefab for the enemy's Mold and gives it
            // the enemy troop through IFightUnit.SetTroop, so it tints itself. It flies in from x
            // −10 and shows the ram effect on its weapon1 point. After a big impact it backs out
            // to x −6 in 0.6 seconds, keeping its mirrored scale, and is destroyed at the end of
            // that move.
            case 19:
                string ramShipName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramShipName));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                startX = UnityEngine.Random.Range(-1f, -0.8f);
                startY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10f, startY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // The prefab needs a first child containing a "lastFire" child and a "weapon1"
                // child with at least one child of its own, or these lookups fail.
                Animator[] lastFireAnims = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in lastFireAnims) {
                    anim.Play("lastFireBig");
                }                
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(startX, startY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                Transform shipEffect = ramShip.transform.GetChild(0).Find("weapon1").GetChild(0);
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(shipEffect,false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // The big impact uses blustS instead of the small hit effect used by the other
                // attacks.
                StartCoroutine(HitEffectBig(hitPoint));                
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(-6f, startY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Drill ship. Same as case 19, with the drill effect, a stop range of −1.2 to −1, and
            // a 0.2-second delay before impact. The locals end in 1 because names from case 19 are
            // already in scope in this shared switch block.
            case 20:
                string drillShipName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillShipName));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                startX = UnityEngine.Random.Range(-1.2f, -1f);
                startY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10f, startY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] lastFireAnims1 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator anim in lastFireAnims1)
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(startX, startY, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                Transform shipEffect1 = drillShip.transform.GetChild(0).Find("weapon1").GetChild(0);
                GameObject ramEffect1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                ramEffect1.transform.SetParent(shipEffect1, false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6f, startY, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;

        }
        // Death sequence. It runs after any attack case, including unknown ids. EnemyHit returns
        // right after starting the follow-up coroutines, without waiting for them.
        if (dead)
        {
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            // The explosion's Animator is on its first child, like the other blast prefabs.
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Break-part animators are only enabled here, which starts their "hurt" animation.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // Small hits land at 0.25 to 1.25 seconds and large blasts at 0.4 to 1.2 seconds, both
            // within the 1.5 seconds before ActiveFalse runs.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabling the exhaust animators stops them where they are. A later call to Play on
            // them would not animate until they are re-enabled.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// Hides the dead unit once the explosion chain has finished. Deactivating the GameObject also
    /// stops any coroutine still running on this component.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and tints the body with the raw Faction value. Unlike EnemyHit, this does
    /// not map values above 16 to 0.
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
    /// Spawns one small impact jittered up to ±0.1 around the given point and removes it after 0.7
    /// seconds. Yielding on SelfDestroy makes this coroutine last that long, but callers start it
    /// without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float startX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float startY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(startX, startY, 0f);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect, but with the blustS prefab, its "blust" animation and the big explosion
    /// sound. It is used for the ship rams.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float startX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float startY = UnityEngine.Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(startX, startY, 0f);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// The wait comes before each hit, so the five hits land at 0.25, 0.5, 0.75, 1.0 and 1.25
    /// seconds, each at a freshly chosen random hit point.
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
    /// Three large blasts at 0.4, 0.8 and 1.2 seconds, each on a random hit point with its own
    /// jitter. Each blast is removed 0.7 seconds after it appears.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float startX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float startY = UnityEngine.Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(startX, startY, 0f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
