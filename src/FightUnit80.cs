/*
 * Drives the battle visuals of one fight unit: placing it, firing its own volley, reacting to
 * incoming hits and staging its destruction. A battle sequencer is expected to run the IEnumerator
 * methods as coroutines and wait on them. Each coroutine first replays the thruster animators,
 * then moves the transform or spawns effect prefabs loaded by path from Resources, parented under
 * anchor transforms so they follow the unit. EnemyHit chooses a projectile, beam, charging soldier
 * or ramming ship visual from the attacker's weapon id. If the hit is lethal it then plays a
 * staggered chain of explosions and deactivates the object 1.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements IFightUnit. The Animator and Transform arrays are filled in the Inspector before
/// Awake runs, because Awake and every coroutine index into them directly.
/// </summary>
public class FightUnit80 : MonoBehaviour, IFightUnit {

    /// <summary>
    /// Muzzle anchors. Attack spawns one smoke puff and one shell at each, in array order, so the
    /// entry count sets both the volley size and its length.
    /// </summary>
    public Transform[] weaponPoints;
    /// <summary>
    /// Candidate impact anchors. One is picked at random for each incoming hit and each death
    /// explosion, so the array needs at least one entry or the index into it fails.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Alternate impact anchors, used instead of hitPoints when the incoming hit is shielded. Needs
    /// at least one entry whenever EnemyHit gets shield true.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators. Awake disables them, and only the death branch of EnemyHit enables them
    /// and sets them to "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Thruster animators. Every coroutine replays them with "lastFire", and they are disabled on
    /// death.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main body animator, switched between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Assigned only by SetTroop, and in this class read only there, for the body tint.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Off-screen starting position for Move: 5 local units along +x from standPoint.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5, 0, 0);
    /// <summary>
    /// Resting local position. Move ends here and Stand snaps here.
    /// </summary>
    private Vector3 standPoint = new Vector3(0, 0, 0);

    /// <summary>
    /// Renderer whose SwapColor component SetTroop tints by faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Sets the visual state once, before any coroutine runs: damage animators off, thrusters on,
    /// body in "normal".
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < breakPart.Length; i++)
        {
            // Disabled here so broken parts stay hidden until the death branch of EnemyHit turns
            // them back on.
            breakPart[i].enabled = false;
        }
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
        // Plays "normal" explicitly so the body starts undamaged whatever the controller's entry
        // state is.
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Entry animation: snaps to beginPoint, then slides linearly to standPoint over 1 s. The 1 s
    /// wait makes the caller's yield last exactly as long as the slide.
    /// </summary>
    public IEnumerator Move()
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Set before MoveToLocal so the slide always starts from beginPoint, even if the unit was
        // left somewhere else.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1, EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Places the unit at standPoint with no travel. Yielding 0 resumes the caller on the next
    /// frame.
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
    /// Fires from every weaponPoints anchor 0.1 s apart, then waits 0.3 s more. With three anchors
    /// the coroutine lasts about 0.1 × 3 + 0.3 = 0.6 s.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        for (int i = 0; i < weaponPoints.Length; i++)
        {
            // The smoke is parented with worldPositionStays false so it sits at the anchor's local
            // origin, and it is handed to SelfDestroy with a 0.5 s delay.
            var weaponFog = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog")) as GameObject;
            weaponFog.transform.SetParent(weaponPoints[i], false);
            weaponFog.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            weaponFog.GetComponentInChildren<Animator>().Play("fog");
            StartCoroutine(FightController.SelfDestroy(weaponFog, 0.5f));
            // The shell starts 0.5 units behind the anchor on local -x and travels to x = -10 over
            // 1 s. That equals its SelfDestroy delay, so the handoff matches the end of its
            // travel.
            var weaponShell = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
            weaponShell.transform.SetParent(weaponPoints[i], false);
            weaponShell.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            weaponShell.transform.localPosition = new Vector3(-0.5f, 0, 0);
            weaponShell.transform.MoveToLocal(new Vector3(-10, 0, 0), 1, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            StartCoroutine(FightController.SelfDestroy(weaponShell, 1f));
            // Staggers the anchors 0.1 s apart so each shot and cannon sound starts separately.
            yield return new WaitForSeconds(0.1f);
        }
        // A 0.3 s tail so the caller resumes only after the last shell has been in flight for a
        // while.
        yield return new WaitForSeconds(0.3f);
    }

    // 敌方单位对本单位进行攻击
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        // Plays one incoming hit: picks an impact anchor, runs the visual selected by
        // enemyWeapon.id, then runs the destruction sequence if dead is true. Each path starts by
        // replaying the thruster animation, as the other coroutines do.
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Random.Range with int bounds excludes the upper bound, so with 4 hit points the index is
        // 0 to 3.
        Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
        // Faction values above 16 are replaced by 0 before tinting spawned soldiers. For example,
        // 20 becomes 0 and 5 stays 5. SetTroop applies no such limit to this unit's own tint.
        int flag = enemy.Faction;
        if (flag > 16)
            flag = 0;
        // A shielded hit swaps the hitPoints pick for a fieldPoints anchor. Only ids 6 to 9 also
        // add the shield visual.
        if (shield)
        {
            hitPoint = fieldPoints[UnityEngine.Random.Range(0, fieldPoints.Length)];
        }
        // Ids outside the listed cases, for example 18, play no attack visual and leave commonAnim
        // untouched. The death branch after the switch still runs when dead is true.
        switch (enemyWeapon.id)
        {
            // Instant hit with no travel. The effect and HitEffect start together, the body
            // switches to "hit" 0.1 s later and back to "normal" after another 0.3 s, about 0.4 s
            // in total.
            case 1:
                // 距离攻击，枪类
                GameObject spear = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit")) as GameObject;
                spear.transform.SetParent(hitPoint, false);
                // Non-uniform scale stretches the effect along x to twice its y scale.
                spear.transform.localScale = new Vector3(1f, 0.5f, 1f);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                // HitEffect runs alongside without being awaited, so its 0.7 s burst continues
                // past the end of this branch.
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // SelfDestroy gets 1 s, longer than the 0.3 s left in this branch, so the effect
                // outlives the branch.
                StartCoroutine(FightController.SelfDestroy(spear, 1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            // The shell is launched from x = -10 relative to the hit point. It flies for 0.5 s to
            // a random stop just short of the hit point, between -0.7 and -0.5 on x and within
            // ±0.1 on y, and keeps the same y for the whole flight.
            case 6:
                // 距离攻击，炮类
                GameObject cannon = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint, false);
                // Negative x scale mirrors this shell relative to the ones fired in Attack, which
                // travel the opposite way.
                cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // Float Random.Range includes both ends, so ranX1 can be exactly -0.7 or -0.5.
                float ranX1 = UnityEngine.Random.Range(-0.7f, -0.5f);
                float ranY1 = UnityEngine.Random.Range(-0.1f, 0.1f);
                cannon.transform.localPosition = new Vector3(-10, ranY1, 0);
                cannon.transform.MoveToLocal(new Vector3(ranX1, ranY1, 0), 0.5f, EasingEquations.Linear);
                // Waits out the full flight before the impact burst and removal.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // The shell is destroyed directly on arrival, in the same frame the impact burst
                // starts.
                Destroy(cannon);
                // With a shield, the field effect plays for 0.5 s and the body never enters "hit".
                // Without one, the body shows "hit" for 0.3 s. The branch lasts 1.0 s shielded or
                // 0.8 s unshielded.
                if (shield)
                {
                    GameObject field = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    // The field's SelfDestroy delay matches the 0.5 s wait below.
                    StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Resets to "normal" even when dead is true. The death branch after the switch
                // then plays "dead", which replaces it.
                commonAnim.Play("normal");
                break;
            // Same flight timing as id 6, but the missile also plays its own "fly" animation and
            // stops closer to the hit point, with x between -0.2 and 0.
            case 7:
                // 距离攻击，导弹类
                GameObject missle = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint, false);
                missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float ranX2 = UnityEngine.Random.Range(-0.2f, 0f);
                float ranY2 = UnityEngine.Random.Range(-0.1f, 0.1f);
                missle.transform.localPosition = new Vector3(-10, ranY2, 0);
                // The flight animation starts before the move so it runs for the full 0.5 s.
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(ranX2, ranY2, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                // Shield handling and timing are identical to id 6.
                if (shield)
                {
                    GameObject field = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Same sequence, timing and stop range as id 6, with a different projectile prefab.
            case 8:
                // 距离攻击，炮类
                GameObject fort = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint, false);
                fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float ranX3 = UnityEngine.Random.Range(-0.7f, -0.5f);
                float ranY3 = UnityEngine.Random.Range(-0.1f, 0.1f);
                fort.transform.localPosition = new Vector3(-10, ranY3, 0);
                fort.transform.MoveToLocal(new Vector3(ranX3, ranY3, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                if (shield)
                {
                    GameObject field = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Same sequence, timing and stop range as id 6, with another projectile prefab.
            case 9:
                // 距离攻击，炮类
                GameObject rail = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell")) as GameObject;
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint, false);
                rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                float ranX4 = UnityEngine.Random.Range(-0.7f, -0.5f);
                float ranY4 = UnityEngine.Random.Range(-0.1f, 0.1f);
                rail.transform.localPosition = new Vector3(-10, ranY4, 0);
                rail.transform.MoveToLocal(new Vector3(ranX4, ranY4, 0), 0.5f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                if (shield)
                {
                    GameObject field = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField")) as GameObject;
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.5f));
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            // Same timing as id 1 (0.1 s plus 0.3 s), with a different effect prefab and sound.
            case 10:
                // 距离攻击，魔法类
                GameObject wave = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit")) as GameObject;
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
            // Ids 11 to 17 share one path. A soldier prefab chosen by the attacker's Mold (Mold 3
            // loads ".../CloseSoldiers/unit3") is tinted with flag and runs from x = -7 to a
            // random stop in front of the hit point in 0.8 s. It then strikes, waits, turns and
            // runs back to -7 while SelfDestroy counts down 0.8 s.
            case 11:
                // 近战攻击，大刀类
                string path11 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = GameObject.Instantiate(Resources.Load(path11)) as GameObject;
                bladeSoldier.transform.SetParent(hitPoint, false);
                bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                // Show receives the limited flag, not the raw faction.
                bladeSoldier.GetComponent<SwapColor>().Show(flag);
                float ranX11 = UnityEngine.Random.Range(-0.3f, -0.2f);
                float ranY11 = 0;
                // The z of -0.01 keeps the soldier slightly in front of the hit point's plane
                // during both moves.
                bladeSoldier.transform.localPosition = new Vector3(-7, ranY11, -0.01f);
                // Animations are driven on child 0, while tinting uses the SwapColor on the root.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(ranX11, ranY11, -0.01f), 0.8f, EasingEquations.Linear);
                // The wait equals the move time, so "attack" starts exactly on arrival.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                // For id 11 the impact lands 0.4 s into the swing and the body then holds "hit"
                // for 0.3 s. That gives 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s before the retreat starts.
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A lethal hit leaves the body in "hit" so the death branch can switch it straight
                // to "dead".
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Flipping the x scale from -0.5 to 0.5 turns the soldier around for the retreat.
                bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7, ranY11, -0.01f), 0.8f, EasingEquations.Linear);
                // The branch ends without waiting for the 0.8 s retreat, so any death sequence
                // starts while the soldier is still running back.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                break;
            // Same as id 11 except the swing sound and timing: the impact comes 0.3 s into the
            // swing and "hit" is held 0.4 s.
            case 12:
                // 近战攻击，斧头类
                string path12 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = GameObject.Instantiate(Resources.Load(path12)) as GameObject;
                axeSoldier.transform.SetParent(hitPoint, false);
                axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                axeSoldier.GetComponent<SwapColor>().Show(flag);
                float ranX12 = UnityEngine.Random.Range(-0.3f, -0.2f);
                float ranY12 = 0;
                axeSoldier.transform.localPosition = new Vector3(-7, ranY12, -0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(ranX12, ranY12, -0.01f), 0.8f, EasingEquations.Linear);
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
                axeSoldier.transform.MoveToLocal(new Vector3(-7, ranY12, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                break;
            // Same as id 11 except the swing sound and a wider stop range, -0.4 to -0.2.
            case 13:
                // 近战攻击，长枪类
                string path13 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = GameObject.Instantiate(Resources.Load(path13)) as GameObject;
                spearSoldier.transform.SetParent(hitPoint, false);
                spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                spearSoldier.GetComponent<SwapColor>().Show(flag);
                float ranX13 = UnityEngine.Random.Range(-0.4f, -0.2f);
                float ranY13 = 0;
                spearSoldier.transform.localPosition = new Vector3(-7, ranY13, -0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(ranX13, ranY13, -0.01f), 0.8f, EasingEquations.Linear);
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
                spearSoldier.transform.MoveToLocal(new Vector3(-7, ranY13, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                break;
            // Same as id 11 except the swing sound and a stop range of -0.35 to -0.2.
            case 14:
                // 近战攻击，匕首类
                string path14 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = GameObject.Instantiate(Resources.Load(path14)) as GameObject;
                daggerSoldier.transform.SetParent(hitPoint, false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                daggerSoldier.GetComponent<SwapColor>().Show(flag);
                float ranX14 = UnityEngine.Random.Range(-0.35f, -0.2f);
                float ranY14 = 0;
                daggerSoldier.transform.localPosition = new Vector3(-7, ranY14, -0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(ranX14, ranY14, -0.01f), 0.8f, EasingEquations.Linear);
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
                daggerSoldier.transform.MoveToLocal(new Vector3(-7, ranY14, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                break;
            // Same timing as id 12 (0.3 s to impact, 0.4 s in "hit"), with a stop further back,
            // -0.75 to -0.6.
            case 15:
                // 近战攻击，长刀类
                string path15 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = GameObject.Instantiate(Resources.Load(path15)) as GameObject;
                halberdSoldier.transform.SetParent(hitPoint, false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                halberdSoldier.GetComponent<SwapColor>().Show(flag);
                float ranX15 = UnityEngine.Random.Range(-0.75f, -0.6f);
                float ranY15 = 0;
                halberdSoldier.transform.localPosition = new Vector3(-7, ranY15, -0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(ranX15, ranY15, -0.01f), 0.8f, EasingEquations.Linear);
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
                halberdSoldier.transform.MoveToLocal(new Vector3(-7, ranY15, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                break;
            // Same timing as id 12, with a stop range of -0.45 to -0.25.
            case 16:
                // 近战攻击，长剑类
                string path16 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = GameObject.Instantiate(Resources.Load(path16)) as GameObject;
                swordSoldier.transform.SetParent(hitPoint, false);
                swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                swordSoldier.GetComponent<SwapColor>().Show(flag);
                float ranX16 = UnityEngine.Random.Range(-0.45f, -0.25f);
                float ranY16 = 0;
                swordSoldier.transform.localPosition = new Vector3(-7, ranY16, -0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(ranX16, ranY16, -0.01f), 0.8f, EasingEquations.Linear);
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
                swordSoldier.transform.MoveToLocal(new Vector3(-7, ranY16, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                break;
            // A larger soldier: scale 0.75 instead of 0.5 and y fixed at -0.1. The impact comes
            // 0.4 s into the swing and "hit" is held 0.4 s.
            case 17:
                // 近战攻击，泰坦剑类
                string path17 = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = GameObject.Instantiate(Resources.Load(path17)) as GameObject;
                titanSoldier.transform.SetParent(hitPoint, false);
                titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                titanSoldier.GetComponent<SwapColor>().Show(flag);
                float ranX17 = UnityEngine.Random.Range(-0.6f, -0.5f);
                float ranY17 = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7, ranY17, -0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(ranX17, ranY17, -0.01f), 0.8f, EasingEquations.Linear);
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
                // The retreat flip keeps the larger 0.75 size.
                titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7, ranY17, -0.01f), 0.8f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                break;
            // Instead of a soldier, a full fight-unit prefab for the attacker's Mold is spawned.
            // It is flown in from x = -10 to a stop between -1 and -0.8 at a fixed y of 0.16.
            case 19:
                // 近战攻击，冲撞船类
                string path19 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = GameObject.Instantiate(Resources.Load(path19)) as GameObject;
                ramShip.transform.SetParent(hitPoint, false);
                // Scale -1 mirrors the whole ship at full size, unlike the 0.5-scaled soldiers.
                ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                // The spawned ship receives the attacker's troop through its own
                // IFightUnit.SetTroop.
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ranX19 = UnityEngine.Random.Range(-1f, -0.8f);
                float ranY19 = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10, ranY19, -0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Requires child 0 of the ship to contain a child named "lastFire". Every Animator
                // under it plays "lastFireBig" during the approach.
                foreach (var item in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ranX19, ranY19, -0.01f), 0.8f, EasingEquations.Linear);
                // The wait matches the 0.8 s approach, so contact effects start on arrival.
                yield return new WaitForSeconds(0.8f);
                // 冲撞作用效果
                var ramEffect = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")) as GameObject;
                // The impact effect is parented under the first child of the ship's "weapon1"
                // transform, so it moves with the ship.
                ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Uses the larger burst instead of HitEffect, 0.1 s after contact.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if (!dead)
                {
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The retreat is shorter than the soldiers': to x = -6 in 0.6 s, with the
                // SelfDestroy delay matched to that 0.6 s.
                ramShip.transform.MoveToLocal(new Vector3(-6, ranY19, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                break;
            // Same as id 19 except for the drill effect, a stop range of -1.2 to -1, and a 0.2 s
            // delay before the burst.
            case 20:
                // 近战攻击，钻头船类
                string path20 = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = GameObject.Instantiate(Resources.Load(path20)) as GameObject;
                drillShip.transform.SetParent(hitPoint, false);
                drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float ranX20 = UnityEngine.Random.Range(-1.2f, -1f);
                float ranY20 = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10, ranY20, -0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                foreach (var item in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                {
                    item.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(ranX20, ranY20, -0.01f), 0.8f, EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // 冲撞作用效果
                var ramEffect2 = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")) as GameObject;
                ramEffect2.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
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
                drillShip.transform.MoveToLocal(new Vector3(-6, ranY20, -0.01f), 0.6f, EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                break;
        }
        // Runs after whichever visual played. The explosion, the "dead" animation and the
        // break-part animations all start in the same frame.
        if (dead)
        {
            var blust1 = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust1.transform.SetParent(hitPoint, false);
            blust1.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blust1.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Break parts are enabled before Play because Awake left these Animators disabled.
            for (int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect and DeadBlust run in parallel with the 1.5 s ActiveFalse timer.
            // DeadEffect spawns its fifth hit at 1.25 s and DeadBlust its third burst at 1.2 s,
            // both before deactivation.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            for (int i = 0; i < lastFire.Length; i++)
            {
                // Thruster animators are disabled so the destroyed hull shows no engine animation.
                lastFire[i].enabled = false;
            }
            // EnemyHit returns right after starting these coroutines, so a caller yielding on it
            // does not wait for the 1.5 s destruction sequence.
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the whole unit 1.5 s after death. Once the GameObject is inactive, Unity stops any
    /// coroutines still running on this component.
    /// </summary>
    IEnumerator ActiveFalse()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores the troop and tints the body with its Faction as is, unlike the limited flag used for
    /// attacker soldiers in EnemyHit.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Fixed count: IFightUnit callers see this unit as a single soldier.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }

    /// <summary>
    /// Small impact burst at a random offset within ±0.1 of the anchor. It yields on SelfDestroy
    /// with a 0.7 s delay, but callers start it without waiting.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        var hit = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(ranX, ranY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// Same placement and delay as HitEffect, but with the "blustS" prefab, its "blust" animation
    /// and the larger sound. Used for ship rams.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        var hit = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
        float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(ranX, ranY, 0);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    /// <summary>
    /// Five small hits at 0.25 s spacing (0.25, 0.5, 0.75, 1.0 and 1.25 s). Each one lands on a
    /// freshly chosen hitPoints anchor, so they scatter across the hull.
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
    /// Three larger bursts at 0.4 s spacing (0.4, 0.8 and 1.2 s), interleaved with DeadEffect's
    /// hits.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            var hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
            // Same setup as HitEffectBig, but SelfDestroy is started without waiting, so the next
            // burst's 0.4 s timer is not delayed by this burst's 0.7 s.
            var blustS = GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS")) as GameObject;
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blustS.transform.SetParent(hitPoint, false);
            blustS.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
            float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
            blustS.transform.localPosition = new Vector3(ranX, ranY, 0);
            blustS.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(blustS, 0.7f));
        }
    }
}
