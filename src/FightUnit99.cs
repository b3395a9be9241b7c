/*
 * Plays the battle-scene animation for one unit: gliding in, standing, firing its second weapon,
 * and reacting to incoming attacks, with a destruction sequence when a hit is fatal. Each public
 * coroutine first restarts the lastFire animators and then drives the unit's own Transform and
 * commonAnim. It also spawns effect prefabs from Resources under the point transforms set in the
 * inspector. EnemyHit picks an effect routine from the attacker's weapon id and reuses one
 * randomly chosen hit point for the whole exchange. When dead is true it follows up with a blast,
 * break-part animations, two timed explosion loops and deactivation. The waits inside each
 * coroutine set the length of its action, so a caller that yields on it sees the animation's full
 * duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements IFightUnit; EnemyHit calls SetTroop on the same interface when it spawns the ship
/// prefabs for attacker ids 19 and 20.
/// </summary>
public class FightUnit99 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Launch points for Attack with weaponOrder 1; one missile launch effect is spawned per entry,
    /// 0.1 s apart.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Spots where incoming hits land; EnemyHit picks one at random per call and the death loops
    /// pick afresh each time. The array needs at least one entry, because with an empty array
    /// Random.Range(0, 0) returns 0, which is out of range.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Parents for the shield field effects of weapon ids 1 and 10 when the hit is blocked; it must
    /// be non-empty for those cases.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators kept disabled from Awake until a fatal hit enables them and plays their
    /// hurt state.
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Animators restarted on their lastFire state at the start of every public coroutine and
    /// switched off on death.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Main animator of the unit; the states used here are normal, hit and dead.
    /// </summary>
    public Animator commonAnim;

    /// <summary>
    /// Troop given by SetTroop; its Faction picks the body colour.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Renderer whose SwapColor component is recoloured in SetTroop.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Local position Move starts from: five units along local x from standPoint, so the unit
    /// glides in from that side.
    /// </summary>
    Vector3 beginPoint = new Vector3(5,0,0);
    /// <summary>
    /// Local resting position, used by Move as its target and by Stand directly.
    /// </summary>
    Vector3 standPoint = new Vector3(0,0,0);

    /// <summary>
    /// Sets the idle look before any coroutine runs: damage parts frozen, lastFire animators
    /// running and the body on its normal state.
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
    /// Places the unit at beginPoint and calls MoveToLocal toward standPoint with a 1 second
    /// duration and linear easing. It then waits that same second, so a caller yielding on Move
    /// resumes once the glide's time has passed. Example: going from (5,0,0) to (0,0,0) in 1 s
    /// covers 5 units along x.
    /// </summary>
    public IEnumerator Move()
    {
        for(int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Setting the position first makes every Move start from the same place, whatever the
        // unit's previous position.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Snaps to standPoint with no movement; yield return 0 waits one frame, so the coroutine still
    /// spans a frame.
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
    /// Only weaponOrder 1 has an animation; any other value ends the coroutine right after
    /// restarting lastFire. With weaponOrder 1 and three launch points it takes 3 × 0.1 s plus the
    /// closing 1 s, 1.3 s in all.
    /// </summary>
    public IEnumerator Attack(int weaponOrder)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        if (weaponOrder == 1)
        {
            for (int i = 0; i < weapon2Points.Length; i++)
            {
                // Each launch spawns its own prefab instance and parents it without keeping world
                // position, so it sits at the point's origin. It is set to half scale in x and y
                // and handed to SelfDestroy with a 1 second delay.
                GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleLaunch"));
                effect.transform.SetParent(weapon2Points[i], false);
                effect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                effect.GetComponent<Animator>().Play("launch");
                SoundController.Instance.PlaySound("Effect/Fight/missileLaunch");
                StartCoroutine(FightController.SelfDestroy(effect, 1f));
                // The 0.1 s wait staggers the launches and their sounds instead of firing them all
                // in one frame.
                yield return new WaitForSeconds(0.1f);
            }
            // An extra second after the last launch before the coroutine ends.
            yield return new WaitForSeconds(1f);
        }

    }
    /// <summary>
    /// Animates one incoming attack from enemy, using enemyWeapon.id to choose the effect; ids
    /// without a case skip straight to the death check. shield is read only by ids 1 and 10. dead
    /// keeps the body from returning to normal in the melee and ship cases and triggers the
    /// destruction block at the end. Timing per id comes from the waits inside each case, e.g. 0.5
    /// + 0.3 = 0.8 s for ids 6 to 9.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge)
    {
        for (int i = 0; i < lastFire.Length; i++)
        {
            lastFire[i].Play("lastFire");
        }
        // Faction values above 16 fall back to 0 before being passed to SwapColor.Show for melee
        // soldiers, e.g. 17 becomes 0 while 16 is kept. Values of 16 or less, negatives included,
        // pass through unchanged.
        int fac = enemy.Faction;
        if (fac > 16)
        {
            fac = 0;
        }
        // Chosen once, so the impact, the hit effect and any death blast all land on the same
        // point.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        switch (enemyWeapon.id)
        {
            // Beam: a blocked hit shows a field at a random field point instead of the impact,
            // with no hit animation on the body. In both branches the body returns to normal
            // afterwards, even when dead, before the death block switches it to dead.
            case 1:
                if (shield)
                {
                    // The field point is picked separately from hitPoint.
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    field.transform.SetParent(fieldPoint, false);
                    field.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                    field.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // The second sound follows the first by 0.1 s; the field gets 0.6 s in
                    // SelfDestroy, and the branch takes 0.3 s in all.
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy(field, 0.6f));
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    // Unblocked: the beam hit is stretched to full x scale (1 against 0.5 in y),
                    // and the small hit effect starts at once alongside it.
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(1, 0.5f, 1);
                    field.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy(field, 1f));
                    // The body enters hit 0.1 s after the impact and holds it for 0.3 s.
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;
            case 6://电子炮弹
                {
                    // Projectile ids 6, 8 and 9 share one pattern and differ only in prefab. The
                    // negative x scale mirrors the shell, which starts 10 units along negative
                    // local x of hitPoint at a random height within ±0.1. It moves over 0.5 s to a
                    // random x between -0.7 and -0.5 at that same height.
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float ranX = Random.Range(-0.7f, -0.5f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    field.transform.localPosition = new Vector3(-10, ranY, 0);
                    field.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                    // After the 0.5 s flight the shell is destroyed at once and replaced by the
                    // hit effect, so its arrival and the impact coincide.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(field);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            case 7://导弹
                {
                    // Same flight as ids 6, 8 and 9, but the missile plays its fly animation and
                    // stops closer, at a random x between -0.2 and 0.
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float ranX = Random.Range(-0.2f, 0.0f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    field.transform.localPosition = new Vector3(-10, ranY, 0);
                    field.GetComponent<Animator>().Play("fly");
                    field.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(field);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            case 8://毁灭者炮弹
                {
                    // Same flight and timing as id 6, with the fortShell prefab.
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float ranX = Random.Range(-0.7f, -0.5f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    field.transform.localPosition = new Vector3(-10, ranY, 0);
                    field.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(field);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            case 9://轨道炮
                {
                    // Same flight and timing as id 6, with the railgunShell prefab.
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(-0.5f, 0.5f, 1);
                    float ranX = Random.Range(-0.7f, -0.5f);
                    float ranY = Random.Range(-0.1f, 0.1f);
                    field.transform.localPosition = new Vector3(-10, ranY, 0);
                    field.transform.MoveToLocal(new Vector3(ranX, ranY, 0), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(field);
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                }
                break;
            case 10:
                // Same structure and timings as id 1, using wave prefabs and the wave sound in
                // place of the beam ones; the blocked branch still plays the beamField sound
                // second.
                if (shield)
                {
                    Transform fieldPoint = fieldPoints[Random.Range(0, fieldPoints.Length)];
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    field.transform.SetParent(fieldPoint, false);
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
                    GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    field.transform.SetParent(hitPoint, false);
                    field.transform.localScale = new Vector3(1, 0.5f, 1);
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
            case 11://Blade Soldier
                {
                    // Melee ids 11 to 17 load a soldier prefab by the enemy unit's Mold number and
                    // tint it by the clamped faction. The soldier runs in from x = -7 under
                    // hitPoint, mirrored by the negative x scale. The prefab needs SwapColor on
                    // its root and an Animator on its first child. Order: charge 0.8 s, attack,
                    // wait, hit, wait, then turn round and run back to -7 over 0.8 s, which the
                    // coroutine does not wait for. Example for id 11: 0.8 + 0.4 + 0.3 + 0.1 = 1.6
                    // s before the death check.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject effect = (GameObject)Instantiate(Resources.Load(path));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    effect.GetComponent<SwapColor>().Show(fac);
                    // The stop point's x range differs per soldier type, e.g. -0.3 to -0.2 here
                    // and -0.75 to -0.6 for id 15; y stays at 0.
                    float ranX = Random.Range(-0.3f, -0.2f);
                    float ranY = 0;
                    effect.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // When the hit is fatal the body stays on hit here, and the death block
                    // switches it to dead.
                    if(!dead)
                    commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // Setting x scale positive turns the soldier round before it runs back out.
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    // SelfDestroy gets the same 0.8 s as the retreat move.
                    StartCoroutine(FightController.SelfDestroy(effect, 0.8f));
                }
                break;
            case 12://Axe Soldier
                {
                    // Same as id 11 except for the blade sound and the split of waits: 0.3 s
                    // before the hit and 0.4 s after, so the total stays 1.6 s.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject effect = (GameObject)Instantiate(Resources.Load(path));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    effect.GetComponent<SwapColor>().Show(fac);
                    float ranX = Random.Range(-0.3f, -0.2f);
                    float ranY = 0;
                    effect.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(effect, 0.8f));
                }
                break;
            case 13://spear Soldier
                {
                    // Same as id 11 apart from the stop range, -0.4 to -0.2, and the blade sound.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject effect = (GameObject)Instantiate(Resources.Load(path));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    effect.GetComponent<SwapColor>().Show(fac);
                    float ranX = Random.Range(-0.4f, -0.2f);
                    float ranY = 0;
                    effect.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(effect, 0.8f));
                }
                break;
            case 14://dagger Soldier
                {
                    // As id 13, with a stop range of -0.35 to -0.2.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject effect = (GameObject)Instantiate(Resources.Load(path));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    effect.GetComponent<SwapColor>().Show(fac);
                    float ranX = Random.Range(-0.35f, -0.2f);
                    float ranY = 0;
                    effect.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(effect, 0.8f));
                }
                break;
            case 15://halberd Soldier
                {
                    // Timed like id 12 (0.3 s then 0.4 s), with the farthest stop, between -0.75
                    // and -0.6.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject effect = (GameObject)Instantiate(Resources.Load(path));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    effect.GetComponent<SwapColor>().Show(fac);
                    float ranX = Random.Range(-0.75f, -0.6f);
                    float ranY = 0;
                    effect.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(effect, 0.8f));
                }
                break;
            case 16://sword Soldier
                {
                    // Timed like id 12, stopping between -0.45 and -0.25.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject effect = (GameObject)Instantiate(Resources.Load(path));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    effect.GetComponent<SwapColor>().Show(fac);
                    float ranX = Random.Range(-0.45f, -0.25f);
                    float ranY = 0;
                    effect.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.3f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    effect.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(effect, 0.8f));
                }
                break;
            case 17://tittan Soldier
                {
                    // Larger variant: scale 0.75 instead of 0.5, kept at 0.75 when it turns round,
                    // a fixed y of -0.1, and 0.4 s waits on both sides of the hit, so 1.7 s before
                    // the death check.
                    string path = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject effect = (GameObject)Instantiate(Resources.Load(path));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                    effect.GetComponent<SwapColor>().Show(fac);
                    float ranX = Random.Range(-0.6f, -0.5f);
                    float ranY = -0.1f;
                    effect.transform.localPosition = new Vector3(-7, ranY, -0.01f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/blade");
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.4f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    effect.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(-7, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(effect, 0.8f));
                }
                break;
            case 19://Ram ship
                {
                    // Ship attackers reuse the full fight unit prefab for the enemy's Mold and
                    // call SetTroop on its IFightUnit, so it takes the enemy's faction colour. The
                    // prefab's first child must hold an Animator, a lastFire child with animators,
                    // and a weapon1 child whose own first child anchors the ram effect.
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject effect = (GameObject)Instantiate(Resources.Load(path));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(-1f, 1f, 1f);
                    effect.GetComponent<IFightUnit>().SetTroop(enemy);
                    // The ship starts 10 units out and stops between -1.0 and -0.8, at a fixed y
                    // of 0.16.
                    float ranX = Random.Range(-1.0f, -0.8f);
                    float ranY = 0.16f;
                    effect.transform.localPosition = new Vector3(-10, ranY, -0.01f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    // This local array shadows the lastFire field and holds the spawned ship's own
                    // animators, which play lastFireBig; this unit's lastFire animators are not
                    // touched here.
                    Animator[] lastFire = effect.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach(Animator last in lastFire)
                    {
                        last.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    // The ram effect is parented under the ship's weapon, so it travels with the
                    // ship.
                    GameObject rameffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                    rameffect.transform.SetParent(effect.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    // Uses the larger blustS impact instead of the small hit effect.
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The ship backs off only to -6 in 0.6 s, with SelfDestroy on the same 0.6 s;
                    // its scale is not flipped, so it moves back without turning round.
                    effect.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(effect, 0.6f));
                }
                break;
            case 20://Drill ship
                {
                    // Same as id 19 with the drill effect, a stop between -1.2 and -1.0, and 0.2 s
                    // instead of 0.1 s between the drill and the impact.
                    string path = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject effect = (GameObject)Instantiate(Resources.Load(path));
                    effect.transform.SetParent(hitPoint, false);
                    effect.transform.localScale = new Vector3(-1f, 1f, 1f);
                    effect.GetComponent<IFightUnit>().SetTroop(enemy);
                    float ranX = Random.Range(-1.2f, -1.0f);
                    float ranY = 0.16f;
                    effect.transform.localPosition = new Vector3(-10, ranY, -0.01f);
                    effect.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    Animator[] lastFire = effect.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                    foreach (Animator last in lastFire)
                    {
                        last.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    GameObject rameffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                    rameffect.transform.SetParent(effect.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    effect.transform.MoveToLocal(new Vector3(-6f, ranY, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(effect, 0.6f));
                }
                break;
        }
        // The death block runs after whichever case played, including ids that have no case.
        if (dead)
        {
            // Large blast at the same hit point as the attack.
            GameObject field = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            field.transform.SetParent(hitPoint, false);
            field.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            field.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Damage parts, disabled since Awake, are switched on here.
            for(int i = 0; i < breakPart.Length; i++)
            {
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // The two loops run in parallel: small hits in 0.25 s steps up to 1.25 s, and big
            // blasts in 0.4 s steps up to 1.2 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Disabled Animators stop updating, so the lastFire animation halts on the destroyed
            // unit.
            for (int i = 0; i < lastFire.Length; i++)
            {
                lastFire[i].enabled = false;
            }
            // Deactivation is scheduled 1.5 s later, after the last spawn of both loops.
            StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// Deactivating the GameObject stops coroutines still running on this behaviour, so any death
    /// effects started here must be spawned within these 1.5 s.
    /// </summary>
    IEnumerator ActiveFalse() {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and recolours body from its raw Faction, without the above-16 fallback that
    /// EnemyHit applies.
    /// </summary>
    public void SetTroop(Troop t)
    {
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// Reports a fixed count of one for this unit type.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }
    /// <summary>
    /// Small impact: the hitEffect prefab at three-quarter scale, jittered by up to 0.1 in x and y
    /// around hitPoint, with its first child's animator playing hit. Yielding on SelfDestroy makes
    /// this coroutine last as long as that one; callers here start it without waiting on it.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(ranX, ranY, 0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }
    /// <summary>
    /// Same steps as HitEffect but with the blustS prefab, the bigBlust sound and the blust state;
    /// used for ship impacts.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        effect.transform.SetParent(hitPoint, false);
        effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
        float ranX = Random.Range(-0.1f, 0.1f);
        float ranY = Random.Range(-0.1f, 0.1f);
        effect.transform.localPosition = new Vector3(ranX, ranY, 0);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
    }
    /// <summary>
    /// Five small hits on freshly chosen hit points, the first after 0.25 s and the last at 1.25 s.
    /// </summary>
    IEnumerator DeadEffect()
    {
        for(int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0, hitPoints.Length)]));
        }
    }
    /// <summary>
    /// Three big blasts 0.4 s apart, the last at 1.2 s. Each repeats HitEffectBig's steps inline on
    /// a newly chosen hit point and starts SelfDestroy without waiting on it, so the loop keeps its
    /// 0.4 s rhythm.
    /// </summary>
    IEnumerator DeadBlust()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
            GameObject effect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            effect.transform.SetParent(hitPoint, false);
            effect.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            float ranX = Random.Range(-0.1f, 0.1f);
            float ranY = Random.Range(-0.1f, 0.1f);
            effect.transform.localPosition = new Vector3(ranX, ranY, 0);
            effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy(effect, 0.7f));
        }
    }
}
