/*
 * Drives the battle-screen visuals of one fighting unit through coroutines that a caller runs
 * through the IFightUnit interface: entering with Move, holding position with Stand, firing with
 * Attack and taking a hit with EnemyHit. Each of these restarts the lastFire animators first, then
 * loads effect prefabs from Resources, parents them under this unit's weapon or hit-point
 * transforms and paces them with WaitForSeconds, so a coroutine ends about when its visuals do.
 * EnemyHit picks one hit point per call and uses it for the incoming attack. When dead is true it
 * uses that same point for the death blast, starts helper coroutines that scatter more blasts, and
 * deactivates the object 1.5 seconds later. commonAnim is shared by all of these and is put back
 * to "normal" after each hit except a lethal one.
 */
using UnityEngine;
using System.Collections;

public class FightUnit44 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Launch anchors used when Attack gets weaponOrder 0; every anchor fires in the same frame.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Launch anchors for weaponOrder 1; they fire one after another, 0.1 seconds apart, so the
    /// length of Attack grows with their count.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Anchors for incoming effects and death blasts. EnemyHit, DeadEffect and DeadBlust index this
    /// array with Random.Range(0, Length), so it must hold at least one entry.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Damage overlays that stay disabled until EnemyHit reports a death; they are then enabled and
    /// set to their hurt state.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Stand, Move, Attack and EnemyHit restart these on their lastFire state, and they are
    /// disabled once the unit dies, so a dead hull stops playing them.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Whole-body animator that moves between normal, hit and dead; EnemyHit puts it back to normal
    /// after each hit unless the hit is lethal.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Local position where Move starts, 5 units along x from standPoint.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Resting local position; Stand snaps here and Move ends here.
    /// </summary>
    Vector3 standPoint = new Vector3(0, 0, 0);
    Troop troop;
    /// <summary>
    /// Sprite that SetTroop recolors from the troop's faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Break parts start disabled so the intact hull shows. The exhaust and body animators are
    /// enabled here.
    /// </summary>
    void Awake(){
        for (int i = 0; i < breakPart.Length; i++)
            breakPart[i].enabled = false;
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].enabled = true;
        commonAnim.enabled = true;
        // Starts the body in normal, so the hit and normal switches in EnemyHit begin from a known
        // state.
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Snaps straight to standPoint with no tween and yields once, so a caller waiting on it
    /// resumes on the next frame.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");
        transform.localPosition = standPoint;
        yield return 0;
    }

    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");
        // Resetting to beginPoint first makes the slide start from the same spot on every call,
        // even when the unit is already standing.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        // The wait matches the 1-second tween, so a caller waiting on Move resumes once the unit
        // has arrived.
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Plays launch effects for one weapon group. weaponOrder 0 fires every weapon1Points anchor at
    /// once and then waits 1 second. weaponOrder 1 fires the weapon2Points anchors 0.1 seconds
    /// apart and then waits 1 second, so 4 anchors make the call last 0.4 + 1 = 1.4 seconds. Any
    /// other value only restarts lastFire and ends at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");
        if (weaponOrder == 0)
        {
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
                // SetParent with worldPositionStays false keeps the prefab's local offsets, so the
                // effect sits on the anchor and follows it.
                effect.transform.SetParent(weapon1Points[i], false);
                effect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                effect.GetComponent<Animator>().Play("launch");
                // The sound plays once per anchor, so several anchors stack copies of the same
                // sound in one frame.
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // The effect is passed to FightController.SelfDestroy with 1 second, the same
                // length as the group wait below.
                StartCoroutine(FightController.SelfDestroy(effect, 1f));
            }
            yield return new WaitForSeconds(1);
        }
        else if (weaponOrder == 1)
        {
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch"));
                effect.transform.SetParent(weapon2Points[i], false);
                effect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                effect.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(effect, 1f));
                // This yield sits inside the loop, unlike the weaponOrder 0 branch, and it spaces
                // out the launches.
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Plays this unit being struck by the enemy's weapon, with the effect chosen by
    /// enemyWeapon.id. When dead is true it then plays the death sequence. An id with no case, such
    /// as 2 or 18, goes straight to the death check. Cases 1 and 10 finish in 0.4 seconds and cases
    /// 6 to 9 in 0.8 seconds. The melee and ship cases also wait while the attacker arrives,
    /// strikes and turns away: case 11 waits 0.8 + 0.4 + 0.3 + 0.1 = 1.6 seconds before the death
    /// check.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        int faction = enemy.Faction;
        // A faction above 16 is replaced with 0 before spawned soldiers are recolored, so 20
        // becomes 0 while 16 stays 16. Values below 0 pass through unchanged. The ship cases hand
        // the enemy troop itself to SetTroop and do not use this clamped value.
        if (faction > 16)
            faction = 0;
        for (int i = 0; i < lastFire.Length; i++)
            lastFire[i].Play("lastFire");
        // One hit point is chosen per call and shared by the impact, the hit flash and the death
        // blast, so all of them land in the same place. Random.Range on ints excludes the upper
        // bound, so the index stays inside the array.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        switch (enemyWeapon.id)
        {
            // Impact-only effect: the prefab appears right on the hit point with no travel, and
            // the flash starts at once. After a 0.1-second delay the body shows hit for 0.3
            // seconds.
            case 1:
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint, false);
                // Full width in x but half height in y.
                spear.transform.localScale = new Vector3(1, 0.5f, 1);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // SelfDestroy starts only after the 0.1-second wait, so its 1-second delay counts
                // from there.
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // Put back to normal even when dead is true; the death branch below then plays
                // dead.
                commonAnim.Play("normal");
                break;
            // Cases 6, 7, 8 and 9 share one pattern. The shell spawns 10 units left of the hit
            // point and slides over 0.5 seconds to a point just left of it. It is destroyed
            // directly when the flash starts, so no SelfDestroy delay applies.
            case 6:
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // Negative x scale mirrors the prefab horizontally.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float randomX1 = Random.Range(-0.7f, -0.5f);
                float randomY1 = Random.Range(-0.1f, 0.1f);
                // The same random y is used for the start and the end, so the shell flies level.
                // For example, y = 0.05 with x = -0.6 gives a path from (-10, 0.05) to (-0.6,
                // 0.05).
                cannon.transform.localPosition = new Vector3(-10, randomY1, 0);
                cannon.transform.MoveToLocal(new Vector3(randomX1, randomY1, 0), 0.5f, EasingEquations.Linear);
                // Waits exactly the tween length, so the shell is at its end point when it is
                // removed.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Differs from the other shell cases: it plays the fly state and stops closer, with x
            // between -0.2 and 0.
            case 7:
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float randomX2 = Random.Range(-0.2f, 0.0f);
                float randomY2 = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, randomY2, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(randomX2, randomY2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same path and timing as case 6, with its own prefab.
            case 8:
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float randomX3 = Random.Range(-0.7f, -0.5f);
                float randomY3 = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, randomY3, 0);
                fort.transform.MoveToLocal(new Vector3(randomX3, randomY3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same path and timing as case 6, with its own prefab.
            case 9:
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                float randomX4 = Random.Range(-0.7f, -0.5f);
                float randomY4 = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, randomY4, 0);
                rail.transform.MoveToLocal(new Vector3(randomX4, randomY4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same impact-only timing as case 1, with its own prefab and sound.
            case 10:
                GameObject wave = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint, false);
                wave.transform.localScale = new Vector3(1, 0.5f, 1);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Cases 11 to 17 load a soldier prefab chosen by the attacker's Mold, so Mold 3 loads
            // CloseSoldiers/unit3. The soldier runs in from x = -7 over 0.8 seconds, plays attack
            // and triggers the flash, then turns and runs back to -7. The prefab needs a SwapColor
            // component and an Animator on its first child.
            case 11:
                string path1 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(path1));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // Recolors the soldier with the clamped faction.
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // Stopping distance left of the hit point; each melee case has its own range, and
                // y stays fixed so the soldier runs level.
                float randomX5 = Random.Range(-0.3f, -0.2f);
                float randomY5 = 0;
                bladeSoldier.transform.localPosition = new Vector3(-7, randomY5, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(randomX5, randomY5, -0.01f), 0.8f, EasingEquations.Linear);
                // Waits out the full 0.8-second run before switching to attack.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // Delay between the attack and the flash. Cases 12, 15 and 16 use 0.3 here and 0.4
                // after it, and the other melee cases reverse that. Every melee case except 17
                // totals 0.7 seconds; 17 totals 0.8.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a lethal hit the body stays in hit until the death branch plays dead.
                if (dead == false)
                    commonAnim.Play("normal");

                yield return new WaitForSeconds(0.1f);
                // Setting x scale back to positive undoes the mirroring, so the soldier faces the
                // other way while it retreats.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, randomY5, -0.01f), 0.8f, EasingEquations.Linear);
                // SelfDestroy gets the same 0.8 seconds as the retreat tween, and EnemyHit does
                // not wait for it. The death sequence can therefore start while the soldier is
                // still leaving.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same sequence as case 11, with the blade sound and the 0.3/0.4 delays swapped.
            case 12:
                string path2 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(path2));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float randomX6 = Random.Range(-0.3f, -0.2f);
                float randomY6 = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, randomY6, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(randomX6, randomY6, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (dead == false)
                    commonAnim.Play("normal");

                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, randomY6, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Same sequence as case 11, with the blade sound and a wider stopping range.
            case 13:
                string path3 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(path3));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                float randomX7 = Random.Range(-0.4f, -0.2f);
                float randomY7 = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, randomY7, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(randomX7, randomY7, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (dead == false)
                    commonAnim.Play("normal");

                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, randomY7, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Same sequence as case 11, with the blade sound and its own stopping range.
            case 14:
                string path4 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(path4));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float randomX8 = Random.Range(-0.35f, -0.2f);
                float randomY8 = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, randomY8, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(randomX8, randomY8, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (dead == false)
                    commonAnim.Play("normal");

                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, randomY8, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Same sequence as case 12, but it stops farther out, between 0.6 and 0.75 units left.
            case 15:
                string path5 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(path5));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                float randomX9 = Random.Range(-0.75f, -0.6f);
                float randomY9 = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, randomY9, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(randomX9, randomY9, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (dead == false)
                    commonAnim.Play("normal");

                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, randomY9, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Same sequence as case 12, with its own stopping range.
            case 16:
                string path6 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(path6));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float randomX10 = Random.Range(-0.45f, -0.25f);
                float randomY10 = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, randomY10, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(randomX10, randomY10, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (dead == false)
                    commonAnim.Play("normal");

                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, randomY10, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Larger soldier: scale 0.75 instead of 0.5, fixed at y = -0.1, with 0.4 seconds on
            // each side of the flash.
            case 17:
                string path7 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(path7));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float randomX11 = Random.Range(-0.6f, -0.5f);
                float randomY11 = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, randomY11, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(randomX11, randomY11, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if (dead == false)
                    commonAnim.Play("normal");

                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, randomY11, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Cases 19 and 20 load a full fight-unit prefab for the attacker's Mold, so Mold 12
            // loads Fight/fightUnit12. The ship is mirrored with x scale -1 and handed the enemy
            // troop through SetTroop. The prefab needs a first child with an Animator, a lastFire
            // child under it, and a weapon1 child that has a child of its own, or the GetChild and
            // Find calls fail.
            case 19:
                string path8 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(path8));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1, 1, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float randomX12 = Random.Range(-1f, -0.8f);
                float randomY12 = 0.16f;
                // Starts 10 units left of the hit point and stops 0.8 to 1 unit left of it, at a
                // fixed y of 0.16.
                ramShip.transform.localPosition = new Vector3(-10, randomY12, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every animator under the lastFire node switches to lastFireBig for the charge.
                Animator[] ramBigs = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator a in ramBigs)
                    a.Play("lastFireBig");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(randomX12, randomY12, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject ramEff = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                // Parented under the ship's first weapon1 child, so the effect moves with the ship
                // when it retreats.
                ramEff.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship hits use the larger HitEffectBig blast instead of HitEffect.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // Retreats only to x = -6 rather than -10, over 0.6 seconds, and SelfDestroy gets
                // the same 0.6.
                ramShip.transform.MoveToLocal(new Vector3(-6, randomY12, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same as case 19 with the drill prefab. It stops 1 to 1.2 units left of the hit point
            // and waits 0.2 seconds before the blast.
            case 20:
                string path9 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(path9));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1, 1, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float randomX13 = Random.Range(-1.2f, -1f);
                float randomY13 = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, randomY13, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] drillBigs = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach (Animator a in drillBigs)
                    a.Play("lastFireBig");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(randomX13, randomY13, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEff = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEff.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (dead == false)
                    commonAnim.Play("normal");
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6, randomY13, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;

        }

        // Runs after whichever case played, so a lethal hit always ends with this sequence, even
        // for an id with no case.
        if (dead == true)
        {
            // The large death blast uses the same hit point as the impact.
            GameObject die = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            die.transform.SetParent(hitPoint, false);
            die.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            die.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            // Follows either hit, left by the melee and ship cases, or normal, set by the ranged
            // cases.
            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                // Break parts were disabled in Awake; enabling them here makes the damage overlay
                // appear only on death.
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect and DeadBlust run side by side. This method does not wait for either and
            // returns once ActiveFalse has started.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // A disabled Animator stops updating, so the lastFire animations stop playing.
            for (int i = 0; i < lastFire.Length; i++)
                lastFire[i].enabled = false;
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// The 1.5-second delay falls after the last DeadEffect flash at 1.25 seconds and the last
    /// DeadBlust blast at 1.2 seconds. Deactivating the GameObject stops the coroutines running on
    /// this component.
    /// </summary>
    IEnumerator ActiveFalse(){
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and recolors body with the troop's Faction as given, without the above-16
    /// clamp that EnemyHit applies.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Reports one soldier whatever the troop.
    /// </summary>
    public int SoldierNum(){
        return 1;
    }

    /// <summary>
    /// Small hit flash placed at a random offset of up to 0.1 in x and y around the given anchor.
    /// Yielding on SelfDestroy ties the end of this coroutine to it, but callers start it with
    /// StartCoroutine and do not wait for it.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomX = Random.Range(-0.1f, 0.1f);
        float randomY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(randomX, randomY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Same as HitEffect but with the blustS prefab, the bigBlust sound and the blust state; the
    /// ship cases use it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint, false);
        blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomX = Random.Range(-0.1f, 0.1f);
        float randomY = Random.Range(-0.1f, 0.1f);
        blust.transform.localPosition = new Vector3(randomX, randomY, 0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
    }

    /// <summary>
    /// Five small flashes 0.25 seconds apart, the first at 0.25 seconds and the last at 1.25. Each
    /// hit point is picked independently, so the same point can come up twice.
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
    /// Three large blasts 0.4 seconds apart, at 0.4, 0.8 and 1.2 seconds, each at a newly chosen
    /// hit point. It does the same work as HitEffectBig inline but does not wait on SelfDestroy, so
    /// the loop is paced only by the 0.4-second waits.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float randomX = Random.Range(-0.1f, 0.1f);
            float randomY = Random.Range(-0.1f, 0.1f);
            blust.transform.localPosition = new Vector3(randomX, randomY, 0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
        }
    }
}
