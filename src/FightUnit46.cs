/*
 * Animates one fighting unit in battle: entering, standing, firing its two weapon groups, and
 * reacting when an enemy attack strikes it. Move, Stand, Attack and EnemyHit are coroutines that
 * the caller steps through, and each of them first restarts the lastFire animators. EnemyHit picks
 * one random hit point and plays an incoming effect chosen by the attacker's weapon id. If the hit
 * is fatal, it then runs the death sequence: it enables the break-part animators, starts staggered
 * explosion coroutines and deactivates the object after 1.5 s. Effects are loaded from Resources,
 * parented under this unit's anchor transforms, and removed through FightController.SelfDestroy or
 * Destroy.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightUnit46 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Local start position for Move: the unit appears 5 units along +x from its parent's origin
    /// and slides to standPoint.
    /// </summary>
    Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Resting local position; Stand snaps here and Move ends here.
    /// </summary>
    Vector3 standPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// Anchors for weaponOrder 0; Attack spawns one beam launch under each, so the array length
    /// sets how many shots appear.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Anchors for weaponOrder 1; one missile launch per entry, spaced 0.1 s apart.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Candidate impact anchors; EnemyHit, DeadEffect and DeadBlust each draw a random entry, so
    /// the array must hold at least one transform or the indexing throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Anchors for the shield flash in cases 1 and 10 when shield is true; they must be non-empty
    /// on that path.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators kept disabled by Awake and switched on only in the death branch of
    /// EnemyHit, where they play "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Animators restarted on "lastFire" at the start of every coroutine and disabled on death.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator moved between the states "normal", "hit" and "dead".
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set by SetTroop; in this class it is read only there, to pick the body colour.
    /// </summary>
    Troop troop;
    public SpriteRenderer body;

    /// <summary>
    /// Puts the animators into a known start state before any coroutine runs: breakPart frozen
    /// until death, lastFire running, and the body on "normal".
    /// </summary>
    void Awake()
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
    /// Entry animation: the unit jumps to beginPoint and then moves to standPoint. The one-second
    /// wait matches the duration passed to MoveToLocal, so the caller resumes once the slide is
    /// done.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1);
        yield return new WaitForSeconds(1);
    }
    /// <summary>
    /// Places the unit at standPoint at once with no travel; it yields a single frame so it still
    /// fits the coroutine interface.
    /// </summary>
    public IEnumerator Stand()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;
        yield return null;
    }

    /// <summary>
    /// Fires the weapon group chosen by weaponOrder; any value other than 0 or 1 plays nothing, and
    /// the coroutine ends at once.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        if (weaponOrder == 0)
        {
            // All beam launches in this group are spawned in the same frame, each with its own
            // sound, and the caller then waits a flat second; for example, three points give three
            // simultaneous beams and a 1 s wait.
            for (int i = 0; i < weapon1Points.Length; i++)
            {
                // The effect is parented with worldPositionStays false, so it sits at the anchor's
                // origin and inherits its transform; it is drawn at half scale on x and y.
                GameObject weaponEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
                weaponEffect.transform.SetParent(weapon1Points[i], false);
                weaponEffect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                weaponEffect.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // Removal is scheduled through FightController.SelfDestroy with a 1 s delay,
                // running on this component.
                StartCoroutine(FightController.SelfDestroy(weaponEffect, 1));
            }
            yield return new WaitForSeconds(1);
        }
        else if (weaponOrder == 1)
        {
            // Missiles are staggered because the 0.1 s yield sits inside the loop, so the total
            // wait is 0.1 s times the point count plus 1 s; for example, four points take 1.4 s.
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                GameObject weaponEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch"));
                weaponEffect.transform.SetParent(weapon2Points[i], false);
                weaponEffect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                weaponEffect.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(weaponEffect, 1));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Plays how this unit is struck by one enemy attack. The enemy weapon id picks the visual: a
    /// beam or wave with an optional shield flash (1, 10), a ranged shell or missile (6 to 9), a
    /// melee soldier that runs in and back (11 to 17), or a copy of the enemy's ship that rams (19,
    /// 20). Ids with no case skip straight to the death check, and whenever dead is true the death
    /// sequence runs after the switch.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }

        // A faction above 16 falls back to 0 before it reaches SwapColor.Show, so faction 20, for
        // example, draws the soldier in faction 0 colours; only the melee cases use this value.
        int faction = enemy.Faction;
        if (faction > 16) faction = 0;

        // One impact anchor is chosen per call and shared by the whole attack, including the death
        // burst. Random.Range with int arguments excludes the upper bound, so the index runs from
        // 0 to Length minus 1.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        switch (enemyWeapon.id)
        {
            case 1:
                // Shield changes only cases 1 and 10: the flash appears at a random fieldPoint
                // instead of the hit point, and the body does not play "hit".
                if (shield)
                {
                    Transform targetFieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject fieldEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    fieldEffect.transform.SetParent(targetFieldPoint, false);
                    fieldEffect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    fieldEffect.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // The first sound is the incoming shot and the second, 0.1 s later, is the
                    // field absorbing it; the whole shielded branch lasts 0.3 s.
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(fieldEffect, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    // Unshielded: the beam is stretched to full width on x, a spark burst starts
                    // at the hit point, and after 0.1 s the body flashes "hit" for 0.3 s.
                    GameObject beamEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    beamEffect.transform.SetParent(hitPoint, false);
                    beamEffect.transform.localScale = new Vector3(1f, 0.5f, 1);
                    beamEffect.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(beamEffect, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Returns the body to "normal" in both branches, even when dead is true; the death
                // block below then switches it to "dead".
                commonAnim.Play("normal");
                break;
            // Ranged shell, mirrored by the negative x scale. It starts 10 units left of the hit
            // point at a random height within ±0.1 and travels in 0.5 s to an x between -0.7 and
            // -0.5, for example (-0.6, 0.05). On arrival it is destroyed and HitEffect takes its
            // place.
            case 6:
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                // targetPosX and randomY are declared here, but every later case section of this
                // switch shares their scope, which is why cases 7 to 20 assign them without
                // declaring them.
                float targetPosX = Random.Range(-0.7f, -0.5f);
                float randomY = Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, randomY, 0);
                cannon.transform.MoveToLocal(new Vector3(targetPosX, randomY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:
                // Same flight as case 6, but the missile plays its own "fly" animation and lands
                // closer in, at an x between -0.2 and 0.0.
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                targetPosX = Random.Range(-0.2f, 0.0f);
                randomY = Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, randomY, 0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(targetPosX, randomY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same path and timing as case 6, using the fortShell prefab.
            case 8:
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                targetPosX = Random.Range(-0.7f, -0.5f);
                randomY = Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, randomY, 0);
                fort.transform.MoveToLocal(new Vector3(targetPosX, randomY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Same path and timing as case 6, using the railgunShell prefab.
            case 9:
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                targetPosX = Random.Range(-0.7f, -0.5f);
                randomY = Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, randomY, 0);
                rail.transform.MoveToLocal(new Vector3(targetPosX, randomY, 0), 0.5f);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // Mirrors case 1 with the wave prefabs and the wave sound; with shield, the flash
            // again goes to a random fieldPoint.
            case 10:
                if (shield)
                {
                    Transform targetFieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject fieldEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    fieldEffect.transform.SetParent(targetFieldPoint, false);
                    fieldEffect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    fieldEffect.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(fieldEffect, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    GameObject beamEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    beamEffect.transform.SetParent(hitPoint, false);
                    beamEffect.transform.localScale = new Vector3(1f, 0.5f, 1);
                    beamEffect.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(beamEffect, 1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Melee soldier. The prefab is picked by the enemy's unit.Mold and tinted with the
            // clamped faction; it needs a SwapColor on its root and an Animator on child 0. It
            // runs from x -7 to an x between -0.3 and -0.2 in 0.8 s, swings, and the hit lands 0.4
            // s later.
            case 11:
                string closeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(closeSoldierPath));
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                targetPosX = Random.Range(-0.3f, -0.2f);
                randomY = 0;
                // The same z of -0.01 is used for the approach and the retreat target, so the
                // soldier keeps one depth throughout.
                bladeSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(targetPosX, randomY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A killed unit stays on "hit" here; the death block after the switch then plays
                // "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }

                yield return new WaitForSeconds(0.1f);
                // A positive x scale turns the soldier around before it runs back to x -7. Its
                // removal is scheduled on the same 0.8 s as the move, and this coroutine does not
                // wait for it. Up to this point the case takes 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same run as case 11, but the hit lands 0.3 s after the swing and the body holds
            // "hit" for 0.4 s; the total before the retreat is still 1.6 s.
            case 12:
                closeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(closeSoldierPath));
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                targetPosX = Random.Range(-0.3f, -0.2f);
                randomY = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(targetPosX, randomY, -0.01f), 0.8f);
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
                axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Same timing as case 11, with a wider stop range (x between -0.4 and -0.2) and the
            // lighter blade sound.
            case 13:
                closeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(closeSoldierPath));
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                targetPosX = Random.Range(-0.4f, -0.2f);
                randomY = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(targetPosX, randomY, -0.01f), 0.8f);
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
                spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Same as case 13, stopping at an x between -0.35 and -0.2.
            case 14:
                closeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(closeSoldierPath));
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                targetPosX = Random.Range(-0.35f, -0.2f);
                randomY = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(targetPosX, randomY, -0.01f), 0.8f);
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
                daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Timing of case 12, stopping farther out at an x between -0.75 and -0.6.
            case 15:
                closeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(closeSoldierPath));
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                targetPosX = Random.Range(-0.75f, -0.6f);
                randomY = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(targetPosX, randomY, -0.01f), 0.8f);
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
                halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Timing of case 12, stopping at an x between -0.45 and -0.25.
            case 16:
                closeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(closeSoldierPath));
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                targetPosX = Random.Range(-0.45f, -0.25f);
                randomY = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(targetPosX, randomY, -0.01f), 0.8f);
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
                swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // Larger soldier at 0.75 scale, fixed height -0.1 and stop range -0.6 to -0.5; it
            // takes 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s before turning back.
            case 17:
                closeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(closeSoldierPath));
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                targetPosX = Random.Range(-0.6f, -0.5f);
                randomY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, randomY, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(targetPosX, randomY, -0.01f), 0.8f);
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
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, randomY, -0.01f), 0.8f);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Ram attack. A full fight unit prefab for the enemy's Mold is spawned, given the
            // enemy troop through IFightUnit.SetTroop, mirrored with x scale -1, and flown from x
            // -10 to an x between -1 and -0.8 at height 0.16. The prefab needs child 0 with an
            // Animator, a "lastFire" child, and a "weapon1" child that has a child of its own.
            case 19:
                string shipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(shipPath));
                ramShip.transform.SetParent(hitPoint, false);
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                targetPosX = Random.Range(-1f, -0.8f);
                randomY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, randomY, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Every Animator under the copy's lastFire node plays "lastFireBig" during the
                // approach.
                Animator[] lastFireB = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < lastFireB.Length; i++)
                {
                    lastFireB[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(targetPosX, randomY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                // The ram effect is parented to the first child of weapon1, so it follows the
                // ship. No removal of its own is scheduled; as a child it shares the ship's
                // lifetime.
                GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // A heavier burst from HitEffectBig lands 0.1 s after the ram effect appears.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The copy backs off to x -6 over 0.6 s and is removed on the same 0.6 s timer; up
                // to here the case takes 0.8 + 0.1 + 0.3 + 0.1 = 1.3 s.
                ramShip.transform.MoveToLocal(new Vector3(-6, randomY, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same ram flow as case 19 with the drill effect, a stop range of -1.2 to -1, and 0.2
            // s before impact, so 1.4 s pass before it backs off.
            case 20:
                shipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(shipPath));
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                targetPosX = Random.Range(-1.2f, -1f);
                randomY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, randomY, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] lastFireC = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                for (int i = 0; i < lastFireC.Length; i++)
                {
                    lastFireC[i].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(targetPosX, randomY, -0.01f), 0.8f);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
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
                drillShip.transform.MoveToLocal(new Vector3(-6, randomY, -0.01f), 0.6f);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }


        // Death sequence at the same hit point: a large burst, the body on "dead", the breakPart
        // animators enabled on "hurt", two staggered explosion coroutines, the lastFire animators
        // stopped, and deactivation queued. It runs for any weapon id, including ids with no case.
        if (dead)
        {
            GameObject dead1 = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            dead1.transform.SetParent(hitPoint, false);
            dead1.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            dead1.transform.GetChild(0).GetComponent<Animator>().Play("blust");

            commonAnim.Play("dead");
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect spreads five small hits at 0.25 s steps, ending at 1.25 s, and DeadBlust
            // three large ones at 0.4 s steps, ending at 1.2 s; both finish before ActiveFalse
            // turns the object off at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // EnemyHit returns right after starting these, so the caller does not wait for the 1.5
            // s deactivation.
            StartCoroutine(ActiveFalse());

        }

    }
    /// <summary>
    /// Hides the unit 1.5 s after death by deactivating the GameObject rather than destroying it.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and tints body with its raw Faction; unlike EnemyHit, no clamp above 16 is
    /// applied here. body must carry a SwapColor.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Always reports a single soldier.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Small burst at a random offset of up to 0.1 on each axis around the anchor. Because it
    /// yields on SelfDestroy, this coroutine ends only when that removal coroutine ends.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomx = Random.Range(-0.1f, 0.1f);
        float randomy = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(randomx, randomy, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }
    /// <summary>
    /// Same as HitEffect but with the larger blustS prefab, its "blust" state and the big sound;
    /// the ram attacks use it.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float randomx = Random.Range(-0.1f, 0.1f);
        float randomy = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(randomx, randomy, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }
    /// <summary>
    /// Five follow-up small hits, each at a freshly chosen random hit point after a 0.25 s pause.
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
    /// Three large bursts 0.4 s apart, each at a new random hit point. The body matches
    /// HitEffectBig, but removal starts without waiting, so the loop keeps its pace.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            hit.transform.SetParent(hitPoint, false);
            hit.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float randomx = Random.Range(-0.1f, 0.1f);
            float randomy = Random.Range(-0.1f, 0.1f);
            hit.transform.localPosition = new Vector3(randomx, randomy, 0);
            hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
        }
    }
}
