/*
 * Plays the battle-screen visuals for one unit: entering, standing, firing, taking hits and dying.
 * SetTroop stores the troop and tints the body; Move, Stand and Attack read that troop to choose
 * the diving or normal look, so SetTroop must run first or they throw on a null troop. EnemyHit
 * picks one random hit point and plays an incoming effect chosen by the attacker's weapon id. If
 * the unit died, it then starts the death effects and hides the object after 1.5 seconds. Spawned
 * effects come from Resources, are parented to this unit's points, and are handed to
 * FightController.SelfDestroy with a delay that matches their animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FancyScrollView;
using UnityEngine;
using UnityEngine.UI.Extensions;
using ZALBERO.Tween;

public class FightUnit28 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Attack fires once from each entry, in array order, with 0.1 seconds between shots.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Hit effects land on a random entry. Every Random.Range index into this array throws when it
    /// is empty, because Range(0, 0) returns 0.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// These animators stay disabled from Awake until death, when each one plays "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Flame animators that are shown in the normal look and hidden while diving. EnemyHit replays
    /// them, and death disables their animators.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// The body animator is driven through the states "diving", "normal", "hit" and "dead".
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Assigned only by SetTroop and read for the DIVING check.
    /// </summary>
    private Troop troop;

    public SpriteRenderer body;

    /// <summary>
    /// Active only in the diving look; EnemyHit always turns it off.
    /// </summary>
    public GameObject dive;

    /// <summary>
    /// Move snaps here first, 5 local units to the right of standPoint, then slides left into
    /// place.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    private Vector3 standPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Disabling the break-part animators keeps their hurt animation from showing before death.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
            breakPart[i].enabled = false;
        commonAnim.enabled = true;
    }

    public IEnumerator Move()
    {
        // The same diving/normal switch appears in Stand and Attack, so a change to the diving
        // look has to be made in all three.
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

        // Snapping before the tween makes every Move start from the same offset, wherever the unit
        // was left.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        // Waiting 1 second, the same as the tween duration, means a caller that yields on Move
        // resumes just as the unit arrives.
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Refreshes the diving or normal look and snaps to standPoint with no tween. Yielding 0 waits
    /// one frame.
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
    /// Fires from every weapon point, whatever weaponOrder is. With n points the coroutine takes
    /// about n × 0.1 + 0.3 seconds, so 4 points take 0.7 seconds.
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
            // Parenting with worldPositionStays false puts the fog in the weapon point's local
            // frame at its local position.
            var fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
            fog.transform.SetParent(weaponPoints[i], false);
            fog.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            fog.GetComponentInChildren<Animator>().Play("fog");
            StartCoroutine(FightController.SelfDestroy(fog, 0.5f));
            // The shell starts 0.5 units left of the muzzle and travels to local x = -10 in 1
            // second. It is handed to SelfDestroy after 1 second, matching the flight.
            var cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            cannon.transform.SetParent(weaponPoints[i], false);
            cannon.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            cannon.transform.localPosition = new Vector3(-0.5f, 0, 0);
            cannon.transform.MoveToLocal(new Vector3(-10, 0, 0), 1, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            StartCoroutine(FightController.SelfDestroy(cannon, 1));
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Animates an incoming hit from the enemy's weapon. It always forces the normal look and
    /// replays the flames, even while diving. An unknown weapon id plays nothing, but death is
    /// still handled after the switch.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        dive.SetActive(false);
        commonAnim.Play("normal");

        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].gameObject.SetActive(true);
            lastFire[i].Play("lastFire");
        }

        // One hit point is drawn per call, and every effect of this hit, including the death
        // blast, shares it.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        // Factions above 16 are clamped to 0 before tinting close soldiers (cases 11–17). For
        // example, 20 becomes 0 and 16 stays 16.
        int faction;
        faction = enemy.Faction;
        if (faction > 16)
            faction = 0;
        // Each case ends by playing "hit" on the body and, where it returns, "normal". The whole
        // case finishes before the death block below runs.
        switch (enemyWeapon.id)
        {
            // The beam appears at the hit point at once. The body reacts after 0.1 seconds and
            // returns to normal 0.3 seconds later.
            case 1:
                GameObject beam = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                beam.transform.SetParent(hitPoint, false);
                beam.transform.localScale = new Vector3(1, 0.5f, 1);
                beam.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(beam, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Projectile cases fly from local x = -10 to a random stop near the hit point in 0.5
            // seconds. They keep one random y so the path is horizontal, and the negative x scale
            // mirrors the sprite. At impact the projectile is destroyed and the small hit effect
            // starts.
            case 6:
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // xDistance and yDis live in the switch's shared scope, so later cases reuse them
                // and each case assigns them before use. For example, xDistance -0.6 with yDis
                // 0.05 flies the shell from (-10, 0.05) to (-0.6, 0.05).
                float xDistance = UnityEngine.Random.Range(-0.7f, -0.5f);
                var yDis = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, yDis, 0);
                cannon.transform.MoveToLocal(new Vector3(xDistance, yDis, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // The missile stops closer to the hit point than cannon shells, at x in [-0.2, 0], and
            // plays its own "fly" animation while moving.
            case 7:
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                xDistance = UnityEngine.Random.Range(-0.2f, 0);
                yDis = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, yDis, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(xDistance, yDis, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same flight and timing as case 6, with a different projectile prefab.
            case 8:
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                xDistance = UnityEngine.Random.Range(-0.7f, -0.5f);
                yDis = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, yDis, 0);
                fort.transform.MoveToLocal(new Vector3(xDistance, yDis, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same flight and timing as case 6, with a different projectile prefab.
            case 9:
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                xDistance = UnityEngine.Random.Range(-0.7f, -0.5f);
                yDis = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, yDis, 0);
                rail.transform.MoveToLocal(new Vector3(xDistance, yDis, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same timing as case 1, with the wave prefab and sound.
            case 10:
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 0.5f, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Close-soldier cases 11–17 follow one pattern. The soldier runs in from x = -7 over
            // 0.8 seconds, plays "attack", triggers the hit, then turns round and runs back to x =
            // -7 while SelfDestroy gets the same 0.8 seconds. In case 11 the timeline is 0.8 + 0.4
            // + 0.3 + 0.1 = 1.6 seconds before the retreat.
            case 11:
                // The prefab is chosen by the enemy's Mold; Mold 5 loads
                // ".../CloseSoldiers/unit5". The prefab needs a SwapColor and an Animator on child
                // 0.
                string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject assault = (GameObject)Instantiate(Resources.Load(path));
                assault.transform.SetParent(hitPoint, false);
                assault.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                assault.GetComponent<SwapColor>().Show(faction);
                // The stop point is random, so repeated hits do not land in exactly the same spot.
                xDistance = UnityEngine.Random.Range(-0.3f, -0.2f);
                yDis = 0;
                // The soldier moves at z = -0.01, not at the hit point's z = 0.
                assault.transform.localPosition = new Vector3(-7, yDis, -0.01f);
                assault.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                assault.transform.MoveToLocal(new Vector3(xDistance, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                assault.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // When dead, the hit pose is kept so the death block can switch straight to "dead"
                // without flashing "normal".
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                // Making the x scale positive flips the soldier to face back toward x = -7 for its
                // retreat.
                assault.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                assault.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                assault.transform.MoveToLocal(new Vector3(-7, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                // The coroutine does not wait for the retreat. SelfDestroy is given the same 0.8
                // seconds as the move.
                StartCoroutine(FightController.SelfDestroy(assault, 0.8f));
                break;
            // Same as case 11, except for the attack sound and the attack and hit waits, which are
            // 0.3 and 0.4 seconds.
            case 12:
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject strick = (GameObject)Instantiate(Resources.Load(path));
                strick.transform.SetParent(hitPoint, false);
                strick.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                strick.GetComponent<SwapColor>().Show(faction);
                xDistance = UnityEngine.Random.Range(-0.3f, -0.2f);
                yDis = 0;
                strick.transform.localPosition = new Vector3(-7, yDis, -0.01f);
                strick.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                strick.transform.MoveToLocal(new Vector3(xDistance, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                strick.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                strick.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                strick.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                strick.transform.MoveToLocal(new Vector3(-7, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(strick, 0.8f));
                break;
            // Same as case 11 apart from the attack sound and a wider stop range of [-0.4, -0.2].
            case 13:
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject katsuchuo = (GameObject)Instantiate(Resources.Load(path));
                katsuchuo.transform.SetParent(hitPoint, false);
                katsuchuo.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                katsuchuo.GetComponent<SwapColor>().Show(faction);
                xDistance = UnityEngine.Random.Range(-0.4f, -0.2f);
                yDis = 0;
                katsuchuo.transform.localPosition = new Vector3(-7, yDis, -0.01f);
                katsuchuo.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                katsuchuo.transform.MoveToLocal(new Vector3(xDistance, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                katsuchuo.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                katsuchuo.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                katsuchuo.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                katsuchuo.transform.MoveToLocal(new Vector3(-7, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(katsuchuo, 0.8f));
                break;
            // Same as case 11 apart from the attack sound and a stop range of [-0.35, -0.2].
            case 14:
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spear = (GameObject)Instantiate(Resources.Load(path));
                spear.transform.SetParent(hitPoint, false);
                spear.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spear.GetComponent<SwapColor>().Show(faction);
                xDistance = UnityEngine.Random.Range(-0.35f, -0.2f);
                yDis = 0;
                spear.transform.localPosition = new Vector3(-7, yDis, -0.01f);
                spear.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spear.transform.MoveToLocal(new Vector3(xDistance, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spear.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                spear.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spear.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spear.transform.MoveToLocal(new Vector3(-7, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spear, 0.8f));
                break;
            // Same as case 12's timing, but the soldier stops farther from the hit point.
            case 15:
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject charge = (GameObject)Instantiate(Resources.Load(path));
                charge.transform.SetParent(hitPoint, false);
                charge.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                charge.GetComponent<SwapColor>().Show(faction);
                // A stop x in [-0.75, -0.6] keeps this soldier about half a unit back compared
                // with the others.
                xDistance = UnityEngine.Random.Range(-0.75f, -0.6f);
                yDis = 0;
                charge.transform.localPosition = new Vector3(-7, yDis, -0.01f);
                charge.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                charge.transform.MoveToLocal(new Vector3(xDistance, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                charge.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                charge.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                charge.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                charge.transform.MoveToLocal(new Vector3(-7, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(charge, 0.8f));
                break;
            // Same as case 12's timing with a stop range of [-0.45, -0.25].
            case 16:
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject slasher = (GameObject)Instantiate(Resources.Load(path));
                slasher.transform.SetParent(hitPoint, false);
                slasher.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                slasher.GetComponent<SwapColor>().Show(faction);
                xDistance = UnityEngine.Random.Range(-0.45f, -0.25f);
                yDis = 0;
                slasher.transform.localPosition = new Vector3(-7, yDis, -0.01f);
                slasher.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                slasher.transform.MoveToLocal(new Vector3(xDistance, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                slasher.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                slasher.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                slasher.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                slasher.transform.MoveToLocal(new Vector3(-7, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(slasher, 0.8f));
                break;
            // Same sequence as the other soldiers, but drawn larger and lower.
            case 17:
                path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject loadSplit = (GameObject)Instantiate(Resources.Load(path));
                loadSplit.transform.SetParent(hitPoint, false);
                // A scale of 0.75 instead of 0.5, and the retreat flip keeps the same magnitude.
                loadSplit.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                loadSplit.GetComponent<SwapColor>().Show(faction);
                xDistance = UnityEngine.Random.Range(-0.6f, -0.5f);
                // A fixed y of -0.1 lowers the soldier's path instead of the 0 used by the other
                // soldier cases.
                yDis = -0.1f;
                loadSplit.transform.localPosition = new Vector3(-7, yDis, -0.01f);
                loadSplit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                loadSplit.transform.MoveToLocal(new Vector3(xDistance, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                loadSplit.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                loadSplit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                loadSplit.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                loadSplit.transform.MoveToLocal(new Vector3(-7, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(loadSplit, 0.8f));
                break;
            // Ramming cases spawn a full copy of the enemy's fight unit, mirrored, flying in from
            // x = -10. The prefab must have an Animator on child 0 and, under child 0, a
            // "lastFire" child and a "weapon1" child with a child of its own; otherwise Find or
            // GetChild throws.
            case 19:
                // Same Mold lookup pattern as the soldier cases, but in the fight-unit folder.
                path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ram = (GameObject)Instantiate(Resources.Load(path));
                ram.transform.SetParent(hitPoint, false);
                ram.transform.localScale = new Vector3(-1f, 1, 1);
                // Passing the enemy troop lets the copy apply its own faction tint through its
                // IFightUnit.SetTroop.
                ram.GetComponent<IFightUnit>().SetTroop(enemy);
                // The ship stops at x in [-1, -0.8] and y = 0.16, farther out than the soldiers.
                xDistance = UnityEngine.Random.Range(-1f, -0.8f);
                yDis = 0.16f;
                ram.transform.localPosition = new Vector3(-10, yDis, -0.01f);
                ram.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every flame animator under "lastFire" plays the big variant while the ship
                // charges in.
                var day = ram.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var da in day)
                {
                    da.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ram.transform.MoveToLocal(new Vector3(xDistance, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented under the ship's weapon so it stays attached to the
                // ship. Impact follows 0.1 seconds later with the large hit effect.
                GameObject rammer = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                rammer.transform.SetParent(ram.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat stops at x = -6 after 0.6 seconds, and SelfDestroy gets the same
                // delay.
                ram.transform.MoveToLocal(new Vector3(-6, yDis, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ram, 0.6f));
                break;
            // Same as case 19 with the drill effect, a stop range of [-1.2, -1], and 0.2 seconds
            // between the effect and impact.
            case 20:
                path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                ram = (GameObject)Instantiate(Resources.Load(path));
                ram.transform.SetParent(hitPoint, false);
                ram.transform.localScale = new Vector3(-1f, 1, 1);
                ram.GetComponent<IFightUnit>().SetTroop(enemy);
                xDistance = UnityEngine.Random.Range(-1.2f, -1f);
                yDis = 0.16f;
                ram.transform.localPosition = new Vector3(-10, yDis, -0.01f);
                ram.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                day = ram.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (var da in day)
                {
                    da.Play("lastFireBig");
                }

                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ram.transform.MoveToLocal(new Vector3(xDistance, yDis, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                rammer = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                rammer.transform.SetParent(ram.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ram.transform.MoveToLocal(new Vector3(-6, yDis, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ram, 0.6f));
                break;
            default:
                break;
        }

        // Runs after the chosen case has finished, or at once for an unknown weapon id.
        if (dead)
        {
            // The large blast uses the same hit point as the incoming effect.
            var blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Break parts were disabled in Awake; enabling them here starts their hurt animation
            // only on death.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }

            // Both death coroutines finish their spawning before ActiveFalse fires: the last hit
            // comes at 1.25 seconds and the last blast at 1.2 seconds, against 1.5 seconds.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());


            // Disabling the flame animators freezes them where they were; the flames are not
            // hidden.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }

            // Hides the whole unit 1.5 seconds after the death sequence starts.
            StartCoroutine(ActiveFalse());
        }
    }

    private IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop read by Move, Stand and Attack. It tints the body with the raw faction,
    /// without the above-16 clamp that EnemyHit applies to soldiers.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Always reports one soldier for this unit type.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Spawns a small hit effect and sound, offset randomly around the given hit point. The
    /// coroutine ends when the SelfDestroy coroutine it waits on ends, after 0.7 seconds.
    /// </summary>
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        // Offsets fall in ±0.1 on each axis, so repeated hits on one point do not stack exactly;
        // for example (0.05, -0.08).
        float xDistance = UnityEngine.Random.Range(-0.1f, 0.1f);
        float yDistance = UnityEngine.Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(xDistance, yDistance, 0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    /// <summary>
    /// The large version of HitEffect, used for ramming impacts, with the same ±0.1 jitter and 0.7
    /// second lifetime.
    /// </summary>
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float xDistance = UnityEngine.Random.Range(-0.1f, 0.1f);
        float yDistance = UnityEngine.Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(xDistance, yDistance, 0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }

    /// <summary>
    /// Five small hits at 0.25, 0.5, 0.75, 1.0 and 1.25 seconds, each on its own random hit point.
    /// </summary>
    private IEnumerator DeadEffect()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Three large blasts at 0.4, 0.8 and 1.2 seconds on random hit points. Each one is built
    /// inline like HitEffectBig but is not waited on.
    /// </summary>
    private IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            effect.transform.SetParent(hitPoint, false);
            effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float xDistance = UnityEngine.Random.Range(-0.1f, 0.1f);
            float yDistance = UnityEngine.Random.Range(-0.1f, 0.1f);
            effect.transform.localPosition = new Vector3(xDistance, yDistance, 0);
            effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
        }
    }
}
