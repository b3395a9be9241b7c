/*
 * Plays the on-screen battle sequence for one unit: entering, standing, firing its weapons, and
 * reacting to an incoming attack that is chosen by the attacker's weapon id. Move, Stand and
 * Attack first set the diving or surface look from the troop stored by SetTroop, so SetTroop has
 * to run before any of them. EnemyHit picks one random hit anchor and builds the incoming
 * projectile, shield flash or close-range attacker there, then starts the wreck sequence on a
 * kill. The death helpers share the hit anchors and run as coroutines on this component, so they
 * end when ActiveFalse hides the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FightUnit15 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Muzzle anchors; Attack fires one shot from each in array order, so the volley gets longer as
    /// this array grows.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Anchors where incoming hits land. They are indexed with the integer Random.Range, whose
    /// upper bound is exclusive, so every element can be picked, but an empty array makes the index
    /// fail.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for the shield flash, used only when EnemyHit gets shield = true for weapon ids 1 or
    /// 10.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators; disabled in Awake and switched on only in the dead branch of EnemyHit,
    /// where they play "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Exhaust animators; their objects are shown on the surface and hidden while diving, and the
    /// animators are disabled on death.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main animator; its "normal", "diving", "hit" and "dead" states carry the unit's look from
    /// one call to the next.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Assigned only in SetTroop, so it is null until that runs.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Sprite recolored to the troop's faction by SetTroop.
    /// </summary>
    public SpriteRenderer body;
    /// <summary>
    /// Dive overlay; Move, Stand and Attack switch it on when the troop has the DIVING effect and
    /// off otherwise, and EnemyHit always switches it off.
    /// </summary>
    public GameObject dive;
    /// <summary>
    /// Disabling the damage animators keeps those parts in their initial pose during normal play.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            breakPart[i].enabled = false;
        }
        commonAnim.enabled = true;
    }
    /// <summary>
    /// Entry position in local space, 5 units along x from the resting spot.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Resting position; Stand snaps here and Move ends here.
    /// </summary>
    Vector3 standPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// Sets the diving or surface look, then slides in from beginPoint to standPoint. The
    /// one-second wait matches the duration of 1 passed to MoveToLocal, so the caller resumes when
    /// the slide is due to end.
    /// </summary>
    public IEnumerator Move()
    {
        // Diving hides the exhaust objects and shows the dive overlay, and the else branch
        // reverses both. Stand and Attack repeat this same toggle, so a change here has to be
        // copied into all three.
        if (troop.EffectListContain(TroopEffect.DIVING))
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
        // Resetting before the move makes a unit that is already on screen replay its entry from x
        // = 5.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1);
        yield return new WaitForSeconds(1);
    }
    /// <summary>
    /// Same diving check as Move, but it places the unit at standPoint at once and hands control
    /// back after one frame.
    /// </summary>
    public IEnumerator Stand()
    {
        if (troop.EffectListContain(TroopEffect.DIVING))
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
    /// Each weapon point spawns a muzzle cloud and a shell, then waits 0.1 s, and a final 0.3 s
    /// follows. With three weapon points the coroutine lasts 3 × 0.1 + 0.3 = 0.6 s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        if (troop.EffectListContain(TroopEffect.DIVING))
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
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            GameObject fog = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")) as GameObject;
            fog.transform.SetParent(weaponPoints[i], false);
            fog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            fog.GetComponentInChildren<Animator>().Play("fog");
            StartCoroutine(FightController.SelfDestroy(fog, 0.5f));
            // The shell starts half a unit ahead of the muzzle on the negative x side and heads
            // for x = -10 with a duration of 1, the same time given to SelfDestroy for it.
            GameObject bomb = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
            bomb.transform.SetParent(weaponPoints[i], false);
            bomb.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            bomb.transform.localPosition = new Vector3(-0.5f, 0, 0);
            bomb.transform.MoveToLocal(new Vector3(-10, 0, 0), 1);
            // The sound plays once per weapon point, so N anchors give N cannon sounds 0.1 s
            // apart.
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            StartCoroutine(FightController.SelfDestroy(bomb, 1));
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.3f);
    }
    /// <summary>
    /// Plays the reaction to one enemy attack, and the total wait depends on the weapon id. For
    /// example, the shell cases 6 to 9 take 0.5 + 0.3 = 0.8 s, and case 11 takes 1.6 s.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Forces the surface look whatever the DIVING state is and restarts every exhaust on
        // "lastFire", so a diving unit surfaces while it is hit.
        dive.SetActive(false);
        commonAnim.Play("normal");
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].gameObject.SetActive(true);
            lastFire[i].Play("lastFire");
        }
        // One anchor is chosen for the whole attack, and the dead branch below reuses it for the
        // large blast.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        // Faction numbers above 16 are colored as faction 0; only this local copy changes, not the
        // enemy's Faction.
        int faction = enemy.Faction;
        if (faction > 16)
        {
            faction = 0;
        }
        // Ids without a case, for example 2 to 5 or 18, show no attack animation and add no wait;
        // only the dead branch can still run for them.
        switch (enemyWeapon.id)
        {
            case 1:
                // Blocked shot: the field flash goes on a random field anchor rather than on
                // hitPoint, and the unit's animator never plays "hit". The waits are 0.1 s plus
                // 0.2 s, so 0.3 s in all.
                if (shield)
                {
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject shieldEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField")) as GameObject;
                    shieldEffect.transform.SetParent(fieldPoint, false);
                    shieldEffect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    shieldEffect.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(shieldEffect, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                    shieldEffect = null;
                }
                else
                {
                    // Unblocked beam: the effect is stretched to scale (1, 0.5) on the hit anchor
                    // and the small blast starts at once. After 0.1 s, "hit" plays for 0.3 s
                    // before the animator returns to "normal".
                    GameObject shieldEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                    shieldEffect.transform.SetParent(hitPoint, false);
                    shieldEffect.transform.localScale = new Vector3(1, 0.5f, 1);
                    shieldEffect.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(shieldEffect, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    shieldEffect = null;
                    commonAnim.Play("normal");
                }
                break;
            case 6:
                // The shell starts at x = -10 in the hit anchor's frame, with a negative x scale
                // that mirrors the sprite. The float Random.Range includes both ends, so the shell
                // stops 0.5 to 0.7 left of the anchor and up to 0.1 above or below it.
                GameObject shell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                shell.transform.SetParent(hitPoint, false);
                shell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // dis and height are declared in this case and reassigned in the later ones,
                // because all cases share one switch scope.
                float dis = Random.Range(-0.7f, -0.5f);
                float height = Random.Range(-0.1f, 0.1f);
                shell.transform.localPosition = new Vector3(-10, height, 0);
                shell.transform.MoveToLocal(new Vector3(dis, height, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // The shell is destroyed as soon as its 0.5 s flight wait ends, at the moment the
                // small blast starts.
                Destroy(shell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:
                // Same pattern as the shells, but the missile plays its own "fly" animation and
                // stops closer, 0 to 0.2 left of the anchor.
                GameObject missle = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // -0.2f makes this the float overload, so the distance falls between -0.2 and 0.
                dis = Random.Range(-0.2f, 0);
                height = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, height, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(dis, height, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:
                // Same flight, timing and stop range as case 6, using the fort shell prefab.
                GameObject fortShell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fortShell.transform.SetParent(hitPoint, false);
                fortShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                dis = Random.Range(-0.7f, -0.5f);
                height = Random.Range(-0.1f, 0.1f);
                fortShell.transform.localPosition = new Vector3(-10, height, 0);
                fortShell.transform.MoveToLocal(new Vector3(dis, height, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fortShell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:
                // Same flight, timing and stop range as case 6, using the railgun shell prefab.
                GameObject gunShell = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                gunShell.transform.SetParent(hitPoint, false);
                gunShell.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                dis = Random.Range(-0.7f, -0.5f);
                height = Random.Range(-0.1f, 0.1f);
                gunShell.transform.localPosition = new Vector3(-10, height, 0);
                gunShell.transform.MoveToLocal(new Vector3(dis, height, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(gunShell);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 10:
                // Mirrors case 1 with the wave prefabs and sound. A blocked hit waits 0.1 s plus
                // 0.2 s, an unblocked one 0.1 s plus 0.3 s.
                if (shield)
                {
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject waveEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField")) as GameObject;
                    waveEffect.transform.SetParent(fieldPoint, false);
                    waveEffect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    waveEffect.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(waveEffect, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                    waveEffect = null;
                }
                else
                {
                    GameObject waveEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
                    waveEffect.transform.SetParent(hitPoint, false);
                    waveEffect.transform.localScale = new Vector3(1, 0.5f, 1);
                    waveEffect.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(waveEffect, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    waveEffect = null;
                    commonAnim.Play("normal");
                }
                break;
            case 11:
                // Close-range attacker: loaded from the enemy unit's Mold and colored with the
                // mapped faction. It runs from x = -7 to 0.2 to 0.3 left of the anchor in 0.8 s,
                // strikes, then flips its x scale and runs back. EnemyHit waits 0.8 + 0.4 + 0.3 +
                // 0.1 = 1.6 s before it goes on.
                var path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bomber = Instantiate(Resources.Load(path)) as GameObject;
                bomber.transform.SetParent(hitPoint, false);
                bomber.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // The prefab root has to carry SwapColor, and its first child an Animator with
                // "assault" and "attack" states, or these lookups fail.
                bomber.GetComponent<SwapColor>().Show(faction);
                dis = Random.Range(-0.3f, -0.2f);
                height = 0;
                // The z of -0.01 is kept for both the approach and the retreat, so the attacker
                // keeps the same small depth offset from the anchor throughout.
                bomber.transform.localPosition = new Vector3(-7, height, -0.01f);
                bomber.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bomber.transform.MoveToLocal(new Vector3(dis, height, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                bomber.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a kill, "hit" keeps playing, so the dead branch after the switch goes
                // straight to "dead" without a return to "normal".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // A positive x scale turns the attacker away before its retreat. EnemyHit does not
                // wait for the 0.8 s retreat and continues at once.
                bomber.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bomber.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bomber.transform.MoveToLocal(new Vector3(-7, height, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(bomber, 0.8f));
                break;
            case 12:
                // Same sequence as case 11 with the lighter blade sound. The strike comes after
                // 0.3 s and the reaction lasts 0.4 s, still 1.6 s in total.
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject caravel = Instantiate(Resources.Load(path)) as GameObject;
                caravel.transform.SetParent(hitPoint, false);
                caravel.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                caravel.GetComponent<SwapColor>().Show(faction);
                dis = Random.Range(-0.3f, -0.2f);
                height = 0;
                caravel.transform.localPosition = new Vector3(-7, height, -0.01f);
                caravel.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                caravel.transform.MoveToLocal(new Vector3(dis, height, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                caravel.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                caravel.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                caravel.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                caravel.transform.MoveToLocal(new Vector3(-7, height, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(caravel, 0.8f));
                break;
            case 13:
                // Same as case 11 apart from the blade sound and a stop range of 0.2 to 0.4; 1.6 s
                // in total.
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject missiler = Instantiate(Resources.Load(path)) as GameObject;
                missiler.transform.SetParent(hitPoint, false);
                missiler.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                missiler.GetComponent<SwapColor>().Show(faction);
                dis = Random.Range(-0.4f, -0.2f);
                height = 0;
                missiler.transform.localPosition = new Vector3(-7, height, -0.01f);
                missiler.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                missiler.transform.MoveToLocal(new Vector3(dis, height, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                missiler.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                missiler.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                missiler.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                missiler.transform.MoveToLocal(new Vector3(-7, height, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(missiler, 0.8f));
                break;
            case 14:
                // Stop range of 0.2 to 0.35, with the same timing as case 13.
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject lancer = Instantiate(Resources.Load(path)) as GameObject;
                lancer.transform.SetParent(hitPoint, false);
                lancer.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                lancer.GetComponent<SwapColor>().Show(faction);
                dis = Random.Range(-0.35f, -0.2f);
                height = 0;
                lancer.transform.localPosition = new Vector3(-7, height, -0.01f);
                lancer.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                lancer.transform.MoveToLocal(new Vector3(dis, height, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                lancer.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                lancer.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                lancer.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                lancer.transform.MoveToLocal(new Vector3(-7, height, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(lancer, 0.8f));
                break;
            case 15:
                // Stops farther out, 0.6 to 0.75 left of the anchor, with the same timing as case
                // 12.
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject plane = Instantiate(Resources.Load(path)) as GameObject;
                plane.transform.SetParent(hitPoint, false);
                plane.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                plane.GetComponent<SwapColor>().Show(faction);
                dis = Random.Range(-0.75f, -0.6f);
                height = 0;
                plane.transform.localPosition = new Vector3(-7, height, -0.01f);
                plane.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                plane.transform.MoveToLocal(new Vector3(dis, height, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                plane.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                plane.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                plane.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                plane.transform.MoveToLocal(new Vector3(-7, height, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(plane, 0.8f));
                break;
            case 16:
                // Stop range of 0.25 to 0.45, with the same timing as case 12.
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject torpedoer = Instantiate(Resources.Load(path)) as GameObject;
                torpedoer.transform.SetParent(hitPoint, false);
                torpedoer.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                torpedoer.GetComponent<SwapColor>().Show(faction);
                dis = Random.Range(-0.45f, -0.25f);
                height = 0;
                torpedoer.transform.localPosition = new Vector3(-7, height, -0.01f);
                torpedoer.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                torpedoer.transform.MoveToLocal(new Vector3(dis, height, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                torpedoer.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                torpedoer.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                torpedoer.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                torpedoer.transform.MoveToLocal(new Vector3(-7, height, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(torpedoer, 0.8f));
                break;
            case 17:
                // Larger attacker: scale 0.75 instead of 0.5, placed 0.1 lower, stopping 0.5 to
                // 0.6 out. Its waits are 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s.
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject creeper = Instantiate(Resources.Load(path)) as GameObject;
                creeper.transform.SetParent(hitPoint, false);
                creeper.transform.localScale = new Vector3(-0.75f, 0.75f, 1); ;
                creeper.GetComponent<SwapColor>().Show(faction);
                dis = Random.Range(-0.6f, -0.5f);
                height = -0.1f;
                creeper.transform.localPosition = new Vector3(-7, height, -0.01f);
                creeper.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                creeper.transform.MoveToLocal(new Vector3(dis, height, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                creeper.transform.GetChild(0).GetComponent<Animator>().Play("attack");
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
                creeper.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                creeper.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                creeper.transform.MoveToLocal(new Vector3(-7, height, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(creeper, 0.8f));
                break;
            case 19:
                // Ramming ship: a full fight unit prefab chosen by the enemy's Mold, mirrored at
                // scale (-1, 1) and given the enemy troop so it colors itself.
                path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject fightClose = Instantiate(Resources.Load(path)) as GameObject;
                fightClose.transform.SetParent(hitPoint, false);
                fightClose.transform.localScale = new Vector3(-1, 1, 1);
                // The prefab needs an IFightUnit component, and its first child needs an Animator
                // plus "lastFire" and "weapon1" children, or these lookups fail.
                fightClose.GetComponent<IFightUnit>().SetTroop(enemy);
                // -0.8f makes this the float overload, so the -1 is widened and the stop lands
                // between 0.8 and 1 left of the anchor.
                dis = Random.Range(-1, -0.8f);
                height = 0.16f;
                fightClose.transform.localPosition = new Vector3(-10, height, -0.01f);
                fightClose.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (var anim in fightClose.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                fightClose.transform.MoveToLocal(new Vector3(dis, height, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented inside the attacker's weapon1 anchor, so it follows
                // the ship and gets no SelfDestroy call of its own.
                GameObject ramEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                ramEffect.transform.SetParent(fightClose.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ram impacts use the bigger blast prefab instead of the small hit effect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat goes only to x = -6 in 0.6 s, and the ship is handed to SelfDestroy
                // with the same 0.6. The waits total 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s.
                fightClose.transform.MoveToLocal(new Vector3(-6, height, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(fightClose, 0.6f));
                break;
            case 20:
                // Same as case 19 with the drill effect, a stop 1 to 1.2 out and a 0.2 s pause
                // before the blast, so 1.4 s in total.
                path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject fightClose1 = Instantiate(Resources.Load(path)) as GameObject;
                fightClose1.transform.SetParent(hitPoint, false);
                fightClose1.transform.localScale = new Vector3(-1, 1, 1);
                fightClose1.GetComponent<IFightUnit>().SetTroop(enemy);
                dis = Random.Range(-1.2f, -1);
                height = 0.16f;
                fightClose1.transform.localPosition = new Vector3(-10, height, -0.01f);
                fightClose1.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (var anim in fightClose1.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    anim.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                fightClose1.transform.MoveToLocal(new Vector3(dis, height, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                drillEffect.transform.SetParent(fightClose1.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                fightClose1.transform.MoveToLocal(new Vector3(-6, height, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(fightClose1, 0.6f));
                break;
        }
        // Death sequence, run after whichever case finished: a large blast on the chosen anchor,
        // "dead" on the main animator, damage parts enabled, exhaust animators stopped, and three
        // timed coroutines started. EnemyHit returns right after starting them.
        if (dead)
        {
            GameObject boom = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            boom.transform.SetParent(hitPoint, false);
            boom.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            boom.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // These animators were disabled in Awake, so they have to be enabled before Play shows
            // anything.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // The exhaust animators are disabled but their objects stay active, so the sprites
            // remain visible without animating.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // ActiveFalse hides the unit after 1.5 s. DeadEffect's last blast comes at 1.25 s and
            // DeadBlust's at 1.2 s, so both finish first. Coroutines on this component stop once
            // its object is inactive, so any longer schedule in those helpers would be cut off.
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// Hides the whole unit 1.5 s after the kill; nothing in this class shows it again.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop used by the diving checks and recolors the body, which needs a SwapColor
    /// component.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// Constant 1, whatever the troop holds.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// One small blast at a random offset of up to 0.1 in x and y around the anchor. The coroutine
    /// lasts as long as the SelfDestroy coroutine it waits on, but every caller starts it without
    /// waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float offsetX = Random.Range(-0.1f, 0.1f);
        float offsetY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(offsetX, offsetY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect with the bigger blast prefab and the "blust" state; the ramming cases use
    /// it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float offsetX = Random.Range(-0.1f, 0.1f);
        float offsetY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(offsetX, offsetY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }
    /// <summary>
    /// Five small blasts 0.25 s apart, each on a newly drawn hit anchor, landing at 0.25, 0.5,
    /// 0.75, 1.0 and 1.25 s.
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
    /// Three big blasts 0.4 s apart, at 0.4, 0.8 and 1.2 s, each on its own random anchor with an
    /// offset of up to 0.1.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject boom = Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            boom.transform.SetParent(hitPoint, false);
            boom.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float offsetX = Random.Range(-0.1f, 0.1f);
            float offsetY = Random.Range(-0.1f, 0.1f);
            boom.transform.localPosition = new Vector3(offsetX, offsetY, 0);
            boom.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(boom, 0.7f));
        }
    }
}
