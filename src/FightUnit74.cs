/*
 * Animates one unit on the battle screen: its entry, standing, firing its weapons, taking hits and
 * dying. Move, Stand, Attack and EnemyHit are coroutines, and their final waits set how long a
 * caller that yields on them is held. Awake first puts the Animators into their idle state, and
 * SetTroop tints the body. EnemyHit picks an impact anchor and branches on the attacker's weapon
 * id to play an effect, an incoming shell, a running soldier or a ramming ship, all built from
 * prefabs loaded through Resources. If dead is true, it then runs a death sequence that ends with
 * the object deactivated. The state shared across methods is the serialized anchor and Animator
 * arrays, with commonAnim moved between its normal, hit and dead states by the reaction paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SpriteUISystem;

/// <summary>
/// Implements IFightUnit, the same interface the ramming cases in EnemyHit use to hand the
/// attacking troop to the unit prefab they spawn.
/// </summary>
public class FightUnit74 : MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Attack fires one shell per entry, in array order, so the length of this array sets both the
	/// number of shells and how long Attack lasts.
	/// </summary>
	public Transform[] weaponPoints; 
    /// <summary>
    /// EnemyHit, DeadEffect and DeadBlust pick from this array at random. Random.Range with int
    /// bounds excludes the upper bound, so every index can be picked, and the array must not be
    /// empty.
    /// </summary>
    public Transform[] hitPoints;
	/// <summary>
	/// Used in place of hitPoints when an attack is shielded, so it must be non-empty whenever
	/// EnemyHit is called with shield true.
	/// </summary>
	public Transform[] fieldPoints;
	/// <summary>
	/// These Animators are disabled from Awake until death, when each one is enabled and set to its
	/// hurt state.
	/// </summary>
	public Animator[] breakPart;
    /// <summary>
    /// Every public coroutine restarts these Animators in their lastFire state, and the dead branch
    /// of EnemyHit switches them off.
    /// </summary>
    public Animator[] lastFire;
	/// <summary>
	/// The body Animator, cycled through its normal, hit and dead states by the reaction paths in
	/// EnemyHit.
	/// </summary>
	public Animator commonAnim;
	/// <summary>
	/// The local start of the entry slide, five units to the right of standPoint.
	/// </summary>
	private Vector3 beginPoint = new Vector3(5f, 0f, 0f);
	private Vector3 standPoint = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Set by SetTroop and read only there, to pick the body tint.
	/// </summary>
	private Troop troop;
	public SpriteRenderer body;
    // Use this for initialization
	private void Awake()
    {
        // Disabling each Animator holds the broken part on whatever it shows in the scene until
        // the dead branch re-enables it.
        for (int index = 0; index < breakPart.Length; index++)
        {
			breakPart [index].enabled = false;
		}
        for (int index = 0; index < lastFire.Length; index++)
        {
            lastFire[index].enabled = true;
        }
            // Starting the body in its normal state gives the hit paths a state to return to.
            commonAnim.enabled = true;
			commonAnim.Play("normal");
    }
    //进场
    public IEnumerator Move()
    {
        // Restarting the lastFire state here and at the top of Stand, Attack and EnemyHit replays
        // those animations from the start each time the unit acts.
        for (int index = 0; index < lastFire.Length; index++)
        {
            lastFire[index].Play("lastFire");
        }
        // Snapping to beginPoint before the slide makes every entry the same: it always runs from
        // (5,0,0) to (0,0,0), whatever position the unit had before.
        this.transform.localPosition = beginPoint;
        this.transform.MoveToLocal(standPoint, 1f, EasingEquations.Linear);
        // The wait uses the same 1 second given to MoveToLocal, so a caller that yields on Move is
        // held until that duration has passed.
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator Stand()
    {
        for (int index = 0; index < lastFire.Length; index++)
        {
            lastFire[index].Play("lastFire");
        }
        // Places the unit directly on its stand position with no slide, for when no entry is
        // played.
        this.transform.localPosition = standPoint;
        // yield return 0 waits one frame, so a caller can still yield on Stand like the other
        // coroutines.
        yield return 0;
    }

    public IEnumerator Attack(int weaponOrder)
    {
        for (int index = 0; index < lastFire.Length; index++)
        {
            lastFire[index].Play("lastFire");
        }
        // Fires with a 0.1 s gap between weapon points. With three points, the coroutine lasts 3 ×
        // 0.1 + 0.3 = 0.6 s.
        for (int index = 0; index < weaponPoints.Length; index++)
        {
            // The smoke puff is parented with worldPositionStays false, so it takes the weapon
            // point's local space and moves with the unit.
            GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
            fog.transform.SetParent(weaponPoints[index], false);
            fog.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            fog.GetComponentInChildren<Animator>().Play("fog");
            // The puff is handed to FightController.SelfDestroy with 0.5, a shorter value than the
            // shell's 1.
            StartCoroutine(FightController.SelfDestroy(fog, 0.5f));
            //子弹
            GameObject bullet = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
            bullet.transform.SetParent(weaponPoints[index], false);
            bullet.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            // The shell starts 0.5 left of the muzzle and is sent to x = -10 in the muzzle's local
            // space. Incoming shells in EnemyHit start from that same -10 offset.
            bullet.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
            bullet.transform.MoveToLocal(new Vector3(-10f, 0f, 0f), 1f, EasingEquations.Linear);
            SoundController.Instance.PlaySound("Effect/Fight/cannon");
            // The 1 passed to SelfDestroy matches the 1 s flight given to MoveToLocal above.
            StartCoroutine(FightController.SelfDestroy(bullet, 1f));
			// This stagger makes multiple weapon points fire one after another rather than all at
			// once.
			yield return new WaitForSeconds(0.1f);
        }
		// The final pause gives the last shell time to travel before the caller continues.
		yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Plays how this unit takes one attack. Of the inputs, the code reads enemy.Faction,
    /// enemy.unit.Mold, enemyWeapon.id, and the dead and shield flags.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
    {
        for (int index = 0; index < lastFire.Length; index++)
        {
            lastFire[index].Play("lastFire");
        }
        // This is the default impact anchor. It is replaced when shield is true, and the dead
        // branch reuses whichever anchor ends up chosen.
        Transform hitPoint = hitPoints[Random.Range(0, hitPoints.Length)];
        int faction = enemy.Faction;
        // Factions above 16 are folded to 0 before spawned soldiers are tinted, so faction 20
        // becomes 0 and faction 5 stays 5.
        if (faction > 16)
            faction = 0;
		if (shield)
			hitPoint = fieldPoints [Random.Range (0, fieldPoints.Length)];
        // The cases fall into four groups. 1 and 10 play an effect on the anchor itself, 6 to 9
        // fly a shell in from the left, 11 to 17 run a soldier in and back out, and 19 and 20
        // bring in a ship that rams. An id with no case plays no impact at all, leaving only the
        // dead branch.
        switch (enemyWeapon.id)
        {
            case 1:
                {
                    GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    spear.transform.SetParent(hitPoint, false);
                    spear.transform.localScale = new Vector3(1f, 0.5f, 1f);
                    // The effect plays in place with no travel. In this case, the shield flag only
                    // changes which anchor is used.
                    spear.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    // SelfDestroy starts only after the 0.1 s pause, so the effect's 1 s window
                    // counts from that point.
                    StartCoroutine(FightController.SelfDestroy(spear, 1f));
                    // The hit pose lasts 0.3 s and is reset to normal even when dead is true. The
                    // dead branch after the switch then overrides it.
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    commonAnim.Play("normal");
                    break;
                }
            case 6:
                {
                    GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    cannon.transform.SetParent(hitPoint, false);
                    // The negative x scale mirrors the shell horizontally compared with the shells
                    // Attack fires, which travel the other way.
                    cannon.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    // x lands the shell 0.5 to 0.7 left of the anchor, and y is shared by the
                    // start and end points, so the flight is horizontal. For example, x = -0.6 and
                    // y = 0.05 give a flight from (-10, 0.05) to (-0.6, 0.05).
                    float x = Random.Range(-0.7f, -0.5f);
                    float y = Random.Range(-0.1f, 0.1f);
                    cannon.transform.localPosition = new Vector3(-10f, y, 0f);
                    cannon.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                    // This wait matches the 0.5 s flight. The shell is then destroyed at once and
                    // the impact effect started in its place.
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(cannon);
                    // A shielded hit shows the field effect and skips the hit pose. Either branch
                    // ends with commonAnim back on normal.
                    if (shield)
                    {
                        GameObject etherField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        etherField.transform.SetParent(hitPoint, false);
                        etherField.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                        etherField.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(etherField, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("normal");
                    break;
                }
            case 7:
                {
                    GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    missle.transform.SetParent(hitPoint, false);
                    missle.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    // Missiles land closer than the shells of cases 6, 8 and 9, between 0 and 0.2
                    // left of the anchor.
                    float x = Random.Range(-0.2f, 0f);
                    float y = Random.Range(-0.1f, 0.1f);
                    missle.transform.localPosition = new Vector3(-10f, y, 0f);
                    // Unlike the shells in the other flying cases, this prefab's own Animator is
                    // set to its fly state for the trip.
                    missle.GetComponent<Animator>().Play("fly");
                    missle.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(missle);
                    if (shield)
                    {
                        GameObject etherField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        etherField.transform.SetParent(hitPoint, false);
                        etherField.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                        etherField.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(etherField, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("normal");
                    break;
                }
            case 8:
                {
                    // Same flight, landing range, shield handling and timing as case 6, with a
                    // different prefab.
                    GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    fort.transform.SetParent(hitPoint, false);
                    fort.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    float x = Random.Range(-0.7f, -0.5f);
                    float y = Random.Range(-0.1f, 0.1f);
                    fort.transform.localPosition = new Vector3(-10f, y, 0f);
                    fort.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(fort);
                    if (shield)
                    {
                        GameObject etherField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        etherField.transform.SetParent(hitPoint, false);
                        etherField.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                        etherField.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(etherField, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("normal");
                    break;
                }
            case 9:
                {
                    // Again the case 6 sequence, with this prefab and the same 0.5 to 0.7 landing
                    // range.
                    GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                    SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                    rail.transform.SetParent(hitPoint, false);
                    rail.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    float x = Random.Range(-0.7f, -0.5f);
                    float y = Random.Range(-0.1f, 0.1f);
                    rail.transform.localPosition = new Vector3(-10f, y, 0f);
                    rail.transform.MoveToLocal(new Vector3(x, y, 0f), 0.5f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.5f);
                    StartCoroutine(HitEffect(hitPoint));
                    Destroy(rail);
                    if (shield)
                    {
                        GameObject etherField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/etherField"));
                        etherField.transform.SetParent(hitPoint, false);
                        etherField.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                        etherField.GetComponent<Animator>().Play("field");
                        SoundController.Instance.PlaySound("Effect/Fight/beamField");
                        StartCoroutine(FightController.SelfDestroy(etherField, 0.5f));
                        yield return new WaitForSeconds(0.5f);
                    }
                    else
                    {
                        commonAnim.Play("hit");
                        yield return new WaitForSeconds(0.3f);
                    }
                    commonAnim.Play("normal");
                    break;
                }
            case 10:
                {
                    // Same timing as case 1, with its own prefab and sound.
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
                }
            case 11:
                {
                    // The soldier prefab is picked by the attacker's Mold, so unit<Mold> must
                    // exist under this folder for every Mold that reaches cases 11 to 17.
                    string b = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(b));
                    bladeSoldier.transform.SetParent(hitPoint, false);
                    // The soldier is mirrored to face this unit while it advances, then tinted
                    // with the folded faction.
                    bladeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    bladeSoldier.GetComponent<SwapColor>().Show(faction);
                    // The soldier starts 7 units left of the anchor at z = -0.01 and stops 0.2 to
                    // 0.3 left of it. y stays 0, so the run is horizontal.
                    float x = Random.Range(-0.3f, -0.2f);
                    float y = 0f;
                    bladeSoldier.transform.localPosition = new Vector3(-7f, y, -0.01f);
                    // The animated figure is child 0 of the prefab, so each soldier prefab needs
                    // its Animator on its first child.
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                    // Waits out the 0.8 s run before switching to the attack animation.
                    yield return new WaitForSeconds(0.8f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                    SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                    // The impact comes 0.4 s after the swing starts. Run, strike, hit pose and
                    // pause add up to 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s before the retreat begins.
                    yield return new WaitForSeconds(0.4f);
                    StartCoroutine(HitEffect(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    // When dead is true, the hit pose is left in place so the dead state follows
                    // it directly.
                    if(!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    // Setting the x scale back to positive turns the soldier around before it runs
                    // back out to x = -7.
                    bladeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    bladeSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                    // SelfDestroy gets the 0.8 retreat duration. EnemyHit does not wait for the
                    // retreat, so the dead branch can start while the soldier is still leaving.
                    StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
                    break;
                }
            case 12:
                {
                    string b = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(b));
                    axeSoldier.transform.SetParent(hitPoint, false);
                    axeSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    axeSoldier.GetComponent<SwapColor>().Show(faction);
                    // Same sequence as case 11, except for the strike sound and the 0.3 s and 0.4
                    // s waits around the impact, which are swapped.
                    float x = Random.Range(-0.3f, -0.2f);
                    float y = 0f;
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
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    axeSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    axeSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
                    break;
                }
            case 13:
                {
                    string b = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(b));
                    spearSoldier.transform.SetParent(hitPoint, false);
                    spearSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    spearSoldier.GetComponent<SwapColor>().Show(faction);
                    // Spear soldiers stop a little farther out, 0.2 to 0.4 left of the anchor.
                    float x = Random.Range(-0.4f, -0.2f);
                    float y = 0f;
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
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    spearSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    spearSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
                    break;
                }
            case 14:
                {
                    string b = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(b));
                    daggerSoldier.transform.SetParent(hitPoint, false);
                    daggerSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    daggerSoldier.GetComponent<SwapColor>().Show(faction);
                    // Dagger soldiers stop 0.2 to 0.35 left of the anchor. Otherwise this matches
                    // case 13, apart from the strike sound.
                    float x = Random.Range(-0.35f, -0.2f);
                    float y = 0f;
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
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    daggerSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    daggerSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
                    break;
                }
            case 15:
                {
                    string b = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(b));
                    halberdSoldier.transform.SetParent(hitPoint, false);
                    halberdSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    halberdSoldier.GetComponent<SwapColor>().Show(faction);
                    // Halberd soldiers stop farthest out, 0.6 to 0.75 left of the anchor, with the
                    // case 12 order of waits.
                    float x = Random.Range(-0.75f, -0.6f);
                    float y = 0f;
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
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    halberdSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    halberdSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
                    break;
                }
            case 16:
                {
                    string b = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(b));
                    swordSoldier.transform.SetParent(hitPoint, false);
                    swordSoldier.transform.localScale = new Vector3(-0.5f, 0.5f, 1f);
                    swordSoldier.GetComponent<SwapColor>().Show(faction);
                    // Sword soldiers stop 0.25 to 0.45 left of the anchor, with the case 12 order
                    // of waits.
                    float x = Random.Range(-0.45f, -0.25f);
                    float y = 0f;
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
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    swordSoldier.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    swordSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
                    break;
                }
            case 17:
                {
                    string b = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                    GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(b));
                    titanSoldier.transform.SetParent(hitPoint, false);
                    // This soldier is larger, at 0.75 instead of 0.5, and its path is lowered to y
                    // = -0.1. The flip before the retreat keeps the 0.75 size.
                    titanSoldier.transform.localScale = new Vector3(-0.75f, 0.75f, 1f);
                    titanSoldier.GetComponent<SwapColor>().Show(faction);
                    float x = Random.Range(-0.6f, -0.5f);
                    float y = -0.1f;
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
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    titanSoldier.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                    titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    titanSoldier.transform.MoveToLocal(new Vector3(-7f, y, -0.01f), 0.8f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
                    break;
                }
            case 19:
                {
                    // Spawns a whole fight-unit prefab for the attacker's Mold and calls its
                    // SetTroop with enemy, so that prefab must carry an IFightUnit component.
                    string b = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject ramShip = (GameObject)Instantiate(Resources.Load(b));
                    ramShip.transform.SetParent(hitPoint, false);
                    // The ship is mirrored at full scale to face this unit. It is never flipped
                    // back, so it backs away on the retreat.
                    ramShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                    ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    // The ship starts at x = -10 like the shells and stops 0.8 to 1 left of the
                    // anchor, at a fixed height of 0.16.
                    float x = Random.Range(-1f, -0.8f);
                    float y = 0.16f;
                    ramShip.transform.localPosition = new Vector3(-10f, y, -0.01f);
                    ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    // Child 0 of the ship must have a child named lastFire, because Transform.Find
                    // returns null when the name is missing. Every Animator under it is switched
                    // to the lastFireBig state.
                    foreach (Animator nextAnim in ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    {
                        nextAnim.Play("lastFireBig");
                    }
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    ramShip.transform.MoveToLocal(new Vector3(x, y, -0.01f), 0.8f, EasingEquations.Linear);
                    yield return new WaitForSeconds(0.8f);
                    GameObject ramEffect = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                      // The ram effect is attached under child 0, weapon1, then that transform's
                      // first child, so it moves with the ship on the way back.
                      ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
                    SoundController.Instance.PlaySound("Effect/Fight/ram");
                    yield return new WaitForSeconds(0.1f);
                    // Uses the larger blustS explosion in place of the small hit effect.
                    StartCoroutine(HitEffectBig(hitPoint));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    // The ship backs off only to x = -6, not to its -10 start, in 0.6 s, and
                    // SelfDestroy is given that same 0.6.
                    ramShip.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
                    break;
                }
            case 20:
                {
                    string b = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                    GameObject drillShip = (GameObject)Instantiate(Resources.Load(b));
                    drillShip.transform.SetParent(hitPoint, false);
                    drillShip.transform.localScale = new Vector3(-1f, 1f, 1f);
                    drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                    // Works like case 19, but the ship stops 1 to 1.2 left of the anchor and waits
                    // 0.2 s rather than 0.1 between the drill effect and the impact.
                    float x = Random.Range(-1.2f, -1f);
                    float y = 0.16f;
                    drillShip.transform.localPosition = new Vector3(-10f, y, -0.01f);
                    drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                    foreach (Animator nextAnim in drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>())
                    {
                        nextAnim.Play("lastFireBig");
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
                    if (!dead)
                        commonAnim.Play("normal");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/assault");
                    drillShip.transform.MoveToLocal(new Vector3(-6f, y, -0.01f), 0.6f, EasingEquations.Linear);
                    StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
                    break;
                }
        }
        // Runs after whichever case played, so the death effects follow the impact sequence, while
        // soldier or ship retreats may still be moving alongside them.
        if (dead)
        {
            // The large explosion sits on the same anchor as the impact, including a fieldPoints
            // anchor when shield was true.
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint, false);
            blust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
			// Each broken part is enabled before Play, since Awake disabled them and a disabled
			// Animator does not advance its states.
			for (int index = 0; index < this.breakPart.Length; index++)
            {
				breakPart [index].enabled = true;
				breakPart[index].Play ("hurt");
			}
			// These two run side by side: five small hits every 0.25 s, ending at 1.25 s, and
			// three big explosions every 0.4 s, ending at 1.2 s.
			StartCoroutine (DeadEffect ());
			StartCoroutine (DeadBlust ());
            // Disabling the exhaust Animators leaves each one stopped on its current frame.
            for (int index = 0; index < lastFire.Length; index++)
            {
                lastFire[index].enabled = false;
            }
            // Deactivation at 1.5 s comes after both loops have finished. Unity stops a
            // component's coroutines once its GameObject becomes inactive, so a shorter delay
            // would cut the last explosions off.
            StartCoroutine(ActiveFalse());
        }
    }

	/// <summary>
	/// Hides the whole unit 1.5 s after the dead branch of EnemyHit starts it.
	/// </summary>
	private IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds(1.5f);
		this.gameObject.SetActive (false);

	}

    /// <summary>
    /// Stores the troop and tints body through its SwapColor component with the raw faction. The
    /// soldiers in EnemyHit, by contrast, get factions above 16 folded to 0.
    /// </summary>
    public void SetTroop(Troop t)
    {
        this.troop = t;
        this.body.GetComponent<SwapColor>().Show(this.troop.Faction);
    }

    /// <summary>
    /// Returns a fixed count of 1, whatever troop has been set.
    /// </summary>
    public int SoldierNum()
    {
        return 1;
    }


    //击打特效
    private IEnumerator HitEffect(Transform hitPoint)
    {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(x, y, 0f);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }
    //大击打特效
    private IEnumerator HitEffectBig(Transform hitPoint)
    {
        GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        hit.transform.SetParent(hitPoint, false);
        hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
        float x = Random.Range(-0.1f, 0.1f);
        float y = Random.Range(-0.1f, 0.1f);
        hit.transform.localPosition = new Vector3(x, y, 0f);
        hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
    }

    private IEnumerator DeadEffect()
    {
        // The wait comes before each hit, so the first lands 0.25 s after death and the fifth at
        // 1.25 s, each at a freshly chosen hit point.
        for (int index = 0; index < 5; index++)
        {
            yield return new WaitForSeconds(0.25f);
			StartCoroutine(this.HitEffect(this.hitPoints[UnityEngine.Random.Range(0, this.hitPoints.Length)]));
        }
    }

	private IEnumerator DeadBlust()
	{
		// Repeats the steps of HitEffectBig inline three times, at 0.4, 0.8 and 1.2 s, each at a
		// randomly chosen hit point.
		for (int index = 0; index < 3; index++)
		{
			yield return new WaitForSeconds(0.4f);

			Transform hitPoint = this.hitPoints[UnityEngine.Random.Range(0, this.hitPoints.Length)];

			GameObject hit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			hit.transform.SetParent(hitPoint, false);
			hit.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			float x = Random.Range(-0.1f, 0.1f);
			float y = Random.Range(-0.1f, 0.1f);
			hit.transform.localPosition = new Vector3(x, y, 0f);
			hit.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			StartCoroutine(FightController.SelfDestroy(hit, 0.7f));
		}
	}
}
